/*
 * Fills a record from one table row, reading columns strictly in sequence through a single offset
 * counter. Two fixed blocks of slots are always read in full: one slot of three columns and three
 * slots of two columns. Only the first ItemLimit and the first Weight slots are kept in their
 * lists. This keeps the column positions of every later field fixed whatever those counts are.
 */
using System;

using System.Collections.Generic;



public class SaveRecord : IBattleEventListener

{

    public int Version;

    public int Format;

    public int Revision;

    public int Width;

    public int Height;

    public int Depth;

    public string Title;

    public int Offset;

    public int ItemLimit = 0;

    public List<ItemMatcher> Entries;

    public int Padding;

    public int Stride;

    public int Alignment;

    public int Mode;

    public int Weight;

    public List<CountPair> Groups;

    public int Tag;

    public int Serial;

    public int Token;

    public int Rank;

    public int Tier;

    public int Gain;

    public int Threshold;

    public ContentCategory Anchor;

    public int Salt;

    public int Hash;



    public void OnEvent(TableReader.IRecordReader reader)

    {

        // The lists are recreated on each call, so reading a second row does not add to entries
        // from the first.
        Entries = new List<ItemMatcher>();

        Groups = new List<CountPair>();

        var destring = string.Empty;

        var offset = 0;

        reader.Read(offset++, out Version);

        reader.Read(offset++, out Format);

        reader.Read(offset++, out Revision);

        reader.Read(offset++, out Width);

        reader.Read(offset++, out Height);

        reader.Read(offset++, out Depth);

        reader.Read(offset++, out Title);

        reader.Read(offset++, out Offset);

        reader.Read(offset++, out ItemLimit);

        // The slot is read even when ItemLimit is 0 or less, using columns 9 to 11; for example,
        // ItemLimit 0 leaves Entries empty.
        for (var i = 0; i < 1; i++)

        {

            var discountConditionItem = new ItemMatcher();

            reader.Read(offset++, out destring);

            discountConditionItem.ItemKind = UiHelper.ParseEnum<RewardType>(destring);

            reader.Read(offset++, out discountConditionItem.Id);

            reader.Read(offset++, out discountConditionItem.SecondaryId);

            if (i < ItemLimit)

            {

                Entries.Add(discountConditionItem);

            }

        }



        reader.Read(offset++, out Padding);

        reader.Read(offset++, out Stride);

        reader.Read(offset++, out Alignment);

        reader.Read(offset++, out Mode);

        reader.Read(offset++, out Weight);

        // Columns 17 to 22 hold three pairs; with Weight 2 only the first two pairs enter Groups,
        // and a Weight above 3 still gives three.
        for (var j = 0; j < 3; j++)

        {

            var discountFormulaParamItem = new CountPair();

            reader.Read(offset++, out discountFormulaParamItem.Current);

            reader.Read(offset++, out discountFormulaParamItem.Total);

            if (j < Weight)

            {

                Groups.Add(discountFormulaParamItem);

            }

        }

        reader.Read(offset++, out Tag);

        reader.Read(offset++, out Serial);

        reader.Read(offset++, out Token);

        reader.Read(offset++, out Rank);

        reader.Read(offset++, out Tier);

        reader.Read(offset++, out Gain);

        reader.Read(offset++, out Threshold);

        reader.Read(offset++, out destring);

        Anchor = UiHelper.ParseEnum<ContentCategory>(destring);

        reader.Read(offset++, out Salt);

        reader.Read(offset++, out Hash);

    }

}
