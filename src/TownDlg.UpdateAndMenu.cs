  /*
   * Drives the town screen each frame and routes its button events. Update runs only while the
   * dialog is visible and the game is in the lobby. It recomputes the ruby and diamond
   * storage-full markers and refreshes making timers and upgrade hints. When a building is
   * selected on the Role tab, it also fills that building's storage, countdown and collect button.
   * Click handlers funnel into OnBuildingSelected with one TownFacility value, or into network
   * requests whose callbacks finish the work. OnShow resets panels and refreshes every facility,
   * while OnHide clears selectedBuilding, selectedRune and panelMode, which the Role-tab block and
   * the request handlers read.
   */
  using System;
using PELRINEX.Libs;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public partial class TownDlg : UIForm
{
    #region Update

    public override void Update()
    {
        if (!Visible) return;

        // Together with the visibility check, this stops all per-frame work, including the making
        // timers, whenever the dialog is hidden or the game is outside the lobby.
        if (Singleton<GameStateManager>.Instance.currentGameType != GameStateManager.GameType.Lobby) return;

        // A null result means the player has no such building, and the marker is then left as it
        // was, which after OnShow is off.
        var rubyGainBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.RubyGain);
        if (rubyGainBuilding != null)
        {
            var storage = rubyGainBuilding.CalculateStoredAmount();

            // The full marker is only raised while something is stored and RubyGainEndTime has
            // passed; any other state clears it so it never stays lit from an earlier frame.
            if (storage > 0 && Time.time >= RubyGainEndTime)
            {
                var upgradePropery = Singleton<BuildingTable>.Instance.FindByGroupAndLevel(rubyGainBuilding.State.BuildingType, rubyGainBuilding.State.level);
                var item = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.MaxStorage);

                // The marker lights only on exact equality with the MaxStorage tier value, so 600
                // stored of 600 shows it while 599 of 600 keeps it off.
                SetElementActive(PanelElement.Town_Object_RGSGainAbleMax, storage == item.value);
            }
            else
            {
                SetElementActive(PanelElement.Town_Object_RGSGainAbleMax, false);
            }
        }

        var diaGainBuilding = Singleton<UserData2>.Instance.GetBuilding(TownFacility.DiamondGain);
        if (diaGainBuilding != null)
        {
            var storage = diaGainBuilding.CalculateStoredAmount();

            // This gate uses DiamondGainEndTime, while the ruby check above and both collect
            // buttons below use RubyGainEndTime.
            if (storage > 0 && Time.time >= DiamondGainEndTime)
            {
                var upgradePropery = Singleton<BuildingTable>.Instance.FindByGroupAndLevel(diaGainBuilding.State.BuildingType, diaGainBuilding.State.level);
                var item = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.MaxStorage);

                // The diamond marker follows the same exact-equality rule against its own
                // MaxStorage tier.
                SetElementActive(PanelElement.Town_Object_DGSGainAbleMax, storage == item.value);
            }
            else
            {
                SetElementActive(PanelElement.Town_Object_DGSGainAbleMax, false);
            }
        }

        // These run before the selection check, so timers and upgrade hints keep updating even
        // when no building is selected.
        UpdateMakingTimeDisplay();
        UpdateUpgradeAbleStates();

        // Everything below fills only the selected building's detail panel, and only on the Role
        // tab. The Upgrade tab is refreshed when ToggleRoleUpgrade switches to it.
        if (selectedBuilding == null) return;
        if (panelMode == TabType.Role)
        {
            switch (selectedBuilding.State.BuildingType)
            {
                case TownFacility.RubyGain:
                    var upgradePropery = Singleton<BuildingTable>.Instance.FindByGroupAndLevel(selectedBuilding.State.BuildingType, selectedBuilding.State.level);
                    var storageEffect = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.MaxStorage);

                    var storage = selectedBuilding.CalculateStoredAmount();
                    // For example, 450 stored against a MaxStorage value of 600 gives 0.75, which
                    // the P0 format shows as 75 percent with no decimals under the current
                    // culture, and the slider gets 0.75.
                    float storagePercent = (float)storage / storageEffect.value;

                    SetElementText(PanelElement.RubyGain_Label_StoragePercent, string.Format("{0:P0}", storagePercent));
                    SetElementSlider(PanelElement.RubyGain_Slider_GainStorage, storagePercent);

                    var gainEffect = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.OutputPerHour);
                    // The time to fill is counted from the server-side BuildingCurrentStorage, not
                    // the locally calculated amount. With max 600, current 150 and OutputPerHour
                    // 300, gainValue is 450 and remainTime is 450 / 300 * 3600 = 5400 seconds. A
                    // current value above the max is clamped to a gain of 0.
                    int gainValue = Math.Max(0, storageEffect.value - selectedBuilding.Essence.BuildingCurrentStorage);
                    float remainTime = (float)gainValue / gainEffect.value * 3600;

                    // Essence.time is a millisecond offset from UserData2.baseDateTime, so t1 is
                    // the server time elapsed since that stamp.
                    DateTime gainStartTime = UserData2.baseDateTime.AddMilliseconds(selectedBuilding.Essence.time);
                    TimeSpan t1 = UserData2.GetServerTime() - gainStartTime;

                    // The difference is not clamped, so once elapsed time exceeds remainTime a
                    // negative span is passed to FormatTimeSpan. In the example, 1800 seconds
                    // elapsed leaves 3600 seconds shown.
                    SetElementText(PanelElement.RubyGain_Label_GainTimeRemain, UiHelper.FormatTimeSpan(TimeSpan.FromSeconds(remainTime - t1.TotalSeconds)));

                    // Collecting is allowed only with something stored and only after
                    // RubyGainEndTime, which matches the gate on the ruby marker above.
                    this.FindChild<UIButton>(PanelElement.RubyGain_Button_RubyGain).isEnabled = storage > 0 && Time.time >= RubyGainEndTime;

                    break;
                case TownFacility.DiamondGain:
                    // These are plain assignments because the variables declared in the RubyGain
                    // case share the switch block's scope. The calculation mirrors the ruby case
                    // with the diamond elements.
                    upgradePropery = Singleton<BuildingTable>.Instance.FindByGroupAndLevel(selectedBuilding.State.BuildingType, selectedBuilding.State.level);
                    storageEffect = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.MaxStorage);


                    storage = selectedBuilding.CalculateStoredAmount();
                    storagePercent = (float)storage / storageEffect.value;

                    SetElementText(PanelElement.DiamondGain_Label_StoragePercent, string.Format("{0:P0}", storagePercent));
                    SetElementSlider(PanelElement.DiamondGain_Slider_GainStorage, storagePercent);

                    gainEffect = upgradePropery.Tiers.Find(x => x.Kind == BuildingStat.OutputPerHour);
                    gainValue = Math.Max(0, storageEffect.value - selectedBuilding.Essence.BuildingCurrentStorage);
                    remainTime = (float)gainValue / gainEffect.value * 3600;

                    gainStartTime = UserData2.baseDateTime.AddMilliseconds(selectedBuilding.Essence.time);
                    t1 = UserData2.GetServerTime() - gainStartTime;

                    SetElementText(PanelElement.DiamondGain_Label_GainTimeRemain, UiHelper.FormatTimeSpan(TimeSpan.FromSeconds(remainTime - t1.TotalSeconds)));

                    this.FindChild<UIButton>(PanelElement.DiamondGain_Button_DiamondGain).isEnabled = storage > 0 && Time.time >= RubyGainEndTime;
                    break;
                case TownFacility.RuneMaking:
                    // A null or empty list leaves all slot objects and labels as they were.
                    var makings = Singleton<UserData2>.Instance.GetReservations(CooldownSource.Making);
                    if (makings != null && makings.Count != 0)
                    {
                        var makeWorkId = PanelElement.RuneMaking_Object_Making1;
                        var makeCompleteId = PanelElement.RuneMaking_Object_MakingComplete1;
                        var makeTimeId = PanelElement.RuneMaking_Label_M1TimeLeft;

                        for (int i = 0; i < makings.Count; ++i)
                        {
                            var making = makings[i];

                            // Only reservations with StartIndex 0 drive the slot display; any
                            // others are skipped.
                            if (making.Data.StartIndex != 0) continue;

                            // Slots are zero-based while element names start at 1, so slot 2 maps
                            // to RuneMaking_Object_Making3 and RuneMaking_Object_MakingComplete3.
                            makeWorkId = UiHelper.ParseEnumOrDefault<PanelElement>(string.Format("RuneMaking_Object_Making{0}", making.Data.slot + 1));
                            makeCompleteId = UiHelper.ParseEnumOrDefault<PanelElement>(string.Format("RuneMaking_Object_MakingComplete{0}", making.Data.slot + 1));

                            var makeTime = UserData2.GetRemainTime(making.Data.Timestamp);

                            // At zero or below, the complete object is shown and the time label is
                            // left with its last text. Slots with no matching reservation are
                            // never touched here.
                            if (makeTime.TotalMilliseconds > 0d)
                            {
                                makeTimeId = UiHelper.ParseEnumOrDefault<PanelElement>(string.Format("RuneMaking_Label_M{0}TimeLeft", making.Data.slot + 1));
                                SetElementActive(makeWorkId, true);
                                SetElementActive(makeCompleteId, false);
                                SetElementText(makeTimeId, UiHelper.FormatTimeSpan(makeTime));
                            }
                            else
                            {
                                SetElementActive(makeWorkId, false);
                                SetElementActive(makeCompleteId, true);
                            }
                        }
                    }
                    break;
            }
        }
    }

    #endregion

    #region UI Event

    public override void SetupItemGrids()
    {
        base.SetupItemGrids();

        // Each grid gets the same four steps: attach its item behaviour to the layout template,
        // deactivate the template, empty its backing list, and bind list and template with
        // SetData. Because the lists are cleared here, anything added to them before this call is
        // dropped.
        RuneGroupGrid.LayoutSettings.item.AddComponent<TownRuneMakingRuneGroupGridItem>();
        RuneGroupGrid.LayoutSettings.item.SetActive(false);
        gridItems.Clear();
        RuneGroupGrid.SetData(gridItems, RuneGroupGrid.LayoutSettings.item);

        runeGrid.LayoutSettings.item.AddComponent<TownRuneEnchantInventoryGridItem>();
        runeGrid.LayoutSettings.item.SetActive(false);
        listItems.Clear();
        runeGrid.SetData(listItems, runeGrid.LayoutSettings.item);

        MakingGroupGrid.LayoutSettings.item.AddComponent<TownCompanionMakingGroupGridItem>();
        MakingGroupGrid.LayoutSettings.item.SetActive(false);
        companionMakingItems.Clear();
        MakingGroupGrid.SetData(companionMakingItems, MakingGroupGrid.LayoutSettings.item);

        RubyGainUpgradeGrid.LayoutSettings.item.AddComponent<TownRubyGainUpgradeInfoGridItem>();
        RubyGainUpgradeGrid.LayoutSettings.item.SetActive(false);
        gridEntries.Clear();
        RubyGainUpgradeGrid.SetData(gridEntries, RubyGainUpgradeGrid.LayoutSettings.item);

        DiamondGainUpgradeGrid.LayoutSettings.item.AddComponent<TownDiamondGainUpgradeInfoGridItem>();
        DiamondGainUpgradeGrid.LayoutSettings.item.SetActive(false);
        diamondGainUpgradeItems.Clear();
        DiamondGainUpgradeGrid.SetData(diamondGainUpgradeItems, DiamondGainUpgradeGrid.LayoutSettings.item);

        RuneMakingUpgradeGrid.LayoutSettings.item.AddComponent<TownRuneMakingUpgradeInfoGridItem>();
        RuneMakingUpgradeGrid.LayoutSettings.item.SetActive(false);
        runeMakingUpgradeItems.Clear();
        RuneMakingUpgradeGrid.SetData(runeMakingUpgradeItems, RuneMakingUpgradeGrid.LayoutSettings.item);

        RuneEnchantUpgradeGrid.LayoutSettings.item.AddComponent<TownRuneEnchantUpgradeInfoGridItem>();
        RuneEnchantUpgradeGrid.LayoutSettings.item.SetActive(false);
        entries.Clear();
        RuneEnchantUpgradeGrid.SetData(entries, RuneEnchantUpgradeGrid.LayoutSettings.item);

        EquipmentGainUpgradeGrid.LayoutSettings.item.AddComponent<TownEquipmentGainUpgradeInfoGridItem>();
        EquipmentGainUpgradeGrid.LayoutSettings.item.SetActive(false);
        equipmentGainUpgradeItems.Clear();
        EquipmentGainUpgradeGrid.SetData(equipmentGainUpgradeItems, EquipmentGainUpgradeGrid.LayoutSettings.item);

        CompanionMakingUpgradeGrid.LayoutSettings.item.AddComponent<TownCompanionMakingUpgradeInfoGridItem>();
        CompanionMakingUpgradeGrid.LayoutSettings.item.SetActive(false);
        companionMakingUpgradeItems.Clear();
        CompanionMakingUpgradeGrid.SetData(companionMakingUpgradeItems, CompanionMakingUpgradeGrid.LayoutSettings.item);
    }

    public override void OnShow()
    {
        base.OnShow();

        // The companion tree slot is closed first and the tree menu then forced to the unfolded
        // state, so each showing starts from the same tree layout.
        CloseCompanionMakingTreeSlot();

        CompanionMakingTreeMenuState(FoldState.Unfold);

        InitSpinePanels();

        RefreshLockLabels();
        UpdateMakingSlotStatus();

        // Both markers start off, and Update turns them on again only when the full-storage
        // condition holds.
        SetElementActive(PanelElement.Town_Object_RGSGainAbleMax, false);
        SetElementActive(PanelElement.Town_Object_DGSGainAbleMax, false);

        // Enum.GetValues yields every declared TownFacility value, so a facility added to the enum
        // is refreshed here automatically. Only None is skipped.
        var values = Enum.GetValues(typeof(TownFacility));
        for (int i = 0; i < values.Length; i++)
        {
            var v = (TownFacility)values.GetValue(i);
            if (v == TownFacility.None) continue;

            RefreshBuildingInfo(v);
        }

        // The menu scroll returns to its start each time the dialog is shown.
        this.FindChild<UIScrollView>(PanelElement.Town_Scroll_MenuButton).ResetPosition();
    }

    public override void OnHide()
    {
        base.OnHide();

        ClearSpinePanels();

        DestroyPopup();

        // Clearing the selection stops the Role-tab block in Update. RequestBuildingGain,
        // StartMaking and the tab selectors read selectedBuilding, so they need a new selection
        // after the dialog is shown again.
        selectedBuilding = null;
        selectedRune = null;

        panelMode = TabType.None;
    }

    private void OpenLobby()
    {
        LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.LobbyDlg);
    }
    
    private void FoldPanel()
    {
        CompanionMakingTreeMenuState(FoldState.Fold);
    }

    private void UnfoldPanel()
    {
        CompanionMakingTreeMenuState(FoldState.Unfold);
    }

    private void OpenShop()
    {
        LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.ShopDlg);
    }

    /// <summary>
    /// The Click handlers each forward to a Show method, and most of those pass one TownFacility
    /// value to OnBuildingSelected.
    /// </summary>
    private void ClickRubyGain()
    {
        ShowRubyGain();
    }

    private void ClickDiamondGain()
    {
        ShowDiamondGain();
    }

    private void ClickRuneMaking()
    {
        ShowRuneMaking();
    }

    private void ClickRuneEnchant()
    {
        ShowRuneEnchant();
    }

    private void ClickEquipmentGain()
    {
        RefreshEquipmentGain();
    }

    private void ClickCompanionMaking()
    {
        ShowCompanionMaking();
    }

    private void ClickAttraction()
    {
        ShowAttraction();
    }

    private void ClickAuction()
    {
        ShowAuction();
    }

    private void ClickCasino()
    {
        ShowCasino();
    }

    private void ClickCompRandomMaking()
    {
        ShowCompRandomMaking();
    }

    /// <summary>
    /// This handler opens the IngredientChange facility. Returning to the lobby is done by
    /// OpenLobby.
    /// </summary>
    private void OnLobbyClick()
    {
        ShowIngredientChange();
    }

    private void ClickRequestQuest()
    {
        ShowRequestQuest();
    }

    private void ClickRotationShop()
    {
        ShowRotationShop();
    }

    /// <summary>
    /// This tab opens SkillEnchantMaking, and ClickDiamondTab below opens SoulStoneEnchant.
    /// </summary>
    private void ClickRuneMakingTab()
    {
        ShowSkillEnchantMaking();
    }

    private void ClickDiamondTab()
    {
        ShowSoulStoneEnchant();
    }

    private void ClickSoulStoneMaking()
    {
        ShowSoulStoneMaking();
    }

    private void ShowRubyGain()
    {
        OnBuildingSelected(TownFacility.RubyGain);
    }

    private void ShowDiamondGain()
    {
        OnBuildingSelected(TownFacility.DiamondGain);
    }

    private void ShowRuneMaking()
    {
        OnBuildingSelected(TownFacility.RuneMaking);
    }

    private void ShowRuneEnchant()
    {
        OnBuildingSelected(TownFacility.RuneEnchant);
    }

    private void RefreshEquipmentGain()
    {
        // At daily reset time the facility is not opened here; a refresh request goes out with no
        // arguments. OnEquipmentGainClicked handles success and LogWarning handles failure.
        // Otherwise the facility opens directly.
        if (Singleton<UserData2>.Instance.IsDailyQuestResetTime())
        {
            PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.EquipmentGainRefresh,
                new PELRINEXNetworkManager_Old.ResponseCallback(OnEquipmentGainClicked),
                new PELRINEXNetworkManager_Old.ResponseCallback(LogWarning),
                new object[0]);
        }
        else
        {
            OnBuildingSelected(TownFacility.EquipmentGain);
        }
    }

    private void ShowCompanionMaking()
    {
        OnBuildingSelected(TownFacility.CompanionMaking);
    }

    private void ShowAttraction()
    {
        OnBuildingSelected(TownFacility.Attraction);
    }

    private void ShowAuction()
    {
        OnBuildingSelected(TownFacility.Auction);
    }

    private void ShowCasino()
    {
        OnBuildingSelected(TownFacility.Casino);
    }

    private void ShowCompRandomMaking()
    {
        OnBuildingSelected(TownFacility.CompRandomMaking);
    }

    private void ShowIngredientChange()
    {
        OnBuildingSelected(TownFacility.IngredientChange);
    }

    private void ShowRequestQuest()
    {
        OnBuildingSelected(TownFacility.RequestQuest);
    }

    private void ShowRotationShop()
    {
        OnBuildingSelected(TownFacility.RotationShop);
    }

    private void ShowSkillEnchantMaking()
    {
        OnBuildingSelected(TownFacility.SkillEnchantMaking);
    }

    private void ShowSoulStoneEnchant()
    {
        OnBuildingSelected(TownFacility.SoulStoneEnchant);
    }

    private void ShowSoulStoneMaking()
    {
        OnBuildingSelected(TownFacility.SoulStoneMaking);
    }

    private void ShowRoleView()
    {
        SetBuildingInfoVisible3(true);
        RefreshUpgradeGrid(selectedBuilding);
    }

    private void RefreshPanel()
    {
        HideBuildingInfo();
    }

    private void ResetUiHelper()
    {
        UiHelper.ShowDevelopingPopup();
    }

    private void ToggleRoleUpgrade()
    {
        // Only Role and Upgrade swap with each other. From None or any other mode panelMode stays
        // unchanged, and both objects below are then hidden because neither comparison matches.
        if (panelMode == TabType.Role)
        {
            panelMode = TabType.Upgrade;
            RefreshRubyGainUpgrade(selectedBuilding);
        }
        else if (panelMode == TabType.Upgrade)
        {
            panelMode = TabType.Role;
            RefreshNextLevelInfo(selectedBuilding);
            RefreshBuildingLevelInfo(selectedBuilding);
        }

        SetElementActive(PanelElement.RubyGain_Object_Role, panelMode == TabType.Role);
        SetElementActive(PanelElement.RubyGain_Object_Upgrade, panelMode == TabType.Upgrade);
    }

    private void RequestBuildingGain()
    {
        // The selected building's type is sent as its int value, so selectedBuilding must be set.
        // The result arrives in OnRubyGainBonusSuccess or OnRubyGainBonusError for both ruby and
        // diamond buildings.
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingGainEssence,
            new PELRINEXNetworkManager_Old.ResponseCallback(OnRubyGainBonusSuccess),
            new PELRINEXNetworkManager_Old.ResponseCallback(OnRubyGainBonusError),
            new object[] { (int)selectedBuilding.State.BuildingType });
    }

    private void SelectTabZero()
    {
        // The four tab selectors differ only in the index passed, 0 through 3, and all use the
        // current selectedBuilding.
        OpenIngredientAcquire(selectedBuilding, 0);
    }

    private void SelectTabOne()
    {
        OpenIngredientAcquire(selectedBuilding, 1);
    }

    private void SelectTabTwo()
    {
        OpenIngredientAcquire(selectedBuilding, 2);
    }

    private void SelectTabThree()
    {
        OpenIngredientAcquire(selectedBuilding, 3);
    }

    private void StartMaking()
    {
        // This sends an upgrade request for the selected building's type rather than starting a
        // making job, and it needs selectedBuilding to be set.
        RequestBuildingUpgrade(selectedBuilding.State.BuildingType);
    }

    private void CloseBuildingInfo()
    {
        SetBuildingInfoVisible3(false);
    }

    private void OpenBuildingDetail()
    {
        SetBuildingInfoVisible2(true);
        ShowUpgradeList(selectedBuilding);
    }

    private void ShowBuildingContent()
    {
        // This handler closes the diamond gain panel and shows no other content.
        CloseDiamondGain();
    }

    private void ClearUiCache()
    {
        // Like ResetUiHelper above, this only shows the developing popup and touches no cache.
        UiHelper.ShowDevelopingPopup();
    }

    #endregion
}
