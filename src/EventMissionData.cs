/// <summary>
/// Adds no members of its own; an event mission row is just an IdRow.
/// </summary>
public class EventMissionData : IdRow
{
}
