public class RotationPlanTable : KeyedTable<RotationPlanTable, RotationPlanData>
{
	private RotationPlanTable()
	{
	}

	protected override int KeyOf(RotationPlanData row) => row.Id;

	public RotationPlanData GetData(int id) => Lookup(id);
}
