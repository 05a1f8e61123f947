/*
 * Three coroutines present one target's skill result in timed steps. First comes a shot effect at
 * the target's hit anchor, then a fixed 6-frame pause. Next, an infect effect and spell info play,
 * or a judge effect for resist, immune and similar outcomes plays at the target's centre.
 * ShowApplyPower and ShowDamageText then apply the power value to the target's current data, show
 * the HP bar and wait for the target's heal and HP motions. Every routine raises
 * runningPresentationCount on entry and lowers it on its last step, and every effect is looked up
 * in SkillTable2 by index, with 0 skipping the lookup.
 */
using TargetData = BattlePhaseManager.TargetResult;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// Counts a running presentation routine; the battle waits on runningPresentationCount. Every path
    /// must reach the decrement at the end, so an early exit here would leave the count raised.
    /// </summary>
    IEnumerator ShowJudge(CompanionActor pCasterActor, CompanionActor pTargetActor, int pFrame, int pSkillShotDisplayIndex, CombatJudgement pJudgeType, TargetData pTargetData)
    {
        ++runningPresentationCount;

        EffectData2 skillShotDisplayData = null;
        // Fetched once so the infect and judge branches below read their effect indexes from the
        // same JudgeFxIndexes.
        BattleScriptable battleData = PELRINEXScriptableManager.Instance.GetBattleScriptable();


        // With no caster the ultimate-skill wait is skipped. Otherwise the loop polls once per
        // frame, so if the flag never clears, this routine never reaches its decrement.
        if (pCasterActor != null)
        {
            while (pCasterActor.isUltimateSkillStartMotion)
            {
                yield return null;
            }
        }

        //キャラに依存するアニメーション再生時間までまつ
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));


        // With index 0, skillShotDisplayData stays null, so both the shot effect and the final
        // wait on it are skipped.
        if (pSkillShotDisplayIndex != 0)
        {
            skillShotDisplayData = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
        }

        EffectComponent skillShotEffect = null;
        JudgeComponent judgeNormalEffect = null;
        SpellData spellData = null;
        SpellGetComponent spellGetComponent = null;
        SpellInfoComponent spellInfoComponent = null;

        //スキルブレイクと判定確定と魔法獲得と魔法獲得結果は判定エフェクトの再生を待たない
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            // This branch covers Normal and Infect, which end with spell info instead of a judge
            // effect.
            if (skillShotDisplayData != null)
            {
                // Random.Range with int bounds excludes the upper bound, so the suffix runs from 1
                // to variationCount. With variationCount 3 the name is ShotAnimation_1, _2 or _3.
                // A count of 0 or 1 makes Range return 0, so the suffix is always 1.
                string skillShotEffectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, UnityEngine.Random.Range(0, skillShotDisplayData.variationCount) + 1);
                skillShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplayData.effectName, EffectComponent.EffectKind.Shot, false);
                skillShotEffect.PlayAnimation(skillShotEffectName, false, 0f);
                // The shot is placed at the target's hit anchor, moved 0.01 along negative z, and
                // scaled to the target's localScale so it follows the actor's size and facing.
                skillShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
                skillShotEffect.SetLocalScale(pTargetActor.transform.localScale);

                // A waitFrame of 0 means the routine continues at once while the shot keeps
                // playing. Otherwise UiHelper.WaitFrames turns the count into a delay.
                if (skillShotDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(skillShotDisplayData.waitFrame));
                }
            }

            // This 6-frame pause runs even when no shot effect was played.
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            // Only Infect adds this second effect, at the centre anchor. An infectFxIndex of 0 in
            // the battle data turns it off.
            if (pJudgeType == CombatJudgement.Infect)
            {
                int infectEffectIndex = 0;
                infectEffectIndex = battleData.JudgeFxIndexes.infectFxIndex;

                if (infectEffectIndex != 0)
                {
                    EffectData2 skillshotDisplayData = Singleton<SkillTable2>.Instance.Get(infectEffectIndex);
                    EffectComponent displayEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillshotDisplayData.effectName, EffectComponent.EffectKind.Global, true);

                    displayEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
                    displayEffect.SetLocalScale(pTargetActor.transform.localScale);

                    if (skillshotDisplayData.waitFrame != 0)
                    {
                        yield return new WaitForSeconds(UiHelper.WaitFrames(skillshotDisplayData.waitFrame));
                    }
                }
            }

            //魔法獲得を表示する場合
            //やっぱり結果待ち
            spellData = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
            // Spell info appears only when SpellTable has an entry for the target's spellKind and
            // effType. spellInfoComponent is assigned only here, which is why the later wait on it
            // is guarded by spellData rather than by the component itself.
            if (spellData != null)
            {
                spellInfoComponent = pTargetActor.GetSpellInfoComponent();
                spellInfoComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Head));
                spellInfoComponent.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
            }
        }
        else
        {
            //エフェクトの再生待ちでスキップしないようにする
            if (skillShotDisplayData != null)
            {
                // The non-Normal, non-Infect branch plays the same shot sequence, then a judge
                // effect in place of spell info.
                string skillShotEffectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, UnityEngine.Random.Range(0, skillShotDisplayData.variationCount) + 1);
                skillShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplayData.effectName, EffectComponent.EffectKind.Shot, false);
                skillShotEffect.PlayAnimation(skillShotEffectName, false, 0f);
                skillShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
                skillShotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (skillShotDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(skillShotDisplayData.waitFrame));
                }
            }

            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
            
            int judgeEffectIndex = 0;
            // The judgement maps to an effect index from the battle data. Any value not listed
            // here, such as Invincible, keeps index 0 and shows no judge effect.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:
                    judgeEffectIndex = battleData.JudgeFxIndexes.resistFxIndex;
                    break;
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    judgeEffectIndex = battleData.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:
                    judgeEffectIndex = battleData.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    judgeEffectIndex = battleData.JudgeFxIndexes.invalidityFxIndex;
                    break;
            }

            if (judgeEffectIndex != 0)
            {
                EffectData2 judgeDisplayData = Singleton<SkillTable2>.Instance.Get(judgeEffectIndex);
                EffectComponent judgeEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeDisplayData.effectName, EffectComponent.EffectKind.Global, true);

                // Judge effects use the centre anchor rather than the hit anchor, with the same z
                // offset and scale as the shot.
                judgeEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
                judgeEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (judgeDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(judgeDisplayData.waitFrame));
                }
            }
        }

        //次のエフェクトの処理準備完了までまつ
        if (skillShotDisplayData != null && skillShotEffect != null)
        {
            // Once every effect has started, the routine waits for the shot animation to become
            // inactive, so the count drops only after it has finished.
            while (skillShotEffect.isActive)
            {
                yield return null;
            }
        }

        if (spellData != null)
        {
            // Waits for the spell info display to end before finishing.
            while (spellInfoComponent.isActive)
            {
                yield return null;
            }
        }

        if (judgeNormalEffect != null)
        {
            while (judgeNormalEffect.isActive)
            {
                yield return null;
            }
        }

        // The trailing yield returns null, so the coroutine ends one frame after the count drops.
        --runningPresentationCount;
        yield return null;
    }
    /// <summary>
    /// Like ShowJudge, this runs a shot and a judge or infect sequence, but then applies
    /// pApplyPowerVal to the target and waits for the resulting HP motions. It raises
    /// runningPresentationCount first and lowers it only on the final step.
    /// </summary>
    IEnumerator ShowApplyPower(CompanionActor pCasterActor, CompanionActor pTargetActor, int pFrame, int pSkillShotDisplayIndex, int pApplyPowerVal, CombatJudgement pJudgeType, TargetData pTargetData)
    {
        ++runningPresentationCount;

        EffectData2 skillShotDisplayData = null;
        BattleScriptable battleData = PELRINEXScriptableManager.Instance.GetBattleScriptable();


        if (pCasterActor != null)
        {
            // This waits until the caster's whole ultimate-skill state returns to None, not only
            // while the start-motion flag is set as in ShowJudge.
            while (pCasterActor.currentUltimateSkillState != CompanionActor.UltimateSkillState.None)
            {
                yield return null;
            }
        }

        //キャラに依存するアニメーション再生時間までまつ
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));


        if (pSkillShotDisplayIndex != 0)
        {
            skillShotDisplayData = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
        }

        EffectComponent skillShotEffect = null;
        JudgeComponent judgeNormalEffect = null;
        SpellData spellData = null;
        SpellGetComponent spellGetComponent = null;
        SpellInfoComponent spellInfoComponent = null;

        // The branch follows the sign of the value. A positive value gets shot, infect and spell
        // info. Zero or a negative value gets shot and judge effect, for example 0 with Resist
        // plays the resist effect.
        if (pApplyPowerVal > 0)
        {
            if (skillShotDisplayData != null)
            {
                string skillShotEffectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, UnityEngine.Random.Range(0, skillShotDisplayData.variationCount) + 1);
                skillShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplayData.effectName, EffectComponent.EffectKind.Shot, false);
                skillShotEffect.PlayAnimation(skillShotEffectName, false, 0f);
                skillShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
                skillShotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (skillShotDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(skillShotDisplayData.waitFrame));
                }
            }

            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            // Infect needs a positive value here to show its effect, since the non-positive branch
            // has no Infect case.
            if (pJudgeType == CombatJudgement.Infect)
            {
                int infectEffectIndex = 0;
                infectEffectIndex = battleData.JudgeFxIndexes.infectFxIndex;

                if (infectEffectIndex != 0)
                {
                    EffectData2 skillshotDisplayData = Singleton<SkillTable2>.Instance.Get(infectEffectIndex);
                    EffectComponent displayEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillshotDisplayData.effectName, EffectComponent.EffectKind.Global, true);

                    displayEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
                    displayEffect.SetLocalScale(pTargetActor.transform.localScale);

                    if (skillshotDisplayData.waitFrame != 0)
                    {
                        yield return new WaitForSeconds(UiHelper.WaitFrames(skillshotDisplayData.waitFrame));
                    }
                }
            }

            {
                //魔法獲得を表示する場合
                //やっぱり結果待ち
                spellData = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
                // The spell lookup runs in the positive branch only, so for non-positive values
                // spellData stays null and its wait below is skipped.
                if (spellData != null)
                {
                    spellInfoComponent = pTargetActor.GetSpellInfoComponent();
                    spellInfoComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Head));
                    spellInfoComponent.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
                }
            }
        }
        else
        {
            //エフェクトの再生待ちでスキップしないようにする
            if (skillShotDisplayData != null)
            {
                string skillShotEffectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, UnityEngine.Random.Range(0, skillShotDisplayData.variationCount) + 1);
                skillShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplayData.effectName, EffectComponent.EffectKind.Shot, false);
                skillShotEffect.PlayAnimation(skillShotEffectName, false, 0f);
                skillShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
                skillShotEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (skillShotDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(skillShotDisplayData.waitFrame));
                }
            }

            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            int judgeEffectIndex = 0;
            // This switch also maps Invincible to its own effect, a case ShowJudge does not have.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:
                    judgeEffectIndex = battleData.JudgeFxIndexes.resistFxIndex;
                    break;
                case CombatJudgement.Invincible:
                    judgeEffectIndex = battleData.JudgeFxIndexes.invincibleFxIndex;
                    break;
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    judgeEffectIndex = battleData.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:
                    judgeEffectIndex = battleData.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    judgeEffectIndex = battleData.JudgeFxIndexes.invalidityFxIndex;
                    break;
            }

            if (judgeEffectIndex != 0)
            {
                EffectData2 judgeDisplayData = Singleton<SkillTable2>.Instance.Get(judgeEffectIndex);
                EffectComponent judgeEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeDisplayData.effectName, EffectComponent.EffectKind.Global, true);

                judgeEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
                judgeEffect.SetLocalScale(pTargetActor.transform.localScale);

                if (judgeDisplayData.waitFrame != 0)
                {
                    yield return new WaitForSeconds(UiHelper.WaitFrames(judgeDisplayData.waitFrame));
                }
            }
        }

        // Power is applied only after every effect's wait frames have passed, so the HP change
        // follows the shot and the judge visuals. It is applied with SpellKind.None in both
        // branches, whatever the sign of pApplyPowerVal, and the HP bar is shown right after.
        pTargetActor.GetCurrentData().ApplyPower(SpellKind.None, pApplyPowerVal);
        pTargetActor.ShowHpBar();

        //次のエフェクトの処理準備完了までまつ
        if (skillShotDisplayData != null && skillShotEffect != null)
        {
            // The shot effect can outlast its waitFrame, so this loop holds the routine until it
            // ends.
            while (skillShotEffect.isActive)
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

        if (judgeNormalEffect != null)
        {
            while (judgeNormalEffect.isActive)
            {
                yield return null;
            }
        }

        // Heal motion is waited out before HP motion. Both are polled every frame on the target.
        while (pTargetActor.isHealActionMotion)
        {
            yield return null;
        }

        while (pTargetActor.isHPActionMotion)
        {
            yield return null;
        }


        // Unlike ShowJudge, no extra frame is yielded after the decrement.
        --runningPresentationCount;
    }
    /// <summary>
    /// This applies pApplyPowerVal to the target after a shot, an optional infect effect and a
    /// judge effect. Unlike the others, it starts without waiting for any caster animation or frame
    /// delay.
    /// </summary>
    IEnumerator ShowDamageText(CompanionActor pCasterActor, CompanionActor pTargetActor, int pFrame, int pSkillShotDisplayIndex, int pApplyPowerVal, CombatJudgement pJudgeType, int pDisplayPowerVal)
    {
        ++runningPresentationCount;

        {
            EffectData2 skillShotDisplayData = null;
            if (pSkillShotDisplayIndex != 0)
            {
                skillShotDisplayData = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
            }
            // The shot needs both a positive value and a nonzero index. The 6-frame pause and the
            // Infect effect after it run either way.
            if (pApplyPowerVal > 0 && skillShotDisplayData != null)
            {
                string skillShotEffectName = string.Format("{0}_{1}", EffectNames.ShotAnimation, UnityEngine.Random.Range(0, skillShotDisplayData.variationCount) + 1);
                EffectComponent skillShotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShotDisplayData.effectName, EffectComponent.EffectKind.Shot, false);
                //スキルショット
                skillShotEffect.PlayAnimation(skillShotEffectName, false, 0f);
                skillShotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0f, 0f, -0.01f));
                skillShotEffect.SetLocalScale(pTargetActor.transform.localScale);
                if (skillShotDisplayData.waitFrame != 0)
                {
                    // waitFrame is converted with UiHelper.FrameToSeconds here, the same
                    // conversion used for the fixed 6-frame pause.
                    yield return new WaitForSeconds(UiHelper.FrameToSeconds(skillShotDisplayData.waitFrame));
                }
            }
            
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));

            if(pJudgeType == CombatJudgement.Infect)
            {
                int infectEffectIndex = 0;
                // JudgeFxIndexes is read from the scriptable manager at each use instead of being
                // cached.
                infectEffectIndex = PELRINEXScriptableManager.Instance.GetBattleScriptable().JudgeFxIndexes.infectFxIndex;
                if(infectEffectIndex != 0)
                {
                    EffectData2 skillshotDisplayData = Singleton<SkillTable2>.Instance.Get(infectEffectIndex);
                    EffectComponent displayEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillshotDisplayData.effectName, EffectComponent.EffectKind.Global, true);
                    displayEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
                    displayEffect.SetLocalScale(pTargetActor.transform.localScale);
                    if (skillshotDisplayData.waitFrame != 0)
                    {
                        yield return new WaitForSeconds(UiHelper.FrameToSeconds(skillshotDisplayData.waitFrame));
                    }
                }
            }
        }
    
        int judgeEffectIndex = 0;
        // This switch runs for every judgement, including Infect after its own effect. Normal,
        // Infect and any other unlisted value leave the index at 0.
        switch (pJudgeType)
        {
            case CombatJudgement.Resist:
                judgeEffectIndex = PELRINEXScriptableManager.Instance.GetBattleScriptable().JudgeFxIndexes.resistFxIndex;
                break;
            case CombatJudgement.Immune_Spell:
            case CombatJudgement.Immune_Buff:
            case CombatJudgement.Immune_Debuff:
            case CombatJudgement.Immune_Neutral:
                judgeEffectIndex = PELRINEXScriptableManager.Instance.GetBattleScriptable().JudgeFxIndexes.immuneFxIndex;
                break;
            case CombatJudgement.CantHeal:
                judgeEffectIndex = PELRINEXScriptableManager.Instance.GetBattleScriptable().JudgeFxIndexes.cantHealFxIndex;
                break;
            case CombatJudgement.Invalidity:
                judgeEffectIndex = PELRINEXScriptableManager.Instance.GetBattleScriptable().JudgeFxIndexes.invalidityFxIndex;
                break;
        }
    
        // A zero index skips the lookup, so no judge effect or delay follows.
        if (judgeEffectIndex != 0)
        {
            EffectData2 judgeDisplayData = Singleton<SkillTable2>.Instance.Get(judgeEffectIndex);
            EffectComponent judgeEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeDisplayData.effectName, EffectComponent.EffectKind.Global, true);
            judgeEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Center) + new Vector3(0f, 0f, -0.01f));
            judgeEffect.SetLocalScale(pTargetActor.transform.localScale);
            if (judgeDisplayData.waitFrame != 0)
            {
                yield return new WaitForSeconds(UiHelper.FrameToSeconds(judgeDisplayData.waitFrame));
            }
        }



        // As in ShowApplyPower, the value is applied with SpellKind.None once the effect delays
        // are over, and the HP bar is then shown.
        pTargetActor.GetCurrentData().ApplyPower(SpellKind.None, pApplyPowerVal);
        pTargetActor.ShowHpBar();

        // The routine finishes only after the target's heal and HP motion flags have both cleared,
        // in that order.
        while (pTargetActor.isHealActionMotion)
        {
            yield return null;
        }

        while (pTargetActor.isHPActionMotion)
        {
            yield return null;
        }

        // This is the only decrement on the path, so this line must stay the last step.
        --runningPresentationCount;
    }
}
