/*
 * Reads an Id column, then exactly five integer columns into a new Values list, in column order.
 */
using System.Collections.Generic;

public class IntListRecord : IBattleEventListener
{
	public int Id;

	public List<int> Values;

	public void OnEvent(TableReader.IRecordReader row)
	{
		Values = new List<int>();
		int value = 0;
		int column = 0;
		row.Read(column++, out Id);
		for (int i = 0; i < 5; i++)
		{
			row.Read(column++, out value);
			Values.Add(value);
		}
	}
}
