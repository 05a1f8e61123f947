/// <summary>
/// Notice row filled from a table record: OnEvent reads columns 0 to 3, in order, into slot, title,
/// category and value.
/// </summary>
public class NoticeInfo : IBattleEventListener
{
    public int Slot;
    public string Title;
    public string Category;
    public string Value;

    public NoticeInfo()
        : base()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        int idx;
        idx = 0;

        reader.Read(idx++, out Slot);
        reader.Read(idx++, out Title);
        reader.Read(idx++, out Category);
        reader.Read(idx++, out Value);
    }
}
