using PELRINEX.Libs;

public class StatRecord : IBattleEventListener
{
    public int Id;// 고유ID
    public int Level; // 레벨
    public int PatternId;// 패턴ID

    public StatRecord() { }

    /// <summary>
    /// Reads columns 0, 1, 2 in field order; the file must match.
    /// </summary>
    public void OnEvent(TableReader.IRecordReader reader)
    {
        int column = 0;
        reader.Read(column++, out Id);
        reader.Read(column++, out Level);
        reader.Read(column++, out PatternId);
    }
}
