/// <summary>
/// Adds no members of its own; an attendance row is just an IdRow.
/// </summary>
public class EventAttendanceData : IdRow
{
}
