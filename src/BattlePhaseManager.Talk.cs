/*
 * Runs the battle's talk and presentation steps as coroutines: clearing an actor's per-battle
 * counters, waiting on quest and round-order animations, and choosing who speaks at the encounter
 * and at victory. Each waiting routine starts an action on a singleton manager and then yields
 * null until that manager's flag clears. A caller that steps through the enumerator therefore
 * resumes only after the animation ends. IsSecondSideFirst picks the sides: when true, ActorList
 * is the ally data list and SecondParty the enemy list, and the reverse when false. Slot indexes
 * into those lists are reused to fetch actors from allyGroup and enemyGroup.
 */
using PELRINEX.Libs;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// Sets each field written below on actorData.battleInfo back to zero, covering counts of
    /// judgements dealt and taken and of spells, dispels and effects used and received; fields not
    /// written here keep their values.
    /// </summary>
    private void ResetBattleInfo(ActorData actorData)
    {
        actorData.battleInfo.AAAAAAAAAAAAAAAbbd = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAbbf = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbf = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbg = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAbcb = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAAbbg = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbh = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAbbg = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbbv = 0;
        actorData.battleInfo.criticalJudgeDealtCount = 0;
        actorData.battleInfo.defenceJudgeDealtCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbk = 0;

        actorData.battleInfo.infectJudgeDealtCount = 0;
        actorData.battleInfo.immuneJudgeDealtCount = 0;
        actorData.battleInfo.invincibleJudgeDealtCount = 0;
        actorData.battleInfo.absorbJudgeDealtCount = 0;

        actorData.battleInfo.buffSpellUsedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbl = 0;
        actorData.battleInfo.neutralSpellUsedCount = 0;
        actorData.battleInfo.positiveDispelUsedCount = 0;

        actorData.battleInfo.negativeDispelUsedCount = 0;
        actorData.battleInfo.neutralDispelUsedCount = 0;
        actorData.battleInfo.mezzDispelUsedCount = 0;
        actorData.battleInfo.durationDamageDispelUsedCount = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAbcf = 0;
        actorData.battleInfo.stunUsedCount = 0;
        actorData.battleInfo.restraintUsedCount = 0;
        actorData.battleInfo.curseUsedCount = 0;

        actorData.battleInfo.injuryUsedCount = 0;
        actorData.battleInfo.instantDamageUsedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbm = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbbw = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbbx = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbby = 0;
        actorData.battleInfo.afterHealUsedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbj = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbbz = 0;
        actorData.battleInfo.shieldUsedCount = 0;
        actorData.battleInfo.awakenExpUpUsedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbca = 0;

        actorData.battleInfo.provokeUsedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbo = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbp = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAAbaz = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAAbba = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAbco = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbl = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbq = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAbbm = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAbci = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAAAbbr = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbn = 0;

        actorData.battleInfo.normalJudgeTakenCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcf = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcg = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbr = 0;

        actorData.battleInfo.infectJudgeTakenCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbs = 0;
        actorData.battleInfo.invincibleJudgeTakenCount = 0;
        actorData.battleInfo.absorbJudgeTakenCount = 0;

        actorData.battleInfo.buffSpellReceivedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbch = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbci = 0;
        actorData.battleInfo.positiveDispelReceivedCount = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAbbo = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcj = 0;
        actorData.battleInfo.mezzDispelReceivedCount = 0;
        actorData.battleInfo.durationDamageDispelReceivedCount = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbck = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbp = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcl = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbq = 0;

        actorData.battleInfo.injuryReceivedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcm = 0;
        actorData.battleInfo.diseaseReceivedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbr = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbcn = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbs = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbt = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbu = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAbco = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbv = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcp = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcq = 0;

        actorData.battleInfo.awakenExpUpReceivedCount = 0;
        actorData.battleInfo.awakenExpDownReceivedCount = 0;
        actorData.battleInfo.provokeReceivedCount = 0;
        actorData.battleInfo.AAAAAAAAAAAAAbbw = 0;

        actorData.battleInfo.AAAAAAAAAAAAAAAAAAAAbbc = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcu = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAbcv = 0;
        actorData.battleInfo.AAAAAAAAAAAAAAAbbv = 0;
    }

    /// <summary>
    /// Returns the enumerator from AppearInactiveCompanions as is; because this method is not
    /// itself an iterator, it adds no wrapper step around that routine.
    /// </summary>
    private IEnumerator CreateSpawnCoroutine(BattleSpawnListManager.CompanionGroup allySpawnData, BattleSpawnListManager.CompanionGroup enemySpawnData)
    {
        return AppearInactiveCompanions(allySpawnData, enemySpawnData);
    }


    /// <summary>
    /// Starts the quest appear sequence and polls isAppearMotion once per step, so the routine
    /// finishes on the first step where the motion flag reads false.
    /// </summary>
    private IEnumerator WaitForQuestAppear()
    {
        PELRINEXMonoSingleton<BattleQuestManager>.Instance.PlayAppearSequence();

        while(PELRINEXMonoSingleton<BattleQuestManager>.Instance.isAppearMotion)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The sort has to finish, with isUpdate cleared, before RefreshRoundOrder is called. The
    /// routine then ends only once isDown clears, so a caller that yields on it sees the list both
    /// reordered and settled.
    /// </summary>
    private IEnumerator RoundOrderRoutine()
    {
        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.SortCompanions(companionActors);

        while(PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isUpdate)
        {
            yield return null;
        }

        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.RefreshRoundOrder();

        while(PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isDown)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Shows the round order and waits while isUp stays true; if the flag is already false after
    /// ShowRoundOrder, the routine ends without yielding.
    /// </summary>
    private IEnumerator WaitRoundOrderUp()
    {
        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.ShowRoundOrder();

        while(PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isUp)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Packs the speaking actor and the speech type into a SpeechIterator and returns it as the
    /// enumerator for the caller to run.
    /// </summary>
    private IEnumerator CreateSpeechCoroutine(BattleLogType speechType, CompanionActor companionActor)
    {
        return new SpeechIterator
        {
            pCompanionActor = companionActor,
            pSpeechType = speechType
        };
    }

    /// <summary>
    /// Plays the encounter lines in three blocks: a random ally line, then an ally-to-ally link,
    /// then an ally-to-enemy link. Each block runs only when BattleSkillManager reports its trigger
    /// as satisfied, and every line waits for its bubble to close before the next one starts.
    /// </summary>
    private IEnumerator TalkRoutine()
    {
        // This first yield comes before any check, so phaseIndex is read one step after the
        // routine starts.
        yield return null;

        // Only phase index 1 gets encounter talk; any other phase ends the routine after that
        // first step.
        if (phaseIndex != 1)
        {
            yield break;
        }

        if (PELRINEXMonoSingleton<BattleSkillManager>.Instance.IsTriggerSatisfied(BattleLogType.Encounter_Normal))
        {
            List<ActorData> allyActorDataList = IsSecondSideFirst ? ActorList : SecondParty;
            // Random.Range with ints excludes the upper bound, so with three allies speakerIndex
            // is 0, 1 or 2. The same index then selects the actor from allyGroup, so list order
            // and slot order must match.
            int speakerIndex = Random.Range(0, allyActorDataList.Count);

            // Looks up the companion row by baseData.index, then uses its Order to fetch the talk
            // row whose Hp value picks the line.
            CompanionData2 companionData = Singleton<CompanionTable>.Instance.GetById(allyActorDataList[speakerIndex].baseData.index);
            BattleTalkRecord talkRecord = Singleton<TalkTable2>.Instance.GetRow(companionData.Order);

            // Passes true as the second argument, the same value the link blocks compute for an
            // actor whose actorType is Ally.
            TalkComponent talkComponent = PELRINEXMonoSingleton<BattleTalkManager>.Instance.GetTalk(talkRecord.Hp, true);
            talkComponent.SetPosition(allyGroup.GetCompanionActor(speakerIndex).GetAnchorPosition(AnchorPoint.TalkNode));

            while (talkComponent.isActive)
            {
                yield return null;
            }
        }

        if (PELRINEXMonoSingleton<BattleSkillManager>.Instance.IsTriggerSatisfied(BattleLogType.Encounter_Ally_Link))
        {
            Dictionary<CompanionActor, int> talkDictionary = new Dictionary<CompanionActor, int>();
            List<ActorData> allyActorDataList = IsSecondSideFirst ? ActorList : SecondParty;

            // The outer loop stops at Count - 1 because the partner index starts at me + 1. It
            // also stops as soon as talkDictionary holds an entry, so only the first linked pair
            // speaks.
            for (int me = 0; me < allyActorDataList.Count - 1 && talkDictionary.Count == 0; me++)
            {
                CompanionData2 meData = Singleton<CompanionTable>.Instance.GetById(allyActorDataList[me].baseData.index);
                // Actors whose CompanionGroupIndex is 0 are skipped before any group lookup.
                if (meData.CompanionGroupIndex == 0)
                {
                    continue;
                }

                CompanionGroup meGroup = Singleton<CompanionGroupTable>.Instance.Get(meData.CompanionGroupIndex);

                for (int you = me + 1; you < allyActorDataList.Count; you++)
                {
                    CompanionData2 youData = Singleton<CompanionTable>.Instance.GetById(allyActorDataList[you].baseData.index);
                    // Besides index 0, the partner is also skipped when its Group is
                    // Boss_AncientGod or Boss_Element; the me side is tested only for index 0.
                    if (youData.CompanionGroupIndex == 0 ||
                        youData.Group == NoticeCategory.Boss_AncientGod ||
                        youData.Group == NoticeCategory.Boss_Element)
                    {
                        continue;
                    }

                    CompanionGroup youGroup = Singleton<CompanionGroupTable>.Instance.Get(youData.CompanionGroupIndex);
                    // Example: if ally 0's group has Category 5 and ally 2's group Id is 5, ally 0
                    // speaks its Attack line. Ally 2 answers only if its own group's Category
                    // equals ally 0's group Id.
                    if (meGroup.Category != youGroup.Id)
                    {
                        continue;
                    }

                    talkDictionary.Add(allyGroup.GetCompanionActor(me), Singleton<TalkTable2>.Instance.GetRow(meData.Order).Attack);

                    if (meGroup.Id == youGroup.Category)
                    {
                        talkDictionary.Add(allyGroup.GetCompanionActor(you), Singleton<TalkTable2>.Instance.GetRow(youData.Order).Attack);
                    }
                    // Ends the inner loop after the first match; the outer condition then sees a
                    // non-empty dictionary and ends the search.
                    break;
                }
            }

            // Lines play one at a time, and each waits until its bubble's isActive clears before
            // the next bubble is fetched.
            foreach (KeyValuePair<CompanionActor, int> talk in talkDictionary)
            {
                TalkComponent talkComponent = PELRINEXMonoSingleton<BattleTalkManager>.Instance.GetTalk(talk.Value, talk.Key.actorType == CompanionActor.ActorType.Ally);
                talkComponent.SetPosition(talk.Key.GetAnchorPosition(AnchorPoint.TalkNode));

                while (talkComponent.isActive)
                {
                    yield return null;
                }
            }
        }

        if (PELRINEXMonoSingleton<BattleSkillManager>.Instance.IsTriggerSatisfied(BattleLogType.Encounter_Enemy_Link))
        {
            Dictionary<CompanionActor, int> talkDictionary = new Dictionary<CompanionActor, int>();
            List<ActorData> allyActorDataList = IsSecondSideFirst ? ActorList : SecondParty;
            List<ActorData> enemyActorDataList = IsSecondSideFirst ? SecondParty : ActorList;

            // Runs over every ally, unlike the ally block, because partners come from the enemy
            // list; the search still stops after the first match.
            for (int me = 0; me < allyActorDataList.Count && talkDictionary.Count == 0; me++)
            {
                CompanionData2 meData = Singleton<CompanionTable>.Instance.GetById(allyActorDataList[me].baseData.index);
                if (meData.CompanionGroupIndex == 0)
                {
                    continue;
                }

                CompanionGroup meGroup = Singleton<CompanionGroupTable>.Instance.Get(meData.CompanionGroupIndex);

                for (int you = 0; you < enemyActorDataList.Count; you++)
                {
                    CompanionData2 youData = Singleton<CompanionTable>.Instance.GetById(enemyActorDataList[you].baseData.index);
                    if (youData.CompanionGroupIndex == 0 ||
                        youData.Group == NoticeCategory.Boss_AncientGod ||
                        youData.Group == NoticeCategory.Boss_Element)
                    {
                        continue;
                    }

                    CompanionGroup youGroup = Singleton<CompanionGroupTable>.Instance.Get(youData.CompanionGroupIndex);
                    // Matching here uses Rank instead of Category. The ally speaks its Defense
                    // line when its group's Rank equals the enemy group's Id.
                    if (meGroup.Rank != youGroup.Id)
                    {
                        continue;
                    }

                    talkDictionary.Add(allyGroup.GetCompanionActor(me), Singleton<TalkTable2>.Instance.GetRow(meData.Order).Defense);

                    // The enemy answers only when the enemy group's Rank equals the ally group's
                    // Id, which makes the link mutual.
                    if (meGroup.Id == youGroup.Rank)
                    {
                        // The enemy actor comes from enemyGroup at the enemy list's index; its
                        // ally flag in the loop below comes from that actor's actorType.
                        talkDictionary.Add(enemyGroup.GetCompanionActor(you), Singleton<TalkTable2>.Instance.GetRow(youData.Order).Defense);
                    }
                    break;
                }
            }

            foreach (KeyValuePair<CompanionActor, int> talk in talkDictionary)
            {
                TalkComponent talkComponent = PELRINEXMonoSingleton<BattleTalkManager>.Instance.GetTalk(talk.Value, talk.Key.actorType == CompanionActor.ActorType.Ally);
                talkComponent.SetPosition(talk.Key.GetAnchorPosition(AnchorPoint.TalkNode));

                while (talkComponent.isActive)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Collects the slot indexes of living allies, picks one at random and yields a Victory speech
    /// for that actor.
    /// </summary>
    private IEnumerator AllyVictoryRoutine()
    {
        List<ActorData> allyActorDataList = IsSecondSideFirst ? ActorList : SecondParty;

        // Stores slot indexes rather than ActorData, so the chosen value can address allyGroup
        // directly.
        List<int> actorSlotList = new List<int>();

        for(int i = 0; i < allyActorDataList.Count; i++)
        {
            if(allyActorDataList[i].isAlive)
            {
                actorSlotList.Add(i);
            }
        }

        // Example: if slots 0 and 2 are alive, actorSlotList is [0, 2], actorListIndex is 0 or 1,
        // and the speaker is slot 0 or slot 2.
        int actorListIndex = Random.Range(0, actorSlotList.Count);

        // Yields the speech enumerator itself, so a Unity coroutine runner steps the speech to its
        // end before this routine finishes.
        yield return CreateSpeechCoroutine(BattleLogType.Victory, allyGroup.GetCompanionActor(actorSlotList[actorListIndex]));
    }

    /// <summary>
    /// Mirrors AllyVictoryRoutine for the enemy side, using the enemy data list and enemyGroup.
    /// </summary>
    private IEnumerator EnemyVictoryRoutine()
    {
        List<ActorData> enemyActorDataList = IsSecondSideFirst ? SecondParty : ActorList;

        List<int> actorSlotList = new List<int>();

        for (int i = 0; i < enemyActorDataList.Count; i++)
        {
            if (enemyActorDataList[i].isAlive)
            {
                actorSlotList.Add(i);
            }
        }

        //ランダムで勝利台詞
        int actorListIndex = Random.Range(0, actorSlotList.Count);

        // The chosen value is a slot index, not a list position, so dead enemies between living
        // ones are skipped correctly.
        yield return CreateSpeechCoroutine(BattleLogType.Victory, enemyGroup.GetCompanionActor(actorSlotList[actorListIndex]));
    }

    /// <summary>
    /// Uses the same direct-return pattern as CreateSpawnCoroutine: ProcessActionPhase's enumerator
    /// is handed back with no extra step.
    /// </summary>
    private IEnumerator CreateRouteRoutine(BattleRouteManager.RouteData routePacket)
    {
        return ProcessActionPhase(routePacket);
    }
}
