using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// @brief 컴페니온 제작 재료 그룹 그리드 아이템.
/// </summary>
public class TownCompanionMakingGroupGridItem : InfinityGridItem
{
    /// <summary>
    /// @brief 컴페니온 제작 재료 그룹 그리드 아이템 오브젝트 열거형.
    /// </summary>
    public enum CompanionMakingGroupSlot
    {
        CompanionMaking_UI2DSprite_MGImage, /// @brief 재료 그룹 이미지.
        CompanionMaking_Label_MGPMakingStep, /// @brief 재료 그룹 잠금 해제 단계.
        CompanionMaking_Label_MGPMakingGroupName, /// @brief 재료 그룹 잠금 해제 이름.
        CompanionMaking_Label_MGPMakingGroupDesc, /// @brief 재료 그룹 잠금 해제 설명.
        CompanionMaking_Label_MGCMakingStep, /// @brief 재료 그룹 제작 단계.
        CompanionMaking_Label_MGCMakingGroupName, /// @brief 재료 그룹 제작 이름.
        CompanionMaking_Label_MGCMakingGroupDesc, /// @brief 재료 그룹 제작 설명.
        CompanionMaking_Label_MGLMakingGroupName, /// @brief 재료 그룹 잠금 이름.
        CompanionMaking_Label_MGLMakingGroupDesc, /// @brief 재료 그룹 잡금 설명.
        CompanionMaking_Object_MakingGroupProgress, /// @brief 재료 그룹 제작 단계 템플릿.
        CompanionMaking_Object_MakingGroupComplete, /// @brief 재료 그룹 제작 완료 템플릿.
        CompanionMaking_Object_MakingGroupLock, /// @brief 재료 그룹 잠금 템플릿.
    }

    /// 컴페니온 제작 재료 그룹 정보
    private CompanionMakingGroupInfo groupData = null;

    /// 마을씬
    private TownDlg       townDlg = null;

    /// <summary>
    /// @brief 게임 오브젝트 초기화 함수 (GetComponent 등)
    /// </summary>
    protected override void InitItem()
    {
        base.InitItem();

        // 읽은 후에 초기화가 필요한 것들
        this.__InitSerializedField<CompanionMakingGroupSlot>();

        // 클릭 이벤트
        UIEventListener.Get(gameObject).onClick        += OnClick;
    }

    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // obj[1] is read with "as", so a payload of another type leaves groupData null and the
        // item draws nothing.
        groupData = obj[1] as CompanionMakingGroupInfo;

        UpdateTextObject();
    }
    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void UpdateGridItem()
    {
        base.UpdateGridItem();
        if(groupData == null)
        {
            return;
        }

        UpdateTextObject();
    }

    #region UI갱신

    /// <summary>
    /// @brief 문자열 오브젝트 갱신.
    /// </summary>
    private void UpdateTextObject()
    {
        if(groupData == null)
        {
            return;
        }

        if(townDlg == null)
        {
            // The town dialog is looked up once and cached; OnClick relies on this lookup having
            // run, so a click before any refresh does nothing.
            townDlg = UiHelper.GetLowerDlg<TownDlg>();
        }

        // 재료 그룹 이미지
        string imagePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionMakingGroupImageName, groupData.data.Text);
        UI2DSprite    MGImage = this.GetUIComponent<UI2DSprite>(CompanionMakingGroupSlot.CompanionMaking_UI2DSprite_MGImage);
        MGImage.sprite2D    = UiHelper.LoadResource<Sprite>(imagePath);

        // 재료 그룹별 제작 목록 수
        List<CompanionMakingData> companionMakingDataList = Singleton<CompanionMakingGroupManager>.Instance.GetByLevel(groupData.data.Id);
        // Only companions in the Enable toggle state count as owned; the others cannot complete a
        // recipe.
        List<Companion>           enableCompanionList      = Singleton<UserData2>.Instance.GetAllCompanion(ToggleState.Enable);
        int completeCompanionCount = 0;
        CompanionMakingData makingData = null;
        bool isComplete = true;

        // 완료된 목록 수 셈
        for (int i = 0; i < companionMakingDataList.Count; ++i)
        {
            makingData = companionMakingDataList[i];
            // Each recipe starts as complete and fails on the first required companion index not
            // found among the enabled companions.
            isComplete = true;

            // 제작에 필요한 컴페니온을 보유하지 않은게 1건이라도 있는 경우
            for (int needListIdx = 0; needListIdx < makingData.Entries.Count; ++needListIdx)
            {
                // A recipe with an empty need list never enters this loop, so it counts as
                // complete.
                var companion = enableCompanionList.Find(x=>x.Info.index == makingData.Entries[needListIdx]);
                if(companion == null)
                {                    
                    isComplete = false;
                    break;
                }
            }

            if(isComplete)
            {
                ++completeCompanionCount;
            }
        }

        // True when every recipe is complete, e.g. 3 of 3; an empty recipe list gives 0 == 0 and
        // also counts as all complete.
        bool isAllCompanionStorage = companionMakingDataList.Count == completeCompanionCount;

        // 잠김 상태
        this.SetActive   (CompanionMakingGroupSlot.CompanionMaking_Object_MakingGroupProgress, groupData.IsUnLock == true && isAllCompanionStorage == false);
        this.SetActive   (CompanionMakingGroupSlot.CompanionMaking_Object_MakingGroupComplete, groupData.IsUnLock == true && isAllCompanionStorage == true);
        this.SetActive   (CompanionMakingGroupSlot.CompanionMaking_Object_MakingGroupLock,     groupData.IsUnLock == false);

        // 제작 갯수 / 전체제작 갯수
        if(isAllCompanionStorage)
        {
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGCMakingStep, string.Format("{0}/{1}", completeCompanionCount, companionMakingDataList.Count));
        }
        else
        {
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGPMakingStep, string.Format("{0}/{1}", completeCompanionCount, companionMakingDataList.Count));
        }


        // Both table lookups are read without a null check, so each id must exist in its table.
        ClassRecord         groupNameGoodsInfo = Singleton<ClassTable>.Instance.Get(groupData.data.Flags);
        UpgradeDescription  groupDescGoodsInfo = Singleton<ItemDescTable>.Instance.Get(groupData.data.Extra);

        // 잠금 풀림
        if(groupData.IsUnLock == true)
        {
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGPMakingGroupName, groupNameGoodsInfo.name);
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGPMakingGroupDesc, groupDescGoodsInfo.name);
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGCMakingGroupName, groupNameGoodsInfo.name);
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGCMakingGroupDesc, groupDescGoodsInfo.name);
        }
        // 잠김
        else
        {
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGLMakingGroupName, groupNameGoodsInfo.name);
            this.SetText(CompanionMakingGroupSlot.CompanionMaking_Label_MGLMakingGroupDesc, groupDescGoodsInfo.name);
        }
    }

    #endregion // UI갱신


    /// <summary>
    /// @brief 클릭 이벤트 처리.
    /// </summary>
    private void OnClick(GameObject go)
    {
        if(townDlg != null)
        {
            // Sends the group's data and its current lock state to the town dialog to open its
            // making tree.
            townDlg.ShowMakingTree(groupData.data, groupData.IsUnLock);
        }
    }
}
