/*
 * Answers whether a battle actor's seed-skill flags match a given SkillTargetFilter, in two
 * mirrored forms: one reads the actor's Is_Use_SeedSkill_* flags and the other reads the target's
 * Is_Target_SeedSkill_* flags, both held on ActorData.battleInfo. Each method is a single switch
 * that maps one filter value to one boolean field, so neither method sets any flags. Callers must
 * make sure the flags on battleInfo are current before calling. Two filters are handled
 * differently: All matches without reading any flag, and SkillType_NormalOrUltimate ORs two flags.
 * Filter values without a case never match.
 */
using UnityEngine;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// Returns true when the actor's stored use-side seed-skill flag for the chosen filter is set,
    /// and false for filters this switch does not list. It only reads actor.battleInfo, so calling
    /// it several times between flag updates gives the same answer.
    /// </summary>
    public bool IsUseSeedSkillMatched(ActorData actor, SkillTargetFilter filter)
    {
        // Each case returns at once, so there is no fall-through between cases, and only one flag,
        // or two for the combined skill-type case, is read per call.
        switch (filter)
        {
            // This is the one case that never dereferences the actor, so a null actor still yields
            // true here. Every other case reads actor.battleInfo and needs a non-null actor.
            case SkillTargetFilter.All:
                return true;

            // The skill-type cases copy the matching battleInfo flag unchanged. Whatever code
            // writes these flags decides the result, and this method adds no logic of its own.
            case SkillTargetFilter.SkillType_Normal:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_Normal;

            case SkillTargetFilter.SkillType_Ultimate:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_Ultimate;

            case SkillTargetFilter.SkillType_AwakenExp:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_AwakenExp;

            case SkillTargetFilter.SkillType_AwakenPassive:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_AwakenPassive;

            case SkillTargetFilter.SkillType_Unique:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_Unique;

            case SkillTargetFilter.SkillType_Manager:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_Manager;

            // The flags are joined with a short-circuit OR, so the Ultimate flag is only read when
            // Normal is false. For example, Normal=false and Ultimate=true gives true, and both
            // false gives false.
            case SkillTargetFilter.SkillType_NormalOrUltimate:
                return actor.battleInfo.Is_Use_SeedSkill_SkillType_Normal ||
                       actor.battleInfo.Is_Use_SeedSkill_SkillType_Ultimate;





            // The Judge_* filters each map to a flag with the same suffix. No judge case is
            // derived from another, so Judge_Critical does not imply Judge_Normal.
            case SkillTargetFilter.Judge_Normal:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Normal;

            case SkillTargetFilter.Judge_Critical:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Critical;

            case SkillTargetFilter.Judge_Defence:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Defence;

            case SkillTargetFilter.Judge_Resist:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Resist;

            case SkillTargetFilter.Judge_Infect:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Infect;

            case SkillTargetFilter.Judge_Immune:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Immune;

            case SkillTargetFilter.Judge_Invincible:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Invincible;

            case SkillTargetFilter.Judge_Absorb:
                return actor.battleInfo.Is_Use_SeedSkill_Judge_Absorb;



            // Spell_All reads its own flag rather than ORing Spell_Buff, Spell_Debuff and
            // Spell_Neutral. If only Spell_Buff is set, Spell_All still returns false unless its
            // own flag was also set.
            case SkillTargetFilter.Spell_All:
                return actor.battleInfo.Is_Use_SeedSkill_Spell_All;

            case SkillTargetFilter.Spell_Buff:
                return actor.battleInfo.Is_Use_SeedSkill_Spell_Buff;

            case SkillTargetFilter.Spell_Debuff:
                return actor.battleInfo.Is_Use_SeedSkill_Spell_Debuff;

            case SkillTargetFilter.Spell_Neutral:
                return actor.battleInfo.Is_Use_SeedSkill_Spell_Neutral;



            // Dispel_All is likewise a separate field, not a combination of the Dispel_* flags
            // below it. Adding a new dispel kind means adding both an enum case here and a
            // matching battleInfo flag.
            case SkillTargetFilter.Dispel_All:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_All;

            case SkillTargetFilter.Dispel_Buff:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Buff;

            case SkillTargetFilter.Dispel_Debuff:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Debuff;

            case SkillTargetFilter.Dispel_Neutral:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Neutral;

            case SkillTargetFilter.Dispel_Mezz:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Mezz;

            case SkillTargetFilter.Dispel_Duration_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Duration_Damage;

            case SkillTargetFilter.Dispel_Duration_Heal:
                return actor.battleInfo.Is_Use_SeedSkill_Dispel_Duration_Heal;



            // Each crowd-control filter reads exactly one flag. CC_Mezz here and Dispel_Mezz above
            // are different fields, so one can be true while the other is false.
            case SkillTargetFilter.CC_Mezz:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Mezz;

            case SkillTargetFilter.CC_Stun:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Stun;

            case SkillTargetFilter.CC_Restraint:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Restraint;

            case SkillTargetFilter.CC_Curse:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Curse;

            case SkillTargetFilter.CC_Injury:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Injury;

            case SkillTargetFilter.CC_Silence:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Silence;

            case SkillTargetFilter.CC_Disease:
                return actor.battleInfo.Is_Use_SeedSkill_CC_Disease;



            // Eff_All_Damage is its own stored flag and is not computed from the Instant, Repeat
            // and After damage flags. With Instant set and All unset, the Eff_All_Damage filter
            // returns false.
            case SkillTargetFilter.Eff_All_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_All_Damage;

            case SkillTargetFilter.Eff_Instant_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Instant_Damage;

            case SkillTargetFilter.Eff_Repeat_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Repeat_Damage;

            case SkillTargetFilter.Eff_After_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_After_Damage;



            // The heal group follows the same pattern as damage. Eff_All_Heal reads a dedicated
            // field, and the three timing variants are checked only when they are named directly.
            case SkillTargetFilter.Eff_All_Heal:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_All_Heal;

            case SkillTargetFilter.Eff_Instant_Heal:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Instant_Heal;

            case SkillTargetFilter.Eff_Repeat_Heal:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Repeat_Heal;

            case SkillTargetFilter.Eff_After_Heal:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_After_Heal;



            // Stat and status effects such as defence, shield, awaken experience and provoke map
            // one-to-one onto flags. Up and Down are separate fields, so both can be true for the
            // same actor at once.
            case SkillTargetFilter.Eff_Def_Up:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Def_Up;

            case SkillTargetFilter.Eff_Def_Down:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Def_Down;

            case SkillTargetFilter.Eff_Shield:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Shield;

            case SkillTargetFilter.Eff_AwakenExp_Up:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_AwakenExp_Up;

            case SkillTargetFilter.Eff_AwakenExp_Down:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_AwakenExp_Down;

            case SkillTargetFilter.Eff_Provoke:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Provoke;



            // The turn-change filters come in Up/Down pairs for spells, buffs and debuffs, and
            // each pair member reads its own flag with no cross-check between the two.
            case SkillTargetFilter.Eff_Spell_Turn_Up:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Spell_Turn_Up;

            case SkillTargetFilter.Eff_Spell_Turn_Down:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Spell_Turn_Down;

            case SkillTargetFilter.Eff_Buff_Turn_Up:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Buff_Turn_Up;

            case SkillTargetFilter.Eff_Buff_Turn_Down:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Buff_Turn_Down;

            case SkillTargetFilter.Eff_Debuff_Turn_Up:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Debuff_Turn_Up;

            case SkillTargetFilter.Eff_Debuff_Turn_Down:
                return actor.battleInfo.Is_Use_SeedSkill_Eff_Debuff_Turn_Down;



            // The element-advantage and element-disadvantage filters read separate instant-damage
            // flags. The five element filters each read their own flag, so more than one element
            // can match at the same time.
            case SkillTargetFilter.Element_Advantage_Instant_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Advantage_Instant_Damage;

            case SkillTargetFilter.Element_Disadvantage_Instant_Damage:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Disadvantage_Instant_Damage;

            case SkillTargetFilter.Element_Fire:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Fire;

            case SkillTargetFilter.Element_Water:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Water;

            case SkillTargetFilter.Element_Wood:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Wood;

            case SkillTargetFilter.Element_Light:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Light;

            case SkillTargetFilter.Element_Dark:
                return actor.battleInfo.Is_Use_SeedSkill_Element_Dark;
        }
        // Reached only for filter values without a case above. Any new SkillTargetFilter member
        // therefore never matches here until a case and flag are added.
        return false;
    }

    /// <summary>
    /// Mirrors IsUseSeedSkillMatched case for case but reads the target-side Is_Target_SeedSkill_*
    /// flags. It gives the same actor a separate answer for being the receiver rather than the user
    /// of a matching seed skill.
    /// </summary>
    public bool IsTargetSeedSkillMatched(ActorData target, SkillTargetFilter filter)
    {
        // The case list must be kept in step with the use-side switch. A filter added to only one
        // of the two methods falls through to false in the other.
        switch (filter)
        {
            // As on the use side, All returns before touching target, so a null target passes here
            // but throws in every other case.
            case SkillTargetFilter.All:
                return true;

            case SkillTargetFilter.SkillType_Normal:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_Normal;

            case SkillTargetFilter.SkillType_Ultimate:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_Ultimate;

            case SkillTargetFilter.SkillType_AwakenExp:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_AwakenExp;

            case SkillTargetFilter.SkillType_AwakenPassive:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_AwakenPassive;

            case SkillTargetFilter.SkillType_Unique:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_Unique;

            case SkillTargetFilter.SkillType_Manager:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_Manager;

            // Short-circuit OR of the target's Normal and Ultimate flags. Normal=true returns true
            // without reading Ultimate, and both false returns false.
            case SkillTargetFilter.SkillType_NormalOrUltimate:
                return target.battleInfo.Is_Target_SeedSkill_SkillType_Normal ||
                       target.battleInfo.Is_Target_SeedSkill_SkillType_Ultimate;





            // The target judge flags are distinct fields from the use-side ones, so an actor can
            // match Judge_Critical as a user and not as a target.
            case SkillTargetFilter.Judge_Normal:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Normal;

            case SkillTargetFilter.Judge_Critical:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Critical;

            case SkillTargetFilter.Judge_Defence:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Defence;

            case SkillTargetFilter.Judge_Resist:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Resist;

            case SkillTargetFilter.Judge_Infect:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Infect;

            case SkillTargetFilter.Judge_Immune:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Immune;

            case SkillTargetFilter.Judge_Invincible:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Invincible;

            case SkillTargetFilter.Judge_Absorb:
                return target.battleInfo.Is_Target_SeedSkill_Judge_Absorb;



            // Spell_All on the target side is again a standalone field. Setting only
            // Is_Target_SeedSkill_Spell_Debuff does not make Spell_All match.
            case SkillTargetFilter.Spell_All:
                return target.battleInfo.Is_Target_SeedSkill_Spell_All;

            case SkillTargetFilter.Spell_Buff:
                return target.battleInfo.Is_Target_SeedSkill_Spell_Buff;

            case SkillTargetFilter.Spell_Debuff:
                return target.battleInfo.Is_Target_SeedSkill_Spell_Debuff;

            case SkillTargetFilter.Spell_Neutral:
                return target.battleInfo.Is_Target_SeedSkill_Spell_Neutral;



            // Each dispel filter reads one target flag, and Dispel_All is not derived from the
            // others.
            case SkillTargetFilter.Dispel_All:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_All;

            case SkillTargetFilter.Dispel_Buff:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Buff;

            case SkillTargetFilter.Dispel_Debuff:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Debuff;

            case SkillTargetFilter.Dispel_Neutral:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Neutral;

            case SkillTargetFilter.Dispel_Mezz:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Mezz;

            case SkillTargetFilter.Dispel_Duration_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Duration_Damage;

            case SkillTargetFilter.Dispel_Duration_Heal:
                return target.battleInfo.Is_Target_SeedSkill_Dispel_Duration_Heal;



            // The crowd-control filters map directly to target flags, one field per filter, with
            // no grouping.
            case SkillTargetFilter.CC_Mezz:
                return target.battleInfo.Is_Target_SeedSkill_CC_Mezz;

            case SkillTargetFilter.CC_Stun:
                return target.battleInfo.Is_Target_SeedSkill_CC_Stun;

            case SkillTargetFilter.CC_Restraint:
                return target.battleInfo.Is_Target_SeedSkill_CC_Restraint;

            case SkillTargetFilter.CC_Curse:
                return target.battleInfo.Is_Target_SeedSkill_CC_Curse;

            case SkillTargetFilter.CC_Injury:
                return target.battleInfo.Is_Target_SeedSkill_CC_Injury;

            case SkillTargetFilter.CC_Silence:
                return target.battleInfo.Is_Target_SeedSkill_CC_Silence;

            case SkillTargetFilter.CC_Disease:
                return target.battleInfo.Is_Target_SeedSkill_CC_Disease;



            // The target's Eff_All_Damage flag is checked on its own. Instant, Repeat and After
            // damage flags do not feed into it.
            case SkillTargetFilter.Eff_All_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Eff_All_Damage;

            case SkillTargetFilter.Eff_Instant_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Instant_Damage;

            case SkillTargetFilter.Eff_Repeat_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Repeat_Damage;

            case SkillTargetFilter.Eff_After_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Eff_After_Damage;



            // The heal filters read target flags independently, with the same rule that All is a
            // separate stored flag.
            case SkillTargetFilter.Eff_All_Heal:
                return target.battleInfo.Is_Target_SeedSkill_Eff_All_Heal;

            case SkillTargetFilter.Eff_Instant_Heal:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Instant_Heal;

            case SkillTargetFilter.Eff_Repeat_Heal:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Repeat_Heal;

            case SkillTargetFilter.Eff_After_Heal:
                return target.battleInfo.Is_Target_SeedSkill_Eff_After_Heal;



            // Each defence, shield, awaken-experience and provoke filter returns its matching
            // target flag unchanged.
            case SkillTargetFilter.Eff_Def_Up:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Def_Up;

            case SkillTargetFilter.Eff_Def_Down:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Def_Down;

            case SkillTargetFilter.Eff_Shield:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Shield;

            case SkillTargetFilter.Eff_AwakenExp_Up:
                return target.battleInfo.Is_Target_SeedSkill_Eff_AwakenExp_Up;

            case SkillTargetFilter.Eff_AwakenExp_Down:
                return target.battleInfo.Is_Target_SeedSkill_Eff_AwakenExp_Down;

            case SkillTargetFilter.Eff_Provoke:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Provoke;



            // The turn Up/Down filters each read their own target flag, and nothing prevents both
            // of a pair from being set.
            case SkillTargetFilter.Eff_Spell_Turn_Up:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Spell_Turn_Up;

            case SkillTargetFilter.Eff_Spell_Turn_Down:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Spell_Turn_Down;

            case SkillTargetFilter.Eff_Buff_Turn_Up:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Buff_Turn_Up;

            case SkillTargetFilter.Eff_Buff_Turn_Down:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Buff_Turn_Down;

            case SkillTargetFilter.Eff_Debuff_Turn_Up:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Debuff_Turn_Up;

            case SkillTargetFilter.Eff_Debuff_Turn_Down:
                return target.battleInfo.Is_Target_SeedSkill_Eff_Debuff_Turn_Down;



            // The element filters read target flags independently, so several can be true
            // together.
            case SkillTargetFilter.Element_Advantage_Instant_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Element_Advantage_Instant_Damage;

            case SkillTargetFilter.Element_Disadvantage_Instant_Damage:
                return target.battleInfo.Is_Target_SeedSkill_Element_Disadvantage_Instant_Damage;

            case SkillTargetFilter.Element_Fire:
                return target.battleInfo.Is_Target_SeedSkill_Element_Fire;

            case SkillTargetFilter.Element_Water:
                return target.battleInfo.Is_Target_SeedSkill_Element_Water;

            case SkillTargetFilter.Element_Wood:
                return target.battleInfo.Is_Target_SeedSkill_Element_Wood;

            case SkillTargetFilter.Element_Light:
                return target.battleInfo.Is_Target_SeedSkill_Element_Light;

            case SkillTargetFilter.Element_Dark:
                return target.battleInfo.Is_Target_SeedSkill_Element_Dark;
        }
        // Unlisted filter values fall through to false on the target side as well.
        return false;
    }
}
