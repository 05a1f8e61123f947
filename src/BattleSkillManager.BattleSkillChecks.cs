/*
 * Resolves the per-target outcome of several battle skill effects: healing, awaken-experience
 * gain, moving spell durations between two actors, and percent-based resurrection. Most public
 * Check methods ask JudgeInfectResist for a judgement, copy it to the caller's ref shotJudge, and
 * stop with a recorded event on an immune or resist result; otherwise they apply the effect and
 * record the applied amount through AddResultBattleEventInfo. The judgement's ref percentage,
 * starting at 100, scales the heal amount and the spell counts. Spell transfers pick random
 * entries from one actor's spellDurationList, move them to the other actor and keep a list of
 * pending positions aligned as entries are removed.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// 무효, 적중 생명력 응답
    /// </summary>
    public bool CheckBattleHitSkill(ActorData attacker, ActorData defencer, EffectTiming buffSkill, EffectCatalog.EffType effType, SpellKind shotJudgeType, int useHp, SkillFilter skillType, ref CombatJudgement shotJudge)
    {
        // Filled by JudgeInfectResist with the effect behind an immunity; in this method it is
        // only passed on in the immune event below.
        ActiveEffect shotJudgeConditionEffectType = new ActiveEffect();

        // Percentage that the judgement may change through its ref parameter; 100 leaves the
        // amount unchanged.
        int shotJudgeConditionEffectValue = 100;
        CombatJudgement newShotJudge = JudgeInfectResist(attacker, defencer, skillType, shotJudgeType, ref shotJudgeConditionEffectValue, ref shotJudgeConditionEffectType);

        // Scales the heal by that percentage with integer division, which truncates: useHp 205 at
        // 50 becomes 102.
        useHp = useHp * shotJudgeConditionEffectValue / 100;

        // 타입을 수정한다.
        shotJudge = newShotJudge;

        // Any of the four immune results stops the heal; the event carries the defender's slot and
        // the effect that granted the immunity.
        if (newShotJudge == CombatJudgement.Immune_Spell || newShotJudge == CombatJudgement.Immune_Buff || newShotJudge == CombatJudgement.Immune_Debuff || newShotJudge == CombatJudgement.Immune_Neutral)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, newShotJudge, 0, 0, 0, 0, 0, null, -1, defencer.totalSlotIndex, shotJudgeConditionEffectType);
            return false;
        }
        else if (newShotJudge == CombatJudgement.Resist)
        {
            // A resist also stops the heal, but its event names no immunity slot or effect.
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, newShotJudge, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }
        else
        {
            // The event records the scaled amount, while the method's result is whatever
            // GainHpByHealth returns.
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, newShotJudge, 0, 0, 0, useHp, useHp, null, -1, -1, null);
            return defencer.GainHpByHealth(skillType, useHp);
        }
    }

    /// <summary>
    /// 경험치 최대값 체크
    /// </summary>
    /// <param name="attacker">스킬 시전자</param>
    /// <param name="defencer">스킬대상</param>
    /// <param name="buffSkill">버프스킬 정보</param>
    /// <param name="effType">효과 정보</param>
    public bool CheckBattleExpSkill(ActorData attacker, ActorData defencer, List<ActorData> actorDataInfos, EffectTiming buffSkill, EffectCatalog.EffType effType, SpellKind shotJudgeConditionEffType, int exp, SkillFilter skillType, ref CombatJudgement shotJudge)
    {
        ActiveEffect shotJudgeConditionEffectType = new ActiveEffect();

        int shotJudgeConditionEffectValue = 100;
        // Awaken-experience skills skip the resistance roll and always count as Normal, so the
        // immune and resist branches below apply only to other skill types.
        CombatJudgement battleShotJudge = (skillType == SkillFilter.AwakenExpSkill) ? CombatJudgement.Normal : JudgeInfectResist(attacker, defencer, skillType, shotJudgeConditionEffType, ref shotJudgeConditionEffectValue, ref shotJudgeConditionEffectType);

        // A defender already at the cap of 99 gains nothing from a non-negative amount; this
        // returns before shotJudge is written and before any event is recorded, while a negative
        // amount can still lower experience.
        if (defencer.experience == 99 && exp >= 0)
        {
            return false;
        }


        shotJudge = battleShotJudge;

        if (skillType != SkillFilter.AwakenExpSkill)
        {
            // 무효에 대해서 경험치 변경을 막는다.
            if (battleShotJudge == CombatJudgement.Immune_Spell || battleShotJudge == CombatJudgement.Immune_Buff || battleShotJudge == CombatJudgement.Immune_Debuff || battleShotJudge == CombatJudgement.Immune_Neutral)
            {
                AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, defencer.totalSlotIndex, shotJudgeConditionEffectType);
                return false;
            }
            else if (battleShotJudge == CombatJudgement.Resist)
            {
                AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, -1, null);
                return false;
            }
        }

        // The flag is set before the amount is computed, so it is true even when the clamping
        // below leaves experience unchanged.
        defencer.isAwakenExpAchieve = true;

        // The raw amount plus the condition bonus, which is read from the defender's battleInfo
        // flags and from target actors looked up by slot in actorDataInfos.
        int plusExpValue = exp + CalculatGetSkillGaugeValue_Battle(defencer, actorDataInfos);
        // Only the AwakenExp_Rnd_Up effect passes the sum through CalculateIntRatio; every other
        // effect type keeps it as is.
        plusExpValue = (effType == EffectCatalog.EffType.AwakenExp_Rnd_Up) ? CalculateIntRatio(plusExpValue, EightyPercent, ExtendedLimit) : plusExpValue;

        // Clamps experience to 0..99 and rewrites plusExpValue for the event. Below zero,
        // experience becomes 0 and the reported change is 0, not the amount actually lost: 5 with
        // -8 reports 0.
        if (defencer.experience + plusExpValue < 0)
        {
            plusExpValue = 0;
            defencer.experience = 0;
        }
        else
        {
            // Above the cap, the reported change is what actually fitted: 90 with +15 becomes 99
            // and reports 9.
            if (defencer.experience + plusExpValue > 99)
            {
                plusExpValue = 99 - defencer.experience;
                defencer.experience = 99;
            }
            else
            {
                defencer.experience += plusExpValue;
            }
        }

        // The applied change fills both value fields of the event, like the heal amount in
        // CheckBattleHitSkill.
        AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, plusExpValue, plusExpValue, null, -1, -1, null);
        return true;
    }

    /// <summary>
    /// Adds up a bonus from the flags the target collected in battleInfo. Most flags add a fixed
    /// value; each loop adds its value at most once, at the first listed target that qualifies, and
    /// every index in getExpSkillTargets or getExpSkillHealTargets must be valid in actorDataInfos.
    /// Example: only isAnyCondition and isBuffSkill set gives 3 + 2 = 5.
    /// </summary>
    int CalculatGetSkillGaugeValue_Battle(ActorData target, List<ActorData> actorDataInfos)
    {
        int conditionValue = 0;
        if (target.battleInfo.isAnyCondition == true)
        {
            conditionValue += 3;
        }

        if (target.battleInfo.isManyCondition == true)
        {
            conditionValue += 10;
        }

        if (target.battleInfo.isEnoughCondition == true)
        {
            conditionValue += 2;
        }

        // Any of these five flags enables a single +5 when CalculateElementDamageRate for the
        // target against at least one listed actor exceeds 100.
        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Damage || target.battleInfo.isUseHpSkill == true || target.battleInfo.isGetRecoveryHp == true || target.battleInfo.Is_Use_SeedSkill_Eff_All_Attacker_Attack_Rate_Up == true || target.battleInfo.isExpSkill == true)
        {
            for (int i = 0; i < target.battleInfo.getExpSkillTargets.Count; i++)
            {
                int slotIndex = target.battleInfo.getExpSkillTargets[i];
                if (CalculateElementDamageRate(target, actorDataInfos[slotIndex]) > 100)
                {
                    conditionValue += 5;
                    break;
                }
            }
        }

        if (target.battleInfo.isHealSkill == true)
        {
            // Adds the AwakenExpBonus member rather than a literal, so this step's size is set
            // there.
            conditionValue += AwakenExpBonus;
        }

        if (target.battleInfo.isDefenceDownSkill == true)
        {
            for (int i = 0; i < target.battleInfo.getExpSkillTargets.Count; i++)
            {
                int slotIndex = target.battleInfo.getExpSkillTargets[i];
                // Adds 5 once if any listed target carries any of the three defence-lowering
                // effects, counted over every duration kind.
                if (actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Defence_Rate_Down, EffectDurationKind.All) || actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Defence_Value_Down, EffectDurationKind.All) || actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Shot_Judge_Defence_Rate_Down, EffectDurationKind.All))
                {
                    conditionValue += 5;
                    break;
                }
            }
        }

        // isUseHpSkill counts three times in this method: in the element check above, here for a
        // resist-lowering effect on a target (+6), and as a flat +4 further down.
        if (target.battleInfo.isUseHpSkill == true)
        {
            for (int i = 0; i < target.battleInfo.getExpSkillTargets.Count; i++)
            {
                int slotIndex = target.battleInfo.getExpSkillTargets[i];
                if (actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Resist_Value_Down, EffectDurationKind.All) || actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down, EffectDurationKind.All))
                {
                    conditionValue += 6;
                    break;
                }
            }
        }

        // Uses the separate heal target list, adding 8 once if any of those actors has
        // Receive_Heal_Power_Up.
        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Heal)
        {
            for (int i = 0; i < target.battleInfo.getExpSkillHealTargets.Count; i++)
            {
                int slotIndex = target.battleInfo.getExpSkillHealTargets[i];
                if (actorDataInfos[slotIndex].HasEffect(EffectCatalog.EffType.Receive_Heal_Power_Up, EffectDurationKind.All))
                {
                    conditionValue += 8;
                    break;
                }
            }
        }

        if (target.battleInfo.isNormalSkill == true)
        {
            conditionValue += 7;
        }

        if (target.battleInfo.isUseHpSkill == true)
        {
            conditionValue += 4;
        }

        // The same flag is tested here and in the next block, so when it is set this pair adds 15.
        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Paralyze == true)
        {
            conditionValue += 7;
        }

        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Paralyze == true)
        {
            conditionValue += 8;
        }

        if (target.battleInfo.isBuffSkill == true)
        {
            conditionValue += 2;
        }

        if (target.battleInfo.isDebuffSkill == true)
        {
            conditionValue += 6;
        }

        if (target.battleInfo.isDamageSkill == true)
        {
            conditionValue += 3;
        }

        if (target.battleInfo.isAttackRateUpSkill == true)
        {
            conditionValue += 4;
        }
        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Critical == true)
        {
            conditionValue += 5;
        }

        if (target.battleInfo.Is_Use_SeedSkill_Eff_All_Defence_Rate_Down == true)
        {
            conditionValue += 4;
        }
        if (target.battleInfo.isControlSkill == true)
        {
            conditionValue += 3;
        }

        // Any positive changeAwakenSkillValue adds 5, regardless of its size.
        if (target.battleInfo.changeAwakenSkillValue > 0)
        {
            conditionValue += 5;
        }

        return conditionValue;
    }

    /// <summary>
    /// 버프체크
    /// </summary>
    public bool CheckBattleBuffSkill(ActorData attacker, ActorData defencer, SkillFilter skillType, EffectTiming buffSkill, EffectCatalog.EffType effType, SpellKind shotJudgeConditionEffType, int count, SpellKind buffType, ref CombatJudgement shotJudge)
    {
        ActiveEffect shotJudgeConditionEffectType = new ActiveEffect();

        int shotJudgeConditionEffectValue = 100;
        // Same judgement step as the other checks; the ref percentage scales the spell count
        // below.
        CombatJudgement battleShotJudge = JudgeInfectResist(attacker, defencer, skillType, shotJudgeConditionEffType, ref shotJudgeConditionEffectValue, ref shotJudgeConditionEffectType);
        bool isSuccess = false;

        // Scales the number of spells to move by the judgement percentage; a result of 0 is still
        // raised to 1 by the helper's clamp.
        count = count * shotJudgeConditionEffectValue / 100;

        shotJudge = battleShotJudge;

        // 무효, 회피에 대해서 디버프를 수정한다.
        if (battleShotJudge == CombatJudgement.Immune_Spell || battleShotJudge == CombatJudgement.Immune_Buff || battleShotJudge == CombatJudgement.Immune_Debuff || battleShotJudge == CombatJudgement.Immune_Neutral)
        {
            // Immune results record the defender's slot and the immunity effect, and no spell is
            // moved.
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, defencer.totalSlotIndex, shotJudgeConditionEffectType);
            return false;
        }
        else if (battleShotJudge == CombatJudgement.Resist)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        // Passes the attacker as owner, so spells matching buffType are taken from the attacker's
        // own list and handed to the defender.
        isSuccess = RandomDeleteSpellDurationCheck_Battle(attacker, defencer, buffType, count);

        if (isSuccess == true)
        {
            ActiveEffect etcInfo = new ActiveEffect() { spellType = buffType };

            // The event reports the scaled count, not the clamped number actually moved, with the
            // spell kind in etcInfo.
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, count, count, etcInfo, -1, -1, null);
        }
        else
        {
            // With no matching spell, the outcome is recorded as Invalidity instead of the
            // judgement, though shotJudge already holds the judgement.
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, CombatJudgement.Invalidity, 0, 0, 0, 0, 0, null, -1, -1, null);
        }
        return isSuccess;
    }

    /// <summary>
    /// Moves up to count spell durations, clamped to 1..10, from owner's spellDurationList to
    /// target, chosen at random among entries whose spellType matches, or among all entries for
    /// AllSpell. Returns true when at least one entry matched, even if fewer than count were moved.
    /// </summary>
    public bool RandomDeleteSpellDurationCheck_Battle(ActorData owner, ActorData target, SpellKind spellType, int count)
    {
        bool isSuccess = false;
        int applyCount = count;

        if (applyCount < 1)
        {
            applyCount = 1;
        }
        else if (applyCount > 10)
        {
            applyCount = 10;
        }

        List<int> indexs = new List<int>();
        for (int i = 0; i < owner.spellDurationList.Count; i++)
        {
            if (owner.spellDurationList[i].spellType == spellType || spellType == SpellKind.AllSpell)
            {
                indexs.Add(i);
            }
        }

        if (indexs.Count > 0)
        {
            isSuccess = true;
        }

        // Moves no more than the matching entries: count 5 with 2 matches moves 2.
        int roof = applyCount > indexs.Count ? indexs.Count : applyCount;
        for (int i = 0; i < roof; i++)
        {
            // Unity's integer Range excludes the upper bound, so this is always a valid position
            // in indexs.
            int randIndex = UnityEngine.Random.Range(0, indexs.Count);
            int spellIndex = indexs[randIndex];
            // Read before RemoveAt, while the entry is still at spellIndex.
            var param = owner.GetDuration(spellIndex, EffectDurationKind.Duration);
            target.AddExternalSpell(param, owner);
            owner.spellDurationList.RemoveAt(spellIndex);
            indexs.RemoveAt(randIndex);
            // Removing from the list shifts every later entry down by one, so the stored positions
            // after randIndex are decremented; indexs is ascending, so those are exactly the
            // entries past the removed one. Example: indexs [1, 3, 4] with spell 3 removed leaves
            // [1, 3], pointing at the old spells 1 and 4.
            for (int j = randIndex; j < indexs.Count; j++)
            {
                indexs[j]--;
            }
        }

        return isSuccess;
    }

    /// <summary>
    /// 상대의 주문을 빼앗는 스킬 체크
    /// </summary>
    public bool CheckBattleStealSpellSkill(ActorData attacker, ActorData defencer, SkillFilter skillType, EffectTiming buffSkill, EffectCatalog.EffType effType, SpellKind shotJudgeConditionEffType, int count, SpellKind spellType, ref CombatJudgement shotJudge)
    {
        ActiveEffect shotJudgeConditionEffectType = new ActiveEffect();

        int shotJudgeConditionEffectValue = 100;
        CombatJudgement battleShotJudge = JudgeInfectResist(attacker, defencer, skillType, shotJudgeConditionEffType, ref shotJudgeConditionEffectValue, ref shotJudgeConditionEffectType);
        bool isSuccess = false;

        // Scaled the same way as in the buff check; the success event below also reports this
        // scaled count.
        count = count * shotJudgeConditionEffectValue / 100;

        shotJudge = battleShotJudge;

        if (battleShotJudge == CombatJudgement.Immune_Spell || battleShotJudge == CombatJudgement.Immune_Buff || battleShotJudge == CombatJudgement.Immune_Debuff || battleShotJudge == CombatJudgement.Immune_Neutral)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, defencer.totalSlotIndex, shotJudgeConditionEffectType);
            return false;
        }
        else if (battleShotJudge == CombatJudgement.Resist)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        // Here the defender loses the spells matching spellType and the attacker gains them.
        isSuccess = RandomStealSpellDurationCheck_Battle(attacker, defencer, spellType, count);

        if (isSuccess == true)
        {
            ActiveEffect etcInfo = new ActiveEffect() { spellType = spellType };

            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, count, count, etcInfo, -1, -1, null);
        }
        else
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, CombatJudgement.Invalidity, 0, 0, 0, 0, 0, null, -1, -1, null);
        }
        return isSuccess;
    }

    /// <summary>
    /// Mirror of the delete helper with the roles swapped: entries come from target's list and go
    /// to owner, with owner also passed as the source to AddExternalSpell. The same 1..10 clamp,
    /// random pick, success rule and index shifting apply.
    /// </summary>
    public bool RandomStealSpellDurationCheck_Battle(ActorData owner, ActorData target, SpellKind spellType, int count)
    {
        bool isSuccess = false;
        int applyCount = count;

        if (applyCount < 1)
        {
            applyCount = 1;
        }
        else if (applyCount > 10)
        {
            applyCount = 10;
        }

        List<int> indexs = new List<int>();
        for (int i = 0; i < target.spellDurationList.Count; i++)
        {
            if (target.spellDurationList[i].spellType == spellType || spellType == SpellKind.AllSpell)
            {
                indexs.Add(i);
            }
        }

        if (indexs.Count > 0)
        {
            isSuccess = true;
        }

        int roof = applyCount > indexs.Count ? indexs.Count : applyCount;
        for (int i = 0; i < roof; i++)
        {
            int randIndex = UnityEngine.Random.Range(0, indexs.Count);
            int spellIndex = indexs[randIndex];
            var param = target.GetDuration(spellIndex, EffectDurationKind.Duration);
            owner.AddExternalSpell(param, owner);
            target.spellDurationList.RemoveAt(spellIndex);
            indexs.RemoveAt(randIndex);
            for (int j = randIndex; j < indexs.Count; j++)
            {
                indexs[j]--;
            }
        }

        return isSuccess;
    }

    public bool IsCheckBattleAwakenResurrectionSkill(ActorData attacker, ActorData defencer, SkillFilter skillType, EffectTiming buffSkill, EffectCatalog.EffType effType, SpellKind shotJudgeConditionEffType, int resurrectionValue, ref CombatJudgement shotJudge)
    {
        ActiveEffect shotJudgeConditionEffectType = new ActiveEffect();

        int shotJudgeConditionEffectValue = 100;
        // The judgement is computed before the guard below, so a negative value still calls
        // JudgeInfectResist but returns without setting shotJudge or recording an event.
        CombatJudgement battleShotJudge = JudgeInfectResist(attacker, defencer, skillType, shotJudgeConditionEffType, ref shotJudgeConditionEffectValue, ref shotJudgeConditionEffectType);

        if (resurrectionValue < 0)
        {
            return false;
        }

        shotJudge = battleShotJudge;

        if (battleShotJudge == CombatJudgement.Immune_Spell || battleShotJudge == CombatJudgement.Immune_Buff || battleShotJudge == CombatJudgement.Immune_Debuff || battleShotJudge == CombatJudgement.Immune_Neutral)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, defencer.totalSlotIndex, shotJudgeConditionEffectType);
            return false;
        }
        else if (battleShotJudge == CombatJudgement.Resist)
        {
            AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        // The value is a percentage of max HP that replaces current HP rather than adding to it.
        ChangeHpValueByPercent_Battle(defencer, resurrectionValue);

        // Unlike the other success events, this one also passes the immunity-effect object.
        AddResultBattleEventInfo(attacker.totalSlotIndex, defencer.totalSlotIndex, ActionType.Normal, -1, buffSkill, effType, battleShotJudge, 0, 0, 0, resurrectionValue, resurrectionValue, null, -1, -1, shotJudgeConditionEffectType);

        return true;
    }

    /// <summary>
    /// Sets current HP to changePercent of max HP, multiplying first so integer division keeps
    /// precision: max HP 1234 at 30 gives 37020 / 100 = 370. Negative percentages are ignored, and
    /// 0 sets HP to 0.
    /// </summary>
    public void ChangeHpValueByPercent_Battle(ActorData target, int changePercent)
    {
        if (changePercent < 0)
        {
            return;
        }

        target.statData.curHP = target.GetStatusValueByStatusType(StatType.MaxHp, EffectDurationKind.All, false, true) * changePercent / 100;
    }
}
