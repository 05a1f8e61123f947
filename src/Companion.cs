/*
 * Models one companion, built either from a static table row or from a saved JSON record, and
 * bundles static helpers that derive stats, grade progression, display text and asset paths from
 * the companion tables. Both constructors call Initialize first and fill Info. They then compute
 * Stats through CalculateStat, which reads Info.index and Info.level, so those two fields must be
 * set before any stat line runs. The JSON path also applies skill upgrade steps, equipment step
 * bonuses scaled by companion columns, equipped runes, and the rune groups those runes complete.
 * GetTotalStat recomputes totals on demand as base plus equipment plus rune values, and unhandled
 * enum values are reported to ErrorProcessManager and answered with a fallback value.
 */
using System;
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 동료 클래스.
/// </summary>
public class Companion
{
    /// <summary>
    /// Identity and progression fields: table index, current and base grade, element, class, role,
    /// speed, level, exp and group. Initialize replaces it with a new instance, so hold no
    /// reference to the old object across a reset or CopyFrom.
    /// </summary>
    public CompanionInfo2 Info;

    /// <summary>
    /// Base stats calculated once during construction from the table and the level at that moment.
    /// GetTotalStat does not read these fields and recomputes from Info instead, so changing
    /// Info.level later leaves these values stale until they are reassigned.
    /// </summary>
    public CompanionStatData Stats;

    /// <summary>
    /// Holds the equipment step index, the step, and the six bonus stats derived in the JSON
    /// constructor. The bonus stats keep their CompanionEquipment defaults whenever equipStep is 0
    /// or the table constructor is used.
    /// </summary>
    public CompanionEquipment Equipment;

    /// <summary>
    /// One entry per table skill index, kept in table order. The awaken passive upgrade slots in
    /// the JSON constructor pick entries by their position in this order.
    /// </summary>
    public List<UpgradeStateData> Skills   = new List<UpgradeStateData>();

    /// <summary>
    /// Runes read from the JSON record. GetRuneStat sums their table stats, and the JSON
    /// constructor counts them per group to fill CompletedGroups.
    /// </summary>
    public List<Rune> Runes       = new List<Rune>();

    /// <summary>
    /// Keys of rune groups whose equipped rune count reached the group's Weight. Each group appears
    /// at most once, because the keys come from a dictionary.
    /// </summary>
    public List<int> CompletedGroups    = new List<int>();

    /// <summary>
    /// Builds an unsaved companion straight from a table row: level 50, grade equal to base grade,
    /// exp left at its default, no equipment step and no runes.
    /// </summary>
    public Companion(CompanionData2 pPELRINEXCompanionData)
    {
        // Must run before the assignments below: it creates the Info, Stats and Equipment objects
        // they write into and empties the lists.
        Initialize();

        // Both grade and baseGrade start from the table Grade, and role takes the table Rarity
        // column.
        Info.index                            = pPELRINEXCompanionData.Index;
        Info.baseGrade                        = pPELRINEXCompanionData.Grade;
        Info.grade                            = pPELRINEXCompanionData.Grade;
        Info.element                          = pPELRINEXCompanionData.Element;
        Info.companionClass                   = pPELRINEXCompanionData.Class;
        Info.role                             = pPELRINEXCompanionData.Rarity;
        Info.speed                            = pPELRINEXCompanionData.Speed;
        // With the level fixed at 50, CalculateStat returns the full column value. For example, a
        // column of 100 gives floor(20 + 80 * 50 / 50) = 100.
        Info.level                            = 50;
        Info.group                            = pPELRINEXCompanionData.CompanionGroupIndex;

        // GetBaseStat reads Info.index and Info.level, so these lines must come after the Info
        // assignments above.
        Stats.maxHP                             = GetBaseStat(CharacterStat.MaxHP);
        // Current HP starts equal to maxHP.
        Stats.curHP                             = Stats.maxHP;
        Stats.atk                               = GetBaseStat(CharacterStat.Atk);
        Stats.critical                          = GetBaseStat(CharacterStat.Critical);
        Stats.criticalDamage                    = GetBaseStat(CharacterStat.CriticalDamage);
        Stats.defence                           = GetBaseStat(CharacterStat.Defence);
        Stats.damageReduce                      = GetBaseStat(CharacterStat.DamageReduce);
        Stats.resist                            = GetBaseStat(CharacterStat.Resist);
        Stats.infect                            = GetBaseStat(CharacterStat.Infect);

        SkillData skillData      = null;
        UpgradeStateData skill               = null;
        // Each skill index in the row becomes one UpgradeStateData. The entry is added to Skills
        // before its fields are set; this works because the list holds the same object reference.
        for (int i = 0; i < pPELRINEXCompanionData.SkillIndexes.Count; ++i)
        {
            skillData     = Singleton<SkillTable3>.Instance.Get(pPELRINEXCompanionData.SkillIndexes[i]);
            skill         = new UpgradeStateData();

            Skills.Add(skill);

            // Level receives the skill table's Index and Definition receives its SkillType. The
            // Find calls in the JSON constructor filter on Definition.
            skill.Level   = skillData.Index;
            skill.Definition = skillData.SkillType;
        }

        // Only the step index is copied here; equipStep and the equipment stats keep their
        // defaults.
        Equipment.equipIndex                = pPELRINEXCompanionData.EquipStepIndex;
    }

    /// <summary>
    /// Restores a saved companion from a JSON node read through the keys idx, grade, exp, level,
    /// skill, equipStep and runes. The fixed details come from the CompanionTable row for idx.
    /// </summary>
    public Companion(Json.JSONNode pJsonNode)
    {
        Initialize();

        Info.index = pJsonNode["idx"].AsInt;
        // The saved grade is read as an integer and cast to ItemRarity. baseGrade comes from the
        // table instead, so the two values can differ.
        Info.grade = (ItemRarity)pJsonNode["grade"].AsInt;
        Info.exp = pJsonNode["exp"].AsInt;
        // The level must be read before the stat lines below, because GetBaseStat depends on it.
        Info.level = pJsonNode["level"].AsInt;

        // Looks up the table row for the saved index. It supplies the fixed fields plus the skill
        // and equipment step indexes used below.
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(Info.index);
        Info.baseGrade = data.Grade;
        Info.element = data.Element;
        Info.companionClass = data.Class;
        Info.role = data.Rarity;
        Info.group = data.CompanionGroupIndex;
        Info.speed = data.Speed;

        // Uses the saved level. For example, a column of 100 at level 10 gives floor(20 + 80 * 10
        // / 50) = 36.
        Stats.maxHP = GetBaseStat(CharacterStat.MaxHP);
        Stats.curHP = Stats.maxHP;
        Stats.atk = GetBaseStat(CharacterStat.Atk);
        Stats.critical = GetBaseStat(CharacterStat.Critical);
        Stats.criticalDamage = GetBaseStat(CharacterStat.CriticalDamage);
        Stats.defence = GetBaseStat(CharacterStat.Defence);
        Stats.damageReduce = GetBaseStat(CharacterStat.DamageReduce);
        Stats.resist = GetBaseStat(CharacterStat.Resist);
        Stats.infect = GetBaseStat(CharacterStat.Infect);

        SkillData skillData = null;
        UpgradeStateData skill = null;
        // Same skill build as the table constructor. The upgrade pass below needs these entries to
        // exist before it can write steps into them.
        for (int i = 0; i < data.SkillIndexes.Count; ++i)
        {
            skillData = Singleton<SkillTable3>.Instance.Get(data.SkillIndexes[i]);
            skill = new UpgradeStateData();

            Skills.Add(skill);

            skill.Level = skillData.Index;
            skill.Definition = skillData.SkillType;
        }

        // The skill section is optional. When it is present, each upgrade entry carries a slot
        // type and an upgradeStep.
        Json.JSONNode skill_node = pJsonNode["skill"];
        if(skill_node != null)
        {
            Json.JSONNode skill_upgrade = skill_node["upgrade"].AsArray;

            for(int i = 0; i < skill_upgrade.Count; ++i)
            {
                // The slot type chooses the target skill. Normal and Ultimate take the first entry
                // with that SkillFilter. AwakenPassive1, 2 and 3 take the first, second and third
                // AwakenPassiveSkill entries in Skills order.
                switch((AwakenSkillSlot)skill_upgrade[i]["type"].AsInt)
                {
                    case AwakenSkillSlot.Normal: skill = Skills.Find(x => x.Definition == SkillFilter.NormalSkill); break;
                    case AwakenSkillSlot.Ultimate: skill = Skills.Find(x => x.Definition == SkillFilter.UltimateSkill); break;
                    case AwakenSkillSlot.AwakenPassive1:
                        skill = Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[0];
                        break;
                    case AwakenSkillSlot.AwakenPassive2:
                        skill = Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[1];
                        break;
                    case AwakenSkillSlot.AwakenPassive3:
                        skill = Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[2];
                        break;
                }

                // Find returns null when no skill has the requested filter, and in that case no
                // step is written.
                if(skill != null)
                    skill.upgradeStep = skill_upgrade[i]["upgradeStep"].AsInt;
            }
        }

        Equipment.equipIndex = data.EquipStepIndex;
        // equipStep comes from the record. Bonus stats are computed only for a positive step.
        Equipment.equipStep = pJsonNode["equipStep"].AsInt;
        if(Equipment.equipStep > 0)
        {
            // Looks up the row for this companion's step index at the saved step.
            CompanionStatRow stat_data = Singleton<EquipStepTable>.Instance.GetStep(data.EquipStepIndex, Equipment.equipStep);

            // Each bonus is floor(companion column * row value / 50). For example, Luck 10 with a
            // row Critical of 25 gives floor(10 * 0.5) = 5. The float rate_sum keeps the ratio
            // fractional until the floor.
            float rate_sum = 50.0f;
            int critical = UnityEngine.Mathf.FloorToInt(data.Luck * (stat_data.Critical / rate_sum));
            int critical_damage = UnityEngine.Mathf.FloorToInt(data.Evasion * (stat_data.CriticalDamage / rate_sum));
            int defence = UnityEngine.Mathf.FloorToInt(data.Weight * (stat_data.Defence / rate_sum));
            int damage_reduce = UnityEngine.Mathf.FloorToInt(data.Size * (stat_data.DamageReduce / rate_sum));
            int infect = UnityEngine.Mathf.FloorToInt(data.CritChance * (stat_data.Infect / rate_sum));
            int resist = UnityEngine.Mathf.FloorToInt(data.Bonus * (stat_data.Resist / rate_sum));

            Equipment.stats.critical = critical;
            Equipment.stats.criticalDamage = critical_damage;
            Equipment.stats.defence = defence;
            Equipment.stats.damageReduce = damage_reduce;
            Equipment.stats.infect = infect;
            Equipment.stats.resist = resist;
        }
        
        // Each element of the runes array becomes a Rune through AddRune, in array order. The null
        // check skips the loop when the array is absent.
        JsonArray runes = pJsonNode["runes"].AsArray;
        if((Json.JSONNode)runes != null)
        {
            for (int i = 0; i < runes.Count; ++i)
            {
                AddRune(runes[i]);
            }
        }
        
        // Counts equipped runes per Data.group. For example, three runes of group 4 give the entry
        // {4: 3}.
        Dictionary<int, int> rune_set_group = new Dictionary<int, int>();
        for(int i = 0; i < Runes.Count; ++i)
        {
            if(rune_set_group.ContainsKey(Runes[i].Data.group))
                rune_set_group[Runes[i].Data.group]++;
            else
                rune_set_group.Add(Runes[i].Data.group, 1);
        }

        RuneCategory group = null;
        // A group counts as complete when its rune count reaches the RuneGroupTable Weight. With a
        // count of 3 and a Weight of 2, group 4 is added once.
        foreach(var item in rune_set_group)
        {
            group = Singleton<RuneGroupTable>.Instance.Get(item.Key);
            if(item.Value >= group.Weight)
            {
                CompletedGroups.Add(item.Key);
            }
        }
    }

    /// <summary>
    /// Shared reset used by both constructors and by CopyFrom. It creates fresh Info, Stats and
    /// Equipment objects and empties the three lists in place, so the list instances stay the same
    /// and only their contents go.
    /// </summary>
    void Initialize()
    {
        Info = new CompanionInfo2();
        Stats = new CompanionStatData();
        Skills.Clear();

        Equipment = new CompanionEquipment();
        Runes.Clear();
        CompletedGroups.Clear();
    }

    /// <summary>
    /// Overwrites this companion with pSource's values, field by field, after a reset. Skills
    /// receives the same UpgradeStateData objects as the source, so changing a skill's upgradeStep
    /// on one companion also changes it on the other. CompletedGroups copies plain int values.
    /// </summary>
    public void CopyFrom(Companion pSource)
    {
        Initialize();

        Info.index                   = pSource.Info.index;
        Info.baseGrade               = pSource.Info.baseGrade;
        Info.grade                   = pSource.Info.grade;
        Info.element                 = pSource.Info.element;
        Info.companionClass          = pSource.Info.companionClass;
        Info.role                    = pSource.Info.role;
        Info.exp                     = pSource.Info.exp;
        Info.speed                   = pSource.Info.speed;
        Info.level                   = pSource.Info.level;
        Info.group                   = pSource.Info.group;

        Stats.maxHP              = pSource.Stats.maxHP;
        Stats.curHP              = pSource.Stats.curHP;
        Stats.atk                = pSource.Stats.atk;
        Stats.critical           = pSource.Stats.critical;
        Stats.criticalDamage     = pSource.Stats.criticalDamage;
        Stats.defence            = pSource.Stats.defence;
        Stats.damageReduce       = pSource.Stats.damageReduce;
        Stats.resist             = pSource.Stats.resist;
        Stats.infect             = pSource.Stats.infect;

        // Copies the element references from the source list; no new skill objects are created.
        Skills.AddRange(pSource.Skills);

        Equipment.equipIndex     = pSource.Equipment.equipIndex;
        Equipment.equipStep  = pSource.Equipment.equipStep;
        Equipment.stats.critical  = pSource.Equipment.stats.critical;
        Equipment.stats.criticalDamage  = pSource.Equipment.stats.criticalDamage;
        Equipment.stats.defence  = pSource.Equipment.stats.defence;
        Equipment.stats.damageReduce  = pSource.Equipment.stats.damageReduce;
        Equipment.stats.resist  = pSource.Equipment.stats.resist;
        Equipment.stats.infect  = pSource.Equipment.stats.infect;

        // Runes are copied with AddRange, in the source's order.
        Runes.AddRange(pSource.Runes);

        for(int i = 0; i < pSource.CompletedGroups.Count; i++)
            CompletedGroups.Add(pSource.CompletedGroups[i]);
    }

    void AddRune(Json.JSONNode pRuneNode)
    {
        // Wraps one JSON rune node in a Rune and appends it to Runes.
        Rune rune = new Rune(pRuneNode);
        Runes.Add(rune);
    }

    /// <summary>
    /// 각성 가능한 상태 여부
    /// </summary>
    public bool CanGradeUp()
    {
        // Requires the level to have reached the current grade's cap and a next grade to exist.
        // For example, Hero at level 40 passes (40 >= 40, and Legend follows), while Legend always
        // fails the next-grade check.
        return Info.level >= GetMaxLevel(Info.grade)
            && HasNextGrade(Info.grade);
    }

    /// <summary>
    /// 각성 가능한 레벨인지 여부
    /// </summary>
    public bool IsMaxLevel()
    {
        // Checks exact equality with the cap, unlike the >= in CanGradeUp, so a level above the
        // cap returns false here.
        return Info.level == GetMaxLevel(Info.grade);
    }

    /// <summary>
    /// 현재 레벨에서의 해당 능력치 기본 값
    /// </summary>
    public int GetBaseStat(CharacterStat pType)
    {
        // Recomputed from the table on every call using the current index and level, rather than
        // read from Stats.
        return CalculateStat(pType, Info.index, Info.level);
    }

    /// <summary>
    /// 해당 레벨의 1업당 상승치
    /// </summary>
    public int GetStatGainPerLevel(CharacterStat pType)
    {
        // Level 50 returns 0 without a table lookup. Otherwise the result is the floored stat at
        // level + 1 minus the stat at the current level. For a column of 100 at level 10, that is
        // floor(37.6) - 36 = 1.
        if(Info.level == 50)
            return 0;

        int pPrevStat = CalculateStat(pType, Info.index, Info.level);
        int pCurStat = CalculateStat(pType, Info.index, Info.level + 1);
        return pCurStat - pPrevStat;
    }

    /// <summary>
    /// 장비 단계에 의한 해당 능력치 값. 체력과 공격력은 0
    /// </summary>
    public int GetEquipmentStat(CharacterStat pType)
    {
        // MaxHP and Atk never get equipment bonuses. The other listed stats return the values
        // stored by the JSON constructor.
        switch(pType)
        {
            case CharacterStat.MaxHP:
            case CharacterStat.Atk:
                return 0;
            case CharacterStat.Critical:
                return Equipment.stats.critical;
            case CharacterStat.CriticalDamage:
                return Equipment.stats.criticalDamage;
            case CharacterStat.Defence:
                return Equipment.stats.defence;
            case CharacterStat.DamageReduce:
                return Equipment.stats.damageReduce;
            case CharacterStat.Infect:
                return Equipment.stats.infect;
            case CharacterStat.Resist:
                return Equipment.stats.resist;
            default:
                // The message names the enum type and value. ProcessError receives category
                // EnumSetting and level 1, and -1 tells the caller the stat was not handled.
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType(), pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return -1;
        }
    }

    /// <summary>
    /// 장착한 룬들의 해당 능력치 합. 룬을 장착하지 않았으면 0
    /// </summary>
    public int GetRuneStat(CharacterStat pType)
    {
        // Loops over every rune, and within each rune over its StatCount pairs, adding every
        // StatValues entry whose StatTypes entry matches. A rune that lists the same stat twice
        // adds both values, and no runes gives 0.
        int stat = 0;
        RuneData2 table_data = null;
        for(int i = 0; i < Runes.Count; ++i)
        {
            // Each rune's table row is looked up by its Data.index.
            table_data = Singleton<RuneTable>.Instance.Get(Runes[i].Data.index);
            for(int j = 0; j < table_data.StatCount; ++j)
            {
                if(table_data.StatTypes[j] == pType)
                    stat += table_data.StatValues[j];
            }
        }

        return stat;
    }

    /// <summary>
    /// 해당 타입에 대한 스탯 값(최종 값)
    /// </summary>
    public int GetTotalStat(CharacterStat pType)
    {
        switch(pType)
        {
            case CharacterStat.MaxHP:
            case CharacterStat.Atk:
            case CharacterStat.Critical:
            case CharacterStat.CriticalDamage:
            case CharacterStat.Defence:
            case CharacterStat.DamageReduce:
            case CharacterStat.Infect:
            case CharacterStat.Resist:
                // Total = table base at the current level + equipment bonus + rune sum. For
                // example, 36 + 5 + 4 = 45. This case list matches GetEquipmentStat, so that
                // method's -1 fallback is never added here.
                return GetBaseStat(pType) + GetEquipmentStat(pType) + GetRuneStat(pType);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType(), pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return -1;
        }
    }

    /// <summary>
    /// 해당 동료의 추가 장비 스탯
    /// </summary>
    public int GetEquipStepTotal()
    {
        // A step of 0 returns early, before any table lookup.
        if(Equipment.equipStep == 0)
            return 0;

        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(Info.index);
        CompanionStatRow stat_data = Singleton<EquipStepTable>.Instance.GetStep(data.EquipStepIndex, Equipment.equipStep);

        // Sums the raw row values for the six stats without the companion column scaling the JSON
        // constructor applies, so the result can differ from the sum of Equipment.stats.
        return (stat_data.Critical + stat_data.CriticalDamage + stat_data.Defence + 
            stat_data.DamageReduce + stat_data.Infect + stat_data.Resist);
    }

    /// <summary>
    /// 능력치 찾기. 해당 능력치의 레벨업 성장량을 고려하여 리턴
    /// </summary>
    public static int CalculateStat(CharacterStat pType, int pCompanionIndex, int pLevel)
    {
        // Static so it works from any companion index and level, without an instance.
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        float stat = 0;
        // Each stat reads the column listed in its case; for example, MaxHP reads Power and Atk
        // reads Health. Any edit must keep GetBaseStat, GetStatGainPerLevel and GetTotalStat using
        // the same mapping.
        switch(pType)
        {
            case CharacterStat.MaxHP: stat = data.Power; break;
            case CharacterStat.Atk: stat = data.Health; break;
            case CharacterStat.Critical: stat = data.Defense; break;
            case CharacterStat.CriticalDamage: stat = data.Range; break;
            case CharacterStat.Defence: stat = data.Stamina; break;
            case CharacterStat.DamageReduce: stat = data.Armor; break;
            case CharacterStat.Infect: stat = data.Attack; break;
            case CharacterStat.Resist: stat = data.Agility; break;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType(), pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return -1;
        }

        // 20% of the column is fixed and 80% scales linearly up to level 50. A column of 100 gives
        // 20 at level 0, 36 at level 10 and 100 at level 50, and levels above 50 give more than
        // the column value.
        return UnityEngine.Mathf.FloorToInt(stat * 0.2f + stat * 0.8f * ((float)pLevel / 50));
    }

    /// <summary>
    /// 단계에 비례한 능력치 값 찾기. 체력과 공격력은 0
    /// </summary>
    public static int CalculateScaledStat(CharacterStat pType, int pStep, int pCompanionIndex)
    {
        // A step of zero or less returns 0 before any lookup.
        if(pStep <= 0)
            return 0;

        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        // level_rate is the step divided by 50 in float arithmetic; for example, step 25 gives
        // 0.5.
        float rate = 0f, level_rate = (float)pStep / 50;
        switch(pType)
        {
            case CharacterStat.MaxHP:
            case CharacterStat.Atk: rate = 0f; break;
            case CharacterStat.Critical: rate = data.Luck; break;
            case CharacterStat.CriticalDamage: rate = data.Evasion; break;
            case CharacterStat.Defence: rate = data.Weight; break;
            case CharacterStat.DamageReduce: rate = data.Size; break;
            case CharacterStat.Infect: rate = data.CritChance; break;
            case CharacterStat.Resist: rate = data.Bonus; break;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType(), pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return -1;
        }

        // Returns the floored product. For example, Luck 20 at step 25 gives floor(20 * 0.5) = 10
        // for Critical, while MaxHP and Atk give 0.
        return UnityEngine.Mathf.FloorToInt(rate * level_rate);
    }

    /// <summary>
    /// 해당 레벨이 이 등급의 최대 레벨에 도달했는지 여부. 전설 등급은 항상 false
    /// </summary>
    public static bool IsGradeUnlocked(int pLevel, ItemRarity pGrade)
    {
        // Grades below Legend compare the level against GetMaxLevel. For example, Rare at level 20
        // returns true and at level 19 returns false.
        switch(pGrade)
        {
            case ItemRarity.Normal:
            case ItemRarity.Rare:
            case ItemRarity.Magic:
            case ItemRarity.Hero:
                return pLevel >= GetMaxLevel(pGrade);
            case ItemRarity.Legend:
                return false;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pGrade.GetType().Name, pGrade);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return false;
        }
    }

    /// <summary>
    /// 각성 가능한지 여부
    /// </summary>
    public static bool HasNextGrade(ItemRarity pGrade)
    {
        // Returns true for any grade whose GetNextGrade result is not None. A grade other than
        // None that GetNextGrade does not handle comes back unchanged, so it also reports true
        // after the error is logged.
        return !(GetNextGrade(pGrade) == ItemRarity.None);
    }

    /// <summary>
    /// 각성 가능한 다음 그레이드
    /// </summary>
    public static ItemRarity GetNextGrade(ItemRarity pGrade)
    {
        // Follows the fixed chain Normal → Rare → Magic → Hero → Legend, with Legend leading to
        // None.
        switch(pGrade)
        {
            case ItemRarity.Normal: return ItemRarity.Rare;
            case ItemRarity.Rare: return ItemRarity.Magic;
            case ItemRarity.Magic: return ItemRarity.Hero;
            case ItemRarity.Hero: return ItemRarity.Legend;
            case ItemRarity.Legend: return ItemRarity.None;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pGrade.GetType().Name, pGrade);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return pGrade;
        }
    }

    /// <summary>
    /// 해당 등급으로 각성을 하기위한 최대 레벨
    /// </summary>
    public static int GetMaxLevel(ItemRarity pGrade)
    {
        // Caps rise by 10 per grade, from 10 for Normal to 50 for Legend. An unhandled grade
        // returns int.MaxValue, so any level >= comparison against it is false for smaller levels.
        switch(pGrade)
        {
            case ItemRarity.Normal: return 10;
            case ItemRarity.Rare: return 20;
            case ItemRarity.Magic: return 30;
            case ItemRarity.Hero: return 40;
            case ItemRarity.Legend: return 50;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pGrade.GetType().Name, pGrade);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return int.MaxValue;
        }
    }

    /// <summary>
    /// 해당 속성의 아이콘 경로
    /// </summary>
    public static string GetElementIconPath(ElementType pElement)
    {
        // The result is the configured prefix from DlgScriptable followed by the enum value as
        // string.Format renders it. The other path getters below build their paths the same way,
        // each from its own prefix.
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.elementIconPath, pElement);
    }

    /// <summary>
    /// 해당 역할의 아이콘 경로
    /// </summary>
    public static string GetRoleIconPath(SkillCategory pRole)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.roleIconPath, pRole);
    }

    /// <summary>
    /// 해당 종족의 아이콘 경로
    /// </summary>
    public static string GetClassIconPath(CompanionClass pClass)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.classIconPath, pClass);
    }

    /// <summary>
    /// 해당 속성의 프레임 경로
    /// </summary>
    public static string GetElementFramePath(ElementType pElement)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.elementFramePath, pElement);
    }

    /// <summary>
    /// 해당 등급의 프레임 경로
    /// </summary>
    public static string GetGradeFramePath(ItemRarity pGrade)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.gradeFramePath, pGrade);
    }

    /// <summary>
    /// 해당 등급의 아이콘 경로
    /// </summary>
    public static string GetLevelGradeIconPath(ItemRarity pGrade) => GetGradeIconPath(pGrade);

    /// <summary>
    /// Returns the same result as GetGradeIconPath; both this method and GetLevelGradeIconPath
    /// forward to it.
    /// </summary>
    public static string GetLevelGradePath(ItemRarity pGrade) => GetGradeIconPath(pGrade);

    public static string GetGradeIconPath(ItemRarity pGrade)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.gradeIconPath, pGrade);
    }

    /// <summary>
    /// 해당 등급의 배경 경로
    /// </summary>
    public static string GetGradeBackgroundPath(ItemRarity pGrade)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.gradeBackgroundPath, pGrade);
    }

    /// <summary>
    /// 해당 속성의 배경 경로
    /// </summary>
    public static string GetElementBackgroundPath(ElementType pElement)
    {
        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        return string.Format("{0}{1}", dlgScriptable.elementBackgroundPath, pElement);
    }

    /// <summary>
    /// 속성 명을 텍스트 얻어옴
    /// </summary>
    public static string GetElementText(ElementType pElement)
    {
        // Returns the localized name through the text manager key for each element. Any other
        // value logs the error and returns an empty string.
        switch(pElement)
        {
            case ElementType.Fire: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Element_Fire);
            case ElementType.Water: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Element_Water);
            case ElementType.Wood: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Element_Wood);
            case ElementType.Light: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Element_Light);
            case ElementType.Dark: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Element_Dark);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pElement.GetType().Name, pElement);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 등급 명을 텍스트 얻어옴
    /// </summary>
    public static string GetGradeText(ItemRarity pGrade)
    {
        // The five grades map one-to-one to Grade_ text keys, matching the chain in GetNextGrade.
        switch(pGrade)
        {
            case ItemRarity.Normal: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Grade_Normal);
            case ItemRarity.Rare: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Grade_Rare);
            case ItemRarity.Magic: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Grade_Magic);
            case ItemRarity.Hero: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Grade_Hero);
            case ItemRarity.Legend: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Grade_Legend);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pGrade.GetType().Name, pGrade);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 역할명 텍스트 얻어옴
    /// </summary>
    public static string GetRoleText(SkillCategory pRole)
    {
        // The eight roles map one-to-one to Role_ text keys.
        switch(pRole)
        {
            case SkillCategory.Buff: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Buff);
            case SkillCategory.Control: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Control);
            case SkillCategory.Damage: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Damage);
            case SkillCategory.Debuff: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Debuff);
            case SkillCategory.Dispel: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Dispel);
            case SkillCategory.Fabrication: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Fabrication);
            case SkillCategory.Heal: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Heal);
            case SkillCategory.Protect: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Role_Protect);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pRole.GetType().Name, pRole);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 종족명을 텍스트 얻어옴
    /// </summary>
    public static string GetClassText(CompanionClass pClass)
    {
        // Each listed class maps to the Class_ key of the same name. Values outside this list fall
        // to the error branch and return an empty string.
        switch(pClass)
        {
            case CompanionClass.Assassin: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Assassin);
            case CompanionClass.Devil: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Devil);
            case CompanionClass.Berserker: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Berserker);
            case CompanionClass.Knight: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Knight);
            case CompanionClass.Fairy: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Fairy);
            case CompanionClass.Sorcerer: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Sorcerer);
            case CompanionClass.Housekeeper: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Housekeeper);
            case CompanionClass.Mystic: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Mystic);
            case CompanionClass.Witch: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Witch);
            case CompanionClass.Priests: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Priests);
            case CompanionClass.Wizard: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Wizard);
            case CompanionClass.SpiritualBeast: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_SpiritualBeast);
            case CompanionClass.Prophet: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Prophet);
            case CompanionClass.Nobility: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Nobility);
            case CompanionClass.Guardian: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Guardian);
            case CompanionClass.Wise: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Wise);
            case CompanionClass.Musician: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Musician);
            case CompanionClass.Warlock: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Warlock);
            case CompanionClass.Pythoness: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Pythoness);
            case CompanionClass.Soldier: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Soldier);
            case CompanionClass.Epicure: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Epicure);
            case CompanionClass.Mercenary: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Mercenary);
            case CompanionClass.Gambler: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Class_Gambler);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pClass.GetType().Name, pClass);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 능력치 명을 텍스트 얻어옴
    /// </summary>
    public static string GetStatText(CharacterStat pType)
    {
        // Covers the same eight stats as CalculateStat; any other stat returns an empty string.
        switch(pType)
        {
            case CharacterStat.MaxHP: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_MaxHP);
            case CharacterStat.Atk: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_Atk);
            case CharacterStat.Critical: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_Critical);
            case CharacterStat.CriticalDamage: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_CriticalDamage);
            case CharacterStat.Defence: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_Defence);
            case CharacterStat.DamageReduce: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_DamageReduce);
            case CharacterStat.Infect: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_Infect);
            case CharacterStat.Resist: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.Stat_Resist);
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType().Name, pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 해당 능력치의 아이콘 이름 어드레스 문자열을 리턴
    /// </summary>
    public static string GetStatIconName(CharacterStat pType)
    {
        // The icon name set is fetched before the switch, so the scriptable is read even for an
        // unhandled stat.
        DlgScriptable.CompanionStatIconNameData iconData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable().CompanionStatIconNames;
        switch(pType)
        {
            case CharacterStat.MaxHP: return iconData.maxHP;
            case CharacterStat.Atk: return iconData.atk;
            case CharacterStat.Critical: return iconData.critical;
            case CharacterStat.CriticalDamage: return iconData.criticalDamage;
            case CharacterStat.Defence: return iconData.defence;
            case CharacterStat.DamageReduce: return iconData.damageReduce;
            case CharacterStat.Infect: return iconData.infect;
            case CharacterStat.Resist: return iconData.resist;
            default:
                string msg = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pType.GetType().Name, pType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 스킬 종류 텍스트 얻기
    /// </summary>
    public static string GetSkillKindText(SkillFilter type)
    {
        // Covers the three SkillFilter values that the JSON constructor's slot matching uses.
        switch(type)
        {
            case SkillFilter.NormalSkill: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.SkillType_NormalSkill);
            case SkillFilter.UltimateSkill: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.SkillType_UltimateSkill);
            case SkillFilter.AwakenPassiveSkill: return PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText(DAPUITextManager_Old.GameTextKey.SkillType_AwakenPassiveSkill);
            default:
                string msg = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", type.GetType().Name, type);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
                return string.Empty;
        }
    }

    /// <summary>
    /// 해당 동료의 이름
    /// </summary>
    public static string GetCompanionName(int pCompanionIndex)
    {
        // Looks up by table index. The ById getters below use GetById instead, so index and id are
        // separate keys.
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        return data.Label;
    }

    /// <summary>
    /// 해당 동료의 칭호
    /// </summary>
    public static string GetCompanionTitle(int pCompanionIndex)
    {
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        return data.Title;
    }

    /// <summary>
    /// 해당 동료의 설명
    /// </summary>
    public static string GetCompanionDescription(int pCompanionIndex)
    {
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        return data.Description;
    }

    /// <summary>
    /// 해당 동료의 썸네일
    /// </summary>
    public static string GetCompanionThumbnail(int pCompanionIndex)
    {
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        return data.Thumbnail;
    }

    /// <summary>
    /// 해당 아이디 동료의 설명
    /// </summary>
    public static string GetCompanionDescriptionById(int pCompanionId)
    {
        // Keyed by id through GetById, unlike the index-based getters above.
        CompanionData2 data = Singleton<CompanionTable>.Instance.GetById(pCompanionId);
        return data.Description;
    }

    /// <summary>
    /// 해당 아이디 동료의 썸네일
    /// </summary>
    public static string GetCompanionThumbnailById(int pCompanionId)
    {
        CompanionData2 data = Singleton<CompanionTable>.Instance.GetById(pCompanionId);
        return data.Thumbnail;
    }

    /// <summary>
    /// 해당 동료가 속한 동료 그룹의 값
    /// </summary>
    public static int GetCompanionGroupValue(int pCompanionIndex)
    {
        // Performs two lookups: the companion row by index, then its CompanionGroupTable row.
        // Returns that group's Power.
        CompanionData2 data = Singleton<CompanionTable>.Instance.Get(pCompanionIndex);
        CompanionGroup group = Singleton<CompanionGroupTable>.Instance.Get(data.CompanionGroupIndex);
        return group.Power;
    }
}
