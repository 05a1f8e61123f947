/*
 * Maps each GameTextKey to a text-row slot read from the GameData text records, then turns keys
 * into display strings through that map. RebuildIndex must run before any lookup: the map starts
 * empty, and a lookup on a missing key returns an empty string instead of failing. Both GetText
 * overloads end in the same enum lookup, because the string overload first parses the name into a
 * GameTextKey. The map is the only state the class holds, and it is rebuilt all at once rather
 * than updated entry by entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class DAPUITextManager_Old : PELRINEX.Libs.PELRINEXMonoSingleton<DAPUITextManager_Old>
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so Grade_Normal is 0, Grade_Rare
    /// is 1 and so on. Adding a member anywhere but the end shifts the number of every member after
    /// it. Keys are looked up by enum value, so a member with no matching text record simply
    /// resolves to an empty string.
    /// </summary>
    public enum GameTextKey
    {
        Grade_Normal,
        Grade_Rare,
        Grade_Magic,
        Grade_Hero,
        Grade_Legend,
        Element_Fire,
        Element_Water,
        Element_Wood,
        Element_Light,
        Element_Dark,
        Stat_MaxHP,
        Stat_Atk,
        Stat_Critical,
        Stat_CriticalDamage,
        Stat_Defence,
        Stat_DamageReduce,
        Stat_Infect,
        Stat_Resist,
        ModeStory,
        ModeElement,
        ModeAncientGod,
        ModeChallenge,
        ModeArena,
        /// <summary>
        /// Each numbered step is its own member, and nothing here converts a step number into a
        /// key. So a story step past 50, or a sub-story step past 100, has no key to look up.
        /// </summary>
        ModeStory_StepType_1,
        ModeStory_StepType_2,
        ModeStory_StepType_3,
        ModeStory_StepType_4,
        ModeStory_StepType_5,
        ModeStory_StepType_6,
        ModeStory_StepType_7,
        ModeStory_StepType_8,
        ModeStory_StepType_9,
        ModeStory_StepType_10,
        ModeStory_StepType_11,
        ModeStory_StepType_12,
        ModeStory_StepType_13,
        ModeStory_StepType_14,
        ModeStory_StepType_15,
        ModeStory_StepType_16,
        ModeStory_StepType_17,
        ModeStory_StepType_18,
        ModeStory_StepType_19,
        ModeStory_StepType_20,
        ModeStory_StepType_21,
        ModeStory_StepType_22,
        ModeStory_StepType_23,
        ModeStory_StepType_24,
        ModeStory_StepType_25,
        ModeStory_StepType_26,
        ModeStory_StepType_27,
        ModeStory_StepType_28,
        ModeStory_StepType_29,
        ModeStory_StepType_30,
        ModeStory_StepType_31,
        ModeStory_StepType_32,
        ModeStory_StepType_33,
        ModeStory_StepType_34,
        ModeStory_StepType_35,
        ModeStory_StepType_36,
        ModeStory_StepType_37,
        ModeStory_StepType_38,
        ModeStory_StepType_39,
        ModeStory_StepType_40,
        ModeStory_StepType_41,
        ModeStory_StepType_42,
        ModeStory_StepType_43,
        ModeStory_StepType_44,
        ModeStory_StepType_45,
        ModeStory_StepType_46,
        ModeStory_StepType_47,
        ModeStory_StepType_48,
        ModeStory_StepType_49,
        ModeStory_StepType_50,
        ModeSubStory_StepType_1,
        ModeSubStory_StepType_2,
        ModeSubStory_StepType_3,
        ModeSubStory_StepType_4,
        ModeSubStory_StepType_5,
        ModeSubStory_StepType_6,
        ModeSubStory_StepType_7,
        ModeSubStory_StepType_8,
        ModeSubStory_StepType_9,
        ModeSubStory_StepType_10,
        ModeSubStory_StepType_11,
        ModeSubStory_StepType_12,
        ModeSubStory_StepType_13,
        ModeSubStory_StepType_14,
        ModeSubStory_StepType_15,
        ModeSubStory_StepType_16,
        ModeSubStory_StepType_17,
        ModeSubStory_StepType_18,
        ModeSubStory_StepType_19,
        ModeSubStory_StepType_20,
        ModeSubStory_StepType_21,
        ModeSubStory_StepType_22,
        ModeSubStory_StepType_23,
        ModeSubStory_StepType_24,
        ModeSubStory_StepType_25,
        ModeSubStory_StepType_26,
        ModeSubStory_StepType_27,
        ModeSubStory_StepType_28,
        ModeSubStory_StepType_29,
        ModeSubStory_StepType_30,
        ModeSubStory_StepType_31,
        ModeSubStory_StepType_32,
        ModeSubStory_StepType_33,
        ModeSubStory_StepType_34,
        ModeSubStory_StepType_35,
        ModeSubStory_StepType_36,
        ModeSubStory_StepType_37,
        ModeSubStory_StepType_38,
        ModeSubStory_StepType_39,
        ModeSubStory_StepType_40,
        ModeSubStory_StepType_41,
        ModeSubStory_StepType_42,
        ModeSubStory_StepType_43,
        ModeSubStory_StepType_44,
        ModeSubStory_StepType_45,
        ModeSubStory_StepType_46,
        ModeSubStory_StepType_47,
        ModeSubStory_StepType_48,
        ModeSubStory_StepType_49,
        ModeSubStory_StepType_50,
        ModeSubStory_StepType_51,
        ModeSubStory_StepType_52,
        ModeSubStory_StepType_53,
        ModeSubStory_StepType_54,
        ModeSubStory_StepType_55,
        ModeSubStory_StepType_56,
        ModeSubStory_StepType_57,
        ModeSubStory_StepType_58,
        ModeSubStory_StepType_59,
        ModeSubStory_StepType_60,
        ModeSubStory_StepType_61,
        ModeSubStory_StepType_62,
        ModeSubStory_StepType_63,
        ModeSubStory_StepType_64,
        ModeSubStory_StepType_65,
        ModeSubStory_StepType_66,
        ModeSubStory_StepType_67,
        ModeSubStory_StepType_68,
        ModeSubStory_StepType_69,
        ModeSubStory_StepType_70,
        ModeSubStory_StepType_71,
        ModeSubStory_StepType_72,
        ModeSubStory_StepType_73,
        ModeSubStory_StepType_74,
        ModeSubStory_StepType_75,
        ModeSubStory_StepType_76,
        ModeSubStory_StepType_77,
        ModeSubStory_StepType_78,
        ModeSubStory_StepType_79,
        ModeSubStory_StepType_80,
        ModeSubStory_StepType_81,
        ModeSubStory_StepType_82,
        ModeSubStory_StepType_83,
        ModeSubStory_StepType_84,
        ModeSubStory_StepType_85,
        ModeSubStory_StepType_86,
        ModeSubStory_StepType_87,
        ModeSubStory_StepType_88,
        ModeSubStory_StepType_89,
        ModeSubStory_StepType_90,
        ModeSubStory_StepType_91,
        ModeSubStory_StepType_92,
        ModeSubStory_StepType_93,
        ModeSubStory_StepType_94,
        ModeSubStory_StepType_95,
        ModeSubStory_StepType_96,
        ModeSubStory_StepType_97,
        ModeSubStory_StepType_98,
        ModeSubStory_StepType_99,
        ModeSubStory_StepType_100,
        ModeElement_StepType_1,
        ModeElement_StepType_2,
        ModeElement_StepType_3,
        ModeElement_StepType_4,
        ModeElement_StepType_5,
        ModeAncientGod_StepType_1,
        ModeAncientGod_StepType_2,
        ModeAncientGod_StepType_3,
        ModeAncientGod_StepType_4,
        ModeAncientGod_StepType_5,
        ModeChallenge_StepType_1,
        ModeChallenge_StepType_2,
        ModeChallenge_StepType_3,
        ModeChallenge_StepType_4,
        ModeChallenge_StepType_5,
        ModeArena_StepType_1,
        ModeArena_StepType_2,
        ModeArena_StepType_3,
        ModeArena_StepType_4,
        ModeArena_StepType_5,
        ModeArena_StepType_6,
        ModeArena_StepType_7,
        ModeArena_StepType_8,
        ModeArena_StepType_9,
        ModeArena_StepType_10,
        ModeElement_Difficulty_1,
        ModeElement_Difficulty_2,
        ModeElement_Difficulty_3,
        ModeAncientGod_Difficulty_1,
        ModeAncientGod_Difficulty_2,
        ModeAncientGod_Difficulty_3,
        LanguageType_KOR,
        LanguageType_ENG,
        Judge_Normal,
        Judge_Critical,
        Judge_Defence,
        Judge_Resist,
        Judge_Infect,
        Judge_Absorb,
        Judge_Invincible,
        Judge_IgnoreAllDamage,
        Judge_IgnoreNotCriticalDamage,
        Judge_Immune_Spell,
        Judge_Immune_Buff,
        Judge_Immune_Debuff,
        Judge_Immune_Neutral,
        Judge_CantHeal,
        Judge_Invalidity,
        Judge_Silence,
        Role_Buff,
        Role_Control,
        Role_Damage,
        Role_Debuff,
        Role_Dispel,
        Role_Fabrication,
        Role_Heal,
        Role_Protect,
        SkillType_NormalSkill,
        SkillType_UltimateSkill,
        SkillType_AwakenQuestSkill,
        SkillType_AwakenPassiveSkill,
        Class_Assassin,
        Class_Devil,
        Class_Berserker,
        Class_Knight,
        Class_Fairy,
        Class_Sorcerer,
        Class_Housekeeper,
        Class_Mystic,
        Class_Witch,
        Class_Priests,
        Class_Wizard,
        Class_SpiritualBeast,
        Class_Prophet,
        Class_Nobility,
        Class_Guardian,
        Class_Wise,
        Class_Musician,
        Class_Warlock,
        Class_Pythoness,
        Class_Soldier,
        Class_Epicure,
        Class_Mercenary,
        Class_Gambler,
        Menu_Lobby,
        Menu_Companion,
        Menu_Town,
        Menu_Battle,
        Menu_Collection,
        Menu_Shop
    }

    /// <summary>
    /// Holds key-to-slot pairs and is filled only by RebuildIndex. The stored int is the row id
    /// later passed to GetRow, not the text itself, so after a data reload the map must be rebuilt
    /// to match the new rows.
    /// </summary>
    private Dictionary<GameTextKey, int> m_textIndex = new Dictionary<GameTextKey, int>();

    /// <summary>
    /// Walks every record returned by GetAll and records, for each one, which key it serves
    /// (Target) and which row holds its text (Slot).
    /// </summary>
    public void RebuildIndex()
    {
        // Clearing first drops keys whose records no longer exist, and keeps Add below from
        // colliding with entries left over from a previous build.
        m_textIndex.Clear();

        foreach (KeyValuePair<int, TextRecord> item in Singleton<GameData>.Instance.GetAll())
        {
            TextRecord sD = item.Value;

            // Dictionary.Add throws ArgumentException when the key is already present. For
            // example, if two records both have Stat_Atk as their Target, the second one throws,
            // the loop stops, and the map keeps only the entries added before it.
            m_textIndex.Add(sD.Target, sD.Slot);
        }

    }

    /// <summary>
    /// Resolves in two steps: key to slot through the map, then slot to record through GetRow. For
    /// example, if the map holds Stat_Atk mapped to 42, the text of row 42 is returned. A key
    /// missing from the map and a null row both lead to string.Empty, so callers cannot tell
    /// missing text from empty text.
    /// </summary>
    public string GetText(GameTextKey key)
    {
        // Checking first avoids the KeyNotFoundException the indexer would throw for a key with no
        // record.
        if (true == m_textIndex.ContainsKey(key))
        {
            int stringIDX = m_textIndex[key];

            TextRecord value = Singleton<GameData>.Instance.GetRow(stringIDX);
            // A null row falls through to the same empty-string return as a missing key.
            if (null != value)
            {
                return value.Value;
            }
        }


        // Both miss paths end here, so a miss never throws and never returns null from this method
        // itself.
        return string.Empty;
    }

    /// <summary>
    /// Parses the name with UiHelper.ParseEnumOrDefault and hands the result to the enum overload,
    /// so the string path shares the same index and the same miss behaviour.
    /// </summary>
    public string GetText(string keyName)
    {
        return GetText(UiHelper.ParseEnumOrDefault<GameTextKey>(keyName));
    }

}
