/// <summary>
/// Keyed table of BattleSpeechData rows, each row filed under its Id.
/// </summary>
public class BattleSpeechTable : KeyedTable<BattleSpeechTable, BattleSpeechData>
{
	private BattleSpeechTable()
	{
	}

	protected override int KeyOf(BattleSpeechData row) => row.Id;
}
