/// <summary>
/// Holds one rune row, filled by OnEvent from eight columns read in declaration order, from Id at
/// column 0 through Cooldown at column 7.
/// </summary>
public class RuneCategory : IBattleEventListener
{
	public int Id;

	public int RuneGroup;

	public int Grade;

	public int BaseValue;

	public int Stat;

	public string Label;

	public int Weight;

	public int Cooldown;

	public RuneCategory()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out RuneGroup);
		reader.Read(num++, out Grade);
		reader.Read(num++, out BaseValue);
		reader.Read(num++, out Stat);
		reader.Read(num++, out Label);
		reader.Read(num++, out Weight);
		reader.Read(num++, out Cooldown);
	}
}
