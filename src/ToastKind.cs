/// <summary>
/// The style of a toast message.
/// </summary>
public enum ToastKind : int {
    SpeedUp = 0,
    Information = 1,
}
