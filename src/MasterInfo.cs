/// <summary>
/// Reads Id, Name and an enabled flag from columns 0 to 2.
/// </summary>
public class MasterInfo : IBattleEventListener
{
	public int Id;
	public string Name;
	public bool Enabled;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Name);
		reader.Read(num++, out text);
		// bool.Parse accepts only true or false in any letter case and throws FormatException on
		// other text.
		Enabled = bool.Parse(text);
	}
}
