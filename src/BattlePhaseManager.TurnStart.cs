/*
 * Runs the start of each battle turn, along with the slot-direction, adjacency and
 * element-advantage helpers it uses. RunStageSkillPhase counts down the stage skill slots, fires
 * the ones that reach zero as manager skills, and can add a new random slot. RunActorTurnRoutine
 * adds stamina until a companion is ready, stores it in companionActor and rotates that side's
 * slots. RunRoundRoutine reads companionActor without a null check, so it needs that routine to
 * have run first. It then updates the turn counters and plans the manager, party and caster
 * turn-start skills through the shared SkillEntries and SkillRecords lists.
 */
using StageSkillSlot = BattlePhaseManager.ShotIndexPair;
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	/// <summary>
	/// A target in a lower display slot than the caster can be attacked and one in a higher slot
	/// cannot: caster 3 and target 1 give -2, so true, while caster 1 and target 3 give 2, so
	/// false. In the same slot, allies are blocked only at slot 4, and enemies and bosses only at
	/// slot 0. Any other actor type reports an error and returns false.
	/// </summary>
	private bool CanAttackInDirection(CompanionActor caster, CompanionActor target)
	{
		int displaySlotIndex = target.displaySlotIndex;
		int displaySlotIndex2 = caster.displaySlotIndex;
		if (displaySlotIndex - displaySlotIndex2 != 0)
		{
			return displaySlotIndex - displaySlotIndex2 < 0;
		}
		if (caster.actorType == CompanionActor.ActorType.Ally)
		{
			if (displaySlotIndex2 == 4 && displaySlotIndex == 4)
			{
				return false;
			}
			return true;
		}
		if (caster.actorType == CompanionActor.ActorType.Enemy)
		{
			if (displaySlotIndex2 == 0 && displaySlotIndex == 0)
			{
				return false;
			}
			return true;
		}
		if (caster.actorType == CompanionActor.ActorType.Boss)
		{
			if (displaySlotIndex2 == 0 && displaySlotIndex == 0)
			{
				return false;
			}
			return true;
		}
		string text = string.Format("공격 할 수 없는 방향 입니다 Caster : {0}({1}), Target : {2}({3})", caster.spawnListIndex, caster.actorType, target.spawnListIndex, target.actorType);
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, text, 1);
		return false;
	}

	/// <summary>
	/// Uses the same slot comparison and per-type same-slot rules as CanAttackInDirection, with the
	/// same error for other actor types.
	/// </summary>
	private bool CanAttackInDirectionAlt(CompanionActor caster, CompanionActor target)
	{
		int displaySlotIndex = target.displaySlotIndex;
		int displaySlotIndex2 = caster.displaySlotIndex;
		if (displaySlotIndex - displaySlotIndex2 != 0)
		{
			return displaySlotIndex - displaySlotIndex2 < 0;
		}
		if (caster.actorType == CompanionActor.ActorType.Ally)
		{
			if (displaySlotIndex2 == 4 && displaySlotIndex == 4)
			{
				return false;
			}
			return true;
		}
		if (caster.actorType == CompanionActor.ActorType.Enemy)
		{
			if (displaySlotIndex2 == 0 && displaySlotIndex == 0)
			{
				return false;
			}
			return true;
		}
		if (caster.actorType == CompanionActor.ActorType.Boss)
		{
			if (displaySlotIndex2 == 0 && displaySlotIndex == 0)
			{
				return false;
			}
			return true;
		}
		string text = string.Format("공격 할 수 없는 방향 입니다 Caster : {0}({1}), Target : {2}({3})", caster.spawnListIndex, caster.actorType, target.spawnListIndex, target.actorType);
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, text, 1);
		return false;
	}

	/// <summary>
	/// Treats the display slots as a row from 0 to 4, so the ends have one neighbour and the middle
	/// slots two: slot 2 gives [1, 3]. A slot outside 0–4 gives an empty list.
	/// </summary>
	private List<int> GetAdjacentSlots(CompanionActor actor)
	{
		List<int> list = new List<int>();
		switch (actor.displaySlotIndex)
		{
		case 0:
			list.Add(1);
			break;
		case 1:
			list.Add(0);
			list.Add(2);
			break;
		case 2:
			list.Add(1);
			list.Add(3);
			break;
		case 3:
			list.Add(2);
			list.Add(4);
			break;
		case 4:
			list.Add(3);
			break;
		}
		return list;
	}

	/// <summary>
	/// Reduces the caster and target elements to +1 (advantage), -1 (disadvantage) or 0, then maps
	/// that to an Element2 value. Enemy targeting uses the Random variants and every other mode
	/// uses the plain ones.
	/// </summary>
	private ElementAttack.Element2 GetElementAdvantage(TargetingMode targetingMode, CompanionActor caster, CompanionActor target)
	{
		CompanionActor pCasterActor = caster;
		CompanionActor pTargetActor = target;
		Func<int> func = () =>
		{
			// Ally against ally is always neutral, whatever the elements are.
			if (pCasterActor.actorType == CompanionActor.ActorType.Ally && pTargetActor.actorType == CompanionActor.ActorType.Ally)
			{
				return 0;
			}
			// Fire beats Wood and loses to Water, Water beats Fire and loses to Wood, and Wood
			// beats Water and loses to Fire. Light and Dark each beat the other and are neutral
			// against everything else.
			switch (pCasterActor.GetOriginalData().baseData.element)
			{
			case ElementType.Fire:
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Water)
				{
					return -1;
				}
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Wood)
				{
					return 1;
				}
				return 0;
			case ElementType.Water:
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Fire)
				{
					return 1;
				}
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Wood)
				{
					return -1;
				}
				return 0;
			case ElementType.Wood:
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Fire)
				{
					return -1;
				}
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Water)
				{
					return 1;
				}
				return 0;
			case ElementType.Light:
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Dark)
				{
					return 1;
				}
				return 0;
			case ElementType.Dark:
				if (pTargetActor.GetOriginalData().baseData.element == ElementType.Light)
				{
					return 1;
				}
				return 0;
			// An element with no case here is reported as an enum-setting error and treated as
			// neutral.
			default:
			{
				string text = string.Format("{0}-{1}, {2}-{3} 설정이 되어 있지 않습니다", pCasterActor.actorType, pCasterActor.GetOriginalData().baseData.element, pTargetActor.actorType, pTargetActor.GetOriginalData().baseData.element);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, text, 1);
				return 0;
			}
			}
		};
		int num = func();
		if (targetingMode == TargetingMode.EnemyTargeting)
		{
			if (num == 1)
			{
				return ElementAttack.Element2.Element_Advantage_Random;
			}
			if (num == -1)
			{
				return ElementAttack.Element2.Element_Disadvantage_Random;
			}
			if (num == 0)
			{
				return ElementAttack.Element2.Element_Common_Random;
			}
		}
		else
		{
			if (num == 1)
			{
				return ElementAttack.Element2.Element_Advantage;
			}
			if (num == -1)
			{
				return ElementAttack.Element2.Element_Disadvantage;
			}
			if (num == 0)
			{
				return ElementAttack.Element2.Element_Common;
			}
		}
		string message = string.Format("Adeventage {0}은 설정이 되어 있지 않습니다", num);
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
		return ElementAttack.Element2.Element_Advantage;
	}

	/// <summary>
	/// Each turn, every stage slot's secondaryIndex acts as a countdown and its primaryIndex as the
	/// skill id to cast when the countdown runs out.
	/// </summary>
	private IEnumerator RunStageSkillPhase()
	{
		BattlePlayDlg battleDlgOld = UiHelper.GetDialog<BattlePlayDlg>();
		PlaceholderActor.InitSkillFirstTurnCount();
		PlaceholderActor.RefreshSkillTurnCount();
		PlaceholderActor.SynchronizeSkillCooldown(GetTotalTurnCount());
		// This count is taken before expired slots are removed, so slots that expire this turn
		// still count toward the cap of three. With three slots and one expiring, no new slot is
		// added this turn.
		int createStageSkillCount = StageSkillSlots.Count;
		ExpiredSkillSlots.Clear();
		int i;
		for (i = 0; i < StageSkillSlots.Count; i++)
		{
			// Clamping at zero means a slot already at zero is found expired again rather than
			// going negative.
			StageSkillSlots[i].secondaryIndex = Mathf.Max(0, StageSkillSlots[i].secondaryIndex - 1);
			if (StageSkillSlots[i].secondaryIndex == 0)
			{
				ExpiredSkillSlots.Add(StageSkillSlots[i]);
			}
		}
		// The one-second waits here and after each removal pace the stage skills on screen.
		yield return new WaitForSeconds(1f);
		// i is advanced only at the end of the body, after every yield, so each expired slot is
		// fully played before the next one.
		for (i = 0; i < ExpiredSkillSlots.Count; )
		{
			StageSkillSlots.Remove(ExpiredSkillSlots[i]);
			yield return new WaitForSeconds(1f);
			BattleActiveSkillListManager.SkillListPhase skillListPhase = BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager;
			PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(skillListPhase);
			// The expired skill is queued as a single manager-cast slot on the turn-manager list,
			// which is cleared first so only this skill is planned.
			CombatSlot combatSlot = new CombatSlot
			{
				priority = CombatSlot.UnsetValue,
				skillId = ExpiredSkillSlots[i].primaryIndex,
				aiState = BattleAIManager.CasterGroup.Manager
			};
			PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(skillListPhase, combatSlot);
			currentSkillInput = BattleEventType.TurnStartManager;
			ActiveSide = BattleAIManager.CasterGroup.Manager;
			ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(skillListPhase);
			// These result lists are cleared before planning so that the lists read back
			// afterwards hold only this skill's effects and buffs.
			PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
			PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
			PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
			List<BattleSkillManager.EffectParams> battleLogList = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
			List<BattleSkillManager.EffectSummary> fireFxLogList = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
			// A route is built only when there are effect entries. Buff records with no effect
			// entries are not played.
			if (battleLogList.Count != 0)
			{
				BattleRouteManager.RouteData routeData = new BattleRouteManager.RouteData();
				routeData.Effects.AddRange(battleLogList);
				routeData.Buffs.AddRange(fireFxLogList);
				yield return CreateRouteRoutine(routeData);
			}
			i++;
		}
		if (createStageSkillCount < 3)
		{
			StageSkillSlot item = new StageSkillSlot();
			StageSkillSlots.Add(item);
			// Random.Range with int arguments excludes the upper bound, so the index covers every
			// entry in StageIds.
			int index = UnityEngine.Random.Range(0, PELRINEXMonoSingleton<BattleStageManager>.Instance.StageIds.Count);
			SkillData data = Singleton<SkillTable3>.Instance.GetSkill(PELRINEXMonoSingleton<BattleStageManager>.Instance.StageIds[index]);
			item.primaryIndex = data.Index;
			// The new slot's countdown starts at the skill's CoolDown, so it fires after that many
			// stage phases.
			item.secondaryIndex = data.CoolDown;
		}
		yield return null;
	}

	private IEnumerator WaitOneFrame()
	{
		yield return null;
	}

	/// <summary>
	/// Leaves companionActor set to the first companion with full action stamina, then points the
	/// matching side's slot index at it.
	/// </summary>
	private IEnumerator RunActorTurnRoutine()
	{
		BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
		companionActor = null;
		PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.SortCompanions(companionActors);
		// The order list must finish re-sorting before the first ready companion is read.
		while (PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isUpdate)
		{
			yield return null;
		}
		companionActor = PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.GetFirstReadyCompanion();
		if (!(companionActor != null) || !companionActor.isMaxActionStamina)
		{
			float deltaTime = 0f;
			while (true)
			{
				// In timed mode, stamina is added only after SpeedIncreaseDuration seconds have
				// built up from frame deltas. Each time that happens, up to DefaultShotCount speed
				// ticks are applied, stopping as soon as a companion is ready.
				if (battleScriptable.IsCompanionEnabled)
				{
					if (deltaTime >= battleScriptable.SpeedIncreaseDuration)
					{
						deltaTime = 0f;
						for (int i = 0; i < battleScriptable.DefaultShotCount; i++)
						{
							for (int j = 0; j < companionActors.Count; j++)
							{
								if (companionActors[j].isAlive)
								{
									companionActors[j].AddStaminaBySpeed();
								}
							}
							companionActor = PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.GetFirstReadyCompanion();
							if (companionActor != null && companionActor.isMaxActionStamina)
							{
								break;
							}
						}
						if (companionActor != null && companionActor.isMaxActionStamina)
						{
							break;
						}
					}
					deltaTime += Time.deltaTime;
					yield return null;
					continue;
				}
				// Without timed mode, the loop adds stamina with no yield between ticks, so a
				// ready companion is found within the same frame.
				for (int k = 0; k < companionActors.Count; k++)
				{
					if (companionActors[k].isAlive)
					{
						companionActors[k].AddStaminaBySpeed();
					}
				}
				companionActor = PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.GetFirstReadyCompanion();
				if (companionActor != null && companionActor.isMaxActionStamina)
				{
					break;
				}
			}
		}
		// A totalSlotIndex below ActorList.Count puts the companion in the first-listed group.
		// IsSecondSideFirst swaps which setter that group uses: with ActorList.Count 5, index 2
		// and IsSecondSideFirst false, SetEnemySlotIndex is called.
		if (companionActor.GetOriginalData().totalSlotIndex < ActorList.Count)
		{
			if (IsSecondSideFirst)
			{
				SetAllySlotIndex(companionActor.spawnListIndex);
			}
			else
			{
				SetEnemySlotIndex(companionActor.spawnListIndex);
			}
		}
		else if (IsSecondSideFirst)
		{
			SetEnemySlotIndex(companionActor.spawnListIndex);
		}
		else
		{
			SetAllySlotIndex(companionActor.spawnListIndex);
		}
		// The routine ends only after the slot rotation finishes, so a caller yielding on it
		// resumes with the slots in place.
		while (PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.isRotate)
		{
			yield return null;
		}
	}

	private IEnumerator RunRoundRoutine()
	{
		// The total turn is counted before the interval checks, so with an interval of 3 the
		// ultimate and awaken grants happen on turns 3, 6, 9 and so on.
		totalTurnCount++;
		// The acting companion is on the first side when its totalSlotIndex is below the active
		// spawn count. This sets which side's counter, caster group and party skill list are used
		// this turn.
		IsFirstSide = companionActor.GetOriginalData().totalSlotIndex < ActiveSpawnList.GetSpawnCount();
		if (IsFirstSide)
		{
			firstTurnCount++;
		}
		else
		{
			secondTurnCount++;
		}
		ActiveSide = ((!IsFirstSide) ? BattleAIManager.CasterGroup.SecondParty : BattleAIManager.CasterGroup.FirstParty);
		if (totalTurnCount % UltimateTurnInterval == 0)
		{
			PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.OnAiActionStarted(ActiveSide, 1);
		}
		if (totalTurnCount % AwakenTurnInterval == 0)
		{
			PELRINEXMonoSingleton<BattleAwakenManager>.Instance.SetAwakenCount(ActiveSide, 1);
		}
		BattlePlayDlg battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();
		battlePlayDlg.ObsoleteSetTurnCount(PELRINEXMonoSingleton<BattleAwakenManager>.Instance.GetAwakenCount(ActiveSide));
		PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager);
		// Only the placeholder's turn-start slots whose skill type is ManagerSkill are queued for
		// the manager phase.
		foreach (CombatSlot item in PlaceholderActor.GetSkillSlots(BattleEventType.TurnStartManager))
		{
			SkillData selectedSkillData = Singleton<SkillTable3>.Instance.GetSkill(item.skillId);
			if (selectedSkillData.SkillType == SkillFilter.ManagerSkill)
			{
				PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager, item);
			}
		}
		PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
		PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
		currentSkillInput = BattleEventType.TurnStartManager;
		ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager);
		PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
		// The manager-phase results are sent out and the order index is reset before the lists are
		// cleared for the party phase.
		DispatchSkillLogs(ref PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries, ref PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords);
		ResetOrderIndex();
		PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
		PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
		currentSkillInput = BattleEventType.TurnStartParty;
		ActiveSkills = ((!IsFirstSide) ? PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillSecondParty) : PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillFirstParty));
		// The party-phase results are not cleared before the caster phase, so the final
		// DispatchSkillLogs sends party and caster results together.
		PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, companionActor.GetOriginalData().totalSlotIndex);
		currentSkillInput = BattleEventType.TurnStartCaster;
		PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster);
		// Of the caster's own turn-start slots, only awaken passive skills are queued for the
		// caster phase.
		using (List<CombatSlot>.Enumerator enumerator2 = companionActor.GetOriginalData().GetSkillSlots(currentSkillInput).GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				CombatSlot current2 = enumerator2.Current;
				SkillData selectedSkillData2 = Singleton<SkillTable3>.Instance.GetSkill(current2.skillId);
				if (selectedSkillData2.SkillType == SkillFilter.AwakenPassiveSkill)
				{
					PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster, current2);
				}
			}
		}
		ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster);
		// Passives are applied to both the original and the current data before the caster's
		// skills are planned.
		companionActor.GetOriginalData().ApplyPassives();
		companionActor.GetCurrentData().ApplyPassives();
		PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, companionActor.GetOriginalData().totalSlotIndex);
		List<BattleSkillManager.EffectParams> battleLogList = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
		List<BattleSkillManager.EffectSummary> fireFxLogList = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
		DispatchSkillLogs(ref battleLogList, ref fireFxLogList);
		yield return null;
	}
}
