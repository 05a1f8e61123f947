/// <summary>
/// Keyed table of EnemyRuneInfoData rows, each row filed under its Id.
/// </summary>
public class EnemyRuneInfoTable : KeyedTable<EnemyRuneInfoTable, EnemyRuneInfoData>
{
	private EnemyRuneInfoTable()
	{
	}

	protected override int KeyOf(EnemyRuneInfoData row) => row.Id;
}
