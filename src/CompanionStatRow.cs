/*
 * One row of companion stats read from fixed column positions. Ten int columns come first (Id
 * through Count). Then there are Count reward triples, each made of a kind string, an Id and a
 * SecondaryId. The properties after Rewards are aliases that return the same fields under other
 * names.
 */
using System.Collections.Generic;

public class CompanionStatRow : IBattleEventListener
{
    public int Id;
    public int Level;
    public int Cost;
    public int Power;
    public int MapTime;
    public int BossMapTime;
    public int MapHp;
    public int HeroAttack;
    public int HeroSkillEffect;
    public int Count;
    public List<ItemMatcher> Rewards;
    /// <summary>
    /// Consumes and materialCondition both return the same Rewards list, so a change through one is
    /// seen through all three.
    /// </summary>
    public List<ItemMatcher> Consumes => Rewards;
    public List<ItemMatcher> materialCondition => Rewards;
    public int Critical => Power;
    public int CriticalDamage => MapTime;
    public int Defence => BossMapTime;
    public int DamageReduce => MapHp;
    public int Infect => HeroAttack;
    public int Resist => HeroSkillEffect;

    public CompanionStatRow()
    {
    }

    /// <summary>
    /// Columns 0 to 9 hold the fixed ints, and rewards start at column 10. For example, Count 2
    /// reads columns 10 to 15, and the index ends at 16. A Count of 0 or less reads no reward
    /// columns and leaves Rewards empty.
    /// </summary>
    public void OnEvent(TableReader.IRecordReader reader)
    {
        Rewards = new List<ItemMatcher>();

        string text = string.Empty;
        int index = 0;

        reader.Read(index++, out Id);
        reader.Read(index++, out Level);
        reader.Read(index++, out Cost);
        reader.Read(index++, out Power);
        reader.Read(index++, out MapTime);
        reader.Read(index++, out BossMapTime);
        reader.Read(index++, out MapHp);
        reader.Read(index++, out HeroAttack);
        reader.Read(index++, out HeroSkillEffect);
        reader.Read(index++, out Count);

        for (int i = 0; i < Count; i++)
        {
            ItemMatcher reward = new ItemMatcher();
            reader.Read(index++, out text);
            // The kind column is text and is turned into RewardType by
            // UiHelper.ParseEnumOrDefault.
            reward.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out reward.Id);
            reader.Read(index++, out reward.SecondaryId);

            if (i < Count)
            {
                Rewards.Add(reward);
            }
        }
    }
}
