/// <summary>
/// Holds one effect row from a table record. OnEvent reads columns 0 to 7 in statement order
/// through the column++ counter, so moving a Read line changes which column fills which field.
/// Column 2 is read as text and converted to ContentCategory for Mode.
/// </summary>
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
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int column = 0;
		reader.Read(column++, out Id);
		reader.Read(column++, out GroupIndex);
		reader.Read(column++, out text);
		Mode = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
		reader.Read(column++, out CasterSlot);
		reader.Read(column++, out TargetSlot);
		reader.Read(column++, out Ratio);
		reader.Read(column++, out Turns);
		reader.Read(column++, out Label);
	}
}
