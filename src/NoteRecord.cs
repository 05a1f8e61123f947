/// <summary>
/// Fills a note row from two columns: Id, then Text.
/// </summary>
public class NoteRecord : IBattleEventListener
{
    public int Id;
    public string Text;

    public void OnEvent(TableReader.IRecordReader record)
    {
        int index = 0;
        record.Read(index++, out Id);
        record.Read(index++, out Text);
    }
}
