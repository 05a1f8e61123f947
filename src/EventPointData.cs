/// <summary>
/// Adds no members of its own; an event point row is just an IdRow.
/// </summary>
public class EventPointData : IdRow
{
}
