/// <summary>
/// Keyed table of EventMissionData rows, each row filed under its Id.
/// </summary>
public class EventMissionTable : KeyedTable<EventMissionTable, EventMissionData>
{
	private EventMissionTable()
	{
	}

	protected override int KeyOf(EventMissionData row) => row.Id;
}
