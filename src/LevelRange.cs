/// <summary>
/// Reads one row's four integer columns 0 to 3 into Id, Min, Max and Step.
/// </summary>
public class LevelRange : IBattleEventListener
{
	public int Id;
	public int Min;
	public int Max;
	public int Step;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Min);
		reader.Read(num++, out Max);
		reader.Read(num++, out Step);
	}
}
