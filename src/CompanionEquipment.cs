/// <summary>
/// StatData is created with the object, so it starts non-null.
/// </summary>
public class CompanionEquipment
{
	public CompanionStatData						StatData = new CompanionStatData();
	public int								Level;
	public int								equipStep;
}
