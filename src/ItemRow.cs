/*
 * Fills one item row from a table record, reading columns strictly by position.
 */
using System;

public class ItemRow : IBattleEventListener
{
	public int Id;
	public string Label;
	public QuestEventType ItemLink;
	public SystemCheck ShopLink;
	public int Quantity;
	public int Price;
	public int Stock;

	public ItemRow()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		String tempString = string.Empty;

		// Column order is fixed: 0 Id, 1 Label, 2 and 3 enum names parsed into ItemLink and
		// ShopLink, 4 Quantity, 5 Price, 6 Stock. Each Read advances the index.
		int tempArrayIndex = 0;
		reader.Read(tempArrayIndex++, out Id);
		reader.Read(tempArrayIndex++, out Label);
		reader.Read(tempArrayIndex++, out tempString);
		ItemLink = UiHelper.ParseEnumOrDefault<QuestEventType>(tempString);
		reader.Read(tempArrayIndex++, out tempString);
		ShopLink = UiHelper.ParseEnumOrDefault<SystemCheck>(tempString);
		reader.Read(tempArrayIndex++, out Quantity);
		reader.Read(tempArrayIndex++, out Price);
		reader.Read(tempArrayIndex++, out Stock);
	}
}
