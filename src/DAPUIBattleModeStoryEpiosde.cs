/// <summary>
/// Drives a ten-slot episode map: RefreshStages reads the episode's stage list and, for each of the
/// first ten entries, shows either a lock or an icon depending on whether the player has opened
/// that stage. It also places an optional name label above or below the slot, taking the text from
/// the class table. Each control is reached by building its enum member name from the one-based
/// slot number, so the enum names and the format strings must stay in step. The episode passed to
/// RefreshStages is kept in episodeId, and the ten button handlers reread that episode's stage list
/// to hand the chosen stage id to BattleDlg. A click that comes before any RefreshStages call uses
/// episode 0, the field's default.
/// </summary>
public class DAPUIBattleModeStoryEpiosde : UIForm {
    /// <summary>
    /// Parsed from a stage's Description text to choose which name slot is shown; None shows
    /// neither name object and skips the class lookup.
    /// </summary>
    enum StageNamePosition
    {
        None,
        Top,
        Bottom
    }

    /// <summary>
    /// Member names follow fixed patterns with a slot number from 1 to 10, because RefreshStages
    /// and GetStagePosition rebuild them with string.Format and parse them back, so renaming a
    /// member breaks the lookup for its slot; the whole enum is passed to BindElements.
    /// </summary>
    public enum StoryRoadElement
    {
        StoryRoad_Icon_S1Stage ,
        StoryRoad_Icon_S2Stage ,
        StoryRoad_Icon_S3Stage ,
        StoryRoad_Icon_S4Stage ,
        StoryRoad_Icon_S5Stage ,
        StoryRoad_Icon_S6Stage ,
        StoryRoad_Icon_S7Stage ,
        StoryRoad_Icon_S8Stage ,
        StoryRoad_Icon_S9Stage ,
        StoryRoad_Icon_S10Stage ,
        StoryRoad_Label_S1TSNStageName ,
        StoryRoad_Label_S2TSNStageName ,
        StoryRoad_Label_S3TSNStageName ,
        StoryRoad_Label_S4TSNStageName ,
        StoryRoad_Label_S5TSNStageName ,
        StoryRoad_Label_S6TSNStageName ,
        StoryRoad_Label_S7TSNStageName ,
        StoryRoad_Label_S8TSNStageName ,
        StoryRoad_Label_S9TSNStageName ,
        StoryRoad_Label_S10TSNStageName ,
        StoryRoad_Label_S1BSNStageName ,
        StoryRoad_Label_S2BSNStageName ,
        StoryRoad_Label_S3BSNStageName ,
        StoryRoad_Label_S4BSNStageName ,
        StoryRoad_Label_S5BSNStageName ,
        StoryRoad_Label_S6BSNStageName ,
        StoryRoad_Label_S7BSNStageName ,
        StoryRoad_Label_S8BSNStageName ,
        StoryRoad_Label_S9BSNStageName ,
        StoryRoad_Label_S10BSNStageName ,
        StoryRoad_Button_S1DeckOpen ,
        StoryRoad_Button_S2DeckOpen ,
        StoryRoad_Button_S3DeckOpen ,
        StoryRoad_Button_S4DeckOpen ,
        StoryRoad_Button_S5DeckOpen ,
        StoryRoad_Button_S6DeckOpen ,
        StoryRoad_Button_S7DeckOpen ,
        StoryRoad_Button_S8DeckOpen ,
        StoryRoad_Button_S9DeckOpen ,
        StoryRoad_Button_S10DeckOpen ,
        StoryRoad_Object_S1Lock ,
        StoryRoad_Object_S2Lock ,
        StoryRoad_Object_S3Lock ,
        StoryRoad_Object_S4Lock ,
        StoryRoad_Object_S5Lock ,
        StoryRoad_Object_S6Lock ,
        StoryRoad_Object_S7Lock ,
        StoryRoad_Object_S8Lock ,
        StoryRoad_Object_S9Lock ,
        StoryRoad_Object_S10Lock ,
        StoryRoad_Object_S1TopStageName ,
        StoryRoad_Object_S2TopStageName ,
        StoryRoad_Object_S3TopStageName ,
        StoryRoad_Object_S4TopStageName ,
        StoryRoad_Object_S5TopStageName ,
        StoryRoad_Object_S6TopStageName ,
        StoryRoad_Object_S7TopStageName ,
        StoryRoad_Object_S8TopStageName ,
        StoryRoad_Object_S9TopStageName ,
        StoryRoad_Object_S10TopStageName ,
        StoryRoad_Object_S1BottomStageName ,
        StoryRoad_Object_S2BottomStageName ,
        StoryRoad_Object_S3BottomStageName ,
        StoryRoad_Object_S4BottomStageName ,
        StoryRoad_Object_S5BottomStageName ,
        StoryRoad_Object_S6BottomStageName ,
        StoryRoad_Object_S7BottomStageName ,
        StoryRoad_Object_S8BottomStageName ,
        StoryRoad_Object_S9BottomStageName ,
        StoryRoad_Object_S10BottomStageName ,
        StoryRoad_UIPosition_Stage1 ,
        StoryRoad_UIPosition_Stage2 ,
        StoryRoad_UIPosition_Stage3 ,
        StoryRoad_UIPosition_Stage4 ,
        StoryRoad_UIPosition_Stage5 ,
        StoryRoad_UIPosition_Stage6 ,
        StoryRoad_UIPosition_Stage7 ,
        StoryRoad_UIPosition_Stage8 ,
        StoryRoad_UIPosition_Stage9 ,
        StoryRoad_UIPosition_Stage10 ,
    }

    /// <summary>
    /// Left null until the first stage click, then filled by FindForm and reused for later clicks.
    /// </summary>
    private BattleDlg battleDlg;

    /// <summary>
    /// Written by RefreshStages and read by OpenStage, so a click resolves its slot against the
    /// episode last shown.
    /// </summary>
    private int episodeId;

    public DAPUIBattleModeStoryEpiosde() {
    }

    /// <summary>
    /// The base setup runs first, then this form's element enum is bound so that later calls keyed
    /// by StoryRoadElement can resolve.
    /// </summary>
    public override void InitializeComponents() {
        base.InitializeComponents();
        this.BindElements<DAPUIBattleModeStoryEpiosde.StoryRoadElement>();
    }

    /// <summary>
    /// Each slot button from 1 to 10 gets its own handler, which passes its fixed slot number to
    /// OpenStage.
    /// </summary>
    public override void RegisterButtonEvents() {
        base.RegisterButtonEvents();
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S1DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage1Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S2DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage2Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S3DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage3Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S4DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage4Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S5DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage5Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S6DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage6Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S7DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage7Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S8DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage8Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S9DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage9Click));
        AddButtonClick<UIButton>((System.Enum)StoryRoadElement.StoryRoad_Button_S10DeckOpen, new global::EventDelegate.ButtonClickDelegate(OnStage10Click));
    }

    /// <summary>
    /// The steps run in a fixed order: binding, then button registration, which refers to the same
    /// enum that was just bound, then grid setup, then FinishInitialize.
    /// </summary>
    public override void Awake() {
        this.InitializeComponents();
        this.RegisterButtonEvents();
        this.SetupElementGrid();
        this.FinishInitialize();
    }

    /// <summary>
    /// The locals start at slot 1 members but each is reassigned on every pass. The list must hold
    /// at least ten stages, because stages[index] is read for indices 0 to 9 without a check.
    /// </summary>
    public void RefreshStages(int episode) {
        this.episodeId = episode;
        StoryRoadElement lockElement = StoryRoadElement.StoryRoad_Object_S1Lock;
        StoryRoadElement topNameElement = StoryRoadElement.StoryRoad_Object_S1TopStageName;
        StoryRoadElement bottomNameElement = StoryRoadElement.StoryRoad_Object_S1BottomStageName;
        StoryRoadElement iconElement = StoryRoadElement.StoryRoad_Icon_S1Stage;
        StoryRoadElement topLabel = StoryRoadElement.StoryRoad_Label_S1TSNStageName;
        StoryRoadElement bottomLabel = StoryRoadElement.StoryRoad_Label_S1BSNStageName;
        System.Collections.Generic.List<StoryStageData> stages = Singleton<StageRepository>.Instance.GetEpisodeStages(episode);
        StoryStageData stage = null;
        ClassRecord record = null;
        // Slot index 0 to 9 maps to name number index + 1; for example, index 2 builds
        // "StoryRoad_Object_S3Lock".
        for (int index = 0; index < 10; index++) {
            stage = stages[index];
            lockElement = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Object_S{0}Lock", index + 1));
            topNameElement = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Object_S{0}TopStageName", index + 1));
            bottomNameElement = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Object_S{0}BottomStageName", index + 1));
            iconElement = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Icon_S{0}Stage", index + 1));
            // Open state comes from the player's data for the Story category. A closed stage shows
            // the lock and hides the icon, and an open one shows the reverse.
            bool isOpened = Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, stage.Id);
            this.SetActive((System.Enum)lockElement, !isOpened);
            this.SetActive((System.Enum)iconElement, isOpened);
            if (isOpened) {
                // The icon's sprite name is the stage's Name, and it is set only for open stages.
                this.SetSpriteName((System.Enum)iconElement, stage.Name);
            }
            // Top and Bottom each enable exactly one name object; any other parsed value enables
            // neither.
            StageNamePosition position = UiHelper.ParseEnum<StageNamePosition>(stage.Description);
            this.SetActive((System.Enum)topNameElement, position == StageNamePosition.Top);
            this.SetActive((System.Enum)bottomNameElement, position == StageNamePosition.Bottom);
            if (position != StageNamePosition.None) {
                // The label text comes from ClassTable, keyed by the stage's Cost rather than by
                // anything in the stage's own name. The lookup runs only when a label will be
                // shown.
                record = Singleton<ClassTable>.Instance.GetRecord(stage.Cost);
            }
            switch (position) {
                case StageNamePosition.Top:
                    topLabel = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Label_S{0}TSNStageName", index + 1));
                    this.SetLabelText((System.Enum)topLabel, record.DisplayName);
                    break;
                case StageNamePosition.Bottom:
                    bottomLabel = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_Label_S{0}BSNStageName", index + 1));
                    this.SetLabelText((System.Enum)bottomLabel, record.DisplayName);
                    break;
            }
        }
    }

    /// <summary>
    /// stageNumber is one-based, so slot 1 reads stages[0]. The stage list is fetched again here
    /// instead of being cached, using the episodeId from the last RefreshStages.
    /// </summary>
    void OpenStage(int stageNumber)
    {
        if (battleDlg == null) {
            battleDlg = UiHelper.FindForm<BattleDlg>();
        }
        System.Collections.Generic.List<StoryStageData> stages = Singleton<StageRepository>.Instance.GetEpisodeStages(episodeId);
        battleDlg.EnterMode(ContentCategory.Story, stages[stageNumber - 1].Id);
    }

    /// <summary>
    /// All ten handlers differ only in the slot number they pass on.
    /// </summary>
    void OnStage1Click()
    {
        OpenStage(1);
    }

    void OnStage2Click()
    {
        OpenStage(2);
    }

    void OnStage3Click()
    {
        OpenStage(3);
    }

    void OnStage4Click()
    {
        OpenStage(4);
    }

    void OnStage5Click()
    {
        OpenStage(5);
    }

    void OnStage6Click()
    {
        OpenStage(6);
    }

    void OnStage7Click()
    {
        OpenStage(7);
    }

    void OnStage8Click()
    {
        OpenStage(8);
    }

    void OnStage9Click()
    {
        OpenStage(9);
    }

    void OnStage10Click()
    {
        OpenStage(10);
    }

    /// <summary>
    /// Builds the marker name from stageNumber (4 gives "StoryRoad_UIPosition_Stage4") and returns
    /// that transform's world position. Numbers outside 1 to 10 match no member.
    /// </summary>
    public global::UnityEngine.Vector3 GetStagePosition(int stageNumber)
    {
        StoryRoadElement element;
        element = UiHelper.ParseEnum<StoryRoadElement>(string.Format("StoryRoad_UIPosition_Stage{0}", stageNumber));
        return GetTransform(element).position;
    }
}
