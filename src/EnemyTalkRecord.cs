/*
 * Holds one table row of eleven integer columns, read in field order from Id at column 0 to
 * Duration at column 10.
 */
using System;

public class EnemyTalkRecord : IBattleEventListener
{
	public int Id;
	public int CompanionIndex;
    public int Attack;
    public int Defense;
    public int Speed;
    public int Luck;
	public int Critical;
	public int Evasion;
	public int Cooldown;
	public int Range;
	public int Duration;
	
	public EnemyTalkRecord()
	{
	}
	
	public void OnEvent(TableReader.IRecordReader reader  )
	{
		// Each Read advances index, so adding or removing a column in the table shifts every later
		// field.
		int index = 0;
		reader.Read(index++, out Id);
		reader.Read( index++, out CompanionIndex );
		reader.Read( index++, out Attack );
		reader.Read(index++, out Defense);
		reader.Read(index++, out Speed);
		reader.Read( index++, out Luck );
		reader.Read( index++, out Critical );
		reader.Read( index++, out Evasion );
		reader.Read( index++, out Cooldown );
		reader.Read( index++, out Range );
		reader.Read( index++, out Duration );
	}
}
