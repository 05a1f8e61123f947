/*
 * Runs the battle-mode selection screen. It has a story map whose episode buttons open an episode
 * panel, an element-mode panel with a stage grid, reward info and a background video, and a menu
 * of shortcuts to the modes last played. RefreshBattleView closes both panels, takes the episode
 * from the player's last story or sub-story stage, and builds the map for it. Opening an episode
 * instantiates a route prefab and sub-story prefabs, which closeModeStoryPanel or the next refresh
 * destroys. Many widgets are found at run time by formatting a name and parsing it into
 * BattleUiId, so enum names and format strings must match. Update recomputes the element bonus
 * each server day, and EnterMode records the chosen stage before opening the deck screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

/// <summary>
/// UIForm supplies the widget helpers (GetWidget, SetLabel, SetActiveObject, SetIcon,
/// RegisterAction) and the lifecycle hooks overridden below. InitializeControls, BindButtonEvents,
/// SetupElementGrid, RefreshBattleView and ReleaseBattleView each call their base version first;
/// Update does not.
/// </summary>
public class BattleDlg : UIForm
{
	/// <summary>
	/// Every widget id the dialog touches. Several methods build member names such as
	/// "Battle_Object_Step{0}Able" or "ModeStory_Label_RFS{0}Amount" and parse them with
	/// UiHelper.ParseEnum. Renaming, removing or renumbering the numbered members therefore breaks
	/// those lookups even though the compiler will not complain.
	/// </summary>
	public enum BattleUiId
	{
		Battle_Label_LastModeStory,

		Battle_Label_LastModeElement,

		Battle_Label_LastModeAncientGod,

		Battle_Label_LastModeChallenge,

		Battle_Label_TermMenuShop,

		Battle_Button_Return,

		Battle_Button_MenuFold,

		Battle_Button_MenuSpread,

		Battle_Button_MenuCollection,

		Battle_Button_ModeElement,

		Battle_Button_ModeAncientGod,

		Battle_Button_ModeChallenge,

		Battle_Button_ModeArena,

		Battle_Button_ModeEvent,

		Battle_Button_LastMenuModeStory,

		Battle_Button_UnableLastMenuModeStory,

		Battle_Button_LastMenuModeElement,

		Battle_Button_UnableLastMenuModeElement,

		Battle_Button_MenuShop,

		Battle_Button_LastMenuModeAncientGod,

		Battle_Button_UnableLastMenuModeAncientGod,

		Battle_Button_LastMenuModeChallenge,

		Battle_Button_UnableLastMenuModeChallenge,

		Battle_Button_MSModeArena,

		Battle_Object_MenuSpread,

		Battle_Object_MenuFold,

		/// <summary>
		/// Forty episode buttons. BindButtonEvents wires Battle_Button_StepN to a handler that
		/// calls openModeStoryEpisode(N), so the button number is the episode number.
		/// </summary>
		Battle_Button_Step1,

		Battle_Button_Step2,

		Battle_Button_Step3,

		Battle_Button_Step4,

		Battle_Button_Step5,

		Battle_Button_Step6,

		Battle_Button_Step7,

		Battle_Button_Step8,

		Battle_Button_Step9,

		Battle_Button_Step10,

		Battle_Button_Step11,

		Battle_Button_Step12,

		Battle_Button_Step13,

		Battle_Button_Step14,

		Battle_Button_Step15,

		Battle_Button_Step16,

		Battle_Button_Step17,

		Battle_Button_Step18,

		Battle_Button_Step19,

		Battle_Button_Step20,

		Battle_Button_Step21,

		Battle_Button_Step22,

		Battle_Button_Step23,

		Battle_Button_Step24,

		Battle_Button_Step25,

		Battle_Button_Step26,

		Battle_Button_Step27,

		Battle_Button_Step28,

		Battle_Button_Step29,

		Battle_Button_Step30,

		Battle_Button_Step31,

		Battle_Button_Step32,

		Battle_Button_Step33,

		Battle_Button_Step34,

		Battle_Button_Step35,

		Battle_Button_Step36,

		Battle_Button_Step37,

		Battle_Button_Step38,

		Battle_Button_Step39,

		Battle_Button_Step40,

		/// <summary>
		/// Map paging buttons. refreshStoryMap hides Previous on the first map page and hides Next
		/// when the ModeStepTable has no story rows for the following page.
		/// </summary>
		Battle_Button_StepPrevious,

		Battle_Button_StepNext,

		Battle_Floor_StoryMap,

		/// <summary>
		/// Exactly one of these four groups is shown per map page: the group whose enum name equals
		/// the StoryMap row's SecondText string.
		/// </summary>
		Battle_Object_AreaGroup1,

		Battle_Object_AreaGroup2,

		Battle_Object_AreaGroup3,

		Battle_Object_AreaGroup4,

		/// <summary>
		/// Reachable-episode markers, one per episode. refreshStoryMap shows either StepNAble or
		/// StepNUnable for every episode, never both.
		/// </summary>
		Battle_Object_Step1Able,

		Battle_Object_Step2Able,

		Battle_Object_Step3Able,

		Battle_Object_Step4Able,

		Battle_Object_Step5Able,

		Battle_Object_Step6Able,

		Battle_Object_Step7Able,

		Battle_Object_Step8Able,

		Battle_Object_Step9Able,

		Battle_Object_Step10Able,

		Battle_Object_Step11Able,

		Battle_Object_Step12Able,

		Battle_Object_Step13Able,

		Battle_Object_Step14Able,

		Battle_Object_Step15Able,

		Battle_Object_Step16Able,

		Battle_Object_Step17Able,

		Battle_Object_Step18Able,

		Battle_Object_Step19Able,

		Battle_Object_Step20Able,

		Battle_Object_Step21Able,

		Battle_Object_Step22Able,

		Battle_Object_Step23Able,

		Battle_Object_Step24Able,

		Battle_Object_Step25Able,

		Battle_Object_Step26Able,

		Battle_Object_Step27Able,

		Battle_Object_Step28Able,

		Battle_Object_Step29Able,

		Battle_Object_Step30Able,

		Battle_Object_Step31Able,

		Battle_Object_Step32Able,

		Battle_Object_Step33Able,

		Battle_Object_Step34Able,

		Battle_Object_Step35Able,

		Battle_Object_Step36Able,

		Battle_Object_Step37Able,

		Battle_Object_Step38Able,

		Battle_Object_Step39Able,

		Battle_Object_Step40Able,

		Battle_Object_Step1Unable,

		Battle_Object_Step2Unable,

		Battle_Object_Step3Unable,

		Battle_Object_Step4Unable,

		Battle_Object_Step5Unable,

		Battle_Object_Step6Unable,

		Battle_Object_Step7Unable,

		Battle_Object_Step8Unable,

		Battle_Object_Step9Unable,

		Battle_Object_Step10Unable,

		Battle_Object_Step11Unable,

		Battle_Object_Step12Unable,

		Battle_Object_Step13Unable,

		Battle_Object_Step14Unable,

		Battle_Object_Step15Unable,

		Battle_Object_Step16Unable,

		Battle_Object_Step17Unable,

		Battle_Object_Step18Unable,

		Battle_Object_Step19Unable,

		Battle_Object_Step20Unable,

		Battle_Object_Step21Unable,

		Battle_Object_Step22Unable,

		Battle_Object_Step23Unable,

		Battle_Object_Step24Unable,

		Battle_Object_Step25Unable,

		Battle_Object_Step26Unable,

		Battle_Object_Step27Unable,

		Battle_Object_Step28Unable,

		Battle_Object_Step29Unable,

		Battle_Object_Step30Unable,

		Battle_Object_Step31Unable,

		Battle_Object_Step32Unable,

		Battle_Object_Step33Unable,

		Battle_Object_Step34Unable,

		Battle_Object_Step35Unable,

		Battle_Object_Step36Unable,

		Battle_Object_Step37Unable,

		Battle_Object_Step38Unable,

		Battle_Object_Step39Unable,

		Battle_Object_Step40Unable,

		Battle_Panel_ModeStory,

		/// <summary>
		/// The RS-numbered widgets belong to ModeStory_Object_RewardSlot1-4, and the RFS-numbered
		/// widgets belong to ModeStory_Object_RewardFirstSlot1-4. refreshModeStoryRewardInfo pairs
		/// them by number.
		/// </summary>
		ModeStory_Sprite_RS1CISlotElement,

		ModeStory_Sprite_RS2CISlotElement,

		ModeStory_Sprite_RS3CISlotElement,

		ModeStory_Sprite_RS4CISlotElement,

		ModeStory_Sprite_RFS1CISlotElement,

		ModeStory_Sprite_RFS2CISlotElement,

		ModeStory_Sprite_RFS3CISlotElement,

		ModeStory_Sprite_RFS4CISlotElement,

		ModeStory_Icon_RS1Reward,

		ModeStory_Icon_RS2Reward,

		ModeStory_Icon_RS3Reward,

		ModeStory_Icon_RS4Reward,

		ModeStory_Icon_RS1CISlotClass,

		ModeStory_Icon_RS2CISlotClass,

		ModeStory_Icon_RS3CISlotClass,

		ModeStory_Icon_RS4CISlotClass,

		ModeStory_Icon_RFS1GetRewardFirst,

		ModeStory_Icon_RFS2GetRewardFirst,

		ModeStory_Icon_RFS3GetRewardFirst,

		ModeStory_Icon_RFS4GetRewardFirst,

		ModeStory_Icon_RFS1Reward,

		ModeStory_Icon_RFS2Reward,

		ModeStory_Icon_RFS3Reward,

		ModeStory_Icon_RFS4Reward,

		ModeStory_Icon_RFS1CISlotClass,

		ModeStory_Icon_RFS2CISlotClass,

		ModeStory_Icon_RFS3CISlotClass,

		ModeStory_Icon_RFS4CISlotClass,

		ModeStory_UI2DSprite_RS1CIThumbnail,

		ModeStory_UI2DSprite_RS2CIThumbnail,

		ModeStory_UI2DSprite_RS3CIThumbnail,

		ModeStory_UI2DSprite_RS4CIThumbnail,

		ModeStory_UI2DSprite_RFS1CIThumbnail,

		ModeStory_UI2DSprite_RFS2CIThumbnail,

		ModeStory_UI2DSprite_RFS3CIThumbnail,

		ModeStory_UI2DSprite_RFS4CIThumbnail,

		ModeStory_Label_EpisodeName,

		ModeStory_Label_RS1Amount,

		ModeStory_Label_RS2Amount,

		ModeStory_Label_RS3Amount,

		ModeStory_Label_RS4Amount,

		ModeStory_Label_RFS1Amount,

		ModeStory_Label_RFS2Amount,

		ModeStory_Label_RFS3Amount,

		ModeStory_Label_RFS4Amount,

		ModeStory_Label_RFS1RewardStageName,

		ModeStory_Label_RFS2RewardStageName,

		ModeStory_Label_RFS3RewardStageName,

		ModeStory_Label_RFS4RewardStageName,

		ModeStory_Button_StepPrevious,

		ModeStory_Button_StepNext,

		ModeStory_Button_Close,

		ModeStory_Button_RewardInfo,

		ModeStory_Button_RIClose,

		ModeStory_UIPosition_StoryRoadPos,

		ModeStory_Object_RewardSlot1,

		ModeStory_Object_RewardSlot2,

		ModeStory_Object_RewardSlot3,

		ModeStory_Object_RewardSlot4,

		ModeStory_Object_RewardFirstSlot1,

		ModeStory_Object_RewardFirstSlot2,

		ModeStory_Object_RewardFirstSlot3,

		ModeStory_Object_RewardFirstSlot4,

		ModeStory_Object_RS1CompanionInfo,

		ModeStory_Object_RS2CompanionInfo,

		ModeStory_Object_RS3CompanionInfo,

		ModeStory_Object_RS4CompanionInfo,

		ModeStory_Object_RFS1CompanionInfo,

		ModeStory_Object_RFS2CompanionInfo,

		ModeStory_Object_RFS3CompanionInfo,

		ModeStory_Object_RFS4CompanionInfo,

		ModeStory_Panel_RewardInfo,

		Battle_Panel_ModeElement,

		/// <summary>
		/// Selection highlights for the five element buttons. selectElementType shows the one whose
		/// number equals the selected element's numeric value.
		/// </summary>
		ModeElement_Sprite_ElementStep1Select,

		ModeElement_Sprite_ElementStep2Select,

		ModeElement_Sprite_ElementStep3Select,

		ModeElement_Sprite_ElementStep4Select,

		ModeElement_Sprite_ElementStep5Select,

		ModeElement_Sprite_RS1CISlotElement,

		ModeElement_Sprite_RS2CISlotElement,

		ModeElement_Sprite_RS3CISlotElement,

		ModeElement_Sprite_RS4CISlotElement,

		ModeElement_Sprite_RFS1CISlotElement,

		ModeElement_Sprite_RFS2CISlotElement,

		ModeElement_Sprite_RFS3CISlotElement,

		ModeElement_Sprite_RFS4CISlotElement,

		ModeElement_Icon_RS1Reward,

		ModeElement_Icon_RS2Reward,

		ModeElement_Icon_RS3Reward,

		ModeElement_Icon_RS4Reward,

		ModeElement_Icon_RFS1Reward,

		ModeElement_Icon_RFS2Reward,

		ModeElement_Icon_RFS3Reward,

		ModeElement_Icon_RFS4Reward,

		ModeElement_Icon_RS1CISlotClass,

		ModeElement_Icon_RS2CISlotClass,

		ModeElement_Icon_RS3CISlotClass,

		ModeElement_Icon_RS4CISlotClass,

		ModeElement_Icon_RFS1CISlotClass,

		ModeElement_Icon_RFS2CISlotClass,

		ModeElement_Icon_RFS3CISlotClass,

		ModeElement_Icon_RFS4CISlotClass,

		ModeElement_Icon_RFS1GetRewardFirst,

		ModeElement_Icon_RFS2GetRewardFirst,

		ModeElement_Icon_RFS3GetRewardFirst,

		ModeElement_Icon_RFS4GetRewardFirst,

		ModeElement_UI2DSprite_RS1CIThumbnail,

		ModeElement_UI2DSprite_RS2CIThumbnail,

		ModeElement_UI2DSprite_RS3CIThumbnail,

		ModeElement_UI2DSprite_RS4CIThumbnail,

		ModeElement_UI2DSprite_RFS1CIThumbnail,

		ModeElement_UI2DSprite_RFS2CIThumbnail,

		ModeElement_UI2DSprite_RFS3CIThumbnail,

		ModeElement_UI2DSprite_RFS4CIThumbnail,

		/// <summary>
		/// Names for the element buttons. openModeElement fills one label per SkillElement value
		/// from the "ModeElement_StepType_{n}" text keys.
		/// </summary>
		ModeElement_Label_TermStepType_1,

		ModeElement_Label_TermStepType_2,

		ModeElement_Label_TermStepType_3,

		ModeElement_Label_TermStepType_4,

		ModeElement_Label_TermStepType_5,

		ModeElement_Label_TimeLeft,

		ModeElement_Label_TermModeName,

		ModeElement_Label_ESITermStepType,

		ModeElement_Label_InfoModeName,

		ModeElement_Label_InfoModeDesc,

		ModeElement_Label_RS1Amount,

		ModeElement_Label_RS2Amount,

		ModeElement_Label_RS3Amount,

		ModeElement_Label_RS4Amount,

		ModeElement_Label_RFS1Amount,

		ModeElement_Label_RFS2Amount,

		ModeElement_Label_RFS3Amount,

		ModeElement_Label_RFS4Amount,

		ModeElement_Label_RFS1RewardStageName,

		ModeElement_Label_RFS2RewardStageName,

		ModeElement_Label_RFS3RewardStageName,

		ModeElement_Label_RFS4RewardStageName,

		ModeElement_Button_Close,

		ModeElement_Button_RewardInfo,

		ModeElement_Button_RIClose,

		ModeElement_Button_ElementStep1,

		ModeElement_Button_ElementStep2,

		ModeElement_Button_ElementStep3,

		ModeElement_Button_ElementStep4,

		ModeElement_Button_ElementStep5,

		ModeElement_Grid_ElementStage,

		/// <summary>
		/// The transform where both element videos are placed. playModeElementVideo passes it to
		/// each VideoPlayer2.Load.
		/// </summary>
		ModeElement_VideoPosition_Video,

		ModeElement_Object_BonusAble,

		ModeElement_Object_RewardSlot1,

		ModeElement_Object_RewardSlot2,

		ModeElement_Object_RewardSlot3,

		ModeElement_Object_RewardSlot4,

		ModeElement_Object_RewardFirstSlot1,

		ModeElement_Object_RewardFirstSlot2,

		ModeElement_Object_RewardFirstSlot3,

		ModeElement_Object_RewardFirstSlot4,

		ModeElement_Object_RS1CompanionInfo,

		ModeElement_Object_RS2CompanionInfo,

		ModeElement_Object_RS3CompanionInfo,

		ModeElement_Object_RS4CompanionInfo,

		ModeElement_Object_RFS1CompanionInfo,

		ModeElement_Object_RFS2CompanionInfo,

		ModeElement_Object_RFS3CompanionInfo,

		ModeElement_Object_RFS4CompanionInfo,

		ModeElement_Panel_RewardInfo,

		ModeElement_Floor_Video
	}

	/// <summary>
	/// Whether the side menu is spread (Unfold) or collapsed (Fold). setToggleFold keeps the two
	/// menu objects in step with it.
	/// </summary>
	private enum ToggleFoldType
	{
		Unfold,

		Fold
	}

	/// <summary>
	/// Scrolling grid of element stages, cached in InitializeControls. Its data list is
	/// infinityGridAddData.
	/// </summary>
	private ScrollGrid.InfinityGrid infinityGrid;

	/// <summary>
	/// The running video coroutine. It is kept so that selectElementType and closeModeElementPanel
	/// can stop it before a stale coroutine starts the loop video.
	/// </summary>
	private IEnumerator playModeElementBackGroundIEnum;

	/// <summary>
	/// The next server-time midnight after the last bonus refresh. It starts at DateTime.MinValue,
	/// so the first visible Update sees a negative span and refreshes the bonus at once.
	/// </summary>
	private DateTime curModeElementReleaseEndDayTime;

	/// <summary>
	/// Set by refreshElementBonus. While true, Update writes the remaining time into
	/// ModeElement_Label_TimeLeft.
	/// </summary>
	private bool isElementBonusActive;

	/// <summary>
	/// Written by setToggleFold. It starts as Unfold, and RefreshBattleView sets Unfold again.
	/// </summary>
	private BattleDlg.ToggleFoldType curToggleFoldType = BattleDlg.ToggleFoldType.Unfold;

	/// <summary>
	/// The route prefab instantiated for the open episode. It is destroyed and nulled before
	/// another is made and when the story panel closes.
	/// </summary>
	private DAPUIBattleModeStoryEpiosde curModeStoryStartButtonMovie;

	/// <summary>
	/// Despite its name, this holds an episode number, not a stage table index. The episode panel's
	/// Previous and Next buttons change it by one, and reward info and map refresh read it.
	/// </summary>
	private int curStoryEpisodeTableIndex;

	/// <summary>
	/// Id of the StoryMap row whose spines are currently built. Zero means none, and
	/// RefreshBattleView resets it to zero so the next refreshStoryMap rebuilds the spines.
	/// </summary>
	private int curSelectModeStoryEpisodeIndex;

	/// <summary>
	/// The value last passed to refreshStoryMap, which the map's own Previous and Next buttons step
	/// from.
	/// </summary>
	private int curStoryMapEpisodeNo;

	/// <summary>
	/// Road spine for the current map page. It is recreated through createMapSpine and released in
	/// ReleaseBattleView.
	/// </summary>
	private SpineCharacterView battleModeBackgroundRoadSpine = new SpineCharacterView();

	/// <summary>
	/// One area spine per item of the current StoryMap row. The whole list is released and cleared
	/// before a new page is built.
	/// </summary>
	private List<SpineCharacterView> battleModeBackgroundAreaSpineList = new List<SpineCharacterView>();

	/// <summary>
	/// Backing data for infinityGrid. It must match the grid's contents, because
	/// refreshElementStageGrid removes exactly this many items before clearing it.
	/// </summary>
	private List<object> infinityGridAddData = new List<object>();

	/// <summary>
	/// The intro video, played once. modeElementLoopVideo takes over when it ends.
	/// </summary>
	private VideoPlayer2 modeElementIntroVideo = new VideoPlayer2();

	private VideoPlayer2 modeElementLoopVideo = new VideoPlayer2();

	/// <summary>
	/// Currently selected element. It also decides which weekday earns the element bonus in
	/// refreshElementBonus.
	/// </summary>
	private SkillElement curElementType = SkillElement.Fire;

	/// <summary>
	/// Sub-story prefabs instantiated for the open episode. They are destroyed in
	/// closeModeStoryPanel and at the start of each episode refresh.
	/// </summary>
	private List<DAPUIBattleModeSubStory> dAPUIBattleModeSubStoryEpiosdeList = new List<DAPUIBattleModeSubStory>();

	public override void InitializeControls()
	{
		base.InitializeControls();
		// The enum is registered before the first GetWidget lookup below. SetupElementGrid and
		// refreshElementStageGrid assume infinityGrid was cached here.
		RegisterEnum<BattleDlg.BattleUiId>();
		infinityGrid = GetWidget<ScrollGrid.InfinityGrid>(BattleUiId.ModeElement_Grid_ElementStage);
	}

	public override void BindButtonEvents()
	{
		// Maps each button id to its click handler. The forty episode buttons each get their own
		// handler, since each passes a fixed episode number.
		base.BindButtonEvents();
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Return, onClickReturn);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_MenuFold, onClickMenuFold);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_MenuSpread, onClickMenuSpread);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_MenuShop, onClickShop);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_MenuCollection, onClickToggleCollection);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_ModeElement, onClickModeElement);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_ModeAncientGod, onClickModeAncientGod);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_ModeChallenge, onClickModeChallenge);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_ModeArena, onClickModeArena);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_ModeEvent, onClickModeEvent);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_LastMenuModeStory, onClickLastModeStory);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_UnableLastMenuModeStory, onClickUnableLastModeStory);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_LastMenuModeElement, onClickLastModeElement);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_UnableLastMenuModeElement, onClickUnableLastModeElement);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_LastMenuModeAncientGod, onClickLastModeAncientGod);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_UnableLastMenuModeAncientGod, onClickUnableLastModeAncientGod);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_LastMenuModeChallenge, onClickLastModeChallenge);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_UnableLastMenuModeChallenge, onClickUnableLastModeChallenge);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_MSModeArena, onClickMSModeArena);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step1, onClickModeStoryEpisodeStep1);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step2, onClickModeStoryEpisodeStep2);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step3, onClickModeStoryEpisodeStep3);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step4, onClickModeStoryEpisodeStep4);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step5, onClickModeStoryEpisodeStep5);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step6, onClickModeStoryEpisodeStep6);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step7, onClickModeStoryEpisodeStep7);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step8, onClickModeStoryEpisodeStep8);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step9, onClickModeStoryEpisodeStep9);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step10, onClickModeStoryEpisodeStep10);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step11, onClickModeStoryEpisodeStep11);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step12, onClickModeStoryEpisodeStep12);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step13, onClickModeStoryEpisodeStep13);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step14, onClickModeStoryEpisodeStep14);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step15, onClickModeStoryEpisodeStep15);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step16, onClickModeStoryEpisodeStep16);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step17, onClickModeStoryEpisodeStep17);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step18, onClickModeStoryEpisodeStep18);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step19, onClickModeStoryEpisodeStep19);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step20, onClickModeStoryEpisodeStep20);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step21, onClickModeStoryEpisodeStep21);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step22, onClickModeStoryEpisodeStep22);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step23, onClickModeStoryEpisodeStep23);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step24, onClickModeStoryEpisodeStep24);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step25, onClickModeStoryEpisodeStep25);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step26, onClickModeStoryEpisodeStep26);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step27, onClickModeStoryEpisodeStep27);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step28, onClickModeStoryEpisodeStep28);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step29, onClickModeStoryEpisodeStep29);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step30, onClickModeStoryEpisodeStep30);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step31, onClickModeStoryEpisodeStep31);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step32, onClickModeStoryEpisodeStep32);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step33, onClickModeStoryEpisodeStep33);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step34, onClickModeStoryEpisodeStep34);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step35, onClickModeStoryEpisodeStep35);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step36, onClickModeStoryEpisodeStep36);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step37, onClickModeStoryEpisodeStep37);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step38, onClickModeStoryEpisodeStep38);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step39, onClickModeStoryEpisodeStep39);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_Step40, onClickModeStoryEpisodeStep40);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_StepPrevious, onClickPrevious);
		RegisterAction<UIButton>(BattleUiId.Battle_Button_StepNext, onClickNext);
		RegisterAction<UIButton>(BattleUiId.ModeStory_Button_Close, onClickCancelEpisodeInfo);
		RegisterAction<UIButton>(BattleUiId.ModeStory_Button_StepPrevious, onClickModeStoryPrevious);
		RegisterAction<UIButton>(BattleUiId.ModeStory_Button_StepNext, onClickModeStoryNext);
		RegisterAction<UIButton>(BattleUiId.ModeStory_Button_RewardInfo, onClickViewRewardInfo);
		RegisterAction<UIButton>(BattleUiId.ModeStory_Button_RIClose, onClickCancelRewardInfo);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_Close, onClickCancelModeElementInfo);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_RewardInfo, onClickViewModeElementRewardInfo);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_RIClose, onClickCancelModeElementRewardInfo);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_ElementStep1, onClickModeElementElementStep1);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_ElementStep2, onClickModeElementElementStep2);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_ElementStep3, onClickModeElementElementStep3);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_ElementStep4, onClickModeElementElementStep4);
		RegisterAction<UIButton>(BattleUiId.ModeElement_Button_ElementStep5, onClickModeElementElementStep5);
	}

	/// <summary>
	/// Runs every frame while the dialog is visible, even when the element panel is closed.
	/// </summary>
	public override void Update()
	{
		if (Visible)
		{
			// Server time is used rather than device time, so the daily bonus does not follow the
			// player's clock.
			DateTime now = UserData2.GetServerTime();

			// Time left until the stored midnight. For example, at 21:15 with the stored value at
			// the next 00:00, the span is 2:45.
			TimeSpan timeSpan = curModeElementReleaseEndDayTime - now;

			// Once midnight has passed the span is negative, and refreshElementBonus picks the new
			// day's bonus and moves the deadline to the following midnight. The label below still
			// formats the span computed before that refresh.
			if (timeSpan.TotalMilliseconds < 0.0)
			{
				refreshElementBonus();
			}

			if (isElementBonusActive)
			{
				SetLabel(BattleUiId.ModeElement_Label_TimeLeft, UiHelper.FormatRemainTime(timeSpan));
			}
		}
	}

	/// <summary>
	/// Prepares the element-stage grid. It attaches the cell behaviour to the grid's template item,
	/// hides the template itself, and starts the grid with the empty data list.
	/// </summary>
	public override void SetupElementGrid()
	{
		base.SetupElementGrid();
		// The grid appears to build its cells from this template, so the cell component is added
		// to the template once here rather than per cell.
		infinityGrid.LayoutSettings.item.AddComponent<BattleModeElementStageGridItem>();
		infinityGrid.LayoutSettings.item.SetActive(false);
		// The list is cleared before being handed to the grid, so the grid and infinityGridAddData
		// start in step.
		infinityGridAddData.Clear();
		infinityGrid.SetData(infinityGridAddData, infinityGrid.LayoutSettings.item);
	}

	/// <summary>
	/// Resets the screen to its default state. Both panels close, the menu spreads, the last-mode
	/// shortcuts refresh, and the map is rebuilt for the player's current episode.
	/// </summary>
	public override void RefreshBattleView()
	{
		base.RefreshBattleView();
		closeModeStoryPanel();
		closeModeElementPanel();
		setToggleFold(BattleDlg.ToggleFoldType.Unfold);
		refreshLastModeMenu();
		// Setting this to zero makes refreshStoryMap treat the map as unbuilt and recreate its
		// spines.
		curSelectModeStoryEpisodeIndex = 0;

		// The last main-story stage takes precedence. The last sub-story stage is used only if no
		// main-story stage is recorded, and episode 1 is the fallback when neither is.
		if (Singleton<UserData2>.Instance.lastStoryTableIndex != 0)
		{
			StoryStageData storyStageData = Singleton<StageRepository>.Instance.Get(Singleton<UserData2>.Instance.lastStoryTableIndex);
			curStoryEpisodeTableIndex = storyStageData.EpisodeNo;
		}
		else if (Singleton<UserData2>.Instance.lastSubStoryTableIndex != 0)
		{
			// A sub-story record's Format names its group. The first record of that group gives,
			// through Offset, a story stage whose EpisodeNo becomes the current episode.
			SaveRecord subStoryStage = Singleton<SubStoryTable>.Instance.Get(Singleton<UserData2>.Instance.lastSubStoryTableIndex);
			List<SaveRecord> list = Singleton<SubStoryTable>.Instance.FindByGroup(subStoryStage.Format);
			StoryStageData storyStageData2 = Singleton<StageRepository>.Instance.Get(list[0].Offset);
			curStoryEpisodeTableIndex = storyStageData2.EpisodeNo;
		}
		else
		{
			curStoryEpisodeTableIndex = 1;
		}
		// The map page is the Width value of the episode's story ModeStep row, not the episode
		// number itself.
		ModeStep modeStep = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Story, curStoryEpisodeTableIndex);
		refreshStoryMap(modeStep.Width);
	}

	/// <summary>
	/// Releases the map spines and closes both panels, which also destroys the episode prefabs and
	/// stops the videos.
	/// </summary>
	public override void ReleaseBattleView()
	{
		base.ReleaseBattleView();
		battleModeBackgroundRoadSpine.Release();

		if (battleModeBackgroundAreaSpineList.Count != 0)
		{
			for (int i = 0; i < battleModeBackgroundAreaSpineList.Count; i++)
			{
				battleModeBackgroundAreaSpineList[i].Release();
				// Slots are nulled before Clear, so no entry keeps a released view.
				battleModeBackgroundAreaSpineList[i] = null;
			}

			battleModeBackgroundAreaSpineList.Clear();
		}
		closeModeStoryPanel();
		closeModeElementPanel();
	}

	private void onClickReturn()
	{
		LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.LobbyDlg);
	}

	private void onClickMenuFold()
	{
		setToggleFold(BattleDlg.ToggleFoldType.Fold);
	}

	private void onClickMenuSpread()
	{
		setToggleFold(BattleDlg.ToggleFoldType.Unfold);
	}

	private void onClickShop()
	{
		LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.ShopDlg);
	}

	private void onClickToggleCollection()
	{
		UiHelper.ShowComingSoon();
	}

	/// <summary>
	/// Same behaviour as onClickLastModeElement. It opens element mode at the last element stage,
	/// or at the first element row when none is recorded.
	/// </summary>
	private void onClickModeElement()
	{
		OpenMode(ContentCategory.Element, Singleton<UserData2>.Instance.lastElementTableIndex);
	}

	private void onClickModeAncientGod()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickModeChallenge()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickModeArena()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickModeEvent()
	{
		UiHelper.ShowComingSoon();
	}

	/// <summary>
	/// Reopens the episode of the last played stage, using the same precedence as
	/// RefreshBattleView. When neither index is set it does nothing, but refreshLastModeMenu hides
	/// this button in that case.
	/// </summary>
	private void onClickLastModeStory()
	{
		if (Singleton<UserData2>.Instance.lastStoryTableIndex != 0)
		{
			StoryStageData storyStageData = Singleton<StageRepository>.Instance.Get(Singleton<UserData2>.Instance.lastStoryTableIndex);
			openModeStoryEpisode(storyStageData.EpisodeNo);
		}
		else if (Singleton<UserData2>.Instance.lastSubStoryTableIndex != 0)
		{
			SaveRecord subStoryStage = Singleton<SubStoryTable>.Instance.Get(Singleton<UserData2>.Instance.lastSubStoryTableIndex);
			// For a sub-story the main episode is found through the first stage's Offset, as in
			// RefreshBattleView.
			List<SaveRecord> list = Singleton<SubStoryTable>.Instance.FindByGroup(subStoryStage.Format);
			StoryStageData storyStageData2 = Singleton<StageRepository>.Instance.Get(list[0].Offset);
			openModeStoryEpisode(storyStageData2.EpisodeNo);
		}
	}

	private void onClickUnableLastModeStory()
	{
		// Passing 0 makes OpenMode fall back to story stage row 1.
		OpenMode(ContentCategory.Story, 0);
	}

	private void onClickLastModeElement()
	{
		OpenMode(ContentCategory.Element, Singleton<UserData2>.Instance.lastElementTableIndex);
	}

	private void onClickUnableLastModeElement()
	{
		// Index 0 makes openModeElement use ElementTable2 row 1 to choose the element.
		OpenMode(ContentCategory.Element, 0);
	}

	private void onClickLastModeAncientGod()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickUnableLastModeAncientGod()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickLastModeChallenge()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickUnableLastModeChallenge()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickMSModeArena()
	{
		UiHelper.ShowComingSoon();
	}

	private void onClickModeStoryEpisodeStep1()
	{
		openModeStoryEpisode(1);
	}

	private void onClickModeStoryEpisodeStep2()
	{
		openModeStoryEpisode(2);
	}

	private void onClickModeStoryEpisodeStep3()
	{
		openModeStoryEpisode(3);
	}

	private void onClickModeStoryEpisodeStep4()
	{
		openModeStoryEpisode(4);
	}

	private void onClickModeStoryEpisodeStep5()
	{
		openModeStoryEpisode(5);
	}

	private void onClickModeStoryEpisodeStep6()
	{
		openModeStoryEpisode(6);
	}

	private void onClickModeStoryEpisodeStep7()
	{
		openModeStoryEpisode(7);
	}

	private void onClickModeStoryEpisodeStep8()
	{
		openModeStoryEpisode(8);
	}

	private void onClickModeStoryEpisodeStep9()
	{
		openModeStoryEpisode(9);
	}

	private void onClickModeStoryEpisodeStep10()
	{
		openModeStoryEpisode(10);
	}

	private void onClickModeStoryEpisodeStep11()
	{
		openModeStoryEpisode(11);
	}

	private void onClickModeStoryEpisodeStep12()
	{
		openModeStoryEpisode(12);
	}

	private void onClickModeStoryEpisodeStep13()
	{
		openModeStoryEpisode(13);
	}

	private void onClickModeStoryEpisodeStep14()
	{
		openModeStoryEpisode(14);
	}

	private void onClickModeStoryEpisodeStep15()
	{
		openModeStoryEpisode(15);
	}

	private void onClickModeStoryEpisodeStep16()
	{
		openModeStoryEpisode(16);
	}

	private void onClickModeStoryEpisodeStep17()
	{
		openModeStoryEpisode(17);
	}

	private void onClickModeStoryEpisodeStep18()
	{
		openModeStoryEpisode(18);
	}

	private void onClickModeStoryEpisodeStep19()
	{
		openModeStoryEpisode(19);
	}

	private void onClickModeStoryEpisodeStep20()
	{
		openModeStoryEpisode(20);
	}

	private void onClickModeStoryEpisodeStep21()
	{
		openModeStoryEpisode(21);
	}

	private void onClickModeStoryEpisodeStep22()
	{
		openModeStoryEpisode(22);
	}

	private void onClickModeStoryEpisodeStep23()
	{
		openModeStoryEpisode(23);
	}

	private void onClickModeStoryEpisodeStep24()
	{
		openModeStoryEpisode(24);
	}

	private void onClickModeStoryEpisodeStep25()
	{
		openModeStoryEpisode(25);
	}

	private void onClickModeStoryEpisodeStep26()
	{
		openModeStoryEpisode(26);
	}

	private void onClickModeStoryEpisodeStep27()
	{
		openModeStoryEpisode(27);
	}

	private void onClickModeStoryEpisodeStep28()
	{
		openModeStoryEpisode(28);
	}

	private void onClickModeStoryEpisodeStep29()
	{
		openModeStoryEpisode(29);
	}

	private void onClickModeStoryEpisodeStep30()
	{
		openModeStoryEpisode(30);
	}

	private void onClickModeStoryEpisodeStep31()
	{
		openModeStoryEpisode(31);
	}

	private void onClickModeStoryEpisodeStep32()
	{
		openModeStoryEpisode(32);
	}

	private void onClickModeStoryEpisodeStep33()
	{
		openModeStoryEpisode(33);
	}

	private void onClickModeStoryEpisodeStep34()
	{
		openModeStoryEpisode(34);
	}

	private void onClickModeStoryEpisodeStep35()
	{
		openModeStoryEpisode(35);
	}

	private void onClickModeStoryEpisodeStep36()
	{
		openModeStoryEpisode(36);
	}

	private void onClickModeStoryEpisodeStep37()
	{
		openModeStoryEpisode(37);
	}

	private void onClickModeStoryEpisodeStep38()
	{
		openModeStoryEpisode(38);
	}

	private void onClickModeStoryEpisodeStep39()
	{
		openModeStoryEpisode(39);
	}

	private void onClickModeStoryEpisodeStep40()
	{
		openModeStoryEpisode(40);
	}

	/// <summary>
	/// curStoryMapEpisodeNo holds the episode number last shown on the map, and paging moves it by
	/// one episode.
	/// </summary>
	private void onClickPrevious()
	{
		refreshStoryMap(curStoryMapEpisodeNo - 1);
	}

	private void onClickNext()
	{
		refreshStoryMap(curStoryMapEpisodeNo + 1);
	}

	/// <summary>
	/// Closing the episode panel rebuilds the map for the episode last viewed there, so the map
	/// follows paging done inside the panel.
	/// </summary>
	private void onClickCancelEpisodeInfo()
	{
		closeModeStoryPanel();
		ModeStep modeStep = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Story, curStoryEpisodeTableIndex);
		refreshStoryMap(modeStep.Width);
	}

	/// <summary>
	/// There is no lower bound here. Going below 1 is prevented only because
	/// refreshModeStoryEpisode disables this button on episode 1.
	/// </summary>
	private void onClickModeStoryPrevious()
	{
		curStoryEpisodeTableIndex--;
		refreshModeStoryEpisode(curStoryEpisodeTableIndex);
	}

	/// <summary>
	/// Similarly bounded only by refreshModeStoryEpisode disabling Next when the episode equals
	/// StageRepository.Count().
	/// </summary>
	private void onClickModeStoryNext()
	{
		curStoryEpisodeTableIndex++;
		refreshModeStoryEpisode(curStoryEpisodeTableIndex);
	}

	/// <summary>
	/// The reward panel is shown first and then filled for the episode currently open in the story
	/// panel.
	/// </summary>
	private void onClickViewRewardInfo()
	{
		setModeStoryRewardInfoSlot(true);
		refreshModeStoryRewardInfo(curStoryEpisodeTableIndex);
	}

	private void onClickCancelRewardInfo()
	{
		setModeStoryRewardInfoSlot(false);
	}

	private void onClickCancelModeElementInfo()
	{
		closeModeElementPanel();
	}

	/// <summary>
	/// Reward info for element mode is keyed by the selected element, not by a stage.
	/// </summary>
	private void onClickViewModeElementRewardInfo()
	{
		setModeElementRewardInfoSlot(true);
		refreshModeElementRewardInfo(curElementType);
	}

	private void onClickCancelModeElementRewardInfo()
	{
		setModeElementRewardInfoSlot(false);
	}

	/// <summary>
	/// Re-selecting the current element is skipped, so the grid and video are not rebuilt for the
	/// same element. The same guard applies to the other four element buttons.
	/// </summary>
	private void onClickModeElementElementStep1()
	{
		if (curElementType != SkillElement.Fire)
		{
			selectElementType(SkillElement.Fire);
		}
	}

	private void onClickModeElementElementStep2()
	{
		if (curElementType != SkillElement.Water)
		{
			selectElementType(SkillElement.Water);
		}
	}

	private void onClickModeElementElementStep3()
	{
		if (curElementType != SkillElement.Wood)
		{
			selectElementType(SkillElement.Wood);
		}
	}

	private void onClickModeElementElementStep4()
	{
		if (curElementType != SkillElement.Light)
		{
			selectElementType(SkillElement.Light);
		}
	}

	private void onClickModeElementElementStep5()
	{
		if (curElementType != SkillElement.Dark)
		{
			selectElementType(SkillElement.Dark);
		}
	}

	/// <summary>
	/// The two menu objects are set from one value, so exactly one of them is active.
	/// </summary>
	private void setToggleFold(BattleDlg.ToggleFoldType foldType)
	{
		curToggleFoldType = foldType;
		SetActiveObject(BattleUiId.Battle_Object_MenuSpread, foldType == BattleDlg.ToggleFoldType.Unfold);
		SetActiveObject(BattleUiId.Battle_Object_MenuFold, foldType == BattleDlg.ToggleFoldType.Fold);
	}

	/// <summary>
	/// Fills the last-played shortcuts. Each mode shows either its "last" button with a label or
	/// its "unable" button, depending on whether a last stage is recorded.
	/// </summary>
	private void refreshLastModeMenu()
	{
		SetLabel(BattleUiId.Battle_Label_TermMenuShop, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("Menu_Shop"));
		
		// A story shortcut exists if either a main-story or a sub-story stage was recorded.
		bool flag = (Singleton<UserData2>.Instance.lastStoryTableIndex != 0 || Singleton<UserData2>.Instance.lastSubStoryTableIndex != 0);
		
		SetActiveObject(BattleUiId.Battle_Button_LastMenuModeStory, flag);
		SetActiveObject(BattleUiId.Battle_Button_UnableLastMenuModeStory, !flag);

		if (flag)
		{
			// The main-story label uses the episode's step text. The sub-story label is keyed by
			// the sub-story record's Format value instead.
			if (Singleton<UserData2>.Instance.lastStoryTableIndex != 0)
			{
				StoryStageData storyStageData = Singleton<StageRepository>.Instance.Get(Singleton<UserData2>.Instance.lastStoryTableIndex);
				SetLabel(BattleUiId.Battle_Label_LastModeStory, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeStory_StepType_{0}", storyStageData.EpisodeNo)));
			}
			else if (Singleton<UserData2>.Instance.lastSubStoryTableIndex != 0)
			{
				SaveRecord subStoryStage = Singleton<SubStoryTable>.Instance.Get(Singleton<UserData2>.Instance.lastSubStoryTableIndex);
				SetLabel(BattleUiId.Battle_Label_LastModeStory, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeSubStory_StepType_{0}", subStoryStage.Format)));
			}
		}

		flag = (Singleton<UserData2>.Instance.lastElementTableIndex != 0);
		SetActiveObject(BattleUiId.Battle_Button_LastMenuModeElement, flag);
		SetActiveObject(BattleUiId.Battle_Button_UnableLastMenuModeElement, !flag);

		if (flag)
		{
			ElementStageData elementStageData = Singleton<ElementTable2>.Instance.Get(Singleton<UserData2>.Instance.lastElementTableIndex);
			// The element label key uses the element's numeric value, the same numbering as the
			// element step buttons.
			SetLabel(BattleUiId.Battle_Label_LastModeElement, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeElement_StepType_{0}", (int)elementStageData.Element)));
		}

		// Ancient God and Challenge have no recorded stage here. The flag is fixed to false, so
		// their unable buttons always show and the label branches never run.
		flag = false;
		
		SetActiveObject(BattleUiId.Battle_Button_LastMenuModeAncientGod, flag);
		SetActiveObject(BattleUiId.Battle_Button_UnableLastMenuModeAncientGod, !flag);

		if (flag)
		{
			SetLabel(BattleUiId.Battle_Label_LastModeAncientGod, string.Format("{0}", string.Empty));
		}
		
		flag = false;
		
		SetActiveObject(BattleUiId.Battle_Button_LastMenuModeChallenge, flag);
		SetActiveObject(BattleUiId.Battle_Button_UnableLastMenuModeChallenge, !flag);

		if (flag)
		{
			SetLabel(BattleUiId.Battle_Label_LastModeChallenge, string.Format("{0}", string.Empty));
		}
	}

	/// <summary>
	/// Builds one map page. It sets the paging buttons, rebuilds spines only when the page's
	/// StoryMap row changes, shows the matching area group, and marks each episode as reachable or
	/// not.
	/// </summary>
	private void refreshStoryMap(int episodeNo)
	{
		curStoryMapEpisodeNo = episodeNo;
		SetActiveObject(BattleUiId.Battle_Button_StepPrevious, episodeNo > 1);
		// Next is shown when the ModeStepTable has any story rows for the following page value.
		// For example, on page 2 it checks page 3, and an empty list hides the button.
		SetActiveObject(BattleUiId.Battle_Button_StepNext, (Singleton<ModeStepTable>.Instance.GetSortedByStep(ContentCategory.Story, episodeNo + 1).Count != 0));

		StoryMap storyMap = Singleton<StoryMapTable>.Instance.GetRow(episodeNo);
		
		// Spines are rebuilt only when the StoryMap row changes. Paging between page values that
		// share a row keeps the existing views.
		if (curSelectModeStoryEpisodeIndex != storyMap.Id)
		{
			curSelectModeStoryEpisodeIndex = storyMap.Id;
			UIPanel tempUIPanel = GetWidget<UIPanel>(BattleUiId.Battle_Floor_StoryMap);

			string tempRoadAssetableKey = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ModeStoryMapSpineDataName, storyMap.FirstText);

			// The road spine is created in place through the ref parameter. The area spines below
			// are added to the list before being created.
			createMapSpine(ref battleModeBackgroundRoadSpine, tempRoadAssetableKey, tempUIPanel, BattleUiId.Battle_Floor_StoryMap);

			if (battleModeBackgroundAreaSpineList.Count > 0)
			{
				for (int i = 0; i < battleModeBackgroundAreaSpineList.Count; i++)
				{
					battleModeBackgroundAreaSpineList[i].Release();
					battleModeBackgroundAreaSpineList[i] = null;
				}

				battleModeBackgroundAreaSpineList.Clear();
			}
			// One area spine is made for each of the row's ItemCount entries, and Items[j] gives
			// each spine's resource name.
			for (int j = 0; j < storyMap.ItemCount; j++)
			{
				SpineCharacterView battleModeBackgroundData = new SpineCharacterView();
				battleModeBackgroundAreaSpineList.Add(battleModeBackgroundData);

				string areaAssetableKey = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ModeStoryMapSpineDataName, storyMap.Items[j]);

				createMapSpine(ref battleModeBackgroundData, areaAssetableKey, tempUIPanel, BattleUiId.Battle_Floor_StoryMap);
			}
		}

		BattleUiId stringToObjectAreaGroup = BattleUiId.Battle_Object_AreaGroup1;

		// Each of the four area groups is shown only when its enum name matches SecondText. If
		// SecondText names none of them, all four are hidden.
		for (int i = 0; i < 4; i++)
		{
			stringToObjectAreaGroup = UiHelper.ParseEnum<BattleUiId>(string.Format("Battle_Object_AreaGroup{0}", i + 1));
			SetActiveObject(stringToObjectAreaGroup, stringToObjectAreaGroup.ToString() == storyMap.SecondText);
		}

		BattleUiId eObjectEpisodeStepAble = BattleUiId.Battle_Object_Step1Able;
		BattleUiId eObjectEpisodeStepUnable = BattleUiId.Battle_Object_Step1Unable;

		bool flag = false;

		// StageRepository.Count() is used here as the number of episodes, and episode numbers
		// start at 1. An episode counts as reachable when it has stages and its first stage is
		// reachable.
		for (int index = 0; index < Singleton<StageRepository>.Instance.Count(); index++)
		{
			List<StoryStageData> modeEpisodeTableInfos = Singleton<StageRepository>.Instance.GetEpisodeStages(index + 1);

			flag = (modeEpisodeTableInfos.Count > 0 && Singleton<UserData2>.Instance.IsStageReachable(ContentCategory.Story, modeEpisodeTableInfos[0].Id));

			eObjectEpisodeStepAble = UiHelper.ParseEnum<BattleUiId>(string.Format("Battle_Object_Step{0}Able", index + 1));
			eObjectEpisodeStepUnable = UiHelper.ParseEnum<BattleUiId>(string.Format("Battle_Object_Step{0}Unable", index + 1));

			SetActiveObject(eObjectEpisodeStepAble, flag);
			SetActiveObject(eObjectEpisodeStepUnable, !flag);
		}
	}

	private void setModeStoryPanel(bool isActive)
	{
		SetActiveObject(BattleUiId.Battle_Panel_ModeStory, isActive);
	}

	private void setModeStoryRewardInfoSlot(bool isActive)
	{
		SetActiveObject(BattleUiId.ModeStory_Panel_RewardInfo, isActive);
	}

	/// <summary>
	/// Shows the episode panel with the reward sub-panel closed. The episode number must be stored
	/// before the refresh, because paging and reward info read curStoryEpisodeTableIndex.
	/// </summary>
	private void openModeStoryEpisode(int episodeNo)
	{
		setModeStoryPanel(true);
		setModeStoryRewardInfoSlot(false);
		curStoryEpisodeTableIndex = episodeNo;
		refreshModeStoryEpisode(episodeNo);
	}

	/// <summary>
	/// Hides the story panel and destroys the route and sub-story prefabs, so reopening never
	/// stacks duplicates.
	/// </summary>
	private void closeModeStoryPanel()
	{
		setModeStoryPanel(false);

		// Both the component reference and its GameObject are checked, because either may already
		// be gone when the panel closes.
		if (curModeStoryStartButtonMovie != null && curModeStoryStartButtonMovie.gameObject != null)
		{
			UnityEngine.Object.Destroy(curModeStoryStartButtonMovie.gameObject);
			curModeStoryStartButtonMovie = null;
		}

		if (dAPUIBattleModeSubStoryEpiosdeList.Count != 0)
		{
			for (int i = 0; i < dAPUIBattleModeSubStoryEpiosdeList.Count; i++)
			{
				if (dAPUIBattleModeSubStoryEpiosdeList[i] != null && dAPUIBattleModeSubStoryEpiosdeList[i].gameObject != null)
				{
					UnityEngine.Object.Destroy(dAPUIBattleModeSubStoryEpiosdeList[i].gameObject);
					dAPUIBattleModeSubStoryEpiosdeList[i] = null;
				}
			}

			dAPUIBattleModeSubStoryEpiosdeList.Clear();
		}
	}

	/// <summary>
	/// Rebuilds the episode panel. It sets the paging buttons and title, replaces the route prefab,
	/// then places one sub-story prefab at each stage that links to a sub-story.
	/// </summary>
	private void refreshModeStoryEpisode(int episodeNo)
	{
		GetWidget<UIButton>(BattleUiId.ModeStory_Button_StepPrevious).isEnabled = episodeNo > 1;
		// Next is disabled on the last episode, which is taken to be the repository Count(). For
		// example, with 12 episodes Next is disabled on 12.
		GetWidget<UIButton>(BattleUiId.ModeStory_Button_StepNext).isEnabled = Singleton<StageRepository>.Instance.Count() != episodeNo;
		ModeStep modeEpisodeTableInfo = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Story, episodeNo);
		// The difficulty text comes from ClassTable, keyed by the episode row's Level.
		ClassRecord modeDifficultyTableInfo = Singleton<ClassTable>.Instance.Get(modeEpisodeTableInfo.Level);
		
		string stepName = PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeStory_StepType_{0}", episodeNo));
		
		SetLabel(BattleUiId.ModeStory_Label_EpisodeName, string.Format("{0} {1}", stepName, modeDifficultyTableInfo.Description));

		// The old route prefab is destroyed first, so paging through episodes never leaves more
		// than one route in the panel.
		if (curModeStoryStartButtonMovie != null && curModeStoryStartButtonMovie.gameObject != null)
		{
			UnityEngine.Object.Destroy(curModeStoryStartButtonMovie.gameObject);
			curModeStoryStartButtonMovie = null;
		}

		UIPanel tempModeStoryPanelUIPanel = GetWidget<UIPanel>(BattleUiId.Battle_Panel_ModeStory);
		string tempModeStoryStartButtonSpineDataName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ModeStoryUIPrefabName, modeEpisodeTableInfo.Title);
		GameObject tempModeStoryStartButtonAsset = UiHelper.LoadAsset<GameObject>(tempModeStoryStartButtonSpineDataName);
		GameObject modeStoryStartButtonObject = UnityEngine.Object.Instantiate<GameObject>(tempModeStoryStartButtonAsset);

		// Passing false keeps the prefab's local layout under the panel. Scale is then reset and
		// the world position is taken from the StoryRoadPos marker.
		modeStoryStartButtonObject.transform.SetParent(tempModeStoryPanelUIPanel.transform, false);
		modeStoryStartButtonObject.transform.localScale = Vector3.one;
		modeStoryStartButtonObject.transform.position = GetTransform(BattleUiId.ModeStory_UIPosition_StoryRoadPos).position;
		// The layer is copied to every child, so the whole prefab shares the panel's layer.
		TransformHelper.SetLayerRecursively(modeStoryStartButtonObject.transform, tempModeStoryPanelUIPanel.gameObject.layer);
		// The prefab may or may not already carry the episode component, so it is added when
		// missing.
		curModeStoryStartButtonMovie = modeStoryStartButtonObject.GetComponent<DAPUIBattleModeStoryEpiosde>();
		if (curModeStoryStartButtonMovie == null)
		{
			curModeStoryStartButtonMovie = modeStoryStartButtonObject.AddComponent<DAPUIBattleModeStoryEpiosde>();
		}
		curModeStoryStartButtonMovie.RefreshStages(episodeNo);

		// Old sub-story prefabs are removed before the new episode's set is created.
		if (dAPUIBattleModeSubStoryEpiosdeList.Count != 0)
		{
			for (int i = 0; i < dAPUIBattleModeSubStoryEpiosdeList.Count; i++)
			{
				if (dAPUIBattleModeSubStoryEpiosdeList[i] != null && dAPUIBattleModeSubStoryEpiosdeList[i].gameObject != null)
				{
					UnityEngine.Object.Destroy(dAPUIBattleModeSubStoryEpiosdeList[i].gameObject);
					dAPUIBattleModeSubStoryEpiosdeList[i] = null;
				}
			}

			dAPUIBattleModeSubStoryEpiosdeList.Clear();
		}

		List<StoryStageData> modeEpisodeTableInfos = Singleton<StageRepository>.Instance.GetEpisodeStages(episodeNo);

		for (int index = 0; index < modeEpisodeTableInfos.Count; index++)
		{
			// A stage links to a sub-story through Bonus when Origin is SubStory, otherwise
			// through Weight when Target is SubStory. A zero index means no link and the stage is
			// skipped.
			int num = 0;
			if (modeEpisodeTableInfos[index].Origin == ContentCategory.SubStory)
			{
				num = modeEpisodeTableInfos[index].Bonus;
			}
			else if (modeEpisodeTableInfos[index].Target == ContentCategory.SubStory)
			{
				num = modeEpisodeTableInfos[index].Weight;
			}
			if (num == 0)
			{
				continue;
			}
			SaveRecord subStoryEpisodeTableInfo = Singleton<SubStoryTable>.Instance.Get(num);

			// The sub-story record's Format selects the SubStory ModeStep row whose Title names
			// the prefab to load.
			ModeStep subStoryEpisodeTableInfo2 = Singleton<ModeStepTable>.Instance.Get(ContentCategory.SubStory, subStoryEpisodeTableInfo.Format);

			UIPanel tempModeStoryPanelTempUIPanel = GetWidget<UIPanel>(BattleUiId.Battle_Panel_ModeStory);
			string tempModeStorySubPanelSpineDataName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ModeStoryUIPrefabName, subStoryEpisodeTableInfo2.Title);
			GameObject tempModeStorySubPanelAsset = UiHelper.LoadAsset<GameObject>(tempModeStorySubPanelSpineDataName);
			GameObject tempModeStorySubPanelObject = UnityEngine.Object.Instantiate<GameObject>(tempModeStorySubPanelAsset);

			tempModeStorySubPanelObject.transform.SetParent(tempModeStoryPanelTempUIPanel.transform, false);
			tempModeStorySubPanelObject.transform.localScale = Vector3.one;
			// Placement depends on the route prefab created above: stage index+1 on the route
			// gives the position. The route must therefore exist before this loop runs.
			tempModeStorySubPanelObject.transform.position = curModeStoryStartButtonMovie.GetStagePosition(index + 1);
			TransformHelper.SetLayerRecursively(tempModeStorySubPanelObject.transform, tempModeStoryPanelTempUIPanel.gameObject.layer);
			DAPUIBattleModeSubStory sStarTemp;
			sStarTemp = tempModeStorySubPanelObject.GetComponent<DAPUIBattleModeSubStory>();
			if (sStarTemp == null)
			{
				sStarTemp = tempModeStorySubPanelObject.AddComponent<DAPUIBattleModeSubStory>();
			}
			dAPUIBattleModeSubStoryEpiosdeList.Add(sStarTemp);
			sStarTemp.RefreshSubStages(subStoryEpisodeTableInfo.Format);
		}
	}

	/// <summary>
	/// Fills the story reward panel for one episode. It uses up to four regular slots from the
	/// episode's rewards, up to two first-clear slots from the episode, and further first-clear
	/// slots from slot 3 on for its sub-stories.
	/// </summary>
	private void refreshModeStoryRewardInfo(int episodeNo)
	{
		ModeStep rewardItemInfo = null;
		RewardRow rewardRow = null;
		CompanionData2 companionInfo = null;
		BattleUiId eObjectRewardInfoSlot = BattleUiId.ModeStory_Object_RewardSlot1;
		BattleUiId ObjectRS1CompanionInfo = BattleUiId.ModeStory_Object_RS1CompanionInfo;
		BattleUiId lableRS1Amount = BattleUiId.ModeStory_Label_RS1Amount;
		BattleUiId iconRS1Reward = BattleUiId.ModeStory_Icon_RS1Reward;
		BattleUiId uiRS1CIThumbnail = BattleUiId.ModeStory_UI2DSprite_RS1CIThumbnail;
		BattleUiId spriteRS1CISlotElement = BattleUiId.ModeStory_Sprite_RS1CISlotElement;
		BattleUiId iconRS1CISlotClass = BattleUiId.ModeStory_Icon_RS1CISlotClass;
		BattleUiId iconRFS1GetRewardFirst = BattleUiId.ModeStory_Icon_RFS1GetRewardFirst;
		BattleUiId lableRFS1RewardStageName = BattleUiId.ModeStory_Label_RFS1RewardStageName;
	
		rewardItemInfo = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Story, episodeNo);
		// Slots beyond RewardTypes.Count are hidden. For example, with 3 reward types, slots 1-3
		// show and slot 4 is hidden.
		for (int i = 0; i < 4; i++)
		{
			bool flag = i < rewardItemInfo.RewardTypes.Count;

			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RewardSlot{0}", i + 1));
			SetActiveObject(eObjectRewardInfoSlot, flag);

			if (!flag)
			{
				continue;
			}

			lableRS1Amount = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Label_RS{0}Amount", i + 1));
			iconRS1Reward = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RS{0}Reward", i + 1));
			ObjectRS1CompanionInfo = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RS{0}CompanionInfo", i + 1));

			// The amount label shows the EnemyIds entry at the same position followed by "+".
			// EnemyIds must be at least as long as the visible part of RewardTypes.
			SetLabel(lableRS1Amount, string.Format("{0}+", rewardItemInfo.EnemyIds[i]));

			rewardRow = Singleton<RewardTable>.Instance.Get(rewardItemInfo.RewardTypes[i]);

			// A reward with a non-zero CompanionIndex shows a companion card (thumbnail, element,
			// class), and otherwise a plain icon. The two are mutually exclusive.
			SetActiveObject(iconRS1Reward, rewardRow.CompanionIndex == 0);
			SetActiveObject(ObjectRS1CompanionInfo, (rewardRow.CompanionIndex != 0));

			if (rewardRow.CompanionIndex != 0)
			{
				companionInfo = Singleton<CompanionTable>.Instance.Get(rewardRow.CompanionIndex);

				uiRS1CIThumbnail = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_UI2DSprite_RS{0}CIThumbnail", i + 1));
				spriteRS1CISlotElement = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Sprite_RS{0}CISlotElement", i + 1));
				iconRS1CISlotClass = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RS{0}CISlotClass", i + 1));

				string textThumbnail = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionInfo.Thumbnail);
				UI2DSprite uIcompanionThumbnail = GetWidget<UI2DSprite>(uiRS1CIThumbnail);
				uIcompanionThumbnail.sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(textThumbnail);

				SetIcon(spriteRS1CISlotElement, Companion.GetElementIconPath(companionInfo.Element));
				SetIcon(iconRS1CISlotClass, Companion.GetClassIconPath(companionInfo.Class));
			}
			else
			{
				SetIcon(iconRS1Reward, rewardRow.Icon);
			}
		}

		// All four first-clear slots are hidden first, because the episode fills at most two and
		// the sub-stories fill from slot 3 only as many as they have.
		for (int i = 0; i < 4; i++)
		{
			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RewardFirstSlot{0}", i + 1));
			SetActiveObject(eObjectRewardInfoSlot, false);
		}

		// Only the first two first-clear rewards of the episode are shown, in slots 1 and 2. For
		// example, with one entry, slot 2 stays hidden but sub-stories still start at slot 3.
		for (int i = 0; i < 2; i++)
		{
			bool flag = i < rewardItemInfo.FirstRewardTypes.Count;

			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RewardFirstSlot{0}", i + 1));
			SetActiveObject(eObjectRewardInfoSlot, flag);

			if (!flag)
			{
				continue;
			}

			lableRS1Amount = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Label_RFS{0}Amount", i + 1));
			iconRS1Reward = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}Reward", i + 1));
			ObjectRS1CompanionInfo = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RFS{0}CompanionInfo", i + 1));

			SetLabel(lableRS1Amount, string.Format("{0}", rewardItemInfo.FirstRewardValues[i]));

			rewardRow = Singleton<RewardTable>.Instance.Get(rewardItemInfo.FirstRewardTypes[i]);

			SetActiveObject(iconRS1Reward, rewardRow.CompanionIndex == 0);
			SetActiveObject(ObjectRS1CompanionInfo, rewardRow.CompanionIndex != 0);

			if (rewardRow.CompanionIndex != 0)
			{
				companionInfo = Singleton<CompanionTable>.Instance.Get(rewardRow.CompanionIndex);

				uiRS1CIThumbnail = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_UI2DSprite_RFS{0}CIThumbnail", i + 1));
				spriteRS1CISlotElement = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Sprite_RFS{0}CISlotElement", i + 1));
				iconRS1CISlotClass = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}CISlotClass", i + 1));

				string textRFSThumbnail = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionInfo.Thumbnail);
				UI2DSprite uIcompanionThumbnail = GetWidget<UI2DSprite>(uiRS1CIThumbnail);
				uIcompanionThumbnail.sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(textRFSThumbnail);

				SetIcon(spriteRS1CISlotElement, Companion.GetElementIconPath(companionInfo.Element));
				SetIcon(iconRS1CISlotClass, Companion.GetClassIconPath(companionInfo.Class));
			}
			else
			{
				SetIcon(iconRS1Reward, rewardRow.Icon);
			}

			// The stage name under a first-clear reward comes from the ClassTable row named by
			// that stage's Cost value.
			StoryStageData modeEpisodeTableInfo = Singleton<StageRepository>.Instance.Get(rewardItemInfo.FirstRewardEpisodes[i]);
			ClassRecord modeDifficultyTableInfo = Singleton<ClassTable>.Instance.Get(modeEpisodeTableInfo.Cost);

			lableRFS1RewardStageName = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Label_RFS{0}RewardStageName", i + 1));
			SetLabel(lableRFS1RewardStageName, modeDifficultyTableInfo.Description);

			iconRFS1GetRewardFirst = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}GetRewardFirst", i + 1));

			// The got-first mark shows once the named story stage has been cleared.
			SetActiveObject(iconRFS1GetRewardFirst, Singleton<UserData2>.Instance.IsStageCleared(ContentCategory.Story, rewardItemInfo.FirstRewardEpisodes[i]));
		}

		List<int> subEpisodeList = new List<int>();
		List<StoryStageData> list = Singleton<StageRepository>.Instance.GetEpisodeStages(episodeNo);

		// Unlike refreshModeStoryEpisode, both links are checked independently here. A stage with
		// Origin and Target both SubStory adds two entries.
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Origin == ContentCategory.SubStory)
			{
				SaveRecord subStoryEpisodeTableInfo = Singleton<SubStoryTable>.Instance.Get(list[i].Bonus);
				subEpisodeList.Add(subStoryEpisodeTableInfo.Format);
			}
			if (list[i].Target == ContentCategory.SubStory)
			{
				SaveRecord subStoryEpisodeTableInfo2 = Singleton<SubStoryTable>.Instance.Get(list[i].Weight);
				subEpisodeList.Add(subStoryEpisodeTableInfo2.Format);
			}
		}

		// Sub-story number i fills first-clear slot i+3. For example, the first sub-story goes to
		// slot 3 and the second to slot 4.
		for (int i = 0; i < subEpisodeList.Count; i++)
		{
			rewardItemInfo = Singleton<ModeStepTable>.Instance.Get(ContentCategory.SubStory, subEpisodeList[i]);

			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RewardFirstSlot{0}", i + 3));
			SetActiveObject(eObjectRewardInfoSlot, true);

			lableRS1Amount = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Label_RFS{0}Amount", i + 3));
			iconRS1Reward = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}Reward", i + 3));
			ObjectRS1CompanionInfo = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Object_RFS{0}CompanionInfo", i + 3));

			// Only the first first-clear reward of each sub-story row is shown.
			SetLabel(lableRS1Amount, string.Format("{0}", rewardItemInfo.FirstRewardValues[0]));

			rewardRow = Singleton<RewardTable>.Instance.Get(rewardItemInfo.FirstRewardTypes[0]);

			SetActiveObject(iconRS1Reward, rewardRow.CompanionIndex == 0);
			SetActiveObject(ObjectRS1CompanionInfo, rewardRow.CompanionIndex != 0);

			if (rewardRow.CompanionIndex != 0)
			{
				companionInfo = Singleton<CompanionTable>.Instance.Get(rewardRow.CompanionIndex);
				uiRS1CIThumbnail = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_UI2DSprite_RFS{0}CIThumbnail", i + 3));
				spriteRS1CISlotElement = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Sprite_RFS{0}CISlotElement", i + 3));
				iconRS1CISlotClass = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}CISlotClass", i + 3));

				string textRFSThumbnail = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionInfo.Thumbnail);
				UI2DSprite uIcompanionThumbnail = GetWidget<UI2DSprite>(uiRS1CIThumbnail);
				uIcompanionThumbnail.sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(textRFSThumbnail);

				SetIcon(spriteRS1CISlotElement, Companion.GetElementIconPath(companionInfo.Element));
				SetIcon(iconRS1CISlotClass, Companion.GetClassIconPath(companionInfo.Class));
			}
			else
			{
				SetIcon(iconRS1Reward, rewardRow.Icon);
			}

			// For a sub-story, the stage name comes from the SubStoryTable record's Width value,
			// and the cleared check uses the SubStory category.
			SaveRecord subStoryEpisodeTableInfo = Singleton<SubStoryTable>.Instance.Get(rewardItemInfo.FirstRewardEpisodes[0]);
			ClassRecord modeDifficultyTableInfo = Singleton<ClassTable>.Instance.Get(subStoryEpisodeTableInfo.Width);

			lableRFS1RewardStageName = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Label_RFS{0}RewardStageName", i + 3));
			SetLabel(lableRFS1RewardStageName, modeDifficultyTableInfo.Description);

			iconRFS1GetRewardFirst = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeStory_Icon_RFS{0}GetRewardFirst", i + 3));
			SetActiveObject(iconRFS1GetRewardFirst, Singleton<UserData2>.Instance.IsStageCleared(ContentCategory.SubStory, rewardItemInfo.FirstRewardEpisodes[0]));
		}
	}

	private void setModeElementPanel(bool isActive)
	{
		SetActiveObject(BattleUiId.Battle_Panel_ModeElement, isActive);
	}

	private void setModeElementRewardInfoSlot(bool isActive)
	{
		SetActiveObject(BattleUiId.ModeElement_Panel_RewardInfo, isActive);
	}

	/// <summary>
	/// Opens element mode. It shows the panel, fills the five button names, and selects the element
	/// of the given element stage, or of row 1 when the index is 0.
	/// </summary>
	private void openModeElement(int elementTableIndex)
	{
		setModeElementPanel(true);
		setModeElementRewardInfoSlot(false);
		SetLabel(BattleUiId.ModeElement_Label_TermModeName, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText("ModeElement"));

		BattleUiId termStepTypeLabel = BattleUiId.ModeElement_Label_TermStepType_1;
		Array elementTypes = Enum.GetValues(typeof(SkillElement));
		// One label per SkillElement value, keyed "ModeElement_StepType_{n}" with n counted from
		// 1.
		for (int i = 0; i < elementTypes.Length; i++)
		{
			termStepTypeLabel = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Label_TermStepType_{0}", i + 1));
			SetLabel(termStepTypeLabel, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeElement_StepType_{0}", i + 1)));
		}

		if (elementTableIndex != 0)
		{
			ElementStageData elementStageData = Singleton<ElementTable2>.Instance.Get(elementTableIndex);
			curElementType = elementStageData.Element;
		}
		else
		{
			ElementStageData elementStageData2 = Singleton<ElementTable2>.Instance.Get(1);
			curElementType = elementStageData2.Element;
		}
		selectElementType(curElementType);
	}

	/// <summary>
	/// Hides the panel and stops the video coroutine before stopping both players, so the coroutine
	/// cannot restart the loop video afterwards.
	/// </summary>
	private void closeModeElementPanel()
	{
		setModeElementPanel(false);

		if (playModeElementBackGroundIEnum != null)
		{
			StopCoroutine(playModeElementBackGroundIEnum);
			playModeElementBackGroundIEnum = null;
		}
		modeElementIntroVideo.Stop();
		modeElementLoopVideo.Stop();
	}

	/// <summary>
	/// Same slot logic as the story reward panel, but with up to four first-clear slots taken
	/// directly from the element's ModeStep row, and no sub-story slots.
	/// </summary>
	private void refreshModeElementRewardInfo(SkillElement elementType)
	{
		// The ModeStep row for element mode is keyed by the element's numeric value.
		ModeStep rewardItemInfo = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Element, (int)elementType);
		RewardRow rewardRow = null;
		CompanionData2 companionInfo = null;
		BattleUiId eObjectRewardInfoSlot = BattleUiId.ModeElement_Object_RewardSlot1;
		BattleUiId ObjectRS1CompanionInfo = BattleUiId.ModeElement_Object_RS1CompanionInfo;
		BattleUiId lableRS1Amount = BattleUiId.ModeElement_Label_RS1Amount;
		BattleUiId iconRS1Reward = BattleUiId.ModeElement_Icon_RS1Reward;
		BattleUiId uiRS1CIThumbnail = BattleUiId.ModeElement_UI2DSprite_RS1CIThumbnail;
		BattleUiId spriteRS1CISlotElement = BattleUiId.ModeElement_Sprite_RS1CISlotElement;
		BattleUiId iconRS1CISlotClass = BattleUiId.ModeElement_Icon_RS1CISlotClass;
		BattleUiId iconRFS1GetRewardFirst = BattleUiId.ModeElement_Icon_RFS1GetRewardFirst;
		BattleUiId lableRFS1RewardStageName = BattleUiId.ModeElement_Label_RFS1RewardStageName;

		for (int i = 0; i < 4; i++)
		{
			bool flag = i < rewardItemInfo.RewardTypes.Count;

			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Object_RewardSlot{0}", i + 1));
			SetActiveObject(eObjectRewardInfoSlot, flag);

			if (!flag)
			{
				continue;
			}

			lableRS1Amount = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Label_RS{0}Amount", i + 1));
			iconRS1Reward = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Icon_RS{0}Reward", i + 1));
			ObjectRS1CompanionInfo = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Object_RS{0}CompanionInfo", i + 1));

			SetLabel(lableRS1Amount, string.Format("{0}+", rewardItemInfo.EnemyIds[i]));

			rewardRow = Singleton<RewardTable>.Instance.Get(rewardItemInfo.RewardTypes[i]);

			SetActiveObject(iconRS1Reward, rewardRow.CompanionIndex == 0);
			SetActiveObject(ObjectRS1CompanionInfo, rewardRow.CompanionIndex != 0);

			if (rewardRow.CompanionIndex != 0)
			{
				companionInfo = Singleton<CompanionTable>.Instance.Get(rewardRow.CompanionIndex);

				uiRS1CIThumbnail = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_UI2DSprite_RS{0}CIThumbnail", i + 1));
				spriteRS1CISlotElement = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Sprite_RS{0}CISlotElement", i + 1));
				iconRS1CISlotClass = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Icon_RS{0}CISlotClass", i + 1));

				string textThumbnail = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionInfo.Thumbnail);
				UI2DSprite uIcompanionThumbnail = GetWidget<UI2DSprite>(uiRS1CIThumbnail);
				uIcompanionThumbnail.sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(textThumbnail);

				SetIcon(spriteRS1CISlotElement, Companion.GetElementIconPath(companionInfo.Element));
				SetIcon(iconRS1CISlotClass, Companion.GetClassIconPath(companionInfo.Class));
			}
			else
			{
				SetIcon(iconRS1Reward, rewardRow.Icon);
			}
		}

		for (int i = 0; i < 4; i++)
		{
			bool flag = i < rewardItemInfo.FirstRewardTypes.Count;

			eObjectRewardInfoSlot = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Object_RewardFirstSlot{0}", i + 1));
			SetActiveObject(eObjectRewardInfoSlot, flag);

			if (!flag)
			{
				continue;
			}

			lableRS1Amount = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Label_RFS{0}Amount", i + 1));
			iconRS1Reward = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Icon_RFS{0}Reward", i + 1));
			ObjectRS1CompanionInfo = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Object_RFS{0}CompanionInfo", i + 1));

			SetLabel(lableRS1Amount, string.Format("{0}", rewardItemInfo.FirstRewardValues[i]));

			rewardRow = Singleton<RewardTable>.Instance.Get(rewardItemInfo.FirstRewardTypes[i]);

			SetActiveObject(iconRS1Reward, rewardRow.CompanionIndex == 0);
			SetActiveObject(ObjectRS1CompanionInfo, rewardRow.CompanionIndex != 0);

			if (rewardRow.CompanionIndex != 0)
			{
				companionInfo = Singleton<CompanionTable>.Instance.Get(rewardRow.CompanionIndex);

				uiRS1CIThumbnail = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_UI2DSprite_RFS{0}CIThumbnail", i + 1));
				spriteRS1CISlotElement = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Sprite_RFS{0}CISlotElement", i + 1));
				iconRS1CISlotClass = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Icon_RFS{0}CISlotClass", i + 1));

				string textRFSThumbnail = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionInfo.Thumbnail);
				UI2DSprite uIcompanionThumbnail = GetWidget<UI2DSprite>(uiRS1CIThumbnail);
				uIcompanionThumbnail.sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(textRFSThumbnail);

				SetIcon(spriteRS1CISlotElement, Companion.GetElementIconPath(companionInfo.Element));
				SetIcon(iconRS1CISlotClass, Companion.GetClassIconPath(companionInfo.Class));
			}
			else
			{
				SetIcon(iconRS1Reward, rewardRow.Icon);
			}

			// Stage names here are still resolved through the story StageRepository, while the
			// cleared check uses the Element category.
			StoryStageData modeEpisodeTableInfo = Singleton<StageRepository>.Instance.Get(rewardItemInfo.FirstRewardEpisodes[i]);
			ClassRecord modeDifficultyTableInfo = Singleton<ClassTable>.Instance.Get(modeEpisodeTableInfo.Cost);

			lableRFS1RewardStageName = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Label_RFS{0}RewardStageName", i + 1));
			SetLabel(lableRFS1RewardStageName, modeDifficultyTableInfo.Description);

			iconRFS1GetRewardFirst = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Icon_RFS{0}GetRewardFirst", i + 1));
			SetActiveObject(iconRFS1GetRewardFirst, Singleton<UserData2>.Instance.IsStageCleared(ContentCategory.Element, rewardItemInfo.FirstRewardEpisodes[i]));
		}
	}

	/// <summary>
	/// Replaces the grid's contents with all element stages of the given element and scrolls back
	/// to the top.
	/// </summary>
	private void refreshElementStageGrid(SkillElement elementType)
	{
		SetLabel(BattleUiId.ModeElement_Label_ESITermStepType, PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(string.Format("ModeElement_StepType_{0}", (int)elementType)));
		// The old item count must be read before the list is cleared. Clearing first would remove
		// zero items and leave old cells in place.
		infinityGrid.RemoveItems(0, infinityGridAddData.Count);
		infinityGridAddData.Clear();

		List<ElementStageData> elementStages = Singleton<ElementTable2>.Instance.GetRowsByGroup(elementType);
		for (int i = 0; i < elementStages.Count; i++)
		{
			infinityGridAddData.Add(new ElementCellData(elementStages[i]));
		}
		infinityGrid.InsertItems(0, infinityGridAddData);
		infinityGrid.JumpToIndex(0);
	}

	/// <summary>
	/// Makes an element current. It moves the highlight, sets the mode name and description,
	/// rebuilds the stage grid, recomputes the bonus, and restarts the background video.
	/// </summary>
	private void selectElementType(SkillElement elementType)
	{
		curElementType = elementType;

		BattleUiId elementStepSelect = BattleUiId.ModeElement_Sprite_ElementStep1Select;
		Array elementTypes = Enum.GetValues(elementType.GetType());
		for (int i = 0; i < elementTypes.Length; i++)
		{
			elementStepSelect = UiHelper.ParseEnum<BattleUiId>(string.Format("ModeElement_Sprite_ElementStep{0}Select", i + 1));
			// Highlight n is shown when the element's numeric value equals n. For example, an
			// element with value 2 lights ElementStep2Select and hides the other four.
			SetActiveObject(elementStepSelect, (int)elementType == i + 1);
		}

		ModeStep modeStep = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Element, (int)elementType);
		// The mode name comes from ClassTable by the row's Level, and the description from
		// ItemDescTable by its Gold value.
		ClassRecord modeNameInfo = Singleton<ClassTable>.Instance.Get(modeStep.Level);
		UpgradeDescription modeDescInfo = Singleton<ItemDescTable>.Instance.Get(modeStep.Gold);
		SetLabel(BattleUiId.ModeElement_Label_InfoModeName, modeNameInfo.Description);
		SetLabel(BattleUiId.ModeElement_Label_InfoModeDesc, modeDescInfo.Description);

		refreshElementStageGrid(elementType);
		// The bonus depends on curElementType, which was assigned at the top of this method, so it
		// reflects the new element.
		refreshElementBonus();

		// Any video coroutine still running for the previous element is stopped before the new one
		// starts.
		if (playModeElementBackGroundIEnum != null)
		{
			StopCoroutine(playModeElementBackGroundIEnum);
			playModeElementBackGroundIEnum = null;
		}
		playModeElementBackGroundIEnum = playModeElementVideo(curElementType);
		StartCoroutine(playModeElementBackGroundIEnum);
	}

	/// <summary>
	/// Sets the bonus flag and the next refresh deadline. Weekends always count as bonus days; on
	/// weekdays only the element whose numeric value equals the DayOfWeek number gets it.
	/// </summary>
	private void refreshElementBonus()
	{
		DateTime now = UserData2.GetServerTime();

		switch (now.DayOfWeek)
		{
		case DayOfWeek.Sunday:
		case DayOfWeek.Saturday:
			isElementBonusActive = true;
			break;
		default:
			// DayOfWeek counts Monday as 1 through Friday as 5. For example, on Wednesday (3) only
			// the element with value 3 is boosted.
			isElementBonusActive = (int)curElementType == (int)now.DayOfWeek;
			break;
		}
		SetActiveObject(BattleUiId.ModeElement_Object_BonusAble, isElementBonusActive);

		// Truncating to the date and adding one day gives the next midnight. For example, 14:30 on
		// some day becomes 00:00 of the following day.
		curModeElementReleaseEndDayTime = new DateTime(now.Year, now.Month, now.Day);
		curModeElementReleaseEndDayTime = curModeElementReleaseEndDayTime.AddDays(1.0);
	}

	/// <summary>
	/// Loads the intro and loop clips named in the element's ModeStep row (Description and Icon).
	/// It plays the intro once, waits for its length, then switches to the looping clip.
	/// </summary>
	private IEnumerator playModeElementVideo(SkillElement elementType)
	{
		UIPanel videoFloor = GetWidget<UIPanel>(BattleUiId.ModeElement_Floor_Video);
		GameObject videoPosition = GetGameObject(BattleUiId.ModeElement_VideoPosition_Video);
		ModeStep elementStep = Singleton<ModeStepTable>.Instance.Get(ContentCategory.Element, (int)elementType);

		string videoPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.VideoDataName, elementStep.Description);
		modeElementIntroVideo.Load(videoPath, videoFloor, videoPosition);
		videoPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.VideoDataName, elementStep.Icon);
		modeElementLoopVideo.Load(videoPath, videoFloor, videoPosition);

		// Playback starts only after preparation finishes, polling once per frame.
		while (!modeElementIntroVideo.IsPrepared())
		{
			yield return null;
		}
		modeElementIntroVideo.Play(false);
		modeElementIntroVideo.SetLooping(false);
		// Waits for the intro's reported length before the loop starts.
		yield return new WaitForSeconds(modeElementIntroVideo.GetLength());

		while (!modeElementLoopVideo.IsPrepared())
		{
			yield return null;
		}
		// The extra end-of-frame wait delays the loop start by one frame after the loop clip is
		// prepared.
		yield return new WaitForEndOfFrame();

		modeElementIntroVideo.SetLooping(false);
		modeElementLoopVideo.Play(true);
		modeElementLoopVideo.SetLooping(true);
	}

	/// <summary>
	/// Creates a spine under the given panel at the world position of the widget named by
	/// positionId, and starts its animation without looping.
	/// </summary>
	private void createMapSpine(ref SpineCharacterView spineView, string spinePath, UIPanel parentPanel, BattleUiId positionId)
	{
		Vector3 position = GetTransform(positionId).position;
		spineView.Create(spinePath, parentPanel, parentPanel.gameObject);
		spineView.SetPosition(position);
		spineView.PlayAnimation(EffectNames.AnimationKey, false);
	}

	/// <summary>
	/// Opens a mode's panel at a stage. Modes other than Story, SubStory and Event are first
	/// checked against the player level.
	/// </summary>
	public void OpenMode(ContentCategory modeType, int tableIndex)
	{
		if (modeType != ContentCategory.Story && modeType != ContentCategory.SubStory && modeType != ContentCategory.Event)
		{
			// The unlock row is found by parsing "Mode_" plus the mode's enum name. For example,
			// Element looks up Mode_Element, so each gated mode needs a matching ContentShortcut
			// member.
			ContentShortcut contentShortcut = UiHelper.ParseEnum<ContentShortcut>(string.Format("Mode_{0}", modeType));
			ModeUnlockRow modeUnlockRow = Singleton<ModeUnlockTable>.Instance.GetByItemType(contentShortcut);
			// When the required level is above the player's level, a lock popup shows that level
			// and nothing opens.
			if (modeUnlockRow.Level > Singleton<UserData2>.Instance.userLevel)
			{
				UiHelper.ShowMenuLockPopup(modeUnlockRow.Level);
				return;
			}
		}

		switch (modeType)
		{
		case ContentCategory.Story:
			// A story table index of 0 opens the episode of story stage row 1.
			if (tableIndex != 0)
			{
				StoryStageData storyStageData = Singleton<StageRepository>.Instance.Get(tableIndex);
				openModeStoryEpisode(storyStageData.EpisodeNo);
			}
			else
			{
				StoryStageData storyStageData2 = Singleton<StageRepository>.Instance.Get(1);
				openModeStoryEpisode(storyStageData2.EpisodeNo);
			}
			break;
		case ContentCategory.Element:
			openModeElement(tableIndex);
			break;
		case ContentCategory.SubStory:
		{
			// The sub-story stage is mapped to its main episode through the first record of its
			// group, the same way RefreshBattleView does it.
			SaveRecord subStoryStage = Singleton<SubStoryTable>.Instance.Get(tableIndex);
			List<SaveRecord> list = Singleton<SubStoryTable>.Instance.FindByGroup(subStoryStage.Format);
			StoryStageData storyStageData3 = Singleton<StageRepository>.Instance.Get(list[0].Offset);
			openModeStoryEpisode(storyStageData3.EpisodeNo);
			break;
		}
		default:
		{
			// Event and any other unhandled mode reach this branch. The message names the enum
			// type and value and is reported under the EnumSetting category.
			string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", modeType.GetType().Name, modeType);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
			break;
		}
		}
	}

	/// <summary>
	/// Starts a stage. If the stage is reachable, it records it as the last played, closes the
	/// matching panel, opens the deck screen and closes this dialog; otherwise it shows the
	/// stage-lock popup.
	/// </summary>
	public void EnterMode(ContentCategory modeType, int stageIndex)
	{
		if (Singleton<UserData2>.Instance.IsStageReachable(modeType, stageIndex))
		{
			// The last stage is recorded before the mode switch, so even the unsupported-mode
			// branch below has already updated it.
			Singleton<UserData2>.Instance.SetLastStage(modeType, stageIndex);

			switch (modeType)
			{
			case ContentCategory.Story:
				closeModeStoryPanel();
				break;
			case ContentCategory.Element:
				closeModeElementPanel();
				break;
			case ContentCategory.SubStory:
				closeModeStoryPanel();
				break;
			default:
			{
				string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", modeType.GetType().Name, modeType);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				return;
			}
			}
			// The deck screen is opened before this dialog closes.
			UiHelper.OpenForm<DeckDlg>();
			Close();
		}
		else
		{
			PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Stage_Lock, (PopupDlg.PopupCallback)null);
		}
	}
}
