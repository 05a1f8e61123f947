/// <summary>
/// Three size units, with Length as zero and therefore the default.
/// </summary>
public enum SizeUnit : int {
    Length = 0,
    Fixed = 1,
    Percent = 2,
}
