/// <summary>
/// Grid row: one rune group of the rune making list; IsChoice marks the selected one.
/// </summary>
public class RuneMakingItem : ItemBase
{
	public RuneCategory data;
	public bool IsChoice;

	public RuneMakingItem(RuneCategory pData)
	{
		data = pData;
	}

	public bool isSelected { get => IsChoice; set => IsChoice = value; }
	public bool selected { get => IsChoice; set => IsChoice = value; }
}
