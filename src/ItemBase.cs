/// <summary>
/// Base of the data objects that grids show.
/// </summary>
public class ItemBase
{
}
