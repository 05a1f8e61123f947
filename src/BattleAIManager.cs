/*
 * Plans and dispatches automatic skill actions for one battle side, and also supplies the static
 * target-selection and stat-reading helpers. PlanBattleActions first resolves the acting side's
 * actor and a copy of every actor. It then fills each CombatSlot's skillSeed and collects the
 * slots whose skill type fits the event. TargetProcess drops slots whose actor is dead or stunned,
 * whose activation roll fails, or whose skill id has a positive spell effect value, and sends the
 * rest to BattleSkillManager.ProcessSkill. The two instance fields carry state between those
 * steps: the collected list is cleared at the start of every plan, and the stored event type
 * decides how TargetProcess dispatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELRINEX.Libs;
using UnityEngine;

/// <summary>
/// Per-plan state lives in the two instance fields. The static helpers work from their arguments,
/// plus the shuffle and Unity random calls and, in GetBaseStatValue, the phase manager's turn
/// count.
/// </summary>
public class BattleAIManager : PELRINEXMonoSingleton<BattleAIManager> {
    /// <summary>
    /// Scale factor for the HP percentages in GetBaseStatValue: curHP * 100 / MaxHp gives a
    /// whole-number percent.
    /// </summary>
    public const int MaxWeight = 100;
    public const int ZeroChance = 0;
    /// <summary>
    /// Highest slot index SelectTargetSlot keeps; any result outside 0..9 is dropped before the
    /// first remaining slot is returned.
    /// </summary>
    public const int MaxSlotIndex = 9;
    public const int InfiniteValue = 99999;
    /// <summary>
    /// Passed to ShuffleTables.CheckProb once per collected ultimate in the AIProcess path; the
    /// first success fires that ultimate alone.
    /// </summary>
    public const int UltimateChance = 50;
    public const int DefaultChance = 50;
    /// <summary>
    /// Passed to ShuffleTables.CheckProb by ResolveFocusTarget when no focus slot is given. A
    /// success picks by lowest HP and elemental preference; a failure draws one random living
    /// actor.
    /// </summary>
    public const int SpecialSlotCode = 52;

    /// <summary>
    /// Which side acts. It picks the caster in ResolveActorByRole, decides which party counts as
    /// ally and which as enemy in ProcessAI_SetAllLists, and is copied into each SkillRequest. None
    /// matches no case in either method, so both leave their outputs as they were passed.
    /// </summary>
    public enum CasterGroup : int {
        None = 0,
        Manager,
        FirstParty,
        SecondParty
    }

    /// <summary>
    /// Event type of the current plan, set in PlanBattleActions. TargetProcess reads it to choose
    /// between the ultimate-roll path and the plain in-order path, and it is also handed to every
    /// ProcessSkill call.
    /// </summary>
    private BattleEventType m_processType;

    /// <summary>
    /// Slots collected for the current plan. Initialize clears it at the start of each
    /// PlanBattleActions call, and it is then filled and pruned in place, so afterwards it holds
    /// only the last plan's surviving slots.
    /// </summary>
    private List<CombatSlot> m_manualUsableSkills = new List<CombatSlot>();

    // ======================================================================================================================

    public void PlanBattleActions(List<CombatSlot> dataList, BattleEventType processType, int callTime, int selectType) {
        // Clearing comes before the empty check, so even a call with no slots leaves nothing from
        // an earlier plan behind.
        Initialize();
        if (dataList.Count < 1) {
            return;
        }

        // Fresh placeholder; it is kept only when ActiveSide is a value ResolveActorByRole does
        // not match, such as None.
        var apPlayerData = new ActorData();

        // Filled with copies by ProcessAI_SetAllLists. Only the first one, which receives every
        // actor, is passed on; slot priorities index into it.
        var defendTargetsByManager = new List<ActorData>();
        var defendTargetsByGroup1  = new List<ActorData>();
        var defendTargetsByGroup2  = new List<ActorData>();

        // Picks the acting side's actor from the phase manager by ActiveSide. The same ActiveSide
        // later becomes the CasterGroup of every request built in TargetProcess.
        ResolveActorByRole(ref apPlayerData, BattlePhaseManager.Instance.PlaceholderActor, BattlePhaseManager.Instance.firstPartyActor, BattlePhaseManager.Instance.secondPartyActor, BattlePhaseManager.Instance.ActiveSide);

        // Stored before collection because TargetProcess reads the event type from this field, not
        // from a parameter.
        m_processType = processType;

        // Copies the phase manager's actor lists; the first output receives every actor and is the
        // list that slot priorities refer to from here on.
        ProcessAI_SetAllLists(ref defendTargetsByManager, ref defendTargetsByGroup1, ref defendTargetsByGroup2, BattlePhaseManager.Instance.AllActors, BattlePhaseManager.Instance.ActorList, BattlePhaseManager.Instance.SecondParty, BattlePhaseManager.Instance.ActiveSide);

        // Must run before the switch: CollectSkillsByType and FilterInvalidSkills both read
        // skillSeed, which is written here.
        ProcessAI_ParseAIData(ref dataList, defendTargetsByManager, apPlayerData);

        // Each event type decides which skill types are collected. The call order sets their order
        // in the list, and TargetProcess keeps that order when it fires them.
        switch (processType) {
            case BattleEventType.AIProcess: {
                // Collection order here is awaken passive, passive, normal, ultimate, awaken exp.
                // TargetProcess scans ultimates from the end and fires the other kinds front to
                // back.
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.AwakenPassiveSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.PassiveSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.NormalSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.UltimateSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.AwakenExpSkill, BattleEventType.None, -1);
            } break;
            // Player input collects only the matching type. Since this is not the AIProcess path,
            // a surviving ultimate fires without the UltimateChance roll.
            case BattleEventType.CasterNormalSkillInput: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.NormalSkill, BattleEventType.None, -1);
            } break;
            case BattleEventType.CasterUltimateSkillInput: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.UltimateSkill, BattleEventType.None, -1);
            } break;
            // Manager turn start collects only manager skills, which TargetProcess sends with the
            // result-probability flag off.
            case BattleEventType.TurnStartManager: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.ManagerSkill, BattleEventType.None, -1);
            } break;
            case BattleEventType.TurnStartParty: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.PassiveSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.AwakenPassiveSkill, BattleEventType.None, -1);
            } break;
            case BattleEventType.TurnStartCaster: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.PassiveSkill, BattleEventType.None, -1);
                // Only here is the slot filter used: awaken passives are kept just when their
                // priority equals selectType, while passives are kept for every slot.
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.AwakenPassiveSkill, BattleEventType.None, selectType);
            } break;
            // Any other event type collects passive and unique skills.
            default: {
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.PassiveSkill, BattleEventType.None, -1);
                CollectSkillsByType(ref m_manualUsableSkills, dataList, SkillFilter.UniqueSkill, BattleEventType.None, -1);
            } break;
        }

        // TargetProcess receives the field itself, so the removals made by FilterInvalidSkills
        // also shrink m_manualUsableSkills.
        TargetProcess(m_manualUsableSkills, defendTargetsByManager, apPlayerData, BattlePhaseManager.Instance.ActiveSide, selectType);
    }

    /// <summary>
    /// Resets per-plan state. Only the list needs clearing, because m_processType is always
    /// assigned before TargetProcess reads it.
    /// </summary>
    void Initialize() {
        m_manualUsableSkills.Clear();
    }

    /// <summary>
    /// Prunes the collected slots and dispatches each survivor to BattleSkillManager.ProcessSkill
    /// through ProcessAI_SetSkillActiveParam, with genType as the CasterGroup of every request.
    /// </summary>
    private void TargetProcess(List<CombatSlot> aiData, List<ActorData> defendTargetsByManager, ActorData apPlayerData, CasterGroup genType, int selectType) {
        // aiData is the same List object the caller holds, so entries removed here are also gone
        // from the member list.
        FilterInvalidSkills(ref aiData, defendTargetsByManager, apPlayerData);

        // Nothing survived filtering, so nothing is dispatched.
        if (aiData.Count < 1) {
            return;
        }

        if (m_processType == BattleEventType.AIProcess) {
            // Scans backwards, so with the AIProcess collection order the last-collected ultimate
            // gets the first roll. Each ultimate rolls independently, and the first success fires
            // only that ultimate and returns, so no other collected slot runs in that plan.
            // Example with two ultimates: if the later one's roll fails and the earlier one's
            // succeeds, the earlier one fires and every passive and normal skill is skipped.
            for (int i2 = aiData.Count - 1; i2 >= 0; i2--) {
                if (aiData[i2].skillSeed.skillType == SkillFilter.UltimateSkill &&
                    ShuffleTables.CheckProb(UltimateChance)) {
                    BattleSkillManager.Instance.ProcessSkill(ProcessAI_SetSkillActiveParam(aiData[i2], genType),
                        m_processType, true, true);
                    return;
                }
            }

            // Reached only when no ultimate roll succeeded. Ultimates are left out because they
            // fire only through the roll above, and awaken-exp slots are also not dispatched in
            // this branch. Everything else fires in collection order.
            for (int i2 = 0; i2 < aiData.Count; i2++) {
                if (aiData[i2].skillSeed.skillType == SkillFilter.AwakenExpSkill ||
                    aiData[i2].skillSeed.skillType == SkillFilter.UltimateSkill) {
                    continue;
                }

                // Manager skills are sent with the result-probability flag off; every other type
                // has it on.
                bool bApplySkillResultProb = aiData[i2].skillSeed.skillType != SkillFilter.ManagerSkill;
                BattleSkillManager.Instance.ProcessSkill(ProcessAI_SetSkillActiveParam(aiData[i2], genType),
                    m_processType, bApplySkillResultProb, true);
            }
        }
        else {
            // Non-AIProcess events dispatch every surviving slot in collection order, ultimates
            // included, with no extra roll.
            for (int i2 = 0; i2 < aiData.Count; i2++) {
                bool bApplySkillResultProb = aiData[i2].skillSeed.skillType != SkillFilter.ManagerSkill;
                BattleSkillManager.Instance.ProcessSkill(ProcessAI_SetSkillActiveParam(aiData[i2], genType),
                    m_processType, bApplySkillResultProb, true);
            }
        }
    }

    /// <summary>
    /// Writes the actor for the acting side into apPlayer. A selectType that matches no case leaves
    /// apPlayer as it was, which in PlanBattleActions is a new ActorData.
    /// </summary>
    public static void ResolveActorByRole(ref ActorData apPlayer, ActorData manager, ActorData ac_first, ActorData ac_second, CasterGroup selectType) {
        switch (selectType) {
            case CasterGroup.Manager: {
                apPlayer = manager;
            } break;
            case CasterGroup.FirstParty: {
                apPlayer = ac_first;
            } break;
            case CasterGroup.SecondParty: {
                apPlayer = ac_second;
            } break;
        }
    }

    /// <summary>
    /// Fills three output lists for the acting side: every actor, its allies and its enemies. Each
    /// is a new list from ToList, so later edits to the outputs leave the source lists untouched,
    /// though the ActorData objects themselves are shared.
    /// </summary>
    public static void ProcessAI_SetAllLists(ref List<ActorData> apAllActorDatas, ref List<ActorData> apAlly, ref List<ActorData> apEnemy, List<ActorData> allActorDatas, List<ActorData> allyParty, List<ActorData> enemyParty, CasterGroup selectType) {
        switch (selectType) {
            // The manager side treats every actor as both ally and enemy, so all three outputs are
            // the full actor list.
            case CasterGroup.Manager: {
                apAllActorDatas = allActorDatas.ToList();
                apAlly = allActorDatas.ToList();
                apEnemy = allActorDatas.ToList();
            }
            break;
            case CasterGroup.FirstParty: {
                apAllActorDatas = allActorDatas.ToList();
                apAlly = allyParty.ToList();
                apEnemy = enemyParty.ToList();
            }
            break;
            // The second party sees the roles swapped: the list passed as enemyParty becomes its
            // allies and allyParty becomes its enemies.
            case CasterGroup.SecondParty: {
                apAllActorDatas = allActorDatas.ToList();
                apAlly = enemyParty.ToList();
                apEnemy = allyParty.ToList();
            }
            break;
        }
    }

    /// <summary>
    /// Attaches a SkillSeed to each CombatSlot. skillId is the key passed to both GetCommonSkills
    /// and FindSkillSeed. priority picks whose skills are searched: either an index into
    /// apAllActor, or UnsetValue for the acting side's own actor. The assignment writes through the
    /// list indexer, which compiles only because CombatSlot is a reference type, so the caller's
    /// slot objects are updated directly.
    /// </summary>
    private void ProcessAI_ParseAIData(ref List<CombatSlot> aiData, List<ActorData> apAllActor, ActorData apPlayerData) {
        for (int index = 0; index < aiData.Count; index++) {
            int targetGroup = aiData[index].skillId;
            int targetPos   = aiData[index].priority;

            // Example: a slot with skillId 3 and priority 2 looks up skill 3 among the common
            // skills of apAllActor[2]; with priority UnsetValue it uses apPlayerData instead.
            if (targetPos != CombatSlot.UnsetValue) {
                aiData[index].skillSeed = BattleCommonSkillManager.Instance.FindSkillSeed(targetGroup, apAllActor[targetPos].GetCommonSkills(targetGroup));
            }
            else if (targetPos == CombatSlot.UnsetValue) {
                aiData[index].skillSeed = BattleCommonSkillManager.Instance.FindSkillSeed(targetGroup, apPlayerData.GetCommonSkills(targetGroup));
            }
        }
    }

    /// <summary>
    /// Appends to retList, without clearing it, every slot whose seed has the given skill type.
    /// activeSystemEventType None turns the event filter off, and costSlot -1 turns the slot filter
    /// off. Every call in PlanBattleActions passes None, and only TurnStartCaster passes a real
    /// slot. Calling twice with the same filter adds the same slots twice.
    /// </summary>
    public void CollectSkillsByType(ref List<CombatSlot> retList, List<CombatSlot> apAllActor, SkillFilter skillType, BattleEventType activeSystemEventType, int costSlot) {
        for (int index = 0; index < apAllActor.Count; index++) {
            if (apAllActor[index].skillSeed.skillType != skillType) continue;

            // Skips a slot only when a concrete event type is requested and the seed's event type
            // differs from it.
            if (apAllActor[index].skillSeed.skillActiveSystemEventType != activeSystemEventType &&
                activeSystemEventType != BattleEventType.None) continue;

            // priority also serves as the owner slot, so this keeps only skills owned by that
            // slot.
            if (costSlot != -1 && apAllActor[index].priority != costSlot) continue;

            retList.Add(apAllActor[index]);
        }
    }

    /// <summary>
    /// Removes, in place, each slot that should not fire this time. The loop runs from the end so
    /// that RemoveAt never shifts an entry that has not been checked yet.
    /// </summary>
    public void FilterInvalidSkills(ref List<CombatSlot> retList, List<ActorData> apAllActor, ActorData apPlayerData) {
        for (int index = retList.Count - 1; index >= 0; index--) {
            // Same owner rule as ProcessAI_ParseAIData: UnsetValue means the acting side's actor;
            // otherwise priority indexes the all-actors copy.
            ActorData ap = retList[index].priority == CombatSlot.UnsetValue ? apPlayerData : apAllActor[retList[index].priority];

            bool isDead         = !ap.isAlive;
            bool isStun         = ap.CheckExistEffTypeInBuffList(EffectCatalog.EffType.Stun, EffectDurationKind.All);
            // All four tests are evaluated before the combined check, so the activation roll is
            // drawn for every slot, even one whose actor is dead or stunned. The slot is dropped
            // when the roll against skillActiveProb fails.
            bool hasTrueSpace   = !ShuffleTables.CheckProb(retList[index].skillSeed.skillActiveProb);
            int  hasForceBeHeal = ap.GetSpellBaseEffectValue(retList[index].skillId);

            // Any one condition removes the slot. A spell effect value above zero for the skill id
            // blocks it; zero or less does not.
            if (isDead || isStun || hasTrueSpace || hasForceBeHeal > 0) {
                retList.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// ProcessSkill에 넘길 파라미터 구조체를 생성해서 반환한다.
    /// </summary>
    public BattleSkillManager.SkillRequest ProcessAI_SetSkillActiveParam(CombatSlot data, CasterGroup genType) {
        // CasterSlot takes priority unchanged, so UnsetValue passes through for skills owned by
        // the acting side's actor.
        var structSkillActiveParam = new BattleSkillManager.SkillRequest {
            CasterSlot  = data.priority,
            SkillId     = data.skillId,
            SkillType   = data.skillSeed.skillType,
            CasterGroup = genType,
        };

        return structSkillActiveParam;
    }

    /// <summary>
    /// Turns a TargetSelector into slot indices in apList and returns the first of them, or -1 when
    /// none is left. The list is cleared first, and several cases replace it with a new list, which
    /// reaches the caller through ref. The two search lists hold slot indices from earlier
    /// searches; a null list makes the cases that need it return -1 at once, with apList empty and
    /// the range filter skipped. A selector matching no case leaves apList empty.
    /// </summary>
    public static int SelectTargetSlot(ref List<int> apList, TargetSelector skill, List<ActorData> apAllActorDatas,
        List<ActorData> apSupporterActorDatas, List<ActorData> apEnemyActorDatas,
        ActorData       apPlayerData,          int             nLinkDirectTargetIndex, List<int> apBefCorrectSearchingIindex, List<int> apCurrentCorrectSearchingIndex) {
        apList.Clear();
        // The given focus slot, or -1 for none. On -1, the focus selectors fall back to a
        // lowest-HP or random pick in ResolveFocusTarget.
        int current_Damage_Target = nLinkDirectTargetIndex;
        switch (skill) {
            case TargetSelector.Caster: {
                // Every Caster_ case adds data from the caster only while the caster is alive.
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.totalSlotIndex);
                }
            } break;
            case TargetSelector.Caster_Caster_And_Any_1: {
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.totalSlotIndex);
                }

                // The random allies are drawn even when the caster is dead, and the caster's slot
                // is excluded so it is not drawn a second time.
                AddRandomTargets(ref apList, apSupporterActorDatas, false, apPlayerData.totalSlotIndex, 1);
            } break;
            case TargetSelector.Caster_Caster_And_Any_2: {
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.totalSlotIndex);
                }

                AddRandomTargets(ref apList, apSupporterActorDatas, false, apPlayerData.totalSlotIndex, 2);
            } break;
            case TargetSelector.Caster_Caster_And_Any_3: {
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.totalSlotIndex);
                }

                AddRandomTargets(ref apList, apSupporterActorDatas, false, apPlayerData.totalSlotIndex, 3);
            } break;
            case TargetSelector.Caster_CasterAndAllyFocus: {
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.totalSlotIndex);
                }

                // After the caster, adds the focus slot if one is given; otherwise it adds a
                // lowest-HP or random living ally.
                ResolveFocusTarget(ref apList, apSupporterActorDatas, apPlayerData, current_Damage_Target);
            } break;
            case TargetSelector.Caster_CurEffTargetList: {
                if (apPlayerData.isAlive) {
                    // Replaces apList with a deduplicated copy of the recorded list; Distinct
                    // keeps the first occurrence of each slot in its original order.
                    apList = apPlayerData.battleInfo.curEffectTargetList.Distinct().ToList();
                }
            } break;
            case TargetSelector.Caster_CurEffTargetListInCurTarget: {
                if (apPlayerData.isAlive) {
                    apList.Add(apPlayerData.battleInfo.effectTarget);
                }
            } break;
            case TargetSelector.Caster_BeforeSkillTargetList: {
                if (apPlayerData.isAlive) {
                    apList = apPlayerData.battleInfo.beforeSkillTargetList.Distinct().ToList();
                }
            } break;
            case TargetSelector.Caster_BeforeEffTargetList: {
                if (apPlayerData.isAlive) {
                    apList = apPlayerData.battleInfo.befEffectTargetList.Distinct().ToList();
                }
            } break;
            case TargetSelector.Caster_BeforeEffsTargetList: {
                if (apPlayerData.isAlive) {
                    apList = apPlayerData.battleInfo.beforeEffsTargetList.Distinct().ToList();
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillAttackAnyEnemy: {
                if (apPlayerData.isAlive) {
                    // -1 marks no recorded target, so nothing is added.
                    if (apPlayerData.battleInfo.seedSkillAttackTarget != -1) {
                        apList.Add(apPlayerData.battleInfo.seedSkillAttackTarget);
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillAttackAnyEnemyList: {
                if (apPlayerData.isAlive) {
                    // An empty record leaves apList as the cleared list.
                    if (apPlayerData.battleInfo.seedSkillAttackTargets.Count > 0) {
                        apList = apPlayerData.battleInfo.seedSkillAttackTargets.Distinct().ToList();
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillShotAnyEnemy: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillShotTarget != -1) {
                        apList.Add(apPlayerData.battleInfo.seedSkillShotTarget);
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillShotAnyEnemyList: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillShotTargets.Count > 0) {
                        apList = apPlayerData.battleInfo.seedSkillShotTargets.Distinct().ToList();
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillHelpAnyAlly: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillHelpTarget != -1) {
                        apList.Add(apPlayerData.battleInfo.seedSkillHelpTarget);
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillHelpAnyAllyList: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillHelpTargets.Count > 0) {
                        apList = apPlayerData.battleInfo.seedSkillHelpTargets.Distinct().ToList();
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillBeHelpedAnyAlly: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillBeHelpTarget != -1) {
                        apList.Add(apPlayerData.battleInfo.seedSkillBeHelpTarget);
                    }
                }
            } break;
            case TargetSelector.Caster_LatelySeedSkillBeHelpedAnyAllyList: {
                if (apPlayerData.isAlive) {
                    if (apPlayerData.battleInfo.seedSkillBeHelpTargets.Count > 0) {
                        apList = apPlayerData.battleInfo.seedSkillBeHelpTargets.Distinct().ToList();
                    }
                }
            } break;
            // Asks for five draws. With fewer than five qualifying actors, AddRandomTargets adds
            // them all in list order; with five or more, it adds five in random order.
            case TargetSelector.All: {
                AddRandomTargets(ref apList, apAllActorDatas, false, -1, 5);
            } break;
            case TargetSelector.All_Any: {
                AddRandomTargets(ref apList, apAllActorDatas, false, -1, 1);
            } break;
            // DieTarget selectors pass true, so only dead actors qualify.
            case TargetSelector.All_DieTarget_All: {
                AddRandomTargets(ref apList, apAllActorDatas, true, -1, 5);
            } break;
            case TargetSelector.All_DieTarget_Any: {
                AddRandomTargets(ref apList, apAllActorDatas, true, -1, 1);
            } break;
            case TargetSelector.Ally_All: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, -1, 5);
            } break;
            case TargetSelector.Ally_Any_1: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, -1, 1);
            } break;
            case TargetSelector.Ally_Any_2: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, -1, 2);
            } break;
            case TargetSelector.Ally_Any_3: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, -1, 3);
            } break;
            case TargetSelector.Ally_Any_4: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, -1, 4);
            } break;
            case TargetSelector.Ally_Focus: {
                ResolveFocusTarget(ref apList, apSupporterActorDatas, apPlayerData, current_Damage_Target);
            } break;
            // ResolveFocusTarget returns the given focus slot, which is then excluded from the
            // extra random picks. When no focus was given it returns -1, and that value is passed
            // as the slot to exclude.
            case TargetSelector.Ally_Focus_And_Any_1: {
                int ret = ResolveFocusTarget(ref apList, apSupporterActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apSupporterActorDatas, false, ret, 1);
            } break;
            case TargetSelector.Ally_Focus_And_Any_2: {
                int ret = ResolveFocusTarget(ref apList, apSupporterActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apSupporterActorDatas, false, ret, 2);
            } break;
            case TargetSelector.Ally_Focus_And_Any_3: {
                int ret = ResolveFocusTarget(ref apList, apSupporterActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apSupporterActorDatas, false, ret, 3);
            } break;
            // IndexOrder takes the first living actor in list order.
            case TargetSelector.Ally_IndexOrder: {
                AddFirstMatchingActor(ref apList, apSupporterActorDatas, false);
            } break;
            case TargetSelector.Ally_NotCaster_All: {
                // Draws allies with the caster's slot excluded.
                AddRandomTargets(ref apList, apSupporterActorDatas, false, apPlayerData.totalSlotIndex, 5);
            } break;
            case TargetSelector.Ally_NotCaster_Any: {
                AddRandomTargets(ref apList, apSupporterActorDatas, false, apPlayerData.totalSlotIndex, 1);
            } break;
            case TargetSelector.Ally_DieTarget_All: {
                AddRandomTargets(ref apList, apSupporterActorDatas, true, -1, 5);
            } break;
            case TargetSelector.Ally_DieTarget_Any: {
                AddRandomTargets(ref apList, apSupporterActorDatas, true, -1, 1);
            } break;
            // Highest and Lowest selectors add one living actor with the extreme total stat,
            // keeping the earliest actor on ties.
            case TargetSelector.Ally_Highest_ATK: {
                PickExtremeStatTarget(ref apList, StatType.ATK, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_MaxHp: {
                PickExtremeStatTarget(ref apList, StatType.MaxHp, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_CurHp: {
                PickExtremeStatTarget(ref apList, StatType.CurHp, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_Critical: {
                PickExtremeStatTarget(ref apList, StatType.Critical, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_CriticalDamage: {
                PickExtremeStatTarget(ref apList, StatType.CriticalDamage, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_Defence: {
                PickExtremeStatTarget(ref apList, StatType.Defence, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_DamageReduce: {
                PickExtremeStatTarget(ref apList, StatType.DamageReduce, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_Resist: {
                PickExtremeStatTarget(ref apList, StatType.Resist, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_Infect: {
                PickExtremeStatTarget(ref apList, StatType.Infect, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Highest_Speed: {
                PickExtremeStatTarget(ref apList, StatType.Speed, apSupporterActorDatas, false, true);
            } break;
            case TargetSelector.Ally_Lowest_ATK: {
                PickExtremeStatTarget(ref apList, StatType.ATK, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_MaxHp: {
                PickExtremeStatTarget(ref apList, StatType.MaxHp, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_CurHp: {
                PickExtremeStatTarget(ref apList, StatType.CurHp, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_Critical: {
                PickExtremeStatTarget(ref apList, StatType.Critical, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_CriticalDamage: {
                PickExtremeStatTarget(ref apList, StatType.CriticalDamage, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_Defence: {
                PickExtremeStatTarget(ref apList, StatType.Defence, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_DamageReduce: {
                PickExtremeStatTarget(ref apList, StatType.DamageReduce, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_Resist: {
                PickExtremeStatTarget(ref apList, StatType.Resist, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_Infect: {
                PickExtremeStatTarget(ref apList, StatType.Infect, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Ally_Lowest_Speed: {
                PickExtremeStatTarget(ref apList, StatType.Speed, apSupporterActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_All: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, -1, 5);
            } break;
            // Same as Enemy_All, but the focus slot is never drawn.
            case TargetSelector.Enemy_AllNotFocusTarget: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, current_Damage_Target, 5);
            } break;
            case TargetSelector.Enemy_Any_1: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, -1, 1);
            } break;
            case TargetSelector.Enemy_Any_2: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, -1, 2);
            } break;
            case TargetSelector.Enemy_Any_3: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, -1, 3);
            } break;
            case TargetSelector.Enemy_Any_4: {
                AddRandomTargets(ref apList, apEnemyActorDatas, false, -1, 4);
            } break;
            case TargetSelector.Enemy_Focus: {
                ResolveFocusTarget(ref apList, apEnemyActorDatas, apPlayerData, current_Damage_Target);
            } break;
            case TargetSelector.Enemy_Focus_And_Any_1: {
                int ret = ResolveFocusTarget(ref apList, apEnemyActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apEnemyActorDatas, false, ret, 1);
            } break;
            case TargetSelector.Enemy_Focus_And_Any_2: {
                int ret = ResolveFocusTarget(ref apList, apEnemyActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apEnemyActorDatas, false, ret, 2);
            } break;
            case TargetSelector.Enemy_Focus_And_Any_3: {
                int ret = ResolveFocusTarget(ref apList, apEnemyActorDatas, apPlayerData, current_Damage_Target);
                AddRandomTargets(ref apList, apEnemyActorDatas, false, ret, 3);
            } break;
            case TargetSelector.Enemy_IndexOrder: {
                AddFirstMatchingActor(ref apList, apEnemyActorDatas, false);
            } break;
            case TargetSelector.Enemy_DieTarget_All: {
                AddRandomTargets(ref apList, apEnemyActorDatas, true, -1, 5);
            } break;
            case TargetSelector.Enemy_DieTarget_Any: {
                AddRandomTargets(ref apList, apEnemyActorDatas, true, -1, 1);
            } break;
            case TargetSelector.Enemy_Highest_ATK: {
                PickExtremeStatTarget(ref apList, StatType.ATK, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_MaxHp: {
                PickExtremeStatTarget(ref apList, StatType.MaxHp, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_CurHp: {
                PickExtremeStatTarget(ref apList, StatType.CurHp, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_Critical: {
                PickExtremeStatTarget(ref apList, StatType.Critical, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_CriticalDamage: {
                PickExtremeStatTarget(ref apList, StatType.CriticalDamage, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_Defence: {
                PickExtremeStatTarget(ref apList, StatType.Defence, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_DamageReduce: {
                PickExtremeStatTarget(ref apList, StatType.DamageReduce, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_Resist: {
                PickExtremeStatTarget(ref apList, StatType.Resist, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_Infect: {
                PickExtremeStatTarget(ref apList, StatType.Infect, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Highest_Speed: {
                PickExtremeStatTarget(ref apList, StatType.Speed, apEnemyActorDatas, false, true);
            } break;
            case TargetSelector.Enemy_Lowest_ATK: {
                PickExtremeStatTarget(ref apList, StatType.ATK, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_MaxHp: {
                PickExtremeStatTarget(ref apList, StatType.MaxHp, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_CurHp: {
                PickExtremeStatTarget(ref apList, StatType.CurHp, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_Critical: {
                PickExtremeStatTarget(ref apList, StatType.Critical, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_CriticalDamage: {
                PickExtremeStatTarget(ref apList, StatType.CriticalDamage, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_Defence: {
                PickExtremeStatTarget(ref apList, StatType.Defence, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_DamageReduce: {
                PickExtremeStatTarget(ref apList, StatType.DamageReduce, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_Resist: {
                PickExtremeStatTarget(ref apList, StatType.Resist, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_Infect: {
                PickExtremeStatTarget(ref apList, StatType.Infect, apEnemyActorDatas, false, false);
            } break;
            case TargetSelector.Enemy_Lowest_Speed: {
                PickExtremeStatTarget(ref apList, StatType.Speed, apEnemyActorDatas, false, false);
            } break;
            // A null list yields -1 right away; apList was already cleared at the top.
            case TargetSelector.Target_BeforeCorrectSeach_1: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                // Only the first recorded slot is taken.
                apList.Add(apBefCorrectSearchingIindex[0]);
            } break;
            case TargetSelector.Target_BeforeCorrectSeach_All: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                apList = apBefCorrectSearchingIindex.Distinct().ToList();
            } break;
            case TargetSelector.Target_BeforeCorrectSeach_LatelySeedSkillAttackEnemys: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                // Each recorded slot is used directly as an index into apAllActorDatas, and the
                // targets that actor recorded are gathered. Distinct then removes slots reported
                // by more than one actor, keeping first-seen order.
                for (int i = 0; i < apBefCorrectSearchingIindex.Count; i++) {
                    if (apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo.seedSkillAttackTargets.Count >
                        0) {
                        apList.AddRange(apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo
                           .seedSkillAttackTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_BeforeCorrectSeach_LatelySeedSkillShotEnemys: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                for (int i = 0; i < apBefCorrectSearchingIindex.Count; i++) {
                    if (apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo.seedSkillShotTargets.Count >
                        0) {
                        apList.AddRange(apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo
                           .seedSkillShotTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_BeforeCorrectSeach_LatelySeedSkillHelpAllys: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                for (int i = 0; i < apBefCorrectSearchingIindex.Count; i++) {
                    if (apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo.seedSkillHelpTargets.Count > 0) {
                        apList.AddRange(apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo
                           .seedSkillHelpTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_BeforeCorrectSeach_LatelySeedSkillBeHelpedAllys: {
                if (apBefCorrectSearchingIindex == null) {
                    return -1;
                }

                for (int i = 0; i < apBefCorrectSearchingIindex.Count; i++) {
                    if (apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo.seedSkillBeHelpTargets
                           .Count > 0) {
                        apList.AddRange(apAllActorDatas[apBefCorrectSearchingIindex[i]].battleInfo
                           .seedSkillBeHelpTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            // The Current variants mirror the Before ones but read apCurrentCorrectSearchingIndex.
            case TargetSelector.Target_CurrentCorrectSeach_1: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                apList.Add(apCurrentCorrectSearchingIndex[0]);
            } break;
            case TargetSelector.Target_CurrentCorrectSeach_All: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                apList = apCurrentCorrectSearchingIndex.Distinct().ToList();
            } break;
            case TargetSelector.Target_CurrentCorrectSeach_LatelySeedSkillAttackEnemys: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                for (int i = 0; i < apCurrentCorrectSearchingIndex.Count; i++) {
                    if (apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo.seedSkillAttackTargets.Count >
                        0) {
                        apList.AddRange(apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo
                           .seedSkillAttackTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_CurrentCorrectSeach_LatelySeedSkillShotEnemys: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                for (int i = 0; i < apCurrentCorrectSearchingIndex.Count; i++) {
                    if (apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo.seedSkillShotTargets.Count >
                        0) {
                        apList.AddRange(apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo
                           .seedSkillShotTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_CurrentCorrectSeach_LatelySeedSkillHelpAllys: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                for (int i = 0; i < apCurrentCorrectSearchingIndex.Count; i++) {
                    if (apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo.seedSkillHelpTargets.Count > 0) {
                        apList.AddRange(apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo
                           .seedSkillHelpTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
            case TargetSelector.Target_CurrentCorrectSeach_LatelySeedSkillBeHelpedAllys: {
                if (apCurrentCorrectSearchingIndex == null) {
                    return -1;
                }

                for (int i = 0; i < apCurrentCorrectSearchingIndex.Count; i++) {
                    if (apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo.seedSkillBeHelpTargets
                           .Count > 0) {
                        apList.AddRange(apAllActorDatas[apCurrentCorrectSearchingIndex[i]].battleInfo
                           .seedSkillBeHelpTargets);
                    }
                }

                apList = apList.Distinct().ToList();
            } break;
        }

        // Runs backwards so RemoveAt does not skip entries, and keeps only 0..MaxSlotIndex. For
        // example, [3, -1, 12, 7] becomes [3, 7] and 3 is returned.
        for (int i2 = apList.Count - 1; i2 >= 0; i2--) {
            if (apList[i2] < 0 || apList[i2] > MaxSlotIndex ||
                apList[i2] < 0) {
                apList.RemoveAt(i2);
            }
        }

        return apList.Count > 0 ? apList[0] : -1;
    }

    /// <summary>
    /// Elemental matchup from the caster's side: 1 when apMe is strong against apTarget, -1 when
    /// weak, 0 otherwise. Fire beats Wood, Wood beats Water and Water beats Fire, with the reverse
    /// pairs giving -1. Light and Dark each get 1 against the other, and neither gets -1. Same
    /// elements and any unlisted pair give 0.
    /// </summary>
    private static int ProcessAI_CompareElement(ElementType apMe, ElementType apTarget) {
        if (apMe == ElementType.Fire && apTarget == ElementType.Wood) {
            return 1;
        } else if (apMe == ElementType.Wood && apTarget == ElementType.Water) {
            return 1;
        } else if (apMe == ElementType.Water && apTarget == ElementType.Fire) {
            return 1;
        } else if (apMe == ElementType.Fire && apTarget == ElementType.Water) {
            return -1;
        } else if (apMe == ElementType.Water && apTarget == ElementType.Wood) {
            return -1;
        } else if (apMe == ElementType.Wood && apTarget == ElementType.Fire) {
            return -1;
        } else if (apMe == ElementType.Light && apTarget == ElementType.Dark) {
            return 1;
        } else if (apMe == ElementType.Dark && apTarget == ElementType.Light) {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Appends at most one slot: the living actor with the lowest current HP within a preferred
    /// group. It tries actors the caster is strong against first, then neutral matchups, then those
    /// it is weak against, and stops at the first pass that finds anyone. Actors in the caster's
    /// own casterGroup qualify in every pass, so any living one ends the search in the first pass.
    /// Example: a Fire caster facing a Wood actor at 300 HP and a Water actor at 100 HP, both in
    /// other groups, gets the Wood actor, because only the first pass runs.
    /// </summary>
    public static void PickLowestHpTarget(ref List<int> apTargets, List<ActorData> apActorDatas, ActorData apMe) {
        int iHp     = 0;
        int iMinHp  = 0;
        int iTarget = -1;

        for (int index = 0; index < apActorDatas.Count; index++) {
            if (!apActorDatas[index].isAlive) continue;

            bool bSameGroup = apMe.casterGroup == apActorDatas[index].casterGroup;

            int iResult = ProcessAI_CompareElement(apMe.baseData.element, apActorDatas[index].baseData.element);
            if (iResult == 1 || bSameGroup) {
                iHp = apActorDatas[index].statData.curHP;

                // iMinHp 0 stands for no candidate yet, so the first qualifying actor always
                // replaces it. Later actors replace it only with strictly lower HP, so the
                // earliest wins ties.
                if (iHp < iMinHp || iMinHp == 0) {
                    iMinHp  = iHp;
                    iTarget = apActorDatas[index].totalSlotIndex;
                }
            }
        }

        if (iTarget != -1) {
            apTargets.Add(iTarget);
        } else {
            // This pass and the last run only while iTarget is still -1, which means iMinHp is
            // still 0 and the no-candidate rule holds again.
            for (int index = 0; index < apActorDatas.Count; index++) {
                if (!apActorDatas[index].isAlive) continue;

                bool bSameGroup = apMe.casterGroup == apActorDatas[index].casterGroup;

                int iResult = ProcessAI_CompareElement(apMe.baseData.element, apActorDatas[index].baseData.element);
                if (iResult == 0 || bSameGroup) {
                    iHp = apActorDatas[index].statData.curHP;

                    if (iHp < iMinHp || iMinHp == 0) {
                        iMinHp  = iHp;
                        iTarget = apActorDatas[index].totalSlotIndex;
                    }
                }
            }

            if (iTarget != -1) {
                apTargets.Add(iTarget);
            } else {
                for (int index = 0; index < apActorDatas.Count; index++) {
                    if (!apActorDatas[index].isAlive) continue;

                    bool bSameGroup = apMe.casterGroup == apActorDatas[index].casterGroup;

                    int iResult = ProcessAI_CompareElement(apMe.baseData.element, apActorDatas[index].baseData.element);
                    if (iResult == -1 || bSameGroup) {
                        iHp = apActorDatas[index].statData.curHP;

                        if (iHp < iMinHp || iMinHp == 0) {
                            iMinHp  = iHp;
                            iTarget = apActorDatas[index].totalSlotIndex;
                        }
                    }
                }

                if (iTarget != -1) {
                    apTargets.Add(iTarget);
                }
            }
        }
    }

    /// <summary>
    /// Appends up to targetCount slot indices of actors that are dead (bTargetMustDeath true) or
    /// alive (false), leaving out the actor whose totalSlotIndex equals the exclude argument.
    /// Existing contents of apTargets are kept, and a targetCount of 0 adds nothing.
    /// </summary>
    public static void AddRandomTargets(ref List<int> apTargets, List<ActorData> apActorDatas, bool bTargetMustDeath, int selectedActorToExcludeFromFinalTargetResult, int targetCount) {
        if (targetCount == 0) {
            return;
        }

        var validActorIndices      = new List<int>();
        var finalSelectedDestinations = new List<int>();

        // Collects candidate slot indices in list order.
        for (int index = 0; index < apActorDatas.Count; index++) {
            if (bTargetMustDeath) {
                if (apActorDatas[index].isAlive) {
                    continue;
                }
            } else {
                if (!apActorDatas[index].isAlive) {
                    continue;
                }
            }

            // Passing -1 excludes only an actor whose slot index is -1.
            if (apActorDatas[index].totalSlotIndex == selectedActorToExcludeFromFinalTargetResult) {
                continue;
            }

            validActorIndices.Add(apActorDatas[index].totalSlotIndex);
        }

        // With enough candidates, draws targetCount of them without replacement, in random order.
        // Example: candidates [0, 2, 3] and targetCount 2: Range picks 1, giving slot 2 and
        // leaving [0, 3]; Range then picks 0, giving slot 0; apTargets gets [2, 0].
        if (validActorIndices.Count >= targetCount) {
            while (true) {
                // Stops once the candidates run out. With a positive targetCount the count check
                // is always met first, but a negative one never matches it, so every candidate is
                // drawn in random order.
                if (validActorIndices.Count == 0) {
                    break;
                }

                if (finalSelectedDestinations.Count == targetCount) {
                    break;
                }

                // The int overload of Random.Range excludes its maximum, so this is always a valid
                // index from 0 to Count - 1.
                int resultIndex = UnityEngine.Random.Range(0, validActorIndices.Count);
                finalSelectedDestinations.Add(validActorIndices[resultIndex]);
                validActorIndices.RemoveAt(resultIndex);
            }

            apTargets.AddRange(finalSelectedDestinations);
        } else {
            // Too few candidates: all of them are added in list order, with no random draw.
            apTargets.AddRange(validActorIndices);
        }
    }

    /// <summary>
    /// Adds one focus target and returns the slot that was forced, if any. With damageTarget -1 it
    /// rolls CheckProb with SpecialSlotCode: success picks through PickLowestHpTarget, failure
    /// draws one living actor at random. Either way it returns -1, and it may add nothing when no
    /// actor qualifies. Any other damageTarget is added and returned as is, without checking that
    /// actor's state or whether it belongs to apActorDatas.
    /// </summary>
    public static int ResolveFocusTarget(ref List<int> apTargets, List<ActorData> apActorDatas, ActorData apActorData, int damageTarget) {
        if (damageTarget == -1) {
            if (ShuffleTables.CheckProb(SpecialSlotCode)) {
                PickLowestHpTarget(ref apTargets, apActorDatas, apActorData);
            } else {
                AddRandomTargets(ref apTargets, apActorDatas, false, -1, 1);
            }

            return -1;
        }
        else {
            apTargets.Add(damageTarget);

            return damageTarget;
        }
    }

    /// <summary>
    /// Appends the slot of the single actor with the highest or lowest total stat, read with
    /// GetTotalStatusValue over all effect durations. bTargetMustDeath false considers only living
    /// actors; true considers only dead ones. Ties keep the earliest actor because both comparisons
    /// are strict.
    /// </summary>
    public static void PickExtremeStatTarget(ref List<int> apTargets, StatType apType, List<ActorData> apActorDatas, bool bTargetMustDeath, bool bHighest) {
        int iIndex = -1;
        // -1 seeds the highest search, so a stat of -1 or below is never picked there; the lowest
        // search is seeded from the first candidate instead.
        int iValue = -1;

        for (int index = 0; index < apActorDatas.Count; index++) {
            if (bTargetMustDeath == apActorDatas[index].isAlive) continue;

            if (!bTargetMustDeath == !apActorDatas[index].isAlive) continue;

            int iTotalValue = apActorDatas[index].GetTotalStatusValue(apType, EffectDurationKind.All, false, true);
            // For lowest, the first candidate becomes the baseline. Example: ATK 120, 80, 80 picks
            // the actor at index 1, because the third is not strictly lower.
            if (!bHighest) {
                if (iIndex == -1) {
                    iIndex = index;
                    iValue = iTotalValue;
                }
            }

            if ((bHighest && iTotalValue > iValue) || (!bHighest && iTotalValue < iValue)) {
                iIndex = index;
                iValue = iTotalValue;
            }
        }

        // iIndex is a list position; the actor's totalSlotIndex is what gets added.
        if (iIndex > -1) {
            apTargets.Add(apActorDatas[iIndex].totalSlotIndex);
        }
    }

    /// <summary>
    /// Appends the slot of the first actor in list order that is dead (bTargetMustDeath true) or
    /// alive (false), and nothing when none qualifies.
    /// </summary>
    public static void AddFirstMatchingActor(ref List<int> apTargets, List<ActorData> apActorDatas, bool bTargetMustDeath) {
        for (int index = 0; index < apActorDatas.Count; index++) {
            if (bTargetMustDeath) {
                if (apActorDatas[index].isAlive) continue;
            } else {
                if (!apActorDatas[index].isAlive) continue;
            }

            apTargets.Add(apActorDatas[index].totalSlotIndex);
            return;
        }
    }

    /// <summary>
    /// Reads one numeric value of an actor for a StatType2. Base_ values are stats without buffs,
    /// Added_ values are only what buffs add, and Total_ values combine both. The remaining cases
    /// read HP percentages, per-turn counters in battleInfo, effect counts and progression values.
    /// </summary>
    public static int GetBaseStatValue(StatType2 valueType, ActorData apActorData) {
        // A dead actor returns 0 for every type, including the counters and the turn count.
        if (!apActorData.isAlive) return 0;

        switch (valueType) {
            // 기본
            case StatType2.Base_ATK: {
                return apActorData.GetNoBuffStatusValue(StatType.ATK, false);
            }
            case StatType2.Base_MaxHp: {
                return apActorData.GetNoBuffStatusValue(StatType.MaxHp, false);
            }
            case StatType2.Base_CurHp: {
                return apActorData.GetNoBuffStatusValue(StatType.CurHp, false);
            }
            case StatType2.Base_Critical: {
                return apActorData.GetNoBuffStatusValue(StatType.Critical, false);
            }
            case StatType2.Base_CriticalDamage: {
                return apActorData.GetNoBuffStatusValue(StatType.CriticalDamage, false);
            }
            case StatType2.Base_Defence: {
                return apActorData.GetNoBuffStatusValue(StatType.Defence, false);
            }
            case StatType2.Base_DamageReduce: {
                return apActorData.GetNoBuffStatusValue(StatType.DamageReduce, false);
            }
            case StatType2.Base_Infect: {
                return apActorData.GetNoBuffStatusValue(StatType.Infect, false);
            }
            case StatType2.Base_Resist: {
                return apActorData.GetNoBuffStatusValue(StatType.Resist, false);
            }
            case StatType2.Base_Speed: {
                return apActorData.GetNoBuffStatusValue(StatType.Speed, false);
            }
            case StatType2.Added_ATK: {
                // Added_ values ask GetBuffValue over all effect durations.
                return apActorData.GetBuffValue(StatType.ATK, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_MaxHp: {
                return apActorData.GetBuffValue(StatType.MaxHp, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_CurHp: {
                return apActorData.GetBuffValue(StatType.CurHp, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_Critical: {
                return apActorData.GetBuffValue(StatType.Critical, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_CriticalDamage: {
                return apActorData.GetBuffValue(StatType.CriticalDamage, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_Defence: {
                return apActorData.GetBuffValue(StatType.Defence, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_DamageReduce: {
                return apActorData.GetBuffValue(StatType.DamageReduce, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_Infect: {
                return apActorData.GetBuffValue(StatType.Infect, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_Resist: {
                return apActorData.GetBuffValue(StatType.Resist, EffectDurationKind.All, false, false);
            }
            case StatType2.Added_Speed: {
                return apActorData.GetBuffValue(StatType.Speed, EffectDurationKind.All, false, false);
            }
            case StatType2.Total_ATK: {
                // Total_ values use the same GetTotalStatusValue call as PickExtremeStatTarget, so
                // a Highest or Lowest selector and a Total_ read see the same number.
                return apActorData.GetTotalStatusValue(StatType.ATK, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_MaxHp: {
                return apActorData.GetTotalStatusValue(StatType.MaxHp, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_CurHp: {
                return apActorData.GetTotalStatusValue(StatType.CurHp, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_Critical: {
                return apActorData.GetTotalStatusValue(StatType.Critical, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_CriticalDamage: {
                return apActorData.GetTotalStatusValue(StatType.CriticalDamage, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_Defence: {
                return apActorData.GetTotalStatusValue(StatType.Defence, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_DamageReduce: {
                return apActorData.GetTotalStatusValue(StatType.DamageReduce, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_Infect: {
                return apActorData.GetTotalStatusValue(StatType.Infect, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_Resist: {
                return apActorData.GetTotalStatusValue(StatType.Resist, EffectDurationKind.All, false, true);
            }
            case StatType2.Total_Speed: {
                return apActorData.GetTotalStatusValue(StatType.Speed, EffectDurationKind.All, false, true);
            }
            // 특수한
            case StatType2.Hp_Percent: {
                // Mathf.Min with a single argument returns that argument, so the divisor is the
                // total MaxHp, and the integer division truncates. Example: curHP 450 and MaxHp
                // 1200 give 45000 / 1200 = 37.
                return (apActorData.statData.curHP * BattleAIManager.MaxWeight) /
                       Mathf.Min(
                           apActorData.GetTotalStatusValue(StatType.MaxHp, EffectDurationKind.All, false, true)); // 캐릭터 체력 백분률
            }
            case StatType2.Current_Turn_Skill_AttackDamage: {
                return apActorData.battleInfo.skillAttackTakenDamage;
            }
            case StatType2.Current_Turn_Skill_ShotDamage: {
                return apActorData.battleInfo.skillShotTakenDamage;
            }
            case StatType2.Before_Eff_AttackDamage: {
                return apActorData.battleInfo.beforeEffAttackTakenDamage;
            }
            case StatType2.Before_Eff_ShotDamage: {
                return apActorData.battleInfo.beforeEffShotTakenDamage;
            }
            case StatType2.Current_Eff_AttackDamage: {
                return apActorData.battleInfo.currEffAttackTakenDamage;
            }
            case StatType2.Current_Eff_ShotDamage: {
                return apActorData.battleInfo.currEffShotTakenDamage;
            }
            case StatType2.Current_Eff_TargetCount: {
                return apActorData.battleInfo.curEffectTargetList.Count;
            }
            case StatType2.AliveActor_Count: {
                // Dead actors already returned 0 at the top, so this yields 1 whenever it is
                // reached.
                return apActorData.isAlive ? 1 : 0; // 살았으면 1 죽었으면 0
            }
            case StatType2.Current_Spell_Count: {
                // These counts include only Duration-kind effects, unlike the stat cases, which
                // use All.
                return apActorData.GetBuffAllEffCount(SpellKind.AllSpell, EffectDurationKind.Duration);
            }
            case StatType2.Current_Buff_Count: {
                return apActorData.GetBuffAllEffCount(SpellKind.Buff, EffectDurationKind.Duration);
            }
            case StatType2.Current_DeBuff_Count: {
                return apActorData.GetBuffAllEffCount(SpellKind.Debuff, EffectDurationKind.Duration);
            }
            case StatType2.Current_Neutral_Count: {
                return apActorData.GetBuffAllEffCount(SpellKind.Neutral, EffectDurationKind.Duration);
            }
            case StatType2.Current_Repeat_Damage_Count: {
                // These four count Damage or Heal effects with the given EffectTiming, among
                // Duration-kind effects.
                return apActorData.GetBuffAllEffCount(EffectTiming.Spell_Turn_Repeat_Instant,
                    EffectCatalog.EffType.Damage, EffectDurationKind.Duration);
            }
            case StatType2.Current_After_Damage_Count: {
                return apActorData.GetBuffAllEffCount(EffectTiming.Spell_Turn_After_Instant,
                    EffectCatalog.EffType.Damage, EffectDurationKind.Duration);
            }
            case StatType2.Current_Repeat_Heal_Count: {
                return apActorData.GetBuffAllEffCount(EffectTiming.Spell_Turn_Repeat_Instant,
                    EffectCatalog.EffType.Heal, EffectDurationKind.Duration);
            }
            case StatType2.Current_After_Heal_Count: {
                return apActorData.GetBuffAllEffCount(EffectTiming.Spell_Turn_After_Instant,
                    EffectCatalog.EffType.Heal, EffectDurationKind.Duration);
            }
            case StatType2.Before_Effs_Spell_Spell_Count: {
                // The Before_Effs_ counters are read straight from battleInfo; nothing is computed
                // here.
                return apActorData.battleInfo.BeforeEffsCastSpellCount;
            }
            case StatType2.Before_Effs_Spell_Buff_Count: // 스펠
            {
                return apActorData.battleInfo.beforeEffsBeBuffCount;
            }
            case StatType2.Before_Effs_Spell_Debuff_Count: // 스펠
            {
                return apActorData.battleInfo.beforeEffsBeDebuffCount;
            }
            case StatType2.Before_Effs_Spell_Neutral_Count: // 스펠
            {
                return apActorData.battleInfo.beforeEffsBeNeutralCount;
            }
            case StatType2.Before_Effs_Dispel_Spell_Count: {
                return apActorData.battleInfo.BeforeEffsDispelSpellCount;
            }
            case StatType2.Before_Effs_Dispel_Buff_Count: {
                return apActorData.battleInfo.beforeEffsDispelBuffCount;
            }
            case StatType2.Before_Effs_Dispel_Debuff_Count: {
                return apActorData.battleInfo.beforeEffsDispelDebuffCount;
            }
            case StatType2.Before_Effs_Dispel_Neutral_Count: {
                return apActorData.battleInfo.beforeEffsDispelNeutralCount;
            }
            case StatType2.Reduce_CurHpPer: {
                // 100 minus the truncated HP percent, so the same 450 of 1200 HP example gives 100
                // - 37 = 63.
                return BattleAIManager.MaxWeight - (apActorData.statData.curHP * BattleAIManager.MaxWeight) /
                       Mathf.Min(
                           apActorData.GetTotalStatusValue(StatType.MaxHp, EffectDurationKind.All, false, true)); // 감소된 캐릭터 체력 백분률
            }
            case StatType2.Current_Phase_Turn_Count: {
                // Battle-wide turn count from BattlePhaseManager; the actor matters only for the
                // dead check at the top.
                return BattlePhaseManager.GetTotalTurnCount();
            }
            case StatType2.Current_Awaken_Exp: {
                return apActorData.experience;
            }
            case StatType2.Current_Character_Level: {
                return apActorData.baseData.level;
            }
            case StatType2.Current_Mark_Count: {
                return apActorData.GetBuffAllEffCount(EffectTiming.Spell_Turn_Keep,
                    EffectCatalog.EffType.Mark, EffectDurationKind.Duration);
            }
            case StatType2.CasterTurn_Kill_Enemy_Count: {
                return apActorData.battleInfo.killCount;
            }
            case StatType2.CasterTurn_Shield_Absorb_Damage: {
                return apActorData.battleInfo.shieldDamage;
            }
            // Unlisted types read as 0, the same value a dead actor gives.
            default: {
                return 0;
            }
        }
    }
}
