/*
 * Reduces the state of one or more actors to a count, a percentage or a yes/no answer for skill
 * conditions. The state read includes active effects, stats, role, crowd-control flags, buff and
 * judge history, alive state and HP. Most methods pick their check with a SkillTargetFilter;
 * CheckBuffHistory takes a small integer mode instead. The methods keep no state of their own,
 * only read the ActorData passed in, and can be called in any order. Filter or mode values a
 * method does not handle give a neutral 0 or false rather than an error.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager> {
	/// <summary>
	/// Maps the filter to one or more CountEffects calls, each limited to Duration-kind effects.
	/// Spell_ filters count by spell kind alone; CC_, Eff_ and Mark_ filters count by timing plus
	/// effect type.
	/// </summary>
	public int CountStatusEffects( ActorData actor, SkillTargetFilter filter, int value ) {
		switch ( filter ) {
			case SkillTargetFilter.Spell_All:
				return actor.CountEffects( SpellKind.AllSpell, EffectDurationKind.Duration );
			case SkillTargetFilter.Spell_Buff:
				return actor.CountEffects( SpellKind.Buff, EffectDurationKind.Duration );
			case SkillTargetFilter.Spell_Debuff:
				return actor.CountEffects( SpellKind.Debuff, EffectDurationKind.Duration );
			case SkillTargetFilter.Spell_Neutral:
				return actor.CountEffects( SpellKind.Neutral, EffectDurationKind.Duration );
			// Adds the six single crowd-control counts, so it always equals the sum of the CC_Stun
			// through CC_Disease cases; an actor with 2 stuns and 1 silence gives 3.
			case SkillTargetFilter.CC_Mezz:
				return
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Stun, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Restraint, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Curse, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Injury, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Silence, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Disease, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Stun:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Stun, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Restraint:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Restraint, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Curse:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Curse, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Injury:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Injury, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Silence:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Silence, EffectDurationKind.Duration );
			case SkillTargetFilter.CC_Disease:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Disease, EffectDurationKind.Duration );
			// Adds the repeat-timing and after-timing damage counts, for example 1 repeating plus
			// 2 after-turn damage effects gives 3; the Eff_All_Heal case below does the same for
			// heals.
			case SkillTargetFilter.Eff_All_Damage:
				return
					actor.CountEffects( EffectTiming.Spell_Turn_Repeat_Instant, EffectCatalog.EffType.Damage, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_After_Instant, EffectCatalog.EffType.Damage, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Repeat_Damage:
				return actor.CountEffects( EffectTiming.Spell_Turn_Repeat_Instant, EffectCatalog.EffType.Damage, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_After_Damage:
				return actor.CountEffects( EffectTiming.Spell_Turn_After_Instant, EffectCatalog.EffType.Damage, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_All_Heal:
				return
					actor.CountEffects( EffectTiming.Spell_Turn_Repeat_Instant, EffectCatalog.EffType.Heal, EffectDurationKind.Duration ) +
					actor.CountEffects( EffectTiming.Spell_Turn_After_Instant, EffectCatalog.EffType.Heal, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Repeat_Heal:
				return actor.CountEffects( EffectTiming.Spell_Turn_Repeat_Instant, EffectCatalog.EffType.Heal, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_After_Heal:
				return actor.CountEffects( EffectTiming.Spell_Turn_After_Instant, EffectCatalog.EffType.Heal, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Def_Up:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Defence_Value_Up, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Def_Down:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Defence_Value_Down, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Shield:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Shield, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Provoke:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Provoke, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Spell_Turn_Up:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Spell_Turn_Up, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Spell_Turn_Down:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Spell_Turn_Down, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Buff_Turn_Up:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Buff_Turn_Up, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Buff_Turn_Down:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Buff_Turn_Down, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Debuff_Turn_Up:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Debuff_Turn_Up, EffectDurationKind.Duration );
			case SkillTargetFilter.Eff_Debuff_Turn_Down:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.All_Debuff_Turn_Down, EffectDurationKind.Duration );
			case SkillTargetFilter.Mark_Mark:
				return actor.CountEffects( EffectTiming.Spell_Turn_Keep, EffectCatalog.EffType.Mark, EffectDurationKind.Duration );
			// Role_, Judge_ and any other filters not listed count as 0.
			default:
				break;
		}
		return 0;
	}

	/// <summary>
	/// Compares the source stat against the target stat scaled by a ratio in tenths. It only
	/// evaluates when at least one of the two stats is CurHp or MaxHp; for any other pair it
	/// returns false whatever the values.
	/// </summary>
	public bool IsStatRatioMet( ActorData source, StatType sourceStat, ActorData target, StatType targetStat, int ratio,
		bool greaterOrEqual ) {
		if ( sourceStat == StatType.CurHp || targetStat == StatType.CurHp || sourceStat == StatType.MaxHp ||
			targetStat == StatType.MaxHp ) {
			// Caps the ratio at 10, so the target is scaled to at most its full value; there is no
			// lower bound, so 0 or a negative ratio passes through unchanged. Example: ratio 5
			// with a target value of 800 gives 400, and a source of 450 with greaterOrEqual true
			// returns true; a ratio of 15 becomes 10 and uses the full 800.
			ratio = ratio > 10 ? 10 : ratio;
			int sourceValue = source.GetStatValue( sourceStat, EffectDurationKind.All, false, true );
			// Multiplies before dividing so the integer truncation happens once at the end: 333 *
			// 7 / 10 is 2331 / 10, which gives 233.
			int targetValue = target.GetStatValue( targetStat, EffectDurationKind.All, false, true ) * ratio / 10;
			if ( greaterOrEqual ) {
				if ( sourceValue >= targetValue ) {
					return true;
				}
			} else {
				if ( sourceValue <= targetValue ) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Compares the actor's base role with the SkillCategory that matches the filter; a filter that
	/// is not a Role_ value returns false.
	/// </summary>
	public bool HasRole( ActorData actor, SkillTargetFilter filter ) {
		switch ( filter ) {
			case SkillTargetFilter.Role_Damage:
				return actor.baseData.role == SkillCategory.Damage;
			case SkillTargetFilter.Role_Heal:
				return actor.baseData.role == SkillCategory.Heal;
			case SkillTargetFilter.Role_Buff:
				return actor.baseData.role == SkillCategory.Buff;
			case SkillTargetFilter.Role_Debuff:
				return actor.baseData.role == SkillCategory.Debuff;
			case SkillTargetFilter.Role_Fabrication:
				return actor.baseData.role == SkillCategory.Fabrication;
			case SkillTargetFilter.Role_Protect:
				return actor.baseData.role == SkillCategory.Protect;
			case SkillTargetFilter.Role_Dispel:
				return actor.baseData.role == SkillCategory.Dispel;
			case SkillTargetFilter.Role_Control:
				return actor.baseData.role == SkillCategory.Control;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// Reads four battleInfo flags directly rather than counting effects, so injury and disease are
	/// not part of this check, unlike the CC_Mezz count.
	/// </summary>
	public bool HasAnyCrowdControl( ActorData actor ) {
		return actor.battleInfo.isStunned || actor.battleInfo.isRestrained || actor.battleInfo.isCursed ||
		actor.battleInfo.isSilenced;
	}

	/// <summary>
	/// Mode 0 asks whether every recorded buff result is true, mode 1 whether the latest is true,
	/// and mode -1 whether the latest is false. Example: with history true, false, true, mode 0
	/// gives false, mode 1 true and mode -1 false.
	/// </summary>
	public bool CheckBuffHistory( ActorData actor, int mode ) {
		// An empty history returns false for every mode, including -1; the guard also keeps modes
		// 1 and -1 from indexing Count - 1, which would be -1.
		if ( actor.battleInfo.buffResultHistory.Count < 1 ) {
			return false;
		}

		switch ( mode ) {
			case 0:
				for ( int i = 0; i < actor.battleInfo.buffResultHistory.Count; i++ ) {
					if ( !actor.battleInfo.buffResultHistory[i] ) {
						return false;
					}
				}
				return true;
			case 1:
				return actor.battleInfo.buffResultHistory[actor.battleInfo.buffResultHistory.Count - 1];
			case -1:
				return !actor.battleInfo.buffResultHistory[actor.battleInfo.buffResultHistory.Count - 1];
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// Returns true when any entry in the actor's judgeResults equals the judgement tied to the
	/// filter. All returns true without reading the list, even when it is empty, and Judge_Immune
	/// matches CombatJudgement.Immune_Spell.
	/// </summary>
	public bool HasJudgeResult( ActorData actor, SkillTargetFilter filter ) {
		switch ( filter ) {
			case SkillTargetFilter.All:
				return true;
			case SkillTargetFilter.Judge_Normal:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Normal ) {
						return true;
					}
				}
				// Reached only when no entry matched, and each Judge_ case falls through to the
				// final false.
				break;
			case SkillTargetFilter.Judge_Critical:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Critical ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Defence:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Defence ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Resist:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Resist ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Infect:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Infect ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Immune:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Immune_Spell ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Invincible:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Invincible ) {
						return true;
					}
				}
				break;
			case SkillTargetFilter.Judge_Absorb:
				for ( int i = 0; i < actor.battleInfo.judgeResults.Count; i++ ) {
					if ( actor.battleInfo.judgeResults[i] == CombatJudgement.Absorb ) {
						return true;
					}
				}
				break;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// Counts actors whose isAlive equals the flag, so passing false counts the dead ones; an empty
	/// list gives 0.
	/// </summary>
	public int CountByAliveState( List<ActorData> actors, bool alive ) {
		int count = 0;
		for ( int i = 0; i < actors.Count; i++ ) {
			if ( actors[i].isAlive == alive ) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Each slot indexes into actors. A slot outside 0 to 9 aborts the whole call with -1, even if
	/// earlier slots were valid. Dead actors are skipped and do not add to the divisor.
	/// </summary>
	public int GetAverageHpPercent( List<ActorData> actors, List<int> slots ) {
		int totalPercent = 0;
		int aliveCount = 0;
		int curHp,maxHp;
		for ( int i = 0; i < slots.Count; i++ ) {
			if ( slots[i] < 0 || slots[i] > 9 ) {
				return -1;
			}

			if ( actors[slots[i]].isAlive ) {
				curHp = actors[slots[i]].statData.curHP;
				maxHp = actors[slots[i]].GetStatValue( StatType.MaxHp, EffectDurationKind.All, false, true );

				// Each actor's percentage is truncated before it is summed, for example 350 of
				// 1000 HP gives 35 and 100 of 300 gives 33. Mathf.Max keeps a max HP of 0 or below
				// from dividing by zero.
				totalPercent += curHp * 100 / Mathf.Max( maxHp, 1 );
				aliveCount++;
			}
		}

		// Returns 0 when no listed actor is alive, and also when every alive actor truncates to 0
		// percent, such as 5 of 1000 HP. Otherwise it returns the integer mean: 35 and 80 give 115
		// / 2, which is 57.
		if ( totalPercent == 0 || aliveCount == 0 ) {
			return 0;
		} else {
			return totalPercent / aliveCount;
		}
	}
}
