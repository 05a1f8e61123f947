/*
 * Runs the in-battle HUD dialog. It binds the UiElement controls and sends their clicks to battle
 * managers reached through singletons. It builds spine views for the control buttons, skill
 * buttons, screen frames and a three-slot awaken gauge, and fills the victory, defeat, pause and
 * companion-detail panels. ResetPanels creates the spine views and icon objects, and OnHide
 * releases and destroys them, so the two must run in pairs. SetSkillIcons records the companion
 * that the hold tooltips, the awaken slots and the exp coroutine read. Pause, speed and OnHide all
 * write Time.timeScale, and the chosen speed is kept on BattlePhaseManager so unpausing can
 * restore it.
 */
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using ScrollGrid;

/// <summary>
/// The overrides split setup into stages. OnInitialize binds elements and the press listeners,
/// RegisterButtonEvents binds clicks, and SetupGridItems prepares the two spell grids. ResetPanels
/// sets every panel to its starting state and creates the spine views, and OnHide releases
/// everything ResetPanels created.
/// </summary>
public class BattlePlayDlg : UIForm
{
    /// <summary>
    /// Member names are also lookup keys. Several methods build a name string such as
    /// StoryVictory_Label_Reward2CompValue or CompanionInfo_Object_Skill and parse it back with
    /// UiHelper.ParseEnum. Renaming a member breaks those lookups unless the naming pattern is
    /// kept.
    /// </summary>
    public enum UiElement
    {
        // Battle Play
        BattlePlay_Panel_Exit,
        /// <summary>
        /// Close and Cancel go to the same handler, which only hides the panel and unpauses.
        /// Confirm leaves the battle.
        /// </summary>
        Exit_Button_Close,
        Exit_Button_Cancel,
        Exit_Button_Confirm,

        /// <summary>
        /// Each reward slot (Reward1, Reward2, RewardFirst, RewardRnd) has a plain object for item
        /// rewards and a Comp object for companion rewards. The reward setters turn on exactly one
        /// of the pair for each reward shown, and hide both when the slot has nothing.
        /// </summary>
        BattlePlay_Panel_StoryVictory,
        StoryVictory_Icon_RewardFirst,
        StoryVictory_Icon_RewardRnd,
        StoryVictory_Icon_Reward1,
        StoryVictory_Icon_Reward2,
        StoryVictory_Sprite_RewardFirstCompElementBack,
        StoryVictory_Sprite_RewardRndCompElementBack,
        StoryVictory_Sprite_Reward1CompElementBack,
        StoryVictory_Sprite_Reward2CompElementBack,
        StoryVictory_Thumbnail_RewardFirstComp,
        StoryVictory_Thumbnail_RewardRndComp,
        StoryVictory_Thumbnail_Reward1Comp,
        StoryVictory_Thumbnail_Reward2Comp,
        StoryVictory_Label_Reward1Value,
        StoryVictory_Label_Reward2Value,
        StoryVictory_Label_RewardFirstValue,
        StoryVictory_Label_RewardRndValue,
        StoryVictory_Label_Reward1CompValue,
        StoryVictory_Label_Reward2CompValue,
        StoryVictory_Label_RewardFirstCompValue,
        StoryVictory_Label_RewardRndCompValue,
        StoryVictory_Label_Reward1Name,
        StoryVictory_Label_Reward2Name,
        StoryVictory_Label_RewardRndName,
        StoryVictory_Label_RewardFirstName,
        StoryVictory_Label_Reward1CompName,
        StoryVictory_Label_Reward2CompName,
        StoryVictory_Label_RewardRndCompName,
        StoryVictory_Label_RewardFirstCompName,
        StoryVictory_Button_BackToMenu,
        StoryVictory_Button_Retry,
        StoryVictory_Button_NextStage,
        StoryVictory_Object_Reward1,
        StoryVictory_Object_Reward2,
        StoryVictory_Object_RewardRnd,
        StoryVictory_Object_RewardFirst,
        StoryVictory_Object_Reward1Comp,
        StoryVictory_Object_Reward2Comp,
        StoryVictory_Object_RewardRndComp,
        StoryVictory_Object_RewardFirstComp,

        /// <summary>
        /// The defeat panel offers only back and retry, and both set a user-data flag and return to
        /// the lobby, like the victory buttons.
        /// </summary>
        BattlePlay_Panel_StoryDefeat,
        StoryDefeat_Button_BackToMenu,
        StoryDefeat_Button_Retry,

        /// <summary>
        /// The SpinePosition members are anchors whose world positions place spine views. The two
        /// Floor members are the UIPanels those views are created under.
        /// </summary>
        BattlePlay_Panel_Common,
        Common_Label_Timer,
        Common_Label_AwakenPassiveName,
        Common_Label_AwakenPassiveDesc,
        Common_Label_UltimateSkillName,
        Common_Label_UltimateSkillDesc,
        Common_Label_UltimateSkillInfoCoolDownTurn,
        Common_Label_NormalSkillName,
        Common_Label_NormalSkillDesc,
        Common_Label_AwakenPassiveCoolDownTurn,
        Common_Label_CoolDownTurn1,
        Common_Label_CoolDownTurn2,
        Common_Label_CoolDownTurn3,
        Common_Label_AwakenExp,
        Common_Button_Auto,
        Common_Button_Speed,
        Common_Button_Pause,
        Common_Button_AwakenPassive1,
        Common_Button_AwakenPassive2,
        Common_Button_AwakenPassive3,
        Common_Button_UltimateSkill,
        Common_Button_NormalSkill,
        Common_Button_TurnSkip,
        Common_SpinePosition_BattleQuestStartInfo1,
        Common_SpinePosition_BattleQuestStartInfo2,
        Common_SpinePosition_BattleQuestStartInfo3,
        Common_SpinePosition_BattleQuestStartInfo4,
        Common_SpinePosition_BattleQuestStartInfo5,
        Common_SpinePosition_BattleQuest1,
        Common_SpinePosition_BattleQuest2,
        Common_SpinePosition_BattleQuest3,
        Common_SpinePosition_BattleQuest4,
        Common_SpinePosition_BattleQuest5,
        Common_UIPosition_AwakenExp,
        Common_Object_AwakenActiveInfo,
        Common_Object_AwakenPassiveInfo,
        Common_Object_AwakenPassiveInfo1,
        Common_Object_AwakenPassiveInfo2,
        Common_Object_AwakenPassiveInfo3,
        Common_Object_UltimateSkillInfo,
        Common_Object_NormalSkillInfo,
        Common_Object_TurnSkipInfo,
        Common_Object_CoolDownTurn,
        /// <summary>
        /// CreateSpine_Button puts the skill icon frame and status views on the second floor and
        /// every other spine view on the first, which keeps the two groups on separate panels.
        /// </summary>
        Common_Floor_SpineFloor1,
        Common_SpinePosition_Pause,
        Common_SpinePosition_Auto,
        Common_SpinePosition_Speed,
        Common_SpinePosition_BattleLog,
        Common_SpinePosition_TurnSkip,
        Common_SpinePosition_AwakenUI,
        Common_SpinePosition_Skill,
        Common_SpinePosition_TopFrame,
        Common_SpinePosition_BottomFrame,
        Common_Floor_SpineFloor2,
        // Battle Play Companion Info
        Battle_Panel_CompanionInfo,
        /// <summary>
        /// The four Sprite_*Select and Object_* pairs must match the STAT member names, because
        /// SelectStat builds these names from the STAT values to switch tabs.
        /// </summary>
        CompanionInfo_Sprite_StatSelect,
        CompanionInfo_Sprite_SkillSelect,
        CompanionInfo_Sprite_QuestSelect,
        CompanionInfo_Sprite_SpellSelect,
        CompanionInfo_Label_CompanionName,
        CompanionInfo_Button_Close,
        CompanionInfo_Button_Stat,
        CompanionInfo_Button_Skill,
        CompanionInfo_Button_Quest,
        CompanionInfo_Button_Spell,
        CompanionInfo_Object_Stat,
        CompanionInfo_FixedLabel_StatNameMaxHP,
        CompanionInfo_FixedLabel_StatNameAtk,
        CompanionInfo_FixedLabel_StatNameCritical,
        CompanionInfo_FixedLabel_StatNameCriticalDamage,
        CompanionInfo_FixedLabel_StatNameDefence,
        CompanionInfo_FixedLabel_StatNameDamageReduce,
        CompanionInfo_FixedLabel_StatNameInfect,
        CompanionInfo_FixedLabel_StatNameResist,
        CompanionInfo_Label_MaxHP,
        CompanionInfo_Label_Atk,
        CompanionInfo_Label_Critical,
        CompanionInfo_Label_CriticalDamage,
        CompanionInfo_Label_Defence,
        CompanionInfo_Label_DamageReduce,
        CompanionInfo_Label_Infect,
        CompanionInfo_Label_Resist,
        CompanionInfo_Label_Level,
        CompanionInfo_Label_Element,
        CompanionInfo_Label_Grade,
        CompanionInfo_Label_Class,
        CompanionInfo_Object_Skill,
        CompanionInfo_Sprite_NormalSkillIcon,
        CompanionInfo_Sprite_UltimateSkillIcon,
        CompanionInfo_Label_NormalSkillName,
        CompanionInfo_Label_NormalSkillDesc,
        CompanionInfo_Label_UltimateSkillName,
        CompanionInfo_Label_UltimateSkillDesc,
        CompanionInfo_Object_Quest,
        CompanionInfo_Label_AwakenPassiveSkillName,
        CompanionInfo_Label_AwakenPassiveSkillDesc,
        CompanionInfo_Object_Spell,
        /// <summary>
        /// These grids are filled by SetObject_Spell from the detail companion's turn-limited and
        /// permanent effect lists.
        /// </summary>
        CompanionInfo_Grid_SpellTurn,
        CompanionInfo_Grid_SpellEternalKeep
    }

    // Local
    private enum STAT { Stat, Skill, Quest, Spell }

    // Local Attribute
    private STAT _curStat;
    /// <summary>
    /// Fetched in OnInitialize and given their item templates in SetupGridItems. Both must happen
    /// before SetObject_Spell runs, because it dereferences them.
    /// </summary>
    private InfinityGrid _grid_SpellTurn;
    private InfinityGrid _grid_SpellEternalKeep;
    /// <summary>
    /// The companion shown in the detail panel. ShowCompanionInfo sets it, and the four tab buttons
    /// pass it back to SelectStat.
    /// </summary>
    private ActorData _selectCompanion;
    /// <summary>
    /// The companion whose skills drive the HUD. SetSkillIcons sets it, and the hold tooltips,
    /// UpdateAwakenPassiveSlots and StartShow_Exp read it. OnHide sets it to null, after which the
    /// tooltips and slot updates do nothing.
    /// </summary>
    private ActorData _lastSelectCompanion;
    /// <summary>
    /// Created in CreateSpine_Button only while null, and destroyed and nulled in OnHide.
    /// ShowSkillSpines, HideSkillSpines and SetSkillIcons dereference them, so those calls need
    /// ResetPanels to have run first.
    /// </summary>
    private ButtonSkillIconComponent _buttonSkillIcon_Normal;
    private ButtonSkillIconComponent _buttonSkillIcon_Ultimate;
    /// <summary>
    /// Each handle holds the running coroutine so a restart or OnHide can stop it.
    /// ShowAwakenExpGauge and HideAwakenExpGauge share the second handle, so starting one cancels
    /// the other.
    /// </summary>
    private IEnumerator _coroutine_CheckingTimer;
    private IEnumerator _coroutine_StartShow_Exp;
    /// <summary>
    /// Each view object is allocated once per dialog instance and reused across shows. Create loads
    /// it in CreateSpine_Button or CreateSpine_Frame, and Release frees it in DestroySpine or
    /// DestroySpine_Frame.
    /// </summary>
    private SpineCharacterView _spine_Pause = new SpineCharacterView();
    private SpineCharacterView _spine_Auto = new SpineCharacterView();
    private SpineCharacterView _spine_Speed = new SpineCharacterView();
    private SpineCharacterView _spine_TurnSkip = new SpineCharacterView();
    private SpineCharacterView _spine_SkillFrame = new SpineCharacterView();
    private SpineCharacterView _spine_NormalSkillIconBG = new SpineCharacterView();
    private SpineCharacterView _spine_NormalSkillIconFrame = new SpineCharacterView();
    private SpineCharacterView _spine_NormalSkillStatus = new SpineCharacterView();
    private SpineCharacterView _spine_UltimateSkillIconBG = new SpineCharacterView();
    private SpineCharacterView _spine_UltimateSkillIconFrame = new SpineCharacterView();
    private SpineCharacterView _spine_UltimateSkillStatus = new SpineCharacterView();
    private SpineCharacterView _spine_TopFrame = new SpineCharacterView();
    private SpineCharacterView _spine_BottomFrame = new SpineCharacterView();
    private SpineCharacterView _spine_AwakenFrame = new SpineCharacterView();
    /// <summary>
    /// The gauge-bar, skill-frame and awaken-icon lists run in parallel: index i is the same awaken
    /// slot in all three. CreateSpine_Button adds three entries to each, and DestroySpine and
    /// OnHide empty them.
    /// </summary>
    private List<SpineCharacterView> _spineList_AwakenGaugeBar = new List<SpineCharacterView>();
    private List<SpineCharacterView> _spineList_AwakenSkillFrame = new List<SpineCharacterView>();
    /// <summary>
    /// Typed as object lists to feed the grids. SetObject_Spell fills them with SpellTurnData and
    /// SpellEternalKeepData wrappers.
    /// </summary>
    private List<object> _spellTurnList = new List<object>();
    private List<object> _spellEternalKeepList = new List<object>();
    private List<AwakenUISkillIconComponent> _iconList_Awaken = new List<AwakenUISkillIconComponent>();
    /// <summary>
    /// The stopwatch counts real time, so a pause or speed change through Time.timeScale does not
    /// slow it. Only StopTimer freezes it. It is fully qualified because UnityEngine is also
    /// imported.
    /// </summary>
    private System.Diagnostics.Stopwatch _timer = new Stopwatch();

    // Function
    // Override
    public override void OnInitialize()
    {
        // The base runs first, and BindUiElements must precede every GetComponent and GetObject
        // call that uses a UiElement.
        base.OnInitialize();

        // Component
        BindUiElements<UiElement>();
        _grid_SpellTurn = GetComponent<InfinityGrid>(UiElement.CompanionInfo_Grid_SpellTurn);
        _grid_SpellEternalKeep = GetComponent<InfinityGrid>(UiElement.CompanionInfo_Grid_SpellEternalKeep);

        // UIEventListener
        UIEventListener.Get(GetObject(UiElement.Common_Button_AwakenPassive1)).onPress += OnClick_SpringButton_AwakenPassive1;
        UIEventListener.Get(GetObject(UiElement.Common_Button_AwakenPassive2)).onPress += OnClick_SpringButton_AwakenPassive2;
        UIEventListener.Get(GetObject(UiElement.Common_Button_AwakenPassive3)).onPress += OnClick_SpringButton_AwakenPassive3;
        UIEventListener.Get(GetObject(UiElement.Common_Button_UltimateSkill)).onPress += OnClick_SpringButton_UltimateSkill;
        UIEventListener.Get(GetObject(UiElement.Common_Button_NormalSkill)).onPress += OnClick_SpringButton_NormalSkill;
        UIEventListener.Get(GetObject(UiElement.Common_Button_TurnSkip)).onPress += OnClick_SpringButton_TurnSkip;
    }
    public override void RegisterButtonEvents()
    {
        base.RegisterButtonEvents();

        // Close and Cancel share one handler. Either way the exit panel closes and
        // SetExitPanelActive(false) restores speed and sound.
        BindToggle<UIButton>(UiElement.Exit_Button_Close, OnToggle_Button_Exit);
        BindToggle<UIButton>(UiElement.Exit_Button_Cancel, OnToggle_Button_Exit);
        BindToggle<UIButton>(UiElement.Exit_Button_Confirm, OnToggle_Button_Exit_Confirm);

        // Victory back and retry differ from the defeat ones only in their handler methods, which
        // set the same flags.
        BindToggle<UIButton>(UiElement.StoryVictory_Button_BackToMenu, OnToggle_Button_GoBack);
        BindToggle<UIButton>(UiElement.StoryVictory_Button_Retry, OnToggle_Button_Retry);
        BindToggle<UIButton>(UiElement.StoryVictory_Button_NextStage, OnToggle_Button_NextStage);

        BindToggle<UIButton>(UiElement.StoryDefeat_Button_BackToMenu, OnToggle_Button_GoBack_Defeat);
        BindToggle<UIButton>(UiElement.StoryDefeat_Button_Retry, OnToggle_Button_Retry_Defeat);

        BindToggle<UIButton>(UiElement.Common_Button_Auto, OnToggle_Button_Auto);
        BindToggle<UIButton>(UiElement.Common_Button_Speed, OnToggle_Button_Speed);
        BindToggle<UIButton>(UiElement.Common_Button_Pause, OnToggle_Button_Pause);
        BindToggle<UIButton>(UiElement.Common_Button_UltimateSkill, OnToggle_Button_UltimateSkill);
        BindToggle<UIButton>(UiElement.Common_Button_NormalSkill, OnToggle_Button_NormalSkill);
        BindToggle<UIButton>(UiElement.Common_Button_TurnSkip, OnToggle_Button_TurnSkip);

        BindToggle<UIButton>(UiElement.CompanionInfo_Button_Close, OnToggle_Button_CompanionInfoExit);
        BindToggle<UIButton>(UiElement.CompanionInfo_Button_Stat, OnToggle_Button_CompanionStat);
        BindToggle<UIButton>(UiElement.CompanionInfo_Button_Skill, OnToggle_Button_CompanionSkill);
        BindToggle<UIButton>(UiElement.CompanionInfo_Button_Quest, OnToggle_Button_CompanionQuest);
        BindToggle<UIButton>(UiElement.CompanionInfo_Button_Spell, OnToggle_Button_CompanionSpell);
    }
    public override void Update()
    {
        if (!Visible)
        {
            return;
        }
    }
    public override void SetupGridItems()
    {
        base.SetupGridItems();

        // Each template gets its grid-item component and is then hidden so the template itself is
        // not drawn. Each grid is given an emptied list, and SetObject_Spell fills the lists
        // later.
        _grid_SpellTurn.LayoutSettings.item.AddComponent<BattlePlayCompanionInfo_SpellTurnGridItem>();
        _grid_SpellTurn.LayoutSettings.item.SetActive(false);
        _spellTurnList.Clear();
        _grid_SpellTurn.SetData(_spellTurnList, _grid_SpellTurn.LayoutSettings.item);
        _grid_SpellEternalKeep.LayoutSettings.item.AddComponent<BattlePlayCompanionInfo_SpellEternalKeepGridItem>();
        _grid_SpellEternalKeep.LayoutSettings.item.SetActive(false);
        _spellEternalKeepList.Clear();
        _grid_SpellEternalKeep.SetData(_spellEternalKeepList, _grid_SpellEternalKeep.LayoutSettings.item);
    }
    public override void ResetPanels()
    {
        base.ResetPanels();

        // Toggle 설정
        SetExitPanelActive(false);
        SetStoryVictoryPanelActive(false);
        SetStoryDefeatPanelActive(false);
        SetCommonPanelActive(true);
        SetActive_Panel_CompanionInfo(false);
        SetUltimateSkillEnabled(false);
        SetAwakenActiveState(false);
        SetAwakenPassiveState(false);
        SetActive_Object_AwakenActiveInfo(false);
        SetActive_Object_AwakenPassiveInfo(false);
        SetActive_Object_UltimateSkillInfo(false);
        SetActive_Object_NormalSkillInfo(false);
        SetActive_Object_TurnSkipInfo(false);
        // Syncs the auto button spine views with the auto-play flag already stored on
        // BattlePhaseManager. The call also writes that flag back.
        SetAutoPlay(PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay);
        SetUltimateCoolDown(0);
        ObsoleteSetCoolDown(0, false);
        SetActive(UiElement.Common_UIPosition_AwakenExp, false);
        // Creates every button, skill and awaken spine view and the icon objects. OnHide's
        // DestroySpine and icon cleanup must run before the next ResetPanels, or the three-slot
        // lists receive a second set of entries.
        CreateSpine_Button();
        CreateSpine_Frame();
        SetActive(UiElement.Common_Label_Timer, false);
    }
    public override void OnHide()
    {
        base.OnHide();

        // The exit panel sets timeScale to 0 and the speed button sets up to 1.5, so hiding the
        // dialog puts scaled time back to normal.
        Time.timeScale = 1f;
        // Clearing both companions makes the hold tooltips and UpdateAwakenPassiveSlots return
        // early until SetSkillIcons runs again.
        _selectCompanion = null;
        _lastSelectCompanion = null;
        DestroySpine();
        DestroySpine_Frame();

        // Drops the companion thumbnails that SetRewardCompanionItemIcon loaded into the reward
        // slots.
        UI2DSprite sprite = GetComponent<UI2DSprite>(UiElement.StoryVictory_Thumbnail_RewardFirstComp);
        if (sprite.sprite2D != null)
        {
            sprite.sprite2D = null;
        }

        // i = 0 and 1 build StoryVictory_Thumbnail_Reward1Comp and
        // StoryVictory_Thumbnail_Reward2Comp, the two regular reward slots.
        for (int i = 0; i < 2; ++i)
        {
            UiElement iD = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Thumbnail_Reward{1}Comp", "StoryVictory", i + 1));
            sprite = GetComponent<UI2DSprite>(iD);
            if (sprite.sprite2D != null)
            {
                sprite.sprite2D = null;
            }
        }

        // Both coroutines are stopped so they cannot keep writing labels or spine views after the
        // views are released below.
        if (_coroutine_CheckingTimer != null)
        {
            StopCoroutine(_coroutine_CheckingTimer);
            _coroutine_CheckingTimer = null;
        }

        if (_coroutine_StartShow_Exp != null)
        {
            StopCoroutine(_coroutine_StartShow_Exp);
            _coroutine_StartShow_Exp = null;
        }
        // Destroys the awaken icon objects and empties the list, so the next CreateSpine_Button
        // starts from zero and adds exactly three.
        if (_iconList_Awaken.Count != 0)
        {
            for (int j = 0; j < _iconList_Awaken.Count; j++)
            {
                if (_iconList_Awaken[j] != null && _iconList_Awaken[j].gameObject != null)
                {
                    Destroy(_iconList_Awaken[j].gameObject);
                    _iconList_Awaken[j] = null;
                }
            }
            _iconList_Awaken.Clear();
        }
        // Nulling after Destroy lets CreateSpine_Button's null check create fresh icons on the
        // next ResetPanels.
        if (_buttonSkillIcon_Normal != null && _buttonSkillIcon_Normal.gameObject != null)
        {
            Destroy(_buttonSkillIcon_Normal.gameObject);
            _buttonSkillIcon_Normal = null;
        }
        if (_buttonSkillIcon_Ultimate != null && _buttonSkillIcon_Ultimate.gameObject != null)
        {
            Destroy(_buttonSkillIcon_Ultimate.gameObject);
            _buttonSkillIcon_Ultimate = null;
        }
    }

    // Button
    #region OnClick
    // 종료 화면
    private void OnToggle_Button_Exit()
    {
        OnClick_Button_Exit();
    }
    /// <summary>
    /// SetExitPanelActive(false) also unpauses the battle manager, restores the saved speed and
    /// resumes sound.
    /// </summary>
    private void OnClick_Button_Exit()
    {
        SetExitPanelActive(false);
    }
    private void OnToggle_Button_Exit_Confirm()
    {
        // In test mode the confirm press does nothing, so the exit panel stays open and the battle
        // stays paused.
        if (!PELRINEXMonoSingleton<BattlePlayManager>.Instance.isTestMode)
        {
            // Leaving from the pause menu uses the same flag as the result screens' back buttons.
            // The flag is set before the lobby return starts.
            Singleton<UserData2>.Instance.isNoneClearBattleGateCoroutine = true;
            PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
        }
    }

    // 승리 화면
    private void OnToggle_Button_GoBack()
    {
        // Back and retry both leave through StartReturnToLobby. Only the flag set just before
        // differs: isNoneClearBattleGateCoroutine for back and isRetryBattle for retry.
        Singleton<UserData2>.Instance.isNoneClearBattleGateCoroutine = true;
        PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
    }
    private void OnToggle_Button_Retry()
    {
        Singleton<UserData2>.Instance.isRetryBattle = true;
        PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
    }
    /// <summary>
    /// Finds the stage after the one just played in the same content category. If the user data
    /// says it can be opened, that stage is stored as the next battle gate and the lobby return
    /// starts. SetRewardPanels repeats the same lookup to enable this button, so the two must stay
    /// in step.
    /// </summary>
    private void OnToggle_Button_NextStage()
    {
        ContentCategory stageType = PELRINEXMonoSingleton<BattleRewardManager>.Instance.selectModeCommonType;
        int stageData = PELRINEXMonoSingleton<BattleRewardManager>.Instance.selectIndex;
        bool findNextStage = false;
        switch (stageType)
        {
            case ContentCategory.Story:
                {
                    StoryStageData strItem = Singleton<StageRepository>.Instance.Get(stageData);
                    // Story stages are numbered in order. With No 5 of 10 stages it checks stage
                    // 6. With No 10 of 10 there is no next stage and the button press does
                    // nothing.
                    if (strItem.No < Singleton<StageRepository>.Instance.GetAll().Count)
                    {
                        findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, strItem.No + 1);
                        if (findNextStage)
                        {
                            Singleton<UserData2>.Instance.isNextBattleGateSet = true;
                            Singleton<UserData2>.Instance.SetBattleGateInfoStage(stageType, strItem.No + 1);
                        }
                    }
                }
                break;
            case ContentCategory.Element:
                {
                    ElementStageData elItem = Singleton<ElementTable2>.Instance.GetRow(stageData);
                    // The next element stage is the row in the same Element group whose Index is
                    // one higher, for example Index 3 leads to Index 4. The loop stops at the
                    // first match whether or not it can be opened.
                    List<ElementStageData> itemList = Singleton<ElementTable2>.Instance.GetRowsByGroup(elItem.Element);
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        if (elItem.Index + 1 == itemList[i].Index)
                        {
                            findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, itemList[i].Id);
                            if (findNextStage)
                            {
                                Singleton<UserData2>.Instance.isNextBattleGateSet = true;
                                Singleton<UserData2>.Instance.SetBattleGateInfoStage(stageType, itemList[i].Id);
                            }
                            break;
                        }
                    }
                }
                break;
            case ContentCategory.AncientGod:
                {
                    AncientGodStageData angItem = Singleton<AncientGodStageTable>.Instance.Get(stageData);
                    // Ancient-god stages follow Sort order within the same Kind. Sort 2 leads to
                    // the row with Sort 3, and its Id is the gate id.
                    List<AncientGodStageData> angList = Singleton<AncientGodStageTable>.Instance.GetByKind(angItem.Kind);
                    for (int i = 0; i < angList.Count; i++)
                    {
                        if (angItem.Sort + 1 == angList[i].Sort)
                        {
                            findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, angList[i].Id);
                            if (findNextStage)
                            {
                                Singleton<UserData2>.Instance.isNextBattleGateSet = true;
                                Singleton<UserData2>.Instance.SetBattleGateInfoStage(stageType, angList[i].Id);
                            }
                            break;
                        }
                    }
                }
                break;
            case ContentCategory.SubStory:
                {
                    SaveRecord subItem = Singleton<SubStoryTable>.Instance.Get(stageData);
                    // Sub-story rows in the same Format group follow Revision order. The matching
                    // row's Version is the id passed to the gate checks.
                    List<SaveRecord> subList = Singleton<SubStoryTable>.Instance.FindByGroup(subItem.Format);
                    for (int i = 0; i < subList.Count; i++)
                    {
                        if (subItem.Format == subList[i].Format
                            && subItem.Revision + 1 == subList[i].Revision)
                        {
                            findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, subList[i].Version);
                            if (findNextStage)
                            {
                                Singleton<UserData2>.Instance.isNextBattleGateSet = true;
                                Singleton<UserData2>.Instance.SetBattleGateInfoStage(stageType, subList[i].Version);
                            }
                            break;
                        }
                    }
                }
                break;
            default:
                // An unhandled category reports an enum-setting error naming the enum type and
                // value, and findNextStage stays false.
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", stageType.GetType().Name, stageType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
        // The lobby return starts only when a next stage was found and can be opened. Otherwise
        // the press leaves the result screen as it is.
        if (findNextStage)
        {
            PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
        }
    }

    // 패배 화면
    private void OnToggle_Button_GoBack_Defeat()
    {
        Singleton<UserData2>.Instance.isNoneClearBattleGateCoroutine = true;
        PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
    }
    private void OnToggle_Button_Retry_Defeat()
    {
        Singleton<UserData2>.Instance.isRetryBattle = true;
        PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.StartReturnToLobby();
    }

    // 게임 버튼
    private void OnToggle_Button_Auto()
    {
        // Flips the manager's flag through SetAutoPlay so the auto and pause button views follow.
        SetAutoPlay(!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay);
    }
    private void OnToggle_Button_Speed()
    {
        // The speed cycles through the Multiplier values in declaration order, using the current
        // value's integer as its position. With three values at 0, 1 and 2, the value at 2 goes to
        // (2 + 1) % 3 = 0. This only steps correctly while the values are consecutive from zero.
        Array myarr = Enum.GetValues(typeof(Multiplier));
        int index = ((int)PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battlePlaySpeedType + 1) % myarr.Length;
        SetBattleSpeed((Multiplier)myarr.GetValue(index));
    }
    private void OnToggle_Button_Pause()
    {
        // Pause only opens the exit panel, and SetExitPanelActive does the actual pausing.
        SetExitPanelActive(true);
    }
    private void OnToggle_Button_UltimateSkill()
    {
        // Skills fire from the buttons only in manual play and while input is in the Tap state. In
        // auto play the click is ignored.
        if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap)
        {
            PELRINEXMonoSingleton<BattlePhaseManager>.Instance.StartCompanionUltimate();
        }
    }
    private void OnToggle_Button_NormalSkill()
    {
        if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap)
        {
            PELRINEXMonoSingleton<BattlePhaseManager>.Instance.ResolveCompanionSkill();
        }
    }
    private void OnToggle_Button_TurnSkip()
    {
        // The turn skip is one-way here: once the manager's flag is set, further presses do
        // nothing, and this dialog never clears the flag.
        if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useTurnSkip)
        {
            PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SetTurnSkip(true);
            _spine_TurnSkip.PlayAnimation(EffectNames.TurnSkipState, false);
        }
    }
    private void OnToggle_Button_CompanionInfoExit()
    {
        // Closing the detail panel returns input to Tap, which the skill buttons and hold tooltips
        // require before they respond.
        SetActive_Panel_CompanionInfo(false);
        PELRINEXMonoSingleton<BattleInputManager>.Instance.SetInputState(BattleInputManager.InputState.Tap);
    }
    private void OnToggle_Button_CompanionStat()
    {
        // Each tab re-renders for the companion chosen in ShowCompanionInfo. SelectStat ignores a
        // click on the tab already showing.
        SelectStat(STAT.Stat, _selectCompanion);
    }
    private void OnToggle_Button_CompanionSkill()
    {
        SelectStat(STAT.Skill, _selectCompanion);
    }
    private void OnToggle_Button_CompanionQuest()
    {
        SelectStat(STAT.Quest, _selectCompanion);
    }
    private void OnToggle_Button_CompanionSpell()
    {
        SelectStat(STAT.Spell, _selectCompanion);
    }
    #endregion OnClick

    #region SpringButton
    /// <summary>
    /// When isOver is true and play is manual, input is Tap and a HUD companion is set, the first
    /// awaken passive's info popup opens. When isOver is false the popup hides with no conditions,
    /// so it cannot stay open if auto play turns on while the button is held.
    /// </summary>
    private void OnClick_SpringButton_AwakenPassive1(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                SetActive_Object_AwakenPassiveInfo(true);
                // Index 1 selects the first awaken passive in the companion's skill list order.
                // The buttons for 2 and 3 pass 2 and 3.
                SetObject_AwakenPassiveInfo(_lastSelectCompanion, 1);
            }
        }
        else
        {
            SetActive_Object_AwakenPassiveInfo(false);
        }
    }
    private void OnClick_SpringButton_AwakenPassive2(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                SetActive_Object_AwakenPassiveInfo(true);
                SetObject_AwakenPassiveInfo(_lastSelectCompanion, 2);
            }
        }
        else
        {
            SetActive_Object_AwakenPassiveInfo(false);
        }
    }
    private void OnClick_SpringButton_AwakenPassive3(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                SetActive_Object_AwakenPassiveInfo(true);
                SetObject_AwakenPassiveInfo(_lastSelectCompanion, 3);
            }
        }
        else
        {
            SetActive_Object_AwakenPassiveInfo(false);
        }
    }
    private void OnClick_SpringButton_UltimateSkill(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                SetActive_Object_UltimateSkillInfo(true);
                // Fills the ultimate popup labels from the HUD companion each time it opens, so it
                // always reflects the current companion.
                SetLabel_UltimateSkill(_lastSelectCompanion);
            }
        }
        else
        {
            SetActive_Object_UltimateSkillInfo(false);
        }
    }
    private void OnClick_SpringButton_NormalSkill(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                SetActive_Object_NormalSkillInfo(true);
                SetLabel_NormalSkill(_lastSelectCompanion);
            }
        }
        else
        {
            SetActive_Object_NormalSkillInfo(false);
        }
    }
    private void OnClick_SpringButton_TurnSkip(GameObject go, bool isOver)
    {
        if (isOver)
        {
            if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState == BattleInputManager.InputState.Tap && _lastSelectCompanion != null)
            {
                // The turn-skip popup has no data to fill; it only needs the same manual-play, Tap
                // and companion conditions as the others.
                SetActive_Object_TurnSkipInfo(true);
            }
        }
        else
        {
            SetActive_Object_TurnSkipInfo(false);
        }
    }
    #endregion SpringButton

    // Panel
    #region Active
    public void SetExitPanelActive(bool isActive)
    {
        // The panel, the battle manager's pause flag, timeScale and sound change together in one
        // place so they cannot drift apart.
        SetActive(UiElement.BattlePlay_Panel_Exit, isActive);
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.SetPause(isActive);
        if (isActive)
        {
            // A timeScale of 0 stops scaled time, including WaitForSeconds in this class's
            // coroutines, while the real-time stopwatch keeps running.
            Time.timeScale = 0f;
            PELRINEXMonoSingleton<SoundManager>.Instance.Pause();
        }
        else
        {
            // Unpausing goes through SetBattleSpeed with the stored multiplier rather than setting
            // 1. This brings back 1.25 or 1.5 if chosen, and replays the speed button's change
            // animation.
            SetBattleSpeed(PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battlePlaySpeedType);
            PELRINEXMonoSingleton<SoundManager>.Instance.Resume();
        }
    }
    public void SetStoryVictoryPanelActive(bool isActive)
    {
        SetActive(UiElement.BattlePlay_Panel_StoryVictory, isActive);
    }
    public void SetStoryDefeatPanelActive(bool isActive)
    {
        SetActive(UiElement.BattlePlay_Panel_StoryDefeat, isActive);
    }
    public void SetCommonPanelActive(bool isActive)
    {
        SetActive(UiElement.BattlePlay_Panel_Common, isActive);
    }
    public void SetUltimateSkillEnabled(bool isActive)
    {
        // Uses the button's isEnabled, so the ultimate button greys out and stops taking clicks;
        // its spine views are handled elsewhere.
        GetComponent<UIButton>(UiElement.Common_Button_UltimateSkill).isEnabled = isActive;
    }
    /// <summary>
    /// These two methods mirror each other. Active lights the normal skill views and dims the
    /// ultimate ones, and Passive does the reverse. Passing false does nothing at all, so neither
    /// can restore a previous state.
    /// </summary>
    public void SetAwakenActiveState(bool isActive)
    {
        if (!isActive)
        {
            return;
        }
        _spine_NormalSkillIconBG.PlayAnimation(EffectNames.Idle, true);
        _spine_NormalSkillIconFrame.PlayAnimation(EffectNames.Idle, true);
        _spine_NormalSkillStatus.PlayAnimation(EffectNames.Idle, true);
        _spine_UltimateSkillIconBG.PlayAnimation(EffectNames.Disable, false);
        _spine_UltimateSkillIconFrame.PlayAnimation(EffectNames.Disable, false);
        _spine_UltimateSkillStatus.PlayAnimation(EffectNames.Disable, false);
        // Disable plays once, and the queued DisableIdle loop starts when it finishes, leaving the
        // views in a steady dimmed state.
        _spine_UltimateSkillIconBG.QueueAnimation(EffectNames.DisableIdle, true);
        _spine_UltimateSkillIconFrame.QueueAnimation(EffectNames.DisableIdle, true);
        _spine_UltimateSkillStatus.QueueAnimation(EffectNames.DisableIdle, true);
    }
    public void SetAwakenPassiveState(bool isActive)
    {
        if (!isActive)
        {
            return;
        }
        _spine_NormalSkillIconBG.PlayAnimation(EffectNames.Disable, false);
        _spine_NormalSkillIconFrame.PlayAnimation(EffectNames.Disable, false);
        _spine_NormalSkillStatus.PlayAnimation(EffectNames.Disable, false);
        _spine_NormalSkillIconBG.QueueAnimation(EffectNames.DisableIdle, true);
        _spine_NormalSkillIconFrame.QueueAnimation(EffectNames.DisableIdle, true);
        _spine_NormalSkillStatus.QueueAnimation(EffectNames.DisableIdle, true);
        _spine_UltimateSkillIconBG.PlayAnimation(EffectNames.Idle, true);
        _spine_UltimateSkillIconFrame.PlayAnimation(EffectNames.Idle, true);
        _spine_UltimateSkillStatus.PlayAnimation(EffectNames.Idle, true);
    }
    private void SetActive_Object_AwakenActiveInfo(bool isActive)
    {
        SetActive(UiElement.Common_Object_AwakenActiveInfo, isActive);
    }
    private void SetActive_Object_AwakenPassiveInfo(bool isActive)
    {
        SetActive(UiElement.Common_Object_AwakenPassiveInfo, isActive);
    }
    private void SetActive_Object_UltimateSkillInfo(bool isActive)
    {
        SetActive(UiElement.Common_Object_UltimateSkillInfo, isActive);
    }
    private void SetActive_Object_NormalSkillInfo(bool isActive)
    {
        SetActive(UiElement.Common_Object_NormalSkillInfo, isActive);
    }
    private void SetActive_Object_TurnSkipInfo(bool isActive)
    {
        SetActive(UiElement.Common_Object_TurnSkipInfo, isActive);
    }
    /// <summary>
    /// Only one of the three info objects is shown, matching index 1 to 3. The companion needs at
    /// least index awaken passive entries, or the list access throws.
    /// </summary>
    private void SetObject_AwakenPassiveInfo(ActorData companion, int index)
    {
        SetActive(UiElement.Common_Object_AwakenPassiveInfo1, index == 1);
        SetActive(UiElement.Common_Object_AwakenPassiveInfo2, index == 2);
        SetActive(UiElement.Common_Object_AwakenPassiveInfo3, index == 3);

        // The entry's Level field is the row key into SkillTable3. The name and description rows
        // come from that skill row's NameKey and DescKey.
        List<UpgradeStateData> skillDataList = companion.skillDataList.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
        SkillData item = Singleton<SkillTable3>.Instance.GetRow(skillDataList[index - 1].Level);
        AwakenNameData item_SkillName = Singleton<SkillNameTable>.Instance.GetRow(item.NameKey);
        SkillDescriptionRecord item_SkillDesc = Singleton<SkillDescriptionTable>.Instance.GetRow(item.DescKey);
        SetLabel(UiElement.Common_Label_AwakenPassiveName, item_SkillName.Text);
        SetLabel(UiElement.Common_Label_AwakenPassiveDesc, item_SkillDesc.Text);
        // The cooldown object and label show only for skills with a positive CoolDown. A skill
        // with CoolDown 3 shows "3"; one with 0 hides the object.
        SetActive(UiElement.Common_Object_CoolDownTurn, item.CoolDown > 0);
        if (item.CoolDown > 0)
        {
            SetLabel(UiElement.Common_Label_AwakenPassiveCoolDownTurn, string.Format("{0}", item.CoolDown));
        }
    }

    private void SetLabel_UltimateSkill(ActorData companion)
    {
        // List.Find returns null when the companion has no ultimate entry, and reading Level then
        // throws. The companion must carry exactly the entries these lookups expect.
        UpgradeStateData skillState = companion.skillDataList.Find(x => x.Definition == SkillFilter.UltimateSkill);
        SkillData skillItem = Singleton<SkillTable3>.Instance.GetRow(skillState.Level);
        AwakenNameData item = Singleton<SkillNameTable>.Instance.GetRow(skillItem.NameKey);
        SkillDescriptionRecord item_Desc = Singleton<SkillDescriptionTable>.Instance.GetRow(skillItem.NameKey);
        SetLabel(UiElement.Common_Label_UltimateSkillName, item.Text);
        SetLabel(UiElement.Common_Label_UltimateSkillDesc, item_Desc.Text);
        SetLabel(UiElement.Common_Label_UltimateSkillInfoCoolDownTurn, string.Format("{0}", skillItem.CoolDown));
    }
    private void SetLabel_NormalSkill(ActorData companion)
    {
        UpgradeStateData skillState = companion.skillDataList.Find(x => x.Definition == SkillFilter.NormalSkill);
        SkillData skillItem = Singleton<SkillTable3>.Instance.GetRow(skillState.Level);
        AwakenNameData item = Singleton<SkillNameTable>.Instance.GetRow(skillItem.NameKey);
        SkillDescriptionRecord item_Desc = Singleton<SkillDescriptionTable>.Instance.GetRow(skillItem.NameKey);
        SetLabel(UiElement.Common_Label_NormalSkillName, item.Text);
        SetLabel(UiElement.Common_Label_NormalSkillDesc, item_Desc.Text);
    }
    public void SetAutoPlay(bool isAuto)
    {
        // The manager flag is set first so code that reads useAutoPlay later sees the new value.
        // Both views then play SelectState once and settle into a looping On or Off.
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SetAutoPlay(isAuto);
        if (isAuto)
        {
            _spine_Pause.PlayAnimation(EffectNames.SelectState, false);
            _spine_Pause.QueueAnimation(EffectNames.On, true);
            _spine_Auto.PlayAnimation(EffectNames.SelectState, false);
            _spine_Auto.QueueAnimation(EffectNames.On, true);
        }
        else
        {
            _spine_Pause.PlayAnimation(EffectNames.SelectState, false);
            _spine_Pause.QueueAnimation(EffectNames.Off, true);
            _spine_Auto.PlayAnimation(EffectNames.SelectState, false);
            _spine_Auto.QueueAnimation(EffectNames.Off, true);
        }
    }
    /// <summary>
    /// Turns above 9 show as 9, so 12 uses the skin for 9, and 3 uses the skin for 3. Zero or
    /// negative turns use the default skin.
    /// </summary>
    public void SetUltimateCoolDown(int coolDownTurn)
    {
        if (coolDownTurn > 0)
        {
            _spine_UltimateSkillStatus.ApplySkin(string.Format(EffectNames.CoolDownTurnFormat, coolDownTurn < 9 ? coolDownTurn : 9));
        }
        else
        {
            _spine_UltimateSkillStatus.ApplySkin(EffectNames.DefaultSkin);
        }
    }
    /// <summary>
    /// Stores the companion for later HUD calls, then sets both button icons from the SkillTable3
    /// rows of its normal and ultimate entries. The icon components must already exist from
    /// CreateSpine_Button.
    /// </summary>
    public void SetSkillIcons(ActorData companion)
    {
        _lastSelectCompanion = companion;
        SkillData skillItem = null;
        UpgradeStateData skillState = companion.skillDataList.Find(x => x.Definition == SkillFilter.NormalSkill);
        skillItem = Singleton<SkillTable3>.Instance.GetRow(skillState.Level);
        _buttonSkillIcon_Normal.SetIcon(skillItem.IconName);
        skillState = companion.skillDataList.Find(x => x.Definition == SkillFilter.UltimateSkill);
        skillItem = Singleton<SkillTable3>.Instance.GetRow(skillState.Level);
        _buttonSkillIcon_Ultimate.SetIcon(skillItem.IconName);
    }
    public void SetActive_Panel_CompanionInfo(bool isActive)
    {
        SetActive(UiElement.Battle_Panel_CompanionInfo, isActive);
    }
    /// <summary>
    /// The panel title comes from the companion table row's Category key looked up in ClassTable.
    /// The panel opens on the Stat tab.
    /// </summary>
    public void ShowCompanionInfo(ActorData companion)
    {
        _selectCompanion = companion;

        SetActive_Panel_CompanionInfo(true);

        CompanionData2 item = Singleton<CompanionTable>.Instance.Get(companion.baseData.index);
        ClassRecord item_Name = Singleton<ClassTable>.Instance.GetRow(item.Category);
        SetLabel(UiElement.CompanionInfo_Label_CompanionName, item_Name.Text);

        // Setting a tab other than Stat first gets past SelectStat's guard. Without it, a second
        // opening while _curStat is still Stat would show the previous companion's values.
        _curStat = STAT.Spell;

        SelectStat(STAT.Stat, companion);
    }
    /// <summary>
    /// Returns at once when the tab is already shown. Otherwise it stores the tab, shows only that
    /// tab's highlight and content, sets the Skill button's visibility, and fills the content.
    /// </summary>
    private void SelectStat(STAT stat, ActorData companion)
    {
        if (_curStat == stat)
        {
            return;
        }

        _curStat = stat;

        UiElement statSelect = UiElement.CompanionInfo_Sprite_StatSelect;
        UiElement objectStat = UiElement.CompanionInfo_Object_Stat;
        // For each STAT member, both element names are built from the member name, so Skill gives
        // CompanionInfo_Sprite_SkillSelect and CompanionInfo_Object_Skill. Only the chosen tab's
        // pair stays active.
        foreach (STAT item in Enum.GetValues(typeof(STAT)))
        {
            statSelect = UiHelper.ParseEnum<UiElement>(string.Format("CompanionInfo_Sprite_{0}Select", item));
            objectStat = UiHelper.ParseEnum<UiElement>(string.Format("CompanionInfo_Object_{0}", item));
            SetActive(statSelect, item == stat);
            SetActive(objectStat, item == stat);
        }
        // The Skill tab button shows only for companions whose baseData type is
        // NoticeCategory.Common. This check runs on every tab switch.
        SetActive(UiElement.CompanionInfo_Button_Skill, companion.baseData.type == NoticeCategory.Common);

        switch (stat)
        {
            case STAT.Stat:
                SetObject_Stat(companion);
                break;
            case STAT.Skill:
                SetObject_Skill(companion);
                break;
            case STAT.Quest:
                SetObject_Quest(companion);
                break;
            case STAT.Spell:
                SetObject_Spell(companion);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", stat.GetType().Name, stat);
                // Both System.Diagnostics and UnityEngine are imported, and each has a Debug type,
                // so the name is qualified.
                UnityEngine.Debug.LogWarning(message);
                break;
        }
    }
    /// <summary>
    /// Each stat label pair is a fixed name text from Companion.GetStatText and a value from
    /// GetStat. Every value uses the same duration kind and flags, so all eight rows are computed
    /// the same way.
    /// </summary>
    private void SetObject_Stat(ActorData companion)
    {
        SetLabel(UiElement.CompanionInfo_Label_Level, string.Format("{0}", companion.baseData.level));
        SetLabel(UiElement.CompanionInfo_Label_Element, Companion.GetElementText(companion.baseData.element));
        SetLabel(UiElement.CompanionInfo_Label_Grade, Companion.GetGradeText(companion.baseData.grade));
        SetLabel(UiElement.CompanionInfo_Label_Class, Companion.GetClassText(companion.baseData.ai));

        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameMaxHP, Companion.GetStatText(CharacterStat.MaxHP));
        SetLabel(UiElement.CompanionInfo_Label_MaxHP, string.Format("{0}", companion.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameAtk, Companion.GetStatText(CharacterStat.Atk));
        SetLabel(UiElement.CompanionInfo_Label_Atk, string.Format("{0}", companion.GetStat(StatType.ATK, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameCritical, Companion.GetStatText(CharacterStat.Critical));
        SetLabel(UiElement.CompanionInfo_Label_Critical, string.Format("{0}", companion.GetStat(StatType.Critical, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameCriticalDamage, Companion.GetStatText(CharacterStat.CriticalDamage));
        SetLabel(UiElement.CompanionInfo_Label_CriticalDamage, string.Format("{0}", companion.GetStat(StatType.CriticalDamage, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameDefence, Companion.GetStatText(CharacterStat.Defence));
        SetLabel(UiElement.CompanionInfo_Label_Defence, string.Format("{0}", companion.GetStat(StatType.Defence, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameDamageReduce, Companion.GetStatText(CharacterStat.DamageReduce));
        SetLabel(UiElement.CompanionInfo_Label_DamageReduce, string.Format("{0}", companion.GetStat(StatType.DamageReduce, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameInfect, Companion.GetStatText(CharacterStat.Infect));
        SetLabel(UiElement.CompanionInfo_Label_Infect, string.Format("{0}", companion.GetStat(StatType.Infect, EffectDurationKind.All, true, true)));
        SetLabel(UiElement.CompanionInfo_FixedLabel_StatNameResist, Companion.GetStatText(CharacterStat.Resist));
        SetLabel(UiElement.CompanionInfo_Label_Resist, string.Format("{0}", companion.GetStat(StatType.Resist, EffectDurationKind.All, true, true)));
    }
    private void SetObject_Skill(ActorData companion)
    {
        // Both lookups use the first normal and first ultimate entries. Their Level fields key the
        // SkillTable3 rows that give icons, names and descriptions.
        int normalSkillID = companion.skillDataList.Find(x => x.Definition == SkillFilter.NormalSkill).Level;
        int ultimateSkillID = companion.skillDataList.Find(x => x.Definition == SkillFilter.UltimateSkill).Level;

        SkillData normalSkillItem = Singleton<SkillTable3>.Instance.GetRow(normalSkillID);
        SkillData ultimateSkillItem = Singleton<SkillTable3>.Instance.GetRow(ultimateSkillID);

        AwakenNameData stringItem = null;
        SkillDescriptionRecord item_desc = null;
        stringItem = Singleton<SkillNameTable>.Instance.GetRow(normalSkillItem.NameKey);
        item_desc = Singleton<SkillDescriptionTable>.Instance.GetRow(normalSkillItem.DescKey);
        SetSprite(UiElement.CompanionInfo_Sprite_NormalSkillIcon, normalSkillItem.IconName);
        SetLabel(UiElement.CompanionInfo_Label_NormalSkillName, stringItem.Text);
        SetLabel(UiElement.CompanionInfo_Label_NormalSkillDesc, item_desc.Text);

        stringItem = Singleton<SkillNameTable>.Instance.GetRow(ultimateSkillItem.NameKey);
        item_desc = Singleton<SkillDescriptionTable>.Instance.GetRow(ultimateSkillItem.DescKey);
        SetSprite(UiElement.CompanionInfo_Sprite_UltimateSkillIcon, ultimateSkillItem.IconName);
        SetLabel(UiElement.CompanionInfo_Label_UltimateSkillName, stringItem.Text);
        SetLabel(UiElement.CompanionInfo_Label_UltimateSkillDesc, item_desc.Text);
    }
    private void SetObject_Quest(ActorData companion)
    {
        // Only the first awaken passive is described. With none, both labels hide and the tables
        // are not touched.
        List<UpgradeStateData> skillDataList = companion.skillDataList.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
        SetActive(UiElement.CompanionInfo_Label_AwakenPassiveSkillName, skillDataList.Count > 0);
        SetActive(UiElement.CompanionInfo_Label_AwakenPassiveSkillDesc, skillDataList.Count > 0);
        if (skillDataList.Count > 0)
        {
            SkillData item = Singleton<SkillTable3>.Instance.GetRow(skillDataList[0].Level);
            AwakenNameData item_SkillName = Singleton<SkillNameTable>.Instance.GetRow(item.NameKey);
            SkillDescriptionRecord item_SkillDesc = Singleton<SkillDescriptionTable>.Instance.GetRow(item.DescKey);
            SetLabel(UiElement.CompanionInfo_Label_AwakenPassiveSkillName, item_SkillName.Text);
            SetLabel(UiElement.CompanionInfo_Label_AwakenPassiveSkillDesc, item_SkillDesc.Text);
        }
    }
    private void SetObject_Spell(ActorData companion)
    {
        // The old items are removed using the list's current count before it is cleared; clearing
        // first would pass 0 and leave stale rows in the grid.
        _grid_SpellTurn.RemoveItems(0, _spellTurnList.Count);
        _spellTurnList.Clear();
        List<ActiveEffect> spellDurationList = companion.spellDurationList;
        for (int i = 0; i < spellDurationList.Count; i++)
        {
            // Each active effect is wrapped so the grid item component receives its own data type.
            _spellTurnList.Add(new SpellTurnData(spellDurationList[i]));
        }
        _grid_SpellTurn.InsertItems(0, _spellTurnList);
        // The drag amount is reset to the start and the position updated, so a freshly filled list
        // opens scrolled to its first row.
        _grid_SpellTurn.GetScrollView().SetDragAmount(0f, 0f, false);
        _grid_SpellTurn.GetScrollView().UpdatePosition();

        _grid_SpellEternalKeep.RemoveItems(0, _spellEternalKeepList.Count);
        _spellEternalKeepList.Clear();
        List<ActiveEffect> spellEternalList = companion.spellEternalList;
        for (int i = 0; i < spellEternalList.Count; i++)
        {
            _spellEternalKeepList.Add(new SpellEternalKeepData(spellEternalList[i]));
        }
        _grid_SpellEternalKeep.InsertItems(0, _spellEternalKeepList);
        _grid_SpellEternalKeep.GetScrollView().SetDragAmount(0f, 0f, false);
        _grid_SpellEternalKeep.GetScrollView().UpdatePosition();
    }
    #endregion Active

    #region Spine
    /// <summary>
    /// Creates all the button, skill and awaken spine views plus the skill and awaken icon objects,
    /// reading resource paths from the battle scriptable. Creation order matters, because later
    /// views are placed on bones of views created earlier.
    /// </summary>
    private void CreateSpine_Button()
    {
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        BattleScriptable.ButtonSpinePathData buttonSpinePathData = battleScriptable.ButtonSpinePaths;

        UIPanel spineFloor = GetComponent<UIPanel>(UiElement.Common_Floor_SpineFloor1);
        UIPanel spineFloor2 = GetComponent<UIPanel>(UiElement.Common_Floor_SpineFloor2);
        Vector3 spinePosition = Vector3.zero;

        // This helper reads an anchor's world position, creates the view under the given floor
        // panel, places it slightly off the anchor in z, and leaves it inactive until a Show
        // method turns it on.
        Action<SpineCharacterView, string, UIPanel, UiElement> fun = (spineModel, resourcePath, uiPanel, spinePositionComponent) =>
        {
            spinePosition = FindSpinePosition(spinePositionComponent).position;
            spineModel.Create(resourcePath, uiPanel, uiPanel.gameObject);
            // Each view sits 0.001 off its anchor in z, which separates it in depth from the UI at
            // the anchor.
            spineModel.SetPosition(spinePosition + new Vector3(0f, 0f, 0.001f));
            spineModel.SetActive(false);
        };

        fun(_spine_Pause, buttonSpinePathData.pausePath, spineFloor, UiElement.Common_SpinePosition_Pause);
        fun(_spine_Auto, buttonSpinePathData.autoPath, spineFloor, UiElement.Common_SpinePosition_Auto);
        fun(_spine_Speed, buttonSpinePathData.speedPath, spineFloor, UiElement.Common_SpinePosition_Speed);
        fun(_spine_TurnSkip, buttonSpinePathData.turnSkipPath, spineFloor, UiElement.Common_SpinePosition_TurnSkip);
        // The skill frame must exist before the skill icon views are placed, because they move to
        // bones read from it.
        fun(_spine_SkillFrame, buttonSpinePathData.skillFramePath, spineFloor, UiElement.Common_SpinePosition_Skill);

        // Normal Skill
        fun(_spine_NormalSkillIconBG, buttonSpinePathData.skillIconBGPath, spineFloor, UiElement.Common_SpinePosition_Skill);
        fun(_spine_NormalSkillIconFrame, buttonSpinePathData.skillIconFramePath, spineFloor2, UiElement.Common_SpinePosition_Skill);
        fun(_spine_NormalSkillStatus, buttonSpinePathData.skillIStatusPath, spineFloor2, UiElement.Common_SpinePosition_Skill);
        // The frame skin name is the SkillFilter member name, which tells the two frames apart
        // while they share one resource path.
        _spine_NormalSkillIconFrame.ApplySkin(SkillFilter.NormalSkill.ToString());
        _spine_NormalSkillStatus.ApplySkin(EffectNames.DefaultSkin);

        // All three normal views move from the shared anchor onto the frame's NormalSkillNode
        // bone. The ultimate views move to UltimateSkillNode the same way.
        spinePosition = _spine_SkillFrame.GetBonePosition(AnchorPoint.NormalSkillNode);
        _spine_NormalSkillIconBG.SetPosition(spinePosition);
        _spine_NormalSkillIconFrame.SetPosition(spinePosition);
        _spine_NormalSkillStatus.SetPosition(spinePosition);

        // Ultimate Skill
        fun(_spine_UltimateSkillIconBG, buttonSpinePathData.skillIconBGPath, spineFloor, UiElement.Common_SpinePosition_Skill);
        fun(_spine_UltimateSkillIconFrame, buttonSpinePathData.skillIconFramePath, spineFloor2, UiElement.Common_SpinePosition_Skill);
        fun(_spine_UltimateSkillStatus, buttonSpinePathData.skillIStatusPath, spineFloor2, UiElement.Common_SpinePosition_Skill);
        _spine_UltimateSkillIconFrame.ApplySkin(SkillFilter.UltimateSkill.ToString());
        _spine_UltimateSkillStatus.ApplySkin(EffectNames.DefaultSkin);

        spinePosition = _spine_SkillFrame.GetBonePosition(AnchorPoint.UltimateSkillNode);
        _spine_UltimateSkillIconBG.SetPosition(spinePosition);
        _spine_UltimateSkillIconFrame.SetPosition(spinePosition);
        _spine_UltimateSkillStatus.SetPosition(spinePosition);

        // Awaken UI
        BattleScriptable.AwakenUIPathData awakenUIPathData = battleScriptable.AwakenUIPaths;
        // The awaken frame is created before the loop because each gauge and skill-frame view is
        // placed on one of its bones.
        fun(_spine_AwakenFrame, awakenUIPathData.framePath, spineFloor, UiElement.Common_SpinePosition_AwakenUI);
        // Three awaken slots are built. Slot i uses bones Pos_Gauge_{i+1} and Pos_SkillIcon_{i+1},
        // so i = 0 maps to Pos_Gauge_1 and Pos_SkillIcon_1.
        for (int i = 0; i < 3; i++)
        {
            string posName = string.Empty;
            Vector3 position = Vector3.zero;
            SpineCharacterView spine = new SpineCharacterView();
            _spineList_AwakenGaugeBar.Add(spine);
            fun(spine, awakenUIPathData.gaugePath, spineFloor, UiElement.Common_SpinePosition_AwakenUI);
            posName = string.Format("Pos_Gauge_{0}", i + 1);
            position = _spine_AwakenFrame.GetBonePosition(posName);
            spine.SetPosition(position);

            spine = new SpineCharacterView();
            _spineList_AwakenSkillFrame.Add(spine);
            fun(spine, awakenUIPathData.SkillStatus, spineFloor, UiElement.Common_SpinePosition_AwakenUI);
            posName = string.Format("Pos_SkillIcon_{0}", i + 1);
            position = _spine_AwakenFrame.GetBonePosition(posName);
            spine.SetPosition(position);
        }

        // 스킬 아이콘
        GameObject skillIcon = UiHelper.LoadResource<GameObject>(buttonSpinePathData.skillIconPath);
        if (_buttonSkillIcon_Normal == null)
        {
            GameObject skillNormalIcon = Instantiate(skillIcon);
            skillNormalIcon.name = string.Format("{0}_{1}", SkillFilter.NormalSkill, typeof(ButtonSkillIconComponent).Name);
            // The copy takes this dialog's layer so the same cameras render it as the rest of the
            // dialog.
            TransformHelper.SetLayerRecursively(skillNormalIcon.transform, gameObject.layer);
            // The prefab may lack the component, in which case one is added so the field is never
            // left null after creation.
            _buttonSkillIcon_Normal = skillNormalIcon.GetComponent<ButtonSkillIconComponent>();
            if (_buttonSkillIcon_Normal == null)
            {
                _buttonSkillIcon_Normal = skillNormalIcon.AddComponent<ButtonSkillIconComponent>();
            }
            // The icon goes on the background's SkillIconNode bone, shifted -0.01 in z to a
            // different depth from the spine frame. It starts hidden until ShowSkillSpines.
            spinePosition = _spine_NormalSkillIconBG.GetBonePosition(AnchorPoint.SkillIconNode) + new Vector3(0f, 0f, -0.01f);
            _buttonSkillIcon_Normal.SetParentTransform(spineFloor.transform, false);
            _buttonSkillIcon_Normal.SetWorldPosition(spinePosition);
            _buttonSkillIcon_Normal.Hide();
        }
        if (_buttonSkillIcon_Ultimate == null)
        {
            GameObject skillUltimateIcon = Instantiate(skillIcon);
            skillUltimateIcon.name = string.Format("{0}_{1}", SkillFilter.UltimateSkill, typeof(ButtonSkillIconComponent).Name);
            TransformHelper.SetLayerRecursively(skillUltimateIcon.transform, gameObject.layer);
            _buttonSkillIcon_Ultimate = skillUltimateIcon.GetComponent<ButtonSkillIconComponent>();
            if (_buttonSkillIcon_Ultimate == null)
            {
                _buttonSkillIcon_Ultimate = skillUltimateIcon.AddComponent<ButtonSkillIconComponent>();
            }
            spinePosition = _spine_UltimateSkillIconBG.GetBonePosition(AnchorPoint.SkillIconNode) + new Vector3(0f, 0f, -0.01f);
            _buttonSkillIcon_Ultimate.SetParentTransform(spineFloor.transform, false);
            _buttonSkillIcon_Ultimate.SetWorldPosition(spinePosition);
            _buttonSkillIcon_Ultimate.Hide();
        }

        GameObject awakenSkillIcon = UiHelper.LoadResource<GameObject>(awakenUIPathData.skillIconPath);
        string iconPosName = string.Empty;
        Vector3 position2 = Vector3.zero;
        // One icon is made per gauge bar, so with three slots the icons line up by index with the
        // gauge and skill-frame lists.
        int count = _spineList_AwakenGaugeBar.Count;
        for (int i = 0; i < count; ++i)
        {
            iconPosName = string.Format("Pos_SkillIcon_{0}", i + 1);
            // The icon shares the skill-frame bone Pos_SkillIcon_{i+1}, shifted -0.001 in z.
            position2 = _spine_AwakenFrame.GetBonePosition(iconPosName) + new Vector3(0f, 0f, -0.001f);
            GameObject awakenUISkillIcon = ActivationHelper.AddChild(spineFloor.gameObject, awakenSkillIcon);
            TransformHelper.SetLayerRecursively(awakenUISkillIcon.transform, gameObject.layer);
            AwakenUISkillIconComponent component = awakenUISkillIcon.GetComponent<AwakenUISkillIconComponent>();
            if (component == null)
            {
                component = awakenUISkillIcon.AddComponent<AwakenUISkillIconComponent>();
            }
            component.SetParentTransform(spineFloor.transform, false);
            component.SetPosition(position2);
            component.Hide();
            // The icons start hidden. UpdateAwakenPassiveSlots shows them per unlocked slot.
            _iconList_Awaken.Add(component);
        }
    }

    private void CreateSpine_Frame()
    {
        // The same creation steps as CreateSpine_Button, applied to the top and bottom screen
        // frames at their own anchors.
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        BattleScriptable.FrameSpinePathData frameSpinePathData = battleScriptable.FrameSpinePaths;
        UIPanel spineFloor = GetComponent<UIPanel>(UiElement.Common_Floor_SpineFloor1);
        Vector3 spinePosition = Vector3.zero;

        Action<SpineCharacterView, string, UIPanel, UiElement> fun = (spineModel, resourcePath, uiPanel, spinePositionComponent) =>
        {
            spinePosition = FindSpinePosition(spinePositionComponent).position;
            spineModel.Create(resourcePath, uiPanel, uiPanel.gameObject);
            spineModel.SetPosition(spinePosition + new Vector3(0f, 0f, 0.001f));
            spineModel.SetActive(false);
        };

        // TopFrame & BottomFrame
        fun(_spine_TopFrame, frameSpinePathData.topPath, spineFloor, UiElement.Common_SpinePosition_TopFrame);
        fun(_spine_BottomFrame, frameSpinePathData.bottomPath, spineFloor, UiElement.Common_SpinePosition_BottomFrame);
    }
    #endregion Spine

    #region Destroy
    /// <summary>
    /// Releases every view made by CreateSpine_Button. The list entries are released and cleared,
    /// and the shared fields keep their objects for reuse on the next Create.
    /// </summary>
    private void DestroySpine()
    {
        _spine_Pause.Release();
        _spine_Auto.Release();
        _spine_Speed.Release();
        _spine_TurnSkip.Release();
        _spine_SkillFrame.Release();
        _spine_NormalSkillIconBG.Release();
        _spine_NormalSkillIconFrame.Release();
        _spine_NormalSkillStatus.Release();
        _spine_UltimateSkillIconBG.Release();
        _spine_UltimateSkillIconFrame.Release();
        _spine_UltimateSkillStatus.Release();
        _spine_AwakenFrame.Release();

        // The lists are emptied so the next CreateSpine_Button adds exactly three new views to
        // each.
        if (_spineList_AwakenGaugeBar.Count != 0)
        {
            for (int i = 0; i < _spineList_AwakenGaugeBar.Count; ++i)
            {
                _spineList_AwakenGaugeBar[i].Release();
                _spineList_AwakenGaugeBar[i] = null;
            }
            _spineList_AwakenGaugeBar.Clear();
        }
        if (_spineList_AwakenSkillFrame.Count != 0)
        {
            for (int i = 0; i < _spineList_AwakenSkillFrame.Count; ++i)
            {
                _spineList_AwakenSkillFrame[i].Release();
                _spineList_AwakenSkillFrame[i] = null;
            }
            _spineList_AwakenSkillFrame.Clear();
        }
    }
    private void DestroySpine_Frame()
    {
        _spine_TopFrame.Release();
        _spine_BottomFrame.Release();
    }
    #endregion Destroy

    /// <summary>
    /// Each control view plays Show once, then loops a state animation. Auto and pause loop On or
    /// Off to match the current auto-play flag, and speed loops Idle. The frames loop Idle after
    /// their Show.
    /// </summary>
    public void ShowAllSpines()
    {
        _spine_Pause.SetActive(true);
        _spine_Auto.SetActive(true);
        _spine_Speed.SetActive(true);
        _spine_TurnSkip.SetActive(true);
        _spine_Pause.PlayAnimation(EffectNames.Show, false);
        _spine_Auto.PlayAnimation(EffectNames.Show, false);
        _spine_Speed.PlayAnimation(EffectNames.Show, false);
        _spine_TurnSkip.PlayAnimation(EffectNames.Show, false);
        if (PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
        {
            _spine_Pause.QueueAnimation(EffectNames.On, true);
            _spine_Auto.QueueAnimation(EffectNames.On, true);
        }
        else
        {
            _spine_Pause.QueueAnimation(EffectNames.Off, true);
            _spine_Auto.QueueAnimation(EffectNames.Off, true);
        }
        _spine_Speed.QueueAnimation(EffectNames.Idle, true);

        _spine_TopFrame.SetActive(true);
        _spine_BottomFrame.SetActive(true);
        _spine_TopFrame.PlayAnimation(EffectNames.Show, false);
        _spine_TopFrame.QueueAnimation(EffectNames.Idle, true);
        _spine_BottomFrame.PlayAnimation(EffectNames.Show, false);
        _spine_BottomFrame.QueueAnimation(EffectNames.Idle, true);
    }
    public void ShowSkillSpines(bool isUltimateReady)
    {
        // The views are activated only when inactive, so calling this while already visible skips
        // the activation and just replays Show.
        if (!_spine_SkillFrame.IsActive())
        {
            _spine_SkillFrame.SetActive(true);
        }
        if (!_spine_NormalSkillIconBG.IsActive())
        {
            _spine_NormalSkillIconBG.SetActive(true);
        }
        if (!_spine_NormalSkillIconFrame.IsActive())
        {
            _spine_NormalSkillIconFrame.SetActive(true);
        }
        if (!_spine_NormalSkillStatus.IsActive())
        {
            _spine_NormalSkillStatus.SetActive(true);
        }
        if (!_spine_UltimateSkillIconBG.IsActive())
        {
            _spine_UltimateSkillIconBG.SetActive(true);
        }
        if (!_spine_UltimateSkillIconFrame.IsActive())
        {
            _spine_UltimateSkillIconFrame.SetActive(true);
        }
        if (!_spine_UltimateSkillStatus.IsActive())
        {
            _spine_UltimateSkillStatus.SetActive(true);
        }
        _spine_SkillFrame.PlayAnimation(EffectNames.Show, false);
        _spine_NormalSkillIconBG.PlayAnimation(EffectNames.Show, false);
        _spine_NormalSkillIconFrame.PlayAnimation(EffectNames.Show, false);
        _spine_NormalSkillStatus.PlayAnimation(EffectNames.Show, false);
        _spine_UltimateSkillIconBG.PlayAnimation(EffectNames.Show, false);
        _spine_UltimateSkillIconFrame.PlayAnimation(EffectNames.Show, false);
        _spine_UltimateSkillStatus.PlayAnimation(EffectNames.Show, false);
        // When the ultimate is ready the normal views settle into DisableIdle and the ultimate
        // ones into Idle; otherwise the reverse. The queued loops begin after the Show animation
        // ends.
        if (isUltimateReady)
        {
            _spine_NormalSkillIconBG.QueueAnimation(EffectNames.DisableIdle, true);
            _spine_NormalSkillIconFrame.QueueAnimation(EffectNames.DisableIdle, true);
            _spine_NormalSkillStatus.QueueAnimation(EffectNames.DisableIdle, true);
            _spine_UltimateSkillIconBG.QueueAnimation(EffectNames.Idle, true);
            _spine_UltimateSkillIconFrame.QueueAnimation(EffectNames.Idle, true);
            _spine_UltimateSkillStatus.QueueAnimation(EffectNames.Idle, true);
        }
        else
        {
            _spine_NormalSkillIconBG.QueueAnimation(EffectNames.Idle, true);
            _spine_NormalSkillIconFrame.QueueAnimation(EffectNames.Idle, true);
            _spine_NormalSkillStatus.QueueAnimation(EffectNames.Idle, true);
            _spine_UltimateSkillIconBG.QueueAnimation(EffectNames.DisableIdle, true);
            _spine_UltimateSkillIconFrame.QueueAnimation(EffectNames.DisableIdle, true);
            _spine_UltimateSkillStatus.QueueAnimation(EffectNames.DisableIdle, true);
        }
        // These need the icon components from CreateSpine_Button. The icons appear at once, not
        // after the spine Show finishes.
        _buttonSkillIcon_Normal.Show();
        _buttonSkillIcon_Ultimate.Show();
    }
    public void HideSkillSpines()
    {
        // The views play Hide but are not deactivated. ShowSkillSpines later replays Show on the
        // same views.
        _spine_SkillFrame.PlayAnimation(EffectNames.Hide, false);
        _spine_NormalSkillIconBG.PlayAnimation(EffectNames.Hide, false);
        _spine_NormalSkillIconFrame.PlayAnimation(EffectNames.Hide, false);
        _spine_NormalSkillStatus.PlayAnimation(EffectNames.Hide, false);
        _spine_UltimateSkillIconBG.PlayAnimation(EffectNames.Hide, false);
        _spine_UltimateSkillIconFrame.PlayAnimation(EffectNames.Hide, false);
        _spine_UltimateSkillStatus.PlayAnimation(EffectNames.Hide, false);
        _buttonSkillIcon_Normal.Hide();
        _buttonSkillIcon_Ultimate.Hide();
    }
    public void ShowAwakenExpGauge()
    {
        // Any running show or hide is stopped first, so a quick show after a hide does not leave
        // the hide's animations running against it.
        if (_coroutine_StartShow_Exp != null)
        {
            StopCoroutine(_coroutine_StartShow_Exp);
            _coroutine_StartShow_Exp = null;
        }
        _coroutine_StartShow_Exp = StartShow_Exp();
        StartCoroutine(_coroutine_StartShow_Exp);
    }
    public void HideAwakenExpGauge()
    {
        if (_coroutine_StartShow_Exp != null)
        {
            StopCoroutine(_coroutine_StartShow_Exp);
            _coroutine_StartShow_Exp = null;
        }
        // The hide coroutine goes into the same field as the show, so OnHide or the next show can
        // stop it.
        _coroutine_StartShow_Exp = EndShow_Exp();
        StartCoroutine(_coroutine_StartShow_Exp);
    }
    public void PlayShotEffect(bool isShowWaver, int value)
    {
        // UnityEngine.Random.Range with integer bounds excludes the maximum, so the name is Shot_1
        // or Shot_2.
        string posName = string.Format("Shot_{0}", UnityEngine.Random.Range(1, 3));
        if (isShowWaver)
        {
            // With isShowWaver set, only value 2, which hides the round-order list, and value 4,
            // which plays the shot on the turn-skip view, do anything.
            switch (value)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.HideRoundOrder();
                    break;
                case 3:
                    break;
                case 4:
                    _spine_TurnSkip.PlayAnimation(posName, false);
                    break;
            }
        }
        else
        {
            // Without isShowWaver, value 2 or less plays the shot on auto and speed, and 2 or more
            // plays it on pause. Value 0 hits auto and speed only, 2 hits all three, and 3 hits
            // pause only. Each view then loops its normal state again.
            bool default3 = value <= 2;
            bool active3 = value >= 2;
            if (default3)
            {
                _spine_Auto.PlayAnimation(posName, false);
                _spine_Speed.PlayAnimation(posName, false);
                if (PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
                {
                    _spine_Auto.QueueAnimation(EffectNames.On, true);
                }
                else
                {
                    _spine_Auto.QueueAnimation(EffectNames.Off, true);
                }
                _spine_Speed.QueueAnimation(EffectNames.Idle, true);
            }
            if (active3)
            {
                _spine_Pause.PlayAnimation(posName, false);
                if (PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
                {
                    _spine_Pause.QueueAnimation(EffectNames.On, true);
                }
                else
                {
                    _spine_Pause.QueueAnimation(EffectNames.Off, true);
                }
            }
        }
    }

    [Obsolete("삭제 예정")]
    public void ObsoleteSetCoolDown(int value, bool isShowWaver)
    {
    }
    [Obsolete("삭제 예정")]
    public void ObsoleteSetAwakenCoolDown(int actorID, bool isShowWaver)
    {
    }
    /// <summary>
    /// Greys out the turn-skip button and stops its clicks. The press listener for the info popup
    /// is unaffected.
    /// </summary>
    public void SetTurnSkipButtonEnabled(bool isActive)
    {
        GetComponent<UIButton>(UiElement.Common_Button_TurnSkip).isEnabled = isActive;
    }
    [Obsolete("삭제 예정")]
    public void ObsoleteSetTurnCount(int value)
    {
    }
    public void UpdateAwakenPassiveSlots(int value)
    {
        if (_lastSelectCompanion == null)
        {
            return;
        }
        // Every 33 exp points unlocks one slot. Value 70 gives 70 / 33 ≈ 2.12, floored to 2, so
        // the first two awaken passives are unlocked and the third shows the locked skin.
        int index = Mathf.FloorToInt(value / 33f);
        List<UpgradeStateData> skillDataList = _lastSelectCompanion.skillDataList.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
        UpgradeStateData skillState = null;
        SkillData item = null;
        for (int i = 0; i < skillDataList.Count; i++)
        {
            if (i < index)
            {
                skillState = skillDataList[i];
                item = Singleton<SkillTable3>.Instance.GetRow(skillState.Level);
                // Among unlocked slots, a skill with no cooldown always shows its icon. A skill
                // with a cooldown shows a turn-count skin and hides its icon while turns remain,
                // and shows the icon once the count reaches 0.
                bool hasCoolDown = item.CoolDown > 0;
                if (hasCoolDown)
                {
                    int curCoolDownTurn = _lastSelectCompanion.GetAwakenPassiveSkillCoolDownTurn(skillDataList[i].Level);
                    if (curCoolDownTurn > 0)
                    {
                        // The remaining turns are capped at 9 for the skin name, as in
                        // SetUltimateCoolDown.
                        _spineList_AwakenSkillFrame[i].ApplySkin(string.Format(EffectNames.CoolDownTurnFormat, curCoolDownTurn < 9 ? curCoolDownTurn : 9));
                        if (_iconList_Awaken[i].isActive)
                        {
                            _iconList_Awaken[i].Hide();
                        }
                    }
                    else
                    {
                        _spineList_AwakenSkillFrame[i].ApplySkin(EffectNames.DefaultSkin);
                        // Show and SetIcon run only when the icon is hidden, so repeated calls at
                        // the same value do not reload the icon every time.
                        if (!_iconList_Awaken[i].isActive)
                        {
                            _iconList_Awaken[i].Show();
                            _iconList_Awaken[i].SetIcon(true, item.IconName);
                        }
                    }
                }
                else
                {
                    _spineList_AwakenSkillFrame[i].ApplySkin(EffectNames.DefaultSkin);
                    if (!_iconList_Awaken[i].isActive)
                    {
                        _iconList_Awaken[i].Show();
                        _iconList_Awaken[i].SetIcon(true, item.IconName);
                    }
                }
            }
            else
            {
                // Locked slots show UnableState and hide their icon.
                _spineList_AwakenSkillFrame[i].ApplySkin(EffectNames.UnableState);
                if (_iconList_Awaken[i].isActive)
                {
                    _iconList_Awaken[i].Hide();
                }
            }
        }
    }
    /// <summary>
    /// The label shows the raw value. Each of the three bars covers a 33-point band: a bar below
    /// the value is full, the bar containing the value is partly filled, and bars above it are
    /// empty.
    /// </summary>
    public void SetAwakenExpValue(int value)
    {
        SetLabel(UiElement.Common_Label_AwakenExp, string.Format("{0}", value));
        int count = _spineList_AwakenGaugeBar.Count;
        for (int i = 0; i < count; ++i)
        {
            // For value 50, bar 0 (0 to 32) is below it and loops IdleMaxState. Bar 1 (33 to 65)
            // fills to (50 − 33) / 33 ≈ 0.52. Bar 2 gets 0. Value 99 fills all three, since 99 ≥ 3
            // × 33.
            if (i * 33 <= value && value < (i + 1) * 33)
            {
                float fillTimeScale = (value - i * 33f) / 33f;
                _spineList_AwakenGaugeBar[i].ApplySetupPose(EffectNames.GaugeState, fillTimeScale);
            }
            else if (value >= (i + 1) * 33)
            {
                _spineList_AwakenGaugeBar[i].PlayAnimation(EffectNames.IdleMaxState, true);
            }
            else
            {
                _spineList_AwakenGaugeBar[i].ApplySetupPose(EffectNames.GaugeState, 0f);
            }
        }
    }

    public void StartTimer()
    {
        // Stopwatch.Start resumes from the time already counted, so stop and start pauses the
        // count without zeroing it; ResetTimer zeroes it.
        _timer.Start();
        if (_coroutine_CheckingTimer != null)
        {
            StopCoroutine(_coroutine_CheckingTimer);
            _coroutine_CheckingTimer = null;
        }
        // Any previous label coroutine is stopped before a new one starts, so only one updates the
        // label.
        _coroutine_CheckingTimer = CheckingTimer();
        StartCoroutine(_coroutine_CheckingTimer);
    }
    public void StopTimer()
    {
        _timer.Stop();
        if (_coroutine_CheckingTimer != null)
        {
            StopCoroutine(_coroutine_CheckingTimer);
            _coroutine_CheckingTimer = null;
        }
        // One last update after stopping leaves the label showing the frozen time.
        UpdateTimerLabel();
    }
    public void ResetTimer()
    {
        // Stopwatch.Reset zeroes the time and also stops the watch. The label keeps its old text
        // until the next update.
        _timer.Reset();
    }
    public void UpdateTimerLabel()
    {
        TimeSpan timespan = _timer.Elapsed;
        // Minutes, seconds and hundredths: 83.456 seconds gives "01:23.45", since 456 ms / 10 =
        // 45. TimeSpan.Minutes is the minute part only, so a full hour rolls back to 00.
        SetLabel(UiElement.Common_Label_Timer, string.Format("{0:D2}:{1:D2}.{2:D2}", timespan.Minutes, timespan.Seconds, timespan.Milliseconds / 10));
    }

    private IEnumerator CheckingTimer()
    {
        // A yield of null resumes every frame even at timeScale 0, so the label keeps updating
        // while the battle is paused.
        while (true)
        {
            UpdateTimerLabel();
            yield return null;
        }
    }
    private IEnumerator StartShow_Exp()
    {
        // The sequence starts after the current frame ends. It shows the frame and skill-frame
        // views, waits for the frame's animation length, then shows the gauge bars and exp label.
        yield return new WaitForEndOfFrame();
        if (!_spine_AwakenFrame.IsActive())
        {
            _spine_AwakenFrame.SetActive(true);
        }
        _spine_AwakenFrame.PlayAnimation(EffectNames.Show, false);
        _spine_AwakenFrame.QueueAnimation(EffectNames.Idle, true);

        int count = _spineList_AwakenSkillFrame.Count;
        for (int i = 0; i < count; ++i)
        {
            if (!_spineList_AwakenSkillFrame[i].IsActive())
            {
                _spineList_AwakenSkillFrame[i].SetActive(true);
            }
            _spineList_AwakenSkillFrame[i].PlayAnimation(EffectNames.Show, false);
            _spineList_AwakenSkillFrame[i].QueueAnimation(EffectNames.Idle, true);
        }

        // WaitForSeconds runs on scaled time, so the wait follows the battle speed and stalls at
        // timeScale 0.
        yield return new WaitForSeconds(_spine_AwakenFrame.GetAnimationLength());
        count = _spineList_AwakenGaugeBar.Count;
        for (int i = 0; i < count; ++i)
        {
            // Reads the HUD companion, so SetSkillIcons must have run. Bar i turns on when
            // experience ≥ i × 33: experience 40 turns on bars 0 and 1 (0 and 33) and turns bar 2
            // (66) off.
            if (_lastSelectCompanion.experience >= i * 33)
            {
                if (!_spineList_AwakenGaugeBar[i].IsActive())
                {
                    _spineList_AwakenGaugeBar[i].SetActive(true);
                }
            }
            else if (_spineList_AwakenGaugeBar[i].IsActive())
            {
                _spineList_AwakenGaugeBar[i].SetActive(false);
            }
        }
        SetActive(UiElement.Common_UIPosition_AwakenExp, true);
    }
    private IEnumerator EndShow_Exp()
    {
        // The label, gauge bars and awaken icons go at once. The frame and skill-frame views play
        // Hide and are left active afterwards.
        SetActive(UiElement.Common_UIPosition_AwakenExp, false);

        int count = _spineList_AwakenGaugeBar.Count;
        for (int i = 0; i < count; ++i)
        {
            if (_spineList_AwakenGaugeBar[i].IsActive())
            {
                _spineList_AwakenGaugeBar[i].SetActive(false);
            }
        }
        for (int i = 0; i < _iconList_Awaken.Count; ++i)
        {
            if (_iconList_Awaken[i].isActive)
            {
                _iconList_Awaken[i].Hide();
            }
        }

        if (!_spine_AwakenFrame.IsActive())
        {
            _spine_AwakenFrame.SetActive(true);
        }
        _spine_AwakenFrame.PlayAnimation(EffectNames.Hide, false);

        count = _spineList_AwakenGaugeBar.Count;
        for (int i = 0; i < count; ++i)
        {
            // The loop bound comes from the gauge list, which CreateSpine_Button fills to the same
            // length as the skill-frame list.
            _spineList_AwakenSkillFrame[i].PlayAnimation(EffectNames.Hide, false);
        }
        // Holding the coroutine until the frame's Hide ends keeps the handle set, so a show that
        // starts meanwhile stops this run first.
        yield return new WaitForSeconds(_spine_AwakenFrame.GetAnimationLength());
    }

    /// <summary>
    /// On victory, the next-stage button is enabled by the same lookup OnToggle_Button_NextStage
    /// uses, without storing anything. The reward slots are then filled for the categories that
    /// have a victory layout. Nothing is filled on defeat.
    /// </summary>
    public void SetRewardPanels(ContentCategory data)
    {
        bool isVictory = PELRINEXMonoSingleton<BattleRewardManager>.Instance.isVictory;
        if (isVictory == true)
        {
            // The button starts disabled, so an unknown category or a missing next stage leaves it
            // off.
            GetComponent<UIButton>(UiElement.StoryVictory_Button_NextStage).isEnabled = false;
            ContentCategory stageType = PELRINEXMonoSingleton<BattleRewardManager>.Instance.selectModeCommonType;
            int stageData = PELRINEXMonoSingleton<BattleRewardManager>.Instance.selectIndex;
            switch (stageType)
            {
                case ContentCategory.Story:
                    {
                        bool findNextStage = false;
                        StoryStageData strItem = Singleton<StageRepository>.Instance.Get(stageData);
                        // Enabled only when a numbered next story stage exists and the user data
                        // says it can be opened.
                        if (strItem.No < Singleton<StageRepository>.Instance.GetAll().Count)
                        {
                            findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, strItem.No + 1);
                        }
                        GetComponent<UIButton>(UiElement.StoryVictory_Button_NextStage).isEnabled = findNextStage;
                    }
                    break;
                case ContentCategory.Element:
                    {
                        bool findNextStage = false;
                        ElementStageData elItem = Singleton<ElementTable2>.Instance.GetRow(stageData);
                        List<ElementStageData> itemList = Singleton<ElementTable2>.Instance.GetRowsByGroup(elItem.Element);
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            if (elItem.Index + 1 == itemList[i].Index)
                            {
                                findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, itemList[i].Id);
                                break;
                            }
                        }
                        GetComponent<UIButton>(UiElement.StoryVictory_Button_NextStage).isEnabled = findNextStage;
                    }
                    break;
                case ContentCategory.AncientGod:
                    {
                        bool findNextStage = false;
                        AncientGodStageData angItem = Singleton<AncientGodStageTable>.Instance.Get(stageData);
                        List<AncientGodStageData> angList = Singleton<AncientGodStageTable>.Instance.GetByKind(angItem.Kind);
                        for (int i = 0; i < angList.Count; i++)
                        {
                            if (angItem.Sort + 1 == angList[i].Sort)
                            {
                                findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, angList[i].Id);
                                break;
                            }
                        }
                        GetComponent<UIButton>(UiElement.StoryVictory_Button_NextStage).isEnabled = findNextStage;
                    }
                    break;
                case ContentCategory.SubStory:
                    {
                        bool findNextStage = false;
                        SaveRecord subItem = Singleton<SubStoryTable>.Instance.Get(stageData);
                        List<SaveRecord> subList = Singleton<SubStoryTable>.Instance.FindByGroup(subItem.Format);
                        for (int i = 0; i < subList.Count; i++)
                        {
                            if (subItem.Format == subList[i].Format
                                && subItem.Revision + 1 == subList[i].Revision)
                            {
                                findNextStage = Singleton<UserData2>.Instance.IsCanOpenBattleGate(stageType, subList[i].Version);
                                break;
                            }
                        }
                        GetComponent<UIButton>(UiElement.StoryVictory_Button_NextStage).isEnabled = findNextStage;
                    }
                    break;
                default:
                    string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", stageType.GetType().Name, stageType);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                    break;
            }
        }
        if (isVictory == true)
        {
            switch (data)
            {
                case ContentCategory.Story:
                case ContentCategory.Element:
                case ContentCategory.AncientGod:
                case ContentCategory.SubStory:
                {
                    BattleRewardManager.RewardEntry rd_1 = null;
                    List<BattleRewardManager.RewardEntry> rd2List = PELRINEXMonoSingleton<BattleRewardManager>.Instance.Rewards;
                    // The first two regular rewards fill slots 1 and 2, and any beyond two are not
                    // shown. With one reward, slot 2's plain and Comp objects are both hidden.
                    for (int i = 0; i < 2; ++i)
                    {
                        if (i < rd2List.Count)
                        {
                            rd_1 = rd2List[i];
                            SetRewardItemIcon(rd_1.Type, rd_1.Index, rd_1.Value, "StoryVictory", i + 1);
                        }
                        else
                        {
                            SetActive(UiHelper.ParseEnum<UiElement>(string.Format("StoryVictory_Object_Reward{0}", i + 1)), false);
                            SetActive(UiHelper.ParseEnum<UiElement>(string.Format("StoryVictory_Object_Reward{0}Comp", i + 1)), false);
                        }
                    }

                    // Only the first entry of the first-clear and random reward lists is shown. An
                    // empty list hides both objects of that slot.
                    if (PELRINEXMonoSingleton<BattleRewardManager>.Instance.FirstClearRewards.Count != 0)
                    {
                        rd_1 = PELRINEXMonoSingleton<BattleRewardManager>.Instance.FirstClearRewards[0];
                        SetRewardFirstItemIcon(rd_1.Type, rd_1.Index, rd_1.Value);
                    }
                    else
                    {
                        SetActive(UiElement.StoryVictory_Object_RewardFirst, false);
                        SetActive(UiElement.StoryVictory_Object_RewardFirstComp, false);
                    }

                    if (PELRINEXMonoSingleton<BattleRewardManager>.Instance.RandomRewards.Count != 0)
                    {
                        rd_1 = PELRINEXMonoSingleton<BattleRewardManager>.Instance.RandomRewards[0];
                        SetRewardRndItemIcon(rd_1.Type, rd_1.Index, rd_1.Value);
                    }
                    else
                    {
                        SetActive(UiElement.StoryVictory_Object_RewardRnd, false);
                        SetActive(UiElement.StoryVictory_Object_RewardRndComp, false);
                    }
                }
                break;
                default:
                    string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", data.GetType().Name, data);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                    break;
            }
        }
    }
    /// <summary>
    /// Picks the companion or item layout of slot order, resolves that layout's element names from
    /// cmdString and order, then hands them to the setter for the reward type.
    /// </summary>
    private void SetRewardItemIcon(RewardType itemType, int itemID, int itemValue, string cmdString, int order)
    {
        // Companion rewards use the Comp object with a thumbnail and element background. Every
        // other type uses the plain object with a sprite icon.
        bool isCompComp = itemType == RewardType.Companion;
        UiElement rewardObject = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Object_Reward{1}Comp", cmdString, order));
        UiElement rewardObject2 = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Object_Reward{1}", cmdString, order));
        // These defaults are replaced by the branch below for whichever layout is chosen. The
        // companion path never uses rewardIcon, and the item path never uses the thumbnail or
        // background.
        UiElement rewardIcon = UiElement.StoryVictory_Icon_Reward1;
        UiElement rewardValue = UiElement.StoryVictory_Label_Reward1Value;
        UiElement rewardName = UiElement.StoryVictory_Label_Reward1Name;
        UiElement rewardCompThumbnail = UiElement.StoryVictory_Thumbnail_Reward1Comp;
        UiElement rewardCompBG = UiElement.StoryVictory_Sprite_Reward1CompElementBack;

        SetActive(rewardObject, isCompComp);
        SetActive(rewardObject2, !isCompComp);

        if (isCompComp)
        {
            // With cmdString StoryVictory and order 2 this builds
            // StoryVictory_Label_Reward2CompValue, StoryVictory_Thumbnail_Reward2Comp,
            // StoryVictory_Sprite_Reward2CompElementBack and StoryVictory_Label_Reward2CompName.
            rewardValue = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Label_Reward{1}CompValue", cmdString, order));
            rewardCompThumbnail = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Thumbnail_Reward{1}Comp", cmdString, order));
            rewardCompBG = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Sprite_Reward{1}CompElementBack", cmdString, order));
            rewardName = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Label_Reward{1}CompName", cmdString, order));
        }
        else
        {
            rewardIcon = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Icon_Reward{1}", cmdString, order));
            rewardValue = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Label_Reward{1}Value", cmdString, order));
            rewardName = UiHelper.ParseEnum<UiElement>(string.Format("{0}_Label_Reward{1}Name", cmdString, order));
        }

        switch (itemType)
        {
            case RewardType.Money:
                SetRewardMoneyItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Companion:
                SetRewardCompanionItemIcon(rewardCompThumbnail, rewardCompBG, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.RandomBox:
                SetRewardRandomBoxItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.AttractionTool:
                SetRewardAttractionToolItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Rune:
                SetRewardRuneItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Stamina:
                SetRewardStaminaItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Ingredient:
                SetRewardIngredientItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Chest:
                SetRewardChestItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", itemType.GetType().Name, itemType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }
    private void SetRewardMoneyItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        // Each item setter follows one pattern: look up the reward's row, take the name key from
        // it for ClassTable, set the icon sprite, and show the count as "x" plus the value, so 3
        // shows "x3".
        ItemRecord item = Singleton<ItemTable6>.Instance.FindByItem(RewardType.Money, itemID);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Level);
        SetSprite(iconID, item.Label);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardCompanionItemIcon(UiElement compThumbnailID, UiElement elementBGID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        CompanionData2 item = Singleton<CompanionTable>.Instance.Get(itemID);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Category);
        // The thumbnail path comes from the companion's Index through the resource path resolver,
        // and the sprite is loaded and assigned directly. OnHide clears it later.
        string spritePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(item.Index));
        GetComponent<UI2DSprite>(compThumbnailID).sprite2D = UiHelper.LoadResource<Sprite>(spritePath);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardRandomBoxItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        // Random boxes use the RewardType.RandomBox item row keyed 0 whatever itemID holds. Only
        // the count varies per reward.
        ItemRecord item = Singleton<ItemTable6>.Instance.FindByItem(RewardType.RandomBox, 0);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Level);
        SetSprite(iconID, item.Label);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardAttractionToolItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        AttractionToolData item = Singleton<AttractionToolDataTable>.Instance.Get(itemID);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Level);
        SetSprite(iconID, item.image_path);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardRuneItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        // The rune's Rarity field keys the ClassTable name, and its Description field names the
        // icon sprite.
        RuneData2 item = Singleton<RuneTable>.Instance.GetRecord(itemID);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Rarity);
        SetSprite(iconID, item.Description);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardStaminaItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        // Stamina uses the single item row keyed 0, like random boxes.
        ItemRecord item = Singleton<ItemTable6>.Instance.FindByItem(RewardType.Stamina, 0);
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Level);
        SetSprite(iconID, item.Label);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardIngredientItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        EntryWidget item = Singleton<IngredientDataTable>.Instance.Get(itemID);
        // The ingredient row's Goal field is the name key, and its Description field names the
        // icon sprite.
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Goal);
        SetSprite(iconID, item.Description);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    private void SetRewardChestItemIcon(UiElement iconID, UiElement valueID, UiElement nameID, int itemID, int itemValue)
    {
        ChestInfo item = Singleton<ChestDataTable>.Instance.GetRow(itemID);
        // The chest row's Cost field is the name key passed to ClassTable, and its IconName gives
        // the sprite.
        ClassRecord nameItem = Singleton<ClassTable>.Instance.Get(item.Cost);
        SetSprite(iconID, item.IconName);
        SetLabel(valueID, string.Format("x{0}", itemValue));
        SetLabel(nameID, nameItem.Text);
    }
    /// <summary>
    /// Same dispatch as SetRewardItemIcon but for the fixed first-clear slot, so its element names
    /// are written out directly instead of parsed.
    /// </summary>
    private void SetRewardFirstItemIcon(RewardType itemType, int itemID, int itemValue)
    {
        bool isCompComp = itemType == RewardType.Companion;
        UiElement rewardIcon = UiElement.StoryVictory_Icon_RewardFirst;
        // This starting value is always replaced in the branch below by the first-clear value
        // label of the chosen layout.
        UiElement rewardValue = UiElement.StoryVictory_Label_Reward1Value;
        UiElement rewardName = UiElement.StoryVictory_Label_RewardFirstName;
        UiElement rewardCompThumbnail = UiElement.StoryVictory_Thumbnail_RewardFirstComp;
        UiElement rewardCompBG = UiElement.StoryVictory_Sprite_RewardFirstCompElementBack;

        SetActive(UiElement.StoryVictory_Object_RewardFirstComp, isCompComp);
        SetActive(UiElement.StoryVictory_Object_RewardFirst, !isCompComp);

        if (isCompComp)
        {
            rewardValue = UiElement.StoryVictory_Label_RewardFirstCompValue;
            rewardName = UiElement.StoryVictory_Label_RewardFirstCompName;
        }
        else
        {
            rewardValue = UiElement.StoryVictory_Label_RewardFirstValue;
            rewardName = UiElement.StoryVictory_Label_RewardFirstName;
        }

        switch (itemType)
        {
            case RewardType.Money:
                SetRewardMoneyItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Companion:
                SetRewardCompanionItemIcon(rewardCompThumbnail, rewardCompBG, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.RandomBox:
                SetRewardRandomBoxItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.AttractionTool:
                SetRewardAttractionToolItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Rune:
                SetRewardRuneItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Stamina:
                SetRewardStaminaItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Ingredient:
                SetRewardIngredientItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Chest:
                SetRewardChestItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", itemType.GetType().Name, itemType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }
    /// <summary>
    /// Same dispatch for the single random-reward slot, with its own fixed elements.
    /// </summary>
    private void SetRewardRndItemIcon(RewardType itemType, int itemID, int itemValue)
    {
        bool isCompComp = itemType == RewardType.Companion;
        UiElement rewardIcon = UiElement.StoryVictory_Icon_RewardRnd;
        UiElement rewardValue = UiElement.StoryVictory_Label_RewardRndValue;
        UiElement rewardName = UiElement.StoryVictory_Label_RewardRndName;
        UiElement rewardCompThumbnail = UiElement.StoryVictory_Thumbnail_RewardRndComp;
        UiElement rewardCompBG = UiElement.StoryVictory_Sprite_RewardRndCompElementBack;

        SetActive(UiElement.StoryVictory_Object_RewardRndComp, isCompComp);
        SetActive(UiElement.StoryVictory_Object_RewardRnd, !isCompComp);

        if (isCompComp)
        {
            rewardValue = UiElement.StoryVictory_Label_RewardRndCompValue;
            rewardName = UiElement.StoryVictory_Label_RewardRndCompName;
        }
        else
        {
            rewardValue = UiElement.StoryVictory_Label_RewardRndValue;
            rewardName = UiElement.StoryVictory_Label_RewardRndName;
        }

        switch (itemType)
        {
            case RewardType.Money:
                SetRewardMoneyItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Companion:
                SetRewardCompanionItemIcon(rewardCompThumbnail, rewardCompBG, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.RandomBox:
                SetRewardRandomBoxItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.AttractionTool:
                SetRewardAttractionToolItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Rune:
                SetRewardRuneItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Stamina:
                SetRewardStaminaItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Ingredient:
                SetRewardIngredientItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            case RewardType.Chest:
                SetRewardChestItemIcon(rewardIcon, rewardValue, rewardName, itemID, itemValue);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", itemType.GetType().Name, itemType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }
    public void OnCommonPanelToggled(bool isActive)
    {
        SetCommonPanelActive(isActive);
    }
    /// <summary>
    /// Maps each multiplier to a timeScale: Speed1x → 1, x2 → 1.25, x3 → 1.5. It sets the matching
    /// skin and plays the change animation, then stores the multiplier on BattlePhaseManager, where
    /// the speed button and unpause read it.
    /// </summary>
    public void SetBattleSpeed(Multiplier speedType)
    {
        string skinName = string.Empty;
        switch (speedType)
        {
            case Multiplier.Speed1x:
                Time.timeScale = 1f;
                skinName = "Speedx1";
                break;
            case Multiplier.x2:
                Time.timeScale = 1.25f;
                skinName = "Speedx2";
                break;
            case Multiplier.x3:
                Time.timeScale = 1.5f;
                skinName = "Speedx3";
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", speedType.GetType().Name, speedType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                // An unknown multiplier reports an error and returns before the skin or the stored
                // speed changes; timeScale keeps its previous value.
                return;
        }
        _spine_Speed.ApplySkin(skinName);
        _spine_Speed.PlayAnimation(EffectNames.ChangeSpeedState, false);
        _spine_Speed.QueueAnimation(EffectNames.Idle, true);
        // The stored value is what OnToggle_Button_Speed steps from and what
        // SetExitPanelActive(false) restores after a pause.
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battlePlaySpeedType = speedType;
    }
}
