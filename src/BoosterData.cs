/// <summary>
/// Plain booster data: popup event kind, usage, range index, value mode and value.
/// </summary>
public class BoosterData
{
	public int index;
	public PopupKind EventType;
	public ItemUsage Usage;
	public int RangeIndex;
	public ValueMode ValueKind;
	public int Value;
}
