using UnityEngine;

/// <summary>
/// @brief 컴페니온 제작 확률부스터 레벨 정보 그리드 아이템.
/// </summary>
public class TownCompanionMakingUpgradeInfoGridItem : InfinityGridItem
{
    /// <summary>
    /// @brief 컴페니온 제작 확률부스터 레벨 정보 그리드 아이템 오브젝트 열거형.
    /// </summary>
    public enum CompanionMakingUpgradeSlot
    {
        CompanionMaking_Label_BUSAbleLevel,     /// @brief 컴페니온 제작 획률 부스터 레벨.
        CompanionMaking_Label_BUSUnableLevel,   /// @brief 비활성 컴페니온 제작 획률 부스터 레벨.
        CompanionMaking_Label_BUSAble1DescText, /// @brief 컴페니온 제작 획률 부스터 내용.
        CompanionMaking_Label_BUSUnable1DescText, /// @brief 비활성 컴페니온 제작 획률 부스터 내용.
        CompanionMaking_Object_BUSAble,          /// @brief 컴페니온 제작 획률 부스터.
        CompanionMaking_Object_BUSUnable,        /// @brief 비활성 컴페니온 제작 획률 부스터.
    }
    
    /// 컴페니온 제작 확률 부스터 정보
    private CompanionMakingUpgradeInfo info = null;

    /// 마을씬
    private TownDlg       townDlg = null;

    /// <summary>
    /// @brief 게임 오브젝트 초기화 함수 (GetComponent 등)
    /// </summary>
    protected override void InitItem()
    {
        base.InitItem();

        // 읽은 후에 초기화가 필요한 것들
        this.__InitSerializedField<CompanionMakingUpgradeSlot>();
    }

    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // A payload that is not a CompanionMakingUpgradeInfo leaves info null and the row is left
        // untouched.
        info = obj[1] as CompanionMakingUpgradeInfo;

        UpdateTextObject();
    }
    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void UpdateGridItem()
    {
        // This refresh only checks for data and does not redraw; the texts change only through
        // SetGridData.
        base.UpdateGridItem();
        if(info == null)
        {
            return;
        }
    }

    #region UI갱신

    /// <summary>
    /// @brief 문자열 오브젝트 갱신.
    /// </summary>
    private void UpdateTextObject()
    {
        if(info == null)
        {
            return;
        }

        if(townDlg == null)
        {
            townDlg = UiHelper.GetLowerDlg<TownDlg>();
        }

        // 트루/폴스 활성화
        this.SetActive   (CompanionMakingUpgradeSlot.CompanionMaking_Object_BUSAble, info.IsAble);
        this.SetActive   (CompanionMakingUpgradeSlot.CompanionMaking_Object_BUSUnable, info.IsAble == false);

        // 획률 부스터 업그레이드 단계
        CompanionMakingUpgradeSlot levelText    = CompanionMakingUpgradeSlot.CompanionMaking_Label_BUSAbleLevel;
        CompanionMakingUpgradeSlot descText     = CompanionMakingUpgradeSlot.CompanionMaking_Label_BUSAble1DescText;
        // The slot is found by building its enum name, so renaming an Able or Unable member breaks
        // this lookup.
        levelText    = UiHelper.GetEnum<CompanionMakingUpgradeSlot>(string.Format("CompanionMaking_Label_BUS{0}Level", info.IsAble == true ? "Able" : "Unable"));
        descText     = UiHelper.GetEnum<CompanionMakingUpgradeSlot>(string.Format("CompanionMaking_Label_BUS{0}1DescText", info.IsAble == true ? "Able" : "Unable"));

        // 획률 부스터 업그레이드 단계
        this.SetText(levelText,               string.Format("LV.{0}", info.data.Level));
        // Only upgradePriceCount entries are read; it must not exceed the length of
        // upgradePriceList.
        for (int i = 0; i < info.data.Limit; ++i)
        {
            // Only the CompanionMakingStep entry is shown; if it appears more than once, the last
            // one wins.
            if(info.data.Tiers[i].Kind == BuildingStat.CompanionMakingStep)
            {
                this.SetText(descText,                string.Format("{0}", info.data.Tiers[i].value));
            }
        }
    }

    #endregion // UI갱신
}
