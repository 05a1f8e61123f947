/// <summary>
/// Reads one spawn row from five consecutive columns: id, stage, monster id, spawn count and spawn
/// delay, in that order.
/// </summary>
public class WaveSpawn : IBattleEventListener
{
	public int Id;

	public int Stage;

	public int MonsterId;

	public int SpawnCount;

	public int SpawnDelay;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		int index = 0;
		reader.Read(index++, out this.Id);
		reader.Read(index++, out this.Stage);
		reader.Read(index++, out this.MonsterId);
		reader.Read(index++, out this.SpawnCount);
		reader.Read(index++, out this.SpawnDelay);
	}
}
