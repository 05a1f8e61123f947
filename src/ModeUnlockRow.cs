/// <summary>
/// Row that reads an Id, a ContentShortcut parsed from text with UiHelper.ParseEnumOrDefault, and a
/// Level, in that column order.
/// </summary>
public class ModeUnlockRow : IBattleEventListener
{
    public int Id;
    public ContentShortcut Data;
    public int Level;

    public ModeUnlockRow()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        string text = string.Empty;

        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out text);
        Data = UiHelper.ParseEnumOrDefault<ContentShortcut>(text);
        reader.Read(index++, out Level);
    }
}
