/*
 * Records battle statistics on both actors each time a skill effect lands. The one method takes a
 * caster, a target, the combat judgement, the effect timing and the effect type, and sets flags
 * and raises counters on each actor's battleInfo. Nothing is recorded unless both battleEnabled
 * and trackStats are true. It tallies the judgement and appends it to the caster's history,
 * classifies spell use and dispels through GetEffectCategory, and records control, damage, heal
 * and turn-changing effects in checks that can overlap. When trackTargets is set, it also logs the
 * slot indices that link hostile or allied casters and targets.
 */
using UnityEngine;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{

    /// <summary>
    /// Caster and target are used with no null check, so both must be non-null and have a
    /// battleInfo. If the same actor is passed as both, its single battleInfo gets the dealt and
    /// the taken updates. A call changes only the fields its judgement, timing and type select, and
    /// flags are only ever set to true here, never cleared.
    /// </summary>
    private void ApplySkillEffect(ActorData caster, ActorData target, CombatJudgement judgement, EffectTiming effectTiming, EffectCatalog.EffType effType, bool trackTargets, bool trackStats)
    {
        // When either gate is false the call returns with no change at all: no counters, no
        // judgement history and no slot lists.
        if (battleEnabled == true && trackStats == true)
        {
            // Each judgement case sets a flag and raises a counter for the dealing side on the
            // caster and for the taking side on the target. A judgement value with no case here
            // changes no flag or counter but is still added to the history below.
            switch (judgement)
            {
                case (CombatJudgement.Normal):
                    caster.battleInfo.isNormalJudgeDealt = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbbv += 1;

                    target.battleInfo.isNormalJudgeTaken = true;
                    target.battleInfo.normalJudgeTakenCount += 1;
                    break;
                case (CombatJudgement.Critical):
                    caster.battleInfo.AAAAAAAAAAAAAAbbl = true;
                    caster.battleInfo.criticalJudgeDealtCount += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAbaw = true;
                    target.battleInfo.AAAAAAAAAAAAAAbcf += 1;
                    break;
                case (CombatJudgement.Defence):
                    caster.battleInfo.isDefenceJudgeDealt = true;
                    caster.battleInfo.defenceJudgeDealtCount += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAbax = true;
                    target.battleInfo.AAAAAAAAAAAAAAbcg += 1;
                    break;
                case (CombatJudgement.Resist):
                    caster.battleInfo.AAAAAAAAAAAAAAbbm = true;
                    caster.battleInfo.AAAAAAAAAAAAAbbk += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAbay = true;
                    target.battleInfo.AAAAAAAAAAAAAbbr += 1;
                    break;
                case (CombatJudgement.Infect):
                    caster.battleInfo.AAAAAAAAAAAAAAbbn = true;
                    caster.battleInfo.infectJudgeDealtCount += 1;

                    target.battleInfo.isInfectJudgeTaken = true;
                    target.battleInfo.infectJudgeTakenCount += 1;
                    break;
                case (CombatJudgement.Immune_Spell):
                    caster.battleInfo.AAAAAAAAAAAAAbaw = true;
                    caster.battleInfo.immuneJudgeDealtCount += 1;

                    target.battleInfo.isImmuneJudgeTaken = true;
                    target.battleInfo.AAAAAAAAAAAAAbbs += 1;
                    break;
                case (CombatJudgement.Invincible):
                    caster.battleInfo.isInvincibleJudgeDealt = true;
                    caster.battleInfo.invincibleJudgeDealtCount += 1;

                    target.battleInfo.isInvincibleJudgeTaken = true;
                    target.battleInfo.invincibleJudgeTakenCount += 1;
                    break;
                case (CombatJudgement.Absorb):
                    caster.battleInfo.AAAAAAAAAAAAAbax = true;
                    caster.battleInfo.absorbJudgeDealtCount += 1;

                    target.battleInfo.isAbsorbJudgeTaken = true;
                    target.battleInfo.absorbJudgeTakenCount += 1;
                    break;
            }
            // The history is appended after the switch for every judgement, including values with
            // no case above. It therefore gains exactly one entry per recorded call, in call
            // order, and duplicates are kept.
            caster.battleInfo.dealtJudgementHistory.Add(judgement);

            // Only these four spell-turn timings count as spell use. Instant and Dispel_Duration
            // effects never reach this tally.
            if (effectTiming == EffectTiming.Spell_Turn_Keep ||
                effectTiming == EffectTiming.Spell_Turn_Repeat_Instant ||
                effectTiming == EffectTiming.Spell_Turn_After_Instant ||
                effectTiming == EffectTiming.Spell_Turn_After_Keep)
            {
                // GetEffectCategory sorts the effect into Buff, Debuff or Neutral using the same
                // four arguments as the dispel block below. Any other return value records nothing
                // here.
                switch (GetEffectCategory(effectTiming, effType, caster, target))
                {
                    case SpellKind.Buff:
                        caster.battleInfo.isBuffSpellUsed = true;
                        caster.battleInfo.buffSpellUsedCount += 1;

                        target.battleInfo.isBuffSpellReceived = true;
                        target.battleInfo.buffSpellReceivedCount += 1;
                        break;
                    case SpellKind.Debuff:
                        caster.battleInfo.AAAAAAAAAAAAAAbbo = true;
                        caster.battleInfo.AAAAAAAAAAAAAbbl += 1;

                        target.battleInfo.isDebuffSpellReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAbch += 1;
                        break;
                    case SpellKind.Neutral:
                        caster.battleInfo.isNeutralSpellUsed = true;
                        caster.battleInfo.neutralSpellUsedCount += 1;

                        target.battleInfo.AAAAAAAAAAAAAbbf = true;
                        target.battleInfo.AAAAAAAAAAAAAAbci += 1;
                        break;
                }
            }
            // A dispel is tallied apart from spell use. The same category call decides whether a
            // positive, negative or neutral dispel is counted for both sides.
            if (effectTiming == EffectTiming.Dispel_Duration)
            {
                switch (GetEffectCategory(effectTiming, effType, caster, target))
                {
                    case SpellKind.Buff:
                        caster.battleInfo.isPositiveDispelUsed = true;
                        caster.battleInfo.positiveDispelUsedCount += 1;

                        target.battleInfo.isPositiveDispelReceived = true;
                        target.battleInfo.positiveDispelReceivedCount += 1;
                        break;
                    case SpellKind.Debuff:
                        caster.battleInfo.AAAAAAAAAAAAAbay = true;
                        caster.battleInfo.negativeDispelUsedCount += 1;

                        target.battleInfo.isNegativeDispelReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbo += 1;
                        break;
                    case SpellKind.Neutral:
                        caster.battleInfo.AAAAAAAAAAAAAbaz = true;
                        caster.battleInfo.neutralDispelUsedCount += 1;

                        target.battleInfo.isNeutralDispelReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcj += 1;
                        break;
                }

                // Inside a Dispel_Duration call this check always holds, so the control-type test
                // below runs for every dispel.
                if (EffectTiming.Dispel_Duration == effectTiming)
                {
                    // These six control types are the same six that the Spell_Turn_Keep switch
                    // below counts when applied. A dispel of one of them raises the mezz-dispel
                    // pair on top of the category counter above, so it is counted twice in
                    // different tallies.
                    if (effType == EffectCatalog.EffType.Stun ||
                        effType == EffectCatalog.EffType.Restraint ||
                        effType == EffectCatalog.EffType.Curse ||
                        effType == EffectCatalog.EffType.Injury ||
                        effType == EffectCatalog.EffType.Silence ||
                        effType == EffectCatalog.EffType.Disease)
                    {
                        caster.battleInfo.isMezzDispelUsed = true;
                        caster.battleInfo.mezzDispelUsedCount += 1;
                        
                        target.battleInfo.isMezzDispelReceived = true;
                        target.battleInfo.mezzDispelReceivedCount += 1;
                    }
                }
                // A dispelled Damage effect adds its own pair on top of the category counter.
                // Damage is not among the six control types, so these two extra tallies never both
                // fire for one call.
                if (EffectTiming.Dispel_Duration == effectTiming && EffectCatalog.EffType.Damage == effType)
                {
                    caster.battleInfo.isDurationDamageDispelUsed = true;
                    caster.battleInfo.durationDamageDispelUsedCount += 1;

                    target.battleInfo.isDurationDamageDispelReceived = true;
                    target.battleInfo.durationDamageDispelReceivedCount += 1;
                }
            }
            // This switch runs on its own, not as part of the else-if chain below. A Keep-timing
            // Stun therefore raises the spell-category counters from the first block and also the
            // stun counters here. Types outside the six cases fall through with no change.
            if (EffectTiming.Spell_Turn_Keep == effectTiming)
            {
                switch (effType)
                {
                    case EffectCatalog.EffType.Stun:
                        caster.battleInfo.AAAAAAAAAAAAAAAbaq = true;
                        caster.battleInfo.stunUsedCount += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAbaz = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbp += 1;

                        break;
                    case EffectCatalog.EffType.Restraint:
                        caster.battleInfo.AAAAAAAAAAAAAAbbp = true;
                        caster.battleInfo.restraintUsedCount += 1;

                        target.battleInfo.isRestraintReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcl += 1;

                        break;
                    case EffectCatalog.EffType.Curse:
                        caster.battleInfo.isCurseUsed = true;
                        caster.battleInfo.curseUsedCount += 1;

                        target.battleInfo.isCurseReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbq += 1;

                        break;
                    case EffectCatalog.EffType.Injury:
                        caster.battleInfo.isInjuryUsed = true;
                        caster.battleInfo.injuryUsedCount += 1;

                        target.battleInfo.isInjuryReceived = true;
                        target.battleInfo.injuryReceivedCount += 1;

                        break;
                    case EffectCatalog.EffType.Silence:
                        caster.battleInfo.isSilenceUsed = true;
                        caster.battleInfo.silenceUsedCount += 1;

                        target.battleInfo.isSilenceReceived = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcm += 1;

                        break;
                    case EffectCatalog.EffType.Disease:
                        caster.battleInfo.isDiseaseUsed = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAbbi += 1;

                        target.battleInfo.isDiseaseReceived = true;
                        target.battleInfo.diseaseReceivedCount += 1;

                        break;
                }
            }
            // The else-if chain starting here matches one exact timing-and-type pair per branch,
            // so at most one branch fires per call. Because no two branches share a pair, their
            // order does not change the result. Keep-timing control types match none of these
            // branches, and those already counted in the switch above get nothing more.
            if (EffectTiming.Instant == effectTiming && EffectCatalog.EffType.Damage == effType)
            {
                caster.battleInfo.isInstantDamageUsed = true;
                caster.battleInfo.instantDamageUsedCount += 1;

                target.battleInfo.isInstantDamageReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbr += 1;

                // Only a rate strictly above 100 counts as an advantage hit. For example, a rate
                // of 120 goes to this branch, while 100 or 80 goes to the else branch. Every
                // instant Damage call lands in exactly one of the two pairs besides the general
                // instant-damage pair above.
                if (CalculateElementDamageRate(caster, target) > 100)
                {
                    caster.battleInfo.AAAAAAAAAAAAAbbe = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbcd += 1;

                    target.battleInfo.isAdvantageInstantDamageReceived = true;
                    target.battleInfo.AAAAAAAAAAAAAAAbbu += 1;
                }
                else
                {
                    // This is the non-advantage pair, reached when the element rate is 100 or
                    // below.
                    caster.battleInfo.AAAAAAAAAAAAAAAbat = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbce += 1;

                    target.battleInfo.isNonAdvantageInstantDamageReceived = true;
                    target.battleInfo.AAAAAAAAAAAAAAbct += 1;
                }
            }
            else if (EffectTiming.Instant == effectTiming &&
                (effType == EffectCatalog.EffType.AwakenExp_Up ||
                 EffectCatalog.EffType.AwakenExp_Rnd_Up == effType))
            {
                // AwakenExp_Up and AwakenExp_Rnd_Up share this one pair of counters, so the random
                // variant cannot be told apart in these stats.
                caster.battleInfo.AAAAAAAAAAAAAAbbr = true;
                caster.battleInfo.awakenExpUpUsedCount += 1;

                target.battleInfo.isAwakenExpUpReceived = true;
                target.battleInfo.awakenExpUpReceivedCount += 1;
            }
            else if (EffectTiming.Instant == effectTiming && effType == EffectCatalog.EffType.AwakenExp_Down)
            {
                // Only the plain AwakenExp_Down type is matched for the decrease. Any other
                // awaken-experience type records nothing in this chain.
                caster.battleInfo.isAwakenExpDownUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAbca += 1;

                target.battleInfo.isAwakenExpDownReceived = true;
                target.battleInfo.awakenExpDownReceivedCount += 1;
            }
            else if (EffectTiming.Spell_Turn_Repeat_Instant == effectTiming && effType == EffectCatalog.EffType.Damage)
            {
                // Damage is split by timing into instant, repeat and after tallies. Damage with
                // Spell_Turn_Keep timing matches none of these branches, so it is counted only
                // through the category block above.
                caster.battleInfo.isRepeatDamageUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAbbm += 1;

                target.battleInfo.isRepeatDamageReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAbcn += 1;
            }
            else if (EffectTiming.Spell_Turn_After_Instant == effectTiming && effType == EffectCatalog.EffType.Damage)
            {
                // The after-turn damage pair is matched only with Spell_Turn_After_Instant timing.
                // Spell_Turn_After_Keep damage records nothing in this chain.
                caster.battleInfo.isAfterDamageUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbw += 1;

                target.battleInfo.isAfterDamageReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbs += 1;
            }
            else if (EffectTiming.Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                // Heal follows the same timing split as damage: instant here, then repeat, then
                // after. A heal with any other timing records nothing in this chain.
                caster.battleInfo.AAAAAAAAAAAAAbba = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbx += 1;

                target.battleInfo.AAAAAAAAAAAAAAbbt = true;
                target.battleInfo.AAAAAAAAAAAAAbbt += 1;
            }
            else if (EffectTiming.Spell_Turn_Repeat_Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                caster.battleInfo.isRepeatHealUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAbby += 1;

                target.battleInfo.isRepeatHealReceived = true;
                target.battleInfo.AAAAAAAAAAAAAbbu += 1;
            }
            else if (EffectTiming.Spell_Turn_After_Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                // This pair counts only Spell_Turn_After_Instant heals.
                caster.battleInfo.AAAAAAAAAAAAAAAbar = true;
                caster.battleInfo.afterHealUsedCount += 1;

                target.battleInfo.AAAAAAAAAAAAAAAbba = true;
                target.battleInfo.AAAAAAAAAAAAAAbco += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Defence_Value_Up)
            {
                // The Keep-timing stat, shield and provoke branches from here add to the
                // spell-category counts already raised in the first block for the same call.
                caster.battleInfo.AAAAAAAAAAAAAAbbq = true;
                caster.battleInfo.AAAAAAAAAAAAAAAbbj += 1;

                target.battleInfo.isDefenceUpReceived = true;
                target.battleInfo.AAAAAAAAAAAAAbbv += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Defence_Value_Down)
            {
                // The defence decrease uses its own pair and is not merged with the defence
                // increase above.
                caster.battleInfo.AAAAAAAAAAAAAbbb = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbz += 1;

                target.battleInfo.isDefenceDownReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAbcp += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Shield)
            {
                // Shield is tracked only at Spell_Turn_Keep timing. A shield effect with any other
                // timing changes nothing in this chain.
                caster.battleInfo.isShieldUsed = true;
                caster.battleInfo.shieldUsedCount += 1;

                target.battleInfo.AAAAAAAAAAAAAAAbbb = true;
                target.battleInfo.AAAAAAAAAAAAAAbcq += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Provoke)
            {
                // Provoke likewise counts only at Spell_Turn_Keep timing.
                caster.battleInfo.AAAAAAAAAAAAAbbc = true;
                caster.battleInfo.provokeUsedCount += 1;

                target.battleInfo.isProvokeReceived = true;
                target.battleInfo.provokeReceivedCount += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Spell_Turn_Up)
            {
                // Six branches follow, one for each all-turn modifier in each direction over
                // spell, buff and debuff turns. Each has its own used and received pair.
                caster.battleInfo.isSpellTurnUpUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAbcb += 1;

                target.battleInfo.isSpellTurnUpReceived = true;
                target.battleInfo.spellTurnUpReceivedCount += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Buff_Turn_Up)
            {
                caster.battleInfo.isBuffTurnUpUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAAbbk += 1;

                target.battleInfo.AAAAAAAAAAAAAbbg = true;
                target.battleInfo.buffTurnUpReceivedCount += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Debuff_Turn_Up)
            {
                caster.battleInfo.AAAAAAAAAAAAAbbd = true;
                caster.battleInfo.AAAAAAAAAAAAAbbn += 1;

                target.battleInfo.isDebuffTurnUpReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAbcr += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Spell_Turn_Down)
            {
                // Spell-turn decreases keep their own counters, separate from the increases above.
                caster.battleInfo.isSpellTurnDownUsed = true;
                caster.battleInfo.AAAAAAAAAAAAAAbcc += 1;

                target.battleInfo.isSpellTurnDownReceived = true;
                target.battleInfo.spellTurnDownReceivedCount += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Buff_Turn_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAbas = true;
                caster.battleInfo.buffTurnDownUsedCount += 1;

                target.battleInfo.isBuffTurnDownReceived = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbt += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Debuff_Turn_Down)
            {
                // This is the last branch of the chain. The debuff-turn decrease is matched only
                // with Spell_Turn_Keep timing.
                caster.battleInfo.isDebuffTurnDownUsed = true;
                caster.battleInfo.debuffTurnDownUsedCount += 1;

                target.battleInfo.AAAAAAAAAAAAAAbbu = true;
                target.battleInfo.AAAAAAAAAAAAAAbcs += 1;
            }
            // Hostile links are logged only when the actors are in different caster groups and the
            // caller asks for target tracking.
            if (caster.casterGroup != target.casterGroup && trackTargets == true)
            {
                // These flags live on the caster's battleInfo and are never reset in this method.
                // They may have been set by this call or by any earlier one, so once, say, a
                // debuff spell has been recorded for the caster, every later tracked hostile
                // effect from that caster logs a link. Is_Use_SeedSkill_Eff_All_Damage is read
                // here but not set in this method.
                if (
                    (caster.battleInfo.Is_Use_SeedSkill_Eff_All_Damage == true ||
                    caster.battleInfo.AAAAAAAAAAAAAAbbo == true ||
                    caster.battleInfo.isNeutralSpellUsed == true ||
                    caster.battleInfo.isPositiveDispelUsed == true ||
                    caster.battleInfo.AAAAAAAAAAAAAbaz == true
                    )
                    )
                {
                    // The single slot field is overwritten with the latest target, while the list
                    // keeps every entry in order. Repeated hits on one target add duplicate
                    // indices.
                    caster.battleInfo.AAAAAAAAAAAAAbbh = target.totalSlotIndex;
                    caster.battleInfo.hostileTargetSlotList.Add(target.totalSlotIndex);

                    // The target side mirrors this. The last hostile caster slot is replaced and
                    // the caster's slot is appended to the target's list.
                    target.battleInfo.lastHostileCasterSlot = caster.totalSlotIndex;
                    target.battleInfo.hostileCasterSlotList.Add(caster.totalSlotIndex);
                }
            }
            // Ally links use the opposite test, the same caster group. The hostile and ally blocks
            // cannot both run for one call.
            if (caster.casterGroup == target.casterGroup && trackTargets == true)
            {
                // As with the hostile test, these caster flags persist from earlier calls. Any
                // past heal, buff spell or dispel flag makes every later tracked same-group effect
                // record a link.
                if (
                    (caster.battleInfo.Is_Use_SeedSkill_Eff_All_Heal == true ||
                     caster.battleInfo.isBuffSpellUsed == true ||
                     caster.battleInfo.AAAAAAAAAAAAAbay == true
                    )
                   )
                {
                    // The caster keeps the most recent ally target in one field and every ally
                    // target, duplicates included, in its list. The target records the caster the
                    // same way just below.
                    caster.battleInfo.lastAllyTargetSlot = target.totalSlotIndex;
                    caster.battleInfo.AAAAAAAAAAAAAbbi.Add(target.totalSlotIndex);

                    target.battleInfo.lastAllyCasterSlot = caster.totalSlotIndex;
                    target.battleInfo.allyCasterSlotList.Add(caster.totalSlotIndex);
                }
            }
        }
    }
}
