/*
 * Plain record of one companion: index, group, category, rarity, element, skill category, class,
 * level, experience and awaken level. Many alias properties expose those same fields under other
 * names.
 */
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
    public ItemRarity maxRarity;
    public int level;
    public int exp;
    public int awakenLevel;
    /// <summary>
    /// These read-write aliases change the stored field, so setting speed changes awakenLevel and
    /// setting baseGrade changes maxRarity.
    /// </summary>
    public ItemRarity grade { get => rarity; set => rarity = value; }
    public ItemRarity baseGrade { get => maxRarity; set => maxRarity = value; }
    public SkillCategory role { get => skillCategory; set => skillCategory = value; }
    public int speed { get => awakenLevel; set => awakenLevel = value; }
    /// <summary>
    /// The read-only aliases from here on return existing fields; for example, companionID returns
    /// rarity rather than index, and EvolutionId returns element.
    /// </summary>
    public ItemRarity Grade => rarity;
    public ItemRarity evolutionStage => rarity;
    public ItemRarity gradeTable => rarity;
    public ItemRarity levelUpGroup => rarity;
    public ItemRarity levelUpType => rarity;
    public ItemRarity companionID => rarity;
    public ItemRarity originGrade => maxRarity;
    public int Level => level;
    public int nowLevel => level;
    public int step => level;
    public ElementType Element => element;
    public ElementType EvolutionId => element;
    public ElementType evolutionGroup => element;
    public CompanionClass ClassType => companionClass;
    public CompanionClass classType => companionClass;
    public CompanionClass companionClassType => companionClass;
    public int Speed => awakenLevel;
}
