/// <summary>
/// Two-column table row: OnEvent reads the slot and then the value, and Text returns that same
/// value string.
/// </summary>
public class SkillDescriptionRecord : IBattleEventListener
{
    public int Slot;
    public string Value;
    public string Text => Value;

    public SkillDescriptionRecord()
        : base()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        int idx;
        idx = 0;

        reader.Read(idx++, out Slot);
        reader.Read(idx++, out Value);
    }
}
