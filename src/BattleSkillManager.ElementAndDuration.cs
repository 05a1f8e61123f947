/*
 * Computes an attacker's element damage rate as a percentage and maps spell effect timings to
 * duration kinds. CalculateElementDamageRate reads the attacker's element effect values, picks the
 * bonus from the element pairing, sets the shared elementBonusTriggered flag when the rate rises
 * above 100, and clamps the result. GetSpellDurationType is a static lookup with no shared state.
 */
using System.Linq;
using UnityEngine;
using PELRINEX;
using PELRINEX.Libs;

    public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
    {
        public int CalculateElementDamageRate(ActorData attacker, ActorData defender)
        {
            bool ignoreElement = attacker.HasEffect(EffectCatalog.EffType.Attack_Ignore_Element_Power, EffectDurationKind.All);
            // With the ignore effect present, the method returns before the flag can be set, so it
            // stays as it was.
            if (ignoreElement == true)
            {
                return 100;
            }
            // Base bonus of 20 points, shifted by the all-element up/down effects; it is added
            // only in the favoured pairings below.
            int elementBonus = 20 + (attacker.GetEffectValue(EffectCatalog.EffType.All_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.All_Element_Damage_Down));
            // Pairings matched by no branch, such as same or neutral elements, keep this rate of
            // 100.
            int damageRate = 100;

            if (attacker.baseData.element == ElementType.Fire && defender.baseData.element == ElementType.Wood)	// 불-나무
            {
                damageRate += elementBonus + attacker.GetEffectValue(EffectCatalog.EffType.Fire_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Fire_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Wood && defender.baseData.element == ElementType.Water)	// 나무-물
            {
                damageRate += elementBonus + attacker.GetEffectValue(EffectCatalog.EffType.Wood_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Wood_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Water && defender.baseData.element == ElementType.Fire)	// 물-불
            {
                damageRate += elementBonus + attacker.GetEffectValue(EffectCatalog.EffType.Water_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Water_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Fire && defender.baseData.element == ElementType.Water)	// 불-물
            {
                // Pairings of this kind add only the up/down effect difference, without
                // elementBonus; because of the floor at the return, a negative difference still
                // yields 100.
                damageRate += attacker.GetEffectValue(EffectCatalog.EffType.Water_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Water_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Water && defender.baseData.element == ElementType.Wood)	// 물-나무
            {
                damageRate += attacker.GetEffectValue(EffectCatalog.EffType.Wood_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Wood_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Wood && defender.baseData.element == ElementType.Fire)	// 나무-불
            {
                damageRate += attacker.GetEffectValue(EffectCatalog.EffType.Fire_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Fire_Element_Damage_Down);
            }
            else if (attacker.baseData.element == ElementType.Light && defender.baseData.element == ElementType.Dark)	// 빛-어둠
            {
                damageRate += elementBonus + (attacker.GetEffectValue(EffectCatalog.EffType.Light_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Light_Element_Damage_Down));
            }
            else if (attacker.baseData.element == ElementType.Dark && defender.baseData.element == ElementType.Light)	// 어둠-빛
            {
                damageRate += elementBonus + (attacker.GetEffectValue(EffectCatalog.EffType.Dark_Element_Damage_Up) - attacker.GetEffectValue(EffectCatalog.EffType.Dark_Element_Damage_Down));
            }

            // Only sets the flag and never clears it here, so resetting it is left to other code.
            if (damageRate > 100) { elementBonusTriggered = true; }

            // Clamps to between 100 and MaxSkillPower. Example: Fire against Wood with no effects
            // gives 20, then 120, which is returned if MaxSkillPower is at least 120.
            return UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(damageRate, 100), MaxSkillPower);
        }
        public static EffectDurationKind GetSpellDurationType(EffectTiming timing)
        {
            if (timing == EffectTiming.Spell_Turn_Keep || timing == EffectTiming.Spell_Turn_Repeat_Instant || timing == EffectTiming.Spell_Turn_After_Keep || timing == EffectTiming.Spell_Turn_After_Instant || timing == EffectTiming.Spell_Inter_CurPhase)
            {
                return EffectDurationKind.Duration;
            }
            else if (timing == EffectTiming.Spell_Eternal_Keep)
            {
                return EffectDurationKind.Eternal;
            }
            else if (timing == EffectTiming.Spell_Temp_NextAllEff || timing == EffectTiming.Spell_Temp_NextAnyEff)
            {
                return EffectDurationKind.Temp;
            }
            // Any timing not listed above, including unrecognised values, maps to None.
            return EffectDurationKind.None;
        }
    }
