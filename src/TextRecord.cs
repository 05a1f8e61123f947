/// <summary>
/// Text row read from a table record: the slot, then a manager column parsed into a GameTextKey
/// through ParseEnumOrDefault, then the text value.
/// </summary>
public class TextRecord : IBattleEventListener
{
    public int Slot;
    public DAPUITextManager_Old.GameTextKey Target;
    public string Value;

    public TextRecord()
        : base()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        string rawManager = string.Empty;
        int idx;
        idx = 0;

        reader.Read(idx++, out Slot);
        reader.Read(idx++, out rawManager);
        Target = UiHelper.ParseEnumOrDefault<DAPUITextManager_Old.GameTextKey>(rawManager);
        reader.Read(idx++, out Value);
    }
}
