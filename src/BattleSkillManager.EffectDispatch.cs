/*
 * Turns one effect of a skill into a call to the handler for its effect type. ApplyEffect switches
 * on the effect type and forwards the actor, the target, the timing and a signed amount to the
 * matching handler, and returns that handler's success flag. The same CombatJudgement is passed by
 * ref to every handler, so results build up in it across calls. The list of extra targets is
 * passed on only to the damage path and the skill-calling path.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// The result is true only when the chosen handler reports success. An effect type that no case
    /// lists falls through the switch and returns false without touching flow or additionalTargets.
    /// </summary>
    public bool ApplyEffect(ActorData actorData, ActorData targetActorData, EffectTiming effTiming, EffectCatalog.EffType effType, int perc, int duration, bool bMagic, int val, SkillFilter applyType, ref List<PendingEffectEntry> additionalTargets, ref CombatJudgement flow)
    {
        // duration is used as a turn count or amount. Each "Down" case below negates it, so a
        // duration of 2 becomes -2 and the same handler that lengthens also shortens.
        int turn = duration;
        // Stays false unless a case assigns it.
        bool bValid = false;
        switch (effType)
        {
            case EffectCatalog.EffType.Damage:
                // Spell-called damage (applyType CallSpell) goes through RunDamage, which takes
                // neither the extra-target list nor the trailing flag. Every other source uses
                // ApplyDamage, which can add to additionalTargets.
                bValid = (applyType != SkillFilter.CallSpell) ? ApplyDamage(actorData, targetActorData, turn, bMagic, ref flow, ref additionalTargets, true) : RunDamage(actorData, targetActorData, turn, bMagic, ref flow);
                break;
            case EffectCatalog.EffType.Heal:
                // Heal is handled by pendingTrigger, which receives the same arguments as
                // RunDamage.
                bValid = pendingTrigger(actorData, targetActorData, turn, bMagic, ref flow);
                break;
            case EffectCatalog.EffType.Call_NormalSkill:
                // Normal and ultimate skill calls share these arguments, including SpellKind.Buff.
                // Only effType tells RunAction which one is meant. perc is used only by these two
                // cases.
                bValid = RunAction(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, perc, turn, ref flow, ref additionalTargets);
                break;
            case EffectCatalog.EffType.Call_UltimateSkill:
                bValid = RunAction(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, perc, turn, ref flow, ref additionalTargets);
                break;
            case EffectCatalog.EffType.Revive:
                bValid = RunRevive(actorData, targetActorData, effTiming, effType, turn, ref flow);
                break;
            case EffectCatalog.EffType.All_Spell_Turn_Up:
                // Accumulator cases pass two kinds. The last is the category whose turns change.
                // The one before the amount is Buff when buffs are lengthened or debuffs
                // shortened, Debuff in the opposite cases, and Neutral for all-spell and neutral
                // changes.
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.AllSpell, ref flow);
                break;
            case EffectCatalog.EffType.All_Spell_Turn_Down:
                // Same call as the Up case with the amount negated; the kind stays Neutral.
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, -turn, SpellKind.AllSpell, ref flow);
                break;
            case EffectCatalog.EffType.All_Buff_Turn_Up:
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, turn, SpellKind.Buff, ref flow);
                break;
            case EffectCatalog.EffType.All_Buff_Turn_Down:
                // Shortening buffs passes Debuff as the kind, the mirror of the All_Buff_Turn_Up
                // case.
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Debuff, -turn, SpellKind.Buff, ref flow);
                break;
            case EffectCatalog.EffType.All_Debuff_Turn_Up:
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Debuff, turn, SpellKind.Debuff, ref flow);
                break;
            case EffectCatalog.EffType.All_Debuff_Turn_Down:
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, -turn, SpellKind.Debuff, ref flow);
                break;
            case EffectCatalog.EffType.All_Neutral_Turn_Up:
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.Neutral, ref flow);
                break;
            case EffectCatalog.EffType.All_Neutral_Turn_Down:
                bValid = ApplyAccumulator(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, -turn, SpellKind.Neutral, ref flow);
                break;
            case EffectCatalog.EffType.All_Skill_CoolDownTurn_Up:
                // For cooldowns, raising the turn count passes Debuff and a positive amount, and
                // lowering it passes Buff and a negated amount. The SkillFilter chooses which
                // skills are affected: all of them here, then the awaken quest, awaken passive and
                // unique groups in the cases below.
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Debuff, turn, SkillFilter.All, ref flow);
                break;
            case EffectCatalog.EffType.All_Skill_CoolDownTurn_Down:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Buff, -turn, SkillFilter.All, ref flow);
                break;
            case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Up:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Debuff, turn, SkillFilter.AwakenExpSkill, ref flow);
                break;
            case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Down:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Buff, -turn, SkillFilter.AwakenExpSkill, ref flow);
                break;
            case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Up:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Debuff, turn, SkillFilter.AwakenPassiveSkill, ref flow);
                break;
            case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Down:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Buff, -turn, SkillFilter.AwakenPassiveSkill, ref flow);
                break;
            case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Up:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Debuff, turn, SkillFilter.UniqueSkill, ref flow);
                break;
            case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Down:
                bValid = ApplySkillCoolDownTurn(actorData, targetActorData, effTiming, effType, SpellKind.Buff, -turn, SkillFilter.UniqueSkill, ref flow);
                break;
            case EffectCatalog.EffType.AwakenExp_Up:
                {
                    // AwakenExpEffect also reads actorList, a field of this class, so it can act
                    // beyond the single target. applyType goes last here, unlike in the other
                    // handlers.
                    bValid = AwakenExpEffect(actorData, targetActorData, actorList, effTiming, effType, SpellKind.Buff, turn, applyType, ref flow);
                }
                break;
            case EffectCatalog.EffType.AwakenExp_Down:
                {
                    // Lowering awaken experience passes Debuff and the negated amount.
                    bValid = AwakenExpEffect(actorData, targetActorData, actorList, effTiming, effType, SpellKind.Debuff, -turn, applyType, ref flow);
                }
                break;
            case EffectCatalog.EffType.AwakenExp_Rnd_Up:
                {
                    // Identical arguments to AwakenExp_Up; only effType lets the handler tell the
                    // random variant apart.
                    bValid = AwakenExpEffect(actorData, targetActorData, actorList, effTiming, effType, SpellKind.Buff, turn, applyType, ref flow);
                }
                break;
            case EffectCatalog.EffType.Throw_AnySpell:
                // Throw cases never negate the amount. Throwing buffs passes Debuff as the kind
                // and throwing debuffs passes Buff, while all-spell and neutral pass Neutral.
                bValid = ApplyThrow(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.AllSpell, ref flow);
                break;
            case EffectCatalog.EffType.Throw_AnyBuff:
                bValid = ApplyThrow(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Debuff, turn, SpellKind.Buff, ref flow);
                break;
            case EffectCatalog.EffType.Throw_AnyDebuff:
                bValid = ApplyThrow(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, turn, SpellKind.Debuff, ref flow);
                break;
            case EffectCatalog.EffType.Throw_AnyNeutral:
                bValid = ApplyThrow(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.Neutral, ref flow);
                break;
            case EffectCatalog.EffType.Snatch_AnySpell:
                // Unlike Throw, Snatch passes a kind that matches the category taken, for example
                // Buff with Buff.
                bValid = ApplySnatch(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.AllSpell, ref flow);
                break;
            case EffectCatalog.EffType.Snatch_AnyBuff:
                bValid = ApplySnatch(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, turn, SpellKind.Buff, ref flow);
                break;
            case EffectCatalog.EffType.Snatch_AnyDebuff:
                bValid = ApplySnatch(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Debuff, turn, SpellKind.Debuff, ref flow);
                break;
            case EffectCatalog.EffType.Snatch_AnyNeutral:
                bValid = ApplySnatch(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Neutral, turn, SpellKind.Neutral, ref flow);
                break;
            case EffectCatalog.EffType.SameRatio_CurHp:
                // This case alone passes val instead of the duration, whereas Customize_CurHp
                // below passes the turn value to the same method.
                bValid = IsCheckBattleAwakenResurrectionSkill(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, val, ref flow);
                break;
            case EffectCatalog.EffType.Customize_CurHp:
                bValid = IsCheckBattleAwakenResurrectionSkill(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, turn, ref flow);
                break;
            case EffectCatalog.EffType.Action_Stamina_Up:
                // Both stamina cases pass SpellKind.Buff. Only the sign of the amount separates up
                // from down.
                bValid = CheckRuleAndRuleCalculation(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, turn, ref flow);
                break;
            case EffectCatalog.EffType.Action_Stamina_Down:
                // A duration of 3 reaches the handler as -3.
                bValid = CheckRuleAndRuleCalculation(actorData, targetActorData, applyType, effTiming, effType, SpellKind.Buff, -turn, ref flow);
                break;
        }
        // Any state the handler changed, in flow or additionalTargets, is already visible to the
        // caller through the ref parameters.
        return bValid;
    }
}
