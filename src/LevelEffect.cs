/// <summary>
/// One building stat kind with the integer value it applies.
/// </summary>
public class LevelEffect
{
	public BuildingStat			Kind;
	public int									value;
}
