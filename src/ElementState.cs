/// <summary>
/// Holds an element's state with its group and order indexes as ints.
/// </summary>
public class ElementState
{
	public int state;
	public int groupIndex;
	public int orderIndex;
}
