public class RuneShopData : IBattleEventListener
{
	public int index;
	public int slot;
	public bool bought;
	public int buyCount;

	public void OnEvent(TableReader.IRecordReader record)
	{
		record.Read(0, out index);
	}
}
