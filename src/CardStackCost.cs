/*
 * Reads one cost row from a table record by column position: id, consume type, rarity, dungeon
 * level, gold, a count, and then that many item triples.
 */
using System.Collections.Generic;
using Spine;
using PELRINEX.Libs;

public class CardStackCost : IBattleEventListener {    
    public int Id;
    public ConsumeItemType ConsumeType;
    public ItemRarity Rarity;
    public int DungeonLevel;
    public int ReqGold;
    public int ObjCount;

    public List<ItemMatcher> Objs;
    public List<ItemMatcher> materialCondition => Objs;
    
    public void OnEvent(TableReader.IRecordReader setData) {
        // The list is rebuilt on every call, so a reused row object does not keep items from a
        // previous record.
        Objs = new List<ItemMatcher>();

        int i = 0;                        
        setData.GetValue(i++, out Id);
        setData.GetValue(i++, out string strtype);
        ConsumeType = UiHelper.ParseEnumOrDefault<ConsumeItemType>(strtype);
        setData.GetValue(i++, out string strkind);
        Rarity = UiHelper.ParseEnumOrDefault<ItemRarity>(strkind);
        setData.GetValue(i++, out DungeonLevel);
        setData.GetValue(i++, out ReqGold);
        setData.GetValue(i++, out ObjCount);
        
        // Each item takes three columns (kind, id, secondary id). With ObjCount 2, the items use
        // columns 6 to 11. Items whose kind parses to None are skipped, but their columns are
        // still consumed, so later items stay aligned.
        for (int j = 0; j < ObjCount; j++) {
            ItemMatcher elem = new ItemMatcher();
            setData.GetValue(i++, out string kindStr);                
            elem.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(kindStr);
            setData.GetValue(i++, out elem.Id);
            setData.GetValue(i++, out elem.SecondaryId);
            if (elem.ItemKind != RewardType.None)
            {
                Objs.Add(elem);
            }
        }           
    }
}
