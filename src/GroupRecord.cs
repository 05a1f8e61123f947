/*
 * Fills a group row from one record: four fixed columns, then as many member id columns as
 * MemberCount says.
 */
using System.Collections.Generic;

public class GroupRecord : IBattleEventListener
{
    public int Id;
    public string Name;
    public string Description;
    public int MemberCount;
    public List<int> memberIds;

    public void OnEvent(TableReader.IRecordReader record)
    {
        // A new list on each call keeps member ids from a previous load out of this row.
        memberIds = new List<int>();

        int memberId = 0;
        int index = 0;
        record.Read(index++, out Id);
        record.Read(index++, out Name);
        record.Read(index++, out Description);
        record.Read(index++, out MemberCount);
        // Member ids start at column 4, so MemberCount 3 reads columns 4, 5 and 6, and MemberCount
        // 0 reads none.
        for (int i = 0; i < MemberCount; i++)
        {
            record.Read(index++, out memberId);
            memberIds.Add(memberId);
        }
    }
}
