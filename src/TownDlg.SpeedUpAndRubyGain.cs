/*
 * Handles server replies for rune enchanting and for speed-ups, places and releases the town's
 * building counter slots, and fills the ruby-gain building's info panel. Each reply handler parses
 * the JSON string in p[0] and applies its "change" node to user data first. It then opens result
 * dialogs and redraws only the panels still on screen. Speed-up replies split on "complete": a
 * finished reservation is collected and the speed-up dialog closed, otherwise the reservation is
 * updated and the open dialog's timer redrawn. ShowBuildingInfo puts the panel in Role mode, then
 * refreshes current-level and next-level info.
 */
using PanelMode = TownDlg.TabType;
using UnityEngine;
using Json;

public partial class TownDlg : UIForm
{
    #region changeContent

    private void OnRubyResultReceived(params object[] p)
    {
        // p[0] must be the raw reply text; any non-string argument becomes null through the as
        // cast.
        JSONNode jsonData = JsonParser.Parse(p[0] as string);
        // The change is applied before the result popup opens, so the user data already reflects
        // the reward while it is shown.
        Singleton<UserData2>.Instance.ApplyChangeContent(jsonData["change"]);

        // 건물 보상 UI 팝업
        TownResultDlg dlg = UiHelper.Show<TownResultDlg>();
        dlg.ShowRuneEnchantResult(jsonData["reward"]);

        // The selected rune is cleared before the redraw, so the enchant panel is rebuilt for the
        // same building with no rune chosen.
        selectedRune = null;
        RefreshEnchantPanel(selectedBuilding, selectedRune);
    }

    /// <summary>
    /// Writes the first argument to the Unity console; a non-string argument is logged as null.
    /// </summary>
    private void LogNotice(params object[] p)
    {
        Debug.Log(p[0] as string);
    }

    private void OnEquipmentGainClicked(params object[] p)
    {
        // The callback arguments are ignored; this acts like the player picking the equipment-gain
        // building.
        OnBuildingSelected(TownFacility.EquipmentGain);
    }

    private void LogWarning(params object[] p)
    {
        Debug.Log(p[0] as string);
    }

    private void OnSpeedUpFinished(params object[] p)
    {
        JSONNode jsonData = JsonParser.Parse(p[0] as string);
        Singleton<UserData2>.Instance.ApplyChangeContent(jsonData["change"]);

        JSONNode si = jsonData["speedUp"];
        SpeedUpResultDlg dlgSpeedUpResult = UiHelper.Show<SpeedUpResultDlg>();
        // "idx" selects the speed-up item's table entry, and its Limit is the amount one item
        // takes off.
        SpeedUpEntry config = Singleton<ItemTable>.Instance.Get(si["idx"].AsInt);
        // The amount shown is Limit times items used, e.g. a Limit of 600 with a count of 3 shows
        // 1800.
        dlgSpeedUpResult.ShowResult(config.Limit * si["count"].AsInt);

        JSONNode reservation = jsonData["reservation"];
        // "complete" decides between collecting the finished reservation and only updating its
        // remaining time.
        bool complete = jsonData["complete"].AsBool;
        if (complete)
        {
            Singleton<UserData2>.Instance.GetReservation(new CraftingSlotData(reservation));
            // Making slots are redrawn only while this dialog is visible, the rune-making building
            // is selected and the Role tab is showing. HideBuildingInfo clears selectedBuilding
            // and panelMode, which makes this check fail.
            if (Visible && selectedBuilding != null && selectedBuilding.Data.buildingType == TownFacility.RuneMaking && panelMode == PanelMode.Role)
            {
                RefreshMakingSlots(selectedBuilding);
            }
            TownResultDlg resultDlg = UiHelper.Show<TownResultDlg>();
            resultDlg.ShowRuneMakingResult(jsonData["reward"]);
            UpdateMakingSlotStatus();

            // Get is used rather than Show, so the speed-up dialog is closed only if it is already
            // open and is never opened here.
            SpeedUpDlg speedUpDlg = UiHelper.Get<SpeedUpDlg>();
            if (speedUpDlg.Visible)
            {
                speedUpDlg.Close();
            }
        }
        else
        {
            // The same reservation object is stored in user data and handed to the speed-up
            // dialog's timer.
            CraftingSlotData r = new CraftingSlotData(reservation);
            Singleton<UserData2>.Instance.UpdateReservation(r);
            SpeedUpDlg speedUpDlg = UiHelper.Get<SpeedUpDlg>();
            if (speedUpDlg.Visible)
            {
                speedUpDlg.SetTimerSlot(r);
            }
        }
    }

    private void LogStatus(params object[] p)
    {
        Debug.Log(p[0] as string);
    }

    /// <summary>
    /// Follows the same flow as OnSpeedUpFinished for companion making. On completion it applies
    /// the "attraction" node and redraws the making tree only if that tree object is currently
    /// active.
    /// </summary>
    private void OnAttractionSpeedUpFinished(params object[] p)
    {
        JSONNode jsonData = JsonParser.Parse(p[0] as string);
        Singleton<UserData2>.Instance.ApplyChangeContent(jsonData["change"]);

        JSONNode si = jsonData["speedUp"];
        SpeedUpResultDlg dlgSpeedUpResult = UiHelper.Show<SpeedUpResultDlg>();
        SpeedUpEntry config = Singleton<ItemTable>.Instance.Get(si["idx"].AsInt);
        dlgSpeedUpResult.ShowResult(config.Limit * si["count"].AsInt);

        JSONNode reservation = jsonData["reservation"];
        bool complete = jsonData["complete"].AsBool;
        if (complete)
        {
            // Attraction data is applied before the reservation is collected, so the result popup
            // and slot status see both changes.
            Singleton<UserData2>.Instance.ApplyAttraction(jsonData["attraction"]);
            Singleton<UserData2>.Instance.GetReservation(new CraftingSlotData(reservation));
            if (Visible && selectedBuilding != null && selectedBuilding.Data.buildingType == TownFacility.CompanionMaking && GetGameObject(PanelElement.CompanionMaking_Object_MakingTree).activeSelf)
            {
                OpenCompanionMakingTreeSubWindow();
            }
            TownResultDlg resultDlg = UiHelper.Show<TownResultDlg>();
            resultDlg.ShowCompanionMakingResult(jsonData["reward"]);
            UpdateMakingSlotStatus();

            SpeedUpDlg speedUpDlg = UiHelper.Get<SpeedUpDlg>();
            if (speedUpDlg.Visible)
            {
                speedUpDlg.Close();
            }
        }
        else
        {
            CraftingSlotData r = new CraftingSlotData(reservation);
            Singleton<UserData2>.Instance.UpdateReservation(r);
            SpeedUpDlg speedUpDlg = UiHelper.Get<SpeedUpDlg>();
            if (speedUpDlg.Visible)
            {
                speedUpDlg.SetTimerSlot(r);
            }
        }
    }

    private void LogInfo(params object[] p)
    {
        Debug.Log(p[0] as string);
    }
    #endregion

    #region Reservation
    private void InitSpinePanels()
    {
        // All slots are placed under this single floor panel.
        UIPanel farm = FindChild<UIPanel>(PanelElement.Town_Floor_SpineFloor);
        // Each slot field is passed by ref so SetSpineCounterPosition can assign it, pairing a
        // facility type with its position element.
        SetSpineCounterPosition(ref RubyGainSlot, TownFacility.RubyGain, farm, PanelElement.Town_SpinePosition_RubyGain);
        SetSpineCounterPosition(ref DiamondGainSlot, TownFacility.DiamondGain, farm, PanelElement.Town_SpinePosition_DiamondGain);
        SetSpineCounterPosition(ref RuneMakingSlot, TownFacility.RuneMaking, farm, PanelElement.Town_SpinePosition_RuneMaking);
        SetSpineCounterPosition(ref RuneEnchantSlot, TownFacility.RuneEnchant, farm, PanelElement.Town_SpinePosition_RuneEnchant);
        SetSpineCounterPosition(ref EquipmentGainSlot, TownFacility.EquipmentGain, farm, PanelElement.Town_SpinePosition_EquipmentGain);
        SetSpineCounterPosition(ref CompanionMakingSlot, TownFacility.CompanionMaking, farm, PanelElement.Town_SpinePosition_CompanionMaking);
        SetSpineCounterPosition(ref AttractionSlot, TownFacility.Attraction, farm, PanelElement.Town_SpinePosition_Attraction);
        SetSpineCounterPosition(ref AuctionSlot, TownFacility.Auction, farm, PanelElement.Town_SpinePosition_Auction);
        SetSpineCounterPosition(ref CasinoSlot, TownFacility.Casino, farm, PanelElement.Town_SpinePosition_Casino);
        SetSpineCounterPosition(ref CompRandomMakingSlot, TownFacility.CompRandomMaking, farm, PanelElement.Town_SpinePosition_CompRandomMaking);

        SetSpineCounterPosition(ref IngredientChangeSlot, TownFacility.IngredientChange, farm, PanelElement.Town_SpinePosition_IngredientChange);
        SetSpineCounterPosition(ref RequestQuestSlot, TownFacility.RequestQuest, farm, PanelElement.Town_SpinePosition_RequestQuest);
        SetSpineCounterPosition(ref RotationShopSlot, TownFacility.RotationShop, farm, PanelElement.Town_SpinePosition_RotationShop);
        SetSpineCounterPosition(ref SkillEnchantMakingSlot, TownFacility.SkillEnchantMaking, farm, PanelElement.Town_SpinePosition_SkillEnchantMaking);
        SetSpineCounterPosition(ref SoulStoneEnchantSlot, TownFacility.SoulStoneEnchant, farm, PanelElement.Town_SpinePosition_SoulStoneEnchant);
        SetSpineCounterPosition(ref SoulStoneMakingSlot, TownFacility.SoulStoneMaking, farm, PanelElement.Town_SpinePosition_SoulStoneMaking);
    }

    private void ClearSpinePanels()
    {
        // Releases the same sixteen slot fields that InitSpinePanels positions.
        RubyGainSlot.Release();
        DiamondGainSlot.Release();
        RuneMakingSlot.Release();
        RuneEnchantSlot.Release();
        EquipmentGainSlot.Release();
        CompanionMakingSlot.Release();
        AttractionSlot.Release();
        AuctionSlot.Release();
        CasinoSlot.Release();
        CompRandomMakingSlot.Release();

        IngredientChangeSlot.Release();
        RequestQuestSlot.Release();
        RotationShopSlot.Release();
        SkillEnchantMakingSlot.Release();
        SoulStoneEnchantSlot.Release();
        SoulStoneMakingSlot.Release();
    }

    private void DestroyPopup()
    {
        // Does nothing when no popup is held; clearing the field after Destroy makes a second call
        // a no-op.
        if (activePopup != null && activePopup.gameObject != null)
        {
            UnityEngine.Object.Destroy(activePopup.gameObject);
            activePopup = null;
        }
    }
    #endregion

    #region RubyGainDetail
    private void SetRubyPanelVisible(bool isVisible)
    {
        SetActive(PanelElement.Town_Panel_RubyGain, isVisible);
    }

    private void SetBuildingInfoVisible3(bool isVisible)
    {
        SetActive(PanelElement.RubyGain_Panel_BuildingInfo, isVisible);
    }

    private void ShowBuildingInfo(Building building)
    {
        SetRubyPanelVisible(true);
        // The building-info sub-panel is hidden while the outer ruby panel is shown.
        SetBuildingInfoVisible3(false);

        // building setting
        BuildingLevel config_Building = Singleton<BuildingTable>.Instance.GetBuilding_Conf(building.Data.buildingType, building.Data.level);

        // 1> name change
        ClassRecord nameRecord = Singleton<ClassTable>.Instance.Get(config_Building.Rank);
        SetLabelText(PanelElement.RubyGain_Label_BuildingName, nameRecord.name);

        // 2> role or upgrade change
        panelMode = PanelMode.Role;
        // panelMode has just been set to Role, so this pair shows the Role object and hides the
        // Upgrade object.
        SetActive(PanelElement.RubyGain_Object_Role, panelMode == PanelMode.Role);
        SetActive(PanelElement.RubyGain_Object_Upgrade, panelMode == PanelMode.Upgrade);

        // 3> role text change
        RefreshBuildingLevelInfo(building);

        // 4> upgrade texts change
        RefreshNextLevelInfo(building);
    }

    private void HideBuildingInfo()
    {
        SetRubyPanelVisible(false);

        // Clearing the selection and mode here makes later reply handlers skip redrawing this
        // building.
        selectedBuilding = null;
        panelMode = PanelMode.None;
    }

    private void RefreshBuildingLevelInfo(Building building)
    {
        // 1> level setting
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.Data.buildingType).Count;
        // Max level is the number of level entries in the table, e.g. 10 entries means level 10 or
        // above counts as max.
        bool isMaxLevel = (building.Data.level >= maxLevel);

        // 2> thumb value setting
        BuildingLevel config_Building = Singleton<BuildingTable>.Instance.GetBuilding_Conf(building.Data.buildingType, building.Data.level);

        // 2-1> thumb
        SetSprite(PanelElement.RubyGain_Sprite_BuildingImage, config_Building.Icon);

        // 2-2> level (맥스레벨이 아니면 isVisible true)
        SetActive(PanelElement.RubyGain_Object_NotMaxLevel, !isMaxLevel);

        // 2-3> level (맥스레벨이면 isVisible true)
        SetActive(PanelElement.RubyGain_Object_MaxLevel, isMaxLevel);

        if (!isMaxLevel)
        {
            // The level label is written only below max; at max its parent object is hidden
            // anyway.
            SetLabelText(PanelElement.RubyGain_Label_Level, string.Format("{0}", building.Data.level));
        }

        SetActive(PanelElement.RubyGain_Sprite_RI1CGaugeThumb, !isMaxLevel);
        SetActive(PanelElement.RubyGain_Sprite_RI2CGaugeThumb, !isMaxLevel);

        // 3-1> change per role
        for (int i = 0; i < config_Building.Limit; i++)
        {
            // Only the first Limit roles are scanned; output-per-hour fills row 1 and max-storage
            // fills row 2, and other role types are ignored.
            if (config_Building.roles[i].level_ProductBM == BuildingStat.OutputPerHour)
            {
                SetLabelText(PanelElement.RubyGain_Label_RoleInfo1ValueCurrent, string.Format("{0:n0}", config_Building.roles[i].value));
                // The slider shows the config's Level over maxLevel, e.g. Level 3 of 10 gives 0.3.
                SetSlider(PanelElement.RubyGain_Slider_RoleInfo1Current, (float)config_Building.Level / (float)maxLevel);
            }
            else if (config_Building.roles[i].level_ProductBM == BuildingStat.MaxStorage)
            {
                SetLabelText(PanelElement.RubyGain_Label_RoleInfo2ValueCurrent, string.Format("{0:n0}", config_Building.roles[i].value));
                SetSlider(PanelElement.RubyGain_Slider_RoleInfo2Current, (float)config_Building.Level / (float)maxLevel);
            }
        }
    }

    private void RefreshNextLevelInfo(Building building)
    {
        // 1> level setting
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.Data.buildingType).Count;
        bool isMaxLevel = (building.Data.level >= maxLevel);

        // 2> change per text
        BuildingLevel config_NextBuilding = Singleton<BuildingTable>.Instance.GetBuilding_Conf(building.Data.buildingType, building.Data.level);
        // The config is looked up at the building's current level, as in RefreshBuildingLevelInfo,
        // and Find returns its first max-storage role.
        LevelEffect configNextBUilding_Roles = config_NextBuilding.roles.Find(x => x.level_ProductBM == BuildingStat.MaxStorage);

        // 2-1 > 다음 역할 설정
        SetActive(PanelElement.RubyGain_Object_NextRoleInfo, false);
        // 2-2 > 수용량 표시
        SetLabelText(PanelElement.RubyGain_Label_StorageMax, string.Format("{0:n0}", configNextBUilding_Roles.value));

        // 3-1> change per button
        SetActive(PanelElement.RubyGain_Object_UpgradeAble, false);
        SetActive(PanelElement.RubyGain_Object_CCRole, false);
        // The upgrade and max objects are toggled opposite each other, and the change button is
        // disabled at max level.
        SetActive(PanelElement.RubyGain_Object_CCUpgrade, !isMaxLevel);
        SetActive(PanelElement.RubyGain_Object_CCUpgradeMax, isMaxLevel);
        FindChild<UIButton>(PanelElement.RubyGain_Button_ChangeContent).isEnabled = !isMaxLevel;

        // UpgradeAble was hidden above. It is shown again only below max and only when the player
        // holds the ingredients listed in the config's Rewards.
        if (!isMaxLevel)
        {
            bool haveCost = UiHelper.HasRequiredIngredients(config_NextBuilding.Rewards);
            SetActive(PanelElement.RubyGain_Object_UpgradeAble, haveCost);
        }
    }
    #endregion
}
