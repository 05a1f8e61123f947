/*
 * Plays one skill's visual sequence as an IEnumerator that a coroutine steps frame by frame. The
 * order is caster motion, cast delay, a cast effect, timed fire effects, and then waits until the
 * effects and motions finish. MoveNext switches on state to resume at the step that last yielded.
 * Each step either yields through YieldValue, storing the state to resume at, or calls the next
 * step directly within the same MoveNext call. All steps share the enumerator's fields: skillData,
 * effectData, spawnedEffects and the loop indices. owner.isSkillSequenceRunning is set at the
 * start and cleared when the sequence finishes or the skill has no fx target.
 */
using TargetData = BattlePhaseManager.TargetResult;
using System;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	/// <summary>
	/// The caller must fill pSkillIndex, pCasterActor, pTargetActor, pTargetActorList,
	/// pTargetFireFrameList and owner before the first MoveNext, with state 0 so the run starts at
	/// StartSkill.
	/// </summary>
	private sealed class SkillPhaseEnumerator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal MiseensceneScreenComponent screenComponent;
		internal BattlePlayDlg battlePlayDlg;
		internal int pSkillIndex;
		internal SkillData skillData;
		internal CompanionActor pCasterActor;
		internal CompanionActor pTargetActor;
		internal EffectData2 effectData;
		internal List<EffectComponent> spawnedEffects;
		internal int fireIndex;
		internal List<int> pTargetFireFrameList;
		internal int targetWaitFrames;
		internal List<CompanionActor> pTargetActorList;
		internal int shotIndex;
		internal int shotWaitFrames;
		internal int checkIndex;
		internal BattlePhaseManager owner;
		internal object current;
		internal bool disposed;
		/// <summary>
		/// Resume point: 0 starts the run, 1 to 7 match the cases in MoveNext, and -1 means
		/// finished.
		/// </summary>
		internal int state;
		private FireTargetClosure targetClosure;
		private FireShotClosure shotClosure;

		public bool MoveNext()
		{
			// state is set to -1 before dispatch, so a step that ends without yielding, or throws,
			// leaves the enumerator finished.
			int resumeState = state;
			state = -1;
			switch (resumeState)
			{
				case 0:
					return StartSkill();
				case 1:
					return WaitUltimateStartMotion();
				case 2:
					return StartFire();
				// Resuming after a target-fire wait: the shot that was waited for fires now, then
				// the loop moves on to the next entry.
				case 3:
					FireAtTarget();
					fireIndex++;
					return ContinueTargetFire();
				// Same resume pattern for the shot loop over skillData.fireFrameList.
				case 4:
					FireShot();
					shotIndex++;
					return ContinueShotFire();
				case 5:
					return ContinueEffectCheck();
				case 6:
					return WaitUltimateEnd();
				case 7:
					return WaitSkillMotion();
				default:
					return false;
			}
		}

		/// <summary>
		/// Always returns true so the coroutine keeps running. After Dispose the state stays -1, so
		/// the following MoveNext returns false.
		/// </summary>
		private bool YieldValue(object value, int nextState)
		{
			current = value;
			if (!disposed)
			{
				state = nextState;
			}
			return true;
		}

		private bool IsCurrentActor()
		{
			// Matches on actorType and spawnListIndex, not on the object reference, against
			// owner.companionActor.
			return pCasterActor.actorType == owner.companionActor.actorType && pCasterActor.spawnListIndex == owner.companionActor.spawnListIndex;
		}

		private void ReportEnumSetting(object value)
		{
			// The message carries the enum's type name and its unhandled value.
			string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", value.GetType().Name, value);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
		}

		private bool StartSkill()
		{
			owner.isSkillSequenceRunning = true;
			screenComponent = null;
			battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();
			skillData = Singleton<SkillTable3>.Instance.GetData(pSkillIndex);
			switch (skillData.fxTarget)
			{
				case SkillFxTarget.None:
					owner.isSkillSequenceRunning = false;
					// A skill with no fx target plays nothing; the running flag is cleared and the
					// enumerator ends on its first MoveNext.
					return false;
				case SkillFxTarget.PassiveActivate:
					pCasterActor.PlaySkillFxFire(IsCurrentActor(), true);
					break;
				case SkillFxTarget.MeleeAttackTarget:
					int slotDistance = owner.CompareDisplaySlots(pCasterActor, pTargetActor);
					bool canAttack = owner.CanAttackInDirection(pCasterActor, pTargetActor);
					pCasterActor.PlayMeleeSkill(Mathf.Abs(slotDistance), canAttack);
					break;
				case SkillFxTarget.FxFireTarget:
					pCasterActor.PlaySkillFxFire(IsCurrentActor(), false);
					break;
				case SkillFxTarget.FxFireHold:
					pCasterActor.PlaySkillFxFire(IsCurrentActor(), false);
					break;
				case SkillFxTarget.Special:
					pCasterActor.PlayUltimateSkill();
					break;
				case SkillFxTarget.FxFireScreen:
					break;
				default:
					ReportEnumSetting(skillData.fxTarget);
					break;
			}
			// Ultimate skills hide the common panel here; WaitUltimateEnd shows it again once the
			// ultimate state returns to 0.
			if (skillData.fxTarget == SkillFxTarget.Special)
			{
				battlePlayDlg.OnCommonPanelToggled(false);
				return WaitUltimateStartMotion();
			}
			return WaitCastDelay();
		}

		private bool WaitUltimateStartMotion()
		{
			if (pCasterActor.isUltimateSkillStartMotion)
			{
				// Yields one frame at a time until the caster's ultimate start motion ends, and
				// only then begins the cast delay.
				return YieldValue(null, 1);
			}
			return WaitCastDelay();
		}

		private bool WaitCastDelay()
		{
			return YieldValue(new WaitForSeconds(UiHelper.FramesToSeconds(skillData.castDelayFrames)), 2);
		}

		private bool StartFire()
		{
			effectData = null;
			// skillData.Width is used as a SkillTable2 index for the cast effect; 0 means no cast
			// effect.
			if (skillData.Width != 0)
			{
				effectData = Singleton<SkillTable2>.Instance.GetData(skillData.Width);
			}
			if (effectData != null)
			{
				EffectComponent castEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Cast, false);
				if (effectData.soundIndex != 0)
				{
					UiHelper.PlaySound(effectData.soundIndex);
				}
				switch (skillData.Cost)
				{
					case PlaybackMode.Once:
						// castDurationFrames applies only when positive; otherwise the one-shot
						// cast plays with 0 seconds.
						if (skillData.castDurationFrames > 0)
						{
							castEffect.PlayAnimation(EffectNames.Cast, false, UiHelper.FramesToSeconds(skillData.castDurationFrames));
						}
						else
						{
							castEffect.PlayAnimation(EffectNames.Cast, false, 0f);
						}
						break;
					case PlaybackMode.Loop:
						castEffect.PlayAnimation(EffectNames.Cast, true, UiHelper.FramesToSeconds(skillData.castDurationFrames));
						break;
					default:
						castEffect.PlayAnimation(EffectNames.Cast, false, 0f);
						break;
				}
				switch (skillData.fxTarget)
				{
					case SkillFxTarget.PassiveActivate:
					case SkillFxTarget.MeleeAttackTarget:
					case SkillFxTarget.FxFireTarget:
					case SkillFxTarget.FxFireHold:
					case SkillFxTarget.Special:
					case SkillFxTarget.FxFireScreen:
						castEffect.SetPosition(pCasterActor.GetAnchorPosition(AnchorPoint.FirePoint));
						break;
					default:
						// Only reached by an fx target outside the listed ones, which places the
						// cast effect at the background bone position instead of the caster's fire
						// point.
						castEffect.SetPosition(PELRINEXMonoSingleton<BattleBackgroundManager>.Instance.GetTotalBonePosition());
						break;
				}
			}
			spawnedEffects = new List<EffectComponent>();
			if (skillData.ScaleX == 0)
			{
				return StartEffectCheck();
			}
			// effectData is overwritten here with the fire effect, so every later step reads the
			// fire effect, not the cast effect.
			effectData = Singleton<SkillTable2>.Instance.GetData(skillData.ScaleX);
			// Fire_Target effects follow pTargetFireFrameList and the caster's fire point. Any
			// other mode follows skillData.fireFrameList and is positioned at the background.
			if (effectData.displayMode != EffectDisplayMode.Fire_Target)
			{
				shotIndex = 0;
				return ContinueShotFire();
			}
			fireIndex = 0;
			return ContinueTargetFire();
		}

		private bool ContinueTargetFire()
		{
			while (fireIndex < pTargetFireFrameList.Count)
			{
				targetClosure = new FireTargetClosure();
				targetClosure.parent = this;
				// The first wait is its list frame minus the cast delay, and each later wait is the
				// gap from the previous list entry. With castDelayFrames 10 and frames [20,
				// 35], the waits are 10 and then 35 - 20 = 15. A result of 0 or less fires in
				// the same frame without yielding.
				targetWaitFrames = pTargetFireFrameList[fireIndex] - (fireIndex == 0 ? skillData.castDelayFrames : 0);
				if (fireIndex > 0)
				{
					targetWaitFrames -= pTargetFireFrameList[fireIndex - 1];
				}
				if (targetWaitFrames > 0)
				{
					return YieldValue(new WaitForSeconds(UiHelper.FramesToSeconds(targetWaitFrames)), 3);
				}
				FireAtTarget();
				fireIndex++;
			}
			return StartEffectCheck();
		}

		private void FireAtTarget()
		{
			targetClosure.effectComponent = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Fire, false);
			// Reference comparison through the closure, so a component that GetEffect hands back
			// again is not tracked twice.
			if (!spawnedEffects.Exists(targetClosure.MatchesEffect))
			{
				spawnedEffects.Add(targetClosure.effectComponent);
			}
			if (effectData.soundIndex != 0)
			{
				UiHelper.PlaySound(effectData.soundIndex);
			}
			if (effectData.displayMode == EffectDisplayMode.Fire_Target)
			{
				targetClosure.effectComponent.SetPosition(pCasterActor.GetAnchorPosition(AnchorPoint.FirePoint));
			}
			if (effectData.angleTableIndex != 0)
			{
				// Random.Range with ints excludes the upper bound, so variant runs from 1 to
				// angleVariantCount. The display slots are also passed 1-based.
				int variant = UnityEngine.Random.Range(0, effectData.angleVariantCount) + 1;
				// pTargetActorList must hold an entry for every index of pTargetFireFrameList.
				EffectSpec spec = Singleton<EffectTable>.Instance.Find(effectData.angleTableIndex, PELRINEXMonoSingleton<BattleStageManager>.Instance.currentModeCommonType, owner.GetDisplaySlot(pCasterActor) + 1, owner.GetDisplaySlot(pTargetActorList[fireIndex]) + 1, variant);
				// Rotating around Vector3.back by spec.Ratio degrees turns the effect toward the
				// target slot.
				targetClosure.effectComponent.transform.rotation = Quaternion.AngleAxis(spec.Ratio, Vector3.back);
				targetClosure.effectComponent.PlayAnimation(spec.Label, false, 0f);
			}
		}

		private bool ContinueShotFire()
		{
			while (shotIndex < skillData.fireFrameList.Count)
			{
				shotClosure = new FireShotClosure();
				shotClosure.parent = this;
				// Same timing rule as the target loop. With castDelayFrames 5 and fireFrameList
				// [5, 12], the first shot fires at once and the second waits 7 frames.
				shotWaitFrames = skillData.fireFrameList[shotIndex] - (shotIndex == 0 ? skillData.castDelayFrames : 0);
				if (shotIndex > 0)
				{
					shotWaitFrames -= skillData.fireFrameList[shotIndex - 1];
				}
				if (shotWaitFrames > 0)
				{
					return YieldValue(new WaitForSeconds(UiHelper.FramesToSeconds(shotWaitFrames)), 4);
				}
				FireShot();
				shotIndex++;
			}
			return StartEffectCheck();
		}

		private void FireShot()
		{
			shotClosure.effectComponent = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Fire, false);
			if (!spawnedEffects.Exists(shotClosure.MatchesEffect))
			{
				spawnedEffects.Add(shotClosure.effectComponent);
			}
			if (effectData.soundIndex != 0)
			{
				UiHelper.PlaySound(effectData.soundIndex);
			}
			shotClosure.effectComponent.SetPosition(PELRINEXMonoSingleton<BattleBackgroundManager>.Instance.GetTotalBonePosition());
			if (effectData.angleTableIndex != 0)
			{
				int variant = UnityEngine.Random.Range(0, effectData.angleVariantCount) + 1;
				// Indexed by shotIndex, so pTargetActorList must be at least as long as
				// skillData.fireFrameList.
				EffectSpec spec = Singleton<EffectTable>.Instance.Find(effectData.angleTableIndex, PELRINEXMonoSingleton<BattleStageManager>.Instance.currentModeCommonType, owner.GetDisplaySlot(pCasterActor) + 1, owner.GetDisplaySlot(pTargetActorList[shotIndex]) + 1, variant);
				shotClosure.effectComponent.transform.rotation = Quaternion.AngleAxis(spec.Ratio, Vector3.back);
				PlayShotAnimation(spec.Label);
				return;
			}
			shotClosure.effectComponent.transform.rotation = Quaternion.AngleAxis(0f, Vector3.back);
			switch (effectData.displayMode)
			{
				case EffectDisplayMode.Fire_Party:
					// The caster's totalSlotIndex is made 1-based to name the animation, so slot 0
					// plays Fire_SpawnSlot_1.
					PlayShotAnimation(string.Format("Fire_SpawnSlot_{0}", pCasterActor.GetOriginalData().totalSlotIndex + 1));
					break;
				case EffectDisplayMode.Fire_Screen:
					PlayShotAnimation("Fire");
					break;
				default:
					ReportEnumSetting(effectData.displayMode);
					break;
			}
		}

		private void PlayShotAnimation(string animationName)
		{
			// When Keys is non-empty it must match fireFrameList by index. The effect loops from
			// the shot frame to its key frame, so Keys 50 and fire frame 30 hold for 20 frames.
			if (skillData.Keys.Count > 0)
			{
				int holdFrames = skillData.Keys[shotIndex] - skillData.fireFrameList[shotIndex];
				shotClosure.effectComponent.PlayAnimation(animationName, true, UiHelper.FramesToSeconds(holdFrames));
			}
			else
			{
				shotClosure.effectComponent.PlayAnimation(animationName, false, 0f);
			}
		}

		private bool StartEffectCheck()
		{
			checkIndex = 0;
			return ContinueEffectCheck();
		}

		private bool ContinueEffectCheck()
		{
			// Yields one frame at a time while the effect at checkIndex is still active.
			// checkIndex only moves forward, so the effects are awaited in spawn order.
			while (checkIndex < spawnedEffects.Count)
			{
				if (spawnedEffects[checkIndex].isActive)
				{
					return YieldValue(null, 5);
				}
				checkIndex++;
			}
			switch (skillData.fxTarget)
			{
				case SkillFxTarget.PassiveActivate:
				case SkillFxTarget.FxFireTarget:
				case SkillFxTarget.FxFireHold:
					// These fx targets were started with PlaySkillFxFire or PlayMeleeSkill, and
					// only these three clear the caster's normal range attack.
					pCasterActor.ClearNormalRangeAttack();
					break;
			}
			if (skillData.fxTarget == SkillFxTarget.Special)
			{
				pCasterActor.ClearUltimateCastWait();
				return WaitUltimateEnd();
			}
			return WaitSkillMotion();
		}

		private bool WaitUltimateEnd()
		{
			// Any nonzero ultimate state keeps the sequence waiting a frame at a time.
			if (pCasterActor.currentUltimateSkillState != 0)
			{
				return YieldValue(null, 6);
			}
			battlePlayDlg.OnCommonPanelToggled(true);
			return WaitSkillMotion();
		}

		private bool WaitSkillMotion()
		{
			if (pCasterActor.isSkillActionMotion)
			{
				return YieldValue(null, 7);
			}
			if (skillData.fxTarget == SkillFxTarget.FxFireScreen)
			{
				// Screen-wide skills end by hiding the caster.
				pCasterActor.HideSelf();
			}
			owner.isSkillSequenceRunning = false;
			state = -1;
			return false;
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return current;
			}
		}

		public void Dispose()
		{
			// Marks the enumerator finished; a YieldValue already in progress will not restore a
			// resume state.
			disposed = true;
			state = -1;
		}

		public void Reset()
		{
			// A run cannot restart; a new enumerator is needed for each skill play.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Holds the latest fire component so List.Exists can compare by reference; a new instance
		/// is created per loop entry.
		/// </summary>
		private sealed class FireTargetClosure
		{
			internal EffectComponent effectComponent;
			internal SkillPhaseEnumerator parent;

			internal bool MatchesEffect(EffectComponent x)
			{
				return x == effectComponent;
			}
		}

		private sealed class FireShotClosure
		{
			internal EffectComponent effectComponent;
			internal SkillPhaseEnumerator parent;

			internal bool MatchesEffect(EffectComponent x)
			{
				return x == effectComponent;
			}
		}
	}

}
