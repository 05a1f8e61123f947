using UnityEngine;

public class CompanionInfo2
{
    public int index;
    public int group;
    public NoticeCategory category;
    public ItemRarity rarity;
    public ElementType element;
    public SkillCategory skillCategory;
    public CompanionClass companionClass;
    /// <summary>
    /// Shares a type with rarity; nothing here keeps rarity at or below maxRarity.
    /// </summary>
    public ItemRarity maxRarity;
    public int level;
    public int exp;
    public int awakenLevel;
}
