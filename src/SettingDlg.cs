/*
 * Runs a tabbed settings dialog. Element binding comes before button binding, and the default tab
 * is chosen after both. Each tab click goes through SelectTab, which uses currentTab to skip
 * repeats. SelectTab shows the account panel, highlights one selection sprite per tab by building
 * element names from tab names, and refills the account info. The Option button opens a separate
 * dialog, and the Notification, MasterIcon and Help buttons only show a not-available notice.
 */
using System;
using PELRINEX.Libs;
using UnityEngine;


public class SettingDlg : UIForm
{

    /// <summary>
    /// Each name here must match the middle of a Setting_Sprite_{name}Select element, because
    /// SelectTab parses those element names from these names. Adding or renaming a tab without its
    /// sprite element makes that parse fail.
    /// </summary>
    private enum E_UI_TAB
    {
        Account,
        Option,
        Notification,
        MasterIcon,
        Help,
    }

    public enum SettingElement
    {
        Setting_Sprite_AccountSelect,
        Setting_Sprite_OptionSelect,
        Setting_Sprite_NotificationSelect,
        Setting_Sprite_MasterIconSelect,
        Setting_Sprite_HelpSelect,
        Setting_Button_Close,
        Setting_Button_Account,
        Setting_Button_Option,
        Setting_Button_Notification,
        Setting_Button_MasterIcon,
        Setting_Button_Help,
        Setting_Panel_Account,
        Account_Icon_MasterIcon,
        Account_Label_MasterName,
        Account_Label_UserId,
        Account_Button_GoogleLogInOut,
        Account_Object_GoogleLogOut,
        Account_Object_GoogleLogIn,
    }

    /// <summary>
    /// Tracks the tab shown last, so that SelectTab can return early when the same tab is asked for
    /// again.
    /// </summary>
    private E_UI_TAB currentTab;

    public SettingDlg() : base()
    {
    }

    public override void InitializeTabs()
    {
        base.InitializeTabs();

        BindElements<SettingElement>();
    }

    public override void BindButtons()
    {
        base.BindButtons();

        BindButton<UIButton>(SettingElement.Setting_Button_Close, OnClickClose);
        BindButton<UIButton>(SettingElement.Setting_Button_Account, OnClickAccount);
        BindButton<UIButton>(SettingElement.Setting_Button_Option, OnClickOption);
        BindButton<UIButton>(SettingElement.Setting_Button_Notification, OnClickNotification);
        BindButton<UIButton>(SettingElement.Setting_Button_MasterIcon, OnClickMasterIcon);
        BindButton<UIButton>(SettingElement.Setting_Button_Help, OnClickHelp);
        BindButton<UIButton>(SettingElement.Account_Button_GoogleLogInOut, OnClickGoogleLogInOut);
    }

    public override void SelectDefaultTab()
    {
        base.SelectDefaultTab();

        // Setting Help first makes currentTab differ from Account. Without it, the next SelectTab
        // call could hit its early return and leave the Account panel and sprites unset.
        currentTab = E_UI_TAB.Help;
        SelectTab(E_UI_TAB.Account);
    }

    void OnClickClose()
    {
        CloseDialog();
    }

    void OnClickAccount()
    {
        SelectTab(E_UI_TAB.Account);
    }

    void OnClickOption()
    {
        UiHelper.OpenDialog<TempOptionDlg>();
    }

    void OnClickNotification()
    {
        UiHelper.ShowNotAvailable();
    }

    void OnClickMasterIcon()
    {
        UiHelper.ShowNotAvailable();
    }

    void OnClickHelp()
    {
        UiHelper.ShowNotAvailable();
    }

    void OnClickGoogleLogInOut()
    {
        // Any account type other than Local counts as logged in and is logged out. A Local account
        // gets the not-available notice instead.
        if(Singleton<UserData2>.Instance.userAccountType != LoginPlatform.Local)
        {
            Singleton<UserData2>.Instance.LogoutIfLoggedIn();
            return;
        }

        UiHelper.ShowNotAvailable();
    }

    void SetAccountPanelActive(bool isActive)
    {
        SetObjectActive(SettingElement.Setting_Panel_Account, isActive);
    }

    private void RefreshAccountInfo()
    {
        // The user's icon index is looked up in MasterTable, and the matching master's Name is
        // used as the sprite name.
        MasterInfo masterInfo = Singleton<MasterTable>.Instance.Find(Singleton<UserData2>.Instance.userMasterIconIndex);
        SetSprite(SettingElement.Account_Icon_MasterIcon, masterInfo.Name);

        SetLabelText(SettingElement.Account_Label_MasterName, Singleton<UserData2>.Instance.userDisplayName);
        SetLabelText(SettingElement.Account_Label_UserId, Singleton<UserData2>.Instance.userId);

        // Which Google object is shown depends on the GameSparks authentication state, not on
        // userAccountType.
        var isAuthenticated = PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.IsAuthenticated();
        SetObjectActive(SettingElement.Account_Object_GoogleLogOut, !isAuthenticated);
        SetObjectActive(SettingElement.Account_Object_GoogleLogIn, isAuthenticated);
    }

    private void SelectTab(E_UI_TAB tab)
    {
        if(currentTab == tab)
        {
            return;
        }

        currentTab = tab;

        SettingElement selectSprite = SettingElement.Setting_Sprite_AccountSelect;

        SetAccountPanelActive(E_UI_TAB.Account == tab);

        // Visits every E_UI_TAB value. For example, when tab is Option,
        // Setting_Sprite_OptionSelect is turned on and the other four selection sprites are turned
        // off.
        Array tabValues = Enum.GetValues(tab.GetType());
        for(int i = 0; i < tabValues.Length; ++i)
        {
            selectSprite = UiHelper.ParseEnum<SettingElement>(string.Format("Setting_Sprite_{0}Select", tabValues.GetValue(i)));

            SetObjectActive(selectSprite, tab == (E_UI_TAB)tabValues.GetValue(i));
        }


        // Only Account has content to refresh. Any other tab that reaches this point is reported
        // to ErrorProcessManager under EnumSetting as a setting that is not configured.
        switch(tab)
        {
            case E_UI_TAB.Account:
                RefreshAccountInfo();
                break;

            default:
                var message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", tab.GetType().Name, tab);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    private void CloseDialog()
    {
        Close();
    }
}
