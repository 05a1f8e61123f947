#region Position
/// <summary>
/// These names are static readonly, not const, so they cannot be used as switch case labels or
/// attribute arguments.
/// </summary>
public partial class AnchorPoint
{
    /// <summary>
    /// Unlike most names here, this one and StateNode have no "Pos_" prefix.
    /// </summary>
    public static readonly string TotalNode = "Total";

    /// <summary>
    /// Any use of this field raises a compiler warning. All three indices give the same node name.
    /// </summary>
    [System.Obsolete("사용 보류")]
    public static readonly string[] DamageTextNodes = new string[]
    {
        "Pos_DamageText",
        "Pos_DamageText",
        "Pos_DamageText"
    };

    public static readonly string AwakenExpNode = "Pos_AwakenExp";
    public static readonly string FxNode    = "Pos_Fx";
    public static readonly string FxFireNode  = "Pos_FxFire";
    public static readonly string HpNode = "Pos_HP";
    public static readonly string JudgeNode = "Pos_Judge";
    public static readonly string ClassNode = "Pos_Class";
    public static readonly string SpellInfoNode = "Pos_SpellInfo";
    public static readonly string SpellTurnListNode = "Pos_SpellTurnList";
    public static readonly string SkillNameNodeA = "Pos_SkillName";
    public static readonly string TurnNode = "Pos_Turn";
    public static readonly string StateNode = "State";
    public static readonly string TalkNode = "Pos_Talk";
    public static readonly string TargetNode = "Pos_Target";
    public static readonly string ActionStaminaNode= "Pos_ActionStamina";
    public static readonly string UpgradeStep1Node    = "Pos_UpgradeStep1";
    public static readonly string UpgradeStep2Node = "Pos_UpgradeStep2";
    public static readonly string UpgradeStep3Node = "Pos_UpgradeStep3";
    public static readonly string CompanionNode = "Pos_Companion";
    /// <summary>
    /// The field cannot be reassigned, but any caller can overwrite its elements. Index i names
    /// turn slot i+1, so index 0 is "Pos_Turn1" and index 7 is "Pos_Turn8"; index 8 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] TurnNodes = new string[]
    {
        "Pos_Turn1", "Pos_Turn2", "Pos_Turn3", "Pos_Turn4",
        "Pos_Turn5", "Pos_Turn6", "Pos_Turn7", "Pos_Turn8"
    };

    public static readonly string ThumbnailNode     = "Pos_Thumbnail";
    public static readonly string ThumbnailActiveTurnNode    = "Pos_Thumbnail_ActiveTurn";
    /// <summary>
    /// A, B and C hold the same name but are separate fields, so changing one leaves the others
    /// unchanged.
    /// </summary>
    public static readonly string GaugeNodeA = "Pos_Gauge";
    public static readonly string GaugeNodeB = "Pos_Gauge";
    public static readonly string GaugeNodeC = "Pos_Gauge";
    public static readonly string info = "Pos_Info";
    public static readonly string NormalSkillNode = "Pos_NormalSkill";
    public static readonly string UltimateSkillNode = "Pos_UltimateSkill";
    public static readonly string SkillIconNode = "Pos_SkillIcon";
    /// <summary>
    /// This holds the same value as SkillNameNodeA; they are still separate fields.
    /// </summary>
    public static readonly string SkillNameNodeB = "Pos_SkillName";
    public static string[] SlotBones => TurnNodes;
}
#endregion

#region Animation
/// <summary>
/// These are animation state names; the format fields take a number through string.Format.
/// </summary>
public partial class EffectNames
{
    public static readonly string AnimationKey   = "Animation";

    public static readonly string IdleState  = "Idle";
    public static readonly string IdleMaxState = "Idle_Max";
    public static readonly string IdleActiveState = "Idle_Active";
    public static readonly string IdleDeactiveState   = "Idle_Deactive";
    public static readonly string IdleAutoOnState  = "Idle_AutoOn";
    public static readonly string IdleAutoOffState  = "Idle_AutoOff";
    public static readonly string IdleAbleState  = "Idle_Able"; 
    public static readonly string IdleUnableState = "Idle_Unable";
    public static readonly string IdleSelectState = "Idle_Select";
    public static readonly string IdleSkillAbleState = "Idle_SkillAble";

    public static readonly string AbleStartState = "Able_Start";
    public static readonly string UnableStartState = "Unable_Start";

    public static readonly string UpgradeState  = "Upgrade";
    public static readonly string DowngradeState  = "Downgrade";

    public static readonly string SelectState = "Select";
    public static readonly string SelectAbleState = "Select_Able";
    public static readonly string SelectUnableState = "Select_Unable";

    public static readonly string EpisodeSelectState = "EpisodeSelect";
    public static readonly string ElementSelectState = "ElementSelect";
    public static readonly string AncientGodSelectState = "AncientGodSelect";

    public static readonly string StartState = "Start";
    public static readonly string EndState = "End";
    public static readonly string LoopState   = "Loop";
    
    public static readonly string LoadingState = "Loading";
    public static readonly string AllyTurnState = "AllyTurn";
    public static readonly string EnemyTurnState = "EnemyTurn";
    public static readonly string TurnSkipState = "TurnSkip";
    public static readonly string ChangeState = "Change";
    public static readonly string ChangeSpeedState = "ChangeSpeed";
    public static readonly string ChangePlusState = "Change_Plus";
    public static readonly string ChangeMinusState = "Change_Minus";
    public static readonly string NumberChangeState = "NumberChange";
    public static readonly string NumberPlusState = "NumberPlus";
    public static readonly string NumberMinusState = "NumberMinus";

    public static readonly string Upgrade1State = "Upgrade_1";
    public static readonly string Upgrade2State = "Upgrade_2";
    public static readonly string Upgrade3State = "Upgrade_3";

    public static readonly string Downgrade1State = "Downgrade_1";
    public static readonly string Downgrade2State = "Downgrade_2";
    public static readonly string Downgrade3State = "Downgrade_3";

    /// <summary>
    /// string.Format(UpgradeStepFormat, 2) gives "UpgradeStep2", with no "Pos_" prefix and no
    /// underscore, unlike Upgrade_2.
    /// </summary>
    public static readonly string UpgradeStepFormat = "UpgradeStep{0}";


    /// <summary>
    /// string.Format(TierFormat, 3) gives "Tier3".
    /// </summary>
    public static readonly string TierFormat = "Tier{0}";

    public static readonly string GaugeState = "Gauge";
    public static readonly string IncreaseState = "Increase";
    public static readonly string DecreaseState = "Decrease";

    public static readonly string ShotState = "Shot";

    public static readonly string PhaseStartState = "PhaseStart";
    public static readonly string PhaseEndState   = "PhaseEnd";
    public static readonly string PhaseStandbyState = "PhaseStandby";

    public static readonly string ActiveSkillStartState      = "ActiveSkill_Start";
    public static readonly string ActiveSkillEndState    = "ActiveSkill_End";

    public static readonly string ActiveStartState  = "Active_Start";
    public static readonly string DeactiveStartState  = "Deactive_Start";

    public static readonly string AppearState = "Appear";
    public static readonly string AppearAbleState = "Appear_Able";
    public static readonly string AppearUnableState = "Appear_Unable";

    public static readonly string DisappearState = "Disappear";
    public static readonly string DisappearAbleState = "Disappear_Able";
    public static readonly string DisappearUnableState = "Disappear_Unable";

    public static readonly string AutoOnStartState = "AutoOn_Start";
    public static readonly string AutoOnEndState = "AutoOn_End";

    public static readonly string PlusState = "Plus";
    public static readonly string MinusState = "Minus";

    public static readonly string PowerStep1State = "PowerStep_1";
    public static readonly string PowerStep2State = "PowerStep_2";
    public static readonly string PowerStep3State = "PowerStep_3";

    public static readonly string AllyFrontState = "Ally_Front";
    public static readonly string AllyLeftState = "Ally_Left";
    public static readonly string AllyRightState = "Ally_Right";
    public static readonly string EnemyFrontState = "Enemy_Front";
    public static readonly string EnemyLeftState = "Enemy_Left";
    public static readonly string EnemyRightState = "Enemy_Right";

    public static readonly string TransitionStartState = "Transition_Start";
    public static readonly string TransitionEndState= "Transition_End";

    /// <summary>
    /// These hold the same strings as IncreaseState and DecreaseState, so either pair plays the
    /// same state.
    /// </summary>
    public static readonly string IncreaseAltState = "Increase";
    public static readonly string DecreaseAltState = "Decrease";

    public static readonly string AbleState = "Able";
    public static readonly string UnableState = "Unable";

    /// <summary>
    /// string.Format(CoolDownTurnFormat, 5) gives "CoolDownTurn_5", with an underscore before the
    /// number.
    /// </summary>
    public static readonly string CoolDownTurnFormat = "CoolDownTurn_{0}";
}
#endregion

public class DataParseException : System.Exception
{
    /// <summary>
    /// The message never includes the value; it only names its type, which is always System.UInt32
    /// because the parameter is a uint. A raw string "abc" gives "ParseFailedException:
    /// PELRINEXDataStr(abc) to System.UInt32."
    /// </summary>
    public DataParseException(PelrinexDataString dstr, uint value) : base(string.Format("ParseFailedException: PELRINEXDataStr({0}) to {1}.", dstr.RawString, value.GetType().ToString()))
    {
        // The field initializer runs before the base constructor; this line then replaces that
        // empty value with the finished message.
        this.parseMessage = Message;
    }

    private string parseMessage = string.Empty;
}
