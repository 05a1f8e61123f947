/// <summary>
/// A table row with the id in column 0 and the description in column 1.
/// </summary>
public class EnchantStepRecord : IBattleEventListener
{
	public int Id;
	public string Description;

	public EnchantStepRecord()
	{
	}
	
	public void OnEvent(TableReader.IRecordReader reader  )
	{
		int index = 0;
		reader.Read( index++, out Id );
		reader.Read( index++, out Description );
	}
}
