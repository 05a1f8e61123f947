/*
 * Drives the town screen's building widgets and the requests sent for buildings.
 * UpdateMakingTimeDisplay and UpdateUpgradeAbleStates read buildings and crafting slots from the
 * UserData2 singleton and switch panel elements on or off. Elements for a given building are found
 * by building an enum member name from the short code that GetKindCode returns. The Request
 * methods check the user's level and resources, then send a request through
 * PELRINEXNetworkManager_Old with a matching pair of success and error callbacks.
 * OnBuildingSelected checks the unlock level, stores the chosen building in selectedBuilding and
 * opens the view for that facility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELRINEX;
using PELRINEX.Libs;

public partial class TownDlg : UIForm
{
    /// <summary>
    /// For each ConversionTarget value, shows either the remaining crafting time or the complete
    /// marker. For Rune it uses the slot that started earliest among the slots the rune building's
    /// current level allows. For Companion it reads the single slot at item kind 1, index 0.
    /// Element names come from the kind code, so RMS resolves Town_Object_RMSMakingTime.
    /// </summary>
    private void UpdateMakingTimeDisplay()
    {
        CraftingSlotData groupBuilding = null;

        // Each of these defaults is replaced by a name lookup before it is used, so the rune
        // elements named here only serve as initial values.
        PanelElement labelButton = PanelElement.Town_Object_RMSMakingTime;
        PanelElement buttonButton = PanelElement.Town_Object_RMSMakingTimeFree;
        PanelElement completeButton = PanelElement.Town_Object_RMSMakingCompleteAble;
        PanelElement progressSlider = PanelElement.Town_Slider_RMSMakingTime;
        PanelElement timeLabel = PanelElement.Town_Label_RMSMakingTime;

        ConversionTarget acquireInfo;
        string makingType = string.Empty;
        // Every enum value is visited, but only Rune and Companion set groupBuilding. Any other
        // value leaves it null and is skipped below.
        var enumArrary = Enum.GetValues(typeof(ConversionTarget));

        for (int nCount = 0; nCount < enumArrary.Length; nCount++)
        {
            acquireInfo = (ConversionTarget)enumArrary.GetValue(nCount);
            // Reset on every pass so that a slot found for one target never carries over to the
            // next target.
            groupBuilding = null;

            switch (acquireInfo)
            {
                case ConversionTarget.Rune:
                    Building runeBuilding = Singleton<UserData2>.Instance.GetUserBuilding(TownFacility.RuneMaking);
                    if (runeBuilding != null)
                    {
                        BuildingLevel runeTable = Singleton<BuildingTable>.Instance.GetBuildingUpgradeTable(runeBuilding.BuildingUpgradeClassData.buildingType, runeBuilding.BuildingUpgradeClassData.level);
                        // The MakingSlotNum tier of the building's current level gives the number
                        // of rune slots. Its value is the upper bound of the slot scan below.
                        LevelEffect makingNumEffect = runeTable.Tiers.Find(x => x.Kind == BuildingStat.MakingSlotNum);

                        CraftingSlotData slotData = null;
                        for (int nSlot = 0; nSlot < makingNumEffect.value; nSlot++)
                        {
                            // Queries slots in the Making state with item kind 0 at index nSlot.
                            // Slots that come back null are skipped.
                            slotData = Singleton<UserData2>.Instance.GetMakingBuilding(CooldownSource.Making, 0, nSlot);

                            if (slotData != null)
                            {
                                if (groupBuilding == null)
                                {
                                    groupBuilding = slotData;
                                }
                                else
                                {
                                    // Keeps the slot with the smaller startTime. With start times
                                    // 100 and 40 the slot at 40 wins, and on a tie the slot
                                    // already held stays.
                                    groupBuilding = slotData.Data.startTime < groupBuilding.Data.startTime ? slotData : groupBuilding;
                                }
                            }
                        }
                    }
                    break;
                case ConversionTarget.Companion:
                    // Companion crafting uses one slot only, at item kind 1 and index 0.
                    groupBuilding = Singleton<UserData2>.Instance.GetMakingBuilding(CooldownSource.Making, 1, 0);
                    break;
            }

            if (groupBuilding != null)
            {
                switch (acquireInfo)
                {
                    case ConversionTarget.Rune:
                        makingType = GetKindCode(TownFacility.RuneMaking);
                        break;
                    case ConversionTarget.Companion:
                        makingType = GetKindCode(TownFacility.CompanionMaking);
                        break;
                    default:
                        string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", acquireInfo.GetType().Name, acquireInfo);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                        break;
                }

                // ParseEnum turns the composed text back into a PanelElement, so the enum needs a
                // MakingTime, MakingTimeFree and MakingCompleteAble member for each kind code
                // reached here.
                labelButton = UiHelper.ParseEnum<PanelElement>(string.Format("Town_Object_{0}MakingTime", makingType));
                buttonButton = UiHelper.ParseEnum<PanelElement>(string.Format("Town_Object_{0}MakingTimeFree", makingType));
                completeButton = UiHelper.ParseEnum<PanelElement>(string.Format("Town_Object_{0}MakingCompleteAble", makingType));

                // Remaining time is derived from the slot's startTime. A non-positive result means
                // the craft has finished.
                TimeSpan remainTime = UserData2.GetMakingTime(groupBuilding.Data.startTime);

                if (remainTime.TotalMilliseconds > 0)
                {
                    // Fraction of the craft already elapsed. A 10-minute craft with 150 seconds
                    // left gives 1 - 150 / 600 = 0.75 on the slider.
                    float step = 1 - ((float)remainTime.TotalSeconds / (groupBuilding.Data.makingTimeForMinute * 60f));
                    SetActive(labelButton, true);
                    SetActive(buttonButton, false);
                    SetActive(completeButton, false);

                    // The label and slider are looked up only in this branch because they are
                    // written only while time remains.
                    timeLabel = UiHelper.ParseEnum<PanelElement>(string.Format("Town_Label_{0}MakingTime", makingType));
                    progressSlider = UiHelper.ParseEnum<PanelElement>(string.Format("Town_Slider_{0}MakingTime", makingType));

                    SetLabelText(timeLabel, UiHelper.FormatTimeSpan(remainTime));
                    SetSliderValue(progressSlider, step);
                }
                else
                {
                    // Once the time has run out, only the complete marker is shown. The
                    // MakingTimeFree element is hidden in both branches.
                    SetActive(labelButton, false);
                    SetActive(buttonButton, false);
                    SetActive(completeButton, true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the marker for each facility. Most upgrade markers simply follow
    /// UiHelper.CheckShowRedDot for their facility, while the equipment gain marker follows its own
    /// rule below.
    /// </summary>
    private void UpdateUpgradeAbleStates()
    {
        bool bResult = false;
        bResult = UiHelper.CheckShowRedDot(TownFacility.RubyGain);
        SetActive(PanelElement.Town_Object_RGSUpgradeAble, bResult);

        bResult = UiHelper.CheckShowRedDot(TownFacility.DiamondGain);
        SetActive(PanelElement.Town_Object_DGSUpgradeAble, bResult);

        bResult = UiHelper.CheckShowRedDot(TownFacility.RuneMaking);
        SetActive(PanelElement.Town_Object_RMSUpgradeAble, bResult);

        bResult = UiHelper.CheckShowRedDot(TownFacility.RuneEnchant);
        SetActive(PanelElement.Town_Object_RESUpgradeAble, bResult);

        bResult = UiHelper.CheckShowRedDot(TownFacility.EquipmentGain);
        SetActive(PanelElement.Town_Object_EGSUpgradeAble, bResult);

        // Reset before the gain-able check. The marker shows if any enterable ban-type entry still
        // has makingComplete false, and otherwise if CheckBanMaking returns true.
        bResult = false;
        List<DailyQuest> buildingBanInfo = Singleton<UserData2>.Instance.GetEnterableBanTypeList();
        for (int nCount = 0; nCount < buildingBanInfo.Count; nCount++)
        {
            if (buildingBanInfo[nCount].Data.makingComplete == false)
            {
                bResult = true;
                // One incomplete entry is enough to show the marker, so the scan stops here and
                // CheckBanMaking is never called.
                break;
            }
        }
        if (bResult == false)
        {
            bResult = Singleton<UserData2>.Instance.CheckBanMaking();
        }
        SetActive(PanelElement.Town_Object_EGSGainAble, bResult);

        bResult = UiHelper.CheckShowRedDot(TownFacility.CompanionMaking);
        SetActive(PanelElement.Town_Object_CMSUpgradeAble, bResult);
    }

    /// <summary>
    /// Opens the item acquire dialog for one ingredient needed by the next level. nSelect counts
    /// only the Ingredient-kind rewards, in table order.
    /// </summary>
    private void OpenIngredientAcquire(Building buildingData, int nSelect)
    {
        BuildingLevel nextTable = Singleton<BuildingTable>.Instance.GetBuildingUpgradeTable(buildingData.BuildingUpgradeClassData.buildingType, buildingData.BuildingUpgradeClassData.level + 1);

        List<ItemMatcher> ingredientList = nextTable.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        // An index at or past the count returns without opening a dialog. This also covers a level
        // that has no ingredient rewards.
        if (ingredientList.Count <= nSelect)
        {
            return;
        }

        // The dialog is opened first and then told which item to show, using the reward's Id.
        ItemAcquireDlg acquireDlg = UiHelper.OpenUIForm<ItemAcquireDlg>();
        acquireDlg.ShowAcquire(ingredientList[nSelect].Id);
    }

    /// <summary>
    /// Maps a facility to the short code used inside PanelElement names, for example RuneMaking to
    /// RMS and CompanionMaking to CMS. The result is used by the lookups in
    /// UpdateMakingTimeDisplay.
    /// </summary>
    private string GetKindCode(TownFacility buildingType)
    {
        string resultString = string.Empty;

        switch (buildingType)
        {
            case TownFacility.RubyGain:
                resultString = string.Format("{0}", "RGS");
                break;
            case TownFacility.DiamondGain:
                resultString = string.Format("{0}", "DGS");
                break;
            case TownFacility.RuneMaking:
                resultString = string.Format("{0}", "RMS");
                break;
            case TownFacility.RuneEnchant:
                resultString = string.Format("{0}", "RES");
                break;
            case TownFacility.EquipmentGain:
                resultString = string.Format("{0}", "EGS");
                break;
            case TownFacility.CompanionMaking:
                resultString = string.Format("{0}", "CMS");
                break;
            case TownFacility.Attraction:
                resultString = string.Format("{0}", "ATS");
                break;
            case TownFacility.Auction:
                resultString = string.Format("{0}", "AUS");
                break;
            case TownFacility.Casino:
                resultString = string.Format("{0}", "CAS");
                break;
            case TownFacility.CompRandomMaking:
                resultString = string.Format("{0}", "CRMS");
                break;
            case TownFacility.IngredientChange:
                resultString = string.Format("{0}", "ICS");
                break;
            case TownFacility.RequestQuest:
                resultString = string.Format("{0}", "RQS");
                break;
            case TownFacility.RotationShop:
                resultString = string.Format("{0}", "RSS");
                break;
            case TownFacility.SkillEnchantMaking:
                resultString = string.Format("{0}", "SEMS");
                break;
            case TownFacility.SoulStoneEnchant:
                resultString = string.Format("{0}", "SSES");
                break;
            case TownFacility.SoulStoneMaking:
                resultString = string.Format("{0}", "SSMS");
                break;
            // Facilities not mapped above report an EnumSetting error with 1 as the last argument,
            // then return the empty string that resultString started with.
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", buildingType.GetType().Name, buildingType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }

        return resultString;
    }

    /// <summary>
    /// Appends the facility's enum name to Town_, so RuneMaking becomes Town_RuneMaking. This needs
    /// ContentShortcut to have a member with that exact name.
    /// </summary>
    private ContentShortcut GetTownObject(TownFacility buildingType)
    {
        return UiHelper.ParseEnum<ContentShortcut>(string.Format("Town_{0}", buildingType));
    }

    /// <summary>
    /// Checks run in this order: the level gate for the next level, then the Money-kind reward
    /// through CheckIngredient, then CheckShowRedDot. The BuildingUpgrade request is sent only when
    /// all of them pass, with the facility's int value as its only parameter.
    /// </summary>
    public void RequestBuildingUpgrade(TownFacility UpgradeType)
    {
        Building groupBuilding = Singleton<UserData2>.Instance.GetUserBuilding(UpgradeType);
        // Looks up the row for the level after the current one, because that row holds the
        // requirements for the upgrade.
        BuildingLevel nextTable = Singleton<BuildingTable>.Instance.GetBuildingUpgradeTable(groupBuilding.BuildingUpgradeClassData.buildingType, groupBuilding.BuildingUpgradeClassData.level + 1);

        // The next level's Weight is compared with the user's level as a required level. When it
        // is higher, the lock popup shows that Weight and nothing is sent.
        if (nextTable.Weight > Singleton<UserData2>.Instance.userLevel)
        {
            UiHelper.ShowBuildingUpgradeLockPopup(nextTable.Weight);
            return;
        }

        // Only the Money-kind entry of the next level's Rewards is checked. Its kind and both ids
        // are passed to CheckIngredient.
        ItemMatcher ingredientInfo = nextTable.Rewards.Find(x => x.ItemKind == RewardType.Money);

        bool isEnoughIngredient = Singleton<UserData2>.Instance.CheckIngredient(ingredientInfo.ItemKind, ingredientInfo.Id, ingredientInfo.SecondaryId);

        bool isEnoughCost = UiHelper.CheckShowRedDot(UpgradeType);

        // When both checks fail, the combined message is shown. When only one fails, its own
        // message is shown. Every failing path returns before any request is made.
        if (isEnoughIngredient == false && isEnoughCost == false)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantUpgrade_IngredientMoney, null);
            return;
        }
        else if (isEnoughIngredient == false)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantUpgrade_Money, null);
            return;
        }
        else if (isEnoughCost == false)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_CantUpgrade_Ingredient, null);
            return;
        }

        // Each of the six facilities gets its own success and error callback pair. Any other
        // facility reports an EnumSetting error and sends nothing.
        switch (UpgradeType)
        {
            case TownFacility.RubyGain:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnRubyGainSuccess, OnRubyGainError, new object[] { (int)UpgradeType });
                break;
            case TownFacility.DiamondGain:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnDiamondGainSuccess, OnDiamondGainError, new object[] { (int)UpgradeType });
                break;
            case TownFacility.RuneMaking:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnRuneMakingSuccess, OnRuneMakingError, new object[] { (int)UpgradeType });
                break;
            case TownFacility.RuneEnchant:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnRuneEnchantSuccess, OnRuneEnchantError, new object[] { (int)UpgradeType });
                break;
            case TownFacility.EquipmentGain:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnEquipmentGainSuccess, OnEquipmentGainError, new object[] { (int)UpgradeType });
                break;
            case TownFacility.CompanionMaking:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.BuildingUpgrade, OnCompanionMakingSuccess, OnCompanionMakingError, new object[] { (int)UpgradeType });
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", UpgradeType.GetType().Name, UpgradeType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Asks the server to finish a craft at once. A null slot or a slot not in the Making state is
    /// ignored without any message.
    /// </summary>
    public void RequestImmediateMaking(CraftingSlotData UpgradeType)
    {
        if (UpgradeType == null || UpgradeType.Data.makingState != CooldownSource.Making)
        {
            return;
        }

        // The slot's itemKind is cast to ConversionTarget to choose the request. Rune sends the
        // slot's index, while Companion sends an empty parameter array.
        ConversionTarget useType = (ConversionTarget)UpgradeType.Data.itemKind;

        switch (useType)
        {
            case ConversionTarget.Rune:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.RuneMakingImmediately, OnReservationResult, OnReservationResultError, new object[] { UpgradeType.Data.slot });
                break;
            case ConversionTarget.Companion:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionMakingImmediately, OnAttractionResult, OnAttractionResultError, new object[0]);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", useType.GetType().Name, useType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Sends a speed-up with the same guards as RequestImmediateMaking. Rune sends the slot's own
    /// index followed by nSlot and nTime. Companion sends only nSlot and nTime, and each kind has
    /// its own pair of callbacks.
    /// </summary>
    public void RequestMakingSpeedUp(CraftingSlotData UpgradeType, int nSlot, int nTime)
    {
        if (UpgradeType == null || UpgradeType.Data.makingState != CooldownSource.Making)
        {
            return;
        }

        ConversionTarget useType = (ConversionTarget)UpgradeType.Data.itemKind;

        switch (useType)
        {
            case ConversionTarget.Rune:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.RuneMakingSpeedUp, OnSpeedUpFinished, LogStatus, new object[] { UpgradeType.Data.slot, nSlot, nTime });
                break;
            case ConversionTarget.Companion:
                PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.CompanionMakingSpeedUp, OnAttractionSpeedUpFinished, LogInfo, new object[] { nSlot, nTime });
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", useType.GetType().Name, useType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Opens the view for the chosen facility. The unlock row is found through the Town_ shortcut
    /// built from the facility's name, and a required level above userLevel shows the menu lock
    /// popup instead.
    /// </summary>
    public void OnBuildingSelected(TownFacility UpgradeType)
    {
        ContentShortcut button = UiHelper.ParseEnum<ContentShortcut>(string.Format("Town_{0}", UpgradeType));
        ModeUnlockRow buildingBanTable = Singleton<ModeUnlockTable>.Instance.GetByItemType(button);

        if (buildingBanTable.Level > Singleton<UserData2>.Instance.userLevel)
        {
            UiHelper.ShowMenuLockPopup(buildingBanTable.Level);
            return;
        }

        // The class field is assigned before the null check, so a facility the user does not have
        // leaves selectedBuilding null and opens nothing.
        selectedBuilding = Singleton<UserData2>.Instance.GetUserBuilding(UpgradeType);
        if (selectedBuilding == null)
        {
            return;
        }

        // RubyGain opens the general building info view, while each of the other five facilities
        // has its own view. Any other facility reports an EnumSetting error.
        switch (UpgradeType)
        {
            case TownFacility.RubyGain:
                ShowBuildingInfo(selectedBuilding);
                break;
            case TownFacility.DiamondGain:
                ShowDiamondGain(selectedBuilding);
                break;
            case TownFacility.RuneMaking:
                ShowRuneMaking(selectedBuilding);
                break;
            case TownFacility.RuneEnchant:
                OpenRuneEnchant(selectedBuilding);
                break;
            case TownFacility.EquipmentGain:
                ShowEquipmentGain(selectedBuilding);
                break;
            case TownFacility.CompanionMaking:
                OpenCompanionMaking(selectedBuilding);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", UpgradeType.GetType().Name, UpgradeType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.DisplayError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                return;
        }
    }
}
