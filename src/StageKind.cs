/// <summary>
/// Normal (0) and Special (1), with their event variants at 2 and 3.
/// </summary>
public enum StageKind : int {
    Normal = 0,
    Special = 1,
    Normal_Event = 2,
    Special_Event = 3,
}
