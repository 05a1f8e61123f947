/*
 * Serializable set of a skill's settings: type, trigger event and condition, targeting,
 * probability, cost, cooldown, AI priority, activation counts, repeat count with per-repeat frame
 * intervals, effects, upgrade and enchant steps, and fire-effect frames with shot progress data.
 * Every list starts empty rather than null.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkillSeedData
{
    public SkillFilter skillType;
    public BattleEventType skillActiveSystemEventType;
    public TriggerCondition skillActiveOptionEventType;
    public SkillTargetFilter skillActiveOptionVariableType;
    public TargetSelector skillActiveOptionSeachTarget;
    public int skillActiveOptionNumVal;
    public int skillActiveProb;
    public int skillCost;
    public int skillCoolDownTurn;
    public int skillAIBasePriority;
    public int skillEffCurActiveCount;
    public int skillEffMaxActiveCount;

    public int skillRepeatCount;
    public List<int> SkillRepeatActionIntervalFrameList = new List<int>();

    public List<EffectData> effectDataList = new List<EffectData>();

    public int upgradeStep;
    public int enchantStep;
    public int fireFxTargetEffNum;
    public List<int> fireFxStartFrameList = new List<int>();

    public List<ProgressData> effShotDataList = new List<ProgressData>();
}
