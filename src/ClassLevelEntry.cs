/// <summary>
/// A per-level stat row for an item rarity: combat stats, a level range, an equip step and a rarity
/// number.
/// </summary>
public class ClassLevelEntry
{
    public int index;
    public ItemRarity Template;
    /// <summary>
    /// Grade is a read-only alias of Template.
    /// </summary>
    public ItemRarity Grade => Template;
    public int level;
    public int BaseStat;
    public int Bonus;
    public int Attack;
    public int Defense;
    public int Speed;
    public int Luck;
    public int Critical;
    public int Evasion;
    public int Range;
    public int MinLevel;
    public int MaxLevel;
    public int equipStep;
    public int Rarity;
}
