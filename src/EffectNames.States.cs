#region Animation
/// <summary>
/// These are animation state names; the format fields take a number through string.Format.
/// </summary>
public partial class EffectNames
{
    /// <summary>
    /// Every field here is static readonly, not const, so none of them can serve where C# requires
    /// a constant, such as a switch case label.
    /// </summary>
    public static readonly string AnimationKey   = "Animation";

    /// <summary>
    /// The Idle_ names add a suffix after an underscore. EffectNames.On and Off read
    /// IdleAutoOnState and IdleAutoOffState, and Idle and TitleIdle read plain Idle.
    /// </summary>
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

    /// <summary>
    /// Able_Start and Unable_Start are different strings from Idle_Able and Idle_Unable, so they
    /// can't stand in for each other.
    /// </summary>
    public static readonly string AbleStartState = "Able_Start";
    public static readonly string UnableStartState = "Unable_Start";

    /// <summary>
    /// These bare names carry no step; Upgrade_1 to Upgrade_3 below are separate strings.
    /// </summary>
    public static readonly string UpgradeState  = "Upgrade";
    public static readonly string DowngradeState  = "Downgrade";

    /// <summary>
    /// The Select variants keep Select as a prefix and add _Able or _Unable.
    /// </summary>
    public static readonly string SelectState = "Select";
    public static readonly string SelectAbleState = "Select_Able";
    public static readonly string SelectUnableState = "Select_Unable";

    /// <summary>
    /// These three join two words with no underscore, unlike Select_Able.
    /// </summary>
    public static readonly string EpisodeSelectState = "EpisodeSelect";
    public static readonly string ElementSelectState = "ElementSelect";
    public static readonly string AncientGodSelectState = "AncientGodSelect";

    /// <summary>
    /// Start, End and Loop are shared by other names. EffectNames.TitleIntro and Cast read Start,
    /// TitleReady reads Loop, and TitleStart reads End.
    /// </summary>
    public static readonly string StartState = "Start";
    public static readonly string EndState = "End";
    public static readonly string LoopState   = "Loop";
    
    /// <summary>
    /// Turn and number names join words with no underscore; only Change_Plus and Change_Minus use
    /// one.
    /// </summary>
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

    /// <summary>
    /// Numbered steps put an underscore before the digit, so Upgrade2State is "Upgrade_2", not the
    /// "UpgradeStep2" that UpgradeStepFormat builds.
    /// </summary>
    public static readonly string Upgrade1State = "Upgrade_1";
    public static readonly string Upgrade2State = "Upgrade_2";
    public static readonly string Upgrade3State = "Upgrade_3";

    /// <summary>
    /// Only steps 1 to 3 exist, and no format here builds a Downgrade name for a higher step.
    /// </summary>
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

    /// <summary>
    /// IncreaseAltState and DecreaseAltState further down hold the same two strings.
    /// </summary>
    public static readonly string GaugeState = "Gauge";
    public static readonly string IncreaseState = "Increase";
    public static readonly string DecreaseState = "Decrease";

    /// <summary>
    /// EffectNames.Shot, ShotAnimation, HitAnimation, HitAnim and ShotKey all return this string,
    /// so a hit and a shot play the same state.
    /// </summary>
    public static readonly string ShotState = "Shot";

    /// <summary>
    /// Phase names are single joined words; the ActiveSkill names below put an underscore before
    /// Start and End.
    /// </summary>
    public static readonly string PhaseStartState = "PhaseStart";
    public static readonly string PhaseEndState   = "PhaseEnd";
    public static readonly string PhaseStandbyState = "PhaseStandby";

    public static readonly string ActiveSkillStartState      = "ActiveSkill_Start";
    public static readonly string ActiveSkillEndState    = "ActiveSkill_End";

    /// <summary>
    /// EffectNames.Disable reads Deactive_Start, while DisableIdle reads Idle_Deactive.
    /// </summary>
    public static readonly string ActiveStartState  = "Active_Start";
    public static readonly string DeactiveStartState  = "Deactive_Start";

    /// <summary>
    /// EffectNames.Show reads Appear and Hide reads Disappear; the _Able and _Unable variants must
    /// be named directly.
    /// </summary>
    public static readonly string AppearState = "Appear";
    public static readonly string AppearAbleState = "Appear_Able";
    public static readonly string AppearUnableState = "Appear_Unable";

    public static readonly string DisappearState = "Disappear";
    public static readonly string DisappearAbleState = "Disappear_Able";
    public static readonly string DisappearUnableState = "Disappear_Unable";

    /// <summary>
    /// Only AutoOn has start and end states here; the matching off idle is Idle_AutoOff.
    /// </summary>
    public static readonly string AutoOnStartState = "AutoOn_Start";
    public static readonly string AutoOnEndState = "AutoOn_End";

    /// <summary>
    /// Bare Plus and Minus differ from NumberPlus and Change_Plus above.
    /// </summary>
    public static readonly string PlusState = "Plus";
    public static readonly string MinusState = "Minus";

    /// <summary>
    /// PowerStep uses an underscore before the digit, as Upgrade_1 does.
    /// </summary>
    public static readonly string PowerStep1State = "PowerStep_1";
    public static readonly string PowerStep2State = "PowerStep_2";
    public static readonly string PowerStep3State = "PowerStep_3";

    /// <summary>
    /// Side comes first, then an underscore, then position: Ally_ or Enemy_ followed by Front, Left
    /// or Right.
    /// </summary>
    public static readonly string AllyFrontState = "Ally_Front";
    public static readonly string AllyLeftState = "Ally_Left";
    public static readonly string AllyRightState = "Ally_Right";
    public static readonly string EnemyFrontState = "Enemy_Front";
    public static readonly string EnemyLeftState = "Enemy_Left";
    public static readonly string EnemyRightState = "Enemy_Right";

    /// <summary>
    /// Transition_Start and Transition_End mark the two ends of one transition.
    /// </summary>
    public static readonly string TransitionStartState = "Transition_Start";
    public static readonly string TransitionEndState= "Transition_End";

    /// <summary>
    /// These hold the same strings as IncreaseState and DecreaseState, so either pair plays the
    /// same state.
    /// </summary>
    public static readonly string IncreaseAltState = "Increase";
    public static readonly string DecreaseAltState = "Decrease";

    /// <summary>
    /// These are the bare forms of the _Able and _Unable suffixes used above.
    /// </summary>
    public static readonly string AbleState = "Able";
    public static readonly string UnableState = "Unable";

    /// <summary>
    /// string.Format(CoolDownTurnFormat, 5) gives "CoolDownTurn_5", with an underscore before the
    /// number.
    /// </summary>
    public static readonly string CoolDownTurnFormat = "CoolDownTurn_{0}";
}
#endregion
