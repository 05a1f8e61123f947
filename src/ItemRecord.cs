/// <summary>
/// Maps one table record to an item row, reading id, a text reward kind, amount, level, price and
/// label in column order.
/// </summary>
public class ItemRecord : IBattleEventListener
{ 
	public int Id;
	public RewardType Item;
	public int Amount;
	public int Level;
	public int Price;
	public string Label;

	public void OnEvent(TableReader.IRecordReader varElement)
	{
		string type = string.Empty;
		var idx = 0;
		varElement.Read(idx++, out Id);
		varElement.Read(idx++, out type);
		Item = UiHelper.ParseEnumOrDefault<RewardType>(type);
		varElement.Read(idx++, out Amount);
		varElement.Read(idx++, out Level);
		varElement.Read(idx++, out Price);
		varElement.Read(idx++, out Label);
	}
}
