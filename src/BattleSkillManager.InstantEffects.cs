/*
 * Resolves instant skill effects on a target actor: damage, healing (in pendingTrigger), queued
 * skill calls, revival and generic spell effects. Each method first asks a judgement helper
 * whether the effect lands, and usually takes a percentage rate from it too. It writes one or more
 * log entries through AddBattleData, carrying either the blocking protection effect or the amount
 * applied. It returns false when the effect was stopped and true when it took effect. RunDamage
 * has the longest path: it scales the damage, then passes it through shield absorption, a
 * damage-threshold block and an HP-floor hold before it lowers HP. A lethal hit may set the shared
 * HasPendingTrigger, chainIds, activeSlotIndex and OffsetInfo fields.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// Returns true only when HP was actually lowered. Immunity, full shield absorption, the damage
    /// threshold and the HP floor each log their outcome and return false.
    /// </summary>
    public bool RunDamage(ActorData caster, ActorData target, int value, bool noCorrection,
        ref CombatJudgement hitType)
    {
        // Starts empty and may be filled by the immunity check; later a shield, threshold or hold
        // effect replaces it, so the log names the effect that stopped the hit.
        var protection = new ActiveEffect();
        var result = CheckSpellImmunity(target, ref protection);

        // Kept apart from hitType so that a partial shield absorb can turn it into Absorb, and the
        // final damage log then still carries Absorb.
        var hittype = result;
        hitType = hittype;
        // 无敌时的Shield保护、免疫时的Shield保护
        if (result == CombatJudgement.Immune_Spell || result == CombatJudgement.Immune_Debuff)
        {
            // A blocked hit is logged with zero amounts and the target's own slot as the protector
            // index.
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                EffectTiming.Instant, EffectCatalog.EffType.Damage, result, 0, 0, 0, 0,
                0, null, -1, target.totalSlotIndex, protection);
            return false;
        }


        // 伤害威力更正 伤害威力=(100+注入强 害威上升 -损坏的心 害威下降) 
        var attackCoefficient = Mathf.Min(
            Mathf.Max(100 + caster.SumBuffValue(EffectCatalog.EffType.Give_Damage_Power_Up) +
                      target.SumBuffValue(EffectCatalog.EffType.Receive_Damage_Power_Up) -
                      caster.SumBuffValue(EffectCatalog.EffType.Give_Damage_Power_Down) -
                      target.SumBuffValue(EffectCatalog.EffType.Receive_Damage_Power_Down),
                20), 500);

        //伤害直接数值 剧烈变动随机波动幅度 输出数值使用伤害数值判断
        long long_iDamage = value;

        // attackCoefficient is 100 plus the caster's give-up and the target's receive-up buffs,
        // minus both down buffs, clamped to 20..500; e.g. 100+30-50 = 80. With noCorrection both
        // scalings are skipped and value is used as raw damage. Otherwise value is a percent of
        // the target's combined max HP: value 10, max HP 5000, coefficient 80 gives 10*5000/100 =
        // 500, then 500*80/100 = 400.
        if (!noCorrection)
        {
            // Done in long so value times max HP can't overflow int before the division.
            long_iDamage = long_iDamage *
                target.GetCombinedStat(StatType.MaxHp, EffectDurationKind.All, false, true) / 100;
            long_iDamage = long_iDamage * attackCoefficient / 100;
        }

        // CalculateRatio adjusts the result before the 999999999 cap, so the cap bounds the final
        // number.
        long_iDamage = CalculateRatio(long_iDamage, EightyPercent, ExtendedLimit);

        // 造成伤害值判定
        if (long_iDamage > 999999999L) long_iDamage = 999999999L;
        // Safe narrowing only because of the cap just above.
        var damage = (int)long_iDamage;
        //护盾库伯勒睡眠   伤害计算
        if (target.isExistBuffOfType(EffectCatalog.EffType.Shield, EffectDurationKind.All))
        {
            // The buff value chooses the shield category; getMaxValueOf picks the instance within
            // it, and a negative index means no usable instance, which the check below rejects.
            var categoryTag = target.getBuffValue(EffectCatalog.EffType.Shield);
            var valueExistTag = target.getMaxValueOf(EffectCatalog.EffType.Shield, categoryTag);
            var effectInfo = target.GetEffectCategoryInfo(valueExistTag, categoryTag);
            var remainder = effectInfo.value;
            if (remainder > 0 && valueExistTag >= 0)
            {
                protection = effectInfo;
                // Shield larger than the hit: e.g. shield 300, damage 200 leaves a 100 shield,
                // adds 200 to absorbedDamage and leaves HP untouched.
                if (remainder > damage)
                {
                    //计算护盾剩余
                    var absHp = remainder - damage;
                    // Shrinks the existing shield in place rather than removing and re-adding it.
                    target.changeSpellEffectValue(valueExistTag, categoryTag, absHp);
                    hittype = CombatJudgement
                        .Absorb;
                    AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                        EffectTiming.Instant, EffectCatalog.EffType.Damage, hittype, 0,
                        0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
                    hitType = hittype;
                    target.battleInfo.absorbedDamage += damage;
                    return false;
                }
                else if (remainder == damage)
                {
                    // Exact match: the hit is logged as absorbed, then a RemoveSpell entry is
                    // logged with the caster's slot before the shield itself is removed.
                    hittype = CombatJudgement.Absorb;
                    AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                        EffectTiming.Instant, EffectCatalog.EffType.Damage, hittype, 0,
                        0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
                    AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.RemoveSpell,
                        valueExistTag, effectInfo.timing, effectInfo.effectType, CombatJudgement.None, 0,
                        0, 0, 0, 0, null, -1, caster.totalSlotIndex, protection);
                    target.RemoveSpell(effectInfo.durationKind, valueExistTag);
                    hitType = hittype;
                    target.battleInfo.absorbedDamage += damage;
                    return false;
                }
                else
                {
                    // Hit larger than the shield: e.g. shield 300, damage 500 removes the shield
                    // and lets 200 continue to the checks below. No early return here, so hittype
                    // stays Absorb in the final damage log.
                    hittype = CombatJudgement.Absorb;
                    AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.RemoveSpell,
                        valueExistTag, effectInfo.timing, effectInfo.effectType, CombatJudgement.None, 0,
                        0, 0, 0, 0, null, -1, caster.totalSlotIndex, protection);
                    damage -= remainder;
                    target.RemoveSpell(effectInfo.durationKind, valueExistTag);
                    hitType = hittype;
                    // The shield's whole remainder counts as absorbed; only the excess goes on to HP.
                    target.battleInfo.absorbedDamage += remainder;
                }
            }
        }

        // 无视特定伤害上限(骨王之盾累积伤害)
        if (target.isExistBuffOfType(EffectCatalog.EffType.Ignore_Specify_Over_Damage, EffectDurationKind.All))
        {
            // Checked on the damage left after any shield.
            var tag = target.getBuffValue(EffectCatalog.EffType.Ignore_Specify_Over_Damage);
            var valueExistTag = target.getMaxValueOf(EffectCatalog.EffType.Ignore_Specify_Over_Damage,
                tag);
            var effectInfo = target.GetEffectCategoryInfo(valueExistTag, tag);
            var remainder = effectInfo.value;
            if (remainder > 0 && valueExistTag >= 0)
            {
                protection = effectInfo;
                // Any hit at or above the effect's value is nullified entirely, while smaller hits
                // pass; with a value of 1000, a 1200 hit is blocked and a 900 hit goes through.
                if (damage >= effectInfo.value)
                {
                    hittype = CombatJudgement.Invalidity;
                    AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                        EffectTiming.Instant, EffectCatalog.EffType.Damage, hittype, 0,
                        0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
                    hitType = hittype;
                    return false;
                }
            }
        }

        // Ensures every hit that reaches HP removes at least 1, even when scaling rounded it down
        // to 0.
        damage = Mathf.Max(damage, 1);


        if (target.isExistBuffOfType(EffectCatalog.EffType.Hold_Specify_CurHp, EffectDurationKind.All))
        {
            protection = target.GetEffectCategoryInfo(EffectCatalog.EffType.Hold_Specify_CurHp);
            // The floor is a percent of statData.maxHP, not the combined max HP used when scaling:
            // maxHP 1000 with a 30% sum gives a floor of 300.
            var remainder = target.statData.maxHP *
                            target.SumBuffValue(EffectCatalog.EffType.Hold_Specify_CurHp) / 100;
            // A hit that would push HP below the floor is cancelled outright, not clamped; curHP
            // 500 and damage 250 leave 250 < 300, so the hit is blocked.
            if (remainder > target.statData.curHP - damage)
            {
                hittype = CombatJudgement.Invalidity;
                AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal,
                    -1, EffectTiming.Instant, EffectCatalog.EffType.Damage,
                    hittype, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
                hitType = hittype;
                return false;
            }
        }

        // 计算对目标的伤害
        if (target.statData.curHP > damage)
        {
            // Non-lethal hit: the logged amount is the full damage and there is no protection
            // entry.
            AddBattleData(caster.totalSlotIndex,
                target.totalSlotIndex,
                ActionType.Normal, -1,
                EffectTiming.Instant,
                EffectCatalog.EffType.Damage, hittype, 0, 0, 0, damage, damage, null, -1, -1, null);

            target.statData.curHP -= damage;
            hitType = hittype;
        }
        else
        {
            // The HP before death is kept because the lethal log records the HP actually lost next
            // to the incoming damage.
            var curHP = target.statData.curHP;
            target.statData.curHP = 0;

            // 死亡时判断是否发动类似复仇者，复制等技能
            if (!HasPendingTrigger)
            {
                chainIds.Clear();
                if (IsTriggerSatisfied(BattleLogType.DieEnemy))
                {
                    // The first slot that AddRandomTargets puts into chainIds becomes
                    // activeSlotIndex; if it adds none, no trigger is set.
                    BattleAIManager.AddRandomTargets(ref chainIds, enemyActors, false, -1, 1);
                    if (chainIds.Count > 0)
                    {
                        HasPendingTrigger = true;
                        activeSlotIndex = chainIds[0];
                        OffsetInfo = BattleLogType.DieEnemy;
                    }
                }
                else if (IsTriggerSatisfied(BattleLogType.DieAlly))
                {
                    BattleAIManager.AddRandomTargets(ref chainIds, allyActors, false, -1, 1);
                    if (chainIds.Count > 0)
                    {
                        HasPendingTrigger = true;
                        activeSlotIndex = chainIds[0];
                        OffsetInfo = BattleLogType.DieAlly;
                    }
                }
                else if (caster.casterGroup != target.casterGroup && IsTriggerSatisfied(BattleLogType.DeadlyAttack))
                {
                    // DeadlyAttack and DeadlyShot apply only across groups. DeadlyAttack records
                    // the caster's slot, DeadlyShot the target's.
                    HasPendingTrigger = true;
                    activeSlotIndex = caster.totalSlotIndex;
                    OffsetInfo = BattleLogType.DeadlyAttack;
                }
                else if (caster.casterGroup != target.casterGroup && IsTriggerSatisfied(BattleLogType.DeadlyShot))
                {
                    HasPendingTrigger = true;
                    activeSlotIndex = target.totalSlotIndex;
                    OffsetInfo = BattleLogType.DeadlyShot;
                }
            }

            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                EffectTiming.Instant, EffectCatalog.EffType.Damage, hittype, 0, 0, 0,
                curHP, damage, null, -1, -1, null);
            hitType = hittype;

            // Counted here, in the lethal branch, separately from the isAlive check below.
            caster.battleInfo.targetDeadCount += 1;
        }

        // Reads isAlive after the HP change, so it also catches a target that was already at 0 HP.
        if (!target.isAlive)
        {
            caster.battleInfo.iKillCounter = true;
            target.battleInfo.isDead = true;
            caster.battleInfo.OwnDeadCount += 1;

            // 受击者的Duration, Temp状态被清除
            target.ForceClearBuffs(EffectDurationKind.Duration,
                SpellKind.AllSpell);
            target.ForceClearBuffs(EffectDurationKind.Temp,
                SpellKind.AllSpell);
        }

        // Both fields are overwritten, not summed. They hold the damage after the shield and the
        // minimum of 1, not limited to the HP the target had.
        caster.battleInfo.dealtDamage = damage;
        target.battleInfo.takenDamage = damage;
        return true;
    }

    /// <summary>
    /// Heals the target. The rate from JudgeInfect scales value as a percent, then the heal
    /// coefficient scales it, clamped to 20..500 like the damage coefficient.
    /// </summary>
    public bool pendingTrigger(ActorData caster, ActorData target, int value, bool inWindowShow,
        ref CombatJudgement hitType)
    {
        var protection = new ActiveEffect();
        var healValue = 0;
        var result = JudgeInfect(caster, target, ref healValue, ref protection);
        hitType = result;
        // Applies the judged rate as a percent: value 20 at a rate of 50 gives 10.
        healValue = value * healValue / 100;
        if (result == CombatJudgement.Immune_Spell || result == CombatJudgement.Immune_Buff ||
            result == CombatJudgement.CantHeal)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
                EffectTiming.Instant, EffectCatalog.EffType.Heal, result, 0, 0, 0, 0, 0,
                null, -1, target.totalSlotIndex, protection);
            return false;
        }


        // 治疗力修正处理
        //治疗力 治疗力总和= (100+注入强 治力上升 -腐蚀病毒 威力下降) 
        var healCoefficient = Mathf.Min(
            Mathf.Max(100 + caster.SumBuffValue(EffectCatalog.EffType.Give_Heal_Power_Up) +
                      target.SumBuffValue(EffectCatalog.EffType.Receive_Heal_Power_Up) -
                      caster.SumBuffValue(EffectCatalog.EffType.Give_Heal_Power_Down) -
                      target.SumBuffValue(EffectCatalog.EffType.Receive_Heal_Power_Down), 20),
            500);

        // Coefficient applied before the ratio adjustment; e.g. 20 at 150 gives 30.
        var energyValue = healValue * healCoefficient / 100;
        //剧烈变动随机波动幅度
        energyValue = CalculateIntRatio(energyValue, EightyPercent, ExtendedLimit);
        // 最大生命值修改对回复的影响
        var maxHp = target.GetCombinedStat(StatType.MaxHp, EffectDurationKind.All, false, true);
        // With inWindowShow the adjusted value is a flat HP amount; otherwise it is a percent of
        // the combined max HP, at least 1. For example, 30 with max HP 2000 gives 600.
        var actHeal = inWindowShow ? energyValue : Mathf.Max(maxHp * energyValue / 100, 1);

        // HP is clamped at max HP, but the log below still records the whole actHeal, even when
        // part of it was clipped.
        if (target.statData.curHP + actHeal >= maxHp)
        {
            target.statData.curHP = maxHp;
        }
        else
        {
            target.statData.curHP += actHeal;
        }

        AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1,
            EffectTiming.Instant, EffectCatalog.EffType.Heal, result, 0, 0, 0, actHeal,
            actHeal, null, -1, -1, null);
        return true;
    }

    /// <summary>
    /// Queues a normal or ultimate skill call for the target. Any other effect type passes the
    /// judgement and returns true without doing anything more.
    /// </summary>
    public bool RunAction(ActorData caster, ActorData target, SkillFilter skillType, EffectTiming eType,
        EffectCatalog.EffType eEffType, SpellKind spellKind, int spellIndex, int value,
        ref CombatJudgement hitType, ref List<PendingEffectEntry> skillCalls)
    {
        var protection = new ActiveEffect();
        // Starts at 0, so value keeps a nonzero amount only if JudgeInfectResist writes a rate.
        int healValue = 0;
        // 判断命中类型（状态影响，不会在动作发动前计算）
        var result = JudgeInfectResist(caster, target, skillType, spellKind, ref healValue, ref protection);
        value = value * healValue / 100;

        hitType = result;
        if (result == CombatJudgement.Immune_Spell || result == CombatJudgement.Immune_Buff ||
            result == CombatJudgement.Immune_Debuff || result == CombatJudgement.Immune_Neutral)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
                result, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
            return false;
        }

        // A resist is logged without a protection entry, unlike the immunity results above.
        if (result == CombatJudgement.Resist)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
                result, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        switch (eEffType)
        {
            case EffectCatalog.EffType.Call_NormalSkill:

                // value, already scaled by the judged rate, goes to QueueSkillCall, which adds to
                // the caller's skillCalls list.
                QueueSkillCall(caster, target, SkillFilter.NormalSkill, value, 0, protection,
                    ref skillCalls);
                break;

            case EffectCatalog.EffType.Call_UltimateSkill:
                QueueSkillCall(caster, target, SkillFilter.UltimateSkill, value, 0, protection,
                    ref skillCalls);
                break;
        }

        return true;
    }

    /// <summary>
    /// Revives a dead target with a percent of its max HP. A living target is logged and rejected
    /// without setting hitType.
    /// </summary>
    public bool RunRevive(ActorData caster, ActorData target, EffectTiming eType,
        EffectCatalog.EffType eEffType, int value, ref CombatJudgement hitType)
    {
        var protection = new ActiveEffect();
        var reviveRate = 100;
        // Only the rate written here and the judgement result are used; the result goes to the log
        // and hitType, and no result value cancels the revive.
        var result = JudgeInfect(caster, target, ref reviveRate, ref protection);
        if (target.isAlive)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
                result, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        hitType = result;
        // Clears every buff before HP is set, so the revived actor starts with no effects.
        target.ForceClearBuffs(EffectDurationKind.All, SpellKind.AllSpell);

        var reviveValue = value * reviveRate / 100;
        reviveValue = CalculateIntRatio(reviveValue, EightyPercent, ExtendedLimit);
        // The third argument here is true, unlike the other max-HP reads in this file. Before the
        // ratio adjustment, value 50 at a rate of 100 with max HP 4000 would give 2000 HP.
        var reviveHp = target.GetCombinedStat(StatType.MaxHp, EffectDurationKind.All, true, true) *
                       reviveValue / 100;
        target.statData.curHP = reviveHp;

        AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
            result, 0, 0, 0, reviveHp, reviveHp, null, -1, -1, null);
        return true;
    }

    /// <summary>
    /// Applies a spell effect of applyKind with value scaled by the judged rate, using the same
    /// immunity and resist handling as RunAction.
    /// </summary>
    public bool RunSpellEffect(ActorData caster, ActorData target, SkillFilter skillType, EffectTiming eType,
        EffectCatalog.EffType eEffType, SpellKind spellKind, int value, SpellKind applyKind,
        ref CombatJudgement hitType)
    {
        var protection = new ActiveEffect();
        var effectRate = 100;
        var result = JudgeInfectResist(caster, target, skillType, spellKind, ref effectRate, ref protection);
        value = value * effectRate / 100;
        hitType = result;
        if (result == CombatJudgement.Immune_Spell || result == CombatJudgement.Immune_Buff ||
            result == CombatJudgement.Immune_Debuff || result == CombatJudgement.Immune_Neutral)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
                result, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, protection);
            return false;
        }

        if (result == CombatJudgement.Resist)
        {
            AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
                result, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        // The return value depends on whether ApplySpellEffect succeeded, but the log entry below
        // records value either way.
        var applied = target.ApplySpellEffect(applyKind, value);
        AddBattleData(caster.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, eType, eEffType,
            result, 0, 0, 0, value, value, null, -1, -1, null);
        hitType = result;
        return applied;
    }
}
