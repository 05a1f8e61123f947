/// <summary>
/// Event index, popup kind and priority; planIndex is a read-only alias of Index.
/// </summary>
public class EventHeader
{
	public int Index;
	public PopupKind EventKind;
	public int priority;

	public int planIndex => Index;
}
