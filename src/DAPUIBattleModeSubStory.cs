/// <summary>
/// Drives a three-slot sub-story map: RefreshSubStages fetches a group's records from
/// SubStoryTable, toggles each slot's lock from the player's SubStory open state and shows an
/// optional name label above or below the slot. A record's Version acts as the stage id, its Title
/// gives the label position and its Width is the class table key for the label text. The group id
/// is kept in subStoryId so the three button handlers can refetch the same list and pass the chosen
/// record's Version to BattleDlg.
/// </summary>
public class DAPUIBattleModeSubStory : UIForm {
    /// <summary>
    /// Parsed from a record's Title; None shows neither name object and skips the class lookup.
    /// </summary>
    enum StageNamePosition
    {
        None,
        Top,
        Bottom
    }

    /// <summary>
    /// Names carry slot numbers 1 to 3 and are rebuilt with string.Format in RefreshSubStages, so
    /// they must keep this pattern. There are no icon members, so only the lock and the name
    /// objects change per slot.
    /// </summary>
    public enum SubStoryRoadElement
    {
        SubStoryRoad_Label_SS1TSNStageName ,
        SubStoryRoad_Label_SS2TSNStageName ,
        SubStoryRoad_Label_SS3TSNStageName ,
        SubStoryRoad_Label_SS1BSNStageName ,
        SubStoryRoad_Label_SS2BSNStageName ,
        SubStoryRoad_Label_SS3BSNStageName ,
        SubStoryRoad_Button_SS1DeckOpen ,
        SubStoryRoad_Button_SS2DeckOpen ,
        SubStoryRoad_Button_SS3DeckOpen ,
        SubStoryRoad_Object_SS1Lock ,
        SubStoryRoad_Object_SS2Lock ,
        SubStoryRoad_Object_SS3Lock ,
        SubStoryRoad_Object_SS1TopStageName ,
        SubStoryRoad_Object_SS2TopStageName ,
        SubStoryRoad_Object_SS3TopStageName ,
        SubStoryRoad_Object_SS1BottomStageName ,
        SubStoryRoad_Object_SS2BottomStageName ,
        SubStoryRoad_Object_SS3BottomStageName ,
        SubStoryRoad_UIPosition_SubStage1 ,
        SubStoryRoad_UIPosition_SubStage2 ,
        SubStoryRoad_UIPosition_SubStage3 ,
    }

    /// <summary>
    /// Left null until the first click, then found once with FindForm and reused.
    /// </summary>
    private BattleDlg battleDlg;

    /// <summary>
    /// The group id from the last RefreshSubStages call; OpenSubStage refetches this group, and it
    /// stays 0 until the first refresh.
    /// </summary>
    private int subStoryId;

    public DAPUIBattleModeSubStory() {
    }

    public override void InitializeComponents() {
        base.InitializeComponents();
        this.BindElements<DAPUIBattleModeSubStory.SubStoryRoadElement>();
    }

    /// <summary>
    /// Each of the three slot buttons is wired to a handler that passes its fixed slot number to
    /// OpenSubStage.
    /// </summary>
    public override void RegisterButtonEvents() {
        base.RegisterButtonEvents();
        AddButtonClick<UIButton>((System.Enum)SubStoryRoadElement.SubStoryRoad_Button_SS1DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnSubStage1Click));
        AddButtonClick<UIButton>((System.Enum)SubStoryRoadElement.SubStoryRoad_Button_SS2DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnSubStage2Click));
        AddButtonClick<UIButton>((System.Enum)SubStoryRoadElement.SubStoryRoad_Button_SS3DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnSubStage3Click));
    }

    /// <summary>
    /// Binding comes before button registration, which uses the just-bound enum, followed by grid
    /// setup and FinishInitialize.
    /// </summary>
    public override void Awake() {
        this.InitializeComponents();
        this.RegisterButtonEvents();
        this.SetupElementGrid();
        this.FinishInitialize();
    }

    /// <summary>
    /// The group must hold at least three records, because indices 0 to 2 are read without a check.
    /// </summary>
    public void RefreshSubStages(int subStory) {
        this.subStoryId = subStory;
        SubStoryRoadElement lockElement = SubStoryRoadElement.SubStoryRoad_Object_SS1Lock;
        SubStoryRoadElement topNameElement = SubStoryRoadElement.SubStoryRoad_Object_SS1TopStageName;
        SubStoryRoadElement bottomNameElement = SubStoryRoadElement.SubStoryRoad_Object_SS1BottomStageName;
        SubStoryRoadElement topLabel = SubStoryRoadElement.SubStoryRoad_Label_SS1TSNStageName;
        SubStoryRoadElement bottomLabel = SubStoryRoadElement.SubStoryRoad_Label_SS1BSNStageName;
        System.Collections.Generic.List<SaveRecord> stages = Singleton<SubStoryTable>.Instance.FindByGroup(subStory);
        SaveRecord stage = null;
        ClassRecord record = null;
        for (int index = 0; index < 3; index++) {
            stage = stages[index];
            // Index 0 to 2 builds names numbered 1 to 3; for example, index 1 gives
            // "SubStoryRoad_Object_SS2Lock".
            lockElement = UiHelper.ParseEnum<SubStoryRoadElement>(string.Format("SubStoryRoad_Object_SS{0}Lock", index + 1));
            topNameElement = UiHelper.ParseEnum<SubStoryRoadElement>(string.Format("SubStoryRoad_Object_SS{0}TopStageName", index + 1));
            bottomNameElement = UiHelper.ParseEnum<SubStoryRoadElement>(string.Format("SubStoryRoad_Object_SS{0}BottomStageName", index + 1));
            // The record's Version serves as the stage id both here and when entering battle. Only
            // the lock is toggled, and an open slot simply hides it.
            bool isOpened = Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.SubStory, stage.Version);
            this.SetActive((System.Enum)lockElement, !isOpened);
            StageNamePosition position = UiHelper.ParseEnum<StageNamePosition>(stage.Title);
            this.SetActive((System.Enum)topNameElement, position == StageNamePosition.Top);
            this.SetActive((System.Enum)bottomNameElement, position == StageNamePosition.Bottom);
            // Width is the ClassTable key for the label text, and it is looked up only when a
            // label will be shown.
            if (position != StageNamePosition.None) {
                record = Singleton<ClassTable>.Instance.GetRecord(stage.Width);
            }
            switch (position) {
                case StageNamePosition.Top:
                    topLabel = UiHelper.ParseEnum<SubStoryRoadElement>(string.Format("SubStoryRoad_Label_SS{0}TSNStageName", index + 1));
                    this.SetLabelText((System.Enum)topLabel, record.DisplayName);
                    break;
                case StageNamePosition.Bottom:
                    bottomLabel = UiHelper.ParseEnum<SubStoryRoadElement>(string.Format("SubStoryRoad_Label_SS{0}BSNStageName", index + 1));
                    this.SetLabelText((System.Enum)bottomLabel, record.DisplayName);
                    break;
            }
        }
    }

    /// <summary>
    /// stageNumber is one-based, so 3 reads stages[2]. The list is fetched again from SubStoryTable
    /// using subStoryId.
    /// </summary>
    void OpenSubStage(int stageNumber)
    {
        if (battleDlg == null) {
            battleDlg = UiHelper.FindForm<BattleDlg>();
        }
        System.Collections.Generic.List<SaveRecord> stages = Singleton<SubStoryTable>.Instance.FindByGroup(subStoryId);
        battleDlg.EnterMode(ContentCategory.SubStory, stages[stageNumber - 1].Version);
    }

    /// <summary>
    /// The three handlers differ only in the slot number they pass on.
    /// </summary>
    void OnSubStage1Click()
    {
        OpenSubStage(1);
    }

    void OnSubStage2Click()
    {
        OpenSubStage(2);
    }

    void OnSubStage3Click()
    {
        OpenSubStage(3);
    }
}
