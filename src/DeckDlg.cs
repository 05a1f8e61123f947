/*
 * Drives a deck-building screen where the player fills a five-slot team for the active play mode
 * from owned companions or rotation-plan entries, and sees the enemy lineup and stamina cost
 * before starting. The deck itself is held by the UserData2 singleton, keyed by the mode's
 * ContentCategory; this class reads and edits it only through GetDeck, AddDeckSlot, RemoveDeckSlot
 * and SaveDeck, then redraws through _setDeckInfo. Two scrolling grids, list and rotation, are fed
 * by _sortCondition, which filters by companion class and orders by level or grade. _selectView
 * rebuilds a grid from scratch, while _selectDeployment only rewrites the data of rows already
 * present. Starting a battle needs five slots and, when rotation slots are used, a rotation plan
 * that has not ended; otherwise a server refresh is offered that strips rotation slots from the
 * deck.
 */
using UnityEngine;
using System.Collections.Generic;
using ScrollGrid;
using System;
using PELRINEX.Libs;
using System.Linq;

/// <summary>
/// 덱편성 다이얼로그
/// </summary>
public class DeckDlg : UIForm
{
    //리스트뷰 스크롤그리드
    private InfinityGrid mGrid_ListView;
    /// <summary>
    /// Backing list for mGrid_ListView. SetupGridItems passes this same instance to the grid, so it
    /// is cleared and refilled in place, and every entry is a DeckSlotEntry wrapping one ItemData.
    /// </summary>
    private List<object> collectionList = new List<object>();
    //로테이션뷰 스크롤그리드
    private InfinityGrid mGrid_RotationView;
    /// <summary>
    /// Backing list for the rotation grid; each entry is a DeckRotationSet2, which
    /// _refreshRotationView casts back to read and overwrite its data.
    /// </summary>
    private List<object> collectionRotationList = new List<object>();
    //추천덱 스크롤그리드
    private InfinityGrid mGrid_RecommendedDeck;
    /// <summary>
    /// Rows of the recommended-deck grid, rebuilt with CompanionSlotGroup entries each time that
    /// panel opens.
    /// </summary>
    private List<object> playModeList = new List<object>();

    //View
    private enum View
    {
        /// <summary>
        /// Declaration order matters: _View steps to the next member and wraps around. Object names
        /// such as Deck_Object_ListView are also composed from these names, so each member needs
        /// matching DeckElement entries.
        /// </summary>
        List,
        Rotation,

    }
    //OrderButton
    private enum Order
    {
        /// <summary>
        /// Each member name is inserted into "Deck_Sprite_Order{name}Select" to find its highlight
        /// sprite, so a new member needs a DeckElement of that form.
        /// </summary>
        Level,
        Grade,
    }

    /// <summary>
    /// Which grid is visible; OnOpen resets it to List every time the dialog opens.
    /// </summary>
    private View selectView;
    /// <summary>
    /// As a field this starts at the first member, Level, and unlike selectView it is kept from one
    /// opening to the next.
    /// </summary>
    private Order selectOrder;
    //리피트 설정 Flag
    private bool repeatFlag = false;
    //필터속성맵
    private List<CompanionClass> filterClassAttribute = new List<CompanionClass>();
    //필터속성맵_임시
    private List<CompanionClass> filterClassAttribute_TEMP = new List<CompanionClass>();

    #region Utility

    /// <summary>
    /// Every member names a UI component that is fetched through _get and the _set helpers. Many
    /// members are reached only by composing their name as a string and parsing it with
    /// UiHelper.ParseEnum, for example "Deck_Object_Ally{n}" for n from 1 to 5 or
    /// "Filter_Sprite_Filter{class}Select" for each CompanionClass name, so renaming a member
    /// breaks those lookups without a compile error.
    /// </summary>
    public enum DeckElement : int
    {
        /// <summary>
        /// Both order sprites are found through the composed name Deck_Sprite_Order{Order}Select
        /// and must stay in step with the Order enum.
        /// </summary>
        Deck_Sprite_OrderLevelSelect,   //레벨 정렬
        Deck_Sprite_OrderGradeSelect,   //등급 정렬
        /// <summary>
        /// Shown while UserData2.deckSpeedEnabled is on; _SpeedSetting flips it.
        /// </summary>
        Deck_Sprite_DeckSpeedSelect,    //덱속도 설정
        //동료목록+
        Deck_Sprite_AFrameGrade1, Deck_Sprite_AFrameGrade2, Deck_Sprite_AFrameGrade3, Deck_Sprite_AFrameGrade4, Deck_Sprite_AFrameGrade5,   //Frame 등급
        /// <summary>
        /// Ally slot components are numbered 1 to 5 for deck positions 0 to 4; _setDeckInfo builds
        /// each name with i + 1.
        /// </summary>
        Deck_Sprite_ALevelGrade1, Deck_Sprite_ALevelGrade2, Deck_Sprite_ALevelGrade3, Deck_Sprite_ALevelGrade4, Deck_Sprite_ALevelGrade5,   //Level Frame 등급
        Deck_Sprite_AElement1, Deck_Sprite_AElement2, Deck_Sprite_AElement3, Deck_Sprite_AElement4, Deck_Sprite_AElement5,  //Element
        Deck_Sprite_AClass1, Deck_Sprite_AClass2, Deck_Sprite_AClass3, Deck_Sprite_AClass4, Deck_Sprite_AClass5,    //Class

        /// <summary>
        /// Slot background, picked from the element of the companion in that slot.
        /// </summary>
        Deck_Sprite_ASlotBG1, Deck_Sprite_ASlotBG2, Deck_Sprite_ASlotBG3, Deck_Sprite_ASlotBG4, Deck_Sprite_ASlotBG5,
        //동료목록-
        //몬스터목록+
        Deck_Sprite_MSEFrameGrade1, Deck_Sprite_MSEFrameGrade2, Deck_Sprite_MSEFrameGrade3, Deck_Sprite_MSEFrameGrade4, Deck_Sprite_MSEFrameGrade5,  //Frame 등급
        /// <summary>
        /// Story-mode enemy slots use the MSE prefix; _setStoryEnemyInfo fills them for enemy
        /// positions 0 to 4 with the same i + 1 naming.
        /// </summary>
        Deck_Sprite_MSELevelGrade1, Deck_Sprite_MSELevelGrade2, Deck_Sprite_MSELevelGrade3, Deck_Sprite_MSELevelGrade4, Deck_Sprite_MSELevelGrade5,  //Level 등급
        Deck_Sprite_MSEElement1, Deck_Sprite_MSEElement2, Deck_Sprite_MSEElement3, Deck_Sprite_MSEElement4, Deck_Sprite_MSEElement5, //Element
        Deck_Sprite_MSEClass1, Deck_Sprite_MSEClass2, Deck_Sprite_MSEClass3, Deck_Sprite_MSEClass4, Deck_Sprite_MSEClass5, //Class
        Deck_Sprite_MSESlotBG1, Deck_Sprite_MSESlotBG2, Deck_Sprite_MSESlotBG3, Deck_Sprite_MSESlotBG4, Deck_Sprite_MSESlotBG5,
        //몬스터목록-
        Deck_UI2DSprite_AThumbnail1, Deck_UI2DSprite_AThumbnail2, Deck_UI2DSprite_AThumbnail3, Deck_UI2DSprite_AThumbnail4, Deck_UI2DSprite_AThumbnail5, //동료 Thumbnail
        /// <summary>
        /// Thumbnails are UI2DSprite components, set by assigning sprite2D directly instead of
        /// through _setSprite.
        /// </summary>
        Deck_UI2DSprite_MSEThumbnail1, Deck_UI2DSprite_MSEThumbnail2, Deck_UI2DSprite_MSEThumbnail3, Deck_UI2DSprite_MSEThumbnail4, Deck_UI2DSprite_MSEThumbnail5,   //몬스터 Thumbnail
        /// <summary>
        /// Countdown to the next stamina point, written every frame by Update as mm:ss.
        /// </summary>
        Deck_Label_StaminaTime,        //스태미너 충전시간
        Deck_Label_Stamina,     //스태미너
        /// <summary>
        /// The Able and Unable labels carry the same cost number; only one is enabled, chosen by
        /// whether the player has enough stamina.
        /// </summary>
        Deck_Label_StaminaConsumeValueAble,      //차감될 스태미너
        Deck_Label_StaminaConsumeValueUnable,   //차감될 스태미너(불가)
        /// <summary>
        /// Sum of all deck members' speeds, written by _setDeckInfo.
        /// </summary>
        Deck_Label_AllySpeedTotal, //아군 동료 속도합계
        //동료목록+
        Deck_Label_ALevel1, Deck_Label_ALevel2, Deck_Label_ALevel3, Deck_Label_ALevel4, Deck_Label_ALevel5,
        Deck_Label_ASpeed1, Deck_Label_ASpeed2, Deck_Label_ASpeed3, Deck_Label_ASpeed4, Deck_Label_ASpeed5,
        //동료목록-
        Deck_Label_MSEnemySpeedTotal,   //몬스터 동료 속도 합계
        //몬스터목록+
        Deck_Label_MSELevel1, Deck_Label_MSELevel2, Deck_Label_MSELevel3, Deck_Label_MSELevel4, Deck_Label_MSELevel5,
        Deck_Label_MSESpeed1, Deck_Label_MSESpeed2, Deck_Label_MSESpeed3, Deck_Label_MSESpeed4, Deck_Label_MSESpeed5,
        //몬스터목록-
        Deck_Label_RotationTimeLeft,    //로테이션 남은 시간
        Deck_Label_ChatMessage,     //채팅 메시지
        /// <summary>
        /// Enabled companions over all owned companions, written once in OnOpen.
        /// </summary>
        Deck_Label_HaveNum, //가진 수
        Deck_Button_Close, //닫기 버튼
        Deck_Button_Chatting,   //채팅 버튼
        Deck_Button_SpeedSetting,  //덱속도 설정 버튼
        Deck_Button_Repeat, //리피트
        Deck_Button_GameStart,  //게임시작
        Deck_Button_RecommendedDeck,    //추천덱
        Deck_Button_OrderLevel, //레벨정렬
        Deck_Button_OrderGrade, //등급정렬
        Deck_Button_Filter, //필터
        Deck_Button_View,   //뷰변경
        //동료목록+
        Deck_Button_Ally1, Deck_Button_Ally2, Deck_Button_Ally3, Deck_Button_Ally4, Deck_Button_Ally5,     //아군동료 슬롯 버튼
        //동료목록-
        //몬스터목록+
        Deck_Button_MSEnemy1, Deck_Button_MSEnemy2, Deck_Button_MSEnemy3, Deck_Button_MSEnemy4, Deck_Button_MSEnemy5,  //몬스터동료 슬롯 버튼
        //몬스터목록-
        Deck_Button_Info,    //인포 버튼
        /// <summary>
        /// Grids fetched once in _awake and cached in the mGrid_ fields.
        /// </summary>
        Deck_Grid_ListView, //리스트뷰 Grid
        Deck_Grid_RotationView, //로테이션뷰 Grid
        /// <summary>
        /// ViewList and ViewRotation are the grid containers, while ListView and RotationView
        /// further down are the view-button states. _selectView toggles both pairs; _View toggles
        /// only the button pair, by composing "Deck_Object_{View}View".
        /// </summary>
        Deck_Object_ViewList, //리스트뷰
        Deck_Object_ViewRotation, //로테이션뷰
        /// <summary>
        /// The Able start object is shown only when the deck holds exactly five slots; Unable is
        /// its inverse.
        /// </summary>
        Deck_Object_GameStartAble, //게임시작 버튼(가능)
        Deck_Object_GameStartUnable, //게임시작 버튼(불가능)
        Deck_Object_StaminaAble, //스태미너 충분
        Deck_Object_StaminaUnable, //스태미너 부족
        //동료목록+
        Deck_Object_ModeStoryEnemy, //스토리 모드 대상                                         
        /// <summary>
        /// For each slot exactly one of AllyEmpty and Ally is enabled, depending on whether the
        /// deck reaches that position.
        /// </summary>
        Deck_Object_AllyEmpty1, Deck_Object_AllyEmpty2, Deck_Object_AllyEmpty3, Deck_Object_AllyEmpty4, Deck_Object_AllyEmpty5, //아군 없음
        Deck_Object_Ally1, Deck_Object_Ally2, Deck_Object_Ally3, Deck_Object_Ally4, Deck_Object_Ally5,     //아군 있음
        //동료목록-
        Deck_Object_RepeatAble, //리피트 가능
        Deck_Object_RepeatUnable, //리피트 불가능
        Deck_Object_ListView, //리스트뷰 버튼
        Deck_Object_RotationView, //로테이션뷰 버튼
        /// <summary>
        /// Story and SubStory share Deck_Object_ModeStoryEnemy, Element uses this one, and
        /// _setEnemyInfo enables at most one of them.
        /// </summary>
        Deck_Object_ModeElementEnemy, //원소 모드 대상
        //몬스터목록+
        Deck_Sprite_MEEFrameGrade1, Deck_Sprite_MEELevelGrade1, Deck_Sprite_MEEElement1, Deck_Sprite_MEEClass1, Deck_UI2DSprite_MEEThumbnail1, Deck_Label_MEEnemySpeedTotal,  //원소모드 몬스터
        /// <summary>
        /// Element mode shows a single enemy, so its slot components exist only with index 1.
        /// </summary>
        Deck_Label_MEELevel1, Deck_Label_MEESpeed1, Deck_Button_MEEnemy1,
        //몬스터목록-
        //필터+
        Deck_Panel_Filter, //필터 창
        /// <summary>
        /// One select sprite per CompanionClass name, found as "Filter_Sprite_Filter{class}Select";
        /// every CompanionClass value needs a member here or _setFilterSprite fails to find it.
        /// </summary>
        Filter_Sprite_FilterAssassinSelect, Filter_Sprite_FilterDevilSelect, Filter_Sprite_FilterBerserkerSelect, Filter_Sprite_FilterKnightSelect, Filter_Sprite_FilterFairySelect,
        Filter_Sprite_FilterSorcererSelect, Filter_Sprite_FilterHousekeeperSelect, Filter_Sprite_FilterMysticSelect, Filter_Sprite_FilterWitchSelect, Filter_Sprite_FilterPriestsSelect,
        Filter_Sprite_FilterWizardSelect, Filter_Sprite_FilterSpiritualBeastSelect, Filter_Sprite_FilterProphetSelect, Filter_Sprite_FilterNobilitySelect, Filter_Sprite_FilterGuardianSelect,
        Filter_Sprite_FilterWiseSelect, Filter_Sprite_FilterMusicianSelect, Filter_Sprite_FilterWarlockSelect, Filter_Sprite_FilterPythonessSelect, Filter_Sprite_FilterSoldierSelect,
        Filter_Sprite_FilterEpicureSelect, Filter_Sprite_FilterMercenarySelect, Filter_Sprite_FilterGamblerSelect,
        Filter_Button_FilterClose, //필터  창 닫기
        Filter_Button_FilterReset, //필터 초기화
        Filter_Button_FilterConfirm, //필터 확인
        /// <summary>
        /// Class toggle buttons, each wired to a handler that flips one class in the temporary
        /// filter list.
        /// </summary>
        Filter_Button_FilterAssassin, Filter_Button_FilterDevil, Filter_Button_FilterBerserker, Filter_Button_FilterKnight, Filter_Button_FilterFairy,
        Filter_Button_FilterSorcerer, Filter_Button_FilterHousekeeper, Filter_Button_FilterMystic, Filter_Button_FilterWitch, Filter_Button_FilterPriests,
        Filter_Button_FilterWizard, Filter_Button_FilterSpiritualBeast, Filter_Button_FilterProphet, Filter_Button_FilterNobility, Filter_Button_FilterGuardian,
        Filter_Button_FilterWise, Filter_Button_FilterMusician, Filter_Button_FilterWarlock, Filter_Button_FilterPythoness, Filter_Button_FilterSoldier,
        Filter_Button_FilterEpicure, Filter_Button_FilterMercenary, Filter_Button_FilterGambler,
        //필터-
        Deck_Panel_RecommendedDeck, //추천덱 창
        Deck_Button_RecommendedDeckClose,   //닫기 버튼
        /// <summary>
        /// Grid of the recommended-deck panel, cached in mGrid_RecommendedDeck and filled by
        /// _RecommendedDeckDataSet.
        /// </summary>
        Deck_Grid_RecommendedDeck, //추천덱 Grid
    }

    #endregion

    #region Dlg
    /// <summary>
    /// Awake Object
    /// </summary>
    public override void _awake()
    {
        // Base setup runs first, then components are gathered by DeckElement so the _get calls
        // below can resolve the grids.
        base._awake();
        this._getComponentsInChildren<DeckElement>();
        // These cached references are used by SetupGridItems and by every later rebuild or refresh
        // of the grids.
        mGrid_ListView = this._get<InfinityGrid>(DeckElement.Deck_Grid_ListView);
        mGrid_RotationView = this._get<InfinityGrid>(DeckElement.Deck_Grid_RotationView);
        mGrid_RecommendedDeck = this._get<InfinityGrid>(DeckElement.Deck_Grid_RecommendedDeck);
    }
    /// <summary>
    /// Button Event
    /// </summary>
    public override void RegisterButtonEvents()
    {
        // After the base wiring, each button is bound to its handler by its DeckElement value. The
        // five ally slot buttons map to deck positions 0 to 4, and tapping one removes the member
        // there.
        base.RegisterButtonEvents();
        //Button Event·
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Close, _Close);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Chatting, _Chatting);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_SpeedSetting, _SpeedSetting);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Repeat, _Repeat);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_GameStart, _GameStart);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_RecommendedDeck, _RecommendedDeck);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_OrderLevel, _OrderLevel);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_OrderGrade, _OrderGrade);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Filter, _Filter);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_View, _View);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Info, _Infomation);
        //동료목록+
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Ally1, _AllyTarget_Click1);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Ally2, _AllyTarget_Click2);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Ally3, _AllyTarget_Click3);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Ally4, _AllyTarget_Click4);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_Ally5, _AllyTarget_Click5);
        //동료목록-
        //몬스터목록+
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_MSEnemy1, _MonsterTarget_Click1);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_MSEnemy2, _MonsterTarget_Click2);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_MSEnemy3, _MonsterTarget_Click3);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_MSEnemy4, _MonsterTarget_Click4);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_MSEnemy5, _MonsterTarget_Click5);
        //몬스터목록-
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterClose, _FilterClose);
        // Filter panel buttons: close discards edits, reset clears both lists, confirm applies the
        // edited list, and each class button toggles that class in the temporary list.
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterReset, _FilterReset);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterConfirm, _FilterConfirm);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterAssassin, _FilterAssassin);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterDevil, _FilterDevil);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterBerserker, _FilterBerserker);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterKnight, _FilterKnight);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterFairy, _FilterFairy);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterSorcerer, _FilterSorcerer);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterHousekeeper, _FilterHousekeeper);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterMystic, _FilterMystic);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterWitch, _FilterWitch);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterPriests, _FilterPriests);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterWizard, _FilterWizard);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterSpiritualBeast, _FilterSpiritualBeast);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterProphet, _FilterProphet);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterNobility, _FilterNobility);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterGuardian, _FilterGuardian);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterWise, _FilterWise);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterMusician, _FilterMusician);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterWarlock, _FilterWarlock);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterPythoness, _FilterPythoness);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterSoldier, _FilterSoldier);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterEpicure, _FilterEpicure);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterMercenary, _FilterMercenary);
        this._setButtonEvent<UIButton>(DeckElement.Filter_Button_FilterGambler, _FilterGambler);
        this._setButtonEvent<UIButton>(DeckElement.Deck_Button_RecommendedDeckClose, _RecommendedDeckClose);
    }
    /// <summary>
    /// Update
    /// </summary>
    public override void Update()
    {
        // Per-frame work is skipped while hidden, so a closed dialog neither recalculates stamina
        // nor formats times.
        if (!Visible) return;
        //스태미너 충전 시간
        if (Singleton<UserData2>.Instance.staminaLastFillTime != 0)
        {
            // A last fill time of zero skips the countdown; otherwise stamina is recalculated
            // every frame before asking how long is left until the next point.
            Singleton<UserData2>.Instance.CalculateStamina();
            TimeSpan lhsStaminaPlusTime = UserData2.GetStaminaUpdateTime(Singleton<UserData2>.Instance.staminaLastFillTime);
            // The countdown label is visible only while time remains. Only the minute and second
            // parts are printed, each padded to two digits, so 3 minutes 7 seconds reads 03:07.
            _setEnabledObject(DeckElement.Deck_Label_StaminaTime, (lhsStaminaPlusTime.TotalMilliseconds > 0));
            if (lhsStaminaPlusTime.TotalMilliseconds > 0)
                _setLabel(DeckElement.Deck_Label_StaminaTime, string.Format("{0:D2}:{1:D2}", lhsStaminaPlusTime.Minutes, lhsStaminaPlusTime.Seconds));
        }

        if (selectView == View.Rotation)
        {
            DeckRotationSet userRotationPlan = Singleton<UserData2>.Instance.GetRotationPlan();
            // A plan index of 0 means the user has no rotation plan, and the label falls back to
            // zeros.
            if (userRotationPlan.Info.index != 0)
            {

                // The plan's table row supplies its end time as a string parsed into a DateTime;
                // the time left is that end minus the server time from UserData2, not the device
                // clock.
                RotationPlanData rotation = Singleton<RotationPlanTable>.Instance.GetData(userRotationPlan.Info.index);
                DateTime startTime = System.DateTime.Parse(rotation.StartTime);
                DateTime endTime = System.DateTime.Parse(rotation.EndTime);
                DateTime currentTime = UserData2.GetServerTime();
                // Currtime ~~ EndTime 까지 남은 시간 계산
                _setLabel(DeckElement.Deck_Label_RotationTimeLeft, UiHelper.FormatTimeSpan((endTime - currentTime)));
            }
            else
            {
                // Without a plan the label shows a fixed zero time.
                _setLabel(DeckElement.Deck_Label_RotationTimeLeft, string.Format("00:00:00"));
            }
        }
    }
    /// <summary>
    /// Grid Item Setting
    /// </summary>
    public override void SetupGridItems()
    {
        base.SetupGridItems();
        // The layout item acts as a template: it gets the row component, is deactivated so the
        // template itself is not visible, and is handed to SetData together with the backing list.
        mGrid_ListView.LayoutSettings.item.AddComponent<DeckListViewGridItem>();
        mGrid_ListView.LayoutSettings.item.SetActive(false);
        // Cleared before binding so the grid starts empty; rows are inserted later by _selectView.
        collectionList.Clear();
        mGrid_ListView.SetData(collectionList, mGrid_ListView.LayoutSettings.item);
        // The rotation grid is set up the same way with its own row component and backing list.
        mGrid_RotationView.LayoutSettings.item.AddComponent<DeckRotationViewGridItem>();
        mGrid_RotationView.LayoutSettings.item.SetActive(false);
        collectionRotationList.Clear();
        mGrid_RotationView.SetData(collectionRotationList, mGrid_RotationView.LayoutSettings.item);
        // The recommended-deck grid also starts empty; _RecommendedDeckDataSet fills it when the
        // panel opens.
        mGrid_RecommendedDeck.LayoutSettings.item.AddComponent<DeckRecommendedDeckGridItem>();
        mGrid_RecommendedDeck.LayoutSettings.item.SetActive(false);
        playModeList.Clear();
        mGrid_RecommendedDeck.SetData(playModeList, mGrid_RecommendedDeck.LayoutSettings.item);
    }
    /// <summary>
    /// Open Object
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        // The deck edit and change flags are reset on every opening.
        Singleton<UserData2>.Instance.isDeckEdit = false;
        Singleton<UserData2>.Instance.isDeckChange = false;
        // The global navigation form is hidden while this dialog is up; _Close activates it again.
        GNBDlg lhsMainChatDlg = UiHelper.GetForm<GNBDlg>();
        if (lhsMainChatDlg.Visible == true)
        {
            lhsMainChatDlg.Close();
        }
        //필터 닫기
        _setFilterSelected(false);
        //추천덱 닫기
        _setDeckSelected(false);
        //Play값 유지
        if (Singleton<UserData2>.Instance.keepLastPlayMode)
        {
            // When keepLastPlayMode is set, the saved mode type and table index are restored as
            // the active play mode and the request is consumed; otherwise a pending
            // isPlayModeChanged flag is just cleared.
            Singleton<UserData2>.Instance.SetPlayMode(Singleton<UserData2>.Instance.lastPlayModeCommonType, Singleton<UserData2>.Instance.lastPlayModeTableIndex);
            Singleton<UserData2>.Instance.keepLastPlayMode = false;
        }
        else if (Singleton<UserData2>.Instance.isPlayModeChanged == true)
        {
            Singleton<UserData2>.Instance.isPlayModeChanged = false;
        }
        // The active mode's deck must be loaded here, before GetDeck is read by the stamina and
        // deck drawing below.
        Singleton<UserData2>.Instance.LoadDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        _setStaminaInfo();
        //필드뷰 초기화
        selectView = View.List;
        // Each opening starts on the list view but keeps the previous sort order and applied class
        // filter, and rebuilds the grid with them.
        _selectView(selectView, selectOrder);
        //Value Initialization
        _initValue();
        // Nothing in this class assigns repeatFlag after its initializer, so the unable state is
        // what appears.
        _setEnabledObject(DeckElement.Deck_Object_RepeatAble, repeatFlag);
        _setEnabledObject(DeckElement.Deck_Object_RepeatUnable, !repeatFlag);
        // The speed sprite mirrors the stored setting, which persists in UserData2 between
        // openings.
        _setEnabledObject(DeckElement.Deck_Sprite_DeckSpeedSelect, Singleton<UserData2>.Instance.deckSpeedEnabled);
        SetChatMessage(string.Empty);
        List<Companion> lhsEnableCompanionList = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);
        List<Companion> lhsDisableCompanionList = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Disable);
        // The count reads enabled over enabled plus disabled; for example 12 enabled and 3
        // disabled companions show 12/15.
        _setLabel(DeckElement.Deck_Label_HaveNum, string.Format("{0}/{1}", lhsEnableCompanionList.Count, lhsEnableCompanionList.Count + lhsDisableCompanionList.Count));
    }

    #endregion

    #region ButtonEvent
    //닫기
    private void _Close()
    {
        // Reverses OnOpen: this dialog closes, the battle dialog reopens on the same mode type and
        // table index, and the navigation form is reactivated if it is hidden.
        Close();
        BattleDlg lhsBattleDlg = UiHelper.OpenUIForm<BattleDlg>();
        lhsBattleDlg.OpenMode(Singleton<UserData2>.Instance.selectModeCommonType, Singleton<UserData2>.Instance.selectModeTableIndex);
        var mainChatDlg = UiHelper.GetForm<GNBDlg>();
        if (mainChatDlg.Visible == false)
        {
            mainChatDlg.Activate();
        }
    }
    //채팅
    private void _Chatting()
    {
        UiHelper.ShowComingSoon();
    }
    //배속 설정
    private void _SpeedSetting()
    {
        // Flipping the shared speed setting changes how slot speeds and enemy speeds are shown, so
        // both teams are redrawn through _initValue.
        Singleton<UserData2>.Instance.deckSpeedEnabled = !Singleton<UserData2>.Instance.deckSpeedEnabled;
        _setEnabledObject(DeckElement.Deck_Sprite_DeckSpeedSelect, Singleton<UserData2>.Instance.deckSpeedEnabled);
        _initValue();
    }
    //리피트 설정
    private void _Repeat()
    {
        UiHelper.ShowComingSoon();
    }
    //게임시작
    private void _GameStart()
    {
        // The start checks run against the deck of the active mode type.
        DataList lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        // With fewer than five slots the start is refused with the deck-not-filled message.
        if (lhsSelectDeck.Items.Count < 5)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Deck_NotFilled, null);
            return;
        }
        //rotation 동료 항목이 있다면 날짜 체크
        for(int i = 0; i < lhsSelectDeck.Items.Count; i++)
        {
            // Only the first rotation slot found triggers the check; all rotation slots come from
            // the one plan returned by GetRotationPlan, so a single check covers them.
            if (lhsSelectDeck.Items[i].SlotType == FollowMode.Rotation)
            {
                DeckRotationSet lhsUserRotationPlan = Singleton<UserData2>.Instance.GetRotationPlan();
                // With a plan present, its end time is compared against the server time.
                if (lhsUserRotationPlan.Info.index != 0)
                {
                    RotationPlanData rotation = Singleton<RotationPlanTable>.Instance.GetData(lhsUserRotationPlan.Info.index);
                    DateTime startTime = System.DateTime.Parse(rotation.StartTime);
                    DateTime endTime = System.DateTime.Parse(rotation.EndTime);
                    // 현재 시간
                    DateTime currentTime = UserData2.GetServerTime();
                    // At or past the end time, the renew message is shown with _RotationRenew as
                    // its callback and the battle is not entered; before it, the loop stops and
                    // the start goes ahead.
                    if (currentTime.Ticks >= endTime.Ticks)
                    {
                        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Battle_RotationRenew, _RotationRenew);
                        return;
                    }
                    break;
                }
                else
                {
                    // Having no plan at all is handled like an ended plan: the renew message is
                    // offered and the start is stopped.
                    PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Battle_RotationRenew, _RotationRenew);
                    return;
                }

            }
        }
        // All checks passed, so the battle is entered for the active mode type and table index.
        PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.EnterMode(Singleton<UserData2>.Instance.selectModeCommonType, Singleton<UserData2>.Instance.selectModeTableIndex);
    }

    //추천덱
    private void _RecommendedDeck()
    {
        _selectRecommendedDeck();
    }

    //레벨정렬
    private void _OrderLevel()
    {
        // Only a real change of order does anything, so tapping the already selected order is
        // ignored.
        if (selectOrder != Order.Level)
        {
            selectOrder = Order.Level;
            // Each Order name is composed into its sprite element; only the chosen order's sprite
            // is lit.
            foreach (string enumName in System.Enum.GetNames(selectOrder.GetType()))
            {
                DeckElement lhsOrderSprite = UiHelper.ParseEnum<DeckElement>($"Deck_Sprite_Order{enumName}Select");
                _setEnabledObject(lhsOrderSprite, selectOrder == UiHelper.ParseEnum<Order>(enumName));
            }
            // The filter is unchanged, so the same items come back in a new sequence and existing
            // grid rows can be rewritten in place instead of rebuilt.
            _selectDeployment(selectView, selectOrder);
        }
    }

    //등급정렬
    private void _OrderGrade()
    {
        if (selectOrder != Order.Grade)
        {
            selectOrder = Order.Grade;
            foreach (string enumName in System.Enum.GetNames(selectOrder.GetType()))
            {
                DeckElement lhsOrderSprite = UiHelper.ParseEnum<DeckElement>($"Deck_Sprite_Order{enumName}Select");
                _setEnabledObject(lhsOrderSprite, selectOrder == UiHelper.ParseEnum<Order>(enumName));
            }
            // Same in-place reorder as the level button, now by grade.
            _selectDeployment(selectView, selectOrder);
        }
    }

    //필터
    private void _Filter()
    {
        _selectFilter();
    }

    //뷰변경
    private void _View()
    {
        // Starts from the current view and steps to the next one in declaration order.
        View lhsSelectView = selectView;
        var enumValues = System.Enum.GetNames(selectView.GetType());
        for (int i = 0; i < enumValues.Length; i++)
        {
            if (enumValues[i] ==selectView.ToString())
            {
                // Wrap-around by modulo: with List and Rotation, List at 0 becomes (0 + 1) % 2 =
                // 1, Rotation, and Rotation at 1 becomes (1 + 1) % 2 = 0, List.
                lhsSelectView = UiHelper.ParseEnum<View>(enumValues[(i + 1) % enumValues.Length]);

                break;
            }
        }
        
        for (int i = 0; i < enumValues.Length; i++)
        {
            // Only the button object of the new view is enabled, for example
            // Deck_Object_RotationView when switching to Rotation.
            DeckElement lhsViewObject = UiHelper.ParseEnum<DeckElement>($"Deck_Object_{enumValues[i]}View");
            _setEnabledObject(lhsViewObject, (lhsSelectView == UiHelper.ParseEnum<View>(enumValues[i])));
        }
        
        // The new view is stored, then _selectView toggles the grid containers and fully rebuilds
        // the grid with the applied filter and order.
        selectView = lhsSelectView;
        _selectView(selectView, selectOrder);

    }

    //Info
    private void _Infomation()
    {
        UiHelper.ShowComingSoon();
    }

    //아군동료타겟1
    private void _AllyTarget_Click1()
    {
        // Slot 1 can be cleared only when the deck has at least one member; the other slots use
        // thresholds 1 to 4, so tapping an empty slot does nothing.
        if (Singleton<UserData2>.Instance.GetDeckCount(Singleton<UserData2>.Instance.selectModeCommonType) > 0)
        {
            // The member at position 0 is removed through UserData2, which holds the deck.
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, 0);
            // Only the visible grid is redrawn so its rows update their in-deck state.
            switch (selectView)
            {
                case View.List:
                    mGrid_ListView.UpdateGridItem();
                    break;
                case View.Rotation:
                    mGrid_RotationView.UpdateGridItem();
                    break;
            }
            // The deck is read again after the removal to redraw the ally slots, the speed total
            // and the start button.
            var lhsMap = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
            _setDeckInfo(lhsMap.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        }
    }
    //아군동료타겟2
    private void _AllyTarget_Click2()
    {
        // Same as slot 1 at position 1, requiring at least two members.
        if (Singleton<UserData2>.Instance.GetDeckCount(Singleton<UserData2>.Instance.selectModeCommonType) > 1)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, 1);
            switch (selectView)
            {
                case View.List:
                    mGrid_ListView.UpdateGridItem();
                    break;
                case View.Rotation:
                    mGrid_RotationView.UpdateGridItem();
                    break;
            }
            var lhsMap = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
            _setDeckInfo(lhsMap.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        }
    }
    //아군동료타겟3
    private void _AllyTarget_Click3()
    {
        // Same removal at position 2, requiring at least three members.
        if (Singleton<UserData2>.Instance.GetDeckCount(Singleton<UserData2>.Instance.selectModeCommonType) > 2)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, 2);
            switch (selectView)
            {
                case View.List:
                    mGrid_ListView.UpdateGridItem();
                    break;
                case View.Rotation:
                    mGrid_RotationView.UpdateGridItem();
                    break;
            }
            var lhsMap = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
            _setDeckInfo(lhsMap.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        }
    }
    //아군동료타겟4
    private void _AllyTarget_Click4()
    {
        // Same removal at position 3, requiring at least four members.
        if (Singleton<UserData2>.Instance.GetDeckCount(Singleton<UserData2>.Instance.selectModeCommonType) > 3)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, 3);
            switch (selectView)
            {
                case View.List:
                    mGrid_ListView.UpdateGridItem();
                    break;
                case View.Rotation:
                    mGrid_RotationView.UpdateGridItem();
                    break;
            }
            var lhsMap = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
            _setDeckInfo(lhsMap.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        }
    }
    //아군동료타겟5
    private void _AllyTarget_Click5()
    {
        // Same removal at position 4, possible only with a full deck of five.
        if (Singleton<UserData2>.Instance.GetDeckCount(Singleton<UserData2>.Instance.selectModeCommonType) > 4)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, 4);
            switch (selectView)
            {
                case View.List:
                    mGrid_ListView.UpdateGridItem();
                    break;
                case View.Rotation:
                    mGrid_RotationView.UpdateGridItem();
                    break;
            }
            var lhsMap = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
            _setDeckInfo(lhsMap.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        }
    }
    //몬스터타겟1
    private void _MonsterTarget_Click1()
    {

    }
    //몬스터타겟2
    private void _MonsterTarget_Click2()
    {

    }
    //몬스터타겟3
    private void _MonsterTarget_Click3()
    {

    }
    //몬스터타겟4
    private void _MonsterTarget_Click4()
    {

    }
    //몬스터타겟5
    private void _MonsterTarget_Click5()
    {

    }
    //필터창 닫기(X)
    private void _FilterClose()
    {
        // Hides the panel without applying edits; the next _selectFilter overwrites the temporary
        // list with the applied one.
        _setFilterSelected(false);
    }
    //필터 초기화
    private void _FilterReset()
    {
        // Reset does nothing while the edited list is already empty.
        if (filterClassAttribute_TEMP.Count != 0)
        {
            filterClassAttribute_TEMP.Clear();
            _setFilterSprite(filterClassAttribute_TEMP);
            // Unlike the class buttons, reset also clears an applied filter at once and rebuilds
            // the grid without waiting for confirm.
            if (filterClassAttribute.Count != 0)
            {
                filterClassAttribute.Clear();
                _selectView(selectView, selectOrder);
            }
        }
    }
    //필터 확인
    private void _FilterConfirm()
    {
        // Set when the edited filter differs from the applied one; it decides whether the grid is
        // rebuilt.
        var lhsDeckFilterConfirm = false;
        // The number of CompanionClass values. An empty list counts as this many, since no filter
        // and every class selected show the same companions.
        int lhsMaxClassAttributeIndex = System.Enum.GetValues(typeof(CompanionClass)).Length;
        int lhsTempCount = (filterClassAttribute_TEMP.Count != 0) ? filterClassAttribute_TEMP.Count : lhsMaxClassAttributeIndex;
        int lhsCount = (filterClassAttribute.Count != 0) ? filterClassAttribute.Count : lhsMaxClassAttributeIndex;
        //속성데이터 개수 비교
        if (lhsTempCount != lhsCount)
        {
            // Different effective counts mean the filters differ; for example an edited {Knight}
            // against an empty applied filter compares 1 with the full class count.
            lhsDeckFilterConfirm = true;
        }
        //개수가 동일하면 세부항목 비교
        if (!lhsDeckFilterConfirm)
        {
            // With equal counts, the next four branches cover pairs that all mean every class, so
            // nothing is flagged for them.
            if (filterClassAttribute_TEMP.Count == 0 && filterClassAttribute.Count == 0)
            {
                //둘 다 데이터가 없을 경우(초기발생 한정)
            }
            else if (filterClassAttribute_TEMP.Count == lhsMaxClassAttributeIndex && filterClassAttribute.Count == lhsMaxClassAttributeIndex)
            {
                //둘 다 데이터 countMax일 경우
            }
            else if (filterClassAttribute_TEMP.Count == 0 && filterClassAttribute.Count == lhsMaxClassAttributeIndex)
            {
                //임시데이터가 없고, 데이터는 countMax 일 경우
            }
            else if (filterClassAttribute_TEMP.Count == lhsMaxClassAttributeIndex && filterClassAttribute.Count == 0)
            {
                //임시데이터가 countMax이고, 데이터는 count==0 일 경우
            }
            else
            {
                //하나라도 다른 구성이 있을 경우
                for (int i = 0; i < filterClassAttribute_TEMP.Count; i++)
                {
                    // Both lists hold distinct classes, since toggling never adds a class twice
                    // and the applied list is copied from the edited one, and their counts match.
                    // So any edited class missing from the applied list is a change: edited
                    // {Knight, Witch} against applied {Knight, Fairy} misses Witch and triggers a
                    // rebuild.
                    if (!filterClassAttribute.Exists(x => x == filterClassAttribute_TEMP[i]))
                    {
                        lhsDeckFilterConfirm = true;
                        break;
                    }
                }
            }
        }
        List<ItemData> lhsFilterList;
        // Dry run of the edited filter on the current view and order, to learn whether any
        // companion would remain.
        _sortCondition(out lhsFilterList, selectView, filterClassAttribute_TEMP, selectOrder);
        if (lhsFilterList.Count == 0)
        {
            // An empty result shows the no-target message, leaves the panel open and keeps the
            // applied filter unchanged.
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Companion_NoFilterTarget, null);
        }
        else
        {
            // The edited list replaces the applied one and is sorted by enum value.
            filterClassAttribute.Clear();
            filterClassAttribute.AddRange(filterClassAttribute_TEMP);
            filterClassAttribute.Sort((x, y) => x.CompareTo(y));
            if (lhsDeckFilterConfirm)
            {
                // The grid is rebuilt only on a real change; the panel closes either way.
                _selectView(selectView, selectOrder);
            }
            _setFilterSelected(false);
        }
    }
    //필터 어쌔신
    private void _FilterAssassin()
    {
        // Each class button flips its class in the edited list only; nothing changes in the grid
        // until confirm.
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Assassin);
    }
    //필터 데빌
    private void _FilterDevil()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Devil);
    }
    //필터 버서커
    private void _FilterBerserker()
    {
        _setFilter(ref filterClassAttribute_TEMP,CompanionClass.Berserker);
    }
    //필터 나이트
    private void _FilterKnight()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Knight);
    }
    //필터 페어리
    private void _FilterFairy()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Fairy);
    }
    //필터 소서러
    private void _FilterSorcerer()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Sorcerer);
    }
    //필터 하우스키퍼
    private void _FilterHousekeeper()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Housekeeper);
    }
    //필터 미스틱
    private void _FilterMystic()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Mystic);
    }
    //필터 위치
    private void _FilterWitch()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Witch);
    }
    //필터 프리스트
    private void _FilterPriests()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Priests);
    }
    //필터 위저드
    private void _FilterWizard()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Wizard);
    }
    //필터 영수
    private void _FilterSpiritualBeast()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.SpiritualBeast);
    }
    //필터 프로팻
    private void _FilterProphet()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Prophet);
    }
    //필터 노블리티
    private void _FilterNobility()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Nobility);
    }
    //필터 가디언
    private void _FilterGuardian()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Guardian);
    }
    //필터 와이즈
    private void _FilterWise()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Wise);
    }
    //필터 뮤지션
    private void _FilterMusician()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Musician);
    }
    //필터 워록
    private void _FilterWarlock()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Warlock);
    }
    //필터 파이토네스
    private void _FilterPythoness()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Pythoness);
    }
    //필터 솔져
    private void _FilterSoldier()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Soldier);
    }
    //필터 에피큐어
    private void _FilterEpicure()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Epicure);
    }
    //필터 머서너리
    private void _FilterMercenary()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Mercenary);
    }
    //필터 갬블러
    private void _FilterGambler()
    {
        _setFilter(ref filterClassAttribute_TEMP, CompanionClass.Gambler);
    }
    //추천덱창 닫기(X)
    private void _RecommendedDeckClose()
    {
        // Hides the recommended panel; no deck change happens.
        _setDeckSelected(false);
    }

    #endregion
    #region Response
    /// <summary>
    /// Success handler for the request sent by _RotationRenew; its first parameter is parsed as
    /// JSON text.
    /// </summary>
    private void RotationPlanRefreshResponse(params object[] _params)
    {      
        Json.JSONNode rotationJson = JsonParser.Parse(_params[0] as string);
        // The new plan from the "rotation" field is stored before the deck is edited.
        Singleton<UserData2>.Instance.SetRotationPlan(rotationJson["rotation"]);
        ContentCategory lhsSelectModeCommonType = Singleton<UserData2>.Instance.selectModeCommonType;
        DataList lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(lhsSelectModeCommonType);
        //rotation 동료 항목 제거
        int indexCount = 0;
        // Every rotation slot is removed in place. The loop runs once per original item while
        // indexCount only advances past kept items, because RemoveAt shifts the next item into the
        // same index. Example: [C, R, R, C] keeps C (indexCount 1), removes R, removes the next R,
        // keeps C, leaving [C, C].
        int count = lhsSelectDeck.Items.Count;
        for (int i = 0; i < count; i++)
        {
            if (lhsSelectDeck.Items[indexCount].SlotType == FollowMode.Rotation)
            {
                lhsSelectDeck.Items.RemoveAt(indexCount);
                continue;
            }
            else
            {
                indexCount++;
            }
        }
        // The shortened deck is saved and redrawn; with fewer than five slots the start shows its
        // unable state until the deck is refilled.
        Singleton<UserData2>.Instance.SaveDeck(lhsSelectModeCommonType, lhsSelectDeck.Items);
        _setDeckInfo(lhsSelectDeck.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        // The rotation grid is rebuilt only when it is the visible view, so its rows reflect the
        // new plan.
        if (selectView == View.Rotation)
        {
            _selectRotationView(filterClassAttribute, selectOrder);
        }
    }

    private void RotationPlanRefreshErrorResponse(params object[] _params)
    {
        // A failed refresh only logs its first parameter as text; the deck is not touched.
        Debug.Log(_params[0] as string);
    }

    #endregion
    #region Logic
    private void _initValue()
    {
        // Redraws both teams for the active mode; it runs on open and whenever the speed setting
        // changes.
        DataList lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        _setDeckInfo(lhsSelectDeck.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        _setEnemyInfo(Singleton<UserData2>.Instance.selectModeCommonType, Singleton<UserData2>.Instance.selectModeTableIndex, Singleton<UserData2>.Instance.deckSpeedEnabled);
    }

    //아군 덱 정보 표시
    private void _setDeckInfo(List<ItemData> _deckSlotList, bool _speedSetting)
    {
        // The total counts every deck member: owned companions add their own Speed, rotation slots
        // add the Speed of their rotation entry.
        int lhsSpeedTotal = 0;
        for (int i = 0; i < _deckSlotList.Count; i++)
        {
            switch (_deckSlotList[i].SlotType)
            {
                case FollowMode.Companion:
                    lhsSpeedTotal += Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, _deckSlotList[i].Index).Info.Speed;
                    break;
                case FollowMode.Rotation:
                    RotationEntry lhsSpeedRotation = Singleton<RotationRepository>.Instance.GetData(_deckSlotList[i].Index);
                    lhsSpeedTotal += lhsSpeedRotation.Speed;
                    break;
            }
        }
        _setLabel(DeckElement.Deck_Label_AllySpeedTotal, string.Format("{0}", lhsSpeedTotal));
        // Each of these element values is reassigned by composed name for slot i inside the loop.
        DeckElement lhsAllyObject = DeckElement.Deck_Object_Ally1;
        DeckElement lhsAllyEmpty = DeckElement.Deck_Object_AllyEmpty1;
        DeckElement lhsSlotBG = DeckElement.Deck_Sprite_ASlotBG1;
        DeckElement lhsThumbnail = DeckElement.Deck_UI2DSprite_AThumbnail1;
        DeckElement lhsFrameGrade = DeckElement.Deck_Sprite_AFrameGrade1;
        DeckElement lhsLevelGrade = DeckElement.Deck_Sprite_ALevelGrade1;
        DeckElement lhsElement = DeckElement.Deck_Sprite_AElement1;
        DeckElement lhsClass = DeckElement.Deck_Sprite_AClass1;
        DeckElement lhsLevel = DeckElement.Deck_Label_ALevel1;
        DeckElement lhsSpeed = DeckElement.Deck_Label_ASpeed1;
        // Slot details are read from the active mode's deck, while which positions count as filled
        // follows the list passed in.
        List<ItemData> lhsCurrentDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType).Items;
        // Five fixed slots; positions past the deck size show the empty object instead of the
        // member object.
        for (int i = 0; i < 5; i++)
        {
            lhsAllyObject = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Object_Ally{0}", i + 1));
            lhsAllyEmpty = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Object_AllyEmpty{0}", i + 1));
            bool lhsFilled = _deckSlotList.Count > i;
            _setEnabledObject(lhsAllyObject, lhsFilled);
            _setEnabledObject(lhsAllyEmpty, !lhsFilled);
            if (lhsFilled)
            {
                // Slot speed used while the speed setting is on: the team total scaled down by ten
                // percent per position and floored, so with a total of 300 the first slot shows
                // 300 and each later slot is about 30 lower.
                float lhsSlotSpeed = Mathf.FloorToInt(lhsSpeedTotal * (1f - 0.1f * i));
                lhsSlotBG = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_ASlotBG{0}", i + 1));
                lhsThumbnail = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_UI2DSprite_AThumbnail{0}", i + 1));
                lhsFrameGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_AFrameGrade{0}", i + 1));
                lhsLevelGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_ALevelGrade{0}", i + 1));
                lhsElement = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_AElement{0}", i + 1));
                lhsClass = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_AClass{0}", i + 1));
                lhsLevel = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_ALevel{0}", i + 1));
                lhsSpeed = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_ASpeed{0}", i + 1));
                // Owned companion: art, class, grade, element, level and speed all come from the
                // companion's own info.
                if (lhsCurrentDeck[i].SlotType == FollowMode.Companion)
                {
                    Companion lhsCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, lhsCurrentDeck[i].Index);
                    _setSprite(lhsSlotBG, Companion.GetElementBackgroundPath(lhsCompanion.Info.Element));
                    string lhsThumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(lhsCompanion.Info.index));
                    this._get<UI2DSprite>(lhsThumbnail).sprite2D = UiHelper.LoadResource<Sprite>(lhsThumbnailPath);
                    _setSprite(lhsClass, Companion.GetClassIconPath(lhsCompanion.Info.ClassType));
                    _setSprite(lhsFrameGrade, Companion.GetGradeBackgroundPath(lhsCompanion.Info.Grade));
                    _setSprite(lhsLevelGrade, Companion.GetLevelGradePath(lhsCompanion.Info.Grade));
                    _setSprite(lhsElement, Companion.GetElementIconPath(lhsCompanion.Info.Element));
                    // Levels are padded to two digits, so level 7 shows 07.
                    _setLabel(lhsLevel, string.Format("{0:D2}", lhsCompanion.Info.Level));
                    // With the speed setting on the slot shows its scaled share of the total,
                    // otherwise the companion's own speed.
                    if (_speedSetting)
                    {
                        _setLabel(lhsSpeed, string.Format("{0}", lhsSlotSpeed));
                    }
                    else
                    {
                        _setLabel(lhsSpeed, string.Format("{0}", lhsCompanion.Info.Speed));
                    }
                }
                else if (lhsCurrentDeck[i].SlotType == FollowMode.Rotation)
                {
                    // Rotation slot: grade, level and speed come from the rotation entry, while
                    // element, class and thumbnail come from the companion table row it points to.
                    RotationEntry lhsRotationEntry = Singleton<RotationRepository>.Instance.GetData(lhsCurrentDeck[i].Index);
                    CompanionData2 lhsCompanionData = Singleton<CompanionTable>.Instance.GetData(lhsRotationEntry.CompanionIndex);
                    _setSprite(lhsSlotBG, Companion.GetElementBackgroundPath(lhsCompanionData.Element));
                    string lhsThumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(lhsCompanionData.Index));
                    this._get<UI2DSprite>(lhsThumbnail).sprite2D = UiHelper.LoadResource<Sprite>(lhsThumbnailPath);
                    _setSprite(lhsClass, Companion.GetClassIconPath(lhsCompanionData.ClassType));
                    _setSprite(lhsFrameGrade, Companion.GetGradeBackgroundPath(lhsRotationEntry.Grade));
                    _setSprite(lhsLevelGrade, Companion.GetLevelGradePath(lhsRotationEntry.Grade));
                    _setSprite(lhsElement, Companion.GetElementIconPath(lhsCompanionData.Element));
                    _setLabel(lhsLevel, string.Format("{0:D2}", lhsRotationEntry.Level));
                    if (_speedSetting)
                    {
                        _setLabel(lhsSpeed, string.Format("{0}", lhsSlotSpeed));
                    }
                    else
                    {
                        _setLabel(lhsSpeed, string.Format("{0}", lhsRotationEntry.Speed));
                    }
                }
            }
        }
        // Stamina and start state are redrawn too, since the deck size decides whether the start
        // is enabled.
        _setStaminaInfo();
    }

    //적 정보 표시
    private void _setEnemyInfo(ContentCategory _commonType, int _tableIndex, bool _speedSetting)
    {
        ClassLevelTable lhsEnemyGroup = null;
        // At most one enemy panel is shown: the story layout for Story and SubStory, the element
        // layout for Element; any other mode hides both.
        _setEnabledObject(DeckElement.Deck_Object_ModeStoryEnemy, _commonType == ContentCategory.Story || _commonType == ContentCategory.SubStory);
        _setEnabledObject(DeckElement.Deck_Object_ModeElementEnemy, _commonType == ContentCategory.Element);
        switch (_commonType)
        {
            case ContentCategory.Story:
                // Story stages use their Tier as the key into ElementTable to get the enemy group.
                StoryStageData lhsStoryData = Singleton<StageRepository>.Instance.GetData(_tableIndex);
                lhsEnemyGroup = Singleton<ElementTable>.Instance.GetData(lhsStoryData.Tier);
                _setStoryEnemyInfo(lhsEnemyGroup, _speedSetting);
                break;
            case ContentCategory.Element:
                ElementStageData lhsElementData = Singleton<ElementTable2>.Instance.GetData(_tableIndex);
                // Element stages use their Speed field as that key instead of a tier.
                lhsEnemyGroup = Singleton<ElementTable>.Instance.GetData(lhsElementData.Speed);
                _setElementEnemyInfo(lhsEnemyGroup, _speedSetting);
                break;
            case ContentCategory.SubStory:
                StoryStageData lhsSubStoryData = Singleton<StageRepository>.Instance.GetData(_tableIndex);
                lhsEnemyGroup = Singleton<ElementTable>.Instance.GetData(lhsSubStoryData.Tier);
                _setStoryEnemyInfo(lhsEnemyGroup, _speedSetting);
                break;
            default:
                // Other mode types report an enum-setting error and leave the enemy slots as they
                // were.
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", _commonType.GetType().Name, _commonType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                return;
        }
    }

    //스토리 모드 적 정보 표시
    private void _setStoryEnemyInfo(ClassLevelTable _enemyGroup, bool _speedSetting)
    {
        // The total covers every enemy in the group, including any past the five visible slots.
        int lhsSpeedTotal = 0;
        for (int i = 0; i < _enemyGroup.EnemyCount; i++)
        {
            lhsSpeedTotal += _enemyGroup.Enemies[i].Speed;
        }
        _setLabel(DeckElement.Deck_Label_MSEnemySpeedTotal, string.Format("{0}", lhsSpeedTotal));
        DeckElement lhsEnemyButton = DeckElement.Deck_Button_MSEnemy1;
        DeckElement lhsSlotBG = DeckElement.Deck_Sprite_MSESlotBG1;
        DeckElement lhsThumbnail = DeckElement.Deck_UI2DSprite_MSEThumbnail1;
        DeckElement lhsFrameGrade = DeckElement.Deck_Sprite_MSEFrameGrade1;
        DeckElement lhsLevelGrade = DeckElement.Deck_Sprite_MSELevelGrade1;
        DeckElement lhsElement = DeckElement.Deck_Sprite_MSEElement1;
        DeckElement lhsClass = DeckElement.Deck_Sprite_MSEClass1;
        DeckElement lhsLevel = DeckElement.Deck_Label_MSELevel1;
        DeckElement lhsSpeed = DeckElement.Deck_Label_MSESpeed1;
        ClassLevelEntry lhsEnemy = null;
        CompanionData2 lhsCompanionData = null;
        // Up to five enemy slots; a slot without an enemy hides its button and is skipped, so with
        // three enemies slots 4 and 5 disappear.
        for (int i = 0; i < 5; i++)
        {
            lhsEnemyButton = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Button_MSEnemy{0}", i + 1));
            _setEnabledObject(lhsEnemyButton, (i < _enemyGroup.EnemyCount));
            if (i >= _enemyGroup.EnemyCount)
            {
                continue;
            }
            lhsSlotBG = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MSESlotBG{0}", i + 1));
            lhsThumbnail = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_UI2DSprite_MSEThumbnail{0}", i + 1));
            lhsFrameGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MSEFrameGrade{0}", i + 1));
            lhsLevelGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MSELevelGrade{0}", i + 1));
            lhsElement = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MSEElement{0}", i + 1));
            lhsClass = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MSEClass{0}", i + 1));
            lhsLevel = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_MSELevel{0}", i + 1));
            lhsSpeed = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_MSESpeed{0}", i + 1));
            lhsEnemy = _enemyGroup.Enemies[i];
            // Art, element and class come from the companion table row for the enemy's index;
            // grade and level come from the enemy entry.
            lhsCompanionData = Singleton<CompanionTable>.Instance.GetData(lhsEnemy.index);
            _setSprite(lhsSlotBG, Companion.GetElementBackgroundPath(lhsCompanionData.Element));
            string lhsThumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(lhsCompanionData.Index));
            this._get<UI2DSprite>(lhsThumbnail).sprite2D = UiHelper.LoadResource<Sprite>(lhsThumbnailPath);
            _setSprite(lhsFrameGrade, Companion.GetGradeBackgroundPath(lhsEnemy.Grade));
            _setSprite(lhsLevelGrade, Companion.GetLevelGradePath(lhsEnemy.Grade));
            _setSprite(lhsElement, Companion.GetElementIconPath(lhsCompanionData.Element));
            _setSprite(lhsClass, Companion.GetClassIconPath(lhsCompanionData.ClassType));
            _setLabel(lhsLevel, string.Format("{0:D2}", lhsEnemy.level));
            // With the speed setting on the slot shows the enemy's Luck value, otherwise its
            // Speed.
            if (_speedSetting)
            {
                _setLabel(lhsSpeed, string.Format("{0}", lhsEnemy.Luck));
            }
            else
            {
                _setLabel(lhsSpeed, string.Format("{0}", lhsEnemy.Speed));
            }
        }
    }

    //원소 모드 적 정보 표시
    private void _setElementEnemyInfo(ClassLevelTable _enemyGroup, bool _speedSetting)
    {
        // The total is computed as in story mode, over the whole group.
        int lhsSpeedTotal = 0;
        for (int i = 0; i < _enemyGroup.EnemyCount; i++)
        {
            lhsSpeedTotal += _enemyGroup.Enemies[i].Speed;
        }
        _setLabel(DeckElement.Deck_Label_MEEnemySpeedTotal, string.Format("{0}", lhsSpeedTotal));
        DeckElement lhsEnemyButton = DeckElement.Deck_Button_MEEnemy1;
        DeckElement lhsThumbnail = DeckElement.Deck_UI2DSprite_MEEThumbnail1;
        DeckElement lhsFrameGrade = DeckElement.Deck_Sprite_MEEFrameGrade1;
        DeckElement lhsLevelGrade = DeckElement.Deck_Sprite_MEELevelGrade1;
        DeckElement lhsElement = DeckElement.Deck_Sprite_MEEElement1;
        DeckElement lhsClass = DeckElement.Deck_Sprite_MEEClass1;
        DeckElement lhsLevel = DeckElement.Deck_Label_MEELevel1;
        DeckElement lhsSpeed = DeckElement.Deck_Label_MEESpeed1;
        ClassLevelEntry lhsEnemy = null;
        CompanionData2 lhsCompanionData = null;
        // Element mode draws only the first enemy; the loop runs once and hides the button when
        // the group is empty.
        for (int i = 0; i < 1; i++)
        {
            lhsEnemyButton = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Button_MEEnemy{0}", i + 1));
            _setEnabledObject(lhsEnemyButton, (i < _enemyGroup.EnemyCount));
            if (i >= _enemyGroup.EnemyCount)
            {
                continue;
            }
            lhsThumbnail = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_UI2DSprite_MEEThumbnail{0}", i + 1));
            lhsFrameGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MEEFrameGrade{0}", i + 1));
            lhsLevelGrade = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MEELevelGrade{0}", i + 1));
            lhsElement = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MEEElement{0}", i + 1));
            lhsClass = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Sprite_MEEClass{0}", i + 1));
            lhsLevel = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_MEELevel{0}", i + 1));
            lhsSpeed = UiHelper.ParseEnum<DeckElement>(string.Format("Deck_Label_MEESpeed{0}", i + 1));
            lhsEnemy = _enemyGroup.Enemies[i];
            // Unlike the story layout, this slot has no background sprite to set.
            lhsCompanionData = Singleton<CompanionTable>.Instance.GetData(lhsEnemy.index);
            string lhsThumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(lhsCompanionData.Index));
            this._get<UI2DSprite>(lhsThumbnail).sprite2D = UiHelper.LoadResource<Sprite>(lhsThumbnailPath);
            _setSprite(lhsFrameGrade, Companion.GetGradeBackgroundPath(lhsEnemy.Grade));
            _setSprite(lhsLevelGrade, Companion.GetLevelGradePath(lhsEnemy.Grade));
            _setSprite(lhsElement, Companion.GetElementIconPath(lhsCompanionData.Element));
            _setSprite(lhsClass, Companion.GetClassIconPath(lhsCompanionData.ClassType));
            _setLabel(lhsLevel, string.Format("{0:D2}", lhsEnemy.level));
            if (_speedSetting)
            {
                _setLabel(lhsSpeed, string.Format("{0}", lhsEnemy.Luck));
            }
            else
            {
                _setLabel(lhsSpeed, string.Format("{0}", lhsEnemy.Speed));
            }
        }
    }

    //스태미너 소모 및 게임시작 가능 여부 표시
    private void _setStaminaInfo()
    {
        // The cost list lives in a different table for each mode type, so the switch picks the
        // stage row of the active mode.
        ContentCategory lhsCommonType = Singleton<UserData2>.Instance.selectModeCommonType;
        int lhsTableIndex = Singleton<UserData2>.Instance.selectModeTableIndex;
        List<ItemMatcher> lhsCostList;
        switch (lhsCommonType)
        {
            // With no active mode the method returns before changing any label or button.
            case ContentCategory.None:
                return;
            case ContentCategory.Story:
                StoryStageData lhsStoryData = Singleton<StageRepository>.Instance.GetData(lhsTableIndex);
                lhsCostList = lhsStoryData.Children;
                break;
            case ContentCategory.Element:
                ElementStageData lhsElementData = Singleton<ElementTable2>.Instance.GetData(lhsTableIndex);
                lhsCostList = lhsElementData.Skills;
                break;
            case ContentCategory.AncientGod:
                AncientGodStageData lhsAncientGodData = Singleton<AncientGodStageTable>.Instance.GetData(lhsTableIndex);
                lhsCostList = lhsAncientGodData.Rewards;
                break;
            case ContentCategory.Challenge:
                ChallengeStageData lhsChallengeData = Singleton<ChallengeStageTable>.Instance.GetData(lhsTableIndex);
                lhsCostList = lhsChallengeData.Rewards;
                break;
            case ContentCategory.Event:
                EventTable lhsEventData = Singleton<EventTableManager>.Instance.Get(lhsTableIndex);
                lhsCostList = lhsEventData.Units;
                break;
            case ContentCategory.SubStory:
                SaveRecord lhsSubStoryData = Singleton<SubStoryTable>.Instance.GetData(lhsTableIndex);
                lhsCostList = lhsSubStoryData.Entries;
                break;
            default:
                // Unknown mode types report an error and return before the stamina labels or start
                // buttons change.
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", lhsCommonType.GetType().Name, lhsCommonType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                return;
        }
        // The stamina entry's SecondaryId is used both as the amount checked by
        // CheckItemSufficient and as the number shown.
        ItemMatcher lhsStaminaCost = lhsCostList.Find(x => x.ItemKind.Equals(RewardType.Stamina));
        bool lhsConsumeStaminaSufficient = Singleton<UserData2>.Instance.CheckItemSufficient(lhsStaminaCost.ItemKind, lhsStaminaCost.Id, lhsStaminaCost.SecondaryId);
        // Exactly one of the two cost labels is shown, styled for enough or not enough stamina.
        _setEnabledObject(DeckElement.Deck_Label_StaminaConsumeValueAble, lhsConsumeStaminaSufficient);
        _setEnabledObject(DeckElement.Deck_Label_StaminaConsumeValueUnable, !lhsConsumeStaminaSufficient);
        if (lhsConsumeStaminaSufficient)
        {
            _setLabel(DeckElement.Deck_Label_StaminaConsumeValueAble, string.Format("{0}", lhsStaminaCost.SecondaryId));
        }
        else
        {
            _setLabel(DeckElement.Deck_Label_StaminaConsumeValueUnable, string.Format("{0}", lhsStaminaCost.SecondaryId));
        }
        // The start is possible only with exactly five slots; a stamina shortage is shown by its
        // own objects and does not change this pair.
        var lhsDeckGameStart = Singleton<UserData2>.Instance.GetDeck(lhsCommonType).Items.Count == 5;
        _setEnabledObject(DeckElement.Deck_Object_GameStartAble, lhsDeckGameStart);
        _setEnabledObject(DeckElement.Deck_Object_GameStartUnable, !lhsDeckGameStart);
        _setEnabledObject(DeckElement.Deck_Object_StaminaAble, lhsConsumeStaminaSufficient);
        _setEnabledObject(DeckElement.Deck_Object_StaminaUnable, !lhsConsumeStaminaSufficient);
    }

    private void _setFilterSelected(bool _able)
    {
        _setEnabledObject(DeckElement.Deck_Panel_Filter, _able);
    }

    private void _selectFilter()
    {
        // Editing starts from a copy of the applied filter, so closing without confirm discards
        // the changes.
        filterClassAttribute_TEMP.Clear();
        filterClassAttribute_TEMP.AddRange(filterClassAttribute);
        _setFilterSelected(true);
        // Sprites are drawn from the applied list, which at this point matches the copy.
        _setFilterSprite(filterClassAttribute);
    }

    private void _setFilterSprite(List<CompanionClass> _filterKeyList)
    {
        CompanionClass lhsClassAttributeType;
        DeckElement lhsComponentEnum = DeckElement.Filter_Sprite_FilterAssassinSelect;
        // Walks every CompanionClass value and lights its select sprite only if the class is in
        // the given list, using the composed name "Filter_Sprite_Filter{class}Select".
        Array lhsEnumArray = System.Enum.GetValues(typeof(CompanionClass));
        for (int i=0; i < lhsEnumArray.Length; i++)
        {
            lhsClassAttributeType = (CompanionClass)lhsEnumArray.GetValue(i);
            lhsComponentEnum = UiHelper.ParseEnum<DeckElement>($"Filter_Sprite_Filter{lhsClassAttributeType}Select");
            _setEnabledObject(lhsComponentEnum, _filterKeyList.Exists(x => x == lhsClassAttributeType));

        }
    }

    /// <summary>
    /// Toggles one class: if present it is removed and its sprite dimmed, otherwise added and lit,
    /// so the list never holds a class twice.
    /// </summary>
    private void _setFilter(ref List<CompanionClass> _filterKeyList,CompanionClass _selectKey)
    {
        var lhsClassAttributeType = _selectKey;
        DeckElement lhsComponentEnum = UiHelper.ParseEnum<DeckElement>($"Filter_Sprite_Filter{lhsClassAttributeType}Select");
        int lhsIndex = _filterKeyList.FindIndex(x => x == lhsClassAttributeType);
        if (lhsIndex != -1)
        {
            _filterKeyList.RemoveAt(lhsIndex);
            _setEnabledObject(lhsComponentEnum, false);
        }
        else
        {
            _filterKeyList.Add(lhsClassAttributeType);
            _setEnabledObject(lhsComponentEnum, true);
        }
    }

    private void _setDeckSelected(bool _able)
    {
        _setEnabledObject(DeckElement.Deck_Panel_RecommendedDeck, _able);
    }

    private void _selectRecommendedDeck()
    {
        _setDeckSelected(true);
        _RecommendedDeckDataSet();
    }

    private void _RecommendedDeckDataSet()
    {
        // All existing rows are removed from the grid before the backing list is cleared, then the
        // fresh list is inserted and scrolled to the top.
        mGrid_RecommendedDeck.RemoveItems(0, playModeList.Count);
        playModeList.Clear();
        // Exactly two recommended groups are listed, built with the indices 0 and 1.
        for (int i = 0; i < 2; i++)
        {
            playModeList.Add(new CompanionSlotGroup(i));
        }
        mGrid_RecommendedDeck.InsertItems(0, playModeList);
        mGrid_RecommendedDeck.JumpToIndex(0);
    }

    /// <summary>
    /// Sends the rotation-plan refresh with no arguments; success goes to
    /// RotationPlanRefreshResponse, which also strips rotation slots from the deck, and failure
    /// only logs.
    /// </summary>
    private void _RotationRenew()
    {
        // 로테이션 갱신
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.RotationPlanRefresh, new PELRINEXNetworkManager_Old.ResponseCallback(RotationPlanRefreshResponse), new PELRINEXNetworkManager_Old.ResponseCallback(RotationPlanRefreshErrorResponse), new object[] { });
    }
    /// <summary>
    /// 리스트뷰에서 선택한 슬롯을 덱에 추가하거나 제거한다.
    /// </summary>
    /// <param name="_userCompanion"></param>
    public void _setValue_FindData(ItemData _userCompanion)
    {
        // Called from list rows to toggle a companion in or out of the active deck.
        ItemData lhsUserDeckSlot = _userCompanion;
        //선택된  덱 요소
        DataList lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        //매개변수에 입력받은 동료요소 데이터가 있는지 확인
        int lhsIndex = lhsSelectDeck.Items.FindIndex(x => (x.Index == lhsUserDeckSlot.Index) && (x.SlotType == lhsUserDeckSlot.SlotType));
        // An existing slot matches only when both Index and SlotType agree, so a companion and a
        // rotation entry with equal indices count as different members.
        if (lhsIndex != -1)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, lhsIndex);
        }
        else
        {
            // A full deck silently ignores additions; removals still work.
            if (lhsSelectDeck.Items.Count == 5)
            {
                return;
            }
            Singleton<UserData2>.Instance.AddDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, lhsUserDeckSlot.SlotType, lhsUserDeckSlot.Index);
        }
        // List rows are redrawn so their selected state follows the deck, then the ally slots and
        // totals.
        mGrid_ListView.UpdateGridItem();
        _setDeckInfo(lhsSelectDeck.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
    }

    /// <summary>
    /// 로테이션뷰에서 선택한 슬롯을 덱에 추가하거나 제거한다.
    /// </summary>
    /// <param name="_userRotation"></param>
    public void SelectRotationSlot(ItemData _userRotation)
    {
        // Same toggle as _setValue_FindData for rotation rows; afterwards only the rotation grid
        // is redrawn.
        ItemData lhsUserDeckSlot = _userRotation;
        //선택된  덱 요소
        DataList lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        //매개변수에 입력받은 동료요소 데이터가 있는지 확인
        int lhsIndex = lhsSelectDeck.Items.FindIndex(x => (x.Index == lhsUserDeckSlot.Index) && (x.SlotType == lhsUserDeckSlot.SlotType));
        if (lhsIndex != -1)
        {
            Singleton<UserData2>.Instance.RemoveDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, lhsIndex);
        }
        else
        {
            if (lhsSelectDeck.Items.Count == 5)
            {
                return;
            }
            Singleton<UserData2>.Instance.AddDeckSlot(Singleton<UserData2>.Instance.selectModeCommonType, lhsUserDeckSlot.SlotType, lhsUserDeckSlot.Index);
        }
        mGrid_RotationView.UpdateGridItem();
        _setDeckInfo(lhsSelectDeck.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
    }

    /// <summary>
    /// In-place reorder: the grid must already hold rows built with the same filter, because the
    /// refresh methods only overwrite existing entries.
    /// </summary>
    private void _selectDeployment(View _selectView, Order _selectOrder)
    {
        switch (_selectView)
        {
            case View.List:
                _refreshListView(filterClassAttribute, _selectOrder);
                break;
            case View.Rotation:
                _refreshRotationView(filterClassAttribute, _selectOrder);
                break;
            default:
                // An unknown view reports an error and leaves both grids as they are.
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", _selectView.GetType().Name, _selectView);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Stores the view and order, lights the order sprite, shows one grid container and button,
    /// then fully rebuilds that grid.
    /// </summary>
    private void _selectView(View _view, Order _order)
    {
        selectView = _view;
        selectOrder = _order;
        foreach (string enumName in System.Enum.GetNames(_order.GetType()))
        {
            DeckElement lhsOrderSprite = UiHelper.ParseEnum<DeckElement>($"Deck_Sprite_Order{enumName}Select");
            _setEnabledObject(lhsOrderSprite, _order == UiHelper.ParseEnum<Order>(enumName));
        }
        // Containers and view buttons are toggled together so exactly one grid is visible.
        _setEnabledObject(DeckElement.Deck_Object_ViewList, _view == View.List);
        _setEnabledObject(DeckElement.Deck_Object_ViewRotation, _view == View.Rotation);
        _setEnabledObject(DeckElement.Deck_Object_ListView, _view == View.List);
        _setEnabledObject(DeckElement.Deck_Object_RotationView, _view == View.Rotation);
        switch (_view)
        {
            case View.List:
                _selectListView(filterClassAttribute, _order);
                break;
            case View.Rotation:
                _selectRotationView(filterClassAttribute, _order);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", _view.GetType().Name, _view);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Builds rows from scratch: the grid's rows are removed, the backing list is refilled with one
    /// DeckSlotEntry per sorted item, then reinserted and scrolled to the top.
    /// </summary>
    private void _selectListView(List<CompanionClass> _filterList, Order _selectOrder)
    {
        List<ItemData> lhsUserCommonList;
        _sortCondition(out lhsUserCommonList, View.List, _filterList, _selectOrder);
        mGrid_ListView.RemoveItems(0, collectionList.Count);
        collectionList.Clear();
        for (int i = 0; i < lhsUserCommonList.Count; i++)
        {
            collectionList.Add(new DeckSlotEntry(lhsUserCommonList[i]));
        }
        mGrid_ListView.InsertItems(0, collectionList);
        mGrid_ListView.JumpToIndex(0);
    }

    /// <summary>
    /// Same rebuild for the rotation grid, with one DeckRotationSet2 per sorted item.
    /// </summary>
    private void _selectRotationView(List<CompanionClass> _filterList, Order _selectOrder)
    {
        List<ItemData> lhsUserCommonList;
        _sortCondition(out lhsUserCommonList, View.Rotation, _filterList, _selectOrder);
        mGrid_RotationView.RemoveItems(0, collectionRotationList.Count);
        collectionRotationList.Clear();
        for (int i = 0; i < lhsUserCommonList.Count; i++)
        {
            collectionRotationList.Add(new DeckRotationSet2(lhsUserCommonList[i]));
        }
        mGrid_RotationView.InsertItems(0, collectionRotationList);
        mGrid_RotationView.JumpToIndex(0);
    }

    /// <summary>
    /// Overwrites each existing row's data with the item at the same position in the newly sorted
    /// list and redraws; the row count does not change, so the new list must be at least as long as
    /// collectionList.
    /// </summary>
    private void _refreshListView(List<CompanionClass> _filterList, Order _selectOrder)
    {
        List<ItemData> lhsList;
        _sortCondition(out lhsList, View.List, _filterList, _selectOrder);
        for (int i = 0; i < collectionList.Count; i++)
        {
            DeckSlotEntry lhsCollection = collectionList[i]as DeckSlotEntry;
            lhsCollection.data = lhsList[i];
        }
        mGrid_ListView.UpdateGridItem();
    }

    /// <summary>
    /// Same in-place rewrite for the rotation rows.
    /// </summary>
    private void _refreshRotationView(List<CompanionClass> _filterList, Order _selectOrder)
    {
        List<ItemData> lhsList;
        _sortCondition(out lhsList, View.Rotation, _filterList, _selectOrder);
        for (int i = 0; i < collectionRotationList.Count; i++)
        {
            DeckRotationSet2 lhsCollectionRotation = collectionRotationList[i] as DeckRotationSet2;
            lhsCollectionRotation.data = lhsList[i];
        }
        mGrid_RotationView.UpdateGridItem();
    }

    //정렬 추가조건
    private void _sortCondition(out List<ItemData> _returnList, View _selectView, List<CompanionClass> _filterList, Order _selectOrder)
    {
        // Builds candidate slots for the view, drops those whose class is not in the filter, where
        // an empty filter keeps all, then sorts descending by level or grade with ascending Index
        // as a tie-break.
        List<ItemData> lhsTempList = new List<ItemData>();
        _returnList = new List<ItemData>();
        switch (_selectView)
        {
            case View.List:
                // List-view candidates are the enabled companions, each wrapped as a Companion
                // slot.
                List<Companion> enableCompanionList = Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable);
                for (int i = 0; i < enableCompanionList.Count; i++)
                {
                    if (_filterList.Count != 0 && _filterList.FindIndex(x => x == enableCompanionList[i].Info.ClassType) == -1)
                        continue;
                    ItemData lhsDeckSlot = new ItemData();
                    lhsDeckSlot.SlotType = FollowMode.Companion;
                    lhsDeckSlot.Index = enableCompanionList[i].Info.index;
                    lhsTempList.Add(lhsDeckSlot);
                }
                break;
            case View.Rotation:
                // Rotation-view candidates are the plan's slots; each one's class is read from the
                // companion table row behind its rotation entry.
                DeckRotationSet lhsUserRotationPlan = Singleton<UserData2>.Instance.GetRotationPlan();
                List<IndexTime> lhsItemList =lhsUserRotationPlan.Slots;
                for (int i = 0; i < lhsItemList.Count; i++)
                {
                    RotationEntry lhsUserRotation = Singleton<RotationRepository>.Instance.GetData(lhsItemList[i].index);
                    CompanionData2 companion =Singleton<CompanionTable>.Instance.GetData(lhsUserRotation.CompanionIndex);
                    if (_filterList.Count != 0 && _filterList.FindIndex(x => x == companion.ClassType) == -1)
                        continue;
                    ItemData lhsDeckSlot = new ItemData();
                    lhsDeckSlot.SlotType = FollowMode.Rotation;
                    lhsDeckSlot.Index = lhsItemList[i].index;
                    lhsTempList.Add(lhsDeckSlot);
                }
                break;
        }
        if (_selectOrder == Order.Level)
        {
            // Every comparison looks up both items' levels: from the companion for Companion slots
            // and from the rotation entry for Rotation slots.
            lhsTempList.Sort((p1, p2) =>
            {
                int level1 = 0;
                int level2 = 0;
                
                
                switch (p1.SlotType)
                {
                    case FollowMode.Companion:
                        Companion lhsEnableCompanion1 = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, p1.Index);
                        level1 = lhsEnableCompanion1.Info.Level;
                        break;
                    case FollowMode.Rotation:
                        var lhsUserRotation1 = Singleton<RotationRepository>.Instance.GetData(p1.Index);
                        level1 = lhsUserRotation1.Level;
                        break;
                }

                switch (p2.SlotType)
                {
                    case FollowMode.Companion:
                        Companion lhsEnableCompanion2 = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, p2.Index);
                        level2 = lhsEnableCompanion2.Info.Level;
                        break;
                    case FollowMode.Rotation:
                        var lhsUserRotation2 = Singleton<RotationRepository>.Instance.GetData(p2.Index);
                        level2 = lhsUserRotation2.Level;
                        break;
                }

                // Comparing level2 with level1 puts the highest level first, and equal levels fall
                // back to lower Index first. Example: A (index 7, level 30), B (index 3, level 30)
                // and C (index 5, level 40) sort to C, B, A.
                var result = level2.CompareTo(level1);
                if (result == 0)
                {
                    return (p1.Index.CompareTo(p2.Index));
                }
                return result;
            });
            //리턴데이터에 추가
            _returnList.AddRange(lhsTempList);
        }   
        else if (_selectOrder == Order.Grade)
        {
            // Grade sort works the same way using ItemRarity, which stays None for a slot type
            // matching neither case.
            lhsTempList.Sort((p1, p2) =>
            {
                ItemRarity lhsSlotGrade1 = ItemRarity.None;
                ItemRarity lhsSlotGrade2 = ItemRarity.None;

                switch (p1.SlotType)
                {
                    case FollowMode.Companion:
                        Companion companion1 = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, p1.Index);
                        lhsSlotGrade1 = companion1.Info.Grade;
                        break;
                    case FollowMode.Rotation:
                        var lhsUserRotation1 = Singleton<RotationRepository>.Instance.GetData(p1.Index);
                        lhsSlotGrade1 = lhsUserRotation1.Grade;
                        break;
                }

                switch (p2.SlotType)
                {
                    case FollowMode.Companion:
                        Companion companion2 = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, p2.Index);
                        lhsSlotGrade2 = companion2.Info.Grade;
                        break;
                    case FollowMode.Rotation:
                        var lhsUserRotation2 = Singleton<RotationRepository>.Instance.GetData(p2.Index);
                        lhsSlotGrade2 = lhsUserRotation2.Grade;
                        break;
                }


                // Highest rarity first by the enum's order, ties broken by ascending Index.
                var result = lhsSlotGrade2.CompareTo(lhsSlotGrade1);
                if (result == 0)
                {
                    return (p1.Index.CompareTo(p2.Index));

                }
                return result;
            });
            //컬렉션데이터 추가
            _returnList.AddRange(lhsTempList);
        }
        else
        {
            // For an unknown order the returned list stays empty and an error is reported.
            string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", _selectOrder.GetType().Name, _selectOrder);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
        }
    }

    /// <summary>
    /// 추천덱의 동료들로 현재 모드의 덱을 구성한다.
    /// </summary>
    /// <param name="_commonCompanionIndex"></param>
    public void ApplyRecommendedDeck(List<int> _commonCompanionIndex)
    {
        // The recommended panel closes before the deck is replaced.
        _setDeckSelected(false);
        var lhsSelectDeck = Singleton<UserData2>.Instance.GetDeck(Singleton<UserData2>.Instance.selectModeCommonType);
        // The active deck is cleared and refilled with Companion slots in the given order, so no
        // rotation slots remain.
        lhsSelectDeck.Items.Clear();
        for (int i = 0; i < _commonCompanionIndex.Count; i++)
        {
            ItemData lhsDeckSlot = new ItemData();
            lhsDeckSlot.SlotType = FollowMode.Companion;
            lhsDeckSlot.Index = _commonCompanionIndex[i];
            lhsSelectDeck.Items.Add(lhsDeckSlot);
        }
        // The deck is saved and redrawn, then the visible grid is reordered in place so its rows
        // show the new selections.
        Singleton<UserData2>.Instance.SaveDeck(Singleton<UserData2>.Instance.selectModeCommonType, lhsSelectDeck.Items);
        _setDeckInfo(lhsSelectDeck.Items, Singleton<UserData2>.Instance.deckSpeedEnabled);
        _selectDeployment(selectView, selectOrder);
    }

    //스태미너 표시
    public void SetStaminaDisplay(int _stamina, int _maxStamina)
    {
        // Label reads current over maximum; the countdown label appears only while stamina is
        // below the maximum.
        _setLabel(DeckElement.Deck_Label_Stamina, string.Format("{0}/{1}", _stamina, _maxStamina));
        _setEnabledObject(DeckElement.Deck_Label_StaminaTime, (_stamina < _maxStamina));
        // Cost and start state are redrawn only while the dialog is visible.
        if (Visible)
        {
            _setStaminaInfo();
        }
    }

    //채팅창 세팅
    public void SetChatMessage(string _chatMessage)
    {
        // The text is shown as given; OnOpen clears it with an empty string.
        _setLabel(DeckElement.Deck_Label_ChatMessage, _chatMessage);
    }

    #endregion
}
