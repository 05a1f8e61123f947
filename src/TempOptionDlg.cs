/*
 * Runs an in-game test panel whose buttons open sub-windows of the same form for master level ups,
 * item and stamina grants, per-section data reloads, an in-app goods view and FPS settings. Most
 * actions send a GameSparks LogEventRequest with a test event key and show a connecting popup
 * until the callback runs. The callback then merges the reply JSON into the UserData2 singleton or
 * shows the error text. Reload buttons go through the older network manager's UserReload request
 * instead, and ApplyReload routes each reply to a UserData2 setter by its UnlockContent type.
 * Level-up and stamina counts live in fields that the plus, minus and input handlers clamp before
 * a confirm button sends them. FPS choices wait in pending fields until confirm applies them and
 * toggles a lazily created overlay.
 */
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug options form built on UIForm, set up through the FindGrids, BindButtonEvents,
/// InitGridItems and RefreshLabels overrides. Each sub-window lives inside this one form and is
/// shown or hidden with SetVisible.
/// </summary>
public class TempOptionDlg : UIForm
{
    /// <summary>
    /// Its numbers are the same as the CheatTypeIndex values that the request methods below send as
    /// literals, so a change here has to be matched in those calls.
    /// </summary>
    private enum CheatType
    {
        GainMoney = 1,
        GainIngredient = 2,
        GainCompanion = 3,
        GainStamina = 4,
        GainRune = 5,
        GainChest = 6,
        GainSpeedUp = 7,
        GainAttractionTool = 8,
        MasterLevelUp = 9,
    }

    /// <summary>
    /// Selects only the popup text through GetConnectingMessage. None is 0 and the rest run 1 to 10
    /// in order, so these numbers do not line up with the CheatTypeIndex values sent to the server
    /// (GainMoney is 3 here but 1 there).
    /// </summary>
    private enum ConnectingType
    {
        None,
        MasterLevelUp = 1,
        UserInfoReset,
        GainMoney,
        GainIngredient,
        GainCompanion,
        GainStamina,
        GainRune,
        GainChest,
        GainSpeedUp,
        GainAttractionTool,
    }

    /// <summary>
    /// Keys for every control the form registers through InitControls. Each member is passed to
    /// GetControl, SetLabel, SetVisible or AddEvent, and each group after the first belongs to the
    /// sub-window named by its Window_ member.
    /// </summary>
    public enum TempOptionElement
    {
        TempOption_Sprite_FPSSelect,
        TempOption_Label_UserId,
        TempOption_Label_UserGrade,
        TempOption_Label_BattleResult,
        TempOption_Label_FPS,
        TempOption_Button_Close,
        TempOption_Button_Title,
        TempOption_Button_LogOut,
        TempOption_Button_BattleResult,
        TempOption_Button_MasterLevelUp,
        TempOption_Button_UserReset,
        TempOption_Button_GainItem,
        TempOption_Button_ReloadPacket,
        TempOption_Button_FPS,
        TempOption_Button_TempShop,
        TempOption_Button_InAppInformationView,

        Window_UserConnectiingPopup,
        UserConnectiingPopup_Label_Info,

        Window_MasterLevelUp,
        MasterLevelUp_Label_CurrentMasterLevel,
        MasterLevelUp_Label_NextMasterLevel,
        MasterLevelUp_Label_MaxMasterLevel,
        MasterLevelUp_Button_MasterLevelUp,
        MasterLevelUp_Button_MaxMasterLevelUp,
        MasterLevelUp_Button_Close,
        MasterLevelUp_Button_Plus,
        MasterLevelUp_Button_Minus,
        MasterLevelUp_Input_MasterLevelValue,

        Window_GainItem,
        GainItem_Button_Close,
        GainItem_Button_GainMoney,
        GainItem_Button_GainIngredient,
        GainItem_Button_GainCompanion,
        GainItem_Button_GainStamina,
        GainItem_Button_GainRune,
        GainItem_Button_GainChest,
        GainItem_Button_GainSpeedUp,
        GainItem_Button_GainAttractionTool,

        Window_ReloadPacket,
        ReloadPacket_Button_Close,
        ReloadPacket_Button_Base,
        ReloadPacket_Button_MasterIcon,
        ReloadPacket_Button_Reservation,
        ReloadPacket_Button_AccessReward,
        ReloadPacket_Button_Adventure,
        ReloadPacket_Button_Inven,
        ReloadPacket_Button_Chest,
        ReloadPacket_Button_Building,
        ReloadPacket_Button_Attraction,
        ReloadPacket_Button_AttractionRequest,
        ReloadPacket_Button_Quest,
        ReloadPacket_Button_RuneShop,
        ReloadPacket_Button_EquipmentGain,
        ReloadPacket_Button_Shop,
        ReloadPacket_Button_Event,
        ReloadPacket_Button_NavigationQuest,
        ReloadPacket_Button_OpenContents,
        ReloadPacket_Button_Tutorial,

        Window_Stamina,
        Stamina_Label_GainStaminaIncrease,
        Stamina_Label_CurrentStamina,
        Stamina_Label_NextStamina,
        Stamina_Button_Close,
        Stamina_Button_GainStamina,
        Stamina_Button_GainStaminaIncrease,
        Stamina_Button_Plus,
        Stamina_Button_Minus,
        Stamina_Input_StaminaValue,

        Window_InAppInformationView,
        InAppInformationView_Label_StateText,
        InAppInformationView_Button_Close,
        InAppInformationView_Grid_Product,
        Google_Grid_GoogleGroup,
        Server_Grid_ServerGroup,

        Window_FPS,
        FPS_Label_FPS,
        FPS_Button_Close,
        FPS_Button_FPS30,
        FPS_Button_FPS40,
        FPS_Button_FPS50,
        FPS_Button_FPS60,
        FPS_Button_On,
        FPS_Button_Off,
        FPS_Button_Confirm,
    }

    // Private Field
    private ScrollGrid.InfinityGrid productGrid;
    /// <summary>
    /// Grids of the in-app information window. FindGrids looks them up, InitGridItems binds them to
    /// the item lists below, and RefreshServerGrid refills serverGrid.
    /// </summary>
    private ScrollGrid.InfinityGrid googleGrid;
    private ScrollGrid.InfinityGrid serverGrid;

    /// <summary>
    /// FPS overlay instance. It is created on the first ApplyFpsShow call under the first UIRoot,
    /// and after that it is only activated or deactivated.
    /// </summary>
    private GameObject fpsObject;

    /// <summary>
    /// Frame rate picked in the FPS window but not yet applied. RefreshFpsWindow overwrites it, and
    /// only OnClickFpsConfirm copies it into Application.targetFrameRate.
    /// </summary>
    private int pendingFrameRate;

    /// <summary>
    /// pendingFpsShow is the on/off choice shown in the FPS window. isFpsShow is the applied state,
    /// which only ApplyFpsShow changes, and the close button copies it back over the pending one.
    /// </summary>
    private bool pendingFpsShow;
    private bool isFpsShow;

    /// <summary>
    /// Backing lists that InitGridItems hands to the grids through SetData. RefreshServerGrid
    /// clears serverItems and refills it with GoodsEntry objects before inserting them into
    /// serverGrid.
    /// </summary>
    private List<object> productItems = new List<object>();
    private List<object> googleItems = new List<object>();
    private List<object> serverItems = new List<object>();

    /// <summary>
    /// Stamina bound. The plus button caps staminaValue at 999999, and the step resets to 1 once
    /// multiplying by ten reaches this value. This matches the six-character limit in
    /// OnChangeStaminaInput.
    /// </summary>
    private const int MaxStaminaValue = 1000000;
    /// <summary>
    /// PlayerPrefs key that ApplyFpsShow writes with bool.ToString, so the stored text is True or
    /// False.
    /// </summary>
    private readonly string FpsShowKey = "Test.FPSShow";

    /// <summary>
    /// Stamina count read when the stamina window opens. The next-stamina label adds staminaValue
    /// to this snapshot rather than rereading user data.
    /// </summary>
    private int currentStamina = 0;

    /// <summary>
    /// masterLevelUpCount is the number of levels to add, and 0 means the user is already at the
    /// last level, so confirm does nothing. staminaValue is the amount to add, and staminaIncrease
    /// is the plus/minus step, which cycles through powers of ten.
    /// </summary>
    private int masterLevelUpCount = 1;
    private int staminaValue = 1;
    private int staminaIncrease = 1;

    // Base Method
    public TempOptionDlg()
    {
    }

    /// <summary>
    /// InitControls has to register the TempOptionElement controls before GetControl can return
    /// them, so the base call and the registration come before the three grid lookups.
    /// </summary>
    public override void FindGrids()
    {
        base.FindGrids();

        InitControls<TempOptionElement>();

        productGrid = GetControl<ScrollGrid.InfinityGrid>(TempOptionElement.InAppInformationView_Grid_Product);
        googleGrid = GetControl<ScrollGrid.InfinityGrid>(TempOptionElement.Google_Grid_GoogleGroup);
        serverGrid = GetControl<ScrollGrid.InfinityGrid>(TempOptionElement.Server_Grid_ServerGroup);
    }

    /// <summary>
    /// Wires each control to its handler. The main close button calls Close directly, and the two
    /// UIInput entries fire the change handlers that reparse the master level and stamina fields.
    /// </summary>
    public override void BindButtonEvents()
    {
        base.BindButtonEvents();

        AddEvent<UIButton>(TempOptionElement.TempOption_Button_Close, Close);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_Title, OnClickTitle);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_LogOut, OnClickLogOut);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_BattleResult, OnClickBattleResult);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_MasterLevelUp, OnClickMasterLevelUp);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_UserReset, OnClickUserReset);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_GainItem, OnClickGainItem);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_ReloadPacket, OnClickReloadPacket);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_FPS, OnClickFps);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_TempShop, OnClickTempShop);
        AddEvent<UIButton>(TempOptionElement.TempOption_Button_InAppInformationView, OnClickInAppInformationView);

        AddEvent<UIButton>(TempOptionElement.MasterLevelUp_Button_MasterLevelUp, OnClickMasterLevelUpConfirm);
        AddEvent<UIButton>(TempOptionElement.MasterLevelUp_Button_MaxMasterLevelUp, OnClickMaxMasterLevelUp);
        AddEvent<UIButton>(TempOptionElement.MasterLevelUp_Button_Close, OnClickMasterLevelUpClose);
        AddEvent<UIButton>(TempOptionElement.MasterLevelUp_Button_Plus, OnClickMasterLevelPlus);
        AddEvent<UIButton>(TempOptionElement.MasterLevelUp_Button_Minus, OnClickMasterLevelMinus);
        AddEvent<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue, OnChangeMasterLevelInput);

        AddEvent<UIButton>(TempOptionElement.GainItem_Button_Close, OnClickGainItemClose);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainMoney, OnClickGainMoney);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainIngredient, OnClickGainIngredient);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainCompanion, OnClickGainCompanion);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainStamina, OnClickGainStamina);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainRune, OnClickGainRune);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainChest, OnClickGainChest);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainSpeedUp, OnClickGainSpeedUp);
        AddEvent<UIButton>(TempOptionElement.GainItem_Button_GainAttractionTool, OnClickGainAttractionTool);

        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Close, OnClickReloadPacketClose);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Base, OnClickReloadBase);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_MasterIcon, OnClickReloadMasterIcon);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Reservation, OnClickReloadReservation);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_AccessReward, OnClickReloadAccessReward);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Adventure, OnClickReloadAdventure);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Inven, OnClickReloadInven);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Chest, OnClickReloadChest);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Building, OnClickReloadBuilding);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Attraction, OnClickReloadAttraction);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_AttractionRequest, OnClickReloadAttractionRequest);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Quest, OnClickReloadQuest);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_RuneShop, OnClickReloadRuneShop);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_EquipmentGain, OnClickReloadEquipmentGain);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Shop, OnClickReloadShop);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Event, OnClickReloadEvent);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_NavigationQuest, OnClickReloadNavigationQuest);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_OpenContents, OnClickReloadOpenContents);
        AddEvent<UIButton>(TempOptionElement.ReloadPacket_Button_Tutorial, OnClickReloadTutorial);

        AddEvent<UIButton>(TempOptionElement.Stamina_Button_Close, OnClickStaminaClose);
        AddEvent<UIButton>(TempOptionElement.Stamina_Button_GainStamina, OnClickGainStaminaConfirm);
        AddEvent<UIButton>(TempOptionElement.Stamina_Button_Plus, OnClickStaminaPlus);
        AddEvent<UIButton>(TempOptionElement.Stamina_Button_Minus, OnClickStaminaMinus);
        AddEvent<UIButton>(TempOptionElement.Stamina_Button_GainStaminaIncrease, OnClickStaminaIncrease);
        AddEvent<UIInput>(TempOptionElement.Stamina_Input_StaminaValue, OnChangeStaminaInput);

        AddEvent<UIButton>(TempOptionElement.InAppInformationView_Button_Close, OnClickInAppInformationViewClose);

        AddEvent<UIButton>(TempOptionElement.FPS_Button_Close, OnClickFpsClose);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_FPS30, OnClickFps30);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_FPS40, OnClickFps40);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_FPS50, OnClickFps50);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_FPS60, OnClickFps60);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_On, OnClickFpsOn);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_Off, OnClickFpsOff);
        AddEvent<UIButton>(TempOptionElement.FPS_Button_Confirm, OnClickFpsConfirm);
    }

    /// <summary>
    /// Depends on FindGrids having assigned the three grid fields. Each grid's template item gets
    /// its row component and is deactivated. It is then passed to SetData with an emptied list, so
    /// every grid starts with no rows.
    /// </summary>
    public override void InitGridItems()
    {
        base.InitGridItems();

        productGrid.LayoutSettings.item.AddComponent<TempOptionInAppProductGridItem>();
        productGrid.LayoutSettings.item.SetActive(false);

        productItems.Clear();
        productGrid.SetData(productItems, productGrid.LayoutSettings.item);

        googleGrid.LayoutSettings.item.AddComponent<TempOptionInAppGoogleGridItem>();
        googleGrid.LayoutSettings.item.SetActive(false);

        googleItems.Clear();
        googleGrid.SetData(googleItems, googleGrid.LayoutSettings.item);

        serverGrid.LayoutSettings.item.AddComponent<TempOptionInAppServerGridItem>();
        serverGrid.LayoutSettings.item.SetActive(false);

        serverItems.Clear();
        serverGrid.SetData(serverItems, serverGrid.LayoutSettings.item);
    }

    public override void Update()
    {
        if (!Visible)
        {
            return;
        }
    }

    /// <summary>
    /// Puts the application version into the UserGrade label and the GameSparks user id into
    /// UserId. It re-applies the battle result held by TestBattleSkipManager, then hides the
    /// connecting popup and all six sub-windows.
    /// </summary>
    public override void RefreshLabels()
    {
        base.RefreshLabels();

        SetLabel(TempOptionElement.TempOption_Label_UserGrade, Application.version);
        SetLabel(TempOptionElement.TempOption_Label_UserId, GameSparks.Core.GS.GSPlatform.UserId);
        SetBattleResult(PELRINEXMonoSingleton<TestBattleSkipManager>.Instance.battleResultType);
        ShowConnectingPopup(false, ConnectingType.None);
        SetMasterLevelUpWindow(false);
        SetGainItemWindow(false);
        SetReloadPacketWindow(false);
        SetStaminaWindow(false);
        SetInAppInformationViewWindow(false);
        SetFpsWindow(false);
    }

    // Private Method

    private void OnClickTitle()
    {
        Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Title, false);
    }

    private void OnClickLogOut()
    {
        Singleton<UserData2>.Instance.LogoutIfLoggedIn();
    }

    private void OnClickBattleResult()
    {
        // Moves to the next BattleResultType by integer value and wraps with the modulo over the
        // member count. This visits every member only while they are numbered 0 to n-1; for
        // example, with three members (2 + 1) % 3 gives 0.
        Array values = Enum.GetValues(typeof(TestBattleSkipManager.BattleResultType));
        var next = ((int)PELRINEXMonoSingleton<TestBattleSkipManager>.Instance.battleResultType + 1) % values.Length;
        SetBattleResult((TestBattleSkipManager.BattleResultType)next);
    }

    private void OnClickMasterLevelUp()
    {
        ShowMasterLevelUpWindow();
    }

    private void OnClickUserReset()
    {
        // The popup is shown before sending and hidden first thing in the callback, whatever the
        // outcome. A successful reset sends the game back to the Title state, and an error shows
        // the server's error JSON.
        ShowConnectingPopup(true, ConnectingType.UserInfoReset);
        new LogEventRequest().SetEventKey("TestPlayerDataReset").Send(response =>
        {
            ShowConnectingPopup(false, ConnectingType.None);
            if (!response.HasErrors)
            {
                Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Title, false);
            }
            else
            {
                string message = $"플레이어 정보 초기화 에러 {response.Errors.JSON.ToString()}";
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
            }
        });
    }

    private void OnClickGainItem()
    {
        SetGainItemWindow(true);
    }

    private void OnClickReloadPacket()
    {
        SetReloadPacketWindow(true);
    }

    private void OnClickFps()
    {
        SetFpsWindow(true);
        // Seeds the pending fields with the applied show flag and the current target frame rate.
        // If that rate is not 30, 40, 50 or 60 (for example the -1 Unity uses for the platform
        // default), no rate button is disabled.
        RefreshFpsWindow(isFpsShow, Application.targetFrameRate);
    }

    private void OnClickTempShop()
    {
        UiHelper.OpenDialog<TempShopDlg>();
    }

    #region - Master Level Up - 
    private void OnClickMasterLevelUpConfirm()
    {
        // ShowMasterLevelUpWindow and the input handler leave a count of 0 when the user is at the
        // level table's last level, so confirm sends nothing then. The next check also stops
        // requests once userLevel reaches the table size.
        if (masterLevelUpCount == 0)
        {
            return;
        }

        if (Singleton<UserData2>.Instance.userLevel >= Singleton<LevelTable>.Instance.GetLevelList().Count)
        {
            return;
        }

        RequestMasterLevelUp();
    }

    private void OnClickMaxMasterLevelUp()
    {
        // Sends the whole remaining gap as the count; for example, a table of 50 levels and
        // userLevel 42 gives 8. The count is stored in masterLevelUpCount because
        // RequestMasterLevelUp reads the field.
        var remain = Singleton<LevelTable>.Instance.GetLevelList().Count - Singleton<UserData2>.Instance.userLevel;
        if (remain <= 0)
        {
            return;
        }

        if (Singleton<UserData2>.Instance.userLevel >= Singleton<LevelTable>.Instance.GetLevelList().Count)
        {
            return;
        }

        masterLevelUpCount = remain;
        RequestMasterLevelUp();
    }

    private void OnClickMasterLevelUpClose()
    {
        SetMasterLevelUpWindow(false);
    }

    private void OnClickMasterLevelPlus()
    {
        // Pre-increments the count and undoes the step if the result would pass the table size.
        // For example, level 48 of 50 with count 2 tries 3, gets 51, and falls back to count 2 and
        // Lv.50.
        var nextLevel = ++masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        if (nextLevel > Singleton<LevelTable>.Instance.GetLevelList().Count)
        {
            nextLevel = --masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        }
        
        GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value = masterLevelUpCount.ToString();


        SetLabel(TempOptionElement.MasterLevelUp_Label_NextMasterLevel, $"Lv.{nextLevel}");
    }

    private void OnClickMasterLevelMinus()
    {
        // Pre-decrements and restores the count if the target would not be above the current
        // level, so this button never takes the count below 1. Count 1 becomes 0, which gives the
        // current level, so it is put back to 1.
        var nextLevel = --masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        if (nextLevel <= Singleton<UserData2>.Instance.userLevel)
        {
            nextLevel = ++masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        }

        GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value = masterLevelUpCount.ToString();
        SetLabel(TempOptionElement.MasterLevelUp_Label_NextMasterLevel, $"Lv.{nextLevel}");
    }
    #endregion

    #region - Gain Item -

    private void OnClickGainItemClose()
    {
        SetGainItemWindow(false);
    }

    private void OnClickGainMoney()
    {
        // Each gain handler below follows one pattern. It shows the popup with its ConnectingType
        // and sends the TestCheat event with a fixed CheatTypeIndex and amount. The callback hides
        // the popup, then either merges the change node of the script data into UserData2 or logs
        // and shows the error JSON. Money sends index 1 with 10000.
        ShowConnectingPopup(true, ConnectingType.GainMoney);

        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 1)
            .SetEventAttribute("CheatValue", 10000)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"머니 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickGainIngredient()
    {
        // Ingredient sends index 2 with amount 10000.
        ShowConnectingPopup(true, ConnectingType.GainIngredient);
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 2)
            .SetEventAttribute("CheatValue", 10000)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"재료 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickGainCompanion()
    {
        ShowConnectingPopup(true, ConnectingType.GainCompanion);

        // Companion sends index 3 with amount 100.
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 3)
            .SetEventAttribute("CheatValue", 100)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"동료 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });        
    }

    private void OnClickGainStamina()
    {
        // Stamina takes its amount from a separate window instead of a fixed value;
        // RequestGainStamina sends it as index 4.
        ShowStaminaWindow();
    }

    private void OnClickGainRune()
    {
        ShowConnectingPopup(true, ConnectingType.GainRune);

        // Rune sends index 5 with amount 10.
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 5)
            .SetEventAttribute("CheatValue", 10)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"룬 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickGainChest()
    {
        ShowConnectingPopup(true, ConnectingType.GainChest);

        // Chest sends index 6 with amount 1, and its reply is read differently from the other
        // grants.
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 6)
            .SetEventAttribute("CheatValue", 1)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    // The chest reply carries a chest array rather than a change node. Each
                    // entry's slot and idx are added one at a time through AddChest, so an empty
                    // array adds nothing.
                    Json.JSONNode chest = json["chest"];
                    Json.JSONNode chestArray = chest.AsArray;
                    for (int i = 0; i < chestArray.Count; ++i)
                    {
                        Singleton<UserData2>.Instance.AddChest(chestArray[i]["slot"].AsInt, chestArray[i]["idx"].AsInt);
                    }
                }
                else
                {
                    string message = $"상자 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickGainSpeedUp()
    {
        ShowConnectingPopup(true, ConnectingType.GainSpeedUp);

        // Speed-up items send index 7 with amount 100.
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 7)
            .SetEventAttribute("CheatValue", 100)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);
                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"스피드 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickGainAttractionTool()
    {
        ShowConnectingPopup(true, ConnectingType.GainAttractionTool);

        // Attraction tool sends index 8 with amount 100.
        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 8)
            .SetEventAttribute("CheatValue", 100)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);
                }
                else
                {
                    string message = $"호감도 도구 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void OnClickReloadPacketClose()
    {
        SetReloadPacketWindow(false);
    }
    #endregion

    #region - Reload Packet -

    private void OnClickReloadBase()
    {
        // Every reload handler sends the old network manager's UserReload request with one
        // UnlockContent value as its only argument. Both outcomes return through OnReloadSuccess
        // and OnReloadFail, and the section written is chosen by the type in the reply, not by the
        // button pressed.
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.MasterBase });
    }

    private void OnClickReloadMasterIcon()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.MasterIcon });
    }

    private void OnClickReloadReservation()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Reservation });
    }

    private void OnClickReloadAccessReward()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.AccessReward });
    }

    private void OnClickReloadAdventure()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Adventure });
    }

    private void OnClickReloadInven()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Inven });
    }

    private void OnClickReloadChest()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Chest });
    }

    private void OnClickReloadBuilding()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Building });
    }

    private void OnClickReloadAttraction()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Attraction });
    }

    private void OnClickReloadAttractionRequest()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.AttractionRequest });
    }

    private void OnClickReloadQuest()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Quest });
    }

    private void OnClickReloadRuneShop()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.RuneShop });
    }

    private void OnClickReloadEquipmentGain()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.EquipmentGain });
    }

    private void OnClickReloadShop()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Shop });
    }

    private void OnClickReloadEvent()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Event });
    }

    private void OnClickReloadNavigationQuest()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.NavigationQuest });
    }

    private void OnClickReloadOpenContents()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.OpenContents });
    }

    private void OnClickReloadTutorial()
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserReload, OnReloadSuccess, OnReloadFail, new object[] { UnlockContent.Tutorial });
    }

    #endregion

    #region  -- Stamina --
    private void OnClickStaminaClose()
    {
        SetStaminaWindow(false);
    }

    private void OnClickGainStaminaConfirm()
    {
        // Zero is refused. The value can reach 0 only through input such as 00, which passes the
        // text checks in OnChangeStaminaInput and parses to 0.
        if (staminaValue == 0)
        {
            return;
        }

        RequestGainStamina();
    }

    private void OnClickStaminaPlus()
    {
        // Adds the current step and clamps just under the bound. For example, 999990 plus step 100
        // gives 1000090, which becomes 999999.
        staminaValue += staminaIncrease;
        if (staminaValue >= MaxStaminaValue)
        {
            staminaValue = MaxStaminaValue - 1;
        }

        GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = staminaValue.ToString();

        var nextStamina = currentStamina + staminaValue;
        SetLabel(TempOptionElement.Stamina_Label_NextStamina, $"다음 스테미나 : {nextStamina}");
    }

    private void OnClickStaminaMinus()
    {
        // Subtracts the step only while the value is above 1, and lifts any result of 0 or below
        // back to 1. For example, value 50 with step 100 drops to -50 and is then set to 1.
        if (staminaValue > 1)
        {
            staminaValue -= staminaIncrease;
        }

        if (staminaValue <= 0)
        {
            staminaValue = 1;
        }

        GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = staminaValue.ToString();

        var nextStamina = currentStamina + staminaValue;
        SetLabel(TempOptionElement.Stamina_Label_NextStamina, $"다음 스테미나 : {nextStamina}");
    }

    private void OnClickStaminaIncrease()
    {
        // The step cycles 1, 10, 100, 1000, 10000, 100000. The next multiply gives 1000000, which
        // wraps back to 1.
        staminaIncrease *= 10;
        if (staminaIncrease >= MaxStaminaValue)
        {
            staminaIncrease = 1;
        }

        SetLabel(TempOptionElement.Stamina_Label_GainStaminaIncrease, $"+{staminaIncrease}");
    }

    private void OnClickInAppInformationView()
    {
        ShowInAppInformationView();
    }

    private void OnClickInAppInformationViewClose()
    {
        SetInAppInformationViewWindow(false);
    }
    #endregion

    #region - FPS -

    private void OnClickFpsClose()
    {
        // Closing discards the pending choices. The show flag is restored from isFpsShow, and
        // RefreshFpsWindow resets the pending rate to the applied Application.targetFrameRate.
        pendingFpsShow = isFpsShow;
        SetFpsWindow(false);
        RefreshFpsWindow(isFpsShow, Application.targetFrameRate);
    }

    private void OnClickFps30()
    {
        // Each rate button stores its rate as pending and redraws, which disables that rate's
        // button. The redraw passes isFpsShow, so an on/off choice that has not been confirmed is
        // replaced by the applied one.
        if (pendingFrameRate != 30)
        {
            pendingFrameRate = 30;
            RefreshFpsWindow(isFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFps40()
    {
        if (pendingFrameRate != 40)
        {
            pendingFrameRate = 40;
            RefreshFpsWindow(isFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFps50()
    {
        if (pendingFrameRate != 50)
        {
            pendingFrameRate = 50;
            RefreshFpsWindow(isFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFps60()
    {
        if (pendingFrameRate != 60)
        {
            pendingFrameRate = 60;
            RefreshFpsWindow(isFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFpsOn()
    {
        // The On button is visible while the pending flag is true. Pressing it switches the
        // pending flag to false, which shows the Off button instead, and OnClickFpsOff does the
        // reverse. Nothing is applied until confirm.
        if (pendingFpsShow == true)
        {
            pendingFpsShow = false;
            RefreshFpsWindow(pendingFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFpsOff()
    {
        if (pendingFpsShow == false)
        {
            pendingFpsShow = true;
            RefreshFpsWindow(pendingFpsShow, pendingFrameRate);
        }
    }

    private void OnClickFpsConfirm()
    {
        // Writes targetFrameRate only when it differs. The show flag is applied on every confirm,
        // and that also creates the FPS overlay on first use even when it is being turned off.
        if (Application.targetFrameRate != pendingFrameRate)
        {
            Application.targetFrameRate = pendingFrameRate;
        }

        ApplyFpsShow(pendingFpsShow);
        SetFpsWindow(false);
    }
    #endregion

    private void OnReloadSuccess(params object[] args)
    {
        // args[0] is taken as the reply JSON string, and its reload node holds the type and data
        // that ApplyReload dispatches on.
        var json = JsonParser.Parse(args[0] as string);
        ApplyReload(json["reload"]);
    }

    private void OnReloadFail(params object[] args)
    {
        // Logs the first argument as text; reload failures show no popup.
        Debug.Log(args[0] as string);
    }

    private void ShowConnectingPopup(bool isShow, ConnectingType type)
    {
        // Also rewrites the label when hiding. With None the message falls to the default branch,
        // so the label becomes the text None.
        SetVisible(TempOptionElement.Window_UserConnectiingPopup, isShow);
        SetLabel(TempOptionElement.UserConnectiingPopup_Label_Info, GetConnectingMessage(type));
    }

    private string GetConnectingMessage(ConnectingType type)
    {
        // Maps each in-progress type to its Korean waiting message. Any type without a case,
        // including None, yields its enum name.
        switch (type)
        {
            case ConnectingType.MasterLevelUp:
                return "마스터 레벨업 중입니다....";
            case ConnectingType.UserInfoReset:
                return "유저 정보 초기화 중입니다...";
            case ConnectingType.GainMoney:
                return "머니를 받는 중 입니다...";
            case ConnectingType.GainIngredient:
                return "재료를 받는 중 입니다...";
            case ConnectingType.GainCompanion:
                return "동료를 받는 중 입니다...";
            case ConnectingType.GainStamina:
                return "스태미너를 받는 중 입니다...";
            case ConnectingType.GainRune:
                return "룬을 받는 중 입니다...";
            case ConnectingType.GainChest:
                return "체스트를 받는 중입니다....";
            case ConnectingType.GainSpeedUp:
                return "스피드업 아이템을 받는 중입니다....";
            case ConnectingType.GainAttractionTool:
                return "호감도 도구를 받는 중비니다....";
            default:
                return type.ToString();
        }
    }

    private void SetMasterLevelUpWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_MasterLevelUp, isShow);
    }

    private void ShowMasterLevelUpWindow()
    {
        // Reopening refreshes the current and maximum labels from UserData2 and LevelTable, where
        // the maximum is the number of entries in the level list. It then resets the count to 1.
        SetMasterLevelUpWindow(true);

        SetLabel(TempOptionElement.MasterLevelUp_Label_CurrentMasterLevel, $"현재 마스터 레벨 : {Singleton<UserData2>.Instance.userLevel}");
        SetLabel(TempOptionElement.MasterLevelUp_Label_MaxMasterLevel, $"최대 마스터 레벨 : {Singleton<LevelTable>.Instance.GetLevelList().Count}");

        masterLevelUpCount = 1;
        var nextLevel = masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        // At the last level the count becomes 0 and the target label shows the maximum, which is
        // the state OnClickMasterLevelUpConfirm treats as nothing to do.
        if (nextLevel > Singleton<LevelTable>.Instance.GetLevelList().Count)
        {
            masterLevelUpCount = 0;
            nextLevel = Singleton<LevelTable>.Instance.GetLevelList().Count;
        }

        GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value = masterLevelUpCount.ToString();
        SetLabel(TempOptionElement.MasterLevelUp_Label_NextMasterLevel, $"Lv.{nextLevel}");
    }

    private void OnChangeMasterLevelInput()
    {
        // A lone minus sign or 0 is cleared from the field, and the method returns without
        // touching masterLevelUpCount.
        if(GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value == "-"
          || GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value == "0")
        {
            GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value = string.Empty;
            return;
        }

        var nextLevel = 0;
        // An empty field means the default of one level, or 0 at the last level, and the field is
        // left empty.
        if(GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value == string.Empty)
        {
            nextLevel = Singleton<UserData2>.Instance.userLevel + 1;
            masterLevelUpCount = 1;
            if(nextLevel > Singleton<LevelTable>.Instance.GetLevelList().Count)
            {
                masterLevelUpCount = 0;
                nextLevel = Singleton<LevelTable>.Instance.GetLevelList().Count;
            }

            SetLabel(TempOptionElement.MasterLevelUp_Label_NextMasterLevel, $"Lv.{nextLevel}");
            return;
        }

        // Any other text goes to int.Parse, which throws on text that is not an integer.
        var inputValue = int.Parse(GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value);

        var isBelowCurrent = inputValue < Singleton<UserData2>.Instance.userLevel;
        // isOverMax compares the typed count itself with the table size, not the resulting level.
        // An over-max input is replaced by the full remaining gap.
        var isOverMax = inputValue >= Singleton<LevelTable>.Instance.GetLevelList().Count;

        if(!isOverMax)
        {
            masterLevelUpCount = inputValue;
        }
        else
        {
            masterLevelUpCount = Singleton<LevelTable>.Instance.GetLevelList().Count - Singleton<UserData2>.Instance.userLevel;
        }

        // The target is clamped to the table size. For example, userLevel 10, a table of 50 and
        // input 45 give count 45 and level 55, so the count becomes 40 and the label Lv.50.
        nextLevel = masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        if(nextLevel > Singleton<LevelTable>.Instance.GetLevelList().Count)
        {
            masterLevelUpCount = Singleton<LevelTable>.Instance.GetLevelList().Count - Singleton<UserData2>.Instance.userLevel;
            nextLevel = masterLevelUpCount + Singleton<UserData2>.Instance.userLevel;
        }

        // The field is rewritten with the clamped count unless the input is both below userLevel
        // and at or above the table size.
        if(!isBelowCurrent || !isOverMax)
        {
            GetControl<UIInput>(TempOptionElement.MasterLevelUp_Input_MasterLevelValue).value = masterLevelUpCount.ToString();
        }

        SetLabel(TempOptionElement.MasterLevelUp_Label_NextMasterLevel, $"Lv.{nextLevel}");
    }

    private void RequestMasterLevelUp()
    {
        // Sends masterLevelUpCount as index 9. On success the reply's playerExp, change,
        // adventure, building, openContents, attractionRequest and quest nodes are written into
        // UserData2, and navigationQuest only when it is present. The window is then rebuilt, so
        // its labels read the new level and the count returns to 1.
        ShowConnectingPopup(true, ConnectingType.MasterLevelUp);

        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 9)
            .SetEventAttribute("CheatValue", masterLevelUpCount)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);

                    Singleton<UserData2>.Instance.SetMasterBase(json["playerExp"]);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);

                    Singleton<UserData2>.Instance.SetAdventure(json["adventure"]);
                    Singleton<UserData2>.Instance.SetBuilding(json["building"]);
                    Singleton<UserData2>.Instance.SetOpenContents(json["openContents"]);
                    Singleton<UserData2>.Instance.SetAttractionRequest(json["attractionRequest"]);

                    Singleton<UserData2>.Instance.SetQuest(json["quest"]);

                    if (json["navigationQuest"] != null)
                    {
                        Singleton<UserData2>.Instance.SetNavigationQuest(json["navigationQuest"]);
                    }

                    ShowMasterLevelUpWindow();
                }
                else
                {
                    string message = $"마스터 레벨업 실패 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }

    private void SetGainItemWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_GainItem, isShow);
    }

    private void SetStaminaWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_Stamina, isShow);
    }

    private void ShowStaminaWindow()
    {
        SetStaminaWindow(true);

        // Snapshots the stamina item count (reward type Stamina, index 1) and resets value and
        // step to 1. Reopening after a grant therefore shows the new total.
        currentStamina = Singleton<UserData2>.Instance.GetItemCount(RewardType.Stamina, 1);
        staminaIncrease = 1;
        staminaValue = 1;

        GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = staminaValue.ToString();

        SetLabel(TempOptionElement.Stamina_Label_GainStaminaIncrease, $"+{staminaIncrease}");
        SetLabel(TempOptionElement.Stamina_Label_CurrentStamina, $"현재 스테미나 : {currentStamina}");

        var nextStamina = currentStamina + staminaValue;
        SetLabel(TempOptionElement.Stamina_Label_NextStamina, $"다음 스테미나 : {nextStamina}");
    }

    private void OnChangeStaminaInput()
    {
        var inputText = GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value;

        // An empty field is left empty and staminaValue keeps its previous number, so confirm
        // would still send that number.
        if (inputText == string.Empty)
        {
            GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = string.Empty;
            return;
        }

        // For more than six characters, the field is set to the text minus its last character. The
        // later parse reads the field, so typing a seventh digit after 123456 gives back 123456.
        if (inputText.Length > 6)
        {
            GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = inputText.Substring(0, inputText.Length - 1);
        }

        // These checks use the text read at the top, while the parse reads the field, which the
        // earlier branch may have rewritten. A minus sign or 0 becomes 1.
        if (inputText == "-" || inputText == "0")
        {
            staminaValue = 1;
            GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value = $"{staminaValue}";
        }

        var inputValue = int.Parse(GetControl<UIInput>(TempOptionElement.Stamina_Input_StaminaValue).value);

        staminaValue = inputValue;

        var nextStamina = currentStamina + staminaValue;
        SetLabel(TempOptionElement.Stamina_Label_NextStamina, $"다음 스테미나 : {nextStamina}");
    }

    private void RequestGainStamina()
    {
        // Sends staminaValue as index 4. On success the change node is merged, and
        // ShowStaminaWindow re-reads the current stamina and resets the controls.
        ShowConnectingPopup(true, ConnectingType.GainStamina);

        new LogEventRequest()
            .SetEventKey("TestCheat")
            .SetEventAttribute("CheatTypeIndex", 4)
            .SetEventAttribute("CheatValue", staminaValue)
            .Send(response =>
            {
                ShowConnectingPopup(false, ConnectingType.None);

                if (!response.HasErrors)
                {
                    Json.JSONNode json = JsonParser.Parse(response.ScriptData.JSON);
                    Singleton<UserData2>.Instance.ApplyChange(json["change"]);

                    ShowStaminaWindow();
                }
                else
                {
                    string message = $"스태미너 얻기 에러 {response.Errors.JSON.ToString()}";
                    Debug.LogWarning(message);
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(message, null);
                }
            });
    }


    private void SetInAppInformationViewWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_InAppInformationView, isShow);
    }

    private void ShowInAppInformationView()
    {
        // Opens the window, calls the refresh method for each of the three grids, and sets the
        // state label.
        SetInAppInformationViewWindow(true);

        RefreshProductGrid();
        RefreshGoogleGrid();
        RefreshServerGrid();

        SetStateText("임시테스트 \n테스트 테스트");
    }

    private void RefreshProductGrid()
    {
    }

    private void RefreshGoogleGrid()
    {
    }

    private void RefreshServerGrid()
    {
        // Empties the grid and its list before the request, so the rows stay empty until the reply
        // arrives, or stay empty if it fails.
        serverGrid.RemoveItems(0, serverItems.Count);
        serverItems.Clear();

        new LogEventRequest().SetEventKey("TestGetGoods").Send(response =>
        {
            if (!response.HasErrors)
            {
                var json = JsonParser.Parse(response.ScriptData.JSON);
                var data = json["data"];
                // Only the MoneyRuby and MoneyRuby2 keys of the data node are read. Each key that
                // is present becomes one GoodsEntry row with its integer amount, and absent keys
                // are skipped.
                var goods = data["MoneyRuby"];
                if (goods != null)
                {
                    serverItems.Add(new GoodsEntry("MoneyRuby", goods.AsInt));
                }

                goods = data["MoneyRuby2"];
                if (goods != null)
                {
                    serverItems.Add(new GoodsEntry("MoneyRuby2", goods.AsInt));
                }

                // The refilled list is inserted from row 0 and the view scrolls to the top.
                serverGrid.InsertItems(0, serverItems);
                serverGrid.JumpToIndex(0);
            }
            else
            {
                PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(response.Errors.JSON, null);
            }
        });
    }

    private void SetStateText(string text)
    {
        SetLabel(TempOptionElement.InAppInformationView_Label_StateText, $"{text}");
    }

    private void SetFpsWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_FPS, isShow);
    }

    private void RefreshFpsWindow(bool isShow, int frameRate)
    {
        // Records its arguments as the pending values, so every redraw also resets what confirm
        // will apply.
        pendingFpsShow = isShow;
        pendingFrameRate = frameRate;

        SetLabel(TempOptionElement.FPS_Label_FPS, $"FPS : {frameRate}");

        // The button for the shown rate is disabled to mark the selection, and the other rates
        // stay clickable.
        GetControl<UIButton>(TempOptionElement.FPS_Button_FPS30).isEnabled = (frameRate == 30 ? false : true);
        GetControl<UIButton>(TempOptionElement.FPS_Button_FPS40).isEnabled = (frameRate == 40 ? false : true);
        GetControl<UIButton>(TempOptionElement.FPS_Button_FPS50).isEnabled = (frameRate == 50 ? false : true);
        GetControl<UIButton>(TempOptionElement.FPS_Button_FPS60).isEnabled = (frameRate == 60 ? false : true);

        // Exactly one of On and Off is visible: On shows while isShow is true, and Off otherwise.
        SetVisible(TempOptionElement.FPS_Button_On, isShow);
        SetVisible(TempOptionElement.FPS_Button_Off, !isShow);
    }

    private void SetReloadPacketWindow(bool isShow)
    {
        SetVisible(TempOptionElement.Window_ReloadPacket, isShow);
    }

    private void ApplyReload(Json.JSONNode reload)
    {
        // reload[type] is cast straight to UnlockContent. Each known value hands reload[data] to
        // the matching UserData2 setter, with inventory passed as an array. An unknown value is
        // reported as an EnumSetting error instead of being applied.
        var type = (UnlockContent)reload["type"].AsInt;
        switch (type)
        {
            case UnlockContent.MasterBase:
                Singleton<UserData2>.Instance.SetMasterBase(reload["data"]);
                break;
            case UnlockContent.MasterIcon:
                Singleton<UserData2>.Instance.SetMasterIcon(reload["data"]);
                break;
            case UnlockContent.Reservation:
                Singleton<UserData2>.Instance.SetReservation(reload["data"]);
                break;
            case UnlockContent.AccessReward:
                Singleton<UserData2>.Instance.SetAccessReward(reload["data"]);
                break;
            case UnlockContent.Adventure:
                Singleton<UserData2>.Instance.SetAdventure(reload["data"]);
                break;
            case UnlockContent.Inven:
                Singleton<UserData2>.Instance.SetInventory(reload["data"].AsArray);
                break;
            case UnlockContent.Chest:
                Singleton<UserData2>.Instance.SetChest(reload["data"]);
                break;
            case UnlockContent.Building:
                Singleton<UserData2>.Instance.SetBuilding(reload["data"]);
                break;
            case UnlockContent.Attraction:
                Singleton<UserData2>.Instance.SetAttraction(reload["data"]);
                break;
            case UnlockContent.AttractionRequest:
                Singleton<UserData2>.Instance.SetAttractionRequest(reload["data"]);
                break;
            case UnlockContent.Quest:
                Singleton<UserData2>.Instance.SetQuest(reload["data"]);
                break;
            case UnlockContent.RuneShop:
                Singleton<UserData2>.Instance.SetRuneShop(reload["data"]);
                break;
            case UnlockContent.EquipmentGain:
                Singleton<UserData2>.Instance.SetEquipmentGain(reload["data"]);
                break;
            case UnlockContent.Shop:
                Singleton<UserData2>.Instance.SetShop(reload["data"]);
                break;
            case UnlockContent.Event:
                Singleton<UserData2>.Instance.SetEvent(reload["data"]);
                break;
            case UnlockContent.NavigationQuest:
                Singleton<UserData2>.Instance.SetNavigationQuest(reload["data"]);
                break;
            case UnlockContent.OpenContents:
                Singleton<UserData2>.Instance.SetOpenContents(reload["data"]);
                break;
            case UnlockContent.Tutorial:
                Singleton<UserData2>.Instance.SetTutorial(reload["data"]);
                break;
            default:
                string message = $"{typeof(UnlockContent)}의 {type.ToString()} 설정이 되어 있지 않습니다";
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    private void SetBattleResult(TestBattleSkipManager.BattleResultType result)
    {
        // The label starts with a Korean heading and a line break. Win and Lose are wrapped in
        // NGUI color tags closed by [-], and values without a case show a Korean unknown text.
        string text = "전투 결과\n";
        switch (result)
        {
            case TestBattleSkipManager.BattleResultType.None:
                text = $"{text}{"None"}";
                break;
            case TestBattleSkipManager.BattleResultType.Win:
                text = $"{text}[00ff00]{"Win"}[-]";
                break;
            case TestBattleSkipManager.BattleResultType.Lose:
                text = $"{text}[00ffff]{"Lose"}[-]";
                break;
            default:
                text = $"{text}{"알 수 없음"}";
                break;
        }

        SetLabel(TempOptionElement.TempOption_Label_BattleResult, text);

        // The result is stored back in TestBattleSkipManager, so cycling here changes the value
        // RefreshLabels reads next time.
        PELRINEXMonoSingleton<TestBattleSkipManager>.Instance.SetBattleResult(result);
    }

    private void ApplyFpsShow(bool isShow)
    {
        // The preference is written only when the flag changes, as True or False.
        if (isFpsShow != isShow)
        {
            isFpsShow = isShow;
            PlayerPrefsUtil.SetString(FpsShowKey, isShow.ToString());
        }

        // The FPS prefab is loaded and attached under the first UIRoot only once. After that, it
        // and all its child transforms are put on the NGUI layer.
        if (fpsObject == null)
        {
            GameObject prefab = UiHelper.LoadResource<GameObject>("FPS/FPS");
            fpsObject = ActivationHelper.AddChild(UIRoot.list[0].gameObject, prefab);
            TransformHelper.SetLayerRecursively(fpsObject.transform, LayerUtility.GetLayer(LayerUtility.LayerKind.NGUI));
        }

        // The selection sprite and the On/Off label on the main panel follow the applied state,
        // and the overlay is toggled to match.
        SetVisible(TempOptionElement.TempOption_Sprite_FPSSelect, isShow);
        SetLabel(TempOptionElement.TempOption_Label_FPS, $"FPS {(isShow ? "[ff00ff]On[-]" : "Off")}");
        fpsObject.SetActive(isShow);
    }
}
