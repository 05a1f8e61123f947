/// <summary>
/// One simulator run: the two companion groups that fight and how many times.
/// </summary>
public class BattleSimulatorData : IBattleEventListener
{
	public int Index;

	public int FirstGroupType;

	public int SecondGroupType;

	public int RepeatCount;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Index);
		record.Read(index++, out FirstGroupType);
		record.Read(index++, out SecondGroupType);
		record.Read(index++, out RepeatCount);
	}
}
