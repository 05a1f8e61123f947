/*
 * Two coroutines present the result of one action on one target companion. Each waits for the
 * caster's ultimate skill to settle, waits a frame delay, then plays a shot effect looked up in
 * SkillTable2. It picks a judgement effect from the battle scriptable's indexes, changes the
 * target's stamina or awakening experience, and waits for the visuals to end. Both raise
 * runningPresentationCount before their first yield and lower it as their last step, so the count
 * stays above zero while either is in progress. QuestApplyEffect also reads the companionActor
 * field to decide the argument it passes to UpdateAwakenStep.
 */
using TargetData = BattlePhaseManager.TargetResult;
using CharacterAction = CompanionActor.UltimateSkillState;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public partial class BattlePhaseManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>
{


    /// <summary>
    /// Coroutine that plays the shot and judgement effects on one target, then applies
    /// pApplyPowerVal to stamina. It runs inside a runningPresentationCount increment/decrement pair,
    /// so every path must reach the decrement; a coroutine stopped early leaves the count raised.
    /// </summary>
    public IEnumerator QuestCompleteEffect(CompanionActor pCasterActor, int pFrame, int pSkillShotDisplayIndex, int pApplyPowerVal, CompanionActor pTargetActor, CombatJudgement pJudgeType, TargetData pTargetData)
    {
        // Incremented before any yield, so the count is already raised in the frame the coroutine
        // starts.
        this.runningPresentationCount++;
        EffectData2 skillData = null;
        // Fetched once up front; its JudgeFxIndexes supply the judgement effect indexes for both
        // branches below.
        var battleScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (pCasterActor != null)
        {
            // Polls once per frame until the caster's ultimate skill state returns to None; a null
            // caster skips this wait entirely.
            while (pCasterActor.currentUltimateSkillState != CharacterAction.None)
            {
                yield return null;
            }
        }
        // pFrame is a frame count converted to seconds by UiHelper.FrameToSeconds; in Unity,
        // WaitForSeconds with zero still yields until the next frame.
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));
        // An index of 0 means no shot display, so skillData stays null and no shot effect is
        // played or awaited later.
        if (pSkillShotDisplayIndex != 0)
            skillData = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
        EffectComponent shotEffect = null;
        SpellData spellData = null;
        SpellInfoComponent spellInfoComponent = null;
        // Positive power takes this branch, where Infect is the only judgement with an effect and
        // the spell info popup may appear; zero or negative power takes the else branch, which
        // maps the resist, invincible, immune, cant-heal and invalidity judgements.
        if (pApplyPowerVal > 0)
        {
            if (skillData != null)
            {
                // Unity's integer Random.Range excludes its upper bound, so a variationCount of 3
                // yields 0..2 and a suffix of 1, 2 or 3 after the +1.
                string effectName = $"{ EffectNames.Shot }_{ Random.Range(0, skillData.variationCount) + 1 }";
                shotEffect = BattleEffectManager.Instance.GetEffect(skillData.subPath,
                    EffectComponent.EffectKind.Shot, false);
                shotEffect.PlayAnimation(effectName, false, 0f);
                // The shot sits on the target's Hit anchor, shifted 0.01 along negative z, and
                // takes the target's local scale.
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                shotEffect.SetScale(pTargetActor.transform.localScale);
                if (skillData.soundIndex != 0)
                    UiHelper.PlaySound(skillData.soundIndex);
            }
            // A fixed six-frame gap separates the shot from the judgement visuals, whether or not
            // a shot was played.
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
            {
                if (pJudgeType == CombatJudgement.Infect)
                {
                    int infectEffect = 0;
                    infectEffect = battleScriptable.JudgeFxIndexes.infectFxIndex;
                    // A zero index in the scriptable means no infect effect is configured, so
                    // nothing is looked up or played.
                    if (infectEffect != 0)
                    {
                        EffectData2 fxData = Singleton<SkillTable2>.Instance.GetData(infectEffect);
                        var fxObj = BattleEffectManager.Instance.GetEffect(fxData.subPath,
                            EffectComponent.EffectKind.Global, true);
                        fxObj.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0, 0, -0.01f));
                        fxObj.SetScale(pTargetActor.transform.localScale);
                        if (fxData.soundIndex != 0)
                            UiHelper.PlaySound(fxData.soundIndex);
                    }
                }
                // The spell is resolved from the target data's kind and level; a null result means
                // no popup now and no wait on it at the end.
                spellData = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.spellLevel);
                if (spellData != null)
                {
                    spellInfoComponent = pTargetActor.GetSpellInfoComponent();
                    spellInfoComponent.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Head));
                    spellInfoComponent.ShowEffect(pTargetData.spellKind, pTargetData.spellLevel, pJudgeType);
                }
            }
        }
        else
        {
            if (skillData != null)
            {
                string effectName = $"{ EffectNames.Shot }_{ Random.Range(0, skillData.variationCount) + 1 }";
                shotEffect = BattleEffectManager.Instance.GetEffect(skillData.subPath,
                    EffectComponent.EffectKind.Shot, false);
                shotEffect.PlayAnimation(effectName, false, 0f);
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                shotEffect.SetScale(pTargetActor.transform.localScale);
                if (skillData.soundIndex != 0)
                    UiHelper.PlaySound(skillData.soundIndex);
            }
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
            {
                EffectData2 fxData;

                int infectEffect = 0;
                // Judgement types without a case here leave the index at 0, so no judgement effect
                // is shown for them.
                switch (pJudgeType)
                {
                    case CombatJudgement.Resist:
                        infectEffect = battleScriptable.JudgeFxIndexes.resistFxIndex;
                        break;
                    case CombatJudgement.Invincible:
                        infectEffect = battleScriptable.JudgeFxIndexes.invincibleFxIndex;
                        break;
                    case CombatJudgement.Immune_Spell:
                    case CombatJudgement.Immune_Buff:
                    case CombatJudgement.Immune_Debuff:
                    case CombatJudgement.Immune_Neutral:
                        infectEffect = battleScriptable.JudgeFxIndexes.immuneFxIndex;
                        break;
                    case CombatJudgement.CantHeal:
                        infectEffect = battleScriptable.JudgeFxIndexes.cantHealFxIndex;
                        break;
                    case CombatJudgement.Invalidity:
                        infectEffect = battleScriptable.JudgeFxIndexes.invalidityFxIndex;
                        break;
                }
                if (infectEffect != 0)
                {
                    fxData = Singleton<SkillTable2>.Instance.GetData(infectEffect);
                    var fxObj = BattleEffectManager.Instance.GetEffect(fxData.subPath,
                        EffectComponent.EffectKind.Global, true);
                    fxObj.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0, 0, -0.01f));
                    fxObj.SetScale(pTargetActor.transform.localScale);
                    if (fxData.soundIndex != 0)
                        UiHelper.PlaySound(fxData.soundIndex);
                }
            }
        }

        // The same signed value goes to both the current data and the battle stamina, after the
        // visuals have started but before waiting on them, so the numbers change while the effects
        // are still playing.
        pTargetActor.GetCurrentData().ChangeStamina(pApplyPowerVal);
        pTargetActor.ChangeBattleStamina(pApplyPowerVal);

        // shotEffect is only assigned when skillData was found, so both checks fail together when
        // the shot index was 0.
        if (skillData != null && shotEffect != null)
        {
            while (shotEffect.isActive)
            {
                yield return null;
            }
        }
        if (spellData != null)
        {
            // spellInfoComponent is assigned exactly when spellData was non-null, which keeps this
            // wait from touching a null component.
            while (spellInfoComponent.isActive)
            {
                yield return null;
            }
        }

        // Reached only after every wait above completes.
        this.runningPresentationCount--;
        yield return null;
    }

    /// <summary>
    /// Coroutine that plays the shot and judgement effects, then adds pApplyPowerVal to the
    /// target's awakening experience, clamped to 0..99. Like QuestCompleteEffect, it keeps
    /// runningPresentationCount raised for as long as it runs.
    /// </summary>
    public IEnumerator QuestApplyEffect(CompanionActor pCasterActor, int pFrame, int pSkillShotDisplayIndex, CombatJudgement pJudgeType, CompanionActor pTargetActor, int pApplyPowerVal)
    {
        EffectData2 skillData = null;
        EffectData2 fxData;
        EffectComponent shotEffect;
        // Raised after the local declarations but still before the first yield, matching
        // QuestCompleteEffect.
        this.runningPresentationCount++;
        if (pCasterActor != null)
        {
            // Waits on the start-motion flag, whereas QuestCompleteEffect waits for the ultimate
            // skill state to return to None.
            while (pCasterActor.isUltimateSkillStartMotion)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(UiHelper.FrameToSeconds(pFrame));
        if (pSkillShotDisplayIndex != 0)
            skillData = Singleton<SkillTable2>.Instance.GetData(pSkillShotDisplayIndex);
        shotEffect = null;

        var battleScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        // Normal and Infect show the shot, wait six frames, then add the infect effect for Infect;
        // every other judgement plays the shot and its judgement effect in the same frame with no
        // gap.
        if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
        {
            if (skillData != null)
            {
                string storeEffectName = $"{ EffectNames.Shot }_{ Random.Range(0, skillData.variationCount) + 1 }";
                shotEffect = PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillData.subPath,
                    EffectComponent.EffectKind.Shot, false);
                shotEffect.PlayAnimation(storeEffectName, false, 0f);
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                shotEffect.SetScale(pTargetActor.transform.localScale);
                if (skillData.soundIndex != 0)
                    UiHelper.PlaySound(skillData.soundIndex);
            }
            yield return new WaitForSeconds(UiHelper.FrameToSeconds(6));
            if (pJudgeType == CombatJudgement.Infect)
            {
                int infectEffect = 0;
                infectEffect = battleScriptable.JudgeFxIndexes.infectFxIndex;
                if (infectEffect != 0)
                {
                    fxData = Singleton<SkillTable2>.Instance.GetData(infectEffect);
                    var fxObj = PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(fxData.subPath,
                        EffectComponent.EffectKind.Global, true);
                    fxObj.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0, 0, -0.01f));
                    fxObj.SetScale(pTargetActor.transform.localScale);
                    if (fxData.soundIndex != 0)
                        UiHelper.PlaySound(fxData.soundIndex);
                }
            }
        }
        else
        {
            if (skillData != null)
            {
                string storeEffectName = $"{ EffectNames.Shot }_{ Random.Range(0, skillData.variationCount) + 1 }";
                shotEffect = PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillData.subPath,
                    EffectComponent.EffectKind.Shot, false);
                shotEffect.PlayAnimation(storeEffectName, false, 0f);
                shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Hit) + new Vector3(0, 0, -0.01f));
                shotEffect.SetScale(pTargetActor.transform.localScale);
                if (skillData.soundIndex != 0)
                    UiHelper.PlaySound(skillData.soundIndex);
            }
            int infectEffect = 0;
            // Judgement types without a case leave the index at 0, so only the shot, if any, is
            // shown.
            switch (pJudgeType)
            {
                case CombatJudgement.Resist:
                    infectEffect = battleScriptable.JudgeFxIndexes.resistFxIndex;
                    break;
                case CombatJudgement.Immune_Spell:
                case CombatJudgement.Immune_Buff:
                case CombatJudgement.Immune_Debuff:
                case CombatJudgement.Immune_Neutral:
                    infectEffect = battleScriptable.JudgeFxIndexes.immuneFxIndex;
                    break;
                case CombatJudgement.CantHeal:
                    infectEffect = battleScriptable.JudgeFxIndexes.cantHealFxIndex;
                    break;
                case CombatJudgement.Invalidity:
                    infectEffect = battleScriptable.JudgeFxIndexes.invalidityFxIndex;
                    break;
            }
            if (infectEffect != 0)
            {
                fxData = Singleton<SkillTable2>.Instance.GetData(infectEffect);
                var fxObj = PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(fxData.subPath,
                    EffectComponent.EffectKind.Global, true);
                fxObj.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0, 0, -0.01f));
                fxObj.SetScale(pTargetActor.transform.localScale);
                if (fxData.soundIndex != 0)
                    UiHelper.PlaySound(fxData.soundIndex);
            }
        }

        // Zero power counts as a gain and enters this branch, so it still calls UpdateAwakenStep
        // when experience is below 99.
        if (pApplyPowerVal >= 0)
        {
            // At 99 or above nothing changes, UpdateAwakenStep is not called and the completion
            // effect cannot play.
            if (pTargetActor.GetCurrentData().experience < 99)
            {
                // Clamped at 99: experience 95 with power 10 gives Mathf.Min(99, 105) = 99.
                pTargetActor.GetCurrentData().experience = Mathf.Min(99, pTargetActor.GetCurrentData().experience + pApplyPowerVal);
                // The flag passed is true only when the target's original totalSlotIndex equals
                // that of this manager's companionActor.
                pTargetActor.UpdateAwakenStep(this.companionActor.GetOriginalData().totalSlotIndex == pTargetActor.GetOriginalData().totalSlotIndex);
                // isAwakenUpgradeComplete is read after UpdateAwakenStep, so the completion effect
                // reflects the step just computed.
                if (pTargetActor.isAwakenUpgradeComplete)
                {
                    int questClearEffect = battleScriptable.CommonFxIndexes.questCompleteFxIndex;
                    if (questClearEffect != 0)
                    {
                        fxData = Singleton<SkillTable2>.Instance.GetData(questClearEffect);
                        var fxObj = PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(fxData.subPath,
                            EffectComponent.EffectKind.Global, true);
                        fxObj.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.Body) + new Vector3(0, 0, -0.01f));
                        fxObj.SetScale(pTargetActor.transform.localScale);
                        if (fxData.soundIndex != 0)
                            UiHelper.PlaySound(fxData.soundIndex);
                    }
                }
            }
        }
        else if (pTargetActor.GetCurrentData().experience > 0)
        {
            // Clamped at 0: experience 3 with power -5 gives Mathf.Max(0, -2) = 0.
            pTargetActor.GetCurrentData().experience = Mathf.Max(0, pTargetActor.GetCurrentData().experience + pApplyPowerVal);
            pTargetActor.UpdateAwakenStep(this.companionActor.GetOriginalData().totalSlotIndex == pTargetActor.GetOriginalData().totalSlotIndex);
        }


        {

            // The target's upgrade step motion is awaited first, then the shot effect, so the
            // count stays raised until both have finished.
            while (pTargetActor.isUpgradeStepMotion)
            {
                yield return null;
            }
            if (skillData != null && shotEffect != null)
            {
                while (shotEffect.isActive)
                {
                    yield return null;
                }
            }
        }


        // Lowered only after all waits finish; the final yield just ends the coroutine one frame
        // later.
        this.runningPresentationCount--;
        yield return null;
    }

}
