/*
 * Reads one row: the Id from column 0, then columns 1 to 5. Only positive values are kept, in
 * order, so Values holds zero to five entries.
 */
using System.Collections.Generic;

/// <summary> 스킬 CW 시트</summary> 
public class StageMonsterData : IBattleEventListener
{
	/// <summary>PK CW데이터의 식별자</summary> 
	public int        Id;
	/// <summary>리스트</summary> 
	public List<int> Values;

	public void OnEvent(TableReader.IRecordReader row)
	{
		Values = new List<int>();
		int value = 0;

		int column = 0;
		// PK
		row.Read(column++, out Id);
		for (int i = 0; i < 5; i++)
		{
			row.Read(column++, out value);
			if (value > 0)
			{
				Values.Add(value);
			}
		}
	}
}
