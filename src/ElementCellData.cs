/// <summary>
/// Wraps the ElementStageData reference passed to the constructor.
/// </summary>
public class ElementCellData
{
	public ElementStageData data;

	public ElementCellData(ElementStageData data)
	{
		this.data = data;
	}
}
