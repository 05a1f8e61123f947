/*
 * Decides whether a spell or a triggered effect on a target ends as Resist, Infect, Normal, an
 * immunity or silence, and records queued skill calls in the manager's action log. Both judge
 * methods turn the caster's infect stat and the target's resist stat into chances on a 10000 scale
 * and let the two cancel, so at most one stays positive. They cap that chance at 9000 and check
 * one roll from ShuffleTables against the ranges through IsResistJudge. Forced outcomes from
 * effects on the caster or target win over the roll, and those paths report the deciding effect
 * through skillSubEffCauseStock. RegistCallSkill reads shared manager state such as actionIds,
 * activeSecondaryFrames and lastSkillTarget, appends one EffectParams entry and then clears two
 * one-shot flags.
 */
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
	public CombatJudgement JudgeSpellResist(ActorData caster, ActorData target, SpellKind spellKind, EffectTiming timing, ref int skillJudgeOutPut, ref ActiveEffect skillSubEffCauseStock)
	{
		int infectRate = caster.GetEffValue(StatType.Infect, EffectDurationKind.All, false, true);
		// Buffs, and neutral spells between members of the same casterGroup, ignore the target's
		// resist stat entirely.
		int resistRate = ((spellKind == SpellKind.Buff || caster.casterGroup == target.casterGroup && spellKind == SpellKind.Neutral) ? 0 : target.GetEffValue(StatType.Resist, EffectDurationKind.All, false, true));
		// The roll is drawn up front, before any of the forced outcomes below are checked.
		int num = ShuffleTables.GetJudgeResult();
		// Maps the raw stat onto the 10000 scale with diminishing returns: 5000 gives 50000000 /
		// 15000 = 3333, and larger stats approach 10000 without reaching it. The Max guard keeps
		// the divisor at least 1 for stats at or below -10000.
		long a = infectRate * 10000L / Mathf.Max(infectRate + 10000, 1);
		long b = resistRate * 10000L / Mathf.Max(resistRate + 10000, 1);
		int shotJudgeInfectRateUp = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up);
		int shotJudgeInfectRateDown = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down);
		int shotJudgeResistRateUp = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Up);
		int shotJudgeResistRateDown = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down);
		// Target-side corrections, in whole percent, shift the caster's infect chance on the 10000
		// scale; clamped so a large Down never makes it negative.
		int num2 = Mathf.Max((int)a + (shotJudgeInfectRateUp - shotJudgeInfectRateDown) * 100, 0);
		int num3 = Mathf.Max((int)b + (shotJudgeResistRateUp - shotJudgeResistRateDown) * 100, 0);
		// Ignore-infect is checked first, so a caster holding both ignore effects loses only its
		// infect chance.
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Infect, EffectDurationKind.All))
		{
			num2 = 0;
		}
		else if (caster.HasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Resist, EffectDurationKind.All))
		{
			num3 = 0;
		}
		// Infect and resist cancel each other, leaving at most one nonzero. For example, infect
		// 3333 against resist 2000 leaves infect 1333 and resist 0. Equal values leave both at 0,
		// which makes Normal certain unless an outcome is forced.
		if (num2 > num3)
		{
			num2 -= num3;
			num3 = 0;
		}
		else if (num2 == num3)
		{
			num2 = 0;
			num3 = 0;
		}
		else
		{
			num3 -= num2;
			num2 = 0;
		}
		// Against an ally, resist is dropped only after cancellation, so the ally's resist has
		// still reduced the infect chance.
		if (caster.casterGroup == target.casterGroup)
		{
			num3 = 0;
		}
		// Spells with these temporary next-effect timings cannot be resisted.
		if (timing == EffectTiming.Spell_Temp_NextAllEff || timing == EffectTiming.Spell_Temp_NextAnyEff)
		{
			num3 = 0;
		}
		// Spells with the after-turn timings cannot infect.
		if (timing == EffectTiming.Spell_Turn_After_Keep || timing == EffectTiming.Spell_Turn_After_Instant)
		{
			num2 = 0;
		}
		// Caps the combined chance at 9000. Because at most one value is nonzero here, infect 9500
		// becomes 9500 * 9000 / 9500 = 9000. The Max keeps the divisor nonzero.
		int num4 = Mathf.Max(num3 + num2, 1);
		if (num4 > 9000)
		{
			num3 = num3 * 9000 / num4;
			num2 = num2 * 9000 / num4;
		}
		// Immunities are checked before silence and the forced judgements, and they return without
		// writing skillJudgeOutPut. Only the immunity matching spellKind applies, while
		// Immune_Spell covers every kind.
		if (target.HasEffect(EffectCatalog.EffType.Immune_Spell, EffectDurationKind.All))
		{
			skillSubEffCauseStock = target.Stock_ProcEffect(EffectCatalog.EffType.Immune_Spell);
			return CombatJudgement.Immune_Spell;
		}
		if (spellKind == SpellKind.Buff)
		{
			if (target.HasEffect(EffectCatalog.EffType.Immune_Buff, EffectDurationKind.All))
			{
				skillSubEffCauseStock = target.Stock_ProcEffect(EffectCatalog.EffType.Immune_Buff);
				return CombatJudgement.Immune_Buff;
			}
		}
		else if (spellKind == SpellKind.Debuff)
		{
			if (target.HasEffect(EffectCatalog.EffType.Immune_Debuff, EffectDurationKind.All))
			{
				skillSubEffCauseStock = target.Stock_ProcEffect(EffectCatalog.EffType.Immune_Debuff);
				return CombatJudgement.Immune_Debuff;
			}
		}
		else if (spellKind == SpellKind.Neutral && target.HasEffect(EffectCatalog.EffType.Immune_Neutral, EffectDurationKind.All))
		{
			skillSubEffCauseStock = target.Stock_ProcEffect(EffectCatalog.EffType.Immune_Neutral);
			return CombatJudgement.Immune_Neutral;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Silence, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Silence);
			return CombatJudgement.Silence;
		}
		// Forced results are checked in the order Normal, Infect, Resist, so the first one the
		// caster holds wins. Each writes a fixed skillJudgeOutPut of 100, 200 or 0.
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal);
			skillJudgeOutPut = 100;
			return CombatJudgement.Normal;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect);
			skillJudgeOutPut = 200;
			return CombatJudgement.Infect;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Resist, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Resist);
			skillJudgeOutPut = 0;
			return CombatJudgement.Resist;
		}
		// Roll values 1..resist give Resist, and the next infect-many values give Infect. A zero
		// chance makes its range empty, since min then exceeds max. A rolled Resist or Normal
		// leaves skillJudgeOutPut unchanged, unlike the forced Resist, which writes 0.
		if (IsResistJudge(num, 1, num3))
		{
			return CombatJudgement.Resist;
		}
		if (IsResistJudge(num, num3 + 1, num3 + num2))
		{
			skillJudgeOutPut = 200;
			return CombatJudgement.Infect;
		}
		return CombatJudgement.Normal;
	}

	/// <summary>
	/// Same calculation as JudgeSpellResist, but with no immunity checks and no timing-based
	/// zeroing, so only silence and the forced judgements can override the roll.
	/// </summary>
	public CombatJudgement JudgeTriggerEffectResist(ActorData caster, ActorData target, SpellKind spellKind, ref int skillJudgeOutPut, ref ActiveEffect skillSubEffCauseStock)
	{
		int infectRate = caster.GetEffValue(StatType.Infect, EffectDurationKind.All, false, true);
		int resistRate = ((spellKind == SpellKind.Buff || caster.casterGroup == target.casterGroup && spellKind == SpellKind.Neutral) ? 0 : target.GetEffValue(StatType.Resist, EffectDurationKind.All, false, true));
		int num = ShuffleTables.GetJudgeResult();
		long a = infectRate * 10000L / Mathf.Max(infectRate + 10000, 1);
		long b = resistRate * 10000L / Mathf.Max(resistRate + 10000, 1);
		int shotJudgeInfectRateUp = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up);
		int shotJudgeInfectRateDown = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down);
		int shotJudgeResistRateUp = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Up);
		int shotJudgeResistRateDown = target.GetHosei(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down);
		int num2 = Mathf.Max((int)a + (shotJudgeInfectRateUp - shotJudgeInfectRateDown) * 100, 0);
		int num3 = Mathf.Max((int)b + (shotJudgeResistRateUp - shotJudgeResistRateDown) * 100, 0);
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Infect, EffectDurationKind.All))
		{
			num2 = 0;
		}
		else if (caster.HasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Resist, EffectDurationKind.All))
		{
			num3 = 0;
		}
		if (num2 > num3)
		{
			num2 -= num3;
			num3 = 0;
		}
		else if (num2 == num3)
		{
			num2 = 0;
			num3 = 0;
		}
		else
		{
			num3 -= num2;
			num2 = 0;
		}
		if (caster.casterGroup == target.casterGroup)
		{
			num3 = 0;
		}
		int num4 = Mathf.Max(num3 + num2, 1);
		if (num4 > 9000)
		{
			num3 = num3 * 9000 / num4;
			num2 = num2 * 9000 / num4;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Silence, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Silence);
			return CombatJudgement.Silence;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal);
			skillJudgeOutPut = 100;
			return CombatJudgement.Normal;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect);
			skillJudgeOutPut = 200;
			return CombatJudgement.Infect;
		}
		if (caster.HasEffect(EffectCatalog.EffType.Attack_Always_Judge_Resist, EffectDurationKind.All))
		{
			skillSubEffCauseStock = caster.Stock_ProcEffect(EffectCatalog.EffType.Attack_Always_Judge_Resist);
			skillJudgeOutPut = 0;
			return CombatJudgement.Resist;
		}
		if (IsResistJudge(num, 1, num3))
		{
			return CombatJudgement.Resist;
		}
		if (IsResistJudge(num, num3 + 1, num3 + num2))
		{
			skillJudgeOutPut = 200;
			return CombatJudgement.Infect;
		}
		return CombatJudgement.Normal;
	}

	/// <summary>
	/// Maps a roll to a step through descending thresholds in SkillDamageTable entries 0 to 3. Step
	/// i matches when table[i+1] &lt; roll &lt;= table[i] and returns i + spChangeNum, so with
	/// thresholds 100, 60, 30, 0 a roll of 45 hits i = 1. A roll outside every band returns 1,
	/// without spChangeNum.
	/// </summary>
	public int GetHateUpByCommandsChangeSPNum(int spChangeNum)
	{
		int judgeResult = ShuffleTables.GetJudgeResult();
		for (int i = 0; i < 3; i++)
		{
			int num = SkillDamageTable[i + 1];
			int num2 = SkillDamageTable[i];
			if (num < judgeResult && num2 >= judgeResult)
			{
				return i + spChangeNum;
			}
		}
		return 1;
	}

	/// <summary>
	/// Inclusive range test used by both judge methods; despite its name it also tests the infect
	/// band.
	/// </summary>
	public static bool IsResistJudge(int judgeNum, int minInfect, int maxInfect)
	{
		if (minInfect <= judgeNum && maxInfect >= judgeNum)
		{
			return true;
		}
		return false;
	}

	public void RegistCallSkill(int slotId, int maxValue, ActionType reason, int skillId, EffectTiming timing, EffectCatalog.EffType effType, CombatJudgement judgeResult, int spType, int spChangeValue, int priority, int range, int additionEffSortId, ActiveEffect subEffCauseStock, int passiveLocationID, int passiveLocationIDInitialValue, ActiveEffect stock)
	{
		// Nothing is recorded when the two frame lists differ in length, since both are read at
		// the same lastSkillTarget index.
		if (actionIds.Count != activeSecondaryFrames.Count)
		{
			return;
		}
		int num = 0;
		int num2 = 0;
		// Frame values are taken only for Normal reasons, and lastSkillTarget must be a valid
		// index into both lists. Other reasons record 0 unless the CallSpell override below
		// applies.
		if (reason == ActionType.Normal)
		{
			if (actionIds.Count > 0)
			{
				// When the current effect is the fire-effect index, the frame is shifted by
				// frameOffset.
				if (currentEffectIndex == fireFxEffectIndex)
				{
					num = actionIds[lastSkillTarget] + frameOffset;
				}
				else
				{
					num = actionIds[lastSkillTarget];
				}
			}
			if (activeSecondaryFrames.Count > 0)
			{
				num2 = activeSecondaryFrames[lastSkillTarget];
			}
		}
		// For CallSpell damage or heal, the frame is replaced by five times TotalDamageDealt,
		// whatever the reason.
		if (skillCategory == BattleEventType.CallSpell)
		{
			if (effType == EffectCatalog.EffType.Damage || effType == EffectCatalog.EffType.Heal)
			{
				num = TotalDamageDealt * 5;
			}
		}
		// True only for Normal-reason calls outside CallSpell skills when shot data is present.
		bool isPriorityFast = currentSkillType != SkillFilter.CallSpell && hasShotData && reason == ActionType.Normal;
		// The entry mixes the caller's arguments with the manager's current state. Each
		// ActiveEffect argument is stored as a new ActiveEffect built from it, or as an empty one
		// when null, so those fields never hold null.
		actionLog.Add(new EffectParams
		{
			Level = casterSlot,
			Power = repeatCounter,
			Rate = BattlePhaseManager.GetTotalTurnCount(),
			Duration = phaseIndex,
			CallType = skillCategory,
			CasterGroup = aiState,
			Value = actionIndex,
			MinValue = castCount,
			Owner = currentEffectIndex,
			CasterSlot = slotId,
			MaxValue = maxValue,
			Category = reason,
			SkillSlot = skillId,
			Timing = timing,
			EffType = effType,
			Target = judgeResult,
			ReferIdx = spType,
			Damage = spChangeValue,
			TurnValue = priority,
			ReferEffIdx = range,
			SkillLink = additionEffSortId,
			IsRandom = isPriorityFast,
			RandomRatio = num,
			Bonus = num2,
			SourceEffect = subEffCauseStock != null ? new ActiveEffect(subEffCauseStock) : new ActiveEffect(),
			LinkIdx = passiveLocationID,
			SkillIdx = passiveLocationIDInitialValue,
			TargetMode = stock != null ? new ActiveEffect(stock) : new ActiveEffect(),
			Order = activeSlotIndex,
			TriggerType = OffsetInfo,
			IsAlive = elementBonusTriggered,
			IsForced = isLocked
		});
		// Both flags are reset after every recording. elementBonusTriggered was read into IsAlive
		// above, so it marks only this one entry.
		if (isTurnLocked)
		{
			isTurnLocked = false;
		}
		if (elementBonusTriggered)
		{
			elementBonusTriggered = false;
		}
	}
}
