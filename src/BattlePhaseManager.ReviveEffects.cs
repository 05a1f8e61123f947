/*
 * Two coroutines stage what the player sees for a revive result and for a same-ratio HP result on
 * one target actor. Each raises runningPresentationCount, waits for the caster's ultimate-skill
 * state to clear and then for a frame delay, and plays the skill's hit effect. After six more
 * frames it shows spell info and an optional infect effect when the power is positive, or a
 * judgement effect when it is zero or negative. It then applies the outcome to the actor and waits
 * until the started effects and the actor's motion finish before lowering the count. Effect data
 * and sounds come from SkillTable2 by index, and an index of 0 skips that effect or sound.
 */
using TargetData = BattlePhaseManager.TargetResult;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using PELRINEX.Libs;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	/// <summary>
	/// Coroutine for one revive result on one target. runningPresentationCount goes up on entry and
	/// down only at the final line, so a nonzero count means at least one of these phases is still
	/// running; stopping the coroutine early leaves the count raised.
	/// </summary>
	private IEnumerator ReviveTargetPhase(CombatJudgement pJudgeType, int pSkillShotDisplayIndex, int pApplyPowerVal, CompanionActor pTargetActor, CompanionActor pCasterActor, int pFrame, TargetData pTargetData)
	{
		// The count is raised before the first yield, so it already reads nonzero while the
		// coroutine waits on the caster.
		this.runningPresentationCount++;
		EffectData2 skillShotDisplay = null;
		BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
		if (pCasterActor != null)
		{
			// A null caster skips this wait. Otherwise the pFrame delay below starts counting only
			// once the caster's ultimate state is back to 0.
			while (pCasterActor.currentUltimateSkillState != 0)
			{
				yield return null;
			}
		}
		yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));
		// An index of 0 leaves skillShotDisplay null, which skips both the hit effect and the
		// later wait on it.
		if (pSkillShotDisplayIndex != 0)
		{
			skillShotDisplay = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
		}
		EffectComponent hitEffect = null;
		JudgeComponent judgeComponent = null;
		SpellData spellData = null;
		SpellInfoComponent spellInfoComponent = null;
		// Positive power takes the infect and spell-info path. Zero or negative power takes the
		// judgement-effect path.
		if (pApplyPowerVal > 0)
		{
			if (skillShotDisplay != null)
			{
				// Integer Random.Range excludes its upper bound, so the suffix runs from 1 to
				// shotAnimCount. With shotAnimCount 3, the name ends in _1, _2 or _3.
				string animName = string.Format("{0}_{1}", EffectNames.HitAnim, Random.Range(0, skillShotDisplay.shotAnimCount) + 1);
				hitEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplay.effectName, EffectComponent.EffectKind.Shot, false);
				hitEffect.PlayAnimation(animName, false, 0f);
				// The -0.01 z offset keeps the effect from sitting at exactly the same depth as
				// the actor's hit anchor.
				hitEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
				hitEffect.SetScale(pTargetActor.transform.localScale);
				if (skillShotDisplay.soundIndex != 0)
				{
					UiHelper.PlaySound(skillShotDisplay.soundIndex);
				}
			}
			// This six-frame gap separates the hit effect from the follow-up display, and it runs
			// even when no hit effect was played.
			yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
			if (pJudgeType == CombatJudgement.Infect)
			{
				int num = 0;
				// The infect effect index comes from the battle scriptable's judge effect indexes,
				// and 0 there means no infect effect.
				num = battleScriptable.JudgeFxIndexes.infectFxIndex;
				if (num != 0)
				{
					EffectData2 skillEffectActorDB = Singleton<SkillTable2>.Instance.GetData(num);
					EffectComponent effectComponent = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillEffectActorDB.effectName, EffectComponent.EffectKind.Global, true);
					effectComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0f, 0f, -0.01f));
					effectComponent.SetScale(pTargetActor.transform.localScale);
					if (skillEffectActorDB.soundIndex != 0)
					{
						UiHelper.PlaySound(skillEffectActorDB.soundIndex);
					}
				}
			}
			// Spell info appears only when SpellTable has an entry for this spellKind and effType
			// pair. Otherwise spellInfoComponent stays null, which is why the later wait checks
			// spellData before touching it.
			spellData = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
			if (spellData != null)
			{
				spellInfoComponent = pTargetActor.GetSpellInfoComponent();
				spellInfoComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Head));
				spellInfoComponent.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
			}
		}
		else
		{
			if (skillShotDisplay != null)
			{
				string animName2 = string.Format("{0}_{1}", EffectNames.HitAnim, Random.Range(0, skillShotDisplay.shotAnimCount) + 1);
				hitEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplay.effectName, EffectComponent.EffectKind.Shot, false);
				hitEffect.PlayAnimation(animName2, false, 0f);
				hitEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
				hitEffect.SetScale(pTargetActor.transform.localScale);
				if (skillShotDisplay.soundIndex != 0)
				{
					UiHelper.PlaySound(skillShotDisplay.soundIndex);
				}
			}
			yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
			int num2 = 0;
			// Any judgement not listed leaves num2 at 0, so no effect plays. The four immune kinds
			// share one effect index.
			switch (pJudgeType)
			{
			case CombatJudgement.Resist:
				num2 = battleScriptable.JudgeFxIndexes.resistFxIndex;
				break;
			case CombatJudgement.Invincible:
				num2 = battleScriptable.JudgeFxIndexes.invincibleFxIndex;
				break;
			case CombatJudgement.Immune_Spell:
			case CombatJudgement.Immune_Buff:
			case CombatJudgement.Immune_Debuff:
			case CombatJudgement.Immune_Neutral:
				num2 = battleScriptable.JudgeFxIndexes.immuneFxIndex;
				break;
			case CombatJudgement.CantHeal:
				num2 = battleScriptable.JudgeFxIndexes.cantHealFxIndex;
				break;
			case CombatJudgement.Invalidity:
				num2 = battleScriptable.JudgeFxIndexes.invalidityFxIndex;
				break;
			}
			if (num2 != 0)
			{
				EffectData2 skillEffectActorDB2 = Singleton<SkillTable2>.Instance.GetData(num2);
				EffectComponent effectComponent2 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillEffectActorDB2.effectName, EffectComponent.EffectKind.Global, true);
				effectComponent2.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0f, 0f, -0.01f));
				effectComponent2.SetScale(pTargetActor.transform.localScale);
				if (skillEffectActorDB2.soundIndex != 0)
				{
					UiHelper.PlaySound(skillEffectActorDB2.soundIndex);
				}
			}
		}
		// The revive action runs on both branches after the effects are set up, and it receives
		// the same power value that chose the branch.
		pTargetActor.PlayReviveAction(pApplyPowerVal);
		// Spell durations are refreshed only after the revive action has been started on the
		// actor.
		pTargetActor.UpdateSpellDurations();
		// These waits keep the coroutine alive until every effect it started has finished, so a
		// caller checking runningPresentationCount also waits for the visuals.
		if (skillShotDisplay != null && hitEffect != null)
		{
			while (hitEffect.isActive)
			{
				yield return null;
			}
		}
		if (spellData != null)
		{
			while (spellInfoComponent.isActive)
			{
				yield return null;
			}
		}
		if (judgeComponent != null)
		{
			while (judgeComponent.isActive)
			{
				yield return null;
			}
		}
		// This is the last wait, so the count is lowered only once the actor's revive motion flag
		// clears.
		while (pTargetActor.isReviveActionMotion)
		{
			yield return null;
		}
		this.runningPresentationCount--;
	}

	/// <summary>
	/// Stages the same caster wait, hit effect, six-frame gap and judgement or spell-info display
	/// as ReviveTargetPhase. The outcome it applies is ApplySameRatioHp on the target's current
	/// data, followed by ShowHpBar on this.companionActor. It then waits on isHPActionMotion
	/// instead of the revive motion. runningPresentationCount follows the same rule: raised at
	/// entry and lowered only on the final line, so stopping the coroutine early leaves it raised.
	/// </summary>
	private IEnumerator SameRatioHpPhase(CombatJudgement pJudgeType, int pSkillShotDisplayIndex, int pApplyPowerVal, CompanionActor pTargetActor, CompanionActor pCasterActor, int pFrame, TargetData pTargetData)
	{
		// As in the revive phase, the increment comes before any yield, so the count covers the
		// caster wait too.
		this.runningPresentationCount++;
		EffectData2 skillShotDisplay = null;
		BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
		if (pCasterActor != null)
		{
			// The pFrame delay that follows is measured from the moment the caster's ultimate
			// state returns to 0. A null caster skips this wait entirely.
			while (pCasterActor.currentUltimateSkillState != 0)
			{
				yield return null;
			}
		}
		yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));
		if (pSkillShotDisplayIndex != 0)
		{
			skillShotDisplay = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
		}
		EffectComponent hitEffect = null;
		JudgeComponent judgeComponent = null;
		SpellData spellData = null;
		SpellGetComponent spellGetComponent = null;
		SpellInfoComponent spellInfoComponent = null;
		// Positive power shows the infect and spell-info display. Zero or negative power shows a
		// judgement effect instead.
		if (pApplyPowerVal > 0)
		{
			if (skillShotDisplay != null)
			{
				// The suffix again runs from 1 to shotAnimCount, because integer Random.Range
				// never returns its upper bound.
				string animName = string.Format("{0}_{1}", EffectNames.HitAnim, Random.Range(0, skillShotDisplay.shotAnimCount) + 1);
				hitEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplay.effectName, EffectComponent.EffectKind.Shot, false);
				hitEffect.PlayAnimation(animName, false, 0f);
				hitEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
				hitEffect.SetScale(pTargetActor.transform.localScale);
				if (skillShotDisplay.soundIndex != 0)
				{
					UiHelper.PlaySound(skillShotDisplay.soundIndex);
				}
			}
			yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
			if (pJudgeType == CombatJudgement.Infect)
			{
				int num = 0;
				num = battleScriptable.JudgeFxIndexes.infectFxIndex;
				if (num != 0)
				{
					EffectData2 skillEffectActorDB = Singleton<SkillTable2>.Instance.GetData(num);
					EffectComponent effectComponent = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillEffectActorDB.effectName, EffectComponent.EffectKind.Global, true);
					effectComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0f, 0f, -0.01f));
					effectComponent.SetScale(pTargetActor.transform.localScale);
					if (skillEffectActorDB.soundIndex != 0)
					{
						UiHelper.PlaySound(skillEffectActorDB.soundIndex);
					}
				}
			}
			// spellInfoComponent is assigned only when this lookup succeeds, and the later wait
			// checks spellData to match.
			spellData = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
			if (spellData != null)
			{
				spellInfoComponent = pTargetActor.GetSpellInfoComponent();
				spellInfoComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Head));
				spellInfoComponent.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
			}
		}
		else
		{
			if (skillShotDisplay != null)
			{
				string animName2 = string.Format("{0}_{1}", EffectNames.HitAnim, Random.Range(0, skillShotDisplay.shotAnimCount) + 1);
				hitEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplay.effectName, EffectComponent.EffectKind.Shot, false);
				hitEffect.PlayAnimation(animName2, false, 0f);
				hitEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
				hitEffect.SetScale(pTargetActor.transform.localScale);
				if (skillShotDisplay.soundIndex != 0)
				{
					UiHelper.PlaySound(skillShotDisplay.soundIndex);
				}
			}
			yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
			int num2 = 0;
			// Judgements without a case leave num2 at 0, so no effect plays for them.
			switch (pJudgeType)
			{
			case CombatJudgement.Resist:
				num2 = battleScriptable.JudgeFxIndexes.resistFxIndex;
				break;
			case CombatJudgement.Invincible:
				num2 = battleScriptable.JudgeFxIndexes.invincibleFxIndex;
				break;
			case CombatJudgement.Immune_Spell:
			case CombatJudgement.Immune_Buff:
			case CombatJudgement.Immune_Debuff:
			case CombatJudgement.Immune_Neutral:
				num2 = battleScriptable.JudgeFxIndexes.immuneFxIndex;
				break;
			case CombatJudgement.CantHeal:
				num2 = battleScriptable.JudgeFxIndexes.cantHealFxIndex;
				break;
			case CombatJudgement.Invalidity:
				num2 = battleScriptable.JudgeFxIndexes.invalidityFxIndex;
				break;
			}
			if (num2 != 0)
			{
				EffectData2 skillEffectActorDB2 = Singleton<SkillTable2>.Instance.GetData(num2);
				EffectComponent effectComponent2 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillEffectActorDB2.effectName, EffectComponent.EffectKind.Global, true);
				effectComponent2.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0f, 0f, -0.01f));
				effectComponent2.SetScale(pTargetActor.transform.localScale);
				if (skillEffectActorDB2.soundIndex != 0)
				{
					UiHelper.PlaySound(skillEffectActorDB2.soundIndex);
				}
			}
		}
		// The HP change is applied only after the effect display has been set up, and it runs on
		// both the positive and non-positive branches with the raw power value.
		PELRINEXMonoSingleton<BattleSkillManager>.Instance.ApplySameRatioHp(pTargetActor.GetCurrentData(), pApplyPowerVal);
		this.companionActor.ShowHpBar();
		// hitEffect is set only when skillShotDisplay is, so this wait happens only if a hit
		// effect was actually played.
		if (skillShotDisplay != null && hitEffect != null)
		{
			while (hitEffect.isActive)
			{
				yield return null;
			}
		}
		if (spellGetComponent != null)
		{
			while (spellGetComponent.isActive)
			{
				yield return null;
			}
		}
		if (spellData != null)
		{
			while (spellInfoComponent.isActive)
			{
				yield return null;
			}
		}
		if (judgeComponent != null)
		{
			while (judgeComponent.isActive)
			{
				yield return null;
			}
		}
		// The count drops only after the target's HP action motion flag clears, so the HP change
		// stays covered by the presentation count.
		while (pTargetActor.isHPActionMotion)
		{
			yield return null;
		}
		this.runningPresentationCount--;
	}
}
