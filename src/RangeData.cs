/// <summary>
/// Holds integer Min and Max bounds, with no check that Min ≤ Max.
/// </summary>
public class RangeData
{
	public int			Min;
	public int			Max;
}
