/// <summary>
/// Adds no members of its own; a help row is just an IdRow.
/// </summary>
public class HelpData : IdRow
{
}
