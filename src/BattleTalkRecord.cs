/// <summary>
/// One table row of thirteen integers that OnEvent fills from consecutive columns, Id at 0 through
/// Rank at 12.
/// </summary>
public class BattleTalkRecord : IBattleEventListener
{
	public int Id;

	public int Hp;

	public int Attack;

	public int Defense;

	public int Speed;

	public int MaxHp;

	public int Critical;

	public int Evasion;

	public int Accuracy;

	public int Luck;

	public int Resistance;

	public int Weight;

	public int Rank;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// The index rises by one per read, so the field order here is the column order; inserting
		// a field shifts every later column.
		int index = 0;
		reader.Read(index++, out this.Id);
		reader.Read(index++, out this.Hp);
		reader.Read(index++, out this.Attack);
		reader.Read(index++, out this.Defense);
		reader.Read(index++, out this.Speed);
		reader.Read(index++, out this.MaxHp);
		reader.Read(index++, out this.Critical);
		reader.Read(index++, out this.Evasion);
		reader.Read(index++, out this.Accuracy);
		reader.Read(index++, out this.Luck);
		reader.Read(index++, out this.Resistance);
		reader.Read(index++, out this.Weight);
		reader.Read(index++, out this.Rank);
	}

}
