/*
 * Drives the companion collection screen: it lists every enabled companion record from the
 * companion table in a scrolling grid, ordered by star rank, and lets the player narrow the list
 * by class or open a detail panel for one companion. The list is rebuilt from the applied class
 * filter and sort order whenever either changes. The filter panel edits a separate pending copy,
 * which replaces the applied filter only when confirmed and at least one companion matches.
 * Selecting a companion stores it, opens the information panel, spawns its Spine character and
 * fills its skill icons; the skill buttons then re-read the stored companion's skills to show
 * names, descriptions and effect lines. Many widgets are found by formatting enum names into
 * UiElement member names, so those names must stay in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine.Unity;
using PELRINEX.Libs;

//==================================================================================================
/// <summary>
/// 도감 UI
/// </summary>
//==================================================================================================
public class CollectionDlg : UIForm
{
    //==================================WidgetName Enum자료==============================
    public enum UiElement
    {
        /// <summary>
        /// Several members are looked up by name rather than directly: the OrderGrade sprites are
        /// built from CompanionDataSortType names, the Filter select sprites from CompanionClass
        /// names, and the step-effect and awaken-icon labels from a running number. Renaming a
        /// member breaks those string lookups in UiHelper.ParseEnum, not the compiler.
        /// </summary>
        CollectionDlg,
        Collection_Sprite_OrderGradeAscending,
        Collection_Sprite_OrderGradeDescending,
        Collection_Label_HaveNum,
        Collection_Label_ChatMessage,
        Collection_Button_Close,
        Collection_Button_Chatting,
        Collection_Button_OrderGrade,
        Collection_Button_Filter,
        Collection_Button_Search,
        Collection_Grid_ListView,
        Collection_Panel_Filter,
        Filter_Sprite_FilterAssassinSelect,
        Filter_Sprite_FilterDevilSelect,
        Filter_Sprite_FilterBerserkerSelect,
        Filter_Sprite_FilterKnightSelect,
        Filter_Sprite_FilterFairySelect,
        Filter_Sprite_FilterSorcererSelect,
        Filter_Sprite_FilterHousekeeperSelect,
        Filter_Sprite_FilterMysticSelect,
        Filter_Sprite_FilterWitchSelect,
        Filter_Sprite_FilterPriestsSelect,
        Filter_Sprite_FilterWizardSelect,
        Filter_Sprite_FilterSpiritualBeastSelect,
        Filter_Sprite_FilterProphetSelect,
        Filter_Sprite_FilterNobilitySelect,
        Filter_Sprite_FilterGuardianSelect,
        Filter_Sprite_FilterWiseSelect,
        Filter_Sprite_FilterMusicianSelect,
        Filter_Sprite_FilterWarlockSelect,
        Filter_Sprite_FilterPythonessSelect,
        Filter_Sprite_FilterSoldierSelect,
        Filter_Sprite_FilterEpicureSelect,
        Filter_Sprite_FilterMercenarySelect,
        Filter_Sprite_FilterGamblerSelect,
        Filter_Button_FilterClose,
        Filter_Button_FilterReset,
        Filter_Button_FilterConfirm,
        Filter_Button_FilterAssassin,
        Filter_Button_FilterDevil,
        Filter_Button_FilterBerserker,
        Filter_Button_FilterKnight,
        Filter_Button_FilterFairy,
        Filter_Button_FilterSorcerer,
        Filter_Button_FilterHousekeeper,
        Filter_Button_FilterMystic,
        Filter_Button_FilterWitch,
        Filter_Button_FilterPriests,
        Filter_Button_FilterWizard,
        Filter_Button_FilterSpiritualBeast,
        Filter_Button_FilterProphet,
        Filter_Button_FilterNobility,
        Filter_Button_FilterGuardian,
        Filter_Button_FilterWise,
        Filter_Button_FilterMusician,
        Filter_Button_FilterWarlock,
        Filter_Button_FilterPythoness,
        Filter_Button_FilterSoldier,
        Filter_Button_FilterEpicure,
        Filter_Button_FilterMercenary,
        Filter_Button_FilterGambler,
        Collection_Panel_Information,
        Information_Sprite_IBClass,
        Information_Sprite_IBElement,
        Information_Sprite_NSSkillSelect,
        Information_Sprite_USSkillSelect,
        Information_Sprite_APS1SkillSelect,
        Information_Sprite_APS2SkillSelect,
        Information_Sprite_APS3SkillSelect,
        Information_Icon_OperateSkill,
        Information_Icon_NormalSkill,
        Information_Icon_UltimateSkill,
        Information_Icon_AwakenPassiveSkill1,
        Information_Icon_AwakenPassiveSkill2,
        Information_Icon_AwakenPassiveSkill3,
        Information_Label_IBCompanionName,
        Information_Label_IBClassName,
        Information_Label_IBOperateSkillName,
        Information_Label_SISkillName,
        Information_Label_SISkillDesc,
        SkillEnchant_Label_SIStep1Eff,
        SkillEnchant_Label_SIStep2Eff,
        SkillEnchant_Label_SIStep3Eff,
        Information_Button_InformationClose,
        Information_Button_OperateSkill,
        Information_Button_NormalSkill,
        Information_Button_UltimateSkill,
        Information_Button_AwakenPassiveSkill1,
        Information_Button_AwakenPassiveSkill2,
        Information_Button_AwakenPassiveSkill3,
        Information_SpinePosition_UISpine,
        Information_Floor_UISpine
    }

    /// <summary>
    /// The declared order matters: the sort button moves to the next name in Enum.GetNames order
    /// and wraps around. Each name is also appended to "Collection_Sprite_OrderGrade" to find its
    /// indicator sprite, so a new member needs a matching UiElement sprite.
    /// </summary>
    private enum CompanionDataSortType
    {
        Ascending,
        Descending
    }
    //==================================================================================
    // InfinityGrid
    private ScrollGrid.InfinityGrid infinityGrid_ListView = null;

    /// <summary>
    /// 선택된 동료 정보
    /// </summary>
    private CompanionData2 selectedListViewItem = null;

    /// <summary>
    /// Backing list handed to the infinity grid in RefreshGrid and refilled in place later.
    /// SetFilterClassList replaces its contents with one CollectionGridItem per companion, and
    /// SetCompanionList rewrites the data of the existing items, so the grid and this list must
    /// always hold the same items.
    /// </summary>
    private List<object> collectionListViewGridItems = new List<object>();

    /// <summary>
    /// 리스트 정렬 타입
    /// </summary>
    private CompanionDataSortType sortType = CompanionDataSortType.Descending;

    /// <summary>
    /// 필터처리 리스트 (필터처리 완료된 리스트)
    /// </summary>
    private List<CompanionClass> companionClassTypeFilterList = new List<CompanionClass>();

    /// <summary>
    /// 임시 필터처리 리스트 (이전 필터처리 완료된 리스트 유지)
    /// </summary>
    private List<CompanionClass> tempCompanionClassTypeFilterList = new List<CompanionClass>();

    //==================================================================================
    // Virtual 오버라이딩 리스트
    //==================================================================================

    #region ..Awake(최초 Instantiate..초기화)..
    public override void InitializeUi()
    {
        // The base setup runs first, then InitWidgets registers every UiElement member. That
        // registration has to come before GetWidget, or the grid lookup below has nothing to
        // resolve.
        base.InitializeUi();

        InitWidgets<UiElement>();
        infinityGrid_ListView = GetWidget<ScrollGrid.InfinityGrid>(UiElement.Collection_Grid_ListView);
    }
    #endregion

    #region ..UI WIDGET 이벤트..
    public override void BindButtonEvents()
    {
        // Wires each button to its handler. The per-class filter buttons all route to the same
        // toggle on the pending filter list, and the skill buttons route to the
        // highlight-and-describe logic of the information panel.
        base.BindButtonEvents();

        RegisterWidgetEvent<UIButton>(UiElement.Collection_Button_Close, OnClick_UICloseButton);
        RegisterWidgetEvent<UIButton>(UiElement.Collection_Button_Chatting, OnClick_ChattingButton);
        RegisterWidgetEvent<UIButton>(UiElement.Collection_Button_OrderGrade, OnClick_SortTypeButton);
        RegisterWidgetEvent<UIButton>(UiElement.Collection_Button_Filter, OnClick_FilterButton);
        RegisterWidgetEvent<UIButton>(UiElement.Collection_Button_Search, OnClick_SearchButton);

        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterClose, OnClick_FilterDlgClose);

        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterReset, OnClick_FilterReset);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterConfirm, OnClick_FilterConfirm);

        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterAssassin, OnClick_FilterAssassin);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterDevil, OnClick_FilterDevil);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterBerserker, OnClick_FilterBerserker);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterKnight, OnClick_FilterKnight);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterFairy, OnClick_FilterFairy);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterSorcerer, OnClick_FilterSorcerer);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterHousekeeper, OnClick_FilterHousekeeper);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterMystic, OnClick_FilterMystic);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterWitch, OnClick_FilterWitch);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterPriests, OnClick_FilterPriests);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterWizard, OnClick_FilterWizard);

        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterSpiritualBeast, OnClick_FilterSpiritualBeast);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterProphet, OnClick_FilterProphet);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterNobility, OnClick_FilterNobility);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterGuardian, OnClick_FilterGuardian);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterWise, OnClick_FilterWise);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterMusician, OnClick_FilterMusician);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterWarlock, OnClick_FilterWarlock);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterPythoness, OnClick_FilterPythoness);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterSoldier, OnClick_FilterSoldier);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterEpicure, OnClick_FilterEpicure);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterMercenary, OnClick_FilterMercenary);
        RegisterWidgetEvent<UIButton>(UiElement.Filter_Button_FilterGambler, OnClick_FilterGambler);

        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_InformationClose, OnClick_InformationDlgClose);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_OperateSkill, OnClick_InformationSkillInfo);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_NormalSkill, OnClick_InformationNormalSkill);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_UltimateSkill, OnClick_InformationUltimateSkill);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_AwakenPassiveSkill1, OnClick_InformationAwakenPassiveSkill_1);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_AwakenPassiveSkill2, OnClick_InformationAwakenPassiveSkill_2);
        RegisterWidgetEvent<UIButton>(UiElement.Information_Button_AwakenPassiveSkill3, OnClick_InformationAwakenPassiveSkill_3);
    }
    #endregion

    #region ..Start(Awake직후 실행되는 초기화)..
    public override void RefreshGrid()
    {
        base.RefreshGrid();

        // The grid's template item gets the CollectionListViewGridItem component and is hidden, so
        // the template itself never shows as a row. The grid then starts out bound to the empty
        // shared list, and OnOpen fills it.
        GameObject gameObject = infinityGrid_ListView.LayoutSettings.item;
        gameObject.AddComponent<CollectionListViewGridItem>();
        gameObject.SetActive(false);

        collectionListViewGridItems.Clear();
        infinityGrid_ListView.SetData(collectionListViewGridItems, gameObject);
    }
    #endregion

    #region ..Open(UI On / Off Active시 실행되는 초기화)..
    /// <summary>
    /// Each opening starts with both sub-panels hidden and the order reset to Descending. The
    /// applied class filter is not cleared on close, so the list is rebuilt with whatever filter
    /// was last confirmed.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        SetActiveFilterUI(false);
        SetActiveCompanionInformation(false);

        List<Companion> enabledCompanions = Singleton<UserData2>.Instance.GetCurrentUserCompanions(ToggleState.Enable);
        List<Companion> disableCompanions = Singleton<UserData2>.Instance.GetCurrentUserCompanions(ToggleState.Disable);
        // Shows owned versus total as "enabled/total". For example, 12 enabled and 30 disabled
        // companions give "12/42".
        SetText(UiElement.Collection_Label_HaveNum, string.Format("{0}/{1}", enabledCompanions.Count, enabledCompanions.Count + disableCompanions.Count));

        sortType = CompanionDataSortType.Descending;
        string[] enumNames = System.Enum.GetNames(sortType.GetType());
        // Turns on only the sprite whose name matches the current order. With Descending,
        // "Collection_Sprite_OrderGradeDescending" is shown and the Ascending sprite is hidden.
        for (int i = 0; i < enumNames.Length; ++i)
        {
            UiElement widget = UiHelper.ParseEnum<UiElement>(string.Format("Collection_Sprite_OrderGrade{0}", enumNames[i]));
            SetActive(widget, sortType == UiHelper.ParseEnum<CompanionDataSortType>(enumNames[i]));
        }

        // Rebuilds the grid from scratch and scrolls it to the top, then clears the chat label.
        SetFilterClassList(companionClassTypeFilterList, sortType);
        SetChatMessage(string.Empty);
    }
    #endregion

    #region ..Finish(UI On / Off Active시 실행되는 UnInit..)..
    public override void OnClose()
    {
        base.OnClose();
        
        // Releases the Spine character created for the detail panel and drops the selection. The
        // skill buttons read selectedListViewItem, so they depend on a companion being selected
        // again after reopening.
        userCompanionSpine.Release();
        selectedListViewItem = null;
    }
    #endregion

    //==================================================================================
    // 선언 함수
    //==================================================================================

    #region ..UICloseButton(UI 종료)..
    private void OnClick_UICloseButton()
    {
        LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.LobbyDlg);
    }
    #endregion

    #region ..ChattingButton(채팅창 진입)..
    private void OnClick_ChattingButton()
    {
        UiHelper.ShowComingSoon();
    }
    #endregion

    #region ..SortTypeButton..
    private void OnClick_SortTypeButton()
    {
        // Finds the current order's position among the enum names and takes the next one, wrapping
        // with modulo. With two names, Descending at position 1 gives (1 + 1) % 2 = 0, which is
        // Ascending, and Ascending goes back to Descending.
        CompanionDataSortType tempSortType = sortType;
        string[] enumNames = System.Enum.GetNames(sortType.GetType());
        for (int i = 0; i < enumNames.Length; ++i)
        {
            if (enumNames[i] == sortType.ToString())
            {
                tempSortType = UiHelper.ParseEnum<CompanionDataSortType>(enumNames[(i + 1) % enumNames.Length]);
                break;
            }
        }

        // Updates the indicator sprites before the field changes, then stores the new order and
        // re-sorts the existing grid rows in place.
        for (int i = 0; i < enumNames.Length; ++i)
        {
            UiElement widget = UiHelper.ParseEnum<UiElement>(string.Format("Collection_Sprite_OrderGrade{0}", enumNames[i]));
            SetActive(widget, tempSortType == UiHelper.ParseEnum<CompanionDataSortType>(enumNames[i]));
        }

        sortType = tempSortType;
        // The filter has not changed here, so the sorted result has the same companions as the
        // grid. SetCompanionList only reassigns data per row and does not rebuild the grid or
        // scroll to the top.
        SetCompanionList();
    }
    #endregion

    #region ..FilterButton..
    private void OnClick_FilterButton()
    {
        OpenFilterUI();
    }
    #endregion

    #region ..SearchButton..
    private void OnClick_SearchButton()
    {
        UiHelper.ShowComingSoon();
    }
    #endregion

    #region ..FilterDlg..
    private void OnClick_FilterDlgClose()
    {
        // Closing the panel discards pending edits without applying them. OpenFilterUI recopies
        // the applied filter next time.
        SetActiveFilterUI(false);
    }

    private void OnClick_FilterReset()
    {
        // Does nothing when the pending selection is already empty. Otherwise it clears the
        // pending list and switches off every class sprite. If a filter was applied, the reset
        // also takes effect at once: the applied list is cleared and the grid rebuilt with every
        // class, while the panel stays open.
        if (tempCompanionClassTypeFilterList.Count != 0)
        {
            tempCompanionClassTypeFilterList.Clear();
            SetFilterClassList(tempCompanionClassTypeFilterList);

            if (companionClassTypeFilterList.Count != 0)
            {
                companionClassTypeFilterList.Clear();
                SetFilterClassList(companionClassTypeFilterList, sortType);
            }
        }
    }

    private void OnClick_FilterConfirm()
    {
        bool isChanged = false;
        // An empty list means no filter, so it counts as every class for the size comparison. With
        // N classes, an empty applied list and a pending list of N classes both count as N and are
        // treated alike.
        int enumCount = System.Enum.GetValues(typeof(CompanionClass)).Length;
        int tempRealCount = companionClassTypeFilterList.Count != 0 ? companionClassTypeFilterList.Count : enumCount;
        int tempCurrentCount = tempCompanionClassTypeFilterList.Count != 0 ? tempCompanionClassTypeFilterList.Count : enumCount;

        if (tempRealCount != tempCurrentCount)
        {
            isChanged = true;
        }

        if (!isChanged)
        {
            // When both sides stand for "everything" (empty or a full list), nothing changed.
            // Otherwise, with equal sizes, any pending class missing from the applied list marks a
            // change. For example, applied {Knight, Witch} and pending {Witch, Devil} are both
            // size 2, but Devil is not applied, so isChanged becomes true.
            bool isAllOrNone = (companionClassTypeFilterList.Count == 0 && tempCompanionClassTypeFilterList.Count == 0)
                || (companionClassTypeFilterList.Count == enumCount && tempCompanionClassTypeFilterList.Count == enumCount)
                || (companionClassTypeFilterList.Count == 0 && tempCompanionClassTypeFilterList.Count == enumCount)
                || (companionClassTypeFilterList.Count == enumCount && tempCompanionClassTypeFilterList.Count == 0);

            if (!isAllOrNone)
            {
                for (int i = 0; i < tempCompanionClassTypeFilterList.Count; ++i)
                {
                    if (companionClassTypeFilterList.Exists(x => x == tempCompanionClassTypeFilterList[i]) == false)
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
        }

        List<CompanionData2> tempPelrinexCompanionDatas;
        // The pending filter is tried before it is accepted. If no enabled companion matches, a
        // popup message is shown, the applied filter stays as it was, and the panel stays open so
        // the player can adjust.
        SortCompanionDatas(out tempPelrinexCompanionDatas, tempCompanionClassTypeFilterList, sortType);

        if (tempPelrinexCompanionDatas.Count == 0)
        {
            //There are no targets to search.
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_NoFilterTarget, null);
        }
        else
        {
            // Copies the pending list into the applied one in enum order. The grid is rebuilt only
            // when the selection actually differs, and the panel then closes.
            companionClassTypeFilterList.Clear();
            companionClassTypeFilterList.AddRange(tempCompanionClassTypeFilterList);
            companionClassTypeFilterList.Sort((x, y) => x.CompareTo(y));

            if (isChanged)
            {
                SetFilterClassList(companionClassTypeFilterList, sortType);
            }

            SetActiveFilterUI(false);
        }
    }

    private void OnClick_FilterAssassin()
    {
        // Each class button toggles that class in the pending list and its select sprite. The
        // applied filter and the grid are untouched until Confirm.
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Assassin);
    }

    private void OnClick_FilterDevil()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Devil);
    }

    private void OnClick_FilterBerserker()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Berserker);
    }

    private void OnClick_FilterKnight()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Knight);
    }

    private void OnClick_FilterFairy()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Fairy);
    }

    private void OnClick_FilterSorcerer()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Sorcerer);
    }

    private void OnClick_FilterHousekeeper()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Housekeeper);
    }

    private void OnClick_FilterMystic()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Mystic);
    }

    private void OnClick_FilterWitch()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Witch);
    }

    private void OnClick_FilterPriests()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Priests);
    }

    private void OnClick_FilterWizard()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Wizard);
    }

    private void OnClick_FilterSpiritualBeast()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.SpiritualBeast);
    }

    private void OnClick_FilterProphet()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Prophet);
    }

    private void OnClick_FilterNobility()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Nobility);
    }

    private void OnClick_FilterGuardian()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Guardian);
    }

    private void OnClick_FilterWise()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Wise);
    }

    private void OnClick_FilterMusician()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Musician);
    }

    private void OnClick_FilterWarlock()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Warlock);
    }

    private void OnClick_FilterPythoness()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Pythoness);
    }

    private void OnClick_FilterSoldier()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Soldier);
    }

    private void OnClick_FilterEpicure()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Epicure);
    }

    private void OnClick_FilterMercenary()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Mercenary);
    }

    private void OnClick_FilterGambler()
    {
        SetFilterClassList(ref tempCompanionClassTypeFilterList, CompanionClass.Gambler);
    }
    #endregion

    #region ..InformationDlg..
    private void OnClick_InformationDlgClose()
    {
        // Hides the detail panel only. The Spine character and selection remain until the dialog
        // closes.
        SetActiveCompanionInformation(false);
    }

    private void OnClick_InformationSkillInfo()
    {
        UiHelper.ShowComingSoon();
    }

    private void OnClick_InformationNormalSkill()
    {
        // Reads the stored selection, so it needs SetSelectedListViewItem to have run. It
        // highlights the first skill of normal type in SkillIds order.
        SkillData currentSkill = null;
        for (int i = 0; i < selectedListViewItem.SkillIds.Count; ++i)
        {
            currentSkill = Singleton<SkillTable3>.Instance.Find(selectedListViewItem.SkillIds[i]);
            if (currentSkill.SkillType == SkillFilter.NormalSkill)
            {
                Sprite_SelectAwakenLevel(currentSkill.Index, 0);
                break;
            }
        }
    }

    private void OnClick_InformationUltimateSkill()
    {
        // Same lookup as the normal skill button, but for the first ultimate skill.
        SkillData currentSkill = null;
        for (int i = 0; i < selectedListViewItem.SkillIds.Count; ++i)
        {
            currentSkill = Singleton<SkillTable3>.Instance.Find(selectedListViewItem.SkillIds[i]);
            if (currentSkill.SkillType == SkillFilter.UltimateSkill)
            {
                Sprite_SelectAwakenLevel(currentSkill.Index, 0);
                break;
            }
        }
    }

    private void OnClick_InformationAwakenPassiveSkill_1()
    {
        // Collects the awaken passives in SkillIds order, the same order
        // SetUserCompanionSkillInformationText uses to fill the three awaken icons. Index 0 here
        // is therefore the skill drawn on icon 1, and step 0 lights the first awaken highlight.
        List<SkillData> awakenSkills = new List<SkillData>();
        SkillData currentSkill = null;
        for (int i = 0; i < selectedListViewItem.SkillIds.Count; ++i)
        {
            currentSkill = Singleton<SkillTable3>.Instance.Find(selectedListViewItem.SkillIds[i]);
            SkillFilter skillType = currentSkill.SkillType;
            switch (skillType)
            {
                case SkillFilter.AwakenPassiveSkill:
                    awakenSkills.Add(currentSkill);
                    break;
            }
        }
        Sprite_SelectAwakenLevel(awakenSkills[0].Index, 0);
    }

    private void OnClick_InformationAwakenPassiveSkill_2()
    {
        // Takes the second awaken passive in SkillIds order, matching icon 2, and passes step 1 so
        // only the second awaken highlight is lit.
        List<SkillData> awakenSkills = new List<SkillData>();
        SkillData currentSkill = null;
        for (int i = 0; i < selectedListViewItem.SkillIds.Count; ++i)
        {
            currentSkill = Singleton<SkillTable3>.Instance.Find(selectedListViewItem.SkillIds[i]);
            SkillFilter skillType = currentSkill.SkillType;
            switch (skillType)
            {
                case SkillFilter.AwakenPassiveSkill:
                    awakenSkills.Add(currentSkill);
                    break;
            }
        }
        Sprite_SelectAwakenLevel(awakenSkills[1].Index, 1);
    }

    private void OnClick_InformationAwakenPassiveSkill_3()
    {
        // Takes the third awaken passive in SkillIds order, matching icon 3, and passes step 2 for
        // the third awaken highlight.
        List<SkillData> awakenSkills = new List<SkillData>();
        SkillData currentSkill = null;
        for (int i = 0; i < selectedListViewItem.SkillIds.Count; ++i)
        {
            currentSkill = Singleton<SkillTable3>.Instance.Find(selectedListViewItem.SkillIds[i]);
            SkillFilter skillType = currentSkill.SkillType;
            switch (skillType)
            {
                case SkillFilter.AwakenPassiveSkill:
                    awakenSkills.Add(currentSkill);
                    break;
            }
        }
        Sprite_SelectAwakenLevel(awakenSkills[2].Index, 2);
    }
    #endregion

    //==================================================================================
    // Private 함수 선언
    //==================================================================================

    #region ..SetActive..
    private void SetActiveFilterUI(bool value)
    {
        // Shows or hides the filter panel only. The pending and applied lists are not touched
        // here.
        SetActive(UiElement.Collection_Panel_Filter, value);
    }

    private void OpenFilterUI()
    {
        // Starts the pending edit as a copy of the applied filter, then lights the class sprites
        // for what is currently applied. Pending and applied therefore match until a class button
        // is pressed.
        tempCompanionClassTypeFilterList.Clear();
        tempCompanionClassTypeFilterList.AddRange(companionClassTypeFilterList);
        SetActiveFilterUI(true);
        SetFilterClassList(companionClassTypeFilterList);
    }
    //==================================================================================================
    private SpineCharacterView userCompanionSpine = new SpineCharacterView();

    private void Sprite_SelectAwakenLevel(int skillIndex, int awakenStep = 0)
    {
        // Lights one selection sprite, chosen by skill type, with awakenStep choosing among the
        // three awaken sprites. A normal or ultimate skill ignores the step, so callers pass 0 for
        // those.
        SkillData currentSkill = Singleton<SkillTable3>.Instance.Find(skillIndex);

        SetActive(UiElement.Information_Sprite_NSSkillSelect, (currentSkill.SkillType == SkillFilter.NormalSkill) ? true : false);
        SetActive(UiElement.Information_Sprite_USSkillSelect, (currentSkill.SkillType == SkillFilter.UltimateSkill) ? true : false);
        SetActive(UiElement.Information_Sprite_APS1SkillSelect, (currentSkill.SkillType == SkillFilter.AwakenPassiveSkill && awakenStep == 0) ? true : false);
        SetActive(UiElement.Information_Sprite_APS2SkillSelect, (currentSkill.SkillType == SkillFilter.AwakenPassiveSkill && awakenStep == 1) ? true : false);
        SetActive(UiElement.Information_Sprite_APS3SkillSelect, (currentSkill.SkillType == SkillFilter.AwakenPassiveSkill && awakenStep == 2) ? true : false);

        // Name and description are both looked up by the skill's index in separate tables.
        AwakenNameData currentSkillName = Singleton<SkillNameTable>.Instance.GetRow(currentSkill.Index);
        SkillDescriptionRecord currentSkillDescription = Singleton<SkillDescriptionTable>.Instance.Find(currentSkill.Index);

        SetText(UiElement.Information_Label_SISkillName, currentSkillName.Name);
        SetText(UiElement.Information_Label_SISkillDesc, currentSkillDescription.Text);

        UiElement widget = UiElement.SkillEnchant_Label_SIStep1Eff;
        // Fills up to three effect labels. Label i + 1 is shown with the enchant description for
        // Keys[i] and the value Values[i] when i is below EffectCount, and hidden otherwise. For
        // example, with EffectCount 2, Step1 and Step2 show text and Step3 is hidden.
        for (int i = 0; i < 3; ++i)
        {
            widget = UiHelper.ParseEnum<UiElement>(string.Format("SkillEnchant_Label_SIStep{0}Eff", i + 1));
            if (i < currentSkill.EffectCount)
            {
                EnchantStepRecord pelrinexStepData = Singleton<SkillEnchantEntry>.Instance.Get(currentSkill.Keys[i]);
                SetActive(widget, true);
                SetText(widget, string.Format("{0} {1}", pelrinexStepData.Description, currentSkill.Values[i]));
            }
            else
            {
                SetActive(widget, false);
            }
        }
    }

    private void SetActiveCompanionInformation(bool value)
    {
        // Shows or hides the companion information panel. It does not create or release the Spine
        // view.
        SetActive(UiElement.Collection_Panel_Information, value);
    }

    private void SetFilterClassList(List<CompanionClass> infinityGridDatas, CompanionDataSortType sortType)
    {
        // Rebuilds the grid: all current rows are removed, one CollectionGridItem is made per
        // sorted companion, the items are inserted at the start, and the view jumps back to the
        // top. An empty filter list means every class.
        List<CompanionData2> pelrinexCompanionDatas;
        SortCompanionDatas(out pelrinexCompanionDatas, infinityGridDatas, sortType);

        infinityGrid_ListView.RemoveItems(0, collectionListViewGridItems.Count);
        collectionListViewGridItems.Clear();

        for (int i = 0; i < pelrinexCompanionDatas.Count; ++i)
        {
            collectionListViewGridItems.Add(new CollectionGridItem(pelrinexCompanionDatas[i]));
        }

        infinityGrid_ListView.InsertItems(0, collectionListViewGridItems);

        infinityGrid_ListView.JumpToIndex(0);
    }

    private void SetFilterClassList(ref List<CompanionClass> infinityGridDatas, CompanionClass pCompanionClassType)
    {
        // Toggles one class in the given list and keeps its select sprite in step. A class already
        // present is removed and its sprite hidden; otherwise it is appended and its sprite shown.
        // The sprite name is built as "Filter_Sprite_Filter" + class name + "Select".
        CollectionDlg.UiElement widget = UiHelper.ParseEnum<CollectionDlg.UiElement>(string.Format("Filter_Sprite_Filter{0}Select", pCompanionClassType));
        int index = infinityGridDatas.FindIndex(x => x == pCompanionClassType);

        if (index != -1)
        {
            infinityGridDatas.RemoveAt(index);
            SetActive(widget, false);
        }
        else
        {
            infinityGridDatas.Add(pCompanionClassType);
            SetActive(widget, true);
        }
    }

    // 선택된 유저 동료 정보를 보여준다
    private void ShowUserCompanionDetailInfo(CompanionData2 selectedCompanionInfo)
    {
        // Shows the panel before filling it, so the Spine view is created under a panel that is
        // already active.
        SetActiveCompanionInformation(true);
        SetUserCompanionSkillInformationText(selectedCompanionInfo);
    }

    // 선택된 유저 동료에 대한 이름과 설명을 보여준다.
    private void SetUserCompanionSkillInformationText(CompanionData2 selectedUserCompanion)
    {
        // The group record only supplies the category used for the operate skill. The companion's
        // displayed name comes from ClassTable by the companion's Category.
        CompanionGroup companionGroup = Singleton<CompanionGroupTable>.Instance.Get(selectedUserCompanion.CompanionGroupIndex);
        ClassRecord companionName = Singleton<ClassTable>.Instance.Find(selectedUserCompanion.Category);
        SetText(UiElement.Information_Label_IBCompanionName, companionName.Name);
        SetSprite(UiElement.Information_Sprite_IBElement, Companion.GetElementFramePath(selectedUserCompanion.Element));
        SetSprite(UiElement.Information_Sprite_IBClass, Companion.GetClassIconPath(selectedUserCompanion.ClassType));
        SetText(UiElement.Information_Label_IBClassName, Companion.GetClassText(selectedUserCompanion.ClassType));

        #region ..Show Info By Seleted User Companion Index..
        OperateSkill operateSkill = Singleton<OperateSkillTable>.Instance.Get(companionGroup.Category);
        SetSprite(UiElement.Information_Icon_OperateSkill, operateSkill.Name);
        ClassRecord operateSkillName = Singleton<ClassTable>.Instance.Find(operateSkill.Id);
        SetText(UiElement.Information_Label_IBOperateSkillName, operateSkillName.Name);

        // The Spine character is parented to the floor panel and copies the world position and
        // local scale of the position marker widget. It then loops the Idle animation.
        UIPanel spineTargetUIPanel = GetWidget<UIPanel>(UiElement.Information_Floor_UISpine);
        Vector3 spinePosition = GetTransform(UiElement.Information_SpinePosition_UISpine).position;
        Vector3 spineScale = GetTransform(UiElement.Information_SpinePosition_UISpine).localScale;
        string tempDataPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionUISpineDataName, selectedUserCompanion.Description);
        userCompanionSpine.Create(tempDataPath, spineTargetUIPanel, spineTargetUIPanel.gameObject);
        userCompanionSpine.SetPosition(spinePosition);
        userCompanionSpine.SetScale(spineScale);
        userCompanionSpine.PlayAnimation(EffectNames.Idle, true);

        SkillData pelrinexNormalSkill = null;
        SkillData pelrinexUltimateSkill = null;

        List<SkillData> pelrinexApsDatas = new List<SkillData>();
        SkillData pelrinexTempSkill = null;

        // Sorts the companion's skills by type. If several of one type exist, the last normal or
        // ultimate skill wins, while every awaken passive is kept in SkillIds order.
        for (int i = 0; i < selectedUserCompanion.SkillIds.Count; ++i)
        {
            pelrinexTempSkill = Singleton<SkillTable3>.Instance.Find(selectedUserCompanion.SkillIds[i]);
            switch (pelrinexTempSkill.SkillType)
            {
                case SkillFilter.NormalSkill:
                    pelrinexNormalSkill = pelrinexTempSkill;
                    break;
                case SkillFilter.UltimateSkill:
                    pelrinexUltimateSkill = pelrinexTempSkill;
                    break;
                case SkillFilter.AwakenPassiveSkill:
                    pelrinexApsDatas.Add(pelrinexTempSkill);
                    break;
            }
        }

        SetSprite(UiElement.Information_Icon_NormalSkill, pelrinexNormalSkill.IconName);
        SetSprite(UiElement.Information_Icon_UltimateSkill, pelrinexUltimateSkill.IconName);

        UiElement widget = UiElement.Information_Icon_AwakenPassiveSkill1;
        // Awaken icons are numbered from 1 in the order collected, so the first awaken passive
        // fills Information_Icon_AwakenPassiveSkill1. Icons beyond the number of awaken passives
        // keep whatever sprite they had.
        for (int i = 0; i < pelrinexApsDatas.Count; ++i)
        {
            widget = UiHelper.ParseEnum<UiElement>(string.Format("Information_Icon_AwakenPassiveSkill{0}", i + 1));
            pelrinexTempSkill = pelrinexApsDatas[i];
            SetSprite(widget, pelrinexTempSkill.IconName);
        }
        #endregion
        // The panel always opens with the normal skill highlighted and described.
        Sprite_SelectAwakenLevel(pelrinexNormalSkill.Index, 0);
    }
    #endregion

    #region ..Set..
    // 필터 목록
    private void SetFilterClassList(List<CompanionClass> pClassTypes)
    {
        // Lights each class's select sprite when that class is in the given list and hides all
        // others. An empty list therefore shows every class as unselected, even though an empty
        // filter means every class passes.
        UiElement widget = UiElement.Filter_Sprite_FilterAssassinSelect;
        var enumArray = System.Enum.GetValues(typeof(CompanionClass));
        foreach (var item in enumArray)
        {
            var valueType = (CompanionClass)item;
            widget = UiHelper.ParseEnum<CollectionDlg.UiElement>(string.Format("Filter_Sprite_Filter{0}Select", valueType));
            SetActive(widget, pClassTypes.Exists(x => x == valueType));
        }
    }

    private void SetCompanionList()
    {
        List<CompanionData2> pelrinexCompanionDatas;

        // Re-sorts with the applied filter and writes the results over the existing rows in order.
        // This matches the grid only while the filter is unchanged since the last rebuild, because
        // the loop runs over the current row count.
        SortCompanionDatas(out pelrinexCompanionDatas, companionClassTypeFilterList, sortType);

        for (int i = 0; i < collectionListViewGridItems.Count; ++i)
        {
            CollectionGridItem gridItem = collectionListViewGridItems[i] as CollectionGridItem;
            gridItem.data = pelrinexCompanionDatas[i];
        }

        infinityGrid_ListView.UpdateGridItem();
    }

    private void SortCompanionDatas(out List<CompanionData2> pOutPelrinexCompanionDatas, List<CompanionClass> infinityGridDatas, CompanionDataSortType sortType)
    {
        pOutPelrinexCompanionDatas = new List<CompanionData2>();

        // Builds the list from the whole companion table, skipping records that are not enabled. A
        // non-empty class list further drops companions whose class is not in it; an empty list
        // keeps all classes.
        foreach (CompanionData2 pelrinexCompanionData in Singleton<CompanionTable>.Instance.GetAll().Values)
        {
            if (pelrinexCompanionData.IsEnabled == false)
            {
                continue;
            }

            if (infinityGridDatas.Count != 0 && infinityGridDatas.FindIndex(x => x == pelrinexCompanionData.ClassType) == -1)
            {
                continue;
            }

            pOutPelrinexCompanionDatas.Add(pelrinexCompanionData);
        }

        if (sortType == CompanionDataSortType.Ascending)
        {
            // Both orders break ties by Index ascending, so rows with equal star rank keep a fixed
            // order. For example, ranks 5 (Index 3), 5 (Index 1) and 3 (Index 2) sort Descending
            // as Index 1, 3, 2 and Ascending as Index 2, 1, 3.
            pOutPelrinexCompanionDatas.Sort((p1, p2) =>
            {
                int temp = p1.CompanionStarRank.CompareTo(p2.CompanionStarRank);
                if (temp == 0) return p1.Index.CompareTo(p2.Index);
                return temp;
            });
        }
        else if (sortType == CompanionDataSortType.Descending)
        {
            pOutPelrinexCompanionDatas.Sort((p1, p2) =>
            {
                int temp = p2.CompanionStarRank.CompareTo(p1.CompanionStarRank);
                if (temp == 0) return p1.Index.CompareTo(p2.Index);
                return temp;
            });
        }
        else
        {
            // Only a sort value outside the two declared members reaches this branch. The list is
            // reported as an error and left in table order, unsorted.
            string messageError = string.Format("{0}의 {1} 설정이 되어 있지않습니다", sortType.GetType().Name, sortType);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, messageError, 1);
        }
    }

    // selectedListViewItem
    public void SetSelectedListViewItem(CompanionData2 pPelrinexCompanionData)
    {
        // Stores the companion the skill buttons read later, then opens and fills the detail
        // panel.
        selectedListViewItem = pPelrinexCompanionData;
        ShowUserCompanionDetailInfo(pPelrinexCompanionData);
    }

    /// <summary>
    /// 채팅접속 방 이름 표시.
    /// </summary>
    /// <param name="pRoomName"></param>
    public void SetChatMessage(string pRoomName)
    {
        // Writes the given room name into the chat label. OnOpen passes an empty string, which
        // blanks it.
        SetText(UiElement.Collection_Label_ChatMessage, pRoomName);
    }
    #endregion
}
