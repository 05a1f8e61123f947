/*
 * Holds one companion row, which OnEvent fills from a table record read column by column in a
 * fixed order. Two lists come from fixed-width column blocks that keep only a leading count of
 * entries, so every record spans the same 51 columns whatever the counts are. The read-only
 * properties expose some fields under other names.
 */
using System;
using System.Collections.Generic;

public class CompanionData2 : IBattleEventListener
{
    /// <summary>
    /// 인덱스
    /// </summary>
    public int Id;
    /// <summary>
    /// 이름
    /// </summary>
    public string Label;
    public int Category;
    public int Rank;
    public Boolean IsEnabled;
    public NoticeCategory Group;
    public ItemRarity Target;
    public ElementType Element;
    public SkillCategory Rarity;
    public CompanionClass Cost;
    /// <summary>
    /// 썸네일
    /// </summary>
    public string Thumbnail;
    public string Icon;
    public string Description;
    public int ExtraCount;
    public List<string> Tags;
    public string Title;
    public string Subtitle;
    public string Note;
    public int Level;
    public int Cooldown;
    /// <summary>
    /// 동료 그룹
    /// </summary>
    public int CompanionGroupIndex;
    /// <summary>
    /// 속도
    /// </summary>
    public int Speed;
    public int Power;
    public int Health;
    /// <summary>
    /// 방어력
    /// </summary>
    public int Defense;
    public int Range;
    public int Stamina;
    public int Armor;
    public int Attack;
    /// <summary>
    /// 민첩
    /// </summary>
    public int Agility;
    public int Luck;
    public int Evasion;
    public int Weight;
    public int Size;
    public int CritChance;
    public int Bonus;
    public int SecondaryBonus;
    public int Spawn;
    public int ListLength;
    public int Sequence;
    public List<int> Codes;
    public int Order;
    public int Version;
    public int Tier;


    public CompanionData2()
    {
    }

    /// <summary>
    /// Each alias reads the field named on its right, for example Grade returns Target and Class
    /// returns Cost, so a change to the field shows through the alias.
    /// </summary>
    public int Index => Id;
    public ItemRarity Grade => Target;
    public CompanionClass Class => Cost;
    public CompanionClass ClassType => Cost;
    public List<int> SkillIds => Codes;
    public List<int> skillIdList => Codes;
    public List<int> SkillIndexes => Codes;
    public int EquipStepIndex => SecondaryBonus;
    public int soundSetId => Spawn;
    public int CompanionStarRank => Rank;

    public void OnEvent(TableReader.IRecordReader aInfo)
    {
        // New lists are created on every call, so filling the same object again replaces the old
        // entries instead of appending to them.
        Tags = new List<string>();
        Codes = new List<int>();

        string tmp = string.Empty;
        int code = 0;
        // c is the column cursor and each Get advances it by one, so inserting or removing a read
        // shifts every later column.
        int c = 0;
        aInfo.Get(c++, out Id);                             //인덱스
        aInfo.Get(c++, out Label);
        aInfo.Get(c++, out Category);
        aInfo.Get(c++, out Rank);
        aInfo.Get(c++, out tmp);
        // Boolean.Parse accepts only true or false text, ignoring case and surrounding white
        // space, and throws FormatException for anything else.
        IsEnabled = Boolean.Parse(tmp);
        aInfo.Get(c++, out tmp);
        Group = UiHelper.ParseEnumOrDefault<NoticeCategory>(tmp);
        aInfo.Get(c++, out tmp);
        Target = UiHelper.ParseEnumOrDefault<ItemRarity>(tmp);
        aInfo.Get(c++, out tmp);
        Element = UiHelper.ParseEnumOrDefault<ElementType>(tmp);
        aInfo.Get(c++, out tmp);
        Rarity = UiHelper.ParseEnumOrDefault<SkillCategory>(tmp);
        aInfo.Get(c++, out tmp);
        Cost = UiHelper.ParseEnumOrDefault<CompanionClass>(tmp);
        aInfo.Get(c++, out Thumbnail);      //썸네일
        aInfo.Get(c++, out Icon);
        aInfo.Get(c++, out Description);
        aInfo.Get(c++, out ExtraCount);
        // Always reads columns 14 to 16 but keeps only the first ExtraCount of them. With
        // ExtraCount 2, Tags holds columns 14 and 15 and column 16 is skipped. A count of 0 or
        // less keeps none, and a count above 3 keeps all three.
        for (int i = 0; i < 3; i++)
        {
            aInfo.Get(c++, out tmp);
            if (i < ExtraCount)
            {
                Tags.Add(tmp);
            }
        }
        aInfo.Get(c++, out Title);
        aInfo.Get(c++, out Subtitle);
        aInfo.Get(c++, out Note);
        aInfo.Get(c++, out Level);
        aInfo.Get(c++, out Cooldown);
        // Column 22, the value FindByCompanionGroup in CompanionTable matches against.
        aInfo.Get(c++, out CompanionGroupIndex);      //동료 그룹
        aInfo.Get(c++, out Speed);                               //Speed
        aInfo.Get(c++, out Power);
        aInfo.Get(c++, out Health);
        aInfo.Get(c++, out Defense);                              //방어력
        aInfo.Get(c++, out Range);
        aInfo.Get(c++, out Stamina);
        aInfo.Get(c++, out Armor);
        aInfo.Get(c++, out Attack);
        aInfo.Get(c++, out Agility);                              //민첩
        aInfo.Get(c++, out Luck);
        aInfo.Get(c++, out Evasion);
        aInfo.Get(c++, out Weight);
        aInfo.Get(c++, out Size);
        aInfo.Get(c++, out CritChance);
        aInfo.Get(c++, out Bonus);
        aInfo.Get(c++, out SecondaryBonus);
        aInfo.Get(c++, out Spawn);
        aInfo.Get(c++, out ListLength);
        aInfo.Get(c++, out Sequence);
        // Uses the same pattern over columns 42 to 47: with ListLength 4, Codes gets columns 42 to
        // 45 and columns 46 and 47 are skipped.
        for (int i = 0; i < 6; i++)
        {
            aInfo.Get(c++, out code);
            if (i < ListLength)
            {
                Codes.Add(code);
            }
        }
        aInfo.Get(c++, out Order);
        aInfo.Get(c++, out Version);
        // Tier is column 50, the last of the 51 columns read.
        aInfo.Get(c++, out Tier);
    }
}
