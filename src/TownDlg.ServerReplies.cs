/*
 * Handles the town dialog's companion making button and the server replies for town facility
 * requests. Each success handler takes the reply text from args[0], parses it as JSON and applies
 * its "change" node to the shared user data. Most then update buildings from the "building" node,
 * re-read selectedBuilding and redraw that facility's panel. The handlers share selectedBuilding,
 * panelMode and the ruby and diamond end times with the rest of the dialog. Every error handler
 * only logs args[0] and leaves the UI unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using PELRINEX.Libs;
using System;

public partial class TownDlg : UIForm
{
    /// <summary>
    /// Checks the cost of the recipe for ProductionId on the client and only sends a reservation
    /// request when both ingredients and money are sufficient; otherwise it shows one of three
    /// refusal messages.
    /// </summary>
    private void OnClickCompanionMakingBtn()
    {
        CompanionMakingData makingData = Singleton<CompanionMakingGroupManager>.Instance.Get(ProductionId);
        // The group entry's Cost field is used as the key into the recipe table, not as an amount.
        MakingRecipe recipe = Singleton<MakingRecipeTable>.Instance.Get(makingData.Cost);

        // 재료 유무 검사
        var cList = recipe.Materials.FindAll(x => x.ItemKind == RewardType.Ingredient);
        // Only the first Money material is checked, while every Ingredient material is passed to
        // the ingredient check.
        var c = recipe.Materials.Find(x => x.ItemKind == RewardType.Money);

        // 재화 유무 검사
        bool hasMoney = Singleton<UserData2>.Instance.HasEnough(c.ItemKind, c.Id, c.SecondaryId);
        // 재료 boolean
        bool hasIngredient = UiHelper.HasRequiredIngredients(cList);

        // The combined case is tested first so that a user short of both gets one message instead
        // of only the ingredient one.
        if (hasIngredient.Equals(false) && hasMoney.Equals(false))
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_IngredientMoney, null);
        }
        else if(hasIngredient.Equals(false))
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_Ingredient, null);
        }
        else if(hasMoney.Equals(false))
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantMake_Money, null);
        }
        else
        {
            // ProductionId is the only request argument; a reply goes to
            // OnCompanionMakingReservationSuccess or its error handler.
            PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionMakingReservation, OnCompanionMakingReservationSuccess, OnCompanionMakingReservationError, new object[] { ProductionId });
        }
    }

    private void OnClickInfoBtn()
    {
        UiHelper.ShowDevelopingPopup();
    }

    /// <summary>
    /// Applies a ruby facility reply, usually an upgrade, then chooses between the role and upgrade
    /// panels by the building's new level.
    /// </summary>
    private void OnRubyGainSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        // Read after UpdateBuildings so that the panel below draws the level and data from this
        // reply.
        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RubyGain);

        OnUpdateUI(TownFacility.RubyGain);

        RefreshBuildingLevelInfo(selectedBuilding);

        // The table's level count is the top level; for example, with 5 listed levels a building
        // now at level 5 takes the role branch, while one at level 3 stays on the upgrade panel.
        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            // panelMode is set before the two calls below, so the role element is passed true and
            // the upgrade element false.
            panelMode = TabType.Role;
            OnShowActiveAlarm(TownDlg.PanelElement.RubyGain_Object_Role, panelMode == TabType.Role);
            OnShowActiveAlarm(TownDlg.PanelElement.RubyGain_Object_Upgrade, panelMode == TabType.Upgrade);

            RefreshNextLevelInfo(selectedBuilding);
        }
        else
        {
            RefreshRubyGainUpgrade(selectedBuilding);
        }
    }

    /// <summary>
    /// The reply text is only logged; no popup or UI change follows.
    /// </summary>
    private void OnRubyGainError(params object[] _)
    {
        Debug.Log(_[0] as string);
    }

    /// <summary>
    /// Same reply flow as the ruby handler, using the diamond facility's refresh methods.
    /// </summary>
    private void OnDiamondGainSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.DiamondGain);

        OnUpdateUI(TownFacility.DiamondGain);

        // Runs before the level check, so a building at its top level refreshes the role view
        // twice.
        RefreshDiamondRole(selectedBuilding);

        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            panelMode = TabType.Role;
            OnShowActiveAlarm(TownDlg.PanelElement.DiamondGain_Object_Role, panelMode == TabType.Role);
            OnShowActiveAlarm(TownDlg.PanelElement.DiamondGain_Object_Upgrade, panelMode == TabType.Upgrade);

            RefreshDiamondRole(selectedBuilding);
        }
        else
        {
            RefreshDiamondUpgrade(selectedBuilding);
        }
    }

    private void OnDiamondGainError(params object[] _)
    {
        UnityEngine.Debug.Log(_[0] as string);
    }

    /// <summary>
    /// Rune making reply; the role tab at the top level redraws the making slots, otherwise the
    /// upgrade panel is redrawn.
    /// </summary>
    private void OnRuneMakingSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RuneMaking);

        OnUpdateUI(TownFacility.RuneMaking);

        RefreshRoleInfo(selectedBuilding);

        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            panelMode = TabType.Role;
            OnShowActiveAlarm(TownDlg.PanelElement.RuneMaking_Object_Role, panelMode == TabType.Role);
            OnShowActiveAlarm(TownDlg.PanelElement.RuneMaking_Object_Upgrade, panelMode == TabType.Upgrade);

            RefreshMakingSlots(selectedBuilding);
        }
        else
        {
            RefreshUpgradePanel3(selectedBuilding);
        }
    }

    private void OnRuneMakingError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Rune enchant reply; OnUpdateUI gets the facility from the re-read building rather than a
    /// constant.
    /// </summary>
    private void OnRuneEnchantSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RuneEnchant);

        OnUpdateUI(selectedBuilding.Data.Facility);

        RefreshBuildingInfo2(selectedBuilding);

        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            panelMode = TabType.Role;
            OnShowActiveAlarm(TownDlg.PanelElement.RuneEnchant_Object_Role, panelMode == TabType.Role);
            OnShowActiveAlarm(TownDlg.PanelElement.RuneEnchant_Object_Upgrade, panelMode == TabType.Upgrade);

            // The second argument is passed as null here.
            RefreshEnchantPanel(selectedBuilding, null);
        }
        else
        {
            RefreshUpgradePanel(selectedBuilding);
        }
    }

    private void OnRuneEnchantError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Equipment facility reply; at the top level the slots are redrawn, otherwise the upgrade
    /// information.
    /// </summary>
    private void OnEquipmentGainSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.EquipmentGain);

        OnUpdateUI(selectedBuilding.Data.Facility);

        UpdateLevelInfo(selectedBuilding);

        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            panelMode = TabType.Role;
            OnShowActiveAlarm(TownDlg.PanelElement.EquipmentGain_Object_Role, panelMode == TabType.Role);
            OnShowActiveAlarm(TownDlg.PanelElement.EquipmentGain_Object_Upgrade, panelMode == TabType.Upgrade);

            UpdateSlots(selectedBuilding);
        }
        else
        {
            UpdateEquipmentGainInfo(selectedBuilding);
        }
    }

    private void OnEquipmentGainError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Companion making reply; at the top level the making group panel is shown and refreshed,
    /// otherwise the second making panel.
    /// </summary>
    private void OnCompanionMakingSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode responseJsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(responseJsonData["change"]);

        // 3. 건물 정보의 최신화.
        Singleton<UserData2>.Instance.UpdateBuildings(responseJsonData["building"]);

        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.CompanionMaking);

        OnUpdateUI(selectedBuilding.Data.Facility);

        RefreshBuildingInfo(selectedBuilding);

        int levelCount = Singleton<BuildingTable>.Instance.GetLevelList(selectedBuilding.Data.Facility).Count;
        if (levelCount == selectedBuilding.Data.level)
        {
            panelMode = TabType.Role;
            // The role state of panelMode controls the making group element here.
            OnShowActiveAlarm(TownDlg.PanelElement.CompanionMaking_Object_MakingGroup, panelMode == TabType.Role);            // making
            OnShowActiveAlarm(TownDlg.PanelElement.CompanionMaking_Object_Upgrade, panelMode == TabType.Upgrade);              // upgrade

            RefreshMakingPanel(selectedBuilding);
        }
        else
        {
            RefreshMakingPanel2(selectedBuilding);
        }
    }

    private void OnCompanionMakingError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Ruby bonus collection reply: it restarts the collection timer and shows a result dialog only
    /// when the bonus is not neutral.
    /// </summary>
    private void OnRubyGainBonusSuccess(params object[] args)
    {
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);
        Singleton<UserData2>.Instance.UpdateBuildings(jsonData["building"]);
        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RubyGain);

        // Stored in Unity game seconds; with Time.time at 120 and DelaySeconds at 30 the end time
        // becomes 150.
        RubyGainEndTime = Time.time + DelaySeconds;
        RefreshNextLevelInfo(selectedBuilding);
        // Read after the refresh above, so the panel is redrawn even when no dialog opens.
        float bonusPercent = jsonData["BonusPercent"].AsFloat;

        // An exact 1 counts as no bonus and opens nothing; for example, 1.5 opens the result
        // dialog and 1.0 does not.
        if (bonusPercent != 1f)
        {
            TownResultDlg townResultDlg = UiHelper.OpenUIForm<TownResultDlg>();
            townResultDlg.ShowRubyGain(bonusPercent);
        }
    }

    private void OnRubyGainBonusError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Diamond bonus collection reply; mirrors the ruby bonus flow using DiamondGainEndTime.
    /// </summary>
    private void OnDiamondGainBonusSuccess(params object[] args)
    {
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);
        Singleton<UserData2>.Instance.UpdateBuildings(jsonData["building"]);
        selectedBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.DiamondGain);

        // Same timer stamp as the ruby bonus, using the shared DelaySeconds.
        DiamondGainEndTime = Time.time + DelaySeconds;
        RefreshDiamondRole(selectedBuilding);
        float bonusPercent = jsonData["BonusPercent"].AsFloat;

        if (bonusPercent != 1f)
        {
            TownResultDlg townResultDlg = UiHelper.OpenUIForm<TownResultDlg>();
            townResultDlg.ShowDiamondGain(bonusPercent);
        }
    }

    private void OnDiamondGainBonusError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Applies the item change and the daily quest from the "data" node; buildings are not updated
    /// and the current selectedBuilding is reused.
    /// </summary>
    private void OnRuneMakingFinished(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);

        // The quest is built once and used both for the stored update and for the reward shown
        // below.
        DailyQuest quest = new DailyQuest(jsonData["data"]);
        Singleton<UserData2>.Instance.UpdateDailyQuest(quest);

        UpdateSlots(selectedBuilding);

        TownResultDlg townResultDlg = UiHelper.OpenUIForm<TownResultDlg>();
        // The dialog shows the reward from the quest just built, not the raw reply.
        townResultDlg.ShowEquipmentGain(quest.Data.Reward);
    }

    private void OnRuneMakingFinishedError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Rune making reservation reply: items are updated through the change node, then the
    /// reservation record is replaced before the selector is closed and the slots redrawn.
    /// </summary>
    private void OnRuneMakingReservationSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);
        // 2.예약정보
        Singleton<UserData2>.Instance.SetReservation(new CraftingSlotData(jsonData["reservation"]));

        // The selector is hidden before the redraw so the slots show the new reservation.
        SetMakingRuneSelectVisible(false);
        RefreshMakingSlots(selectedBuilding);
    }

    private void OnRuneMakingReservationError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Handles a finished rune reservation: items are applied, the optional reservation is passed
    /// on, and the reward dialog is always opened.
    /// </summary>
    private void OnReservationResult(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);

        Json.JSONNode reservation = jsonData["reservation"];
        // The "reservation" node may be missing, and CraftingSlotData is only built when it is
        // present.
        if (reservation != null)
        {
            Singleton<UserData2>.Instance.GetReservation(new CraftingSlotData(reservation));
        }

        // Slots are redrawn only while the dialog is visible and the rune making role tab is open;
        // otherwise only the data is updated.
        if (Visible && selectedBuilding != null && selectedBuilding.Data.Facility == TownFacility.RuneMaking && panelMode == TabType.Role)
        {
            RefreshMakingSlots(selectedBuilding);
        }

        // Opened whatever the tab, so the reward is shown even when the dialog is hidden.
        TownResultDlg townResultDlg = UiHelper.OpenUIForm<TownResultDlg>();
        townResultDlg.ShowRuneMakingResult(jsonData["reward"]);

        // Called last, after the item changes, so the upgrade states reflect the updated items.
        UpdateUpgradeAbleStates();
    }

    private void OnReservationResultError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Stores the new companion reservation, then swaps the making panel for the making tree
    /// window.
    /// </summary>
    private void OnCompanionMakingReservationSuccess(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);

        // Unlike the reservation result handlers, the "reservation" node is used without a null
        // check here.
        Singleton<UserData2>.Instance.SetReservation(new CraftingSlotData(jsonData["reservation"]));

        // The panel is hidden before the tree window opens, so the two are not shown together.
        SetMakingPanelShown(false);
        OpenCompanionMakingTreeSubWindow();
    }

    private void OnCompanionMakingReservationError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }

    /// <summary>
    /// Companion making result: it updates items and attraction data, passes on the optional
    /// reservation and always shows the reward.
    /// </summary>
    private void OnAttractionResult(params object[] args)
    {
        // 1. JSON에서 응답을 받음.
        Json.JSONNode jsonData = JsonParser.Parse(args[0] as string);

        // 2. 받은 아이템의 최신화.
        Singleton<UserData2>.Instance.ApplyChange(jsonData["change"]);
        // Applied after the item change and before the tree window can reopen, so a reopened tree
        // sees the new attraction data.
        Singleton<UserData2>.Instance.UpdateAttraction(jsonData["attraction"]);

        Json.JSONNode reservation = jsonData["reservation"];
        if (reservation != null)
        {
            Singleton<UserData2>.Instance.GetReservation(new CraftingSlotData(reservation));
        }

        // The tree window is reopened only when the dialog is visible, the companion facility is
        // selected and the tree element is already active.
        if (Visible && selectedBuilding != null && selectedBuilding.Data.Facility == TownFacility.CompanionMaking && GetElement(TownDlg.PanelElement.CompanionMaking_Object_MakingTree).activeSelf)
        {
            OpenCompanionMakingTreeSubWindow();
        }

        TownResultDlg townResultDlg = UiHelper.OpenUIForm<TownResultDlg>();
        townResultDlg.ShowCompanionMakingResult(jsonData["reward"]);

        // Run after the result dialog opens, as in the rune reservation result.
        UpdateUpgradeAbleStates();
    }

    private void OnAttractionResultError(params object[] check)
    {
        UnityEngine.Debug.Log(check[0] as string);
    }
}
