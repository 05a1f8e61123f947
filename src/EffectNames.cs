/// <summary>
/// Animation names that callers use under other names than the ones written in EffectNames.
/// </summary>
public partial class EffectNames
{
	/// <summary>
	/// Each property reads a field declared in EffectNames.States.cs, so the alias and the original
	/// always give the same string.
	/// </summary>
	public static string Idle => IdleState;
	public static string TitleIntro => StartState;
	public static string TitleIdle => IdleState;
	public static string TitleReady => LoopState;
	/// <summary>
	/// TitleStart plays End, not Start; TitleIntro is the one that reads StartState.
	/// </summary>
	public static string TitleStart => EndState;
	public static string Show => AppearState;
	public static string Hide => DisappearState;
	public static string On => IdleAutoOnState;
	public static string Off => IdleAutoOffState;
	public static string Disable => DeactiveStartState;
	public static string DisableIdle => IdleDeactiveState;
	public static string Shot => ShotState;
	/// <summary>
	/// DefaultSkin is the only new string here, and it is not a state name.
	/// </summary>
	public static readonly string DefaultSkin = "default";
	public static string ShotAnimation => ShotState;
	public static string HitAnimation => ShotState;
	public static string HitAnim => ShotState;
	public static string ShotKey => ShotState;
	public static string Cast => StartState;
}
