/*
 * Wraps companion groups and deck slots as ItemBase entries. A CompanionSlotGroup keeps its group
 * index and the Ids of five consecutive companion table rows, while a DeckSlotEntry holds one
 * ItemData and starts unselected.
 */
using System.Collections.Generic;

public class CompanionSlotGroup : ItemBase
{
    public int data;

    //컴페니언  모듈 보유 타입....
    public List<int> CompanionIds = new List<int>();

    public CompanionSlotGroup(int pIndex)
    {
        data = pIndex;
        //여기서   플레이어  모듈  데이터를  받아온다....
        List<Companion> tCompanionPieceList = new List<Companion>();
        tCompanionPieceList.AddRange(Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Enable));
        tCompanionPieceList.AddRange(Singleton<UserData2>.Instance.GetCompanionList(ToggleState.Disable));
        for (int i = 0; i < 5; i++)
        {
            // Rows are read in blocks of five starting at key 1: group 0 reads keys 1 to 5, and
            // group 2 reads keys 11 to 15.
            CompanionData2 tResTableInfo = Singleton<CompanionTable>.Instance.GetData((pIndex*5)+i+1); 

            CompanionIds.Add(tResTableInfo.Id);
        }
    }
}

public class DeckSlotEntry : ItemBase
{
    public ItemData data;
    public bool IsSelected;
    public DeckSlotEntry(ItemData pUserDeckSlotData)
    {
        data = pUserDeckSlotData;
        IsSelected = false;
    }
}
