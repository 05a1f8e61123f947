/// <summary>
/// The sounds of one companion's sound set; 0 means none.
/// </summary>
public class SoundSetData : IBattleEventListener
{
	public int Id;

	public int allyAppearSound;

	public int enemyAppearSound;

	public int awakenUpSound;

	public int shotSound;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out allyAppearSound);
		record.Read(index++, out enemyAppearSound);
		record.Read(index++, out awakenUpSound);
		record.Read(index++, out shotSound);
	}
}
