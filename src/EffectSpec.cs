public class EffectSpec : IBattleEventListener
{
	public int Id;
	public int GroupIndex;
	public ContentCategory Mode;
	public int CasterSlot;
	public int TargetSlot;
	public float Ratio;
	public int Turns;
	public string Label;
	/// <summary>
	/// Columns are read in declaration order. A new column must be read at its matching position,
	/// or every later field shifts.
	/// </summary>
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int column = 0;
		reader.AAAAAAAAAAAAAAAAbc(column++, out Id);
		reader.AAAAAAAAAAAAAAAAbc(column++, out GroupIndex);
		reader.AAAAAAAAAAAAAAAAbc(column++, out text);
		Mode = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
		reader.AAAAAAAAAAAAAAAAbc(column++, out CasterSlot);
		reader.AAAAAAAAAAAAAAAAbc(column++, out TargetSlot);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Ratio);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Turns);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Label);
	}
}
