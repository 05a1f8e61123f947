/// <summary>
/// Animation names that callers use under other names than the ones written in EffectNames.
/// </summary>
public partial class EffectNames
{
	public static string Idle => IdleState;
	public static string TitleIntro => StartState;
	public static string TitleIdle => IdleState;
	public static string TitleReady => LoopState;
	public static string TitleStart => EndState;
}
