/*
 * Holds one row of an element stage table and fills it from a record reader whose columns are
 * consumed strictly in order. OnEvent moves a running column index forward, so each field's column
 * is fixed by its position, and adding a read or changing the read order shifts every field after
 * it. Fixed-size slot groups are always read in full, and a count read earlier decides how many of
 * those slots are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementStageData : IBattleEventListener
{
    public int Id;
    /// <summary>
    /// Index and StageIdx are read-only aliases of Id, and Element is an alias of Kind; they hold
    /// no state of their own.
    /// </summary>
    public int Index => Id;
    public int StageIdx => Id;
    public SkillElement Kind;
    public SkillElement Element => Kind;
    public int Power;
    public int SkillCount;
    public int Cost;
    public int Speed;
    public int Duration;
    public int Level;
    public int EntryLimit;
    public List<ItemMatcher> Skills;
    public int Gold;
    public int Experience;
    public int Morale;
    public int Stamina;
    public int Tier;
    public List<CountPair> Upgrades;
    public int Rarity;
    public int SortOrder;
    public int Armor;
    public int Shield;
    public int Evasion;
    public int Accuracy;
    public int Luck;
    public ContentCategory Profile;
    public int Sound;
    public int Bonus;
    public int Group;

    public void OnEvent(TableReader.IRecordReader reader)
    {
        // Both lists are recreated on every call, so reading a row again replaces the earlier
        // entries instead of appending to them.
        Skills = new List<ItemMatcher>();
        Upgrades = new List<CountPair>();

        int num_spawns;
        string text = string.Empty;

        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out num_spawns);
        // The element is stored as an integer column and cast with no range check, so a number
        // that matches no SkillElement member is kept as is.
        Kind = (SkillElement)num_spawns;
        reader.Read(index++, out Power);

        reader.Read(index++, out SkillCount);

        reader.Read(index++, out Cost);
        reader.Read(index++, out Speed);
        reader.Read(index++, out Duration);
        reader.Read(index++, out Level);
        reader.Read(index++, out EntryLimit);
        // One skill slot of three columns (kind text, id, secondary id) is always consumed, and it
        // is kept only when EntryLimit is above zero, so the columns after it stay in place either
        // way.
        for (int i = 0; i < 1; ++i)
        {
            ItemMatcher entry = new ItemMatcher();
            reader.Read(index++, out text);
            entry.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out entry.Id);
            reader.Read(index++, out entry.SecondaryId);

            if (i < EntryLimit) Skills.Add(entry);
        }
        reader.Read(index++, out Gold);

        reader.Read(index++, out Experience);
        reader.Read(index++, out Morale);
        reader.Read(index++, out Stamina);
        reader.Read(index++, out Tier);
        // Three upgrade slots of two columns each are always read, and only the first Tier of them
        // are kept. With Tier 2, columns 17 to 22 are consumed, the pairs from 17-18 and 19-20 are
        // added, and 21-22 are dropped; a Tier of 0 or less keeps none.
        for (int i = 0; i < 3; ++i)
        {
            CountPair pair = new CountPair();
            reader.Read(index++, out pair.Current);
            reader.Read(index++, out pair.Total);

            if (i < Tier) Upgrades.Add(pair);
        }

        reader.Read(index++, out Rarity);
        reader.Read(index++, out SortOrder);
        reader.Read(index++, out Armor);
        reader.Read(index++, out Shield);
        reader.Read(index++, out Evasion);
        reader.Read(index++, out Accuracy);
        reader.Read(index++, out Luck);
        // Profile comes from a text column, unlike Kind, which is read as a number.
        reader.Read(index++, out text);
        Profile = UiHelper.ParseEnumOrDefault<ContentCategory>(text);

        reader.Read(index++, out Sound);
        reader.Read(index++, out Bonus);

        // Group is the last column consumed, at index 33.
        reader.Read(index++, out Group);
    }
}
