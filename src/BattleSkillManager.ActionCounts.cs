/*
 * Turns a SkillTargetFilter value into one integer counter read from an actor's battleInfo. There
 * are two parallel lookups over the same filter values in the same order. GetCasterSkillValue
 * reads one family of counters, and GetTargetSkillValue reads a second family whose field names
 * carry a "Use" or "UseBeUesd"/"UseBeUsed" prefix. Both only read fields and hold no state of
 * their own, so they can be called in any order and any number of times. Any filter without a case
 * yields 0.
 */
using UnityEngine;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// Looks up the caster-side counter for the given filter. Every case dereferences
    /// data.battleInfo without a check, so a null data or battleInfo throws a
    /// NullReferenceException rather than returning 0. The result is whatever the counter field
    /// holds when this is called; nothing here resets, caches or changes it.
    /// </summary>
    public int GetCasterSkillValue(ActorData data, SkillTargetFilter type)
    {
        switch (type)
        {
            // Each SkillType_ case returns a single counter directly, so the value reflects one
            // skill kind only.
            case SkillTargetFilter.SkillType_Normal:
                return data.battleInfo.count_PassiveNormalAttack;
            case SkillTargetFilter.SkillType_Ultimate:
                return data.battleInfo.count_PassiveUltimateAttack;
            case SkillTargetFilter.SkillType_AwakenExp:
                return data.battleInfo.count_PassiveAwakenExpAttack;
            case SkillTargetFilter.SkillType_AwakenPassive:
                return data.battleInfo.count_PassiveAwakenPassiveAttack;
            case SkillTargetFilter.SkillType_Unique:
                return data.battleInfo.count_PassiveUniqueAttack;
            case SkillTargetFilter.SkillType_Manager:
                return data.battleInfo.count_PassiveManagerAttack;
            // This is the only filter in this method that combines two counters. With
            // count_PassiveNormalAttack = 3 and count_PassiveUltimateAttack = 2, it returns 5.
            case SkillTargetFilter.SkillType_NormalOrUltimate:
                return data.battleInfo.count_PassiveNormalAttack + data.battleInfo.count_PassiveUltimateAttack;
            // Each Judge_ case maps one filter to one counter. The field names differ from the
            // filter names (for example Judge_Infect reads count_SuccessDebuff), so the pairing is
            // set only by these cases.
            case SkillTargetFilter.Judge_Normal:
                return data.battleInfo.count_SufferNormalAttackWho;
            case SkillTargetFilter.Judge_Critical:
                return data.battleInfo.count_OccurCriticalHit;
            case SkillTargetFilter.Judge_Defence:
                return data.battleInfo.count_DidDefenceCut;
            case SkillTargetFilter.Judge_Resist:
                return data.battleInfo.count_DidBuffResist;
            case SkillTargetFilter.Judge_Infect:
                return data.battleInfo.count_SuccessDebuff;
            case SkillTargetFilter.Judge_Immune:
                return data.battleInfo.count_DidDebuffImmune;
            case SkillTargetFilter.Judge_Invincible:
                return data.battleInfo.count_InvincibleApplyingSuffer;
            case SkillTargetFilter.Judge_Absorb:
                return data.battleInfo.count_ShieldHitSuffer;
            // Spell_All does not add up the Spell_Buff, Spell_Debuff and Spell_Neutral counters
            // below it. It returns a separate Count_CasterTurn_ field, so its value can differ
            // from that sum.
            case SkillTargetFilter.Spell_All:
                return data.battleInfo.Count_CasterTurn_Use_Spell_All;
            case SkillTargetFilter.Spell_Buff:
                return data.battleInfo.count_UseBuff;
            case SkillTargetFilter.Spell_Debuff:
                return data.battleInfo.count_UseDebuff;
            case SkillTargetFilter.Spell_Neutral:
                return data.battleInfo.count_UseNeutralEffect;
            // Dispel_All likewise reads its own Count_CasterTurn_ field instead of summing the six
            // Dispel_ counters that follow.
            case SkillTargetFilter.Dispel_All:
                return data.battleInfo.Count_CasterTurn_Use_Dispel_All;
            case SkillTargetFilter.Dispel_Buff:
                return data.battleInfo.count_UsePositiveDispel;
            case SkillTargetFilter.Dispel_Debuff:
                return data.battleInfo.count_UseNegativeDispel;
            case SkillTargetFilter.Dispel_Neutral:
                return data.battleInfo.count_UseNeutralDispel;
            // Dispel_Mezz reads its own dispel counter and is separate from the CC_Mezz case
            // further down.
            case SkillTargetFilter.Dispel_Mezz:
                return data.battleInfo.count_UseMezzDispel;
            case SkillTargetFilter.Dispel_Duration_Damage:
                return data.battleInfo.count_UseDurationDamageDispel;
            case SkillTargetFilter.Dispel_Duration_Heal:
                return data.battleInfo.count_UseDurationHealDispel;
            // CC_Mezz follows the same pattern as the _All filters. It returns a Count_CasterTurn_
            // field, not a total of the Stun, Restraint, Curse, Injury, Silence and Disease
            // counters.
            case SkillTargetFilter.CC_Mezz:
                return data.battleInfo.Count_CasterTurn_Use_CC_Mezz;
            case SkillTargetFilter.CC_Stun:
                return data.battleInfo.count_UseStun;
            case SkillTargetFilter.CC_Restraint:
                return data.battleInfo.count_UseRestraint;
            case SkillTargetFilter.CC_Curse:
                return data.battleInfo.count_UseCurse;
            case SkillTargetFilter.CC_Injury:
                return data.battleInfo.count_UseInjury;
            case SkillTargetFilter.CC_Silence:
                return data.battleInfo.count_UseSilence;
            case SkillTargetFilter.CC_Disease:
                return data.battleInfo.count_UseDisease;
            // Eff_All_Damage returns its own Count_CasterTurn_ field. The Instant, Repeat and
            // After damage counters are not added here.
            case SkillTargetFilter.Eff_All_Damage:
                return data.battleInfo.Count_CasterTurn_Use_Eff_All_Damage;
            case SkillTargetFilter.Eff_Instant_Damage:
                return data.battleInfo.count_UseInstantDamage;
            // Eff_Repeat_Damage reads count_UseDurationDamage, so the filter name and the field
            // name do not match word for word.
            case SkillTargetFilter.Eff_Repeat_Damage:
                return data.battleInfo.count_UseDurationDamage;
            case SkillTargetFilter.Eff_After_Damage:
                return data.battleInfo.count_UseAfterDamage;
            // Eff_All_Heal returns its own Count_CasterTurn_ field rather than a total of the heal
            // counters.
            case SkillTargetFilter.Eff_All_Heal:
                return data.battleInfo.Count_CasterTurn_Use_Eff_All_Heal;
            case SkillTargetFilter.Eff_Instant_Heal:
                return data.battleInfo.count_UseInstantHeal;
            // Eff_Repeat_Heal reads count_UseDurationHeal, which mirrors the damage pairing above.
            case SkillTargetFilter.Eff_Repeat_Heal:
                return data.battleInfo.count_UseDurationHeal;
            case SkillTargetFilter.Eff_After_Heal:
                return data.battleInfo.count_UseAfterHeal;
            case SkillTargetFilter.Eff_Def_Up:
                return data.battleInfo.count_UseDefUp;
            case SkillTargetFilter.Eff_Def_Down:
                return data.battleInfo.count_UseDefDown;
            case SkillTargetFilter.Eff_Shield:
                return data.battleInfo.count_UseShield;
            case SkillTargetFilter.Eff_AwakenExp_Up:
                return data.battleInfo.count_UseAwakenExpUp;
            case SkillTargetFilter.Eff_AwakenExp_Down:
                return data.battleInfo.count_UseAwakenExpDown;
            case SkillTargetFilter.Eff_Provoke:
                return data.battleInfo.count_UseProvoke;
            // The six turn up/down filters each map one-to-one to a counter of the same name.
            case SkillTargetFilter.Eff_Spell_Turn_Up:
                return data.battleInfo.count_UseSpellTurnUp;
            case SkillTargetFilter.Eff_Spell_Turn_Down:
                return data.battleInfo.count_UseSpellTurnDown;
            case SkillTargetFilter.Eff_Buff_Turn_Up:
                return data.battleInfo.count_UseBuffTurnUp;
            case SkillTargetFilter.Eff_Buff_Turn_Down:
                return data.battleInfo.count_UseBuffTurnDown;
            case SkillTargetFilter.Eff_Debuff_Turn_Up:
                return data.battleInfo.count_UseDebuffTurnUp;
            case SkillTargetFilter.Eff_Debuff_Turn_Down:
                return data.battleInfo.count_UseDebuffTurnDown;
            // The two Element_ advantage filters read instant-damage counters, kept apart from the
            // per-element counters that follow.
            case SkillTargetFilter.Element_Advantage_Instant_Damage:
                return data.battleInfo.count_UseAdvInstantDamage;
            case SkillTargetFilter.Element_Disadvantage_Instant_Damage:
                return data.battleInfo.count_UseDisAdvInstantDamage;
            // Each of the five element filters returns its own counter, and no case combines them.
            case SkillTargetFilter.Element_Fire:
                return data.battleInfo.count_UseElementFire;
            case SkillTargetFilter.Element_Water:
                return data.battleInfo.count_UseElementWater;
            case SkillTargetFilter.Element_Wood:
                return data.battleInfo.count_UseElementWood;
            case SkillTargetFilter.Element_Light:
                return data.battleInfo.count_UseElementLight;
            case SkillTargetFilter.Element_Dark:
                return data.battleInfo.count_UseElementDark;
            // A filter with no case returns 0, which looks the same as a counter that is zero. A
            // new SkillTargetFilter value therefore needs a case here and in GetTargetSkillValue,
            // or both silently report 0.
            default:
                return 0;

        }
    }

    /// <summary>
    /// Mirror of GetCasterSkillValue. It takes the same filters in the same order but reads the
    /// parallel counter family on data.battleInfo. It has the same null behaviour, and callers can
    /// treat a filter the same way in both methods only if the two case lists stay in step.
    /// </summary>
    public int GetTargetSkillValue(ActorData data, SkillTargetFilter type)
    {
        switch (type)
        {
            // The SkillType_ cases read the count_UsePassive counterpart of each caster-side
            // field.
            case SkillTargetFilter.SkillType_Normal:
                return data.battleInfo.count_UsePassiveNormalAttack;
            case SkillTargetFilter.SkillType_Ultimate:
                return data.battleInfo.count_UsePassiveUltimateAttack;
            case SkillTargetFilter.SkillType_AwakenExp:
                return data.battleInfo.count_UsePassiveAwakenExpAttack;
            case SkillTargetFilter.SkillType_AwakenPassive:
                return data.battleInfo.count_UsePassiveAwakenPassiveAttack;
            case SkillTargetFilter.SkillType_Unique:
                return data.battleInfo.count_UsePassiveUniqueAttack;
            case SkillTargetFilter.SkillType_Manager:
                return data.battleInfo.count_UsePassiveManagerAttack;
            // This is again the only summed filter. With count_UsePassiveNormalAttack = 1 and
            // count_UsePassiveUltimateAttack = 4, it returns 5.
            case SkillTargetFilter.SkillType_NormalOrUltimate:
                return data.battleInfo.count_UsePassiveNormalAttack + data.battleInfo.count_UsePassiveUltimateAttack;
            // The Judge_ cases read the count_Use counterpart of each caster-side Judge counter,
            // with the same filter-to-field pairing as above.
            case SkillTargetFilter.Judge_Normal:
                return data.battleInfo.count_UseSufferNormalAttackWho;
            case SkillTargetFilter.Judge_Critical:
                return data.battleInfo.count_UseOccurCriticalHit;
            case SkillTargetFilter.Judge_Defence:
                return data.battleInfo.count_UseDidDefenceCut;
            case SkillTargetFilter.Judge_Resist:
                return data.battleInfo.count_UseDidBuffResist;
            case SkillTargetFilter.Judge_Infect:
                return data.battleInfo.count_UseSuccessDebuff;
            case SkillTargetFilter.Judge_Immune:
                return data.battleInfo.count_UseDidDebuffImmune;
            case SkillTargetFilter.Judge_Invincible:
                return data.battleInfo.count_UseInvincibleApplyingSuffer;
            case SkillTargetFilter.Judge_Absorb:
                return data.battleInfo.count_UseShieldHitSuffer;
            // Spell_All reads a Count_CasterTurn_Target_ field, not a sum of the three Spell_
            // counters below.
            case SkillTargetFilter.Spell_All:
                return data.battleInfo.Count_CasterTurn_Target_Spell_All;
            // Most cases from here read fields spelled count_UseBeUesd. The CC_ cases below read
            // count_UseBeUsed. An edit has to match the exact existing spelling of each field.
            case SkillTargetFilter.Spell_Buff:
                return data.battleInfo.count_UseBeUesdBuff;
            case SkillTargetFilter.Spell_Debuff:
                return data.battleInfo.count_UseBeUesdDebuff;
            case SkillTargetFilter.Spell_Neutral:
                return data.battleInfo.count_UseBeUesdNeutralEffect;
            // Dispel_All reads its own Count_CasterTurn_Target_ field rather than adding the
            // Dispel_ counters.
            case SkillTargetFilter.Dispel_All:
                return data.battleInfo.Count_CasterTurn_Target_Dispel_All;
            case SkillTargetFilter.Dispel_Buff:
                return data.battleInfo.count_UseBeUesdPositiveDispel;
            case SkillTargetFilter.Dispel_Debuff:
                return data.battleInfo.count_UseBeUesdNegativeDispel;
            case SkillTargetFilter.Dispel_Neutral:
                return data.battleInfo.count_UseBeUesdNeutralDispel;
            case SkillTargetFilter.Dispel_Mezz:
                return data.battleInfo.count_UseBeUesdMezzDispel;
            case SkillTargetFilter.Dispel_Duration_Damage:
                return data.battleInfo.count_UseBeUesdDurationDamageDispel;
            case SkillTargetFilter.Dispel_Duration_Heal:
                return data.battleInfo.count_UseBeUesdDurationHealDispel;
            // CC_Mezz reads a Count_CasterTurn_Target_ field and does not total the per-effect CC
            // counters that follow.
            case SkillTargetFilter.CC_Mezz:
                return data.battleInfo.Count_CasterTurn_Target_CC_Mezz;
            case SkillTargetFilter.CC_Stun:
                return data.battleInfo.count_UseBeUsedStun;
            case SkillTargetFilter.CC_Restraint:
                return data.battleInfo.count_UseBeUsedRestraint;
            case SkillTargetFilter.CC_Curse:
                return data.battleInfo.count_UseBeUsedCurse;
            case SkillTargetFilter.CC_Injury:
                return data.battleInfo.count_UseBeUsedInjury;
            case SkillTargetFilter.CC_Silence:
                return data.battleInfo.count_UseBeUsedSilence;
            case SkillTargetFilter.CC_Disease:
                return data.battleInfo.count_UseBeUsedDisease;
            // Eff_All_Damage reads its own Count_CasterTurn_Target_ field, independent of the
            // Instant, Repeat and After damage counters.
            case SkillTargetFilter.Eff_All_Damage:
                return data.battleInfo.Count_CasterTurn_Target_Eff_All_Damage;
            case SkillTargetFilter.Eff_Instant_Damage:
                return data.battleInfo.count_UseBeUesdInstantDamage;
            case SkillTargetFilter.Eff_Repeat_Damage:
                return data.battleInfo.count_UseBeUesdDurationDamage;
            case SkillTargetFilter.Eff_After_Damage:
                return data.battleInfo.count_UseBeUesdAfterDamage;
            // Eff_All_Heal reads its own Count_CasterTurn_Target_ field, independent of the three
            // heal counters.
            case SkillTargetFilter.Eff_All_Heal:
                return data.battleInfo.Count_CasterTurn_Target_Eff_All_Heal;
            case SkillTargetFilter.Eff_Instant_Heal:
                return data.battleInfo.count_UseBeUesdInstantHeal;
            case SkillTargetFilter.Eff_Repeat_Heal:
                return data.battleInfo.count_UseBeUesdDurationHeal;
            case SkillTargetFilter.Eff_After_Heal:
                return data.battleInfo.count_UseBeUesdAfterHeal;
            case SkillTargetFilter.Eff_Def_Up:
                return data.battleInfo.count_UseBeUesdDefUp;
            case SkillTargetFilter.Eff_Def_Down:
                return data.battleInfo.count_UseBeUesdDefDown;
            case SkillTargetFilter.Eff_Shield:
                return data.battleInfo.count_UseBeUesdShield;
            case SkillTargetFilter.Eff_AwakenExp_Up:
                return data.battleInfo.count_UseBeUesdAwakenExpUp;
            case SkillTargetFilter.Eff_AwakenExp_Down:
                return data.battleInfo.count_UseBeUesdAwakenExpDown;
            case SkillTargetFilter.Eff_Provoke:
                return data.battleInfo.count_UseBeUesdProvoke;
            case SkillTargetFilter.Eff_Spell_Turn_Up:
                return data.battleInfo.count_UseBeUesdSpellTurnUp;
            case SkillTargetFilter.Eff_Spell_Turn_Down:
                return data.battleInfo.count_UseBeUesdSpellTurnDown;
            case SkillTargetFilter.Eff_Buff_Turn_Up:
                return data.battleInfo.count_UseBeUesdBuffTurnUp;
            case SkillTargetFilter.Eff_Buff_Turn_Down:
                return data.battleInfo.count_UseBeUesdBuffTurnDown;
            case SkillTargetFilter.Eff_Debuff_Turn_Up:
                return data.battleInfo.count_UseBeUesdDebuffTurnUp;
            case SkillTargetFilter.Eff_Debuff_Turn_Down:
                return data.battleInfo.count_UseBeUesdDebuffTurnDown;
            // As on the caster side, the elemental advantage filters read instant-damage counters
            // distinct from the per-element ones.
            case SkillTargetFilter.Element_Advantage_Instant_Damage:
                return data.battleInfo.count_UseBeUesdAdvInstantDamage;
            case SkillTargetFilter.Element_Disadvantage_Instant_Damage:
                return data.battleInfo.count_UseBeUesdDisAdvInstantDamage;
            case SkillTargetFilter.Element_Fire:
                return data.battleInfo.count_UseBeUesdElementFire;
            case SkillTargetFilter.Element_Water:
                return data.battleInfo.count_UseBeUesdElementWater;
            case SkillTargetFilter.Element_Wood:
                return data.battleInfo.count_UseBeUesdElementWood;
            case SkillTargetFilter.Element_Light:
                return data.battleInfo.count_UseBeUesdElementLight;
            case SkillTargetFilter.Element_Dark:
                return data.battleInfo.count_UseBeUesdElementDark;
            // Unlisted filters return 0 here as well, so a missing case cannot be told apart from
            // a zero count.
            default:
                return 0;
        }
    }
}
