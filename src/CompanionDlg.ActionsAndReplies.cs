/*
 * Handles the companion dialog's button clicks and its server replies. Most click handlers flip
 * shared view state (isDetailView, the selected skill slot, enchantMode, the pending stat list)
 * and then redraw. The rest check CanEnchant, ingredientEnough and hasMoney before sending a
 * request, and show a popup message when the check fails. Each reply handler parses the JSON
 * string in args[0] and applies its "change" node to the UserData2 singleton. It then re-fetches
 * selectedCompanion by index, redraws the panels and opens a CompanionResultDlg. Stat filter
 * choices collect in awakenList and reach displayedStats, which the rune grid uses, only through
 * ApplyStatFilter.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.UI;
using RuneDisplayMode = CompanionDlg.RuneInventoryOrder;

public partial class CompanionDlg : UIForm
{
    /// <summary>
    /// Opens the acquire popup for the ingredient needed by the next equipment step. It scans that
    /// step's rewards and shows only the first one of kind Ingredient. If no reward is an
    /// ingredient, the popup is still open but ShowAcquire is never called.
    /// </summary>
    private void ShowIngredientAcquire()
    {
        ItemAcquireDlg popup_item = UiHelper.OpenUIForm<ItemAcquireDlg>();
        // Uses equipStep + 1, so the row read is the next step's row and not the current one.
        CompanionStatRow package_data = Singleton<EquipStepTable>.Instance.GetStep(selectedCompanion.Equipment.tableId, selectedCompanion.Equipment.equipStep + 1);

        for (int i = 0; i < package_data.Count; i++) {
            if (package_data.Rewards[i].ItemKind.Equals(RewardType.Ingredient)) {
                popup_item.ShowAcquire(package_data.Rewards[i].Id);
                break;
            }
        }
    }
	/// <summary>
	/// The flip comes before SetEquipRepeat so the redraw sees the new value. isDetailView is
	/// shared with OnClickUpgradeToggle and the reply handlers.
	/// </summary>
	private void ToggleDetailView()
    {
        isDetailView = !isDetailView;
        SetEquipRepeat(isDetailView);
    }

	/// <summary>
	/// Picks one of three messages when growth is blocked. If both flags are false, it shows
	/// IngredientMoney. If only ingredientEnough is false, it shows Ingredient. In every other
	/// blocked case it shows Money. For example, ingredientEnough true and hasMoney false gives
	/// Money. If CanEnchant is false while both flags are true, that also falls to the Money
	/// message.
	/// </summary>
	private void TryGrowCompanion()
    {
        if (!CanEnchant)
        {
            if (ingredientEnough.Equals(false) && hasMoney.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_IngredientMoney, null);
            else if (ingredientEnough.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Ingredient, null);
            else
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
        }
        else
        {
            RequestEquipmentStep();
        }
    }
    
    /// <summary>
    /// This and the four slot handlers below ignore a click on the slot already selected, so no
    /// redraw happens. SelectSkillType runs before ReloadSkillInfo so the reload reads the new
    /// slot.
    /// </summary>
    private void OnClickNomalSkillType()
    {
        if (SelectedSkill != AwakenSkillSlot.Normal)
        {
            SelectSkillType(selectedCompanion, AwakenSkillSlot.Normal);

            ReloadSkillInfo(isDetailView);
        }
    }
    private void SetUltimateAwaken()
    {
        if (SelectedSkill != AwakenSkillSlot.Ultimate)
        {
            SelectSkillType(selectedCompanion, AwakenSkillSlot.Ultimate);

            ReloadSkillInfo(isDetailView);
        }
    }
    private void SetAwakenPassive1()
    {
        if (SelectedSkill != AwakenSkillSlot.AwakenPassive1)
        {
            SelectSkillType(selectedCompanion, AwakenSkillSlot.AwakenPassive1);

            ReloadSkillInfo(isDetailView);
        }
    }
    private void SetAwakenPassive2()
    {
        if (SelectedSkill != AwakenSkillSlot.AwakenPassive2)
        {
            SelectSkillType(selectedCompanion, AwakenSkillSlot.AwakenPassive2);

            ReloadSkillInfo(isDetailView);
        }
    }
    /// <summary>
    /// Only selects the AwakenPassive3 slot. It sends no request.
    /// </summary>
    private void SetAwakenPassive3()
    {
        if (SelectedSkill != AwakenSkillSlot.AwakenPassive3)
        {
            SelectSkillType(selectedCompanion, AwakenSkillSlot.AwakenPassive3);

            ReloadSkillInfo(isDetailView);
        }
    }
    
    /// <summary>
    /// Same first-ingredient scan as ShowIngredientAcquire. Here the cost comes from
    /// CardStackCostManager, keyed by ConsumeItemType.UseIngredient and the companion's grade.
    /// </summary>
    private void ShowUseIngredientAcquire()
    {
        ItemAcquireDlg popup_item = UiHelper.OpenUIForm<ItemAcquireDlg>();
        CardStackCost package_data = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseIngredient, selectedCompanion.Info.grade);

        for (int i = 0; i < package_data.ObjCount; i++) {
            if (package_data.Objs[i].ItemKind == RewardType.Ingredient) {
                popup_item.ShowAcquire(package_data.Objs[i].Id);
                break;
            }
        }
    }
    /// <summary>
    /// Flips the same isDetailView flag as ToggleDetailView, but redraws the skill info instead of
    /// the equipment repeat area.
    /// </summary>
    private void OnClickUpgradeToggle()
    {
        isDetailView = !isDetailView;
        ReloadSkillInfo(isDetailView);
    }
    /// <summary>
    /// Same three-way message choice as TryGrowCompanion. On success it sends a skill enchant
    /// request, whose reply HandleSkillEnchant processes.
    /// </summary>
    private void OnClickPlayUpgrade()
    {

        if (!CanEnchant)
        {
            if (ingredientEnough.Equals(false) && hasMoney.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_IngredientMoney, null);
            else if (ingredientEnough.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Ingredient, null);
            else
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
        }
        else
        {
            RequestSkillEnchant();
        }
    }
    
    /// <summary>
    /// This handler and the five below each pass a fixed number from 1 to 6, plus the selected
    /// companion, to execute_upgrade.
    /// </summary>
    private void OnClickUpgradeDefaultInfoPriceInfo()
    {
        execute_upgrade(1, selectedCompanion);
    }
    
    private void OnClickUpgradeMaxHPInfoPriceInfo()
    {
        execute_upgrade(2, selectedCompanion);
    }
    
    private void SelectTabThree()
    {
        execute_upgrade(3, selectedCompanion);
    }
    
    private void SelectTabFour()
    {
        execute_upgrade(4, selectedCompanion);
    }
    
    private void SelectTabFive()
    {
        execute_upgrade(5, selectedCompanion);
    }
    
    private void SelectTabSix()
    {
        execute_upgrade(6, selectedCompanion);
    }

    private void ClearRuneSelection()
    {
        ShowRuneInventoryPanel(false);
    }

    /// <summary>
    /// This setter and SetHaveNumMode redraw the rune inventory only when the mode really changes.
    /// The current slot and displayedStats go along with the mode.
    /// </summary>
    private void SetEnchantMode()
    {
        if (enchantMode != RuneDisplayMode.Enchant)
        {
            enchantMode = RuneDisplayMode.Enchant;
            UpdateRuneInventory(SelectedRuneSlot, displayedStats, enchantMode);
        }
    }

    private void SetHaveNumMode()
    {
        if (enchantMode != RuneDisplayMode.HaveNum)
        {
            enchantMode = RuneDisplayMode.HaveNum;
            UpdateRuneInventory(SelectedRuneSlot, displayedStats, enchantMode);
        }
    }

    private void RefreshCompanionView()
    {
        OpenRuneFilter();
    }

    private void RebuildCompanionPanel()
    {
        RequestRuneEquip();
    }

    private void HideStatPanel()
    {
        SetRuneFilterVisible(false);
    }

    /// <summary>
    /// Commits the pending filter. Clear comes before AddRange so displayedStats ends up an exact
    /// copy of awakenList, not a merge with older entries. The grid and info panel are then
    /// redrawn, and the filter panel is closed.
    /// </summary>
    private void ApplyStatFilter()
    {
        displayedStats.Clear();
        displayedStats.AddRange(awakenList);
        RefreshRuneGrid(SelectedRuneSlot, displayedStats, enchantMode);
        ShowRuneInventoryInfo(SelectedRuneSlot, selectedRune);
        SetRuneFilterVisible(false);
    }

    /// <summary>
    /// Does nothing when awakenList is already empty, even if displayedStats still holds entries.
    /// The grid is redrawn only when displayedStats had entries to clear.
    /// </summary>
    private void ResetStatPool()
    {
        if (awakenList.Count != 0)
        {
            awakenList.Clear();
            // Redraws the filter buttons so they match the now-empty pending list.
            RefreshRuneFilterSelection(awakenList);
            if (displayedStats.Count != 0)
            {
                displayedStats.Clear();
                RefreshRuneGrid(SelectedRuneSlot, displayedStats, enchantMode);
                ShowRuneInventoryInfo(SelectedRuneSlot, selectedRune);
            }
        }
    }

    /// <summary>
    /// This handler and the seven below pass awakenList by ref, so ToggleStatFilter can change or
    /// replace that list. They do not touch displayedStats, which ApplyStatFilter updates.
    /// </summary>
    private void AddMaxHPStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.MaxHP);
    }

    private void AddAttackStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.Atk);
    }

    private void AddCriticalStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.Critical);
    }

    private void AddCriticalDamageStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.CriticalDamage);
    }

    private void AddDefenceStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.Defence);
    }

    private void AddDamageReduceStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.DamageReduce);
    }

    private void AddInfectStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.Infect);
    }

    private void AddResistStat()
    {
        ToggleStatFilter(ref awakenList, CharacterStat.Resist);
    }

    private void HideRuneInfo()
    {
        SetRuneInfoVisible(false);
    }

    /// <summary>
    /// Checks only hasMoney, not CanEnchant or ingredientEnough, before sending the unequip
    /// request.
    /// </summary>
    private void TryConfirmPurchase()
    {
        if (hasMoney.Equals(false))
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
        else
            RequestRuneUnequip();
    }

    /// <summary>
    /// Closes the rune info panel first, then opens the enchant view.
    /// </summary>
    private void ResetSkillPreview()
    {
        SetRuneInfoVisible(false);
        OpenRuneEnchant();
    }

    private void HideSkillInfo()
    {
        SetRuneInfoVisible(false);
    }

    private void HideEvolutionInfo()
    {
        SetRuneEnchantVisible(false);
    }

    /// <summary>
    /// Same three-way message choice as TryGrowCompanion. On success it hands off to
    /// OnRuneEnchantClicked.
    /// </summary>
    private void TryConfirmGrowth()
    {
        if (!CanEnchant)
        {
            if (ingredientEnough.Equals(false) && hasMoney.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_IngredientMoney, null);
            else if (ingredientEnough.Equals(false))
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Ingredient, null);
            else
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_CantGrowth_Money, null);
        }
        else
        {
            OnRuneEnchantClicked();
        }
    }

    private void HideCompanionDetail()
    {
        SetCompanionHighPanel(false);
    }

    private void SetSlotVisibility(GameObject target, bool active)
    {
    }

    private void SetStatIconVisible(GameObject target, bool active)
    {
    }

    private void SetBadgeVisible(GameObject target, bool active)
    {
    }

    private void SetButtonActive(GameObject target, bool active)
    {
    }

    private void SetPanelActive(GameObject target, bool active)
    {
    }

    private void SetLabelActive(GameObject target, bool active)
    {
    }

    private void SetIconActive(GameObject target, bool active)
    {
    }

    /// <summary>
    /// args[0] must be the reply's JSON text. The change is applied before the companion is
    /// re-fetched, so every redraw below reads the updated record. The result popup opens last,
    /// with "idx" and "increase" taken from the "levelUp" node.
    /// </summary>
    private void HandleLevelUp(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);
        Json.JSONNode jsonLevelUp = jsonResult["levelUp"];

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        // The lookup uses the old selectedCompanion's index, so the same companion stays selected
        // after the refresh.
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        UpdateLevelUpInfo(selectedCompanion);
        ShowCompanionInfo2(selectedCompanion);
        RefreshFilteredPanel();
        CalculateRepeatLevels(isDetailView);

        CompanionResultDlg popup = UiHelper.OpenUIForm<CompanionResultDlg>();
        popup.ShowLevelUp(jsonLevelUp["idx"].AsInt, jsonLevelUp["increase"].AsInt);
    }

    /// <summary>
    /// This and the other Log handlers below only write args[0] to the Unity console.
    /// </summary>
    private void LogLevelUpMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    /// <summary>
    /// Same apply-then-re-fetch order as HandleLevelUp. The popup gets the "grade" integer cast to
    /// ItemRarity, plus "increase".
    /// </summary>
    private void HandleEvolution(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);
        Json.JSONNode jsonEvolution = jsonResult["evolution"];

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        RefreshEvolution(selectedCompanion);
        RefreshFilteredPanel();
        SetEvolveRepeat(isDetailView);

        CompanionResultDlg popup = UiHelper.OpenUIForm<CompanionResultDlg>();
        popup.ShowEvolution((ItemRarity)jsonEvolution["grade"].AsInt, jsonEvolution["increase"].AsInt);
    }

    private void LogEvolutionMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    /// <summary>
    /// Same flow as HandleLevelUp. The popup gets the companion's own index and only "increase"
    /// from the "enchantStep" node.
    /// </summary>
    private void HandleEnchant(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);
        Json.JSONNode jsonEnchantStep = jsonResult["enchantStep"];

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        RefreshEquipmentStats(selectedCompanion);
        RefreshFilteredPanel();
        SetEquipRepeat(isDetailView);

        CompanionResultDlg popup = UiHelper.OpenUIForm<CompanionResultDlg>();
        popup.ShowEquipment(selectedCompanion.Info.index, jsonEnchantStep["increase"].AsInt);
    }

    private void LogEnchantMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    /// <summary>
    /// SelectSkillType is called again with the current SelectedSkill so the slot state is rebuilt
    /// from the refreshed companion before ReloadSkillInfo. The popup data comes from the first
    /// element of the "skillEnchant" array.
    /// </summary>
    private void HandleSkillEnchant(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);
        Json.JSONNode jsonEnchant = jsonResult["skillEnchant"];

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        SetEnchantUI(selectedCompanion);
        SelectSkillType(selectedCompanion, SelectedSkill);
        ShowCompanionInfo2(selectedCompanion);
        RefreshFilteredPanel();
        ReloadSkillInfo(isDetailView);

        JsonArray enchantArray = jsonEnchant.AsArray;
        // Both the slot and the two step values come from element 0. The slot is read through
        // AsArray and the steps by indexing the node directly.
        AwakenSkillSlot slot = (AwakenSkillSlot)enchantArray[0]["type"].AsInt;
        int upgradeStep = jsonEnchant[0]["upgradeStep"].AsInt;
        int plusStep = jsonEnchant[0]["plusStep"].AsInt;

        CompanionResultDlg popup = UiHelper.OpenUIForm<CompanionResultDlg>();
        popup.ShowSkillEnchant(selectedCompanion.Info.index, slot, upgradeStep, plusStep);
    }

    private void LogSkillEnchantMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    /// <summary>
    /// This and the two reset handlers below share one flow: apply the change, re-fetch the
    /// companion, clear selectedRune, close one panel, then RefreshRuneInfo. They differ only in
    /// which panel they close.
    /// </summary>
    private void HandleRuneReset(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        // Cleared before the refresh so the redrawn rune info does not point at the previous
        // selection.
        selectedRune = null;

        ShowRuneInventoryPanel(false);

        RefreshRuneInfo(selectedCompanion);
    }

    private void LogRuneResetMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    private void HandleAwakenReset(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        selectedRune = null;

        SetRuneInfoVisible(false);

        RefreshRuneInfo(selectedCompanion);
    }

    private void LogAwakenResetMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    private void HandleEvolutionReset(params object[] args)
    {
        Json.JSONNode jsonResult = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChange(jsonResult["change"]);
        selectedCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, selectedCompanion.Info.index);

        selectedRune = null;

        SetRuneEnchantVisible(false);

        RefreshRuneInfo(selectedCompanion);
    }

    private void LogEvolutionResetMessage(params object[] args)
    {
        Debug.Log(args[0] as string);
    }
}
