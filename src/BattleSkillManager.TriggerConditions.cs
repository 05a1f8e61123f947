/*
 * Decides whether a passive skill's trigger condition holds for one caster. For target conditions,
 * BattleAIManager.SelectTargetSlot first fills the shared rowIds with party indexes; each selected
 * party member is tested, and the slot indexes of those that pass are collected in the shared
 * ringIds. Caster and team conditions are tested in a second switch that returns as soon as one
 * passes. A true result from the target path also replaces the shared aiSlotOrder with the passing
 * slots, which it then holds until the next such result. Because all three lists are fields shared
 * by every call, each call overwrites what the previous call left in them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELRINEX.Libs;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// 코드로 처리하는 패시브 발동조건 확인
    /// </summary>
    public bool CheckSkillCondition(TriggerCondition CondType, int targetValue, TargetSelector PassiveTarget, SkillTargetFilter AddStat, ActorData casterActor, List<ActorData> partyActors, List<ActorData> allyActors, List<ActorData> enemyActors, int eventActorIndex)
    {
        // rowIds is a shared field, so it is emptied first so that target slots from an earlier
        // call never leak into this check.
        rowIds.Clear();

        // The Always condition needs no test. The method returns before any targets
        // are chosen, so ringIds and aiSlotOrder keep their values from the previous call.
        if (CondType == TriggerCondition.Always)
        {
            // rowIds stays empty after this return, because it was cleared above and the selector
            // never runs.
            return true;
        }
        else
        {
            // ringIds is passed in before it is cleared below, so SelectTargetSlot sees the slots
            // recorded by the previous call. Moving the Clear above this call would change what it
            // receives. aiSlotOrder is passed for the same reason.
            BattleAIManager.SelectTargetSlot(ref rowIds, PassiveTarget, partyActors, allyActors, enemyActors, casterActor, eventActorIndex, aiSlotOrder, ringIds);
        }

        // From here on, ringIds holds only the slots that meet this call's condition. Its count
        // decides the result at the end.
        ringIds.Clear();

        // Each case adds the slot's totalSlotIndex, not the loop index. One passing target is
        // enough for the method to return true.
        for (int i = 0; i < rowIds.Count; i++)
        {
            // With MinPartyNum 0 and MaxPartyNum 4, only indexes 0 to 4 are tested: for a rowIds
            // of 1, 3, 7, 2, members 1 and 3 are tested and 2 is never reached.
            var targetV = rowIds[i];

            // The first index outside the party range ends the whole loop, so any later entries in
            // rowIds are not checked. Values in range are used directly as indexes into
            // partyActors.
            if (targetV < ActorData.MinPartyNum || targetV > ActorData.MaxPartyNum)
                break;
            // Caster and team conditions have no case in this switch, so for them the loop adds
            // nothing and ringIds stays empty.
            switch (CondType)
            {
                // AddStat is the filter handed to each helper, and targetValue plays no part in
                // this case or the next four.
                case TriggerCondition.S_SeedSkill_V_Apply:

                    // This case passes when the target meets the seed skill check for the filter.
                    // The next case uses the negated check.
                    if (IsUseSeedSkillMatched(partyActors[targetV], AddStat))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // For any one target, exactly one of this case and the one above adds it.
                case TriggerCondition.S_SeedSkill_V_Cant_Apply:

                    if (!IsUseSeedSkillMatched(partyActors[targetV], AddStat))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.SeedSkill_Apply_V_Target_S:

                    // This case checks, from the target's side, whether the seed skill for the
                    // filter was applied to it.
                    if (IsTargetSeedSkillMatched(partyActors[targetV], AddStat))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_SeedSkill_Shot_Die:

                    // Only the IsCharge flag is checked, despite the condition name.
                    if (partyActors[targetV].battleInfo.IsCharge)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // Only the IsKill flag is read, with no count and no filter.
                case TriggerCondition.S_SeedSkill_Kill_Any:

                    if (partyActors[targetV].battleInfo.IsKill)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_CasterTurn_N_More_V_Apply:

                    // The caster-side value for the given filter is read from each target. Compare
                    // this with GetTargetSkillValue in the Target variants.
                    if (GetCasterSkillValue(partyActors[targetV], AddStat) >= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // This is the upper-bound form of the caster-side read: with targetValue 3, values
                // from 0 to 3 pass and 4 fails.
                case TriggerCondition.S_CasterTurn_N_Less_V_Apply:

                    if (GetCasterSkillValue(partyActors[targetV], AddStat) <= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The comparison is the same as in the pair above, but the value comes from
                // GetTargetSkillValue. A read of 5 against targetValue 2 passes here and fails the
                // Less form.
                case TriggerCondition.S_CasterTurn_N_More_V_Target:

                    if (GetTargetSkillValue(partyActors[targetV], AddStat) >= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // A target whose read value equals targetValue passes both this case and the More
                // form above.
                case TriggerCondition.S_CasterTurn_N_Less_V_Target:

                    if (GetTargetSkillValue(partyActors[targetV], AddStat) <= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_V_N_More_Has:

                    // The count is taken relative to the caster's slot. Both bounds are inclusive:
                    // with targetValue 2, a count of exactly 2 passes both the More and the Less
                    // variants.
                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // With targetValue 1, counts of 0 and 1 pass, and a count of 2 fails.
                case TriggerCondition.S_V_N_Less_Has:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.C_CurHp_S_CurHp_Nper_More:

                    // The caster's current HP is compared against the target's current HP. The
                    // final argument selects the at-least (true) or at-most (false) direction.
                    if (IsStatRatioMet(casterActor, StatType.CurHp, partyActors[targetV], StatType.CurHp, targetValue, true))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // Only the last argument differs from the case above, which turns the test to the
                // at-most direction.
                case TriggerCondition.C_CurHp_S_CurHp_Nper_Less:

                    if (IsStatRatioMet(casterActor, StatType.CurHp, partyActors[targetV], StatType.CurHp, targetValue, false))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;

                case TriggerCondition.S_CurHp_S_MaxHp_Nper_More:

                    // The target is compared against itself, current HP over its own max HP, so
                    // the caster's HP plays no part.
                    if (IsStatRatioMet(partyActors[targetV], StatType.CurHp, partyActors[targetV], StatType.MaxHp, targetValue, true))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // This is the at-most form of the self test above, and the caster is not read.
                case TriggerCondition.S_CurHp_S_MaxHp_Nper_Less:

                    if (IsStatRatioMet(partyActors[targetV], StatType.CurHp, partyActors[targetV], StatType.MaxHp, targetValue, false))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_Achieve_N_AwakenExp:

                    // This needs both the achieve flag and an exact match. An experience of 5 with
                    // targetValue 5 passes, but 6 does not, even though the More variant below
                    // would accept it.
                    if (partyActors[targetV].isAwakenExpAchieve && partyActors[targetV].experience == targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The achieve flag is not read here, so an experience of 7 with targetValue 5
                // passes.
                case TriggerCondition.S_N_AwakenExp_More:

                    if (partyActors[targetV].experience >= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // An experience of 3 with targetValue 5 passes, and 6 fails; the flag is not read
                // here either.
                case TriggerCondition.S_N_AwakenExp_Less:

                    if (partyActors[targetV].experience <= targetValue)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_AwakenExp_Increase:

                    // Only the flag is checked here, and targetValue is ignored.
                    if (partyActors[targetV].isAwakenExpAchieve)
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_Equal_Role_V:

                    // Passes when the target's role matches the filter.
                    if (HasRole(partyActors[targetV], AddStat))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.S_AwakenExp_Condition_Activate:

                    // This condition type is decided only by whether the target has any crowd
                    // control.
                    if (HasAnyCrowdControl(partyActors[targetV]))
                        ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_All_Damage_Apply:

                    // Both tests must pass. The count comes first, and then the battleInfo flag
                    // for this effect kind. The same two-step pattern repeats in every V_N case
                    // that follows, where Apply cases read the Use flag and Target cases read the
                    // Target flag.
                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Eff_All_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // This reads the same Use flag as the case above, with the count at most
                // targetValue: a count of 0 with targetValue 0 passes when the flag is set.
                case TriggerCondition.V_N_Less_Has_S_All_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Eff_All_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // This is the Target variant of the same pair; only the flag read after the count
                // changes.
                case TriggerCondition.V_N_More_Has_S_All_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Eff_All_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The two tests are nested ifs, so the flag is never read when the count fails.
                case TriggerCondition.V_N_Less_Has_S_All_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Eff_All_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The instant, repeat and after-damage groups below repeat the all-damage pattern.
                // Their flags are spelled IsUse_ and IsTarget_, where the all-damage flags use
                // Is_Use_ and Is_Target_.
                case TriggerCondition.V_N_More_Has_S_Instant_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_Instant_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // A count of 2 with targetValue 3 passes when the instant Use flag is set; with
                // the flag clear, the case fails whatever the count.
                case TriggerCondition.V_N_Less_Has_S_Instant_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_Instant_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Instant_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_Instant_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // This case uses the Target flag with the at-most count.
                case TriggerCondition.V_N_Less_Has_S_Instant_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_Instant_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The repeat-damage group has four cases that differ from the instant group only
                // in the flag they read.
                case TriggerCondition.V_N_More_Has_S_Repeat_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_Repeat_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Repeat_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_Repeat_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Repeat_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_Repeat_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Repeat_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_Repeat_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The after-damage group has the same layout: More and Less with the Use flag,
                // then More and Less with the Target flag.
                case TriggerCondition.V_N_More_Has_S_After_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_After_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_After_Damage_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Eff_After_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_After_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_After_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_After_Damage_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Eff_After_Damage)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // In the spell group, the flags take the Is_Use_ and Is_Target_ spelling with an
                // _All suffix, like the all-damage flags.
                case TriggerCondition.V_N_More_Has_S_Spell_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Spell_All)
                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The blank line between the inner if and the Add does not end the nesting, so the
                // Add still runs only when both tests pass. The same holds for every case from
                // here to the end of this switch.
                case TriggerCondition.V_N_Less_Has_S_Spell_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Spell_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Spell_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Spell_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Spell_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Spell_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // Only the flag names differ from the spell group: when the flag is set, a count
                // of 4 against targetValue 4 passes both the More and the Less forms.
                case TriggerCondition.V_N_More_Has_S_Buff_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Buff_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Buff_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Buff_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The debuff group has the same layout as the buff group.
                case TriggerCondition.V_N_More_Has_S_Debuff_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Debuff_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Debuff_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Debuff_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The neutral group is the last of the cast kinds before the dispel groups.
                case TriggerCondition.V_N_More_Has_S_Neutral_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Neutral_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Neutral_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Neutral_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The dispel groups start here. Spell dispel reads flags with the Is_Use_ and
                // Is_Target_ spelling and a Dispel_All suffix; the buff, debuff and neutral dispel
                // groups after it read flags with the IsUse_ and IsTarget_ spelling.
                case TriggerCondition.V_N_More_Has_S_Spell_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Dispel_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Spell_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Use_SeedSkill_Dispel_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Spell_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Dispel_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Spell_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.Is_Target_SeedSkill_Dispel_All)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The buff dispel group has four cases, each reading its own Dispel_Buff flag.
                case TriggerCondition.V_N_More_Has_S_Buff_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Buff_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Buff_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Buff_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Buff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // In the debuff dispel group, a count of 1 with targetValue 2 passes the Less
                // forms when the flag is set.
                case TriggerCondition.V_N_More_Has_S_Debuff_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Debuff_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Debuff_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Debuff_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Debuff)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                // The neutral dispel group closes the per-target cases.
                case TriggerCondition.V_N_More_Has_S_Neutral_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Neutral_Dispel_Apply:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsUse_SeedSkill_Dispel_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_More_Has_S_Neutral_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) >= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    break;
                case TriggerCondition.V_N_Less_Has_S_Neutral_Dispel_Target:

                    if (CheckByCustomPassiveInfo_ActorHave(partyActors[targetV], AddStat, casterActor.totalSlotIndex) <= targetValue)
                        if (partyActors[targetV].battleInfo.IsTarget_SeedSkill_Dispel_Neutral)

                            ringIds.Add(partyActors[targetV].totalSlotIndex);
                    // A condition that is not listed in this switch leaves ringIds empty for this
                    // call.
                    break;
            }
        }
        // These conditions look at the caster or at whole teams rather than at each selected
        // target. A match returns at once and leaves aiSlotOrder unchanged.
        switch (CondType)
        {
            case TriggerCondition.C_CurHp_C_MaxHp_Nper_More:
                // Same ratio test as the target cases, but both sides are the caster.
                if (IsStatRatioMet(casterActor, StatType.CurHp, casterActor, StatType.MaxHp, targetValue, true))
                    return true;
                // When a check here fails, control falls out to the ringIds test. The target loop
                // added nothing for this condition, so the call returns false.
                break;
            case TriggerCondition.C_CurHp_C_MaxHp_Nper_Less:
                if (IsStatRatioMet(casterActor, StatType.CurHp, casterActor, StatType.MaxHp, targetValue, false))
                    return true;
                break;
            case TriggerCondition.BefEffs_All_Activate:
                // The second argument tells the three history conditions apart. This case and the
                // next two return the history result directly instead of falling through.
                return CheckBuffHistory(casterActor, 0);
            // History mode 1 is returned as is, whatever ringIds holds.
            case TriggerCondition.BefEff_Activate:
                return CheckBuffHistory(casterActor, 1);
            case TriggerCondition.BefEff_Activate_Target_N_More:
                // This counts the entries in the caster's targetList, so repeated targets are
                // counted each time. The bound is inclusive.
                if (casterActor.battleInfo.targetList.Count >= targetValue)
                    return true;
                break;
            // An empty targetList meets this condition for any targetValue of 0 or more.
            case TriggerCondition.BefEff_Activate_Target_N_Less:
                if (casterActor.battleInfo.targetList.Count <= targetValue)
                    return true;
                break;
            // Mode -1 is the third history form.
            case TriggerCondition.BefEff_Deactivate:
                return CheckBuffHistory(casterActor, -1);
            case TriggerCondition.BefEff_Kill_Target:
                // Any kill at all passes here, and targetValue is not used.
                if (casterActor.battleInfo.KillScore > 0)
                    return true;
                break;
            // Unlike the plain kill case, this one reads targetValue: a KillScore of 2 with
            // targetValue 3 fails here and passes the Less form.
            case TriggerCondition.BefEff_Kill_Target_N_More:
                if (casterActor.battleInfo.KillScore >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Kill_Target_N_Less:
                if (casterActor.battleInfo.KillScore <= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Judge_V_Equal:
                // Passes when the caster has a judge result matching the filter.
                if (HasJudgeResult(casterActor, AddStat))
                    return true;
                break;
            case TriggerCondition.BefEff_Cast_Spell_N_More:
                // The BefEff count cases all compare a caster counter with inclusive bounds. A
                // count of 0 with targetValue 0 passes both the More and the Less forms.
                if (casterActor.battleInfo.BeforeEffsCastSpellCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Cast_Spell_N_Less:
                if (casterActor.battleInfo.BeforeEffsCastSpellCount <= targetValue)
                    return true;
                break;
            // For buff casts, 1 cast against targetValue 2 fails the More form and passes the Less
            // form.
            case TriggerCondition.BefEff_Cast_Buff_N_More:
                if (casterActor.battleInfo.BeforeEffsCastBuffCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Cast_Buff_N_Less:
                if (casterActor.battleInfo.BeforeEffsCastBuffCount <= targetValue)
                    return true;
                break;
            // A caster with 0 debuff casts passes the Less form for any targetValue of 0 or more.
            case TriggerCondition.BefEff_Cast_Debuff_N_More:
                if (casterActor.battleInfo.BeforeEffsCastDebuffCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Cast_Debuff_N_Less:
                if (casterActor.battleInfo.BeforeEffsCastDebuffCount <= targetValue)
                    return true;
                break;
            // Neutral casts use the same inclusive pair.
            case TriggerCondition.BefEff_Cast_Neutral_N_More:
                if (casterActor.battleInfo.BeforeEffsCastNeutralCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Cast_Neutral_N_Less:
                if (casterActor.battleInfo.BeforeEffsCastNeutralCount <= targetValue)
                    return true;
                break;
            // The dispel counters follow the cast counters, and each is read from its own
            // battleInfo field.
            case TriggerCondition.BefEff_Dispel_Spell_N_More:
                if (casterActor.battleInfo.BeforeEffsDispelSpellCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Spell_N_Less:
                if (casterActor.battleInfo.BeforeEffsDispelSpellCount <= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Buff_N_More:
                if (casterActor.battleInfo.BeforeEffsDispelBuffCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Buff_N_Less:
                if (casterActor.battleInfo.BeforeEffsDispelBuffCount <= targetValue)
                    return true;
                break;
            // For debuff dispels, a count of 3 against targetValue 3 passes both forms.
            case TriggerCondition.BefEff_Dispel_Debuff_N_More:
                if (casterActor.battleInfo.BeforeEffsDispelDebuffCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Debuff_N_Less:
                if (casterActor.battleInfo.BeforeEffsDispelDebuffCount <= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Neutral_N_More:
                if (casterActor.battleInfo.BeforeEffsDispelNeutralCount >= targetValue)
                    return true;
                break;
            case TriggerCondition.BefEff_Dispel_Neutral_N_Less:
                if (casterActor.battleInfo.BeforeEffsDispelNeutralCount <= targetValue)
                    return true;
                break;
            case TriggerCondition.Alive_Ally_Count_Enemy_Count_Over:
                // This is a strict comparison, so equal counts fail. Three alive on each side is
                // neither Over nor Under.
                if (CountByAliveState(allyActors, true) > CountByAliveState(enemyActors, true))
                    return true;
                break;
            // With 2 allies and 3 enemies alive, this case passes and the Over form fails.
            case TriggerCondition.Alive_Ally_Count_Enemy_Count_Under:
                if (CountByAliveState(allyActors, true) < CountByAliveState(enemyActors, true))
                    return true;
                break;
            case TriggerCondition.Dead_Ally_Count_Enemy_Count_Over:
                // Here false counts dead actors, so this compares losses rather than survivors.
                if (CountByAliveState(allyActors, false) > CountByAliveState(enemyActors, false))
                    return true;
                break;
            // This passes when fewer allies than enemies have fallen, for example 1 against 2.
            case TriggerCondition.Dead_Ally_Count_Enemy_Count_Under:
                if (CountByAliveState(allyActors, false) < CountByAliveState(enemyActors, false))
                    return true;
                break;
            case TriggerCondition.Alive_Ally_Count_N_More:
                // This and the following team counts are inclusive. With 4 allies alive, a
                // targetValue of 4 meets both the More and the Less conditions.
                if (CountByAliveState(allyActors, true) >= targetValue)
                    return true;
                break;
            // With 1 ally alive and targetValue 2, this case passes.
            case TriggerCondition.Alive_Ally_Count_N_Less:
                if (CountByAliveState(allyActors, true) <= targetValue)
                    return true;
                break;
            // With 2 allies fallen and targetValue 2, this case passes, and so does the Less form.
            case TriggerCondition.Dead_Ally_Count_N_More:
                if (CountByAliveState(allyActors, false) >= targetValue)
                    return true;
                break;
            case TriggerCondition.Dead_Ally_Count_N_Less:
                if (CountByAliveState(allyActors, false) <= targetValue)
                    return true;
                break;
            // The enemy counts mirror the ally counts, reading enemyActors instead.
            case TriggerCondition.Alive_Enemy_Count_N_More:
                if (CountByAliveState(enemyActors, true) >= targetValue)
                    return true;
                break;
            case TriggerCondition.Alive_Enemy_Count_N_Less:
                if (CountByAliveState(enemyActors, true) <= targetValue)
                    return true;
                break;
            // With 4 enemies down and targetValue 5, this case fails while the Less form passes.
            case TriggerCondition.Dead_Enemy_Count_N_More:
                if (CountByAliveState(enemyActors, false) >= targetValue)
                    return true;
                break;
            case TriggerCondition.Dead_Enemy_Count_N_Less:
                if (CountByAliveState(enemyActors, false) <= targetValue)
                    return true;
                break;
        }

        //체크하는 아이들 리스트 존재 시
        if (ringIds.Count >= 1)
        {
            // Distinct drops repeated slot indexes, for example when the selector returned the
            // same member twice. aiSlotOrder is replaced only when at least one slot matched; on a
            // false result it keeps its previous value.
            aiSlotOrder = ringIds.Distinct().ToList();
            // A true result here means at least one selected member passed a target condition.
            return true;
        }
        // This is reached after a failed target condition, a failed caster or team check, or a
        // condition that neither switch handles; rowIds and ringIds keep what this call left in
        // them.
        return false;
    }
}
