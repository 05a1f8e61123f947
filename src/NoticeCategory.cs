/// <summary>
/// Four notice categories (0–3); the two Boss_ kinds are values 2 and 3.
/// </summary>
public enum NoticeCategory : int {
    System = 0,
    Common = 1,
    Boss_Element = 2,
    Boss_AncientGod = 3,
}
