/// <summary>
/// Wraps a companion's stat data and level. The four int properties all read Level, and setting
/// equipIndex changes what the other three return.
/// </summary>
public class CompanionEquipment
{
	public CompanionStatData						StatData = new CompanionStatData();
	public int								Level;
	public int								equipStep;
	public CompanionStatData stats => StatData;
	public int equipIndex { get => Level; set => Level = value; }
	public int EquipGroupId => Level;
	public int equipStepTableIndex => Level;
	public int tableId => Level;
}
