/// <summary>
/// Reads seven columns in order: Id, Monster, Map, Delay, SpawnCount, Name and Note.
/// </summary>
public class TimerInfo : IBattleEventListener
{
	public int Id;
	public ToastKind Monster;
	public UnlockContent2 Map;
	public int Delay;
	public int SpawnCount;
	public string Name;
	public string Note;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int num = 0;
		reader.Read(num++, out Id);
		// Columns 1 and 2 arrive as text and become ToastKind and UnlockContent2 via
		// UiHelper.ParseEnumOrDefault.
		reader.Read(num++, out text);
		Monster = UiHelper.ParseEnumOrDefault<ToastKind>(text);
		reader.Read(num++, out text);
		Map = UiHelper.ParseEnumOrDefault<UnlockContent2>(text);
		reader.Read(num++, out Delay);
		reader.Read(num++, out SpawnCount);
		reader.Read(num++, out Name);
		reader.Read(num++, out Note);
	}
}
