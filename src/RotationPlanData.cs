/// <summary>
/// One rotation period: its start and end dates as text.
/// </summary>
public class RotationPlanData : IBattleEventListener
{
	public int Id;

	public string StartDate;

	public string EndDate;

	public string StartTime => StartDate;

	public string EndTime => EndDate;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out StartDate);
		record.Read(index++, out EndDate);
	}
}
