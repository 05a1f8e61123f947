/// <summary>
/// Three signed modes: Forward is 1, Reverse is -1, DoNotDisable is 0.
/// </summary>
[DoNotObfuscate]
public enum DisableMode : int {
    DisableAfterReverse = -1,
    DoNotDisable = 0,
    DisableAfterForward = 1,
}
