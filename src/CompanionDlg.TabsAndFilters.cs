/*
 * Drives the companion dialog's list-side controls: grid setup, state reset, sort and view
 * toggles, stepping through the visible companions, tab switches, job-class filtering, and the
 * checks behind the level-up and evolution buttons. The sort and view selectors walk their enum's
 * names and build matching CompanionUiElement names from them, so those enums must stay in step
 * with the UI element names. Job filtering works in two stages. The per-class handlers only toggle
 * entries in filteredCompanions, and ApplyJobFilter then copies that selection into companionList
 * and rebuilds the grid when the set has changed. Many button handlers only call UiHelper.Refresh.
 */
using PELRINEX.Libs;
using PanelType = CompanionDlg.CompanionTab;
using SortType = CompanionDlg.CompanionOrder;
using ViewMode = CompanionDlg.CompanionViewMode;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CompanionDlg : UIForm
{
    /// <summary>
    /// Binds each grid to its prototype item. The template gets its item component, is deactivated,
    /// and is passed to SetData as the item template together with an emptied backing list:
    /// pendingItems for companions and gridItems for runes.
    /// </summary>
    public override void InitializeGridItems()
    {
        base.InitializeGridItems();

        // The template is deactivated after the component is added, so the prototype object itself
        // is not shown in the grid.
        companionGrid.LayoutSettings.item.AddComponent<CompanionListViewGridItem>();
        companionGrid.LayoutSettings.item.SetActive(false);

        // pendingItems is the list that SelectPreviousCompanion and SelectNextCompanion later
        // walk, so its order is the order used for stepping.
        pendingItems.Clear();
        companionGrid.SetData(pendingItems, companionGrid.LayoutSettings.item);

        runeGrid.LayoutSettings.item.AddComponent<CompanionRuneInventoryGridItem>();
        runeGrid.LayoutSettings.item.SetActive(false);

        gridItems.Clear();
        runeGrid.SetData(gridItems, runeGrid.LayoutSettings.item);
    }

    /// <summary>
    /// Returns the dialog to its default look. It hides the filter, rune and high panels, shows the
    /// current ruby balance, sets page and step counters back to 1, turns detail view off and
    /// selects the Normal skill slot.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();

        SetFilterPanelActive(false);

        ShowRuneInventoryPanel(false);
        SetRuneFilterVisible(false);
        SetRuneInfoVisible(false);
        SetRuneEnchantVisible(false);
        SetCompanionHighPanel(false);

        SetRubyValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));

        pageIndex         = 1;

        SelectedEvolutionStep = 1;
        SelectedEquipmentStep = 1;

        SelectedSkillEnchantStep         = 1;

        isDetailView         = false;

        SelectedSkill         = AwakenSkillSlot.Normal;

        // RefreshPanel runs only after every field above has been reset, so it draws from the
        // defaults and not from leftover state.
        RefreshPanel();

        SetChatMessage(string.Empty);
    }

    /// <summary>
    /// Clears both selections, stops any voice line and clears the spine view. The sound manager is
    /// only queried when HasInstance reports an instance.
    /// </summary>
    public override void ReleaseSelection()
    {
        base.ReleaseSelection();

        selectedCompanion = null;
        selectedRune = null;

        if (PELRINEXMonoSingleton<SoundManager>.HasInstance && PELRINEXMonoSingleton<SoundManager>.Instance.IsVoicePlaying())
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.StopVoice();
        }

        ClearSpine();
    }

    private void OpenLobby()
    {
        LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.LobbyDlg);
    }

    private void OnCloseClicked()
    {
        UiHelper.Refresh();
    }

    /// <summary>
    /// Returns early when Level is already the order, which avoids an extra refresh. Otherwise it
    /// sets the order, updates the order sprites and refreshes the filtered panel.
    /// </summary>
    private void SelectLevelSort()
    {
        if (
            sortOrder == SortType.Level)
        {
            return;
        }

        sortOrder = SortType.Level;

        // For each SortType name, for example "Level", it resolves
        // Companion_Sprite_OrderLevelSelect and marks it selected only when that name is the new
        // order. As a result, only the active order's sprite is highlighted.
        foreach (string level in System.Enum.GetNames(sortOrder.GetType()))
        {
            CompanionUiElement enumValue = UiHelper.ParseEnum<CompanionUiElement>($"Companion_Sprite_Order{level}Select");
            SetSelected(enumValue, sortOrder == UiHelper.ParseEnum<SortType>(level));
        }

        RefreshFilteredPanel();
    }

    /// <summary>
    /// Mirrors SelectLevelSort for Grade. It uses the same early return, the same sprite-name
    /// pattern and the same RefreshFilteredPanel call.
    /// </summary>
    private void SelectGradeSort()
    {
        if (
            sortOrder == SortType.Grade)
        {
            return;
        }

        sortOrder = SortType.Grade;

        foreach (string grade in System.Enum.GetNames(sortOrder.GetType()))
        {
            CompanionUiElement enumValue = UiHelper.ParseEnum<CompanionUiElement>($"Companion_Sprite_Order{grade}Select");
            SetSelected(enumValue, sortOrder == UiHelper.ParseEnum<SortType>(grade));
        }

        RefreshFilteredPanel();
    }

    private void OnSortButtonClicked()
    {
        OpenFilterPanel();
    }

    /// <summary>
    /// Moves objectView to the next ViewMode name and wraps around at the end. With n names and the
    /// current value last at index n-1, (n-1+1) % n = 0 picks the first name.
    /// </summary>
    private void CycleObjectView()
    {
        var temp = objectView;
        string[] views = System.Enum.GetNames(objectView.GetType());

        for (int i = 0; i < views.Length; i++)
        {
            if (views[i] == objectView.ToString())
            {
                temp = UiHelper.ParseEnum<ViewMode>(views[(i + 1) % views.Length]);
                break;
            }
        }

        // The highlights are set from temp before objectView is assigned. Each
        // Companion_Object_View{name} element is selected only for the new mode.
        foreach (string view in views)
        {
            CompanionUiElement enumValue = UiHelper.ParseEnum<CompanionUiElement>($"Companion_Object_View{view}");
            SetSelected(enumValue, temp == UiHelper.ParseEnum<ViewMode>(view));
        }

        objectView = temp;

        // The grid is rebuilt with the new mode first. The spine is drawn afterwards, and only
        // when the new mode is Spine.
        ApplyViewAndSort(objectView, sortOrder);

        if (objectView == ViewMode.Spine)
        {
            ShowSpine(selectedCompanion);
        }
    }

    /// <summary>
    /// Finds the selected companion in pendingItems by Info.index and targets the one before it.
    /// From the first item it wraps to the last: with 5 items and a match at 0, it picks index 4.
    /// The companion is fetched again from UserData2 by index with ToggleState.Enable rather than
    /// taken from the grid item. target is set only when selectedCompanion is found in the list.
    /// </summary>
    private void SelectPreviousCompanion()
    {
        CompanionGridItem target = null;

        for (int i = 0; i < pendingItems.Count; i++)
        {
            var v = pendingItems[i] as CompanionGridItem;
            if (v.data.Info.index == selectedCompanion.Info.index)
            {
                if (i == 0)
                {
                    target = pendingItems[(pendingItems.Count - 1)] as CompanionGridItem;
                }
                else
                {
                    target = pendingItems[(i - 1)] as CompanionGridItem;
                }
                break;
            }
        }

        SelectCompanionAndShowSpine(Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, target.data.Info.index));
    }

    /// <summary>
    /// Targets the item after the selected one. With 5 items and a match at 4, (4+1) % 5 = 0 wraps
    /// to the first. As above, the companion is fetched again from UserData2 by index.
    /// </summary>
    private void SelectNextCompanion()
    {
        CompanionGridItem target = null;

        for (int i = 0; i < pendingItems.Count; i++)
        {
            var v = pendingItems[i] as CompanionGridItem;
            if (v.data.Info.index == selectedCompanion.Info.index)
            {
                target = pendingItems[((i + 1) %
                    pendingItems.Count)] as CompanionGridItem;
                break;
            }
        }

        SelectCompanionAndShowSpine(Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, target.data.Info.index));
    }

    /// <summary>
    /// Does nothing outside Spine mode. Otherwise it redraws the selected companion's spine and
    /// then plays a random talk line.
    /// </summary>
    private void RefreshSpineOverlay()
    {
        if (objectView != ViewMode.Spine)
        {
            return;
        }

        ShowSpine(selectedCompanion);
        PlayRandomTalk();
    }

    private void OnEquipClicked()
    {
        UiHelper.Refresh();
    }

    private void OnGrowthClicked()
    {
        ShowRepresentChangePopup();
    }

    private void OnEvolutionClicked()
    {
        UiHelper.Refresh();
    }

    private void OnSkillClicked()
    {
        UiHelper.Refresh();
    }

    /// <summary>
    /// Each Show*Tab handler returns early when its tab is already current, so ApplyPanelType runs
    /// only on a real tab change. Every handler passes the current selectedCompanion.
    /// </summary>
    private void ShowInformationTab()
    {
        if (currentTab == PanelType.Information)
        {
            return;
        }

        ApplyPanelType(PanelType.Information, selectedCompanion);
    }

    private void ShowLevelUpTab()
    {
        if (
            currentTab == PanelType.LevelUp)
        {
            return;
        }

        ApplyPanelType(PanelType.LevelUp, selectedCompanion);
    }

    private void ShowEvolutionTab()
    {
        if (
            currentTab == PanelType.Evolution)
        {
            return;
        }

        ApplyPanelType(PanelType.Evolution, selectedCompanion);
    }

    private void ShowEquipmentTab()
    {
        if (currentTab == PanelType.Equipment)
        {
            return;
        }

        ApplyPanelType(PanelType.Equipment, selectedCompanion);
    }

    private void ShowSkillEnchantTab()
    {
        if (currentTab == PanelType.SkillEnchant)
        {
            return;
        }

        ApplyPanelType(PanelType.SkillEnchant, selectedCompanion);
    }

    private void ShowRuneTab()
    {
        if (currentTab == PanelType.Rune)
        {
            return;
        }

        ApplyPanelType(PanelType.Rune, selectedCompanion);
    }

    private void OnRuneClicked()
    {
        UiHelper.Refresh();
    }

    private void OnFilterClosed()
    {
        SetFilterPanelActive(false);
    }

    /// <summary>
    /// Clears the class selection. An empty companionList is treated as "all classes" in
    /// ApplyJobFilter, so the grid is rebuilt only when a narrower filter had been applied. The
    /// toggles are redrawn from the emptied selection first.
    /// </summary>
    private void ClearJobFilter()
    {
        if (filteredCompanions.Count == 0)
        {
            return;
        }

        filteredCompanions.Clear();
        RefreshFilterToggles(filteredCompanions);

        if (companionList.Count == 0)
        {
            return;
        }

        companionList.Clear();
        ApplyViewAndSort(objectView, sortOrder);
    }

    /// <summary>
    /// Decides whether the chosen classes differ from the applied ones. An empty list counts as all
    /// classCount classes. Example: nothing applied (currentCount = classCount) and 3 classes
    /// chosen (selectedCount = 3) gives different counts, so a refresh is needed.
    /// </summary>
    private void ApplyJobFilter()
    {
        bool needsRefresh = false;
        int classCount = System.Enum.GetValues(typeof(CompanionClass)).Length;
        int currentCount = (companionList.Count == 0) ? classCount : companionList.Count;
        int selectedCount = (filteredCompanions.Count == 0) ? classCount : filteredCompanions.Count;

        if (currentCount != selectedCount)
        {
            // 1. currentCount와 selectedCount가 다를 경우
            // 목록 갱신이 필요함
            needsRefresh = true;
        }

        if (needsRefresh == false)
        {
            // All four pairs are combinations in which both lists mean "every class", whether
            // empty or full, so the sets are equal without comparing them.
            if ((companionList.Count == 0 && filteredCompanions.Count == 0) ||
                (companionList.Count == classCount && filteredCompanions.Count == classCount) ||
                (companionList.Count == 0 && filteredCompanions.Count == classCount) ||
                (companionList.Count == classCount && filteredCompanions.Count == 0))
            {
                // 2. currentCount와 selectedCount가 같은 갯수일 때
                // a. 두 목록이 모두 0개일 경우
                // b. 두 목록이 모두 classCount개일 경우
                // c. 현재 목록은 0이고 선택 목록은 classCount일 경우
                // d. 현재 목록은 classCount이고 선택 목록은 0일 경우
                // 목록 갱신이 불필요함
            }
            else
            {
                // 3. currentCount와 selectedCount가 같은 갯수인데 두 목록 대조를 통해 갱신 여부를 파악해야 할 경우
                int i;
                // The counts match, so if any chosen class is missing from the applied list, the
                // two sets differ and the grid must be rebuilt.
                for (i = 0; i < filteredCompanions.Count; i++)
                {
                    if (companionList.Exists((CompanionClass x) => x == filteredCompanions[i]) == false)
                    {
                        needsRefresh = true;
                        break;
                    }
                }
            }
        }

        // 필터된 목록 갯수가 0인 경우
        BuildSortedList(out List<Companion> sorted, filteredCompanions, sortOrder);
        // The chosen classes are first run through BuildSortedList with the current sort. If no
        // companion matches, a message is shown, companionList is left unchanged and the filter
        // panel stays open.
        if (sorted.Count == 0)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_NoFilterTarget, null);
        }
        else
        {
            // 필터링 목록 갱신
            companionList.Clear();
            companionList.AddRange(filteredCompanions);
            // The applied list is stored in enum order. The filter panel closes whether or not a
            // rebuild was needed.
            companionList.Sort((CompanionClass x, CompanionClass y) => x.CompareTo(y));

            if (needsRefresh)
            {
                ApplyViewAndSort(objectView, sortOrder);
            }

            SetFilterPanelActive(false);
        }
    }

    /// <summary>
    /// Each Filter* handler toggles one class in filteredCompanions through ToggleFilterClass. The
    /// grid does not change until ApplyJobFilter runs.
    /// </summary>
    private void FilterAssassin()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Assassin);
    }

    private void FilterDevil()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Devil);
    }

    private void FilterBerserker()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Berserker);
    }

    private void FilterKnight()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Knight);
    }

    private void FilterFairy()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Fairy);
    }

    private void FilterSorcerer()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Sorcerer);
    }

    private void FilterHousekeeper()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Housekeeper);
    }

    private void FilterMystic()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Mystic);
    }

    private void FilterWitch()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Witch);
    }

    private void FilterPriests()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Priests);
    }

    private void FilterWizard()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Wizard);
    }

    private void FilterSpiritualBeast()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.SpiritualBeast);
    }

    private void FilterProphet()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Prophet);
    }

    private void FilterNobility()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Nobility);
    }

    private void FilterGuardian()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Guardian);
    }

    private void FilterWise()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Wise);
    }

    private void FilterMusician()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Musician);
    }

    private void FilterWarlock()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Warlock);
    }

    private void FilterPythoness()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Pythoness);
    }

    private void FilterSoldier()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Soldier);
    }

    private void FilterEpicure()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Epicure);
    }

    private void FilterMercenary()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Mercenary);
    }

    private void FilterGambler()
    {
        ToggleFilterClass(ref filteredCompanions, CompanionClass.Gambler);
    }

    private void OnFilterApplied()
    {
        UiHelper.Refresh();
    }

    private void OnSortApplied()
    {
        UiHelper.Refresh();
    }

    private void OnListRefreshed()
    {
        UiHelper.Refresh();
    }

    private void OnRuneSortApplied()
    {
        UiHelper.Refresh();
    }

    private void OnRuneFilterApplied()
    {
        UiHelper.Refresh();
    }

    /// <summary>
    /// Refreshes only when the selected companion has a rune whose Data.slot is 1. The slot 1 to 5
    /// handlers below differ only in the slot number, and all of them need selectedCompanion to be
    /// set.
    /// </summary>
    private void UpdateSlot1Overlay()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 1))
        {
            UiHelper.Refresh();
        }
    }

    private void UpdateSlot1Highlight()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 1))
        {
            UiHelper.Refresh();
        }
    }

    private void UpdateSlot2Highlight()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 2))
        {
            UiHelper.Refresh();
        }
    }

    private void UpdateSlot3Highlight()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 3))
        {
            UiHelper.Refresh();
        }
    }

    private void UpdateSlot4Highlight()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 4))
        {
            UiHelper.Refresh();
        }
    }

    private void UpdateSlot5Highlight()
    {
        if (selectedCompanion.Runes.Exists((Rune x) => x.Data.slot == 5))
        {
            UiHelper.Refresh();
        }
    }

    /// <summary>
    /// Looks up the level-up data for the next level (Info.level + 1) of the companion's
    /// levelUpType. It shows acquisition only for the first Ingredient entry. If there is none, the
    /// dialog opens without a ShowAcquire call.
    /// </summary>
    private void AcquireIngredientFromRecipe()
    {
        ItemAcquireDlg dialog = UiHelper.OpenUIForm<ItemAcquireDlg>();
        LevelUpData levelUp = Singleton<LevelUpTable>.Instance.GetLevelUpData(selectedCompanion.Info.levelUpType, selectedCompanion.Info.level + 1);
        for (int i = 0; i < levelUp.EntryCount; i++)
        {
            if (levelUp.Entries[i].ItemKind == RewardType.Ingredient)
            {
                dialog.ShowAcquire(levelUp.Entries[i].Id);
                break;
            }
        }
    }

    /// <summary>
    /// Flips isDetailView and recomputes repeat levels from the new value. ToggleSortPanel flips
    /// the same flag, and ResetState sets it back to false.
    /// </summary>
    private void ToggleLevelUpRepeat()
    {
        isDetailView = !isDetailView;
        CalculateRepeatLevels(isDetailView);
    }

    /// <summary>
    /// When CanEnchant is false, it picks one message and stops. Both ingredients and money missing
    /// gives CantGrowth_IngredientMoney, ingredients only missing gives CantLevelUp_CardExp, and
    /// any other case gives CantGrowth_Money.
    /// </summary>
    private void OnGrowthButtonClicked()
    {
        if (CanEnchant == false)
        {
            if (ingredientEnough.Equals(false) &&
                hasMoney.Equals(false))
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_IngredientMoney, null);
            }
            else if (ingredientEnough.Equals(false))
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantLevelUp_CardExp, null);
            }
            else
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
            }

            return;
        }

        // When CanGradeUp is true, the level cap for the grade has been reached, so the
        // grade-limit message is shown instead of sending a level-up request.
        if (selectedCompanion.CanGradeUp() == true)
        {
            // 등급별 레벨 상한임을 알려준다.
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_GradeLevelLimit, null);
        }
        else
        {
            RequestLevelUp();
        }
    }

    /// <summary>
    /// Gets the evolution stage from evolutionGroup and the stage cast to int. It shows acquisition
    /// only for the first Ingredient drop.
    /// </summary>
    private void AcquireMaterialFromList()
    {
        ItemAcquireDlg dialog = UiHelper.OpenUIForm<ItemAcquireDlg>();
        EvolutionStage stage = Singleton<EvolutionTable>.Instance.Get(selectedCompanion.Info.evolutionGroup, (int)selectedCompanion.Info.evolutionStage);
        for (int i = 0; i < stage.DropCount; i++)
        {
            if (stage.Drops[i].ItemKind == RewardType.Ingredient)
            {
                dialog.ShowAcquire(stage.Drops[i].Id);
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same isDetailView flag as ToggleLevelUpRepeat, but passes it to SetEvolveRepeat.
    /// </summary>
    private void ToggleSortPanel()
    {
        isDetailView = !isDetailView;
        SetEvolveRepeat(isDetailView);
    }

    /// <summary>
    /// Runs the same affordability checks as OnGrowthButtonClicked, except that missing ingredients
    /// alone gives CantGrowth_Ingredient. There is no grade-limit check, so it goes straight to
    /// RequestEvolution.
    /// </summary>
    private void OnGradeButtonClicked()
    {
        if (CanEnchant == false)
        {
            if (ingredientEnough.Equals(false) &&
                hasMoney.Equals(false))
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_IngredientMoney, null);
            }
            else if (ingredientEnough.Equals(false))
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Ingredient, null);
            }
            else
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
            }

            return;
        }

        RequestEvolution();
    }
}
