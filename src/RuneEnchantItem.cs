/// <summary>
/// Grid row: one owned rune that can still be enchanted; IsChoice marks the selected one.
/// </summary>
public class RuneEnchantItem : ItemBase
{
	public Rune data;
	public bool IsChoice;

	public RuneEnchantItem(Rune pData)
	{
		data = pData;
	}

	public bool IsSelected { get => IsChoice; set => IsChoice = value; }
}
