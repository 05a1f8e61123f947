/// <summary>
/// Keyed table of EventPointData rows, each row filed under its Id.
/// </summary>
public class EventPointTable : KeyedTable<EventPointTable, EventPointData>
{
	private EventPointTable()
	{
	}

	protected override int KeyOf(EventPointData row) => row.Id;
}
