/// <summary>
/// Adds no members of its own; an item icon row is just an IdRow.
/// </summary>
public class ItemIconData : IdRow
{
}
