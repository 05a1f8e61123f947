/*
 * Resolves one damaging hit from attacker to target. The hit is judged, then its damage is scaled
 * by power, element, judgement, level and optional variance rates. Shield, reflect, damage-cap and
 * HP-hold effects can then absorb, echo or cancel it before HP is reduced. Most exits write the
 * judgement into the ref result and add an action log entry. A lethal hit may arm one pending
 * chain trigger through the shared HasPendingTrigger, activeSlotIndex and OffsetInfo fields, while
 * reflect and counter effects append entries to pendingEntries for the caller to process.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
	/// <summary>
	/// Returns true only when the hit reaches the HP step; pendingEntries can still grow on a false
	/// return, because reflect is queued before the damage-cap and HP-hold checks.
	/// </summary>
	public bool ApplyDamage(ActorData attacker, ActorData target, int damageValue, bool isFixedDamage, ref CombatJudgement result, ref List<PendingEffectEntry> pendingEntries, bool applyVariance)
	{
		ActiveEffect extraParam = new ActiveEffect();
		int judgeRate = 0;
		// JudgeAttack also fills judgeRate, which is later used as a percent multiplier; result is
		// set at once so the early exit below reports the judgement.
		CombatJudgement judgement = (result = JudgeAttack(attacker, target, ref judgeRate, ref extraParam));
		if (judgement == CombatJudgement.Invincible || judgement == CombatJudgement.IgnoreNotCriticalDamage)
		{
			AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, extraParam);
			return false;
		}
		int attack = Mathf.Max(attacker.GetStat(StatType.ATK, EffectDurationKind.All, false, true), 1);
		// Net percent of four effect values, clamped to 20..500; for example, +50 give-up and −30
		// receive-down gives 120.
		int damagePowerRate = Math.Min(Mathf.Max(100 + attacker.GetEffectValue(EffectCatalog.EffType.Give_Damage_Power_Up) + target.GetEffectValue(EffectCatalog.EffType.Receive_Damage_Power_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Give_Damage_Power_Down) - target.GetEffectValue(EffectCatalog.EffType.Receive_Damage_Power_Down), 20), 500);
		int elementRate = CalculateElementDamageRate(attacker, target);
		// Each level the attacker has above the target adds 20 percent, capped at 300; an equal or
		// lower attacker level stays at 100. For example, level 12 against level 9 gives 160.
		int levelRate = ((attacker.baseData.level > target.baseData.level) ? Mathf.Min(100 + (attacker.baseData.level - target.baseData.level) * 20, 300) : 100);
		long damage = 0L;
		// Fixed damage uses damageValue as is; otherwise it is a percent of attack, so attack 1000
		// with damageValue 150 gives 1500.
		damage = ((!isFixedDamage) ? (attack * damageValue / 100) : damageValue);
		// Each rate divides by 100 with integer truncation; continuing the example, 1500 at rate
		// 120 gives 1800, element 100 keeps 1800, judge 150 gives 2700 and level 160 gives 4320.
		damage = damage * damagePowerRate / 100;
		damage = damage * elementRate / 100;
		damage = damage * judgeRate / 100;
		damage = damage * levelRate / 100;
		damage = (applyVariance ? CalculateRatio(damage, EightyPercent, ExtendedLimit) : damage);
		// The cap keeps the value inside int range for the cast below.
		if (damage > 999999999)
		{
			damage = 999999999L;
		}
		int finalDamage = (int)damage;
		if (target.HasEffect(EffectCatalog.EffType.Shield, EffectDurationKind.All))
		{
			EffectDurationKind shieldKind = target.GetEffectDurationKind(EffectCatalog.EffType.Shield);
			int shieldIndex = target.GetEffectIndex(EffectCatalog.EffType.Shield, shieldKind);
			ActiveEffect shieldEffect = target.GetActiveEffect(shieldIndex, shieldKind);
			int shieldValue = shieldEffect.value;
			// The shield only acts when it was found and still holds a positive value.
			if (shieldValue > 0 && shieldIndex >= 0)
			{
				extraParam = shieldEffect;
				// A larger shield is reduced by the damage and the hit stops there.
				if (shieldValue > finalDamage)
				{
					int remainingShield = shieldValue - finalDamage;
					target.SetEffectValue(shieldIndex, shieldKind, remainingShield);
					judgement = CombatJudgement.Absorb;
					AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, extraParam);
					result = judgement;
					target.battleInfo.absorbedDamage += finalDamage;
					return false;
				}
				// An equal shield is used up: its removal is logged, then it is removed, and the
				// hit stops.
				if (shieldValue == finalDamage)
				{
					judgement = CombatJudgement.Absorb;
					AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, extraParam);
					AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.RemoveSpell, shieldIndex, shieldEffect.timing, shieldEffect.effType, CombatJudgement.None, 0, 0, 0, 0, 0, null, -1, attacker.totalSlotIndex, extraParam);
					target.RemoveEffect(shieldEffect.durationKind, shieldIndex);
					result = judgement;
					target.battleInfo.absorbedDamage += finalDamage;
					return false;
				}
				// A smaller shield is removed and the rest carries on; for example, shield 300
				// against 1000 damage lets 700 through, and the judgement stays Absorb for the
				// later log.
				if (shieldValue < finalDamage)
				{
					judgement = CombatJudgement.Absorb;
					AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.RemoveSpell, shieldIndex, shieldEffect.timing, shieldEffect.effType, CombatJudgement.None, 0, 0, 0, 0, 0, null, -1, attacker.totalSlotIndex, extraParam);
					finalDamage -= shieldValue;
					target.RemoveEffect(shieldEffect.durationKind, shieldIndex);
					result = judgement;
					target.battleInfo.absorbedDamage += shieldValue;
				}
			}
		}
		if (target.HasEffect(EffectCatalog.EffType.Reflect_Damage, EffectDurationKind.All))
		{
			// Reflect is a percent of the damage left after the shield. The amount travels in
			// SourceSlot, and Level takes a freshly incremented nextHitIndex.
			int reflectDamage = Mathf.Max(finalDamage * target.GetEffectValue(EffectCatalog.EffType.Reflect_Damage) / 100, 0);
			pendingEntries.Add(new PendingEffectEntry
			{
				Request = new SkillRequest
				{
					CasterSlot = target.totalSlotIndex,
					CasterGroup = target.casterGroup,
					SourceSlot = reflectDamage,
					ParentSlot = attacker.totalSlotIndex,
					SkillId = 1,
					Level = ++nextHitIndex,
					TargetSlot = actionIndex
				},
				CallType = BattleEventType.CallSpell,
				IsCompleted = false
			});
		}
		if (target.HasEffect(EffectCatalog.EffType.Ignore_Specify_Over_Damage, EffectDurationKind.All))
		{
			EffectDurationKind ignoreKind = target.GetEffectDurationKind(EffectCatalog.EffType.Ignore_Specify_Over_Damage);
			int ignoreIndex = target.GetEffectIndex(EffectCatalog.EffType.Ignore_Specify_Over_Damage, ignoreKind);
			ActiveEffect ignoreEffect = target.GetActiveEffect(ignoreIndex, ignoreKind);
			if (ignoreEffect.value > 0 && ignoreIndex >= 0)
			{
				extraParam = ignoreEffect;
				// Damage at or above the threshold is cancelled outright rather than capped.
				if (finalDamage >= ignoreEffect.value)
				{
					judgement = CombatJudgement.Invalidity;
					AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, extraParam);
					result = judgement;
					return false;
				}
			}
		}
		// The floor of 1 applies only after the shield and cap checks, so a hit that gets this far
		// always deals at least 1.
		finalDamage = Mathf.Max(finalDamage, 1);
		if (target.HasEffect(EffectCatalog.EffType.Hold_Specify_CurHp, EffectDurationKind.All))
		{
			extraParam = target.GetActiveEffect(EffectCatalog.EffType.Hold_Specify_CurHp);
			// Example: maxHP 2000 at 25 percent holds 500; with curHP 800, a hit of 400 would
			// leave 400, so it is cancelled.
			int holdHp = target.statData.maxHP * target.GetEffectValue(EffectCatalog.EffType.Hold_Specify_CurHp) / 100;
			if (holdHp > target.statData.curHP - finalDamage)
			{
				judgement = CombatJudgement.Invalidity;
				AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, 0, 0, null, -1, target.totalSlotIndex, extraParam);
				result = judgement;
				return false;
			}
		}
		if (target.statData.curHP > finalDamage)
		{
			AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, finalDamage, finalDamage, null, -1, -1, null);
			target.statData.curHP -= finalDamage;
			result = judgement;
		}
		else
		{
			// The lethal log records the HP the target had before the hit, alongside the computed
			// damage.
			int curHP = target.statData.curHP;
			target.statData.curHP = 0;
			// Only one trigger is armed at a time. The checks run in priority order, and the
			// deadly triggers need attacker and target in different groups.
			if (!HasPendingTrigger)
			{
				chainIds.Clear();
				if (IsTriggerSatisfied(BattleLogType.DieEnemy))
				{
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
				else if (attacker.casterGroup != target.casterGroup && IsTriggerSatisfied(BattleLogType.DeadlyAttack))
				{
					HasPendingTrigger = true;
					activeSlotIndex = attacker.totalSlotIndex;
					OffsetInfo = BattleLogType.DeadlyAttack;
				}
				else if (attacker.casterGroup != target.casterGroup && IsTriggerSatisfied(BattleLogType.DeadlyShot))
				{
					HasPendingTrigger = true;
					activeSlotIndex = target.totalSlotIndex;
					OffsetInfo = BattleLogType.DeadlyShot;
				}
			}
			AddActionLog(attacker.totalSlotIndex, target.totalSlotIndex, ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage, judgement, 0, 0, 0, curHP, finalDamage, null, -1, -1, null);
			result = judgement;
			// Counts hits that zeroed HP, separately from killCount, which depends on isAlive
			// below.
			attacker.battleInfo.lethalHitCount++;
		}
		int counterValue = 0;
		// The normal-skill counter takes precedence over the ultimate one, and it is queued
		// whether or not the target survived.
		if (target.HasEffect(EffectCatalog.EffType.Shot_CountAttack_NormalSkill, EffectDurationKind.All))
		{
			counterValue = target.GetEffectValue(EffectCatalog.EffType.Shot_CountAttack_NormalSkill);
			extraParam = target.GetActiveEffect(EffectCatalog.EffType.Shot_CountAttack_NormalSkill);
			QueueSkillCall(attacker, target, SkillFilter.NormalSkill, counterValue, 0, extraParam, ref pendingEntries);
		}
		else if (target.HasEffect(EffectCatalog.EffType.Shot_CountAttack_UltimateSkill, EffectDurationKind.All))
		{
			counterValue = target.GetEffectValue(EffectCatalog.EffType.Shot_CountAttack_UltimateSkill);
			extraParam = target.GetActiveEffect(EffectCatalog.EffType.Shot_CountAttack_UltimateSkill);
			QueueSkillCall(attacker, target, SkillFilter.UltimateSkill, counterValue, 0, extraParam, ref pendingEntries);
		}
		// isAlive is read after HP was updated, so a lethal hit marks the kill and clears the
		// target's Duration and Temp effects.
		if (!target.isAlive)
		{
			attacker.battleInfo.didKill = true;
			target.battleInfo.isKilled = true;
			attacker.battleInfo.killCount++;
			target.ClearEffects(EffectDurationKind.Duration, SpellKind.AllSpell);
			target.ClearEffects(EffectDurationKind.Temp, SpellKind.AllSpell);
		}
		// These records are only updated on hits that reached HP.
		attacker.battleInfo.lastDealtDamage = finalDamage;
		target.battleInfo.lastReceivedDamage = finalDamage;
		return true;
	}
}
