/*
 * Drives the lobby screen. After OnInit binds the LobbyElement members, the menu buttons either
 * fold or spread the side menu or hand a target panel to the static OpenDlg. RefreshLabels
 * rebuilds the view: it unfolds the menu, creates the background and companion Spine views, and
 * sets the localized menu labels. This form owns both SpineCharacterView instances, and each Set
 * method releases its view before creating it again. OpenDlg records the panel change in static
 * state, frees unused assets, and sets up the navigation bar before it opens the chosen form.
 */
using System;
using UnityEngine;
using PELRINEX.Libs;

public class LobbyDlg : UIForm
{
    /// <summary>
    /// OnInit passes this enum type to BindElements, and every element lookup below uses one of
    /// these members.
    /// </summary>
    public enum LobbyElement
    {
        Lobby_Label_TermMenuShop = 0,
        Lobby_Label_TermMenuCompanion,
        Lobby_Label_TermMenuTown,
        Lobby_Label_TermMenuBattle,
        Lobby_Label_TermMenuCollection,

        Lobby_Button_MenuFold,
        Lobby_Button_MenuShop,
        Lobby_Button_MenuCompanion,
        Lobby_Button_MenuTown,
        Lobby_Button_MenuBattle,
        Lobby_Button_MenuCollection,
        Lobby_Button_MenuSpread,

        Lobby_SpinePosition_LobbyBG,
        Lobby_SpinePosition_CompanionUI,
        Lobby_Floor_LobbySpine,
        Lobby_Floor_CompanionSpine,

        Lobby_Object_MenuSpread,
        Lobby_Object_MenuFold,
    }

    /// <summary>
    /// SetMenuState uses this value to decide which of the two menu objects is shown.
    /// </summary>
    private enum MenuState
    {
        Unfold, Fold
    }

    /// <summary>
    /// OpenDlg's switch has a case for each of these six members, so only a value outside them
    /// reaches its default branch.
    /// </summary>
    public enum LobbyPanel
    {
        ShopDlg, CompanionDlg, LobbyDlg, TownDlg, BattleDlg, CollectionDlg,
    }

    /// <summary>
    /// These two views are created in RefreshLabels and released in OnActivate, and each Set method
    /// also releases its view before creating it again.
    /// </summary>
    private SpineCharacterView lobbyBackgroundSpine = new SpineCharacterView();
    private SpineCharacterView companionSpine = new SpineCharacterView();

    #region Property
    /// <summary>
    /// Both properties are static, so every instance shares them, and they start at ShopDlg (value
    /// 0) until the first OpenDlg call. For example, OpenDlg(TownDlg) followed by
    /// OpenDlg(BattleDlg) leaves previous as TownDlg and current as BattleDlg.
    /// </summary>
    public static LobbyPanel previousOpenDlgType { get; private set; }
    public static LobbyPanel currentOpenDlgType { get; private set; }
    #endregion

    #region Base
    public override void OnInit()
    {
        base.OnInit();
        BindElements<LobbyElement>();
    }

    public override void BindButtonEvents()
    {
        base.BindButtonEvents();
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuFold, OnClickMenuFold);

        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuShop, OnClickMenuShop);
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuCompanion, OnClickMenuCompanion);
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuTown, OnClickMenuTown);
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuBattle, OnClickMenuBattle);
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuCollection, OnClickMenuCollection);
        AddButtonEvent<UIButton>(LobbyElement.Lobby_Button_MenuSpread, OnClickMenuSpread);
    }

    public override void RefreshLabels()
    {
        base.RefreshLabels();

        // Each refresh resets the menu to unfolded and always loads background record 1, whatever
        // was shown before.
        SetMenuState(MenuState.Unfold);
        SetLobbyBackground(1);
        // The companion shown is read from the user's data at refresh time, not stored on this
        // form.
        SetCompanionSpine(Singleton<UserData2>.Instance.typicalCompanionIndex);

        SetLabelText(LobbyElement.Lobby_Label_TermMenuShop, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Shop"));
        SetLabelText(LobbyElement.Lobby_Label_TermMenuCompanion, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Companion"));
        SetLabelText(LobbyElement.Lobby_Label_TermMenuTown, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Town"));
        SetLabelText(LobbyElement.Lobby_Label_TermMenuBattle, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Battle"));
        SetLabelText(LobbyElement.Lobby_Label_TermMenuCollection, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Collection"));
    }

    public override void OnActivate()
    {
        base.OnActivate();
        // After this call both views stay empty until RefreshLabels creates them again.
        ReleaseLobbyBackground();
        ReleaseCompanionSpine();
    }
    #endregion

    #region UI EVENT ------------------------------------------------------
    private void OnClickMenuFold()
    {
        SetMenuState(MenuState.Fold);
    }

    private void OnClickMenuShop()
    {
        OpenDlg(LobbyPanel.ShopDlg);
    }

    private void OnClickMenuCompanion()
    {
        OpenDlg(LobbyPanel.CompanionDlg);
    }

    private void OnClickMenuTown()
    {
        OpenDlg(LobbyPanel.TownDlg);
    }

    private void OnClickMenuBattle()
    {
        OpenDlg(LobbyPanel.BattleDlg);
    }

    private void OnClickMenuCollection()
    {
        OpenDlg(LobbyPanel.CollectionDlg);
    }

    private void OnClickMenuSpread()
    {
        SetMenuState(MenuState.Unfold);
    }
    #endregion

    #region set
    /// <summary>
    /// Gets the QuestTable2 record for the index and uses its Text as the resource name for the
    /// background Spine path. The view is created under the floor panel and placed at the anchor
    /// transform's world position.
    /// </summary>
    private void SetLobbyBackground(int backgroundIndex)
    {
        ReleaseLobbyBackground();
        var record = Singleton<QuestTable2>.Instance.Get(backgroundIndex);
        var floorPanel = GetElement<UIPanel>(LobbyElement.Lobby_Floor_LobbySpine);
        Vector3 spinePosition = GetTransform(LobbyElement.Lobby_SpinePosition_LobbyBG).position;
        var spinePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.LobbyBGSpine, record.Text);

        lobbyBackgroundSpine.Create(spinePath, floorPanel, floorPanel.gameObject);
        // The anchor position is moved 0.001 along z only, so an anchor at (2, 1, 0) becomes (2,
        // 1, 0.001).
        lobbyBackgroundSpine.SetPosition(spinePosition + new Vector3(0, 0, 0.001f));
    }

    private void ReleaseLobbyBackground()
    {
        lobbyBackgroundSpine.Release();
    }

    /// <summary>
    /// Uses the companion description for the index as the resource name for the Spine data.
    /// Position and scale come from the same anchor transform, and the idle animation loops because
    /// its second argument is true.
    /// </summary>
    private void SetCompanionSpine(int companionIndex)
    {
        ReleaseCompanionSpine();
        var spineName = Companion.GetCompanionDescription(companionIndex);
        var parent = GetElement<UIPanel>(LobbyElement.Lobby_Floor_CompanionSpine);
        var spinePosition = GetTransform(LobbyElement.Lobby_SpinePosition_CompanionUI).position;
        var spineScale = GetTransform(LobbyElement.Lobby_SpinePosition_CompanionUI).localScale;
        var path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionUISpineDataName, spineName);

        companionSpine.Create(path, parent, parent.gameObject);
        companionSpine.PlayAnimation(EffectNames.IdleState, true);
        companionSpine.SetPosition(spinePosition);
        companionSpine.SetScale(spineScale);
    }

    private void ReleaseCompanionSpine()
    {
        companionSpine.Release();
    }

    private void SetMenuState(MenuState state)
    {
        // The two flags are exact opposites, so only one of the spread and fold objects is active
        // for a given state.
        SetActive(LobbyElement.Lobby_Object_MenuSpread, state == MenuState.Unfold);
        SetActive(LobbyElement.Lobby_Object_MenuFold, state == MenuState.Fold);
    }
    #endregion

    /// <summary>
    /// The caller must update previous before current, or the earlier panel would be lost.
    /// </summary>
    public static void OpenDlg(LobbyPanel panel)
    {
        previousOpenDlgType = currentOpenDlgType;
        currentOpenDlgType = panel;

        // The results of all six lookups are discarded before the asset unload runs.
        UiHelper.GetUIForm<ShopDlg>();
        UiHelper.GetUIForm<CompanionDlg>();
        UiHelper.GetUIForm<LobbyDlg>();
        UiHelper.GetUIForm<TownDlg>();
        UiHelper.GetUIForm<BattleDlg>();
        UiHelper.GetUIForm<CollectionDlg>();

        // Every panel switch unloads unused assets, forces a garbage collection and waits for
        // finalizers before anything opens.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();

        // Shop, Companion and Collection close the navigation bar if it is visible. Lobby, Town
        // and Battle activate it if it is hidden, and only Lobby shows its quest button.
        var gnbDlg = UiHelper.ShowUIForm<GNBDlg>();

        switch (panel)
        {
            case LobbyPanel.ShopDlg:
                if (gnbDlg.Visible == true)
                {
                    gnbDlg.Close();
                }
                UiHelper.OpenUIForm<ShopDlg>();
                break;
            case LobbyPanel.CompanionDlg:
                if (gnbDlg.Visible == true)
                {
                    gnbDlg.Close();
                }
                UiHelper.OpenUIForm<CompanionDlg>();
                break;
            case LobbyPanel.LobbyDlg:
                if (gnbDlg.Visible == false)
                {
                    gnbDlg.Activate();
                }
                gnbDlg.SetNavigationQuestButtonVisible(true);
                UiHelper.OpenUIForm<LobbyDlg>();
                break;
            case LobbyPanel.TownDlg:
                if (gnbDlg.Visible == false)
                {
                    gnbDlg.Activate();
                }
                gnbDlg.SetNavigationQuestButtonVisible(false);
                UiHelper.OpenUIForm<TownDlg>();
                break;
            case LobbyPanel.BattleDlg:
                if (gnbDlg.Visible == false)
                {
                    gnbDlg.Activate();
                }
                gnbDlg.SetNavigationQuestButtonVisible(false);
                UiHelper.OpenUIForm<BattleDlg>();
                break;
            case LobbyPanel.CollectionDlg:
                if(gnbDlg.Visible == true)
                {
                    gnbDlg.Close();
                }
                UiHelper.OpenUIForm<CollectionDlg>();
                break;
            // The error message is built from the enum type name and the unmatched value, then
            // reported under the EnumSetting category.
            default:
                var message = string.Format("{0}의 {1} 설정이 되어 있지않습니다"
                                                    , panel.GetType().Name
                                                    , panel);

                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Open and ChangeDlg both go straight to OpenDlg, so they behave the same way.
    /// </summary>
    public static void Open(LobbyPanel panel) => OpenDlg(panel);
    public static void ChangeDlg(LobbyPanel panel) => OpenDlg(panel);
}
