/*
 * Three coroutines stage the per-target presentation of a skill hit: a spell effect, a damage hit
 * and a stun. Each one raises the shared runningPresentationCount on entry and lowers it on exit.
 * Each waits frame by frame while the caster is in its ultimate start motion, then waits the
 * seconds for pFrame. When the shot index is non-zero, it spawns a shot effect from SkillTable2 at
 * the target. The spell and damage coroutines then add a judgement effect chosen from the battle
 * scriptable's index set and wait for their shown effects to go inactive. They only advance when
 * run as coroutines.
 */
using SpellTarget = BattlePhaseManager.TargetResult;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

//--------------------------------------------------------------------------------
// 제목 : 전투 페이즈 매니저
// 기능 : 전투시 페이즈 흐림의 제어
//--------------------------------------------------------------------------------
public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    #region //Private 함수

    /// <summary>
    /// 이펙트 재생
    /// </summary>
    public IEnumerator PlaySpellEffect(CompanionActor pCasterActor, int pFrame, int pSkillShotDisplayIndex, CombatJudgement pJudgeType, CompanionActor pTargetActor, SpellTarget pTargetData, SpellKind pSpellType, int pApplyPowerVal)
    {
        //카운트+
        runningPresentationCount++;

        //스킬 샷 연출 흐림 데이터
        EffectData2 shotInfo = null;

        //궁극기 시작 모션중이면 대기
        if (pCasterActor != null)
        {
            // Polls once per frame until the caster's ultimate start motion ends. A null caster
            // skips this wait and goes straight to the frame delay.
            while (pCasterActor.isUltimateSkillStartMotion)
            {
                yield return null;
            }
        }

        //프레임에 맞게 기다림
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));

        // An index of 0 means no shot presentation: shotInfo stays null and the shot block is
        // skipped in both branches. The six-frame delay after it still runs.
        if (pSkillShotDisplayIndex != 0)
        {
            // The table lookup happens only after the frame delay, so the shot appears pFrame
            // frames after the caster's ultimate motion ends.
            shotInfo = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
        }

        //스킬 샷 연출 이팩트
        EffectComponent shotEffect = null;

        //판정 UI
        JudgeComponent judgeBehaviour = null;

        //주문 데이터
        SpellData spellEntry = null;

        //주문 UI
        SpellGetComponent spellGetHandle = null;

        //주문 알림 UI
        SpellInfoComponent spellInfoHandle = null;

        //배틀 스크립터블
        BattleScriptable scriptableData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        //Normal이나 Infect일때
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            // Normal and Infect share this shot block. Every other judgement takes the else
            // branch, which shows the same shot followed by a judgement effect.
            if (shotInfo != null)
            {
                // Unity's integer Random.Range excludes its upper bound, so the suffix runs from 1
                // to animationCount. For example, animationCount 3 gives one of "_1", "_2" or "_3"
                // after the ShotAnimation prefix. A count of 0 yields suffix 1.
                string animName = string.Format("{0}_{1}", EffectNames.ShotAnimation, Random.Range(0, shotInfo.animationCount) + 1);

                //스킬 샷 연출 이팩트 생성
                shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(shotInfo.effectName, EffectComponent.EffectKind.Shot, false);

                //이펙트 재생
                shotEffect.PlayAnimation(animName, false, 0f);

                //타겟 위치에서 이펙트 출력
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));

                //이펙트 스케일
                shotEffect.SetLocalScale(pTargetActor.transform.localScale);

                // A sound index of 0 means the shot plays silently.
                if (shotInfo.soundIndex != 0)
                {
                    //효과음
                    UiHelper.PlaySound(shotInfo.soundIndex);
                }
            }

            //잠깐 딜레이
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            //Infect일때, 중독
            if (pJudgeType == CombatJudgement.Infect)
            {
                // The infect effect index comes from the battle scriptable. A value of 0 means no
                // infect effect is spawned.
                int mInfectFxIndex = 0;
                mInfectFxIndex = scriptableData.JudgeFxIndexes.infectFxIndex;

                if (mInfectFxIndex != 0)
                {
                    //데이터 구하기.
                    EffectData2 infectFxData = Singleton<SkillTable2>.Instance.GetData(mInfectFxIndex);
                    // The effect is requested as Global with true, unlike the shot's Shot kind
                    // with false. Its handle is not kept, so the coroutine never waits for it to
                    // finish.
                    EffectComponent pEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(infectFxData.effectName, EffectComponent.EffectKind.Global, true);
                    pEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                    pEffect.SetLocalScale(pTargetActor.transform.localScale);
                    if (infectFxData.soundIndex != 0)
                    {
                        UiHelper.PlaySound(infectFxData.soundIndex);
                    }
                }
            }

            //주문 알림 UI
            spellEntry = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
            // The notice is shown only when SpellTable has an entry for the target data's
            // spellKind and effType. In that case its handle is set here and waited on before the
            // counter drops.
            if (spellEntry != null)
            {
                // The notice is placed at the target's Top anchor, while shots use the Hit anchor
                // and judgement effects use the Center anchor.
                spellInfoHandle = pTargetActor.GetSpellInfoComponent();
                spellInfoHandle.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Top));
                spellInfoHandle.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
            }
        }
        else
        {
            // Reached for Resist, the immune kinds, CantHeal, Invalidity and any other non-Normal,
            // non-Infect judgement. spellEntry stays null on this path, so no spell notice is
            // shown or awaited.
            if (shotInfo != null)
            {
                string animName = string.Format("{0}_{1}", EffectNames.ShotAnimation, Random.Range(0, shotInfo.animationCount) + 1);

                //스킬 샷 연출 이팩트 생성
                shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(shotInfo.effectName, EffectComponent.EffectKind.Shot, false);

                //이펙트 재생
                shotEffect.PlayAnimation(animName, false, 0f);

                //타겟 위치에서 이펙트 출력
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));

                //이펙트 스케일
                shotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (shotInfo.soundIndex != 0)
                {
                    //효과음
                    UiHelper.PlaySound(shotInfo.soundIndex);
                }
            }

            //잠깐 딜레이
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            //판정 UI[이펙트] 생성
            int judgeFxIndex = 0;
            // Maps the judgement to an effect index from the scriptable. A judgement not listed
            // here leaves the index at 0, so no judgement effect is shown.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:
                    judgeFxIndex = scriptableData.JudgeFxIndexes.resistFxIndex;
                    break;
                // All four immune kinds share the single immuneFxIndex.
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    judgeFxIndex = scriptableData.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:
                    judgeFxIndex = scriptableData.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    judgeFxIndex = scriptableData.JudgeFxIndexes.invalidityFxIndex;
                    break;
            }

            // A mapped index that is itself 0 in the scriptable also suppresses the effect.
            if (judgeFxIndex != 0)
            {
                //데이터 구하기.
                EffectData2 judgeFxData = Singleton<SkillTable2>.Instance.GetData(judgeFxIndex);
                // Like the infect effect, this Global effect is fire-and-forget: it is not part of
                // the end-of-motion checks.
                EffectComponent pEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeFxData.effectName, EffectComponent.EffectKind.Global, true);
                pEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                pEffect.SetLocalScale(pTargetActor.transform.localScale);
                if (judgeFxData.soundIndex != 0)
                {
                    UiHelper.PlaySound(judgeFxData.soundIndex);
                }
            }
        }

        //효과 적용
        pTargetActor.GetCurrentData().ApplySpellPower(pSpellType, pApplyPowerVal);

        //효과 UI 갱신
        pTargetActor.UpdateSpellDurations();

        //--------------------------------------------
        //모션 종료 조건 체크
        //--------------------------------------------
        //0.스킬이펙트
        if (shotInfo != null && shotEffect != null)
        {
            // The coroutine only ends after every shown presentation has finished. The caller can
            // use runningPresentationCount to tell when all hits of the turn are done.
            while (shotEffect.isActive)
            {
                // Yields one frame per check, so the coroutine stays open until the pooled shot
                // effect reports inactive.
                yield return null;
            }
        }

        //주문텍스트
        if (spellGetHandle != null)
        {
            while (spellGetHandle.isActive)
            {
                yield return null;
            }
        }

        //주문 알림 UI
        if (spellEntry != null)
        {
            // spellInfoHandle is always assigned together with spellEntry, so checking spellEntry
            // is enough before reading it here.
            while (spellInfoHandle.isActive)
            {
                yield return null;
            }
        }

        //판정 UI
        if (judgeBehaviour != null)
        {
            while (judgeBehaviour.isActive)
            {
                yield return null;
            }
        }

        //--------------------------------------------

        runningPresentationCount--;
        // The counter is lowered before this final one-frame yield, so observers see the
        // presentation as finished one frame before the coroutine ends.
        yield return null;
    }

    /// <summary>
    /// 데미지 연출
    /// </summary>
    public IEnumerator PlayDamageEffect(CompanionActor pCasterActor, int pFrame, int pSkillShotFxIndex, CombatJudgement pJudgeType, CompanionActor pTargetActor, int pApplyPowerVal, int pDisplayPowerVal)
    {
        //카운트+
        runningPresentationCount++;
        // runningDamageEffectCount is raised for the damage presentation only. It is lowered again
        // once the effect and text have finished, before the waits on the target's own motions.
        runningDamageEffectCount++;

        //스킬 샷 연출 흐림 데이터
        EffectData2 effectData = null;

        //전투 스크립터블
        BattleScriptable scriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        //궁극기 시작 모션중이면 대기
        if (pCasterActor != null)
        {
            // Same caster gate as the spell coroutine. Both counters were already raised, so
            // callers see this damage as running during the wait.
            while (pCasterActor.isUltimateSkillStartMotion)
            {
                yield return null;
            }
        }

        //프레임에 맞게 기다림
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));

        // A shot index of 0 leaves effectData null: no shot effect is spawned and there is no shot
        // to wait for at the end.
        if (pSkillShotFxIndex != 0)
        {
            effectData = Singleton<SkillTable2>.Instance.GetData(pSkillShotFxIndex);
        }

        //데미지 숫자 텍스트
        DamageText damageText = null;

        //판정 UI
        JudgeComponent judgeComponent = null;

        //스킬 샷 연출 이팩트
        EffectComponent shotEffect = null;

        // A positive applied value takes the hit path: shot, hit motion, passive toggles,
        // judgement effect and damage text. A value of 0 or less takes the no-damage path, which
        // shows only the shot and a resist-type effect. For example, 0 goes to the else branch and
        // no damage text is created.
        if (pApplyPowerVal > 0)
        {
            if (effectData != null)
            {
                string animName = string.Format("{0}_{1}", EffectNames.ShotAnimation, Random.Range(0, effectData.animationCount) + 1);

                //스킬 샷 연출 이팩트 생성
                shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Shot, false);

                //이펙트 재생
                shotEffect.PlayAnimation(animName, false, 0f);

                //타겟 위치에서 이펙트 출력
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));

                //이펙트 스케일
                shotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (effectData.soundIndex != 0)
                {
                    //효과음
                    UiHelper.PlaySound(effectData.soundIndex);
                }
            }

            //타격여부 확인
            bool isHit = pCasterActor != null && CanAttackInDirectionAlt(pCasterActor, pTargetActor);

            //타격 모션
            pTargetActor.PlayJudgeMotion(pJudgeType, isHit);

            //피격 대상 어떤 슬롯의 몬스터에게 뎀지를 가하는지
            List<int> displaySlots = GetAdjacentSlots(pTargetActor);

            // Uses the slots returned for the target. For an enemy target, every ally standing in
            // one of those slots gets OnDeselectPassive. For example, slots {1,2} deselect an ally
            // whose displaySlotIndex is 2.
            if (pTargetActor.actorType == CompanionActor.ActorType.Enemy)
            {
                // The group count is read once before the nested loops over slots and actors.
                int m_Length = allyGroup.GetCount();
                for (int i = 0; i < displaySlots.Count; i++)
                {
                    for (int j = 0; j < m_Length; j++)
                    {
                        if (allyGroup.GetActor(j).displaySlotIndex == displaySlots[i])
                        {
                            allyGroup.GetActor(j).OnDeselectPassive();
                        }
                    }
                }
            }
            else
            {
                // For a non-enemy target, the enemy group is scanned instead, and matching enemies
                // get OnSelectPassive.
                int p_Length = enemyGroup.GetCount();
                for (int i = 0; i < displaySlots.Count; i++)
                {
                    for (int j = 0; j < p_Length; j++)
                    {
                        // Only enemies whose companionType is Common can be selected. All others
                        // are skipped before the slot comparison.
                        if (enemyGroup.GetActor(j).companionType != NoticeCategory.Common)
                        {
                            continue;
                        }

                        if (enemyGroup.GetActor(j).displaySlotIndex == displaySlots[i])
                        {
                            enemyGroup.GetActor(j).OnSelectPassive();
                        }
                    }
                }
            }

            //잠깐 딜레이
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            // Normal is listed explicitly but leaves the index at 0, so a plain hit shows no
            // judgement effect. Only Critical, Absorb and Defence map to one here.
            int hitFxIndex = 0;
            switch (pJudgeType)
            {
                case CombatJudgement.Normal:
                    break;
                case CombatJudgement.Critical:
                    hitFxIndex = scriptable.JudgeFxIndexes.criticalFxIndex;
                    break;
                case CombatJudgement.Absorb:
                    hitFxIndex = scriptable.JudgeFxIndexes.absorbFxIndex;
                    break;
                case CombatJudgement.Defence:
                    hitFxIndex = scriptable.JudgeFxIndexes.defenceFxIndex;
                    break;
            }

            if (hitFxIndex != 0)
            {
                //데이터 구하기.
                EffectData2 judgeFxData = Singleton<SkillTable2>.Instance.GetData(hitFxIndex);
                EffectComponent pEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeFxData.effectName, EffectComponent.EffectKind.Global, true);
                pEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                pEffect.SetLocalScale(pTargetActor.transform.localScale);
                if (judgeFxData.soundIndex != 0)
                {
                    UiHelper.PlaySound(judgeFxData.soundIndex);
                }
            }

            // The damage text shows pDisplayPowerVal, while PlayShotAction receives
            // pApplyPowerVal. The shown number and the applied value can therefore differ.
            damageText = pTargetActor.GetDamageText();
            damageText.ShowSpellTurnRepeat(pDisplayPowerVal);

            //힐 또는 데미지 연출
            pTargetActor.PlayShotAction(pApplyPowerVal, shotAnimationNumber);

            //데미지 텍스트 위치
            string anchorName = AnchorPoint.DamageTextAnchors[0];
            // The text is positioned after it has been started, using the first entry of
            // DamageTextAnchors.
            damageText.SetWorldPosition(pTargetActor.GetAnchorPosition(anchorName));
        }
        else
        {
            // The no-damage path skips the hit motion, the passive toggles and the damage text.
            // damageText stays null, so the end-of-motion checks skip it.
            if (effectData != null)
            {
                string animName = string.Format("{0}_{1}", EffectNames.ShotAnimation, Random.Range(0, effectData.animationCount) + 1);

                //스킬 샷 연출 이팩트 생성
                shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Shot, false);

                //이펙트 재생
                shotEffect.PlayAnimation(animName, false, 0f);

                //타겟 위치에서 이펙트 출력
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));

                //이펙트 스케일
                shotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (effectData.soundIndex != 0)
                {
                    //효과음
                    UiHelper.PlaySound(effectData.soundIndex);
                }
            }

            //잠깐 딜레이
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            // This mapping differs from the hit path. Absorb appears in both, but Resist,
            // IgnoreNotCriticalDamage, the immune kinds, CantHeal and Invalidity apply only when
            // no damage is applied. Critical and Defence map to nothing here.
            int resistFxIndex = 0;
            switch (pJudgeType)
            {
                case CombatJudgement.Absorb:
                    resistFxIndex = scriptable.JudgeFxIndexes.absorbFxIndex;
                    break;
                case CombatJudgement.Resist:
                    resistFxIndex = scriptable.JudgeFxIndexes.resistFxIndex;
                    break;
                case CombatJudgement.IgnoreNotCriticalDamage:
                    resistFxIndex = scriptable.JudgeFxIndexes.ignoreFxIndex;
                    break;
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    resistFxIndex = scriptable.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:
                    resistFxIndex = scriptable.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    resistFxIndex = scriptable.JudgeFxIndexes.invalidityFxIndex;
                    break;
            }

            if (resistFxIndex != 0)
            {
                //데이터 구하기.
                EffectData2 judgeFxData = Singleton<SkillTable2>.Instance.GetData(resistFxIndex);
                EffectComponent pEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeFxData.effectName, EffectComponent.EffectKind.Global, true);
                pEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                pEffect.SetLocalScale(pTargetActor.transform.localScale);
                if (judgeFxData.soundIndex != 0)
                {
                    UiHelper.PlaySound(judgeFxData.soundIndex);
                }
            }
        }

        //사망했다면, Debuff & Temp 타입의 효과텍스트를 삭제
        if (!pTargetActor.GetCurrentData().isAlive)
        {
            // Runs on both paths once the target's data is no longer alive. It clears Duration and
            // Temp spells of every kind before the end-of-motion waits.
            pTargetActor.GetCurrentData().RemoveSpells(EffectDurationKind.Duration, SpellKind.AllSpell);
            pTargetActor.GetCurrentData().RemoveSpells(EffectDurationKind.Temp, SpellKind.AllSpell);
        }

        //--------------------------------------------
        //모션 종료 조건 체크
        //--------------------------------------------
        //0.스킬이펙트
        if (effectData != null && shotEffect != null)
        {
            // Waits frame by frame until the shot effect ends. It is skipped when no shot was
            // spawned.
            while (shotEffect.isActive)
            {
                yield return null;
            }
        }

        //데미지 텍스트
        if (damageText != null)
        {
            // Only set on the positive-damage path. The coroutine holds until the text finishes
            // showing.
            while (damageText.isActive)
            {
                yield return null;
            }
        }

        //판정 UI
        if (judgeComponent != null)
        {
            while (judgeComponent.isActive)
            {
                yield return null;
            }
        }

        // Lowered here, before the target motion waits. A caller watching runningDamageEffectCount
        // can therefore proceed while runningPresentationCount still counts this hit.
        runningDamageEffectCount--;

        //히트 표식 체크
        while (pTargetActor.isHide)
        {
            yield return null;
        }

        //마스커레이드 타입의 경우 기다려줌
        while (pTargetActor.isDamageActinoMotion)
        {
            yield return null;
        }

        //마스커레이드 타입의 경우 기다려줌
        while (pTargetActor.isHPActionMotion)
        {
            yield return null;
        }

        // Together with the three waits above, this holds the coroutine until the target's hide
        // flag and all three action-motion flags clear, checked in that order.
        while (pTargetActor.isShotJudgeActionMotion)
        {
            yield return null;
        }

        // Lowered only after every target motion flag has cleared, with no trailing yield, unlike
        // the spell and stun coroutines.
        runningPresentationCount--;
    }

    /// <summary>
    /// 스턴 연출
    /// </summary>
    public IEnumerator PlayStunEffect(CompanionActor pCasterActor, int pFrame, int pSkillShotDisplayIndex, CompanionActor pTargetActor)
    {
        //카운트+
        runningPresentationCount++;

        //궁극기 시작 모션중이면 대기
        if (pCasterActor != null)
        {
            // Same caster gate as the other two coroutines. A null caster skips it.
            while (pCasterActor.isUltimateSkillStartMotion)
            {
                yield return null;
            }
        }

        UnityEngine.Debug.LogWarning("스턴 구현 필요");

        //프레임에 맞게 기다림
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));

        //스킬 샷 연출 흐림 데이터
        EffectData2 effectData = null;
        // With index 0 or no table data, nothing is shown: the coroutine only waits and then
        // lowers the counter.
        if (pSkillShotDisplayIndex != 0)
        {
            effectData = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
        }

        if (effectData != null)
        {
            // Uses the same random suffix rule as the other shots, giving a number from 1 to
            // animationCount.
            string effectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, Random.Range(0, effectData.animationCount) + 1);

            //스킬 샷 연출 이팩트 생성
            EffectComponent shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(effectData.effectName, EffectComponent.EffectKind.Shot, false);

            //이펙트 재생
            shotEffect.PlayAnimation(effectName, false, 0f);

            //타겟 위치에서 이펙트 출력
            shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center));
            // Placed at the Center anchor with no z offset, whereas the spell and damage shots use
            // the Hit anchor shifted by -0.01 on z.
            shotEffect.SetLocalScale(pTargetActor.transform.localScale);
            if (effectData.soundIndex != 0)
            {
                UiHelper.PlaySound(effectData.soundIndex);
            }

            //--------------------------------------------
            //모션 종료 조건 체크
            //--------------------------------------------
            //0.스킬이펙트
            while (shotEffect.isActive)
            {
                // The stun coroutine waits only on its shot effect, so it ends as soon as that
                // effect becomes inactive.
                yield return null;
            }
        }

        //--------------------------------------------

        runningPresentationCount--;
        // As in the spell coroutine, one extra frame passes after the counter is lowered.
        yield return null;
    }
    #endregion
}
