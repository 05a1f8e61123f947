/*
 * Plays the on-target part of a battle action as a Unity coroutine, then applies its spell result
 * to the target's data. It waits for the caster's ultimate-skill start motion and a frame delay,
 * then shows a shot effect with a random variation. After six more frames it shows either an
 * infect effect and spell info, or an effect for a resist, immune, can't-heal or invalid result.
 * It then adds or removes spells on the target, refreshes the target's durations and HP bar, and
 * waits for the shown effects to end. runningPresentationCount stays raised from the first step to
 * the last.
 */
using TargetData = BattlePhaseManager.TargetResult;
using EffectCatalog;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager> {
	public IEnumerator PlayJudgeSequence(
		CompanionActor pCasterActor,
		CompanionActor pTargetActor,
		int pSkillShotDisplayIndex,
		CombatJudgement pJudgeType,
		int pFrame,
		TargetData pTargetData) {
		// Paired with the decrement before the final yield, so the count covers every wait in this
		// sequence.
		this.runningPresentationCount ++;
		//==============================================
		// キャラクターのスキル演出終了待機処理
		//==============================================
		EffectData2 TblSkillShot = null;
		// A null caster is allowed: the ultimate-motion wait is skipped and spells added later
		// receive a null caster.
		if( null != pCasterActor ){
			//アルティメットスキルセリフを再生中なら待機する
			while( pCasterActor.isUltimateSkillStartMotion ){
				yield return null;
			}
		}

		//FrameをSecに変換して待機する
		yield return new WaitForSeconds(
			UiHelper.FrameToSeconds(pFrame));
		//==============================================
		//ShotSkillの取得
		//==============================================
		if( pSkillShotDisplayIndex != 0 ){
			TblSkillShot = Singleton<SkillTable2>.Instance
				.GetEffectData(pSkillShotDisplayIndex);
		}

		//==============================================
		//　Effectの宣言
		//==============================================
		EffectComponent SkillShot = null;
		//ダメージタイプ、付与スペルなどに応じて再生を分岐する
		JudgeComponent JudgeEffect = null;
		SpellData SpellEffect = null;
		SpellGetComponent SpellGetEffect = null;
		SpellInfoComponent SpellInfoEffect = null;
		BattleScriptable TblBattle =
			PELRINEXScriptableManager.Instance.GetBattleScriptable();

		if( null != TblSkillShot ){
			// Random.Range with int arguments excludes the upper bound, so the suffix runs from 1
			// to variationCount; for variationCount 3 the key ends in _1, _2 or _3.
			string SkillShotKey = string.Format("{0}_{1}",
				EffectNames.ShotKey,
				UnityEngine.Random.Range(0, TblSkillShot.variationCount) + 1);
			SkillShot = BattleEffectManager.Instance.GetEffect(
				TblSkillShot.effectName,
				EffectComponent.EffectKind.Shot, false);
			SkillShot.PlayAnimation(SkillShotKey, false, 0.0f);
			// Placed at the target's body anchor, moved 0.01 along negative z, and scaled like the
			// target.
			SkillShot.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body)
				+ new Vector3(0, 0, -0.01f));
			SkillShot.SetScale(pTargetActor.transform.localScale);

			// An seId of 0 means no sound; every effect below follows the same rule.
			if (0 != TblSkillShot.seId) {
				UiHelper.PlaySe(TblSkillShot.seId);
			}
		}
		// A fixed six-frame gap between the shot and the judgement effect, taken even when no shot
		// was shown.
		yield return new WaitForSeconds(
			UiHelper.FrameToSeconds(6));

		// Branches on the pJudgeType argument, while the spell step below tests
		// pTargetData.judgeType instead.
		if( (pJudgeType == CombatJudgement.Normal) ||
			(pJudgeType == CombatJudgement.Infect) ){
			// Only Infect has an extra effect here; Normal goes straight to the spell info
			// display.
			switch( pJudgeType ){
			case CombatJudgement.Infect:
				int targetEffIndex = 0;
				targetEffIndex = TblBattle.JudgeFxIndexes.infectFxIndex;
				if(0 != targetEffIndex){
					EffectData2 TblInfectEffect = Singleton<SkillTable2>.Instance
						.GetEffectData(targetEffIndex);
					EffectComponent InfectEffect = BattleEffectManager.Instance.GetEffect(
					TblInfectEffect.effectName,
					EffectComponent.EffectKind.Global, true);

					InfectEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center)
					+ new Vector3(0, 0, -0.01f));
					InfectEffect.SetScale(pTargetActor.transform.localScale);

					if (0 != TblInfectEffect.seId) {
						UiHelper.PlaySe(TblInfectEffect.seId);
					}
				}
				break;
			}
			//==============================================
			//特定の付与スペルをつけた時にEffectを再生する
			//==============================================
			SpellEffect = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
			if( SpellEffect != null ){
				SpellInfoEffect = pTargetActor.GetSpellInfoComponent();
				SpellInfoEffect.SetPosition(pTargetActor.GetAnchorPosition(
					AnchorPoint.HeadCenter));
				SpellInfoEffect.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
			}
		}else{
			//判定結果に応じたEffectを再生する
			int targetEffIndex = 0;
			// Judgement types not listed leave targetEffIndex at 0, so they play no effect or
			// sound; all four immune kinds share one effect.
			switch( pJudgeType ){
			case CombatJudgement.Resist:
				targetEffIndex = TblBattle.JudgeFxIndexes.resistFxIndex;
				break;
			case CombatJudgement.Immune_Spell:
			case CombatJudgement.Immune_Buff:
			case CombatJudgement.Immune_Debuff:
			case CombatJudgement.Immune_Neutral:
				targetEffIndex = TblBattle.JudgeFxIndexes.immuneFxIndex;
				break;
			case CombatJudgement.CantHeal:
				targetEffIndex = TblBattle.JudgeFxIndexes.cantHealFxIndex;
				break;
			case CombatJudgement.Invalidity:
				targetEffIndex = TblBattle.JudgeFxIndexes.invalidityFxIndex;
				break;
			}
			if(0 != targetEffIndex){
				EffectData2 TblJudgeEffect = Singleton<SkillTable2>.Instance
					.GetEffectData(targetEffIndex);
				EffectComponent JudgeResultEffect = BattleEffectManager.Instance.GetEffect(
					TblJudgeEffect.effectName,
					EffectComponent.EffectKind.Global, true);

				JudgeResultEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center)
					+ new Vector3(0, 0, -0.01f));
				JudgeResultEffect.SetScale(pTargetActor.transform.localScale);

				if (0 != TblJudgeEffect.seId) {
					UiHelper.PlaySe(TblJudgeEffect.seId);
				}
			}
		}

		int wkCount = 0;
		int wkMax = 0;
		//==============================================
		//Spellの付与を行う
		//==============================================
		if( pTargetData.category == ActionType.Normal ){
			if( pTargetData.judgeType == CombatJudgement.Normal ||
			    pTargetData.judgeType == CombatJudgement.Infect ){
				// These four timed kinds are added only when the skill's duration is above 0; any
				// other non-dispel kind is added in the last else without that check.
				if( (pTargetData.spellKind == EffectTiming.Spell_Turn_Keep) ||
				    (pTargetData.spellKind == EffectTiming.Spell_Turn_Repeat_Instant) ||
				    (pTargetData.spellKind == EffectTiming.Spell_Turn_After_Keep) ||
				    (pTargetData.spellKind == EffectTiming.Spell_Turn_After_Instant) ){
					if( null != pTargetData.skillData ){
						if(pTargetData.skillData.duration > 0){
							// The caster is passed so that later damage from this spell is
							// credited to the caster. A null caster, which the wait above allows,
							// is passed on as null.
							pTargetActor.GetCurrentData()
								.AddSpell(
									pTargetData.skillData,
									//ダメージの持ち主を判定するのでCasterを投げる
									null != pCasterActor ? pCasterActor.GetCurrentData() : null);
						}
					}
				}else if( (pTargetData.spellKind == EffectTiming.Dispel_Duration) ||
					(pTargetData.spellKind == EffectTiming.Dispel_Eternal) ){
					// specList and EffOwnerType select the duration or the eternal spell list, and
					// the outer condition ensures that one of the two branches sets them.
					EffectDurationKind EffOwnerType = EffectDurationKind.None;
					List<ActiveEffect> specList = new List<ActiveEffect>();
					if( pTargetData.spellKind == EffectTiming.Dispel_Duration){
						specList = pTargetActor.GetCurrentData().spellDurationList;
						EffOwnerType = EffectDurationKind.Duration;
					}else if( pTargetData.spellKind == EffectTiming.Dispel_Eternal){
						specList = pTargetActor.GetCurrentData().spellEternalList;
						EffOwnerType = EffectDurationKind.Eternal;
					}
					switch(pTargetData.effType){
						case EffType.All_Spell:
							pTargetActor.GetCurrentData().RemoveSpellsByKind(EffOwnerType, SpellKind.AllSpell);
							break;
						case EffType.All_Buff:
							pTargetActor.GetCurrentData().RemoveSpellsByKind(EffOwnerType, SpellKind.Buff);
							break;
						case EffType.All_Debuff:
							pTargetActor.GetCurrentData().RemoveSpellsByKind(EffOwnerType, SpellKind.Debuff);
							break;
						case EffType.All_Neutral:
							pTargetActor.GetCurrentData().RemoveSpellsByKind(EffOwnerType, SpellKind.Neutral);
							break;
						case EffType.All_Repeat_Instant_Damage:
							// Loops run from the last index down, so removing entry i leaves the
							// lower indexes that are still to be visited in place.
							for(int i = specList.Count - 1; i >= 0; i --){
								if(specList[i].timing == EffectTiming.Spell_Turn_Repeat_Instant && specList[i].effType == EffType.Damage){
									pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
								}
							}
							break;
						case EffType.All_After_Instant_Damage:
							for(int i = specList.Count - 1; i >= 0; i --){
								if(specList[i].timing == EffectTiming.Spell_Turn_After_Instant && specList[i].effType == EffType.Damage){
									pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
								}
							}
							break;
						case EffType.Specify_Spell:
							// pTargetData.healing holds the number of spells to remove. Removal
							// starts at the end of the list, so with healing 2 and five spells,
							// indexes 4 and 3 are removed. A healing of 0 removes nothing.
							wkMax = pTargetData.healing;
							for(int i = specList.Count - 1; i >= 0; i --){
								if(wkCount == wkMax){
									break;
								}
								pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
								wkCount ++;
							}
							break;
						case EffType.Specify_Buff:
							wkMax = pTargetData.healing;
							for(int i = specList.Count - 1; i >= 0; i --){
								if(wkCount == wkMax){
									break;
								}
								// Only buffs count toward the limit; with healing 1 and buffs at
								// indexes 1 and 3, only index 3 is removed.
								if(specList[i].spellKind == SpellKind.Buff){
									pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
									wkCount ++;
								}
							}
							break;
						case EffType.Specify_Debuff:
							wkMax = pTargetData.healing;
							for(int i = specList.Count - 1; i >= 0; i --){
								if(wkCount == wkMax){
									break;
								}
								if(specList[i].spellKind == SpellKind.Debuff){
									pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
									wkCount ++;
								}
							}
							break;
						default:
							wkMax = pTargetData.healing;
							// Removes up to healing spells whose effType equals the dispel's own
							// effType, highest index first.
							for(int i = specList.Count - 1; i >= 0; i --){
								if(wkCount == wkMax){
									break;
								}
								//typeが一致すれば消滅扱いとする。
								if(specList[i].effType == pTargetData.effType){
									pTargetActor.GetCurrentData().RemoveSpell(EffOwnerType, i);
									wkCount ++;
								}
							}
							break;
					}
				}else{
					// Untimed spell kinds are added whatever the skill's duration.
					if( null != pTargetData.skillData ){
						pTargetActor.GetCurrentData()
							.AddSpell(
								pTargetData.skillData,
								//ダメージの持ち主を判定するのでCasterを投げる
								null != pCasterActor ? pCasterActor.GetCurrentData() : null);
					}
				}
			}
		}else if( pTargetData.category == ActionType.RemoveSpells ){
			//スペルの削除処理の場合
			pTargetActor.GetCurrentData().RemoveSpells(pTargetData.spellKind);
		}else if( pTargetData.category == ActionType.RemoveSpell ){
			//特定のスペルの削除
			pTargetActor.GetCurrentData().RemoveSpell(pTargetData.spellKind, pTargetData.power);
		}

		// Runs for every category, even when nothing changed, so the target's duration display and
		// HP bar match the spell step above.
		pTargetActor.UpdateSpellDurations();
		pTargetActor.ShowHpBar();

		//Effect終了待ち処理
		if(null != TblSkillShot && null != SkillShot){
			// Waits frame by frame for the shot effect to end before the sequence can finish.
			while(SkillShot.isActive){
				yield return null;
			}
		}
		if(null != SpellGetEffect){
			while(SpellGetEffect.isActive){
				yield return null;
			}
		}
		// Set only when a spell info popup was shown above.
		if(null != SpellInfoEffect){
			while(SpellInfoEffect.isActive){
				yield return null;
			}
		}
		if(null != JudgeEffect){
			while(JudgeEffect.isActive){
				yield return null;
			}
		}

		// Reached only after all the waits above, so the count drops once the whole sequence has
		// played.
		this.runningPresentationCount --;
		yield return null;
	}
}
