/*
 * Drives the companion dialog's collection view. It counts owned companions, filters enabled
 * companions by class and sorts them by step or grade, then either fills the scroll grid or shows
 * one Spine figure of the selected companion. The partial class's fields carry the shared state:
 * objectView and sortOrder pick the view and order, companionList holds the active class filter,
 * pendingItems mirrors the items placed in companionGrid, selectedCompanion tracks the highlighted
 * entry, and pendingSteps holds the running talk coroutine. Full rebuilds go through ShowGridList,
 * while RefreshFilteredPanel and UpdateGridList only rewrite grid items that an earlier rebuild
 * put into pendingItems.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.UI;
using ScrollGrid;
using PanelType = CompanionDlg.CompanionTab;
using ViewType = CompanionDlg.CompanionViewMode;
using OrderType = CompanionDlg.CompanionOrder;

public partial class CompanionDlg : UIForm
{
    #region List Method
    /// <summary>
    /// 다이얼로그 정보 갱신
    /// </summary>
    private void RefreshPanel()
    {
        // Each full refresh starts from the Information tab and the list view, so the switch below
        // takes the List branch.
        currentTab = PanelType.Information;
        objectView = ViewType.List;

        List<Companion> enableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);

        List<Companion> disableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Disable);

        // The label shows enabled over total, e.g. 4 enabled and 6 disabled companions give
        // "4/10".
        SetLabel(CompanionUiElement.Companion_Label_HaveNum, string.
            Format("{0}/{1}", enableCompanions.Count, enableCompanions.Count + disableCompanions.Count));

        // Each order name is turned into a sprite name Companion_Sprite_Order{name}Select, so
        // every OrderType member is expected to have a matching CompanionUiElement member; only
        // the sprite whose name parses back to sortOrder is shown, e.g. with Grade the Level
        // sprite is hidden and the Grade sprite shown.
        string[] orderNames = Enum.GetNames(sortOrder.GetType());

        for (int i = 0; i < orderNames.Length; ++i)
        {
            CompanionUiElement orderSprite = UiHelper.
                ParseEnum<CompanionUiElement>(string.Format("Companion_Sprite_Order{0}Select", orderNames[i]));

            SetObjectActive(orderSprite, sortOrder == UiHelper.
                ParseEnum<OrderType>(orderNames[i]));
        }

        // 오브젝트 갱신
        SetObjectActive(CompanionUiElement.Companion_Object_ListView, objectView == ViewType.List);
        SetObjectActive(CompanionUiElement.Companion_Object_SpineView, objectView == ViewType.Spine);

        // Any talk bubble, voice or talk coroutine left from the previous selection is stopped
        // before the view is rebuilt.
        StopTalk();

        switch (objectView)
        {
            case ViewType.List:
                ShowGridList(companionList, sortOrder);
                break;
            case ViewType.Spine:
                ShowSpine(selectedCompanion);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", objectView.GetType().Name, objectView);

                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Refreshes the count label and, in list view, rewrites the existing grid items in place
    /// rather than rebuilding them.
    /// </summary>
    private void RefreshFilteredPanel()
    {
        List<Companion> enableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);

        List<Companion> disableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Disable);

        SetLabel(CompanionUiElement.Companion_Label_HaveNum, string.
            Format("{0}/{1}", enableCompanions.Count, enableCompanions.Count + disableCompanions.Count));

        switch (objectView)
        {
            case ViewType.List:
                UpdateGridList(companionList, sortOrder);
                break;
            case ViewType.Spine:
                // Spine view shows only selectedCompanion, which filter and order do not change,
                // so nothing is redrawn.
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", objectView.GetType().Name, objectView);

                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Stores the chosen view and order in the fields the other refreshes read, then redraws like
    /// RefreshPanel but without resetting the tab or stopping talk.
    /// </summary>
    private void ApplyViewAndSort(ViewType pSelectViewType, OrderType pSelectOrderType)
    {
        objectView = pSelectViewType;
        sortOrder = pSelectOrderType;

        List<Companion> enableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);

        List<Companion> disableCompanions = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Disable);

        SetLabel(CompanionUiElement.Companion_Label_HaveNum, string.
            Format("{0}/{1}", enableCompanions.Count, enableCompanions.Count + disableCompanions.Count));

        string[] orderNames = Enum.GetNames(pSelectOrderType.GetType());
        for (int i = 0; i < orderNames.Length; ++i)
        {
            CompanionUiElement orderSprite = UiHelper.
                ParseEnum<CompanionUiElement>(string.Format("Companion_Sprite_Order{0}Select", orderNames[i]));

            SetObjectActive(orderSprite, pSelectOrderType == UiHelper.
                ParseEnum<OrderType>(orderNames[i]));
        }

        // 오브젝트 갱신
        SetObjectActive(CompanionUiElement.Companion_Object_ListView, pSelectViewType == ViewType.List);
        SetObjectActive(CompanionUiElement.Companion_Object_SpineView, pSelectViewType == ViewType.Spine);

        // Leaving spine view releases the created Spine; the Spine branch needs no call here
        // because ShowSpine clears before creating.
        if (pSelectViewType == ViewType.List)
        {
            ClearSpine();
        }

        switch (pSelectViewType)
        {
            case ViewType.List:
                ShowGridList(companionList, pSelectOrderType);
                break;
            case ViewType.Spine:
                ShowSpine(selectedCompanion);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", pSelectViewType.GetType().Name, pSelectViewType);

                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// 카드 리스트 갱신
    /// </summary>
    private void ShowGridList(List<CompanionClass> pFilter, OrderType pOrderType)
    {
        List<Companion> sortedCompanions;
        BuildSortedList(out sortedCompanions, pFilter, pOrderType);

        // The previous selection is kept only if a companion with the same index passes the
        // filter; otherwise Find gives null and the first sorted entry takes over. With an empty
        // result selectedCompanion stays null and the item loop does not run.
        if (selectedCompanion != null)
        {
            selectedCompanion = sortedCompanions.Find(x => x.Info.
                index == selectedCompanion.Info.index);
        }

        if (selectedCompanion == null && sortedCompanions.Count > 0)
        {
            selectedCompanion = sortedCompanions[0];
        }

        // pendingItems mirrors what the grid holds, so its count is how many items are removed
        // before it is cleared and refilled.
        companionGrid.
            RemoveItems(0, pendingItems.Count);

        pendingItems.Clear();

        for (int i = 0; i < sortedCompanions.Count; ++i)
        {
            CompanionGridItem gridItem = new CompanionGridItem(sortedCompanions[i]);
            // Highlighting compares indexes, so exactly the entry matching selectedCompanion is
            // marked.
            gridItem.isSelected = gridItem.data.Info.
                index == selectedCompanion.Info.index;

            pendingItems.Add(gridItem);
        }

        companionGrid.
            InsertItems(0, pendingItems);

        // Every rebuild scrolls back to the first item.
        companionGrid.
            JumpToIndex(0);
    }

    /// <summary>
    /// Reuses the grid items from ShowGridList and swaps their data by position, so the sorted list
    /// must have at least as many entries as pendingItems and selectedCompanion must be set; a
    /// filter change that shrinks the list needs ShowGridList instead.
    /// </summary>
    private void UpdateGridList(List<CompanionClass> pFilter, OrderType pOrderType)
    {
        List<Companion> sortedCompanions;
        BuildSortedList(out sortedCompanions, pFilter, pOrderType);

        for (int i = 0; i < pendingItems.Count; ++i)
        {
            CompanionGridItem gridItem = pendingItems[i] as CompanionGridItem;

            gridItem.data = sortedCompanions[i];
            gridItem.isSelected = gridItem.data.Info.
                index == selectedCompanion.Info.index;
        }

        companionGrid.
            UpdateGridItem();
    }

    /// <summary>
    /// Keeps enabled companions whose class is in pFilter (an empty filter keeps all), then sorts
    /// descending by the chosen key with ascending index breaking ties. E.g. in Level order steps 5
    /// and 3 put 5 first, and two companions at step 4 with indexes 10 and 7 put 7 first. An order
    /// without a case reports an EnumSetting error and leaves pArray empty.
    /// </summary>
    private void BuildSortedList(out List<Companion> pArray, List<CompanionClass> pFilter, OrderType pOrderType)
    {
        List<Companion> enableCompanionList = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);

        List<Companion> filteredList = new List<Companion>();
        pArray = new List<Companion>();

        for (int i = 0; i < enableCompanionList.Count; ++i)
        {
            if (pFilter.Count != 0 && pFilter.FindIndex(x => x == enableCompanionList[i].
                Info.
                companionClassType) == -1)
            {
                continue;
            }

            filteredList.Add(enableCompanionList[i]);
        }

        switch (pOrderType)
        {
            case OrderType.Level:
                filteredList.Sort((p1, p2) =>
                {
                    int result = p2.Info.
                        step.CompareTo(p1.Info.step);

                    if (result == 0)
                    {
                        return p1.Info.
                            index.CompareTo(p2.Info.index);
                    }

                    return result;
                });

                // 리스트 추가
                pArray.AddRange(filteredList);
                break;
            // Grade order compares originGrade, with the same index tie-break as Level.
            case OrderType.Grade:
                filteredList.Sort((p1, p2) =>
                {
                    int result = p2.Info.originGrade.
                        CompareTo(p1.Info.originGrade);

                    if (result == 0)
                    {
                        return p1.Info.
                            index.CompareTo(p2.Info.index);
                    }

                    return result;
                });

                // 리스트 추가
                pArray.AddRange(filteredList);
                break;
            default:
                string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", pOrderType.GetType().Name, pOrderType);

                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Re-fetches the selection from user data by the given companion's index, recomputes every
    /// grid item's highlight against that index, and redraws the current tab's panel for it.
    /// </summary>
    public void SelectCompanion(Companion pPlayableSpeaker)
    {
        SetCompanionHighPanel(true);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(pPlayableSpeaker.Info.index);

        for (int i = 0; i < pendingItems.Count; ++i)
        {
            CompanionGridItem gridItem = pendingItems[i] as CompanionGridItem;
            gridItem.isSelected = gridItem.data.Info.
                index == pPlayableSpeaker.Info.index;
        }

        companionGrid.UpdateGridItem();

        ShowPanel(currentTab, selectedCompanion);
    }

    /// <summary>
    /// Unlike SelectCompanion, the grid highlight is left unchanged; talk stops first, the Spine is
    /// built from the passed object, and the panel uses the copy fetched from user data.
    /// </summary>
    public void SelectCompanionAndShowSpine(Companion pPlayableSpeaker)
    {
        StopTalk();

        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(pPlayableSpeaker.Info.index);
        ShowSpine(pPlayableSpeaker);

        ShowPanel(currentTab, selectedCompanion);
    }

    private void ShowSpine(Companion pSpeaker)
    {
        // A null speaker returns before ClearSpine, so any figure already shown stays.
        if (pSpeaker == null)
        {
            return;
        }

        // 기존 스파인 초기화
        ClearSpine();

        // 스파인 가져오기
        UIPanel spinePanel = GetUiComponent<UIPanel>(CompanionUiElement.
            Companion_Floor_UISpine);

        // 스파인 트랜스폼 정보
        Vector3 spinePosition = GetTransform(CompanionUiElement.Companion_SpinePosition_UISpine).position;
        // Position (world) and scale (local) both come from the Companion_SpinePosition_UISpine
        // anchor, and the figure is then placed 0.001 further along z than that anchor.
        Vector3 spineScale = GetTransform(CompanionUiElement.Companion_SpinePosition_UISpine).localScale;

        // 스파인 데이터 경로 가져오기
        string spinePath = ResourcePathResolver.
            GetResourcePath(ResourcePathResolver.
                ResourceKind.
                CompanionUISpineDataName, Companion.GetCompanionDescription(pSpeaker.Info.index));

        // 스파인 생성 및 UI 부착
        sortState.Create(spinePath, spinePanel, spinePanel.gameObject);

        // 스파인 트랜스폼 변경
        sortState.SetPosition(spinePosition + new Vector3(0f, 0f, 0.001f));
        sortState.SetScale(spineScale);
        // The IdleState animation starts as soon as the figure is created and placed.
        sortState.PlayAnimation(EffectNames.
            IdleState, true);
    }

    /// <summary>
    /// Releases whatever sortState created; ShowSpine calls it before each new figure, and
    /// ApplyViewAndSort calls it when switching to the list.
    /// </summary>
    private void ClearSpine()
    {
        sortState.Release();
    }
    #endregion
    // =====================================================================================================================
    #region Private Method
    private void ShowCompanionInfo2(Companion pPlayableSpeaker)
    {
        // Static data such as name, element, class and thumbnail comes from CompanionTable by
        // index, while level, stack and grade come from the owned companion's Info. Level is
        // padded to two digits (step 3 shows "03") and the stack shows exp after an x (exp 12
        // shows "x12").
        CompanionData2 companionRecord = Singleton<CompanionTable>.Instance.Get(pPlayableSpeaker.Info.index);

        SetLabel(CompanionUiElement.Companion_Label_Level, string.
            Format("{0:D2}", pPlayableSpeaker.Info.step));

        ClassRecord classRecord = Singleton<ClassTable>.Instance.GetRecord(companionRecord.Category);

        SetLabel(CompanionUiElement.Companion_Label_Name, classRecord.className);

        SetSprite(CompanionUiElement.Companion_Sprite_Element, Companion.
            GetElementIconPath(companionRecord.Element));

        SetSprite(CompanionUiElement.Companion_Icon_Class, Companion.
            GetClassIconPath(companionRecord.ClassType));

        SetLabel(CompanionUiElement.Companion_Label_Class, Companion.
            GetClassText(companionRecord.ClassType));

        string thumbnailPath = ResourcePathResolver.
            GetResourcePath(ResourcePathResolver.
                ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(pPlayableSpeaker.Info.index));

        // 카드 사진
        UI2DSprite cardThumbnail = GetUiComponent<UI2DSprite>(CompanionUiElement.
            Companion_UI2DSprite_CardThumbnail);

        // 스프라이트 설정
        cardThumbnail.sprite2D = UiHelper.
            LoadResource<Sprite>(thumbnailPath);

        SetLabel(CompanionUiElement.Companion_Label_CardStack, string.
            Format("x{0}", pPlayableSpeaker.Info.exp));

        // 등급 이미지
        SetSprite(CompanionUiElement.Companion_Sprite_OriginGrade, Companion.
            GetGradeIconPath(pPlayableSpeaker.Info.originGrade));

        // The skill takes two lookups: the record's group index gives a CompanionGroup, whose Rank
        // keys OperateSkillTable, and the skill's Name is used as the sprite.
        CompanionGroup companionGroup = Singleton<CompanionGroupTable>.Instance.Get(companionRecord.CompanionGroupIndex);

        OperateSkill operateSkill = Singleton<OperateSkillTable>.Instance.Get(companionGroup.Rank);

        // 액티브 스킬이미지
        SetSprite(CompanionUiElement.Companion_Icon_OperateSkill, operateSkill.
            Name);
    }

    /// <summary>
    /// Hides all three bubble sizes, stops a playing voice and stops the talk coroutine, clearing
    /// pendingSteps so later stops or starts see no running routine.
    /// </summary>
    private void StopTalk()
    {
        SetObjectActive(CompanionUiElement.Companion_Object_TalkSmall, false);
        SetObjectActive(CompanionUiElement.Companion_Object_TalkMedium, false);
        SetObjectActive(CompanionUiElement.Companion_Object_TalkLarge, false);

        // 실행중인 음성 끄기
        if (PELRINEXMonoSingleton<SoundManager>.Instance.IsVoicePlaying())
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.StopVoice();
        }

        // 실행중인 코루틴 끄기
        if (pendingSteps != null)
        {
            StopCoroutine(pendingSteps);
            pendingSteps = null;
        }
    }
    #endregion
    // =====================================================================================================================
    #region Coroutine Method
    /// <summary>
    /// 선택한 캐릭터의 대사를 랜덤으로 출력 합니다.
    /// </summary>
    private void PlayRandomTalk()
    {
        // The line is chosen through three tables: the selected companion's group gives a
        // category, the category gives a talk group, and one of its talk indexes is picked.
        CompanionGroup companionGroup = Singleton<CompanionGroupTable>.Instance.Get(selectedCompanion.Info.group);

        TalkGroupData talkGroup = Singleton<TalkGroupTable>.Instance.GetRecord(companionGroup.Category);

        // Random.Range with ints excludes the upper bound, so three talk indexes yield 0, 1 or 2.
        int talkIndex = UnityEngine.Random.Range(0, talkGroup.talkIndexes.Count);

        TalkRecord talk = Singleton<TalkTable>.Instance.Get(talkGroup.talkIndexes[talkIndex]);

        // A running talk is stopped first so only one TalkRoutine runs; pendingSteps keeps its
        // enumerator so StopTalk can end it.
        if (pendingSteps != null)
        {
            StopCoroutine(pendingSteps);
            pendingSteps = null;
        }

        pendingSteps = TalkRoutine(talk);
        StartCoroutine(pendingSteps);
    }
    #endregion
    // =====================================================================================================================
    #region Screen Method
    private void SetFilterPanelActive(bool pIsActive)
    {
        SetObjectActive(CompanionUiElement.Companion_Panel_Filter, pIsActive);
    }

    /// <summary>
    /// 필터창을 엽니다.
    /// </summary>
    private void OpenFilterPanel()
    {
        // 필터 리스트 초기화
        filteredCompanions.Clear();

        // 임시 리스트에 필터 리스트를 저장
        filteredCompanions.AddRange(companionList);

        // Before the panel is shown, filteredCompanions has been refilled with companionList's
        // entries, and the toggle sprites then reflect companionList.
        SetFilterPanelActive(true);

        // 필터 선택 정보 갱신
        RefreshFilterToggles(companionList);
    }

    /// <summary>
    /// UI 필터 갱신
    /// </summary>
    private void RefreshFilterToggles(List<CompanionClass> pFilter)
    {
        // 현재상태에서 켠 것이 무엇인지 확인해서 선택 해준다
        CompanionUiElement filterSprite = CompanionUiElement.
            Filter_Sprite_FilterAssassinSelect;

        // Each CompanionClass value maps to a sprite named Filter_Sprite_Filter{name}Select, shown
        // only when that class is in pFilter.
        System.Array classValues = System.Enum.GetValues(typeof(CompanionClass));

        for (int i = 0; i < classValues.Length; ++i)
        {
            CompanionClass companionClassType = (CompanionClass)classValues.
                GetValue(i);

            filterSprite = UiHelper.
                ParseEnum<CompanionUiElement>(string.Format("Filter_Sprite_Filter{0}Select", companionClassType));

            SetObjectActive(filterSprite, pFilter.Exists(x => x == companionClassType));
        }
    }

    /// <summary>
    /// Toggles one class in pFilter: if present, its first occurrence is removed and its sprite
    /// hidden; otherwise it is appended and its sprite shown. The list is changed in place.
    /// </summary>
    private void ToggleFilterClass(ref List<CompanionClass> pFilter, CompanionClass pFilterOption)
    {
        CompanionClass pCompanionClassType = pFilterOption;

        CompanionUiElement filterSprite = UiHelper.
            ParseEnum<CompanionUiElement>(string.Format("Filter_Sprite_Filter{0}Select", pCompanionClassType));

        int filterIndex = pFilter.FindIndex(x => x == pCompanionClassType);

        // 제거
        if (filterIndex != -1)
        {
            pFilter.RemoveAt(filterIndex);
            SetObjectActive(filterSprite, false);
        }
        else // 추가
        {
            pFilter.Add(pCompanionClassType);
            SetObjectActive(filterSprite, true);
        }
    }
    #endregion
    // =====================================================================================================================
    #region Information Screen Method
    private void SetInformationPanelActive(bool pIsActive)
    {
        SetObjectActive(CompanionUiElement.Companion_Panel_Information, pIsActive);
    }

    /// <summary>
    /// 상세정보창 진입.
    /// </summary>
    private void ShowInformation(Companion pPlayableSpeaker)
    {
        // Shows the information panel, fills it for the given companion and updates the represent
        // button for the same companion.
        SetInformationPanelActive(true);

        ShowCompanionInfo(pPlayableSpeaker);

        UpdateRepresentButton(pPlayableSpeaker);
    }
    #endregion
}
