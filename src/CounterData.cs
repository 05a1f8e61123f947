/// <summary>
/// Holds one integer amount with no checks on its sign or range.
/// </summary>
public class CounterData
{
	public int			Amount;
}
