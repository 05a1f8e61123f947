/// <summary>
/// Whether a transition plays in or out.
/// </summary>
public enum TransitionDirection : int {
    In = 0,
    Out = 1,
}
