/// <summary>
/// Three wrap modes, with MirroredRepeat as zero and therefore the default.
/// </summary>
public enum WrapMode : int {
    MirroredRepeat = 0,
    ClampToEdge = 1,
    Repeat = 2,
}
