/// <summary>
/// Two follow modes starting at 1; zero has no member.
/// </summary>
public enum FollowMode : int {
    Companion = 1,
    Rotation = 2,
}
