/*
 * Resolves how one caster's effect lands on one target. Each CheckRuleAndRuleCalculation overload
 * first asks a resistance judge for a CombatJudgement and a chance percentage, and writes that
 * judgement into the ref effState. Blocked outcomes are reported through SetStateChagneMesg and
 * return false. Otherwise the first overload deals scaled damage and returns whether the target
 * died, the second attaches a new ActiveEffect to the target, and the third passes entries of a
 * given effect list to SkillEffectConvert by category. CheckColorDamage separately picks an
 * element advantage from the two units' attributes.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;

using SkillSet = System.Collections.Generic.List<ActiveEffect>;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager> {

    #region METHOD_법칙
    /// <summary>
    /// 법칙관련 처리
    /// </summary>
    public bool CheckRuleAndRuleCalculation(ActorData casterActorData, ActorData targetActorData, SkillFilter skillFilter, EffectTiming effConditionStateType, EffectCatalog.EffType effKind, SpellKind subSkillKind
                                            , int value, ref CombatJudgement effState) {
        // Init
        ActiveEffect operationFactor = new ActiveEffect();

        // Set ActiveEffect Data
        int chanceRate = 100;
        // chanceRate starts at 100 and operationFactor starts empty; JudgeInfectResist can rewrite
        // both through ref, and both are used below.
        CombatJudgement tmpEffState = JudgeInfectResist(casterActorData, targetActorData, skillFilter, subSkillKind, ref chanceRate, ref operationFactor);

        // Scales the damage by the chance percentage, multiplying before dividing so integer
        // division truncates only once. For example, 250 at chanceRate 40 gives 250*40/100 = 100,
        // and chanceRate 100 leaves the value unchanged.
        value = value * chanceRate / 100;
        // effState is assigned before any branch, so the caller sees the judgement even when the
        // method returns early.
        effState = tmpEffState;

        if (tmpEffState == CombatJudgement.Immune_Spell
            || tmpEffState == CombatJudgement.Immune_Buff
            || tmpEffState == CombatJudgement.Immune_Debuff
            || tmpEffState == CombatJudgement.Immune_Neutral) {
            // Immune outcomes pass the target's slot index and operationFactor into the message,
            // while the Resist branch below passes -1 and null.
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, effConditionStateType, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, targetActorData.totalSlotIndex, operationFactor);
            return false;
        } else if (tmpEffState == CombatJudgement.Resist) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, effConditionStateType, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }
        // Damage is applied only when the judgement is neither immune nor Resist, and TakeDamage's
        // result becomes this method's return value.
        bool death = targetActorData.TakeDamage(value);

        // The scaled value, not the original argument, is reported in both value slots of the
        // message.
        SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, effConditionStateType, effKind, tmpEffState, 0, 0, 0, value, value, null, -1, -1, operationFactor);
        return death;
    }

    /// <summary>
    /// Attaches a timed or lasting effect to the target. Returns true once the effect is stored, or
    /// false when the judgement blocks it.
    /// </summary>
    public bool CheckRuleAndRuleCalculation(ActorData casterActorData, ActorData targetActorData, SkillFilter skillFilter
        , EffectTiming subSkillKind, EffectCatalog.EffType effKind, int baseEffValue, int turnTotal, int tickValue, int value
        , ref CombatJudgement effState) {
        // Init
        ActiveEffect operationFactor = new ActiveEffect();

        // Set ActiveEffect Data
        int chanceRate = 100;
        // The category is derived from the timing, the kind and both actors. It drives the
        // resistance judgement and is stored on the new effect as effCate.
        SpellKind spellKind = GetEffectCategory(subSkillKind, effKind, casterActorData, targetActorData);
        CombatJudgement tmpEffState = JudgeSpellResist(casterActorData, targetActorData, spellKind, subSkillKind, ref chanceRate, ref operationFactor);
        EffectDurationKind durationType = GetSpellDurationType(subSkillKind);

        effState = tmpEffState;
        // Power and duration default to the unscaled inputs.
        int addtiveEffectValue = baseEffValue;
        int addtiveEffectTurn = turnTotal;
        // Only an Infect judgement scales them, and never for the two Spell_Turn_After timings.
        // For example, baseEffValue 30 and turnTotal 3 at chanceRate 50 give value 15 and 1 turn
        // (3*50/100 truncates to 1).
        if (subSkillKind != EffectTiming.Spell_Turn_After_Instant
            && subSkillKind != EffectTiming.Spell_Turn_After_Keep
            && tmpEffState == CombatJudgement.Infect) {
            addtiveEffectValue = (baseEffValue * chanceRate) / 100;
            addtiveEffectTurn = (turnTotal * chanceRate) / 100;
        }

        // Unlike the damage overload, Silence also blocks the effect here.
        if (tmpEffState == CombatJudgement.Immune_Spell
            || tmpEffState == CombatJudgement.Immune_Buff
            || tmpEffState == CombatJudgement.Immune_Debuff
            || tmpEffState == CombatJudgement.Immune_Neutral
            || tmpEffState == CombatJudgement.Silence) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, targetActorData.totalSlotIndex, operationFactor);
            return false;
        } else if (tmpEffState == CombatJudgement.Resist) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        // A Provoke effect is stored on the target as Provoke_Suffer; every other kind is stored
        // unchanged. The stored effect and the final message both use this kind.
        EffectCatalog.EffType subEffKind = (effKind != EffectCatalog.EffType.Provoke ? effKind : EffectCatalog.EffType.Provoke_Suffer);

        // level records the battle's total turn count at the moment of application. fieldSlotIndex
        // holds the caster's slot and ownerIndex holds the target's slot. value3 repeats the skill
        // id.
        ActiveEffect subState = new ActiveEffect {
            level = BattlePhaseManager.GetTotalTurnCount(),
            spellId = BattleSkillId,
            effCondi = subSkillKind,
            effKind = subEffKind,
            effCate = spellKind,
            durationKind = durationType,
            value = addtiveEffectValue,
            duration = addtiveEffectTurn,
            value2 = tickValue,
            value3 = BattleSkillId,
            fieldSlotIndex = casterActorData.totalSlotIndex,
            casterGroup = casterActorData.casterGroup,
            ownerIndex = targetActorData.totalSlotIndex,
            value4 = value
        };

        // The effect is stored before the max-HP check below, so GetStatValue there already
        // includes it.
        targetActorData.SetSubState(subState, casterActorData);


        // When max HP is lowered (except with the Keep timing), any current HP above the new
        // maximum is cut off. For example, curHP 800 with a new max of 600 reports 200 damage and
        // sets curHP to 600. The HP is written directly, not through TakeDamage.
        if (subEffKind == EffectCatalog.EffType.MaxHp_Down) {
            if (subSkillKind != EffectTiming.Spell_Turn_After_Keep) {
                int needChangeHp = targetActorData.GetStatValue(StatType.MaxHp, EffectDurationKind.All, false, false);
                if (targetActorData.statData.curHP > needChangeHp) {
                    int realDamage = targetActorData.statData.curHP - needChangeHp;
                    SetStateChagneMesg(
                    casterActorData.totalSlotIndex, targetActorData.totalSlotIndex
                    , ActionType.Normal, -1, EffectTiming.Instant, EffectCatalog.EffType.Damage
                    , CombatJudgement.Normal, 0, 0, tickValue, realDamage, realDamage, subState, -1, operationFactor.fieldSlotIndex, operationFactor);

                    targetActorData.statData.curHP = needChangeHp;
                }
            }
        }

        // The final message reports the possibly scaled power and turns, together with the stored
        // effect.
        SetStateChagneMesg(
        casterActorData.totalSlotIndex, targetActorData.totalSlotIndex
        , ActionType.Normal, -1, subSkillKind, subEffKind, tmpEffState, addtiveEffectValue, addtiveEffectTurn, tickValue, value, value, subState, -1, operationFactor.fieldSlotIndex, operationFactor);

        return true;
    }
    /// <summary>
    /// Passes entries of the given effect list to SkillEffectConvert according to effKind. Returns
    /// true only if at least one entry was handled, or if the All_ conversion call reports success.
    /// </summary>
    public bool CheckRuleAndRuleCalculation(ActorData casterActorData, ActorData targetActorData, EffectTiming subSkillKind
        , EffectCatalog.EffType effKind, int value, SkillSet SkillSet, ref CombatJudgement effState) {
        // Init
        ActiveEffect operationFactor = new ActiveEffect();

        // Chance Init
        int chanceRate = 0;

        // Set ActiveEffect Data
        SpellKind spellKind = GetEffectCategory(subSkillKind, effKind, casterActorData, targetActorData);
        // chanceRate starts at 0 here, so an Infect result relies on JudgeTriggerEffectResist to
        // set it. Only Resist is treated as blocking in this overload.
        CombatJudgement tmpEffState = JudgeTriggerEffectResist(casterActorData, targetActorData, spellKind, ref chanceRate, ref operationFactor);
        bool getSkillResult = false;
        effState = tmpEffState;
        if (tmpEffState == CombatJudgement.Resist) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        int resultValue = 0;

        // On Infect, the requested count is scaled by the chance percentage. For example, value 3
        // at chanceRate 50 gives 1.
        int needRelease = ((tmpEffState == CombatJudgement.Infect) ? ((value * chanceRate) / 100) : value);

        // The count is clamped to 1..10, so a request of 0 still handles one entry and a request
        // of 25 handles at most ten. Only the Specify_ cases use this limit.
        if (needRelease < 1) {
            needRelease = 1;
        } else if (needRelease > 10) {
            needRelease = 10;
        }

        // An empty list is reported with the judgement and returns false without the Invalidity
        // message sent further down.
        if (SkillSet.Count < 1) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
            return false;
        }

        switch (effKind) {
            case EffectCatalog.EffType.Specify_Spell:
                // Each loop walks from the end of the list, so if the call removes entry i, the
                // indices still to visit stay valid. The loop stops once needRelease entries are
                // handled; needRelease 2 with five entries handles the last two.
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (resultValue == needRelease) {
                        break;
                    }
                    targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                    resultValue++;
                    getSkillResult = true;
                }
                // The message carries the requested value, not the number of entries actually
                // handled.
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, value, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.Specify_Buff:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (resultValue == needRelease) {
                        break;
                    }
                    // Only entries whose category is Buff count toward the limit; other entries
                    // are skipped without being counted.
                    if (SkillSet[i].effCate == SpellKind.Buff) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, value, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.Specify_Debuff:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (resultValue == needRelease) {
                        break;
                    }
                    // Same walk as above, but restricted to Debuff entries.
                    if (SkillSet[i].effCate == SpellKind.Debuff) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, value, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.Specify_Neutral:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (resultValue == needRelease) {
                        break;
                    }
                    // Same walk as above, but restricted to Neutral entries.
                    if (SkillSet[i].effCate == SpellKind.Neutral) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, value, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.Specify_Mezz:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (resultValue == needRelease) {
                        break;
                    }
                    // Mezz is defined by effect kind rather than category; see CheckMezzKind.
                    if (CheckMezzKind(SkillSet[i].effKind)) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, value, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_Spell:
                // The All_ cases hand the whole list and a category to another SkillEffectConvert
                // overload, whose bool becomes the result. needRelease is not applied here.
                getSkillResult = targetActorData.SkillEffectConvert(SkillSet, SpellKind.AllSpell, casterActorData);
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_Buff:
                getSkillResult = targetActorData.SkillEffectConvert(SkillSet, SpellKind.Buff, casterActorData);
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_Debuff:
                getSkillResult = targetActorData.SkillEffectConvert(SkillSet, SpellKind.Debuff, casterActorData);
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_Neutral:
                getSkillResult = targetActorData.SkillEffectConvert(SkillSet, SpellKind.Neutral, casterActorData);
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_Repeat_Instant_Damage:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    // With no count limit, every entry that repeats each turn and carries Damage
                    // is handled.
                    if (SkillSet[i].effCondi == EffectTiming.Spell_Turn_Repeat_Instant &&
                        SkillSet[i].effKind == EffectCatalog.EffType.Damage) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            case EffectCatalog.EffType.All_After_Instant_Damage:
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    // Same as the case above, but for entries with the after-turn instant timing.
                    if (SkillSet[i].effCondi == EffectTiming.Spell_Turn_After_Instant &&
                        SkillSet[i].effKind == EffectCatalog.EffType.Damage) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);
                break;
            default:
                // Any other kind handles every entry whose kind equals effKind exactly, again
                // without the count limit.
                for (int i = SkillSet.Count - 1; i >= 0; i--) {
                    if (SkillSet[i].effKind == effKind) {
                        targetActorData.SkillEffectConvert(SkillSet, i, casterActorData);
                        resultValue++;
                        getSkillResult = true;
                    }
                }
                SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, tmpEffState, 0, 0, 0, 0, 0, null, -1, -1, null);

                break;
        }

        // When nothing was handled, an Invalidity message follows the per-case message already
        // sent.
        if (getSkillResult == false) {
            SetStateChagneMesg(casterActorData.totalSlotIndex, targetActorData.totalSlotIndex, ActionType.Normal, -1, subSkillKind, effKind, CombatJudgement.Invalidity, 0, 0, 0, 0, 0, null, -1, -1, null);
        }

        return getSkillResult;
    }

    /// <summary>
    /// Returns true for exactly six kinds: Stun, Restraint, Curse, Injury, Silence and Disease. In
    /// this code it is used only by Specify_Mezz.
    /// </summary>
    private bool CheckMezzKind(EffectCatalog.EffType debuffKind) {

        if (debuffKind == EffectCatalog.EffType.Stun) {
            return true;
        }
        if (debuffKind == EffectCatalog.EffType.Restraint) {
            return true;
        }
        if (debuffKind == EffectCatalog.EffType.Curse) {
            return true;
        }
        if (debuffKind == EffectCatalog.EffType.Injury) {
            return true;
        }
        if (debuffKind == EffectCatalog.EffType.Silence) {
            return true;
        }
        if (debuffKind == EffectCatalog.EffType.Disease) {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Returns the caster's element only when the caster has the advantage: Fire over Wood, Wood
    /// over Water, Water over Fire, and Light and Dark over each other. For example, a Water caster
    /// against a Fire target gives Water, while Fire against Water, matching elements, and any
    /// other pairing give None.
    /// </summary>
    public AttackElement CheckColorDamage(ActorData casterActor, ActorData targetActor) {
        if (casterActor.baseData.Unit_AttributeType == ElementType.Fire && targetActor.baseData.Unit_AttributeType == ElementType.Wood) {
            return AttackElement.Fire;
        }
        if (casterActor.baseData.Unit_AttributeType == ElementType.Wood && targetActor.baseData.Unit_AttributeType == ElementType.Water) {
            return AttackElement.Wood;
        }
        if (casterActor.baseData.Unit_AttributeType == ElementType.Water && targetActor.baseData.Unit_AttributeType == ElementType.Fire) {
            return AttackElement.Water;
        }
        if (casterActor.baseData.Unit_AttributeType == ElementType.Light && targetActor.baseData.Unit_AttributeType == ElementType.Dark) {
            return AttackElement.Light;
        }
        if (casterActor.baseData.Unit_AttributeType == ElementType.Dark && targetActor.baseData.Unit_AttributeType == ElementType.Light) {
            return AttackElement.Dark;
        }
        return AttackElement.None;
    }

}
