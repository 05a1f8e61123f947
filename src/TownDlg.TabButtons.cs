/*
 * Button handlers for the town dialog's building popups. Most of them pass a click on to a shared
 * helper with a fixed index, or flip the shared panelMode between Role and Upgrade. A flip handler
 * changes panelMode first, refreshes the panel for the mode it enters from selectedBuilding, then
 * shows one tab object and hides the other. RequestRuneMaking and RequestRuneEnchant check the
 * user's ingredients and money locally. If either is short they show one of three refusal
 * messages, and they send the network request only when both are enough. The handlers read
 * selectedBuilding, SelectedGroup, SelectedIndex, selectedRune or PendingRune, so these must be
 * set before the click arrives.
 */
using System.Collections.Generic;

using UnityEngine;

using PELRINEX;

using PELRINEX.Libs;

public partial class TownDlg : UIForm
{
    //=============================Building 버튼 함수
    #region Building PopupDlg
    #region 탭 관련
    private void ToggleDiamondGainTab()
    {
	    // Flips panelMode and refreshes the content of the mode being entered, so it is filled
	    // before the SetForm calls below show it.
	    switch (panelMode)
	    {
		    case TabType.Role:
			    panelMode = TabType.Upgrade;
			    RefreshRuneMaking_Upgrade(selectedBuilding);
			    break;
		    case TabType.Upgrade:
			    panelMode = TabType.Role;
			    RefreshDiamondRole(selectedBuilding);
			    RefreshDiamondRole(selectedBuilding);
			    break;
	    }
	    
	    // SetForm takes whether its object should be visible. Both calls are derived from
	    // panelMode, so after a flip from Role or Upgrade one object is shown and the other
	    // hidden.
	    SetForm(PanelElement.DiamondGain_Object_Role, panelMode == TabType.Role);
	    SetForm(PanelElement.DiamondGain_Object_Upgrade, panelMode == TabType.Upgrade);
    }

    private void RequestBuildingGainEssence()
    {
        // The building's table index, cast to int, is the only request argument. The reply goes to
        // OnDiamondGainBonusSuccess or OnDiamondGainBonusError.
        PELRINEXNetworkManager_Old.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingGainEssence, OnDiamondGainBonusSuccess, OnDiamondGainBonusError,
            new object[] { (int)selectedBuilding.buildingTable.index });

    }
    #endregion

    #region Role 탭
    private void ShowDiamondGainRoleTab()
    {
        // These four Role buttons pass the selected building and a fixed index to
        // OpenIngredientAcquire: 0 here, then 1, 2 and 3 in the next three handlers.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void BuildingTab_Role_Btn_1_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void ShowDiamondGainUpgradeTab()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void BuildingTab_Role_Btn_3_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

    private void BuildPopupDlg_BuildingTab_Role_Accelerate_Clicked()
    {
        // Sends the same upgrade request as the accelerate buttons of the other tabs, keyed by the
        // selected building's table index.
        RequestBuildingUpgrade(selectedBuilding.buildingTable.index);
    }

    private void BuildPopupDlg_BuildingTab_Role_AccelerateClose_Clicked()
    {
        SetBuildingInfoVisible2(false);
    }

    private void BuildingTab_UpgradeList_Clicked()
    {
        // Switches the view to the list before filling it from the selected building.
        ProcessVisibleRuneMakingType(true);
        RefreshUpgradeList(selectedBuilding);
    }

    private void BuildingTab_Role_BackBtnClicked()
    {
        HideRuneMaking();
    }

    private void CloseDiamondGainTab()
    {
        // Closes through UiHelper, as every tab's close-popup handler in this class does.
        UiHelper.ClosePopup();
    }

    #endregion
    #endregion

    //=============================RuneMaking 버튼 함수
    #region RuneMaking

    private void RuneMakingTab_CloseBtn_Clicked()
    {
        // Same flip as the other tabs. Entering Upgrade refreshes one panel, while entering Role
        // refreshes the making slots first and then the role info.
        switch (panelMode)
        {
            case TabType.Role:
                panelMode = TabType.Upgrade;
                RefreshUpgradePanel3(selectedBuilding);
                break;
            case TabType.Upgrade:
                panelMode = TabType.Role;
                RefreshMakingSlots(selectedBuilding);
                RefreshRoleInfo(selectedBuilding);
                break;
        }

        // Shows the Role or Upgrade object to match the new panelMode.
        SetForm(PanelElement.RuneMaking_Object_Role, panelMode == TabType.Role);
        SetForm(PanelElement.RuneMaking_Object_Upgrade, panelMode == TabType.Upgrade);
    }

    private void ToggleCompanionMakingTab()
    {
        // The six loot content buttons map to display indices 0 to 5 in the order they are
        // declared here.
        RuneMakingTab_LootContent_OnDisplay(0);
    }

    private void ShowRuneMakingUpgradeTab()
    {
        RuneMakingTab_LootContent_OnDisplay(1);
    }

    private void RuneMakingTab_AdvenBtn_Clicked()
    {
        RuneMakingTab_LootContent_OnDisplay(2);
    }

    private void RuneMakingTab_CharBtn_Clicked()
    {
        RuneMakingTab_LootContent_OnDisplay(3);
    }

    private void ShowRuneMakingSlot()
    {
        RuneMakingTab_LootContent_OnDisplay(4);
    }

    private void RuneMakingTab_Skill2Btn_Clicked()
    {
        RuneMakingTab_LootContent_OnDisplay(5);
    }

    private void RuneMakingTab_LootContent_0_Clicked()
    {
        // These handlers open ingredient acquisition for the selected building with indices 0 to
        // 3, as the building Role buttons do.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void RuneMakingTab_LootContent_1_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void RuneMakingTab_LootContent_2_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void ToggleRuneEnchantTab()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

    private void RuneMakingTab_MakingBtn_Clicked()
    {
        // Sends the same building upgrade request as the accelerate buttons, keyed by the selected
        // building's table index.
        RequestBuildingUpgrade(selectedBuilding.buildingTable.index);
    }

    private void RuneMaking_PopupDlg_CountBack_Clicked()
    {
        ProcessVisibleRuneMakingType(false);
    }

    private void RuneMaking_PopupDlg_CloseBtn_Clicked()
    {
        SetMakingRuneSelectVisible(false);
    }

    private void RuneMaking_PopupDlg_Ok_Clicked()
    {
        // Hides the group list and shows the making-select view, then builds that view for
        // SelectedGroup. ShowRuneMakingSelect below does the reverse swap and shows the slots
        // instead.
        SetForm(PanelElement.RuneMaking_Object_MakingRuneGroupList, false);
        SetForm(PanelElement.RuneMaking_Object_MakingSelect, true);
        GRuneMaking(SelectedGroup);
    }

    private void ShowRuneMakingSelect()
    {
        SetForm(PanelElement.RuneMaking_Object_MakingRuneGroupList, true);
        SetForm(PanelElement.RuneMaking_Object_MakingSelect, false);
        ShowSlots(SelectedGroup);
    }

    private void RequestRuneMaking()
    {
        // Gets the runes of SelectedGroup and takes the one at SelectedIndex. SelectedIndex must
        // lie inside that list, or the indexer throws ArgumentOutOfRangeException.
        List<RuneItem> idx = Singleton<ItemRepository>.Instance.FindsByRuneGroup(SelectedGroup);
        int missionIndex = idx[SelectedIndex].Id;

        RuneItem temp = idx[SelectedIndex];

        // The recipe is looked up by the rune's EffectType. The rune's Id is the value sent to the
        // server.
        MakingRecipe temp2 = Singleton<MakingRecipeTable>.Instance.Get(temp.EffectType);

        // All ingredient costs are checked together, but only the first money entry is used. The
        // recipe must contain a money entry, because Find returns null otherwise and reading temp4
        // then throws.
        List<ItemMatcher> temp3 = temp2.Costs.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher temp4 = temp2.Costs.Find(x => x.ItemKind == RewardType.Money);

        // Money passes the entry's kind, Id and SecondaryId to HasEnough. Ingredients go to
        // UiHelper as the whole filtered list.
        bool is_Money = Singleton<UserData2>.Instance.HasEnough(temp4.ItemKind, temp4.Id, temp4.SecondaryId);
        bool is_Ingredient = UiHelper.HasRequiredIngredients(temp3);

        // The flags are negated so that true means "short". Example: ingredients short and money
        // enough gives ingredientResult true and moneyResult false, so the first test fails and
        // the ingredient-only message shows.
        bool ingredientResult = is_Ingredient.Equals(false);
        bool moneyResult = is_Money.Equals(false);

        // The combined case is tested first, so a user short on both sees a single message that
        // names both.
        if(ingredientResult && moneyResult)
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_IngredientMoney, null);
        }
        else if(ingredientResult)
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_Ingredient, null);
        }
        else if (moneyResult)
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_Money, null);
        }
        else
		{
			// The request is sent only when both ingredients and money are sufficient. It carries
			// the mission index and ReservationSlot, in that order.
			PELRINEXNetworkManager_Old.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.RuneMakingReservation, OnRuneMakingReservationSuccess, OnRuneMakingReservationError
                , new object[] { missionIndex, ReservationSlot });
        }
    }

    private void SelectRuneMakingTab()
    {
        // The four slot buttons select making slots 0 to 3.
        SelectMakingSlot(0);
    }

    private void RuneMakingTab_SlotBtn_1_Clicked()
    {
        SelectMakingSlot(1);
    }

    private void RuneMakingTab_SlotBtn_2_Clicked()
    {
        SelectMakingSlot(2);
    }

    private void RuneMakingTab_SlotBtn_3_Clicked()
    {
        SelectMakingSlot(3);
    }

    private void SelectRuneEnchantSlot()
    {
        // The twelve group buttons, counted from 0 with this one, pass (n / 3, n % 3) as the two
        // indices. Button 7 gives (2, 1) and button 11 gives (3, 2).
        OpenIngredientAcquire(SelectedGroup, 0, 0);
    }

    private void RuneMakingTab_SelectedGroupBtn_1_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 0, 1);
    }
    private void RuneMakingTab_SelectedGroupBtn_2_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 0, 2);
    }
    private void RuneMakingTab_SelectedGroupBtn_3_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 1, 0);
    }
    private void RuneMakingTab_SelectedGroupBtn_4_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 1, 1);
    }
    private void RuneMakingTab_SelectedGroupBtn_5_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 1, 2);
    }
    private void RuneMakingTab_SelectedGroupBtn_6_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 2, 0);
    }
    private void RuneMakingTab_SelectedGroupBtn_7_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 2, 1);
    }
    private void RuneMakingTab_SelectedGroupBtn_8_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 2, 2);
    }
    private void RuneMakingTab_SelectedGroupBtn_9_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 3, 0);
    }
    private void RuneMakingTab_SelectedGroupBtn_10_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 3, 1);
    }
    private void RuneMakingTab_SelectedGroupBtn_11_Clicked()
    {
        OpenIngredientAcquire(SelectedGroup, 3, 2);
    }

    private void RuneMakingTab_MakingSelectedGroupBack_Clicked()
    {
        // Shows the building info again, then refreshes its level list for the selected building.
        SetBuildingInfoVisible(true);
        RefreshLevelList(selectedBuilding);
    }
    private void CloseRuneEnchantTab()
    {
        ClosedOpenRuneEnchant();
    }

    private void RuneMakingTab_ClosePopup_Clicked()
    {
        UiHelper.ClosePopup();
    }
    #endregion

    #region RuneEnchant
    private void RuneEnchantTab_CloseBtn_Clicked()
    {
        // Same flip as the other tabs. Entering Role refreshes the enchant panel for the selected
        // building and rune, then the building info.
        switch (panelMode)
        {
            case TabType.Role:
                panelMode = TabType.Upgrade;
                RefreshUpgradePanel(selectedBuilding);
                break;
            case TabType.Upgrade:
                panelMode = TabType.Role;
                RefreshEnchantPanel(selectedBuilding, selectedRune);
                RefreshBuildingInfo2(selectedBuilding);
                break;
        }

        SetForm(PanelElement.RuneEnchant_Object_Role, panelMode == TabType.Role);
        SetForm(PanelElement.RuneEnchant_Object_Upgrade, panelMode == TabType.Upgrade);
    }

    private void ToggleRuneMakingTab()
    {
        // Opens the rune selection view, then rebuilds the list shown in it.
        SetRuneSelectVisible(true);
        RebuildRuneList();
    }

    private void RequestRuneEnchant()
    {
        // The enchant cost depends only on the rune's tier, which is looked up through the rune's
        // data index.
        RuneData2 runeData = Singleton<RuneTable>.Instance.Get(selectedRune.Data.index);
        RecipeCostSet costSet = Singleton<RuneEnchantCostTable>.Instance.Get(runeData.Tier);

        ItemMatcher ingredient = null;
        ItemMatcher money = null;

        // Scans the first EntryCount entries. If several share a kind, the last one kept wins. The
        // cost set must hold at least one ingredient and one money entry, because a variable left
        // null here makes the reads below throw.
        for (int i = 0; i < costSet.EntryCount; i++)
        {
            if (costSet.Costs[i].ItemKind == RewardType.Ingredient)
            {
                ingredient = costSet.Costs[i];
            }
            else if (costSet.Costs[i].ItemKind == RewardType.Money)
            {
                money = costSet.Costs[i];
            }
        }

        // Here SecondaryId is the required ingredient count. Owning 3 against a SecondaryId of 5
        // makes is_Ingredient false. For money, SecondaryId goes to HasEnough instead.
        int ownedCount = Singleton<UserData2>.Instance.GetCount(ingredient.ItemKind, ingredient.Id);
        bool is_Ingredient = ownedCount >= ingredient.SecondaryId;
        bool is_Money = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);

        // Same order as in rune making: both short, then ingredient only, then money only, and the
        // request goes out only when neither is short.
        if (is_Ingredient.Equals(false) && is_Money.Equals(false))
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantEnchant_IngredientMoney, null);
        }
        else if (is_Ingredient.Equals(false))
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantEnchant_Ingredient, null);
        }
        else if (is_Money.Equals(false))
        {
            PELRINEXPopupMessageManager.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantEnchant_Money, null);
        }
        else
        {
            // Sends only the rune's data index. OnRubyResultReceived handles a success and
            // LogNotice handles an error.
            PELRINEXNetworkManager_Old.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.RuneEnchant, OnRubyResultReceived, LogNotice
                , new object[] { selectedRune.Data.index });
        }
    }

    private void RuneEnchantTab_Role_Btn_0_Clicked()
    {
        // Same Role button mapping as the other tabs: indices 0 to 3 with the selected building.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void RuneEnchantTab_Role_Btn_1_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void RuneEnchantTab_Role_Btn_2_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void RuneEnchantTab_Role_Btn_3_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

    private void RuneEnchantTab_Accelerate_Clicked()
    {
        RequestBuildingUpgrade(selectedBuilding.buildingTable.index);
    }

    private void ShowRuneMakingGroupList()
    {
        SetBuildingInfoVisible(false);
    }

    private void RuneEnchantTab_RuneSelectClose_Clicked()
    {
        // Cancelling drops the pending pick and leaves selectedRune unchanged.
        PendingRune = null;
        SetRuneSelectVisible(false);
    }

    private void RuneEnchantTab_RuneSelectOk_Clicked()
    {
        // Confirming copies PendingRune into selectedRune, clears PendingRune, hides the selector
        // and refreshes the enchant panel with the new rune.
        selectedRune = PendingRune;
        PendingRune = null;
        SetRuneSelectVisible(false);
        RefreshEnchantPanel(selectedBuilding, selectedRune);
    }

    private void RuneEnchantTab_UpgradeList_Clicked()
    {
        // Shows the building info view, then fills the upgrade list for the selected building.
        SetBuildingInfoVisible4(true);
        ShowUpgradeList2(selectedBuilding);
    }

    private void CloseEquipmentGainTab()
    {
        HideEquipmentGain();
    }

    private void RuneEnchantTab_ClosePopup_Clicked()
    {
        UiHelper.ClosePopup();
    }
    #endregion

    #region EquipmentGain 버튼 함수
    private void EquipmentGainTab_CloseBtn_Clicked()
    {
        // Same flip as the other tabs. Entering Upgrade refreshes the gain info, while entering
        // Role updates the slots first and then the level info.
        switch (panelMode)
        {
            case TabType.Role:
                panelMode = TabType.Upgrade;
                UpdateEquipmentGainInfo(selectedBuilding);
                break;
            case TabType.Upgrade:
                panelMode = TabType.Role;
                UpdateSlots(selectedBuilding);
                UpdateLevelInfo(selectedBuilding);
                break;
        }

        SetForm(PanelElement.EquipmentGain_Object_Role, panelMode == TabType.Role);
        SetForm(PanelElement.EquipmentGain_Object_Upgrade, panelMode == TabType.Upgrade);
    }

    #region CompanionTab_LootContent_GroupBtn
    private void SelectEquipmentGainTab()
    {
        // The sixteen group buttons each request equipment gain with their own index, 0 here up to
        // 15 in the last handler.
        RequestEquipmentGain(0);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked1()
    {
        RequestEquipmentGain(1);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked2()
    {
        RequestEquipmentGain(2);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked3()
    {
        RequestEquipmentGain(3);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked4()
    {
        RequestEquipmentGain(4);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked5()
    {
        RequestEquipmentGain(5);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked6()
    {
        RequestEquipmentGain(6);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked7()
    {
        RequestEquipmentGain(7);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked8()
    {
        RequestEquipmentGain(8);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked9()
    {
        RequestEquipmentGain(9);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked10()
    {
        RequestEquipmentGain(10);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked11()
    {
        RequestEquipmentGain(11);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked12()
    {
        RequestEquipmentGain(12);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked13()
    {
        RequestEquipmentGain(13);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked14()
    {
        RequestEquipmentGain(14);
    }
    private void CompanionTab_SelectedGroupBtn_BackClicked15()
    {
        RequestEquipmentGain(15);
    }
    #endregion

    private void EquipmentGainTab_Role_Btn_0_Clicked()
    {
        // Same Role button mapping as the other tabs: indices 0 to 3 with the selected building.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void EquipmentGainTab_Role_Btn_1_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void EquipmentGainTab_Role_Btn_2_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void EquipmentGainTab_Role_Btn_3_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

    private void EquipmentGainTab_Accelerate_Clicked()
    {
        RequestBuildingUpgrade(selectedBuilding.buildingTable.index);
    }

    private void EquipmentGainTab_AccelerateClose_Clicked()
    {
        SetBuildingInfoVisible4(false);
    }

    private void EquipmentGainTab_UpgradeList_Clicked()
    {
        // Shows the building info, then refreshes the upgrade panel for the selected building.
        SetBuildingInfoShown(true);
        RefreshUpgradePanel2(selectedBuilding);
    }

    private void EquipmentGainTab_BackBtn_Clicked()
    {
        CloseCompanionMaking();
    }

    private void EquipmentGainTab_ClosePopup_Clicked()
    {
        UiHelper.ClosePopup();
    }
    #endregion

    #region Companion 버튼 함수
    #region 탭
    private void CompanionTab_CloseBtn_Clicked()
    {
	    // This switch only flips the mode. Refreshing waits until the popup is destroyed and the
	    // forms are set below.
	    switch (panelMode)
	    {
		    case TabType.Role:
			    panelMode = TabType.Upgrade;
			    break;
		    case TabType.Upgrade:
			    panelMode = TabType.Role;
			    break;
	    }

	    DestroyPopup();
		SetForm(PanelElement.CompanionMaking_Object_MakingGroup, panelMode == TabType.Role);
	    SetForm(PanelElement.CompanionMaking_Object_Upgrade, panelMode == TabType.Upgrade);
	    // The making tree is hidden whichever mode is entered.
	    SetForm(PanelElement.CompanionMaking_Object_MakingTree, false);


	    // Refreshes the panel for the mode just entered; Role also refreshes the building info.
	    switch (panelMode)
		{
			case TabType.Role:
				RefreshMakingPanel(selectedBuilding);
				RefreshBuildingInfo(selectedBuilding);
				break;
			case TabType.Upgrade:
				RefreshMakingPanel2(selectedBuilding);
				break;
		}
	}

    private void ShowCompanionMakingGroup()
    {
        // Same Role button mapping as the other tabs: indices 0 to 3 with the selected building.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void CompanionTab_BoxBtn_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void CompanionTab_AdvenBtn_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void CompanionTab_CharBtn_Clicked()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

	private void Upgrade_MakingBtn_Clicked()
	{
	    RequestBuildingUpgrade(selectedBuilding.buildingTable.index);
    }

    private void Upgrade_DescriptionClosebtn_Clicked()
    {
        SetBuildingInfoShown(false);
    }

	private void Upgrade_BackBtn_Clicked()
    {
	    // Repeats the visibility steps of the tab flip for the current panelMode, but does not
	    // change the mode or refresh any panel.
	    DestroyPopup();
	    SetForm(PanelElement.CompanionMaking_Object_MakingGroup, panelMode == TabType.Role);
	    SetForm(PanelElement.CompanionMaking_Object_Upgrade, panelMode == TabType.Upgrade);
		SetForm(PanelElement.CompanionMaking_Object_MakingTree, false);
	}

    private void SelectCompanionMakingTab()
    {
        // The three group buttons show companion groups 0 to 2.
        ShowCompanionGroup(0);
    }

    private void CompanionTab_GroupBtn_1_Clicked()
    {
        ShowCompanionGroup(1);
    }

    private void CompanionTab_GroupBtn_2_Clicked()
    {
        ShowCompanionGroup(2);
    }

    private void HideCompanionMakingTab()
    {
        SetMakingPanelShown(false);
    }

    #endregion
    #endregion
}
