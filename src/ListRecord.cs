using System.Collections.Generic;
using PELRINEX.Libs;

public class ListRecord : IBattleEventListener
{
    public int Id;
    public List<int> Values;

    public ListRecord() { }

    /// <summary>
    /// Column 0 is the id; columns 1 to 6 fill Values, always six entries.
    /// </summary>
    public void OnEvent(TableReader.IRecordReader reader)
    {
        Values = new List<int>();
        int value;
        int column = 0;
        reader.Read(column++, out Id);
        
        for (int i = 0; i < 6; i++)
        {
            reader.Read(column++, out value);
            Values.Add(value);
        }
    }
}
