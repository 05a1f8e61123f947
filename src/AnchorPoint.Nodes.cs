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
