/*
 * Decides how a caster's hit or spell lands on a target, as methods of the battle skill singleton.
 * Each judgement checks immunities first and returns early with the matching effect's logs.
 * Otherwise it turns stats into chances with x*10000/(x+10000), so a stat of 10000 gives 5000. It
 * adds 100 per unit of buff adjustment and picks an outcome from one draw of ShuffleTables.Range()
 * against adjacent CheckProb bands. Forced-outcome effects on the caster then override the draw.
 * The outcome goes back as a CombatJudgement, with an effect value through the ref parameter.
 */
using PELRINEX.Libs;
using System;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{

	/// <summary>
	/// Returns Critical, Defence, Normal, Invincible or IgnoreNotCriticalDamage. effectValue
	/// becomes a damage multiplier, where Normal with no reduction is 100; logs ends up holding the
	/// last effect that shaped the outcome.
	/// </summary>
	public CombatJudgement JudgeAttack(ActorData caster, ActorData target, ref int effectValue, ref ActiveEffect logs)
	{
		// This early return leaves effectValue unchanged, so the caller's prior value stands.
		if (target.CheckHasEffect(EffectCatalog.EffType.Invincible, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Invincible);
			return CombatJudgement.Invincible;
		}
		int num = caster.CalcBS_ATTR(StatType.Critical, EffectDurationKind.All, false, true);
		int num2 = target.CalcBS_ATTR(StatType.Defence, EffectDurationKind.All, false, true);
		int num3 = 0;
		int num4 = 0;
		// A single draw serves both bands, so Critical and Defence can never both come out of one
		// call.
		int rand = ShuffleTables.Range();
		long num5 = 0L;
		long num6 = 0L;
		long num7 = 0L;
		CombatJudgement eFFECT_JUDGE_INFO = CombatJudgement.None;
		num5 = (long)caster.CalcBS_ATTR(StatType.CriticalDamage, EffectDurationKind.All, false, true);
		num6 = (long)target.CalcBS_ATTR(StatType.DamageReduce, EffectDurationKind.All, false, true);
		// num6*5000/1000 is num6*5, so a DamageReduce of 2000 gives 10000*10000/20000 = 5000 basis
		// points of reduction.
		num6 = num6 * 5000L / 1000L * 10000L / Math.Max(10000L + num6 * 5000L / 1000L, 1L);
		// Clamps the remaining multiplier to 1000..10000: the example above leaves 5000, and a
		// huge reduction still leaves at least 1000.
		num6 = Mathf.Max(10000 - (int)num6, 1000);
		num6 = Mathf.Min((int)num6, 10000);
		long num8 = (long)num2 * 10000L / Math.Max((long)num2 + 10000L, 1L);
		// Scales defence chance down by 1000/1725, so a Defence of 10000 gives 5000 and then 2898.
		num8 = num8 * 1000L / 1725L;
		long num9 = (long)num * 10000L / (long)Mathf.Max(num + 10000, 1);
		// The target's Shot_Judge_Critical effects also shift the caster's critical chance.
		num3 = caster.CalcBuffEffectValue(EffectCatalog.EffType.Critical_Rate_Up) - caster.CalcBuffEffectValue(EffectCatalog.EffType.Critical_Rate_Down) + target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Critical_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Critical_Rate_Down);
		num4 = target.CalcBuffEffectValue(EffectCatalog.EffType.Defence_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Defence_Rate_Down) + target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Defence_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Defence_Rate_Down);
		int num10 = Mathf.Max((int)num9 + num3 * 100, 0);
		int num11 = Mathf.Max((int)num8 + num4 * 100, 0);
		// Only one ignore applies: when the caster has both, the critical ignore wins and defence
		// chance keeps its value.
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Critical, EffectDurationKind.All))
		{
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Ignore_Judge_Critical);
			num10 = 0;
		}
		else if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Defence, EffectDurationKind.All))
		{
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Ignore_Judge_Defence);
			num11 = 0;
		}
		int num12 = Mathf.Max(num10 + num11, 0);
		// Scales both chances down in proportion once their sum passes 9000, so 6000 + 6000
		// becomes 4500 + 4500.
		if (num12 > 9000)
		{
			num10 = num10 * 9000 / num12;
			num11 = num11 * 9000 / num12;
		}
		// Critical occupies [1, num10] and Defence the next num11 values, [num10+1, num10+num11].
		if (CheckProb(rand, 1, num10))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Critical;
		}
		else if (CheckProb(rand, num10 + 1, num10 + num11))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Defence;
		}
		else
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
		}
		// These forced outcomes run in order, so the later one wins: Defence beats Critical, which
		// beats Normal.
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Normal);
		}
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Critical, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Critical;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Critical);
		}
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Defence, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Defence;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Defence);
		}
		// Any non-critical result, forced ones included, becomes IgnoreNotCriticalDamage, which
		// has no case below, so effectValue becomes 0.
		if (target.CheckHasEffect(EffectCatalog.EffType.Ignore_NotCritical_Damage, EffectDurationKind.All) && eFFECT_JUDGE_INFO != CombatJudgement.Critical)
		{
			eFFECT_JUDGE_INFO = CombatJudgement.IgnoreNotCriticalDamage;
			logs = target.GetEffectLogs(EffectCatalog.EffType.Ignore_NotCritical_Damage);
		}
		switch (eFFECT_JUDGE_INFO)
		{
		case CombatJudgement.Normal:
			// With num6 = 5000, Normal gives 50 and Defence gives 25. Critical uses the caster's
			// CriticalDamage stat in place of 100, so 150 gives 75.
			num7 = 100L * num6 / 10000L;
			break;
		case CombatJudgement.Critical:
			num7 = num5 * num6 / 10000L;
			break;
		case CombatJudgement.Defence:
			num7 = 50L * num6 / 10000L;
			break;
		}
		effectValue = (int)num7;
		return eFFECT_JUDGE_INFO;
	}

	/// <summary>
	/// Checks Immune_Spell before Immune_Debuff. On Normal, logs is left untouched.
	/// </summary>
	public CombatJudgement CheckSpellImmunity(ActorData target, ref ActiveEffect logs)
	{
		if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Spell, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Spell);
			return CombatJudgement.Immune_Spell;
		}
		if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Debuff, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Debuff);
			return CombatJudgement.Immune_Debuff;
		}
		return CombatJudgement.Normal;
	}

	/// <summary>
	/// Judges a beneficial application: Immune_Spell, Immune_Buff and then Injury (returned as
	/// CantHeal) block it outright. Otherwise the Infect stat decides whether it lands doubled
	/// (200) or plain (100).
	/// </summary>
	public CombatJudgement JudgeInfect(ActorData caster, ActorData target, ref int effectValue, ref ActiveEffect logs)
	{
		if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Spell, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Spell);
			return CombatJudgement.Immune_Spell;
		}
		if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Buff, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Buff);
			return CombatJudgement.Immune_Buff;
		}
		if (target.CheckHasEffect(EffectCatalog.EffType.Injury, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Injury);
			return CombatJudgement.CantHeal;
		}
		int num = caster.CalcBS_ATTR(StatType.Infect, EffectDurationKind.All, false, true);
		int num2 = 0;
		int rand = ShuffleTables.Range();
		CombatJudgement eFFECT_JUDGE_INFO = CombatJudgement.None;
		// The chance comes from the caster's Infect stat, but its adjustment below comes from the
		// target's Shot_Judge_Infect effects.
		long num3 = (long)num * 10000L / (long)Mathf.Max(num + 10000, 1);
		int num4 = target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down);
		int num5 = Mathf.Max((int)num3 + num4 * 100, 0);
		// Unlike the other ignore checks, this one does not write logs.
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Infect, EffectDurationKind.All))
		{
			num5 = 0;
		}
		int num6 = Mathf.Max(num5, 0);
		// Same 9000 cap as JudgeAttack, with a single band here.
		if (num6 > 9000)
		{
			num5 = num5 * 9000 / num6;
		}
		if (CheckProb(rand, 1, num5))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Infect;
		}
		else
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
		}
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Normal);
		}
		// Checked after Always_Judge_Normal, so forced Infect wins when both are present.
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Infect;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Infect);
		}
		switch (eFFECT_JUDGE_INFO)
		{
		case CombatJudgement.Normal:
			num2 = 100;
			break;
		case CombatJudgement.Infect:
			num2 = 200;
			break;
		}
		effectValue = num2;
		return eFFECT_JUDGE_INFO;
	}

	/// <summary>
	/// Immunity depends on condType: Immune_Buff for Buff, Immune_Debuff for Debuff and
	/// Immune_Neutral for Neutral. Other kinds only face Immune_Spell.
	/// </summary>
	public CombatJudgement JudgeInfectResist(ActorData caster, ActorData target, SkillFilter effectOption, SpellKind condType, ref int effectValue, ref ActiveEffect logs)
	{
		if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Spell, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Spell);
			return CombatJudgement.Immune_Spell;
		}
		if (condType == SpellKind.Buff)
		{
			if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Buff, EffectDurationKind.All))
			{
				logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Buff);
				return CombatJudgement.Immune_Buff;
			}
		}
		else if (condType == SpellKind.Debuff)
		{
			if (target.CheckHasEffect(EffectCatalog.EffType.Immune_Debuff, EffectDurationKind.All))
			{
				logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Debuff);
				return CombatJudgement.Immune_Debuff;
			}
		}
		else if (condType == SpellKind.Neutral && target.CheckHasEffect(EffectCatalog.EffType.Immune_Neutral, EffectDurationKind.All))
		{
			logs = target.GetEffectLogs(EffectCatalog.EffType.Immune_Neutral);
			return CombatJudgement.Immune_Neutral;
		}
		int num = caster.CalcBS_ATTR(StatType.Infect, EffectDurationKind.All, false, true);
		// The target's Resist stat opposes the caster's Infect stat, with both turned into chances
		// the same way.
		int num2 = target.CalcBS_ATTR(StatType.Resist, EffectDurationKind.All, false, true);
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int rand = ShuffleTables.Range();
		CombatJudgement eFFECT_JUDGE_INFO = CombatJudgement.None;
		long num6 = (long)num * 10000L / (long)Mathf.Max(num + 10000, 1);
		long num7 = (long)num2 * 10000L / (long)Mathf.Max(num2 + 10000, 1);
		num3 = target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down);
		num4 = target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Up) - target.CalcBuffEffectValue(EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down);
		int num8 = Mathf.Max((int)num6 + num3 * 100, 0);
		int num9 = Mathf.Max((int)num7 + num4 * 100, 0);
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Infect, EffectDurationKind.All))
		{
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Ignore_Judge_Infect);
			num8 = 0;
		}
		else if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Ignore_Judge_Resist, EffectDurationKind.All))
		{
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Ignore_Judge_Resist);
			num9 = 0;
		}
		// Nets the two chances so that at most one stays above zero: infect 5000 against resist
		// 3000 leaves infect 2000 and resist 0, and equal chances cancel to Normal.
		if (num8 > num9)
		{
			num8 -= num9;
			num9 = 0;
		}
		else if (num8 == num9)
		{
			num8 = 0;
			num9 = 0;
		}
		else
		{
			num9 -= num8;
			num8 = 0;
		}
		// Resist cannot happen for CallSpell, for Buff spells, or for Neutral spells within the
		// same casterGroup.
		if (effectOption == SkillFilter.CallSpell || condType == SpellKind.Buff || (caster.casterGroup == target.casterGroup && condType == SpellKind.Neutral))
		{
			num9 = 0;
		}
		// Same two-band draw as JudgeAttack, with Infect first and Resist after it.
		if (CheckProb(rand, 1, num8))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Infect;
		}
		else if (CheckProb(rand, num8 + 1, num8 + num9))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Resist;
		}
		else
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
		}
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Normal, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Normal;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Normal);
		}
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Infect, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Infect;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Infect);
		}
		// Runs last, so forced Resist beats forced Infect and forced Normal.
		if (caster.CheckHasEffect(EffectCatalog.EffType.Attack_Always_Judge_Resist, EffectDurationKind.All))
		{
			eFFECT_JUDGE_INFO = CombatJudgement.Resist;
			logs = caster.GetEffectLogs(EffectCatalog.EffType.Attack_Always_Judge_Resist);
		}
		// Resist maps to 0, so a resisted application carries no effect value.
		switch (eFFECT_JUDGE_INFO)
		{
		case CombatJudgement.Normal:
			num5 = 100;
			break;
		case CombatJudgement.Infect:
			num5 = 200;
			break;
		case CombatJudgement.Resist:
			num5 = 0;
			break;
		}
		effectValue = num5;
		return eFFECT_JUDGE_INFO;
	}
}
