/// <summary>
/// Anchor bone names that callers use under other names than the ones written in AnchorPoint.
/// </summary>
public partial class AnchorPoint
{
	/// <summary>
	/// Hit, Body and Effect all return FxNode, so changing FxNode moves all three.
	/// </summary>
	public static string Hit => FxNode;
	public static string Body => FxNode;
	public static string Effect => FxNode;
	/// <summary>
	/// Center reads JudgeNode rather than the fx node.
	/// </summary>
	public static string Center => JudgeNode;
	public static string FirePoint => FxFireNode;
	/// <summary>
	/// Head, Overhead, Top and HeadCenter all read SpellInfoNode.
	/// </summary>
	public static string Head => SpellInfoNode;
	public static string Overhead => SpellInfoNode;
	public static string Top => SpellInfoNode;
	public static string HeadCenter => SpellInfoNode;
	public static string PassiveName => SkillNameNodeA;
	public static string HpBar => HpNode;
	public static string ActionStamina => ActionStaminaNode;
	public static string SpellTurn => SpellTurnListNode;
	public static string AwakenExp => AwakenExpNode;
	public static string ClassIcon => ClassNode;
	public static string Target => TargetNode;
	public static string Turn => TurnNode;
	/// <summary>
	/// Returns the whole set of damage text anchors rather than a single name.
	/// </summary>
	public static string[] DamageTextAnchors => DamageTextNodes;
}
