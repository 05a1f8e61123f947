/*
 * Holds one table row read by OnEvent. The row has six leading columns, then a fixed block of five
 * value columns, of which only the first EntryCount go into Entries, then Rank and Weight.
 */
using System.Collections.Generic;

public class CompanionMakingData :
    IBattleEventListener
{
    public int Id;
    public int Index => Id;
    public string Name;
    public int Level;
    public int Cost;
    public int CompanionIndex;
    public int EntryCount;
    public List<int> Entries;
    public int Rank;
    public int Weight;
    public int SlotIndex => Rank;
    public CompanionMakingData()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        // A new list is made on every read, so rereading a row replaces its entries instead of
        // adding to them.
        Entries = new List<int>();

        int value = 0;
        int column = 0;

        reader.Read(column++, out Id);
        reader.Read(column++, out Name);
        reader.Read(column++, out Level);
        reader.Read(column++, out Cost);
        reader.Read(column++, out CompanionIndex);
        reader.Read(column++, out EntryCount);

        // All five columns are read even when unused, so Rank always lands on column 11; for
        // example, EntryCount 2 keeps columns 6 and 7 only, and a count above 5 keeps all five.
        for (int i = 0; i < 5; i++)
        {
            reader.Read(column++, out value);

            if (i < EntryCount)
            {
                Entries.Add(value);
            }

        }

        reader.Read(column++, out Rank);
        reader.Read(column++, out Weight);

    }
}
