/*
 * Holds one evolution stage row, which OnEvent fills from a record, including a variable-length
 * list of item matchers that Consumes also exposes.
 */
using System.Collections.Generic;

public class EvolutionStage : IBattleEventListener
{
    /// <summary>
    /// 인덱스
    /// </summary>
    public int Id;
    public string Label;
    public ElementType Element;
    public int Chance;
    public int DropCount;
    public List<ItemMatcher> Drops;
    public List<ItemMatcher> Consumes => Drops;

    public EvolutionStage()
    {
    }

    public void OnEvent(TableReader.IRecordReader aInfo)
    {
        Drops = new List<ItemMatcher>();

        string tmp = string.Empty;
        int c = 0;
        aInfo.Get(c++, out Id);
        aInfo.Get(c++, out Label);
        aInfo.Get(c++, out tmp);
        Element = UiHelper.ParseEnumOrDefault<ElementType>(tmp);
        aInfo.Get(c++, out Chance);
        aInfo.Get(c++, out DropCount);
        // Each drop takes three columns after column 4, so DropCount 2 reads columns 5 to 10, and
        // a count of 0 or less reads none.
        for (int i = 0; i < DropCount; i++)
        {
            ItemMatcher drop = new ItemMatcher();
            aInfo.Get(c++, out tmp);
            drop.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(tmp);
            aInfo.Get(c++, out drop.Id);
            aInfo.Get(c++, out drop.SecondaryId);
            // A None drop is left out, but its three columns were still consumed.
            if (drop.ItemKind != RewardType.None)
            {
                Drops.Add(drop);
            }
        }
    }
}
