/// <summary>
/// Pairs a store string with an int identifier, both set by the constructor.
/// </summary>
public class GoodsEntry
{
	public string store;
	public int identifier;

	public GoodsEntry(string store, int identifier)
	{
		this.store = store;
		this.identifier = identifier;
	}
}
