/// <summary>
/// Keyed table of EventAttendanceData rows, each row filed under its Id.
/// </summary>
public class EventAttendanceTable : KeyedTable<EventAttendanceTable, EventAttendanceData>
{
	private EventAttendanceTable()
	{
	}

	protected override int KeyOf(EventAttendanceData row) => row.Id;
}
