/*
 * Turns one combat judgement result into a timed visual and sound routine, or a set of such
 * routines, started on this manager. TriggerEffect and TriggerOnlySoundEffect find the caster and
 * the target in _frontTextTriggerCompanionList and read timing and amounts out of the
 * TargetResult. They then start a coroutine built by one of the Co_ factories. Each factory either
 * fills the fields of a routine object (SkillPhaseEnumerator, DamageState, SkillPhaseEnumerator2)
 * and sets it to report to this manager, or hands back the enumerator of another phase method. No
 * factory runs anything itself; work begins only once StartCoroutine is given the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using System.Linq;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	/// <summary>
	/// Chooses a routine from judge.effType and starts it, so each effect type maps to exactly one
	/// factory. Types that are not listed only produce a warning.
	/// </summary>
	void TriggerEffect(SkillFilter effPattern, TargetResult judge, int index, int applyPowerVal)
	{
		TargetResult effTarget = judge;
		// The caster is optional: with five companions in the list, index 2 yields entry 2, while
		// index 5 leaves it null, and that null is passed on to whichever routine is started.
		CompanionActor activeTriggerCompanion = null;
		if (this._frontTextTriggerCompanionList.Count > index)
		{
			activeTriggerCompanion = _frontTextTriggerCompanionList[index];
		}

		// Unlike the caster lookup, slot is used as an index with no range check, so it must be a
		// valid index into the list.
		CompanionActor triggerTarget = _frontTextTriggerCompanionList[effTarget.slot];
		// TargetResult fields are reused as parameters here. duration is the start frame, damage
		// is the shot display index, healing is the value applied and cost is the value shown. For
		// example, duration 12, damage 3, healing 450 and cost 500 start the routine at frame 12
		// with display 3, applying 450 and showing 500.
		int start_frame = effTarget.duration;
		int skillShotDisplayIndex = effTarget.damage;
		int appliedPowerVal = effTarget.healing;
		int displayPowerVal = effTarget.cost;
		CombatJudgement judgeType = effTarget.judgeType;
		// Revive acts only on a dead target and every other type only on a living one, so a Revive
		// aimed at a living companion, or a Heal aimed at a dead one, returns before any routine
		// is started.
		if ((triggerTarget.isAlive == true && effTarget.effType == EffectCatalog.EffType.Revive) ||
		    (triggerTarget.isAlive == false && effTarget.effType != EffectCatalog.EffType.Revive) )
		{
			return;
		}
		switch (effTarget.effType)
		{
			case EffectCatalog.EffType.Damage:
			{
				// The CallSpell pattern sends damage through PlayDamageEffect, while every other
				// pattern builds a DamageState object.
				if (effPattern != SkillFilter.CallSpell)
					this.StartCoroutine(Co_OneToOneDamageTriggerToShotData(start_frame, 
						skillShotDisplayIndex, 
						effTarget.judgeType, 
						activeTriggerCompanion,
						triggerTarget,
						effTarget,
						appliedPowerVal,
						displayPowerVal));
				else
					this.StartCoroutine(Co_SpellToOneDamageTriggerToShotData(start_frame,
						skillShotDisplayIndex,
						effTarget.judgeType,
						activeTriggerCompanion,
						triggerTarget,
						effTarget,
						appliedPowerVal,
						displayPowerVal));
				break;
			}
			case EffectCatalog.EffType.Heal:
			{

				this.StartCoroutine(Co_OneToOneHealTriggerToShotData(start_frame,
					skillShotDisplayIndex,
					effTarget.judgeType,
					activeTriggerCompanion, 
					triggerTarget,
					effTarget,
					appliedPowerVal,
					displayPowerVal));
				break;
			}
			// Both the normal and the ultimate call types reach the same judge display routine.
			// judge.judgeType equals the judgeType read above, because effTarget is taken from
			// judge and neither changes in between.
			case EffectCatalog.EffType.Call_NormalSkill:
			{
				this.StartCoroutine(Co_OneToOneCallNormalSkillTrigger(start_frame, 
					skillShotDisplayIndex, 
					judge.judgeType, 
					judge,
					activeTriggerCompanion, 
					triggerTarget));
				break;
			}
			case EffectCatalog.EffType.Call_UltimateSkill:
			{
				this.StartCoroutine(Co_OneToOneCallNormalSkillTrigger(start_frame, 
					skillShotDisplayIndex, 
					judge.judgeType, 
					judge,
					activeTriggerCompanion,
					triggerTarget));
				break;
			}
			case EffectCatalog.EffType.Revive:
			{
				this.StartCoroutine(Co_OneToOneReviveTriggerToShotData(start_frame, 
					skillShotDisplayIndex, 
					effTarget.judgeType, 
					effTarget,
					activeTriggerCompanion, 
					triggerTarget,
					appliedPowerVal,
					displayPowerVal));
				break;
			}
			// Each Up/Down pair shares one routine, and only the SpellKind argument differs
			// between pairs. The amount is appliedPowerVal, so the direction has to be read from
			// the judge that is passed along.
			case EffectCatalog.EffType.All_Spell_Turn_Up:
			case EffectCatalog.EffType.All_Spell_Turn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddBuffAndDebuffTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SpellKind.AllSpell, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.All_Buff_Turn_Up:
			case EffectCatalog.EffType.All_Buff_Turn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddBuffAndDebuffTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SpellKind.Buff, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.All_Debuff_Turn_Up:
			case EffectCatalog.EffType.All_Debuff_Turn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddBuffAndDebuffTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SpellKind.Debuff, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.All_Neutral_Turn_Up:
			case EffectCatalog.EffType.All_Neutral_Turn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddBuffAndDebuffTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SpellKind.Neutral, appliedPowerVal));
				break;
			}
			// The same pairing scheme as the turn effects, with a SkillFilter choosing which skill
			// group's cooldown is adjusted.
			case EffectCatalog.EffType.All_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.All_Skill_CoolDownTurn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddSkillCoolDownTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SkillFilter.All, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddSkillCoolDownTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SkillFilter.AwakenExpSkill, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddSkillCoolDownTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SkillFilter.AwakenPassiveSkill, appliedPowerVal));
				break;
			}
			case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Down:
			{
				this.StartCoroutine(Co_OneToOne_AddSkillCoolDownTurnToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, SkillFilter.UniqueSkill, appliedPowerVal));
				break;
			}
			// All three experience variants, including the random one, go to a single routine. The
			// amount comes from appliedPowerVal, and any direction or randomness has to come from the
			// judge.
			case EffectCatalog.EffType.AwakenExp_Up:
			case EffectCatalog.EffType.AwakenExp_Down:
			case EffectCatalog.EffType.AwakenExp_Rnd_Up:
			{
				this.StartCoroutine(Co_OneToOne_AdjustAwakenExpToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType, appliedPowerVal));
				break;
			}
			// No amount is passed for the throw types; the routine gets the judge, whose effType
			// still tells which kind of effect is thrown.
			case EffectCatalog.EffType.Throw_AnySpell:
			case EffectCatalog.EffType.Throw_AnyDebuff:
			case EffectCatalog.EffType.Throw_AnyBuff:
			case EffectCatalog.EffType.Throw_AnyNeutral:
			{
				this.StartCoroutine(Co_OneToOne_ThrowEffectToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType));
				break;
			}
			// Like the throw types, the four snatch variants are told apart only through the judge
			// passed to the routine.
			case EffectCatalog.EffType.Snatch_AnySpell:
			case EffectCatalog.EffType.Snatch_AnyDebuff:
			case EffectCatalog.EffType.Snatch_AnyBuff:
			case EffectCatalog.EffType.Snatch_AnyNeutral:
			{
				this.StartCoroutine(Co_OneToOne_SnatchEffectToShotData(start_frame, skillShotDisplayIndex, judge, activeTriggerCompanion, triggerTarget, judgeType));
				break;
			}
			// The hp-ratio and custom-hp types pass both the applied and the displayed value
			// through, together with effTarget.
			case EffectCatalog.EffType.SameRatio_CurHp:
			{
				this.StartCoroutine(Co_OneToOneSameRatioCurHp(start_frame,
					skillShotDisplayIndex,
					effTarget.judgeType,
					activeTriggerCompanion,
					triggerTarget,
					effTarget,
					appliedPowerVal,
					displayPowerVal));
				break;
			}
			case EffectCatalog.EffType.Customize_CurHp:
			{
				this.StartCoroutine(Co_OneToOne_CustomizeCurHp(start_frame, 
					skillShotDisplayIndex, 
					effTarget.judgeType,
					activeTriggerCompanion, 
					triggerTarget,
					effTarget,
					appliedPowerVal,
					displayPowerVal));
				break;
			} 
			// Up and Down share one routine, and appliedPowerVal carries the amount.
			case EffectCatalog.EffType.Action_Stamina_Up:
			case EffectCatalog.EffType.Action_Stamina_Down:
			{
				this.StartCoroutine(Co_OneToOneActionStamina(start_frame,
					skillShotDisplayIndex,
					effTarget,
					activeTriggerCompanion,
					triggerTarget,
					effTarget.judgeType,
					appliedPowerVal)
				);
				break;
			}
			
			// No routine starts here. The warning is written only when a caster was found. It
			// names judge.spellKind, the effect type's enum name and value, the caster's actor
			// type and total slot index, and the target slot.
			default:
				if(activeTriggerCompanion != null)
				{
					string msg = string.Format("EffPattern : {0}, EffType {1} : {2}, Caster{3} : {4}, Target : {5} 은 Instant에서 처리 되고 있지 않습니다", 
						judge.spellKind, judge.effType.GetType().Name, judge.effType, activeTriggerCompanion.actorType, activeTriggerCompanion.GetOriginalData().totalSlotIndex, judge.slot);
					Debug.LogWarning(msg);
				}
				break;
		}
	}

	/// <summary>
	/// A cut-down version of TriggerEffect that plays only the judge sequence for a result. It uses
	/// the same caster lookup and field reading, but reads no power values.
	/// </summary>
	private void TriggerOnlySoundEffect(TargetResult judge, int index)
	{
		TargetResult effTarget = judge;
		CompanionActor casterCompanion = null;
		if (this._frontTextTriggerCompanionList.Count > index)
		{
			casterCompanion = _frontTextTriggerCompanionList[index];
		}

		CompanionActor triggerTarget = _frontTextTriggerCompanionList[effTarget.slot];
		int start_frame = effTarget.duration;
		int skillShotFxIndex = effTarget.damage;
		// There is no Revive exception here, so a dead target never gets this sequence, whatever
		// the effect type.
		if (triggerTarget.isAlive)
		{
			this.StartCoroutine(Co_OnlySound(start_frame,
				skillShotFxIndex,
				effTarget,
				casterCompanion,
				triggerTarget,
				effTarget.judgeType))
			;
		}
	}

	/// <summary>
	/// Returns a SkillPhaseEnumerator with its inputs filled in. The object is itself the
	/// IEnumerator, and owner points it back at this manager. The target list and the fire frame
	/// list are passed by reference, not copied.
	/// </summary>
	private IEnumerator Co_SkillFireToTargets(int skillIndex, CompanionActor casterActor, CompanionActor targetActor, List<CompanionActor> targetActorList, List<int> targetFireFrameList)
	{
		SkillPhaseEnumerator routine = new SkillPhaseEnumerator();
		routine.pSkillIndex = skillIndex;
		routine.pCasterActor = casterActor;
		routine.pTargetActor = targetActor;
		routine.pTargetFireFrameList = targetFireFrameList;
		routine.pTargetActorList = targetActorList;
		routine.owner = this;
		return routine;
	}

	/// <summary>
	/// The damage routine is a DamageState object instead of a phase method. It gets the caster,
	/// timing, both values and the judgement type, and Owner links it back to this manager.
	/// </summary>
	private IEnumerator Co_OneToOneDamageTriggerToShotData(int frame, int skillShotFxIndex, CombatJudgement judgeType, CompanionActor casterActor, CompanionActor targetActor, TargetResult targetData, int applyPowerVal, int displayPowerValue)
	{
		DamageState routine = new DamageState();
		routine.pCasterActor = casterActor;
		routine.pFrame = frame;
		routine.pSkillShotFxIndex = skillShotFxIndex;
		routine.pApplyPowerVal = applyPowerVal;
		routine.pTargetActor = targetActor;
		routine.pJudgeType = judgeType;
		routine.pDisplayPowerValue = displayPowerValue;
		routine.Owner = this;
		return routine;
	}

	/// <summary>
	/// Like most factories below, this one only returns the enumerator of a phase method, and its
	/// arguments are reordered to fit that method's signature.
	/// </summary>
	private IEnumerator Co_SpellToOneDamageTriggerToShotData(int frame, int skillShotFxIndex, CombatJudgement judgeType, CompanionActor casterActor, CompanionActor targetActor, TargetResult targetData, int applyPowerVal, int displayPowerVal)
	{
		return PlayDamageEffect(casterActor, frame, skillShotFxIndex, judgeType, targetActor, applyPowerVal, displayPowerVal);
	}

	/// <summary>
	/// Heal is shown through ShowDamageText, which gets both the applied and the displayed value so
	/// the two can differ.
	/// </summary>
	private IEnumerator Co_OneToOneHealTriggerToShotData(int frame, int skillShotDisplayIndex, CombatJudgement judgeType, CompanionActor casterActor, CompanionActor targetActor, TargetResult targetData, int applyPowerVal, int displayPowerVal)
	{
		return ShowDamageText(casterActor, targetActor, frame, skillShotDisplayIndex, applyPowerVal, judgeType, displayPowerVal);
	}

	/// <summary>
	/// targetData goes to ShowJudge so that the judge display can read the full result.
	/// </summary>
	private IEnumerator Co_OneToOneCallNormalSkillTrigger(int frame, int skillShotDisplayIndex, CombatJudgement judgeType, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor)
	{
		return ShowJudge(casterActor, targetActor, frame, skillShotDisplayIndex, judgeType, targetData);
	}

	/// <summary>
	/// ReviveTargetPhase takes the judgement type first and the caster after the target, which is
	/// the reverse of the order this factory receives them in.
	/// </summary>
	private IEnumerator Co_OneToOneReviveTriggerToShotData(int frame, int skillShotDisplayIndex, CombatJudgement judgeType, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, int applyPowerVal, int displayPowerVal)
	{
		return ReviveTargetPhase(judgeType, skillShotDisplayIndex, applyPowerVal, targetActor, casterActor, frame, targetData);
	}

	/// <summary>
	/// Builds a stun effect from a caster, a frame and a display index; it needs no judgement type
	/// or amount.
	/// </summary>
	private IEnumerator Co_OneToOneSimpleCall(int frame, int skillShotDisplayIndex, CompanionActor casterActor, CompanionActor targetActor)
	{
		return PlayStunEffect(casterActor, frame, skillShotDisplayIndex, targetActor);
	}

	/// <summary>
	/// spellType chooses the category whose turns are changed, and targetData holds the rest of the
	/// result.
	/// </summary>
	private IEnumerator Co_OneToOne_AddBuffAndDebuffTurnToShotData(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType, SpellKind spellType, int applyPowerVal)
	{
		return PlaySpellEffect(casterActor, frame, skillShotDisplayIndex, judgeType, targetActor, targetData, spellType, applyPowerVal);
	}

	/// <summary>
	/// skillType limits the cooldown change to one skill group, or to all of them when it is
	/// SkillFilter.All.
	/// </summary>
	private IEnumerator Co_OneToOne_AddSkillCoolDownTurnToShotData(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType, SkillFilter skillType, int applyPowerVal)
	{
		return _MulUltimateSkillCustomize(skillShotDisplayIndex, frame, casterActor, judgeType, targetActor, targetData, skillType, applyPowerVal);
	}

	/// <summary>
	/// Only the amount and the timing reach QuestApplyEffect; targetData is not handed on.
	/// </summary>
	private IEnumerator Co_OneToOne_AdjustAwakenExpToShotData(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType, int applyPowerVal)
	{
		return QuestApplyEffect(casterActor, frame, skillShotDisplayIndex, judgeType, targetActor, applyPowerVal);
	}

	/// <summary>
	/// Fills a SkillPhaseEnumerator2 in the same way as the other routine objects, keeping the
	/// whole targetData so that the routine can see which effect is thrown.
	/// </summary>
	private IEnumerator Co_OneToOne_ThrowEffectToShotData(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType)
	{
		SkillPhaseEnumerator2 routine = new SkillPhaseEnumerator2();
		routine.pCasterActor = casterActor;
		routine.pFrame = frame;
		routine.pSkillShotDisplayIndex = skillShotDisplayIndex;
		routine.pJudgeType = judgeType;
		routine.pTargetActor = targetActor;
		routine.pTargetData = targetData;
		routine.owner = this;
		return routine;
	}

	/// <summary>
	/// The snatch factory passes targetData on whole, for the same reason as the throw factory.
	/// </summary>
	private IEnumerator Co_OneToOne_SnatchEffectToShotData(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType)
	{
		return _MulNormalAttackCustomize(skillShotDisplayIndex, frame, casterActor, judgeType, targetActor, targetData);
	}

	/// <summary>
	/// Argument order matches SameRatioHpPhase, which also takes the judgement type first.
	/// </summary>
	private IEnumerator Co_OneToOneSameRatioCurHp(int frame, int skillShotDisplayIndex, CombatJudgement judgeType, CompanionActor casterActor, CompanionActor targetActor, TargetResult targetData, int applyPowerVal, int displayPowerVal)
	{
		return SameRatioHpPhase(judgeType, skillShotDisplayIndex, applyPowerVal, targetActor, casterActor, frame, targetData);
	}

	/// <summary>
	/// ShowApplyPower gets the applied value and targetData, but not the displayed value.
	/// </summary>
	private IEnumerator Co_OneToOne_CustomizeCurHp(int frame, int skillShotDisplayIndex, CombatJudgement judgeType, CompanionActor casterActor, CompanionActor targetActor, TargetResult targetData, int applyPowerVal, int displayPowerVal)
	{
		return ShowApplyPower(casterActor, targetActor, frame, skillShotDisplayIndex, applyPowerVal, judgeType, targetData);
	}

	/// <summary>
	/// Stamina changes go through QuestCompleteEffect with the amount and the full result.
	/// </summary>
	private IEnumerator Co_OneToOneActionStamina(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType, int applyPowerVal)
	{
		return QuestCompleteEffect(casterActor, frame, skillShotDisplayIndex, applyPowerVal, targetActor, judgeType, targetData);
	}

	/// <summary>
	/// Returns the PlayJudgeSequence enumerator for TriggerOnlySoundEffect, using the same timing
	/// and display index values as the full effect routines.
	/// </summary>
	private IEnumerator Co_OnlySound(int frame, int skillShotDisplayIndex, TargetResult targetData, CompanionActor casterActor, CompanionActor targetActor, CombatJudgement judgeType)
	{
		return PlayJudgeSequence(casterActor, targetActor, skillShotDisplayIndex, judgeType, frame, targetData);
	}
}
