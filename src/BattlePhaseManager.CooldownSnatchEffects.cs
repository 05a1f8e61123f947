/*
 * Three coroutines stage the visible result of a hit on one target actor. Each looks up effect
 * data by index in SkillTable2, spawns a shot effect at the target, adds a judge-specific global
 * effect chosen through BattleScriptable.JudgeFxIndexes, and shows spell info over the target's
 * head. Each also changes the target's data, then yields frame by frame until the tracked
 * components report inactive. The ultimate and normal-attack versions first wait for the caster's
 * start motion and a frame delay, and keep the shared runningPresentationCount raised while they
 * run; the spell version starts at once and leaves the counter alone.
 */
using TargetData = BattlePhaseManager.TargetResult;
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル中のフェーズを管理する用
/// (役割) バトル処理シーケンス管理
/// </summary>
public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    #region プライベートメソッド

    /// <summary>
    /// 必殺技演出のカスタマイズ
    /// </summary>
    private IEnumerator _MulUltimateSkillCustomize(int pSkillShotDisplayIndex, int pFrame, CompanionActor pCasterActor, CombatJudgement pJudgeType, CompanionActor pTargetActor, TargetData pTargetData, SkillFilter pSkillType, int pApplyPowerVal)
    {
        // Raised on entry and lowered only in the last step, so the counter stays up through every
        // wait below; a coroutine stopped early never lowers it.
        ++runningPresentationCount;

        //	演出設定を取り出す
        EffectData2 multiSkillDecDat = null;
        if (pCasterActor != null)
        {
            // With a null caster this wait is skipped; otherwise the coroutine polls once per
            // frame until the caster's ultimate start motion flag clears.
            while (pCasterActor.isUltimateSkillStartMotion == true)
            {
                yield return null;
            }
        }
        // Further delay of pFrame frames, converted to seconds by UiHelper.Frm2Sec, before any
        // effect appears.
        yield return new WaitForSeconds(UiHelper.Frm2Sec(pFrame));
        // An index of 0 means no shot effect; multiSkillDecDat then stays null, which skips both
        // the shot effect and the final wait on it.
        if (pSkillShotDisplayIndex != 0)
        {
            multiSkillDecDat = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
        }

        EffectComponent effect = null;
        JudgeComponent judgeObj = null;
        SpellGetComponent spell_get = null;
        SpellData resistSpellDec = null;

        // スペル情報を取得
        SpellInfoComponent spell_info_new = null;
        // sc supplies the per-judgement effect indexes used by the Infect branch and the switch
        // below.
        BattleScriptable sc = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        // Normal and Infect show the shot effect, pause, then show spell info; every other
        // judgement shows the shot effect plus an optional result effect and no spell info.
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            if (multiSkillDecDat != null)
            {
                //エフェクト[,シーン]を指定
                string effectName = string.Format("{0}_{1}", EffectNames.HitAnimation, UnityEngine.Random.Range(0, multiSkillDecDat.cutinSoundMaxNum) + 1);
                effect = BattleEffectManager.Instance.GetEffect(multiSkillDecDat.shotEffectName, EffectComponent.EffectKind.Shot, false);
                // Unity's integer Random.Range excludes its max, so the suffix runs from 1 to
                // cutinSoundMaxNum; with a max of 3 the picks 0, 1 or 2 give suffixes 1 to 3. A
                // max of 0 gives Range(0,0) = 0, so the suffix is 1.
                effect.PlayAnimation(effectName, false, 0f);
                // Placed at the target's Hit anchor, shifted 0.01 along negative z so it does not
                // share the anchor's exact depth.
                effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                // Copies the target's localScale so the effect's size matches the target's.
                effect.SetScale(pTargetActor.transform.localScale);
                //SE
                if (multiSkillDecDat.cutinManualSoundId != 0)
                {
                    // A sound id of 0 means no sound effect.
                    UiHelper.PlaySe(multiSkillDecDat.cutinManualSoundId);
                }
            }

            //一瞬待つ(演出の同時表示で不自然だったので)
            yield return new WaitForSeconds(UiHelper.Frm2Sec(6));

            // 極死・石化の特殊演出 2018/07/19
            if (pJudgeType == CombatJudgement.Infect)
            {
                // エフェクト開始
                int fxIndex = 0;
                // A configured index of 0 means no Infect effect is shown.
                fxIndex = sc.JudgeFxIndexes.infectFxIndex;
                if (fxIndex != 0)
                {
                    //エフェクト[,シーン]を指定
                    EffectData2 infectDecDat = Singleton<SkillTable2>.Instance.Get(fxIndex);
                    EffectComponent infect_eff;
                    // Kept only in a local, so the coroutine does not wait for this Global effect
                    // at the end.
                    infect_eff = BattleEffectManager.Instance.GetEffect(infectDecDat.shotEffectName, EffectComponent.EffectKind.Global, true);
                    infect_eff.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                    infect_eff.SetScale(pTargetActor.transform.localScale);
                    //SE
                    if (infectDecDat.cutinManualSoundId != 0)
                    {
                        UiHelper.PlaySe(infectDecDat.cutinManualSoundId);
                    }
                }
            }

            //スペル獲得演出
            resistSpellDec = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.spellId);
            // A null lookup means no spell to show; spell_info_new then stays null and its final
            // wait is skipped.
            if (resistSpellDec != null)
            {
                spell_info_new = pTargetActor.GetSpellInfoComponent();
                spell_info_new.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Overhead));
                // Positioned at the Overhead anchor before ShowEffect is called with the judgement
                // type.
                spell_info_new.ShowEffect(pTargetData.spellKind, pTargetData.spellId, pJudgeType);
            }
        }
        else
        {
            // Same shot effect as above, but this branch has no 6-frame pause before the result
            // effect.
            if (multiSkillDecDat != null)
            {
                //エフェクト[,シーン]を指定
                string effectName = string.Format("{0}_{1}", EffectNames.HitAnimation, UnityEngine.Random.Range(0, multiSkillDecDat.cutinSoundMaxNum) + 1);
                effect = BattleEffectManager.Instance.GetEffect(multiSkillDecDat.shotEffectName, EffectComponent.EffectKind.Shot, false);
                effect.PlayAnimation(effectName, false, 0f);
                effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                effect.SetScale(pTargetActor.transform.localScale);
                //SE
                if (multiSkillDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(multiSkillDecDat.cutinManualSoundId);
                }
            }

            //リザルト(被撃退種類別)演出を設定していたら演出処理を行う
            int fxIndex = 0;
            // Maps the judgement to its configured result effect; any judgement not listed,
            // including the default case, leaves fxIndex at 0 and shows nothing.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:		//撃退
                    fxIndex = sc.JudgeFxIndexes.resistFxIndex;
                    break;
                // All four Immune variants share the single immuneFxIndex.
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    fxIndex = sc.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:		//回復不可
                    fxIndex = sc.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    fxIndex = sc.JudgeFxIndexes.invalidityFxIndex;
                    break;
                default:
                    break;
            }
            // Same spawn pattern as the Infect effect: Global kind at the Center anchor, and not
            // awaited later.
            if (fxIndex != 0)
            {
                //エフェクト[,シーン]を指定
                EffectData2 evaDecDat = Singleton<SkillTable2>.Instance.Get(fxIndex);
                EffectComponent evaEff;
                evaEff = BattleEffectManager.Instance.GetEffect(evaDecDat.shotEffectName, EffectComponent.EffectKind.Global, true);
                evaEff.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                evaEff.SetScale(pTargetActor.transform.localScale);
                //SE
                if (evaDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(evaDecDat.cutinManualSoundId);
                }
            }
        }

        // The target's power changes once the effects have started, before the coroutine waits for
        // them to finish, so the data is updated while the visuals still play.
        pTargetActor.GetCurrentData().ApplyPower(pSkillType, pApplyPowerVal);

        var dlg = UiHelper.OpenDialog<BattlePlayDlg>();
        // The cooldown comes from the class's companionActor, not from pCasterActor.
        dlg.SetUltimateCoolDown(companionActor.GetUltimateSkillCost());

        // The final waits run in sequence, each polling once per frame until its component's
        // isActive flag clears.
        if (multiSkillDecDat != null && effect != null)
        {
            while (effect.isActive == true)
            {
                yield return null;
            }
        }
        if (spell_get != null)
        {
            while (spell_get.isActive == true)
            {
                yield return null;
            }
        }
        // resistSpellDec and spell_info_new are set together, so this check also guarantees
        // spell_info_new is not null.
        if (resistSpellDec != null)
        {
            while (spell_info_new.isActive == true)
            {
                yield return null;
            }
        }
        if (judgeObj != null)
        {
            while (judgeObj.isActive == true)
            {
                yield return null;
            }
        }
        // Lowered only after every tracked component has gone inactive.
        --runningPresentationCount;

        // Adds one frame after the counter drops.
        yield return null;
    }

    /// <summary>
    /// 通常攻撃演出のカスタマイズ
    /// </summary>
    private IEnumerator _MulNormalAttackCustomize(int pSkillShotDisplayIndex, int pFrame, CompanionActor pCasterActor, CombatJudgement pJudgeType, CompanionActor pTargetActor, TargetData pTargetData)
    {
        // Same counter bracket as the ultimate version; it falls only at the end.
        ++runningPresentationCount;

        //	演出設定を取り出す
        EffectData2 multiSkillDecDat = null;
        // Waits on the caster's ultimate start motion flag here too, then on the pFrame delay.
        if (pCasterActor != null)
        {
            while (pCasterActor.isUltimateSkillStartMotion == true)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(UiHelper.Frm2Sec(pFrame));
        if (pSkillShotDisplayIndex != 0)
        {
            multiSkillDecDat = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
        }

        EffectComponent effect = null;
        JudgeComponent judgeObj = null;
        SpellData resistSpellDec = null;
        SpellGetComponent spell_get = null;

        // スペル情報を取得
        SpellInfoComponent spell_info_new = null;
        BattleScriptable sc = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        // Same split as the ultimate version: Normal and Infect get spell info, other judgements
        // get an optional result effect.
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            if (multiSkillDecDat != null)
            {
                //エフェクト[,シーン]を指定
                string effectName = string.Format("{0}_{1}", EffectNames.HitAnimation, UnityEngine.Random.Range(0, multiSkillDecDat.cutinSoundMaxNum) + 1);
                // Shot effect built the same way as in the ultimate version, with the random
                // HitAnimation suffix from 1 to cutinSoundMaxNum.
                effect = BattleEffectManager.Instance.GetEffect(multiSkillDecDat.shotEffectName, EffectComponent.EffectKind.Shot, false);
                effect.PlayAnimation(effectName, false, 0f);
                effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                effect.SetScale(pTargetActor.transform.localScale);
                //SE
                if (multiSkillDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(multiSkillDecDat.cutinManualSoundId);
                }
            }

            //一瞬待つ(演出の同時表示で不自然だったので)
            yield return new WaitForSeconds(UiHelper.Frm2Sec(6));

            // 極死・石化の特殊演出 2018/07/19
            if (pJudgeType == CombatJudgement.Infect)
            {
                // エフェクト開始
                int infectFxIndex = 0;
                infectFxIndex = sc.JudgeFxIndexes.infectFxIndex;
                if (infectFxIndex != 0)
                {
                    //エフェクト[,シーン]を指定
                    EffectData2 infectDecDat = Singleton<SkillTable2>.Instance.Get(infectFxIndex);
                    EffectComponent infect_eff;
                    infect_eff = BattleEffectManager.Instance.GetEffect(infectDecDat.shotEffectName, EffectComponent.EffectKind.Global, true);
                    infect_eff.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                    infect_eff.SetScale(pTargetActor.transform.localScale);
                    //SE
                    if (infectDecDat.cutinManualSoundId != 0)
                    {
                        UiHelper.PlaySe(infectDecDat.cutinManualSoundId);
                    }
                }
            }

            //スペル獲得演出
            resistSpellDec = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.spellId);
            if (resistSpellDec != null)
            {
                spell_info_new = pTargetActor.GetSpellInfoComponent();
                spell_info_new.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Overhead));
                spell_info_new.ShowEffect(pTargetData.spellKind, pTargetData.spellId, pJudgeType);
            }
        }
        else
        {
            // Unlike the ultimate version, this branch also pauses 6 frames before the result
            // effect.
            if (multiSkillDecDat != null)
            {
                //エフェクト[,シーン]を指定
                string effectName = string.Format("{0}_{1}", EffectNames.HitAnimation, UnityEngine.Random.Range(0, multiSkillDecDat.cutinSoundMaxNum) + 1);
                effect = BattleEffectManager.Instance.GetEffect(multiSkillDecDat.shotEffectName, EffectComponent.EffectKind.Shot, false);
                effect.PlayAnimation(effectName, false, 0f);
                effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                effect.SetScale(pTargetActor.transform.localScale);
                //SE
                if (multiSkillDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(multiSkillDecDat.cutinManualSoundId);
                }
            }

            //一瞬待つ(演出の同時表示で不自然だったので)
            yield return new WaitForSeconds(UiHelper.Frm2Sec(6));

            //リザルト(被撃退種類別)演出を設定していたら演出処理を行う
            int fxIndex = 0;
            // Same judgement-to-index mapping as the ultimate version; an unlisted judgement
            // yields 0 and no effect.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:		//撃退
                    fxIndex = sc.JudgeFxIndexes.resistFxIndex;
                    break;
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    fxIndex = sc.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:		//回復不可
                    fxIndex = sc.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    fxIndex = sc.JudgeFxIndexes.invalidityFxIndex;
                    break;
                default:
                    break;
            }
            if (fxIndex != 0)
            {
                //エフェクト[,シーン]を指定
                EffectData2 evaDecDat = Singleton<SkillTable2>.Instance.Get(fxIndex);
                EffectComponent evaEff;
                evaEff = BattleEffectManager.Instance.GetEffect(evaDecDat.shotEffectName, EffectComponent.EffectKind.Global, true);
                evaEff.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                evaEff.SetScale(pTargetActor.transform.localScale);
                //SE
                if (evaDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(evaDecDat.cutinManualSoundId);
                }
            }
        }

        // Spell changes are applied only when a caster is given; with a null caster neither
        // actor's durations are updated.
        if (pCasterActor != null)
        {
            // A successful snatch is replayed on the shown data: the caster takes up to healing
            // spells of the logged kind from the target (a failed one logs no spell).
            if (pTargetData.skillData != null)
                BattleSkillManager.Instance.RandomStealSpellDurationCheck_Battle(pCasterActor.GetCurrentData(), pTargetActor.GetCurrentData(), pTargetData.skillData.spellType, pTargetData.healing);
            // Both actors refresh their spell durations, whether or not a snatch ran just before.
            pCasterActor.UpdateSpellDurations();
            pTargetActor.UpdateSpellDurations();
        }

        // Waits run only after the spell changes, so the data is already updated while the effects
        // finish.
        if (multiSkillDecDat != null && effect != null)
        {
            while (effect.isActive == true)
            {
                yield return null;
            }
        }
        if (spell_get != null)
        {
            while (spell_get.isActive == true)
            {
                yield return null;
            }
        }
        // Checks resistSpellDec, which is non-null only when spell_info_new was set in the
        // Normal/Infect branch.
        if (resistSpellDec != null)
        {
            while (spell_info_new.isActive == true)
            {
                yield return null;
            }
        }
        if (judgeObj != null)
        {
            while (judgeObj.isActive == true)
            {
                yield return null;
            }
        }
        // Counter lowered after all waits, then one more frame is yielded.
        --runningPresentationCount;

        yield return null;
    }

    /// <summary>
    /// 通常スキル演出のカスタマイズ
    /// </summary>
    private IEnumerator _MulSpellAtackCustomize(int pSkillShotDisplayIndex, int pFrame, CompanionActor pCasterActor, CombatJudgement pJudgeType, CompanionActor pTargetActor, TargetData pTargetData, SpellKind pSpellType, int pApplyPowerVal)
    {
        //	演出設定を取り出す
        EffectData2 multiSkillDecDat = null;
        // No caster-motion wait and no pFrame delay here, so the effect lookup happens on the
        // first step.
        if (pSkillShotDisplayIndex != 0)
        {
            multiSkillDecDat = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
        }

        EffectComponent effect = null;

        JudgeComponent judgeObj = null;
        SpellGetComponent spell_get = null;

        // スペル情報を取得
        SpellInfoComponent spell_info_new = null;
        // sc is used only for the Infect index in this version.
        BattleScriptable sc = PELRINEXScriptableManager.Instance.GetBattleScriptable();


        //リザルト表示
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            //	演出設定を取り出す
            if (multiSkillDecDat != null)
            {
                //エフェクト[,シーン]を指定
                string effectName = string.Format("{0}_{1}", EffectNames.HitAnimation, UnityEngine.Random.Range(0, multiSkillDecDat.cutinSoundMaxNum) + 1);
                // Shot effect and the 6-frame pause happen only for Normal or Infect; other
                // judgements get neither.
                effect = BattleEffectManager.Instance.GetEffect(multiSkillDecDat.shotEffectName, EffectComponent.EffectKind.Shot, false);
                effect.PlayAnimation(effectName, false, 0f);
                effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                effect.SetScale(pTargetActor.transform.localScale);
                //SE
                if (multiSkillDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(multiSkillDecDat.cutinManualSoundId);
                }
            }
            //一瞬待つ(演出の同時表示で不自然だったので)
            yield return new WaitForSeconds(UiHelper.Frm2Sec(6));
        }

        // 極死・石化の特殊演出 2018/07/19
        if (pJudgeType == CombatJudgement.Infect)
        {
            // エフェクト開始
            int fxIndex = 0;
            // Checked separately from the block above but reached only for Infect, after that
            // block's pause; an index of 0 skips it.
            fxIndex = sc.JudgeFxIndexes.infectFxIndex;

            if (fxIndex != 0)
            {
                //エフェクト[,シーン]を指定
                EffectData2 infectDecDat = Singleton<SkillTable2>.Instance.Get(fxIndex);
                EffectComponent infect_eff;
                infect_eff = BattleEffectManager.Instance.GetEffect(infectDecDat.shotEffectName, EffectComponent.EffectKind.Global, true);
                infect_eff.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0, 0, -0.01f));
                infect_eff.SetScale(pTargetActor.transform.localScale);
                //SE
                if (infectDecDat.cutinManualSoundId != 0)
                {
                    UiHelper.PlaySe(infectDecDat.cutinManualSoundId);
                }
            }
        }

        //スペル獲得演出
        SpellData resistSpellDec = null;
        // Unlike the other two coroutines, the spell lookup runs for every judgement type, so
        // spell info can show on results such as Resist or Immune.
        resistSpellDec = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.spellId);
        if (resistSpellDec != null)
        {
            spell_info_new = pTargetActor.GetSpellInfoComponent();
            spell_info_new.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Overhead));
            spell_info_new.ShowEffect(pTargetData.spellKind, pTargetData.spellId, pJudgeType);
        }

        // Power is applied by SpellKind right after the effects start, before the waits below.
        pTargetActor.GetCurrentData().ApplyPower(pSpellType, pApplyPowerVal);

        // Each wait polls once per frame until that component's isActive clears.
        if (multiSkillDecDat != null && effect != null)
        {
            while (effect.isActive == true)
            {
                yield return null;
            }
        }
        if (spell_get != null)
        {
            while (spell_get.isActive == true)
            {
                yield return null;
            }
        }
        // Checks spell_info_new directly; it is set only when the spell lookup found data.
        if (spell_info_new != null)
        {
            while (spell_info_new.isActive == true)
            {
                yield return null;
            }
        }
        if (judgeObj != null)
        {
            while (judgeObj.isActive == true)
            {
                yield return null;
            }
        }
    }

    #endregion
}
