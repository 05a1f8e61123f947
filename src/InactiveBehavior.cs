/// <summary>
/// Configurable choices, numbered 0 to 2, for handling an inactive state.
/// </summary>
[Configurable]
public enum InactiveBehavior
{
  DoNothing = 0,
  EnableThenPlay = 1,
  IgnoreDisabledState = 2,
}
