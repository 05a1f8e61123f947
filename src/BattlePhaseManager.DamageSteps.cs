/*
 * Plays the on-screen presentation of one hit on a target actor as a hand-driven coroutine.
 * MoveNext resumes from the numbered State: it waits out the caster's ultimate start motion and a
 * pFrame delay, then picks one of two paths by pApplyPowerVal. A positive power plays graded hit
 * effects and the damage text. A zero or negative power plays only result effects such as resist
 * or immune. Both paths then share a tail of per-frame waits on effects and target motions before
 * the hit counts as finished on Owner.
 */
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	private sealed partial class DamageState : IEnumerator, IDisposable, IEnumerator<object>
	{
		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return Current;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Setting Disposed stops later yields from storing a resume state, and State -1 makes the
		/// next MoveNext return false through the default case.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		public void Dispose()
		{
			Disposed = true;
			State = -1;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Each call runs from the saved State up to the next yield, sets Current to what the
		/// coroutine runner should wait on, and returns true. Returning false means the hit is
		/// over. Cases 3 and 4 fall through to the shared wait chain below the switch, and states 5
		/// to 12 re-enter that chain directly.
		/// </summary>
		public bool MoveNext()
		{
			int resumeState = State;
			// State is cleared before any work so that a failed step, or a disposed enumerator,
			// does not resume.
			State = -1;
			switch (resumeState)
			{
			// Raises two counters on Owner when the hit starts. runningPresentationCount is
			// lowered only on the final exit, and runningDamageEffectCount only once the judge wait is past,
			// so disposing early leaves both raised.
			case 0:
				Owner.runningPresentationCount++;
				Owner.runningDamageEffectCount++;
				ShotFx = null;
				// While the caster is still in its ultimate start motion, a null Current yields
				// for one frame and state 1 polls again.
				if (pCasterActor != null && pCasterActor.isUltimateSkillStartMotion)
				{
					Current = null;
					if (!Disposed)
					{
						State = 1;
					}
					return true;
				}
				Current = new WaitForSeconds(UiHelper.FramesToSeconds(pFrame));
				if (!Disposed)
				{
					State = 2;
				}
				return true;
			case 1:
				// State 1 is reached only after step 0 found a non-null caster, so pCasterActor is
				// not null-checked again here.
				if (pCasterActor.isUltimateSkillStartMotion)
				{
					Current = null;
					if (!Disposed)
					{
						State = 1;
					}
					return true;
				}
				Current = new WaitForSeconds(UiHelper.FramesToSeconds(pFrame));
				if (!Disposed)
				{
					State = 2;
				}
				return true;
			case 2:
				{
					// A zero index leaves ShotFx null, so every shot-effect branch below is
					// skipped.
					if (pSkillShotFxIndex != 0)
					{
						ShotFx = Singleton<SkillTable2>.Instance.Get(pSkillShotFxIndex);
					}
					DamageText = null;
					Judge = null;
					ShotEffect = null;
					GlobalEffect = null;
					BattleData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
					PowerGrade = 0;
					// Zero or negative power skips the grading, the directional effects and the
					// damage text. It plays at most the shot effect, then state 4 shows a result
					// effect for the judgement.
					if (pApplyPowerVal <= 0)
					{
						if (ShotFx != null)
						{
							// Unity's integer Random.Range excludes its upper bound, so the suffix
							// runs from 1 to Weight. For example, Weight 3 gives ShotState_1, _2
							// or _3, and Weight 0 still gives _1.
							string shotName = $"{EffectNames.ShotState}_{UnityEngine.Random.Range(0, ShotFx.Weight) + 1}";
							ShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(ShotFx.Name, EffectComponent.EffectKind.Shot, false);
							ShotEffect.PlayAnimation(shotName, false, 0f);
							ShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
							ShotEffect.SetScale(pTargetActor.transform.localScale);
							if (ShotFx.Amount != 0)
							{
								UiHelper.PlaySound(ShotFx.Amount);
							}
						}
						// A fixed 6-frame pause lets the shot animation start before the result
						// effect appears.
						Current = new WaitForSeconds(UiHelper.FramesToSeconds(6));
						if (!Disposed)
						{
							State = 4;
						}
						return true;
					}
					DamageScale = default(Vector3);
					BaseFxIndex = BattleData.ShotFxIndexes.baseFxIndex;
					BaseFxName = string.Empty;
					JudgeEffectIndex = 0;
					PowerFxIndex = BattleData.ShotFxIndexes.powerFxIndex;
					EffectName = string.Empty;
					DirectFxIndex = BattleData.ShotFxIndexes.directFxIndex;
					DirectFxName = string.Empty;
					GroundFxIndex = BattleData.ShotFxIndexes.groundFxIndex;
					DisplayName = string.Empty;
					TargetCurrentHp = pTargetActor.GetCurrentData().GetStat(StatType.CurHp, EffectDurationKind.All, false, true);
					LowPowerThreshold = TargetCurrentHp * PercentLimit / PercentMax;
					MidPowerThreshold = TargetCurrentHp * PercentTwoThirds / PercentMax;
					HighPowerThreshold = TargetCurrentHp * PercentMax / PercentMax;
					// Power up to LowPowerThreshold gives grade 1, up to MidPowerThreshold gives grade
					// 2, and above that gives grade 3. For example, if they are 300 and 600,
					// power 250 is grade 1, 450 is grade 2 and 700 is grade 3. If the target's
					// current HP is 0, both thresholds are 0, so any positive power is grade 3.
					if (pApplyPowerVal > 0 && pApplyPowerVal <= LowPowerThreshold)
					{
						PowerGrade = 1;
					}
					else if (pApplyPowerVal > LowPowerThreshold && pApplyPowerVal <= MidPowerThreshold)
					{
						PowerGrade = 2;
					}
					else if (pApplyPowerVal > MidPowerThreshold)
					{
						PowerGrade = 3;
					}
					// Because pApplyPowerVal is positive here, one of the three grade branches
					// above always matches, so the scale and the three animation names are always
					// set.
					if (PowerGrade == 1)
					{
						DamageScale = Owner.firstPartyScale;
						BaseFxName = EffectNames.PowerStep1State;
						EffectName = EffectNames.PowerStep1State;
						DisplayName = EffectNames.PowerStep1State;
					}
					else if (PowerGrade == 2)
					{
						DamageScale = Owner.secondPartyScale;
						BaseFxName = EffectNames.PowerStep2State;
						EffectName = EffectNames.PowerStep2State;
						DisplayName = EffectNames.PowerStep2State;
					}
					else if (PowerGrade == 3)
					{
						DamageScale = Owner.bossScale;
						BaseFxName = EffectNames.PowerStep3State;
						EffectName = EffectNames.PowerStep3State;
						DisplayName = EffectNames.PowerStep3State;
					}
					// Its sign picks the
					// directional effect, and 0 means the caster and target share the same slot
					// index or that there is no caster.
					SlotDistance = pCasterActor != null ? pTargetActor.GetOriginalData().partySlotIndex - pCasterActor.GetOriginalData().partySlotIndex : 0;
					// For example, a target in slot 1 hit by a caster in slot 3 gives -2, which is
					// the left-side state for both allies and enemies. Only the left, right and
					// front names differ by side.
					if (pTargetActor.actorType == CompanionActor.ActorType.Ally)
					{
						if (SlotDistance == 0)
						{
							DirectFxName = EffectNames.AllyFrontState;
						}
						else if (SlotDistance < 0)
						{
							DirectFxName = EffectNames.AllyLeftState;
						}
						else if (SlotDistance > 0)
						{
							DirectFxName = EffectNames.AllyRightState;
						}
					}
					else if (SlotDistance == 0)
					{
						DirectFxName = EffectNames.EnemyFrontState;
					}
					else if (SlotDistance > 0)
					{
						DirectFxName = EffectNames.EnemyRightState;
					}
					else if (SlotDistance < 0)
					{
						DirectFxName = EffectNames.EnemyLeftState;
					}
					// Each of the three table-driven effects (direct, power, ground) is skipped
					// when its index is 0. They play DirectFxName, EffectName and DisplayName
					// respectively at the target's FX node, scaled like the target.
					if (DirectFxIndex != 0)
					{
						EffectData2 effectData = Singleton<SkillTable2>.Instance.Get(DirectFxIndex);
						EffectComponent effectComponent = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.Name, EffectComponent.EffectKind.Global, false);
						effectComponent.PlayAnimation(DirectFxName, false, 0f);
						effectComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
						effectComponent.SetScale(pTargetActor.transform.localScale);
						if (effectData.Amount != 0)
						{
							UiHelper.PlaySound(effectData.Amount);
						}
					}
					if (ShotFx != null)
					{
						string text = $"{EffectNames.ShotState}_{UnityEngine.Random.Range(0, ShotFx.Weight) + 1}";
						ShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(ShotFx.Name, EffectComponent.EffectKind.Shot, false);
						ShotEffect.PlayAnimation(text, false, 0f);
						ShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
						ShotEffect.SetScale(pTargetActor.transform.localScale);
						if (ShotFx.Amount != 0)
						{
							UiHelper.PlaySound(ShotFx.Amount);
						}
					}
					if (PowerFxIndex != 0)
					{
						EffectData2 effectData2 = Singleton<SkillTable2>.Instance.Get(PowerFxIndex);
						EffectComponent effectComponent2 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData2.Name, EffectComponent.EffectKind.Global, false);
						effectComponent2.PlayAnimation(EffectName, false, 0f);
						effectComponent2.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
						effectComponent2.SetScale(pTargetActor.transform.localScale);
						if (effectData2.Amount != 0)
						{
							UiHelper.PlaySound(effectData2.Amount);
						}
					}
					if (GroundFxIndex != 0)
					{
						EffectData2 effectData3 = Singleton<SkillTable2>.Instance.Get(GroundFxIndex);
						EffectComponent effectComponent3 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData3.Name, EffectComponent.EffectKind.Global, false);
						effectComponent3.PlayAnimation(DisplayName, false, 0f);
						effectComponent3.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
						effectComponent3.SetScale(pTargetActor.transform.localScale);
						if (effectData3.Amount != 0)
						{
							UiHelper.PlaySound(effectData3.Amount);
						}
					}
					// IsFinished can be true only when a caster exists and Owner approves the
					// caster-to-target direction. It selects how the target's judge motion plays.
					IsFinished = pCasterActor != null && Owner.CanAttackInDirectionAlt(pCasterActor, pTargetActor);
					pTargetActor.PlayJudgeMotion(pJudgeType, IsFinished);
					PlayDialog = UiHelper.FindDialog<BattlePlayDlg>();
					PlayDialog.PlayShotEffect(pTargetActor.isAlly, pTargetActor.displaySlotIndex);
					// The slots next to the target are matched by displaySlotIndex. Allies in
					// those slots get OnDeselectPassive and enemies get OnSelectPassive. A slot
					// listed twice in IndexList triggers the call twice.
					IndexList = Owner.GetAdjacentSlots(pTargetActor);
					if (pTargetActor.actorType == CompanionActor.ActorType.Ally)
					{
						int allyCount = Owner.allyGroup.GetSpawnCount();
						for (int j = 0; j < IndexList.Count; j++)
						{
							for (int k = 0; k < allyCount; k++)
							{
								if (Owner.allyGroup.GetCompanionActor(k).displaySlotIndex == IndexList[j])
								{
									Owner.allyGroup.GetCompanionActor(k).OnDeselectPassive();
								}
							}
						}
					}
					else
					{
						int enemyCount = Owner.enemyGroup.GetSpawnCount();
						for (int l = 0; l < IndexList.Count; l++)
						{
							for (int m = 0; m < enemyCount; m++)
							{
								// Only enemies whose companionType is Common are affected; others
								// in matching slots are left alone.
								if (Owner.enemyGroup.GetCompanionActor(m).companionType == NoticeCategory.Common && Owner.enemyGroup.GetCompanionActor(m).displaySlotIndex == IndexList[l])
								{
									Owner.enemyGroup.GetCompanionActor(m).OnSelectPassive();
								}
							}
						}
					}
					// This 6-frame pause separates the impact effects from the judge effect and
					// damage number shown in state 3.
					Current = new WaitForSeconds(UiHelper.FramesToSeconds(6));
					if (!Disposed)
					{
						State = 3;
					}
					return true;
				}
			case 3:
				// Only Critical, Defence and Absorb have a judge effect. Any other judgement keeps
				// the 0 set in step 2, so no effect is spawned.
				switch (pJudgeType)
				{
				case CombatJudgement.Critical:
					JudgeEffectIndex = BattleData.JudgeFxIndexes.criticalFxIndex;
					break;
				case CombatJudgement.Defence:
					JudgeEffectIndex = BattleData.JudgeFxIndexes.defenceFxIndex;
					break;
				case CombatJudgement.Absorb:
					JudgeEffectIndex = BattleData.JudgeFxIndexes.absorbFxIndex;
					break;
				}
				if (JudgeEffectIndex != 0)
				{
					EffectData2 effectData4 = Singleton<SkillTable2>.Instance.Get(JudgeEffectIndex);
					EffectComponent effectComponent4 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData4.Name, EffectComponent.EffectKind.Global, true);
					effectComponent4.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
					effectComponent4.SetScale(pTargetActor.transform.localScale);
					if (effectData4.Amount != 0)
					{
						UiHelper.PlaySound(effectData4.Amount);
					}
				}
				// The number shown is pDisplayPowerValue, which can differ from pApplyPowerVal.
				// pApplyPowerVal drives the grading and the shot action.
				DamageText = pTargetActor.GetDamageText();
				DamageText.ShowDamage(pDisplayPowerValue, pJudgeType);
				// Jitter of up to half a unit on x and y keeps numbers from repeated hits from
				// stacking exactly on the first damage-text anchor.
				RandomOffsetX = UnityEngine.Random.Range(-0.5f, 0.5f);
				RandomOffsetY = UnityEngine.Random.Range(-0.5f, 0.5f);
				AnchorName = AnchorPoint.DamageTextNodes[0];
				DamageText.SetWorldPosition(pTargetActor.GetAnchorPosition(AnchorName) + new Vector3(RandomOffsetX, RandomOffsetY, -0.01f));
				DamageText.SetLocalScale(DamageScale);
				// This starts the target's reaction, whose motion flags are polled by the wait
				// chain below.
				pTargetActor.PlayShotAction(pApplyPowerVal, Owner.shotAnimationNumber);
				break;
			case 4:
				// The non-positive path never passes through step 2's index setup, so this index
				// is reset here. Judgements not listed, such as Critical, show no result effect.
				ResultFxIndex = 0;
				switch (pJudgeType)
				{
				case CombatJudgement.Absorb:
					ResultFxIndex = BattleData.JudgeFxIndexes.absorbFxIndex;
					break;
				case CombatJudgement.Resist:
					ResultFxIndex = BattleData.JudgeFxIndexes.resistFxIndex;
					break;
				case CombatJudgement.Invincible:
					ResultFxIndex = BattleData.JudgeFxIndexes.invincibleFxIndex;
					break;
				case CombatJudgement.IgnoreNotCriticalDamage:
					ResultFxIndex = BattleData.JudgeFxIndexes.ignoreFxIndex;
					break;
				case CombatJudgement.Immune_Spell:
				case CombatJudgement.Immune_Buff:
				case CombatJudgement.Immune_Debuff:
				case CombatJudgement.Immune_Neutral:
					ResultFxIndex = BattleData.JudgeFxIndexes.immuneFxIndex;
					break;
				case CombatJudgement.CantHeal:
					ResultFxIndex = BattleData.JudgeFxIndexes.cantHealFxIndex;
					break;
				case CombatJudgement.Invalidity:
					ResultFxIndex = BattleData.JudgeFxIndexes.invalidityFxIndex;
					break;
				}
				if (ResultFxIndex != 0)
				{
					EffectData2 effectData5 = Singleton<SkillTable2>.Instance.Get(ResultFxIndex);
					EffectComponent effectComponent5 = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData5.Name, EffectComponent.EffectKind.Global, true);
					effectComponent5.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
					effectComponent5.SetScale(pTargetActor.transform.localScale);
					if (effectData5.Amount != 0)
					{
						UiHelper.PlaySound(effectData5.Amount);
					}
				}
				break;
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
				break;
			default:
				return false;
			}
			// Only the first pass after case 3 or 4 runs this. When the target is dead, its
			// duration and temporary effects are cleared once, before any waiting.
			if (resumeState < 5)
			{
				if (!pTargetActor.GetCurrentData().isAlive)
				{
					pTargetActor.GetCurrentData().ClearEffects(EffectDurationKind.Duration, SpellKind.AllSpell);
					pTargetActor.GetCurrentData().ClearEffects(EffectDurationKind.Temp, SpellKind.AllSpell);
				}
			}
			// Each wait below is guarded by resumeState <= N so that resuming at state N skips the
			// earlier waits. The resumeState == N term lets the resumed check poll isActive again
			// without retesting the setup condition.
			if (resumeState <= 5)
			{
				// On first arrival the shot effect is waited on only if it was created; after that
				// it is polled each frame until it stops being active.
				if ((resumeState == 5 || (ShotFx != null && ShotEffect != null)) && ShotEffect.isActive)
				{
					Current = null;
					if (!Disposed)
					{
						State = 5;
					}
					return true;
				}
			}
			if (resumeState <= 6)
			{
				if ((resumeState == 6 || GlobalEffect != null) && GlobalEffect.isActive)
				{
					Current = null;
					if (!Disposed)
					{
						State = 6;
					}
					return true;
				}
			}
			if (resumeState <= 7)
			{
				if ((resumeState == 7 || DamageText != null) && DamageText.isActive)
				{
					Current = null;
					if (!Disposed)
					{
						State = 7;
					}
					return true;
				}
			}
			if (resumeState <= 8)
			{
				// Judge is likewise always null here. Passing this wait ends the
				// runningDamageEffectCount hold taken in step 0.
				if ((resumeState == 8 || Judge != null) && Judge.isActive)
				{
					Current = null;
					if (!Disposed)
					{
						State = 8;
					}
					return true;
				}
				Owner.runningDamageEffectCount--;
			}
			// These waits poll the target's motion flags one frame at a time, in a fixed order:
			// hidden, damage action, HP action, then shot judge.
			if (resumeState <= 9 && pTargetActor.isHide)
			{
				Current = null;
				if (!Disposed)
				{
					State = 9;
				}
				return true;
			}
			if (resumeState <= 10 && pTargetActor.isDamageActinoMotion)
			{
				Current = null;
				if (!Disposed)
				{
					State = 10;
				}
				return true;
			}
			if (resumeState <= 11 && pTargetActor.isHPActionMotion)
			{
				Current = null;
				if (!Disposed)
				{
					State = 11;
				}
				return true;
			}
			// This is the last wait, so it needs no resumeState guard; every path that reaches it
			// polls it until the flag clears.
			if (pTargetActor.isShotJudgeActionMotion)
			{
				Current = null;
				if (!Disposed)
				{
					State = 12;
				}
				return true;
			}
			// The hit is complete only here, so a disposed or abandoned enumerator never lowers
			// runningPresentationCount.
			Owner.runningPresentationCount--;
			State = -1;
			return false;
		}
	}

}
