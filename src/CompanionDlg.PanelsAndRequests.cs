/*
 * Drives the companion dialog's tabbed panels and the server requests it sends. Switching tabs
 * goes through ShowPanel and ApplyPanelType: every panel is hidden, each tab's selected and
 * unselected markers are toggled, and one panel is shown for the chosen tab. RefreshRuneEnchant
 * fills the rune enchant view from the rune, cost and user tables. It also stores the ingredient
 * and money checks in fields. The Request methods and OnRuneEnchantClicked send network requests
 * using the selected companion, rune and step fields. TalkRoutine is a coroutine that sizes a
 * speech bubble to its text and holds it until the voice clip ends.
 */
using PELRINEX.Libs;
using System;
using System.Collections;
using UnityEngine;

public partial class CompanionDlg : UIForm
{
    /// <summary>
    /// Shows the rune's current enchant step and stats next to the stats of the following step,
    /// then checks whether the player can pay the enchant cost.
    /// </summary>
    private void RefreshRuneEnchant(Rune rune, int slot)
    {
        RuneData2 runeData = Singleton<RuneTable>.Instance.Get(rune.Data.index);
        SetSprite(CompanionUiElement.RuneEnchant_Icon_Rune, runeData.IconName);
        // The name label is taken from the class record looked up by the rune's rarity, not from
        // the rune row itself.
        ClassRecord classRecord = Singleton<ClassTable>.Instance.Get(runeData.Rarity);
        SetText(CompanionUiElement.RuneEnchant_Label_RuneName, classRecord.Name);
        int enchantStep = runeData.EnchantStep;
        // Step 0 hides the "+N" label, so a rune with step 3 shows "+3" and an unenchanted rune
        // shows nothing.
        SetActive(CompanionUiElement.RuneEnchant_Label_RuneEnchantStep, enchantStep > 0);
        if (enchantStep > 0)
        {
            SetText(CompanionUiElement.RuneEnchant_Label_RuneEnchantStep, string.Format("+{0}", enchantStep));
        }
        // The comparison column is the rune in the same group at one step higher, so a step 2 rune
        // is compared with its group's step 3 row.
        RuneData2 nextRuneData = Singleton<RuneTable>.Instance.GetByGroupAndStep(runeData.RuneGroup, runeData.EnchantStep + 1);
        CompanionUiElement currentStatObject = CompanionUiElement.RuneInfo_Object_CurrentStat1;
        CompanionUiElement nextStatObject = CompanionUiElement.RuneInfo_Object_NextStat1;
        CompanionUiElement statTypeIcon = CompanionUiElement.RuneInfo_Icon_CurrentStatType1;
        CompanionUiElement statTypeLabel = CompanionUiElement.RuneInfo_Label_CurrentStatType1;
        CompanionUiElement statValueLabel = CompanionUiElement.RuneInfo_Label_CurrentStatValue1;
        // Each rune shows up to three stat rows, and element names are built as "...Stat1" to
        // "...Stat3". If the current rune has StatCount 2 and the next has 3, rows 1 and 2 of the
        // current column show, row 3 is hidden, and all three next rows show.
        for (int i = 0; i < 3; i++)
        {
            currentStatObject = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Object_CurrentStat{0}", i + 1));
            nextStatObject = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Object_NextStat{0}", i + 1));
            SetActive(currentStatObject, runeData.StatCount > i);
            SetActive(nextStatObject, nextRuneData.StatCount > i);
            if (runeData.StatCount > i)
            {
                statTypeIcon = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Icon_CurrentStatType{0}", i + 1));
                statTypeLabel = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Label_CurrentStatType{0}", i + 1));
                statValueLabel = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Label_CurrentStatValue{0}", i + 1));
                SetSprite(statTypeIcon, Companion.GetStatIconName(runeData.StatTypes[i]));
                SetText(statTypeLabel, Companion.GetStatText(runeData.StatTypes[i]));
                SetText(statValueLabel, string.Format("+{0}", runeData.StatValues[i]));
            }
            if (nextRuneData.StatCount > i)
            {
                statTypeIcon = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Icon_NextStatType{0}", i + 1));
                statTypeLabel = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Label_NextStatType{0}", i + 1));
                statValueLabel = UiHelper.ParseEnum<CompanionUiElement>(string.Format("RuneInfo_Label_NextStatValue{0}", i + 1));
                SetSprite(statTypeIcon, Companion.GetStatIconName(nextRuneData.StatTypes[i]));
                SetText(statTypeLabel, Companion.GetStatText(nextRuneData.StatTypes[i]));
                SetText(statValueLabel, string.Format("+{0}", nextRuneData.StatValues[i]));
            }
        }
        // The cost set is chosen by the rune's Power. The loop keeps one Ingredient entry and one
        // Money entry, and if a kind appears twice the later entry wins. Both are read below, so
        // the set must contain one of each.
        RecipeCostSet costSet = Singleton<RuneEnchantCostTable>.Instance.Get(runeData.Power);
        ItemMatcher ingredientCost = null;
        ItemMatcher moneyCost = null;
        for (int j = 0; j < costSet.EntryCount; j++)
        {
            if (costSet.Items[j].ItemKind == RewardType.Ingredient)
            {
                ingredientCost = costSet.Items[j];
            }
            else if (costSet.Items[j].ItemKind == RewardType.Money)
            {
                moneyCost = costSet.Items[j];
            }
        }
        SetSprite(CompanionUiElement.RuneEnchant_Icon_Ingredient, UiHelper.GetItemIconName(ingredientCost.ItemKind, ingredientCost.Id));
        int ownedCount = Singleton<UserData2>.Instance.GetItemCount(ingredientCost.ItemKind, ingredientCost.Id);
        // SecondaryId holds the required amount for both cost entries. With 3 owned and 5
        // required, hasIngredient is false and the Unable label reads "3/5".
        bool hasIngredient = ownedCount >= ingredientCost.SecondaryId;
        SetActive(CompanionUiElement.RuneEnchant_Label_ConsumeValueAble, hasIngredient);
        SetActive(CompanionUiElement.RuneEnchant_Label_ConsumeValueUnable, !hasIngredient);
        if (hasIngredient)
        {
            SetText(CompanionUiElement.RuneEnchant_Label_ConsumeValueAble, string.Format("{0}/{1}", ownedCount, ingredientCost.SecondaryId));
        }
        else
        {
            SetText(CompanionUiElement.RuneEnchant_Label_ConsumeValueUnable, string.Format("{0}/{1}", ownedCount, ingredientCost.SecondaryId));
        }
        bool hasMoneyEnough = Singleton<UserData2>.Instance.HasEnough(moneyCost.ItemKind, moneyCost.Id, moneyCost.SecondaryId);
        // The enchant-able and enchant-unable objects follow the ingredient check alone. Money has
        // its own separate Ruby able/unable objects.
        SetActive(CompanionUiElement.RuneEnchant_Object_RuneEnchantAble, hasIngredient);
        SetActive(CompanionUiElement.RuneEnchant_Object_RuneEnchantUnable, !hasIngredient);
        SetActive(CompanionUiElement.RuneEnchant_Object_RubyAble, hasMoneyEnough);
        SetActive(CompanionUiElement.RuneEnchant_Object_RubyUnable, !hasMoneyEnough);
        if (hasMoneyEnough)
        {
            // The "n0" format adds group separators, so 12000 displays as "12,000".
            SetText(CompanionUiElement.RuneEnchant_Label_RubyConsumeValueAble, string.Format("{0:n0}", moneyCost.SecondaryId));
        }
        else
        {
            SetText(CompanionUiElement.RuneEnchant_Label_RubyConsumeValueUnable, string.Format("{0:n0}", moneyCost.SecondaryId));
        }
        // CanEnchant needs both checks to pass. The two checks are also kept separately so other
        // code can tell which resource is short.
        CanEnchant = (hasIngredient && hasMoneyEnough);
        ingredientEnough = hasIngredient;
        hasMoney = hasMoneyEnough;
    }

    private void SetSoulStonePanel(bool active)
    {
        SetActive(CompanionUiElement.Companion_Panel_SoulStone, active);
    }

    /// <summary>
    /// Opens the soul stone panel and then runs the evolution display for the same companion.
    /// </summary>
    private void ShowSoulStone(Companion companion)
    {
        SetSoulStonePanel(true);
        ShowEvolution(companion);
    }

    private void ShowEvolution(Companion companion)
    {
    }

    private void SetCompanionHighPanel(bool active)
    {
        SetActive(CompanionUiElement.Companion_Panel_CompanionHigh, active);
    }

    /// <summary>
    /// Refreshes the companion's general info before switching tabs, so every tab shows with
    /// up-to-date info.
    /// </summary>
    private void ShowPanel(CompanionTab panel, Companion companion)
    {
        ShowCompanionInfo2(companion);
        ApplyPanelType(panel, companion);
    }

    private void HideAllPanels()
    {
        SetInformationPanelActive(false);
        SetLevelUpPanelActive(false);
        SetEvolutionPanelActive(false);
        SetEquipmentPanelActive(false);
        SetSkillEnchantPanelActive(false);
        ShowRunePanel(false);
        SetSoulStonePanel(false);
    }

    /// <summary>
    /// HideAllPanels runs first, so exactly one panel is active after the switch.
    /// </summary>
    private void ApplyPanelType(CompanionTab panel, Companion companion)
    {
        HideAllPanels();
        currentTab = panel;
        string[] names = Enum.GetNames(panel.GetType());
        CompanionUiElement selectObject = CompanionUiElement.Companion_Object_InformationSelect;
        CompanionUiElement notSelectObject = CompanionUiElement.Companion_Object_InformationNotSelect;
        CompanionTab tab = CompanionTab.Information;
        // For each CompanionTab name, elements named Companion_Object_{name}Select and
        // Companion_Object_{name}NotSelect are looked up. Every tab value therefore needs both
        // elements in CompanionUiElement. Choosing Rune turns on Companion_Object_RuneSelect and
        // the NotSelect object of every other tab.
        for (int i = 0; i < names.Length; i++)
        {
            selectObject = UiHelper.ParseEnum<CompanionUiElement>(string.Format("Companion_Object_{0}Select", names[i]));
            notSelectObject = UiHelper.ParseEnum<CompanionUiElement>(string.Format("Companion_Object_{0}NotSelect", names[i]));
            tab = UiHelper.ParseEnum<CompanionTab>(names[i]);
            SetActive(selectObject, panel == tab);
            SetActive(notSelectObject, panel != tab);
        }
        switch (panel)
        {
            case CompanionTab.Information:
                ShowInformation(companion);
                break;
            case CompanionTab.LevelUp:
                ShowLevelUp(companion);
                break;
            case CompanionTab.Evolution:
                ShowEvolution2(companion);
                break;
            case CompanionTab.Equipment:
                ShowEquipment(companion);
                break;
            case CompanionTab.SkillEnchant:
                ShowSkillEnchant(companion);
                break;
            case CompanionTab.Rune:
                OpenRunePanel(companion);
                break;
            case CompanionTab.SoulStone:
                ShowSoulStone(companion);
                break;
            // A tab value with no case here is reported to the error manager as an enum setting
            // error, with the enum type and value, and no panel is shown.
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", panel.GetType().Name, panel);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    public void SetRubyValue(int ruby)
    {
        SetText(CompanionUiElement.Companion_Label_RubyValue, string.Format("{0:n0}", ruby));
    }

    public void SetChatMessage(string message)
    {
        SetText(CompanionUiElement.Companion_Label_ChatMessage, message);
    }

    private void ShowRepresentChangePopup()
    {
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowChoice(PELRINEXPopupMessageManager.MessageType.Companion_RepresentChange, OnRepresentChangeConfirmed, null);
    }

    /// <summary>
    /// The representative companion is saved in user data before the list and button refresh, so
    /// both show the new choice before the result message appears.
    /// </summary>
    private void OnRepresentChangeConfirmed()
    {
        Singleton<UserData2>.Instance.SetRepresentCompanion(selectedCompanion.Info.index);
        RefreshFilteredPanel();
        UpdateRepresentButton(selectedCompanion);
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_RepresentChangeResult, null);
    }

    /// <summary>
    /// Each request passes a response handler, a logging callback and an argument array whose order
    /// matches the request type. Here the order is companion index, then page index.
    /// </summary>
    private void RequestLevelUp()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionLevelUp, HandleLevelUp, LogLevelUpMessage, new object[] { selectedCompanion.Info.index, pageIndex });
    }

    private void RequestEvolution()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionEvolution, HandleEvolution, LogEvolutionMessage, new object[] { selectedCompanion.Info.index, SelectedEvolutionStep });
    }

    private void RequestEquipmentStep()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionEquipmentStep, HandleEnchant, LogEnchantMessage, new object[] { selectedCompanion.Info.index, SelectedEquipmentStep });
    }

    private void RequestSkillEnchant()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionSkillEnchant, HandleSkillEnchant, LogSkillEnchantMessage, new object[] { selectedCompanion.Info.index, SelectedSkillEnchantStep, (int)SelectedSkill });
    }

    /// <summary>
    /// SelectedRuneSlot is one-based, while request slots and rune Data.slot are zero-based, so UI
    /// slot 1 is sent as 0.
    /// </summary>
    private void RequestRuneEquip()
    {
        int companionIndex = selectedCompanion.Info.index;
        int runeIndex = selectedRune.Data.index;
        int slot = SelectedRuneSlot - 1;
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionRuneEquip, HandleRuneReset, LogRuneResetMessage, new object[] { companionIndex, runeIndex, slot });
    }

    private void RequestRuneUnequip()
    {
        int companionIndex = selectedCompanion.Info.index;
        int slot = SelectedRuneSlot - 1;
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionRuneUnequip, HandleAwakenReset, LogAwakenResetMessage, new object[] { companionIndex, slot });
    }

    /// <summary>
    /// Two gates come before the request: the rune enchant content must be unlocked, and the rune's
    /// current step must be below the building's cap.
    /// </summary>
    private void OnRuneEnchantClicked()
    {
        if (!Singleton<UserData2>.Instance.IsContentOpen(ContentShortcut.Town_RuneEnchant))
        {
            // When the content is locked, the popup shows the level from the unlock table that
            // opens it.
            ModeUnlockRow unlockRow = Singleton<ModeUnlockTable>.Instance.GetByItemType(ContentShortcut.Town_RuneEnchant);
            UiHelper.ShowMenuLockPopup(unlockRow.Level);
            return;
        }
        Building building = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RuneEnchant);
        BuildingLevel buildingLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.buildingType, building.Data.level);
        // The cap is the MaxRuneEnchant effect of the rune enchant building at its current level.
        // With a cap of 5, a rune already at step 5 gets the building-level-lock message and no
        // request is sent.
        LevelEffect maxEnchant = buildingLevel.Effects.Find((LevelEffect x) => x.Stat == BuildingStat.MaxRuneEnchant);
        // The rune is found by matching its zero-based slot against the one-based selected slot
        // minus one.
        Rune rune = selectedCompanion.Runes.Find((Rune x) => x.Data.slot == SelectedRuneSlot - 1);
        if (rune.Data.enchantStep >= maxEnchant.value)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_BuildingLevelLock, null);
            return;
        }
        int companionIndex = selectedCompanion.Info.index;
        int slot = SelectedRuneSlot - 1;
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionRuneEnchant, HandleEvolutionReset, LogEvolutionResetMessage, new object[] { companionIndex, slot });
    }

    /// <summary>
    /// The text is first written into the small label to measure its width, and that width picks
    /// the bubble size. After the voice starts, the coroutine yields once per frame until the sound
    /// manager reports that no voice is playing, then calls StopTalk.
    /// </summary>
    private IEnumerator TalkRoutine(TalkRecord pPELRINEXTalkData)
    {
        SetText(CompanionUiElement.Companion_Label_TalkSmall, pPELRINEXTalkData.Text);
        // UpdateLayout is called so the width read next reflects the new text rather than the
        // previous layout.
        GetWidget<UILabel>(CompanionUiElement.Companion_Label_TalkSmall).UpdateLayout();
        int talkWidth = GetWidget<UILabel>(CompanionUiElement.Companion_Label_TalkSmall).width;
        string talkSize = string.Empty;
        // The thresholds are strict: a width of 391 or more is Large, 251 to 390 is Medium, and
        // 250 or less is Small. For example, a width of 300 picks Medium.
        if (talkWidth > 390)
        {
            talkSize = "Large";
        }
        else if (talkWidth > 250)
        {
            talkSize = "Medium";
        }
        else
        {
            talkSize = "Small";
        }
        SetActive(CompanionUiElement.Companion_Object_TalkSmall, talkSize.Equals("Small"));
        SetActive(CompanionUiElement.Companion_Object_TalkMedium, talkSize.Equals("Medium"));
        SetActive(CompanionUiElement.Companion_Object_TalkLarge, talkSize.Equals("Large"));
        // The label is resolved by the size name, so the text is written into the label inside
        // whichever bubble was activated.
        CompanionUiElement talkLabel = UiHelper.ParseEnum<CompanionUiElement>(string.Format("Companion_Label_Talk{0}", talkSize));
        SetText(talkLabel, pPELRINEXTalkData.Text);
        // The talk record's Amount field is used as the voice clip id.
        PELRINEXMonoSingleton<SoundManager>.Instance.PlayVoiceById(pPELRINEXTalkData.Amount);
        while (PELRINEXMonoSingleton<SoundManager>.Instance.IsVoicePlaying())
        {
            yield return null;
        }
        StopTalk();
    }
}
