public class BattleBackgroundTable : KeyedTable<BattleBackgroundTable, BattleBackgroundData>
{
	private BattleBackgroundTable()
	{
	}

	protected override int KeyOf(BattleBackgroundData row) => row.Id;

	public BattleBackgroundData GetStageClearData(int id) => Lookup(id);
}
