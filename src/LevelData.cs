/// <summary>
/// Level row with three int columns in order: Id, PlayerExp and Gold. The slot property returns the
/// Gold value.
/// </summary>
public class LevelData : IBattleEventListener
{
    public int Id;
    public int PlayerExp;
    public int Gold;
    public int slot => Gold;

    public LevelData()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out PlayerExp);
        reader.Read(index++, out Gold);
    }
}
