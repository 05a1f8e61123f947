using UnityEngine;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{

    /// <summary>
    /// Records battle statistics for one landed skill effect, on both caster and target. Nothing is
    /// recorded unless battleEnabled and trackStats are both true. Each recorded outcome sets a
    /// flag and bumps a counter, so a flag stays true once set while its counter keeps the number
    /// of times.
    /// </summary>
    private void ApplySkillEffect(ActorData caster, ActorData target, CombatJudgement judgement, EffectTiming effectTiming, EffectCatalog.EffType effType, bool trackTargets, bool trackStats)
    {
        // The guard covers the whole body, so trackTargets has no effect when stats are off.
        if (battleEnabled == true && trackStats == true)
        {
            // A judgement value outside the listed cases updates no flag or counter here, but it
            // is still appended to the judgement list below.
            switch (judgement)
            {
                case (CombatJudgement.Normal):
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAbau = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbbv += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAAAAbak = true;
                    target.battleInfo.AAAAAAAAAAAAAAAAAAAbcj += 1;
                    break;
                case (CombatJudgement.Critical):
                    caster.battleInfo.AAAAAAAAAAAAAAbbl = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAAbcc += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAbaw = true;
                    target.battleInfo.AAAAAAAAAAAAAAbcf += 1;
                    break;
                case (CombatJudgement.Defence):
                    caster.battleInfo.AAAAAAAAAAAAAAAAbbu = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAbbh += 1;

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
                    caster.battleInfo.AAAAAAAAAAAAAAAAbcl += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAbax = true;
                    target.battleInfo.AAAAAAAAAAAAAAAAAbbs += 1;
                    break;
                case (CombatJudgement.Immune_Spell):
                    caster.battleInfo.AAAAAAAAAAAAAbaw = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAbbh += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAbcd = true;
                    target.battleInfo.AAAAAAAAAAAAAbbs += 1;
                    break;
                case (CombatJudgement.Invincible):
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAbav = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAbbi += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAbay = true;
                    target.battleInfo.AAAAAAAAAAAAAAAAAbbt += 1;
                    break;
                case (CombatJudgement.Absorb):
                    caster.battleInfo.AAAAAAAAAAAAAbax = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAbbi += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAbaz = true;
                    target.battleInfo.AAAAAAAAAAAAAAAAAbbu += 1;
                    break;
            }
            // Appended on every call that passes the guard, whatever the judgement, so this list
            // can grow longer than the sum of the per-judgement counters.
            caster.battleInfo.AAAAAAAAAAAAAAAAAbal.Add(judgement);

            // These four timings are the lasting or repeating spell effects that get classed as
            // buff, debuff or neutral. Instant is left out, so instant damage and heals never add
            // to these counters.
            if (effectTiming == EffectTiming.Spell_Turn_Keep ||
                effectTiming == EffectTiming.Spell_Turn_Repeat_Instant ||
                effectTiming == EffectTiming.Spell_Turn_After_Instant ||
                effectTiming == EffectTiming.Spell_Turn_After_Keep)
            {
                // The category depends on caster and target as well as timing and effect type, so
                // the same effect type can land in different branches for different pairs.
                switch (GetEffectCategory(effectTiming, effType, caster, target))
                {
                    case SpellKind.Buff:
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAbaw = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbj += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAbbb = true;
                        target.battleInfo.AAAAAAAAAAAAAAAAAAAAbbb += 1;
                        break;
                    case SpellKind.Debuff:
                        caster.battleInfo.AAAAAAAAAAAAAAbbo = true;
                        caster.battleInfo.AAAAAAAAAAAAAbbl += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAbbs = true;
                        target.battleInfo.AAAAAAAAAAAAAAbch += 1;
                        break;
                    case SpellKind.Neutral:
                        caster.battleInfo.AAAAAAAAAAAAAAAAbbv = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAbbj += 1;

                        target.battleInfo.AAAAAAAAAAAAAbbf = true;
                        target.battleInfo.AAAAAAAAAAAAAAbci += 1;
                        break;
                }
            }
            // Dispel_Duration is tallied twice. It is counted once by category, then again by the
            // status-effect or damage checks inside this block.
            if (effectTiming == EffectTiming.Dispel_Duration)
            {
                switch (GetEffectCategory(effectTiming, effType, caster, target))
                {
                    case SpellKind.Buff:
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbaq = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbk += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAbba = true;
                        target.battleInfo.AAAAAAAAAAAAAAAAbcp += 1;
                        break;
                    case SpellKind.Debuff:
                        caster.battleInfo.AAAAAAAAAAAAAbay = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAbcd += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAAbal = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbo += 1;
                        break;
                    case SpellKind.Neutral:
                        caster.battleInfo.AAAAAAAAAAAAAbaz = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbl += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAAbam = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcj += 1;
                        break;
                }

                // This repeats the outer condition, so it is always true here.
                if (EffectTiming.Dispel_Duration == effectTiming)
                {
                    // These six effect types match the status effects counted under
                    // Spell_Turn_Keep below. Adding a new status type means updating both lists to
                    // keep them in step.
                    if (effType == EffectCatalog.EffType.Stun ||
                        effType == EffectCatalog.EffType.Restraint ||
                        effType == EffectCatalog.EffType.Curse ||
                        effType == EffectCatalog.EffType.Injury ||
                        effType == EffectCatalog.EffType.Silence ||
                        effType == EffectCatalog.EffType.Disease)
                    {
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAbbl = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbm += 1;
                        
                        target.battleInfo.AAAAAAAAAAAAAAAAAAAbbt = true;
                        target.battleInfo.AAAAAAAAAAAAAAAAAAbbm += 1;
                    }
                }
                // A dispelled Damage effect is counted separately from the six status types, so a
                // single call can raise at most one of these two inner tallies.
                if (EffectTiming.Dispel_Duration == effectTiming && EffectCatalog.EffType.Damage == effType)
                {
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAbax = true;
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAAbce += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAAAbbu = true;
                    target.battleInfo.AAAAAAAAAAAAAAAAAAbbn += 1;
                }
            }
            // This is checked on its own, not chained as an else-if. A Spell_Turn_Keep status
            // effect is also counted by category above, so one call raises two tallies.
            if (EffectTiming.Spell_Turn_Keep == effectTiming)
            {
                switch (effType)
                {
                    case EffectCatalog.EffType.Stun:
                        caster.battleInfo.AAAAAAAAAAAAAAAbaq = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAAbax += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAbaz = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbp += 1;

                        break;
                    case EffectCatalog.EffType.Restraint:
                        caster.battleInfo.AAAAAAAAAAAAAAbbp = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAbcg += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAbbv = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcl += 1;

                        break;
                    case EffectCatalog.EffType.Curse:
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAAbaf = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAAbay += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAbbb = true;
                        target.battleInfo.AAAAAAAAAAAAAAAbbq += 1;

                        break;
                    case EffectCatalog.EffType.Injury:
                        caster.battleInfo.AAAAAAAAAAAAAAAAAAAbbm = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbn += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAAban = true;
                        target.battleInfo.AAAAAAAAAAAAAAAAAAAbck += 1;

                        break;
                    case EffectCatalog.EffType.Silence:
                        caster.battleInfo.AAAAAAAAAAAAAAAAbbx = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbbo += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAbbc = true;
                        target.battleInfo.AAAAAAAAAAAAAAbcm += 1;

                        break;
                    case EffectCatalog.EffType.Disease:
                        caster.battleInfo.AAAAAAAAAAAAAAAAAbar = true;
                        caster.battleInfo.AAAAAAAAAAAAAAAbbi += 1;

                        target.battleInfo.AAAAAAAAAAAAAAAAAAAAbao = true;
                        target.battleInfo.AAAAAAAAAAAAAAAAbcq += 1;

                        break;
                }
            }
            // This starts an else-if chain, so each call updates at most one of the following
            // timing and type pairs. The Spell_Turn_Keep pairs here, such as Defence_Value_Up or
            // Shield, are counted in addition to the category count above.
            if (EffectTiming.Instant == effectTiming && EffectCatalog.EffType.Damage == effType)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAAAAbag = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAAbbp += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAbbd = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbr += 1;

                // A strictly greater rate counts as advantaged damage. A rate of exactly 100 goes
                // to the else branch together with resisted rates. For example, 150 lands here,
                // while 100 and 80 do not.
                if (CalculateElementDamageRate(caster, target) > 100)
                {
                    caster.battleInfo.AAAAAAAAAAAAAbbe = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbcd += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAbcf = true;
                    target.battleInfo.AAAAAAAAAAAAAAAbbu += 1;
                }
                else
                {
                    caster.battleInfo.AAAAAAAAAAAAAAAbat = true;
                    caster.battleInfo.AAAAAAAAAAAAAAbce += 1;

                    target.battleInfo.AAAAAAAAAAAAAAAAAbbe = true;
                    target.battleInfo.AAAAAAAAAAAAAAbct += 1;
                }
            }
            else if (EffectTiming.Instant == effectTiming &&
                (effType == EffectCatalog.EffType.AwakenExp_Up ||
                 EffectCatalog.EffType.AwakenExp_Rnd_Up == effType))
            {
                caster.battleInfo.AAAAAAAAAAAAAAbbr = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAAAAbch += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAbbe = true;
                target.battleInfo.AAAAAAAAAAAAAAAAbcr += 1;
            }
            else if (EffectTiming.Instant == effectTiming && effType == EffectCatalog.EffType.AwakenExp_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAbas = true;
                caster.battleInfo.AAAAAAAAAAAAAAbca += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAbbw = true;
                target.battleInfo.AAAAAAAAAAAAAAAAAAAbcl += 1;
            }
            else if (EffectTiming.Spell_Turn_Repeat_Instant == effectTiming && effType == EffectCatalog.EffType.Damage)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAAAbbn = true;
                caster.battleInfo.AAAAAAAAAAAAAbbm += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAAbap = true;
                target.battleInfo.AAAAAAAAAAAAAAbcn += 1;
            }
            else if (EffectTiming.Spell_Turn_After_Instant == effectTiming && effType == EffectCatalog.EffType.Damage)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAbby = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbw += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAbce = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbs += 1;
            }
            else if (EffectTiming.Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                caster.battleInfo.AAAAAAAAAAAAAbba = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbx += 1;

                target.battleInfo.AAAAAAAAAAAAAAbbt = true;
                target.battleInfo.AAAAAAAAAAAAAbbt += 1;
            }
            else if (EffectTiming.Spell_Turn_Repeat_Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAAAAbah = true;
                caster.battleInfo.AAAAAAAAAAAAAAbby += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAAbaq = true;
                target.battleInfo.AAAAAAAAAAAAAbbu += 1;
            }
            else if (EffectTiming.Spell_Turn_After_Instant == effectTiming && effType == EffectCatalog.EffType.Heal)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAbar = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAAbbq += 1;

                target.battleInfo.AAAAAAAAAAAAAAAbba = true;
                target.battleInfo.AAAAAAAAAAAAAAbco += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Defence_Value_Up)
            {
                caster.battleInfo.AAAAAAAAAAAAAAbbq = true;
                caster.battleInfo.AAAAAAAAAAAAAAAbbj += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAAbar = true;
                target.battleInfo.AAAAAAAAAAAAAbbv += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Defence_Value_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAbbb = true;
                caster.battleInfo.AAAAAAAAAAAAAAbbz += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAbbc = true;
                target.battleInfo.AAAAAAAAAAAAAAbcp += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Shield)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAAbay = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAAAbbk += 1;

                target.battleInfo.AAAAAAAAAAAAAAAbbb = true;
                target.battleInfo.AAAAAAAAAAAAAAbcq += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.Provoke)
            {
                caster.battleInfo.AAAAAAAAAAAAAbbc = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAAAbbl += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAAbas = true;
                target.battleInfo.AAAAAAAAAAAAAAAAAAbbo += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Spell_Turn_Up)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAbat = true;
                caster.battleInfo.AAAAAAAAAAAAAAbcb += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAbbd = true;
                target.battleInfo.AAAAAAAAAAAAAAAAbcs += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Buff_Turn_Up)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAbbz = true;
                caster.battleInfo.AAAAAAAAAAAAAAAbbk += 1;

                target.battleInfo.AAAAAAAAAAAAAbbg = true;
                target.battleInfo.AAAAAAAAAAAAAAAAAbbv += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Debuff_Turn_Up)
            {
                caster.battleInfo.AAAAAAAAAAAAAbbd = true;
                caster.battleInfo.AAAAAAAAAAAAAbbn += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAbbx = true;
                target.battleInfo.AAAAAAAAAAAAAAbcr += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Spell_Turn_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAAAAbbo = true;
                caster.battleInfo.AAAAAAAAAAAAAAbcc += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAbby = true;
                target.battleInfo.AAAAAAAAAAAAAAAAAAbbp += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Buff_Turn_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAbas = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAbcm += 1;

                target.battleInfo.AAAAAAAAAAAAAAAAAAAAbat = true;
                target.battleInfo.AAAAAAAAAAAAAAAbbt += 1;
            }
            else if (EffectTiming.Spell_Turn_Keep == effectTiming && effType == EffectCatalog.EffType.All_Debuff_Turn_Down)
            {
                caster.battleInfo.AAAAAAAAAAAAAAAAbca = true;
                caster.battleInfo.AAAAAAAAAAAAAAAAbcn += 1;

                target.battleInfo.AAAAAAAAAAAAAAbbu = true;
                target.battleInfo.AAAAAAAAAAAAAAbcs += 1;
            }
            // Target slots are tracked for hostile pairs only when trackTargets is set. The
            // same-group block below handles allies, and since the two conditions are exclusive,
            // one call writes to at most one pair of slot records.
            if (caster.casterGroup != target.casterGroup && trackTargets == true)
            {
                // These checks read flags that may have been set by earlier calls, not only by
                // this one. Once a caster has one of them, every later hostile hit with
                // trackTargets is recorded until the flag is cleared elsewhere.
                if (
                    (caster.battleInfo.Is_Use_SeedSkill_Eff_All_Damage == true ||
                    caster.battleInfo.AAAAAAAAAAAAAAbbo == true ||
                    caster.battleInfo.AAAAAAAAAAAAAAAAbbv == true ||
                    caster.battleInfo.AAAAAAAAAAAAAAAAAbaq == true ||
                    caster.battleInfo.AAAAAAAAAAAAAbaz == true
                    )
                    )
                {
                    // The single field holds the most recent target slot, while the list keeps
                    // every hit. Repeated hits on the same slot add duplicate entries to the list.
                    caster.battleInfo.AAAAAAAAAAAAAbbh = target.totalSlotIndex;
                    caster.battleInfo.AAAAAAAAAAAAAAAAbci.Add(target.totalSlotIndex);

                    // The mirror entry on the target records which caster slot hit it, so slots
                    // can be looked up from either side.
                    target.battleInfo.AAAAAAAAAAAAAAAAbch = caster.totalSlotIndex;
                    target.battleInfo.AAAAAAAAAAAAAAAAbcj.Add(caster.totalSlotIndex);
                }
            }
            // Same-group pairs cover allies, and this includes the caster targeting itself.
            if (caster.casterGroup == target.casterGroup && trackTargets == true)
            {
                // Heal-area tracking uses its own flag set, separate from the damage set above.
                if (
                    (caster.battleInfo.Is_Use_SeedSkill_Eff_All_Heal == true ||
                     caster.battleInfo.AAAAAAAAAAAAAAAAAAbaw == true ||
                     caster.battleInfo.AAAAAAAAAAAAAbay == true
                    )
                   )
                {
                    // As with the damage tracking above, the field keeps the last slot, and the
                    // list keeps every one in call order, duplicates included.
                    caster.battleInfo.AAAAAAAAAAAAAAAAAAAbca = target.totalSlotIndex;
                    caster.battleInfo.AAAAAAAAAAAAAbbi.Add(target.totalSlotIndex);

                    target.battleInfo.AAAAAAAAAAAAAAAAAAbbf = caster.totalSlotIndex;
                    target.battleInfo.AAAAAAAAAAAAAAAAbck.Add(caster.totalSlotIndex);
                }
            }
        }
    }
}
