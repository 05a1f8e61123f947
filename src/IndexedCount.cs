/// <summary>
/// A plain pair of integers, index and count, with no checks on either.
/// </summary>
public class IndexedCount
{
	public int									index;
	public int									count;
}
