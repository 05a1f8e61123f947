/*
 * Singleton that manages battle quest slots for the current mode. SpawnActors destroys the old
 * actors, resolves the mode's quest list from the table that matches its content category, and
 * creates one inactive actor per slot under itself. PlayAppearSequence starts a coroutine that
 * activates the actors, steps them through StartInfo start, idle and end and then Appear, and
 * moves them to positions chosen by actor count. Between stages it waits the last actor's appear
 * duration. isAppearMotion is true while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PELRINEX.Libs;

public class BattleQuestManager : PELRINEXMonoSingleton<BattleQuestManager>
{
    /// <summary>
    /// Copied slot data; entry i pairs with actor i in _skillQuestActor, since SpawnActors creates
    /// them in the same loop.
    /// </summary>
    List<QuestSlotData> _skillQuestInfoList = new List<QuestSlotData>();
    List<BattleQuestActor> _skillQuestActor = new List<BattleQuestActor>();

    public ContentCategory currentModeCommonType { get; private set; }
    public int currentModeTableIndex { get; private set; }
    /// <summary>
    /// Set at the start of the appear coroutine and cleared only after its final wait.
    /// </summary>
    public bool isAppearMotion { get; private set; } = false;

    protected override void OnSingletonDestroy()
    {
        if (_skillQuestInfoList.Count != 0)
        {
            _skillQuestInfoList.Clear();
        }
        
        // Destroys every spawned actor along with the singleton, after the slot list is cleared.
        DestroyActors();
    }
    
    /// <summary>
    /// 모드에서 impact를 가지고 있는 배틀 퀘스트 리스트를 가지고 있음 구해서 파싱
    /// </summary>
    public void LoadModeQuests(ContentCategory skillQuestImpact, int modeTableIndex)
    {
        // Stays null when the stage row's referenced id is 0, which leaves the slot list empty.
        QuestModeData questInfo = null;
        
        // Each case reads a stage row from its own table; a nonzero field on that row is used as
        // the row id in ModeDataTable.
        switch (skillQuestImpact)
        {
            case ContentCategory.Story:
                StoryStageData storyMode = Singleton<StageRepository>.Instance.GetData(modeTableIndex);
                if (storyMode.Cooldown != 0)
                {
                    questInfo = Singleton<ModeDataTable>.Instance.GetData(storyMode.Cooldown);
                }
                break;
            
            case ContentCategory.Element:
                ElementStageData elementMode = Singleton<ElementTable2>.Instance.GetData(modeTableIndex);
                if (elementMode.Armor != 0)
                {
                    questInfo = Singleton<ModeDataTable>.Instance.GetData(elementMode.Armor);
                }
                break;
            
            case ContentCategory.AncientGod:
                AncientGodStageData ancientGodMode = Singleton<AncientGodStageTable>.Instance.GetData(modeTableIndex);
                if (ancientGodMode.Armor != 0)
                {
                    questInfo = Singleton<ModeDataTable>.Instance.GetData(ancientGodMode.Armor);
                }
                break;
            
            case ContentCategory.Challenge:
                ChallengeStageData challengeMode = Singleton<ChallengeStageTable>.Instance.GetData(modeTableIndex);
                if (challengeMode.Armor != 0)
                {
                    questInfo = Singleton<ModeDataTable>.Instance.GetData(challengeMode.Armor);
                }
                break;
            
            case ContentCategory.SubStory:
                SaveRecord subStory = Singleton<SubStoryTable>.Instance.GetData(modeTableIndex);
                if (subStory.Mode != 0)
                {
                    questInfo = Singleton<ModeDataTable>.Instance.GetData(subStory.Mode);
                }
                break;
                
            // Unsupported categories report an error and return before the list is cleared, so the
            // previous list and current mode values remain.
            default:
                string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", skillQuestImpact.GetType().Name, modeTableIndex);
                ErrorProcessManager.Instance.SetErrorMessage(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                return;
        }
        
        _skillQuestInfoList.Clear();
        if (questInfo != null)
        {
            //리스트 복사
            _skillQuestInfoList.AddRange(questInfo.Items);
        }

        this.currentModeCommonType = skillQuestImpact;
        this.currentModeTableIndex = modeTableIndex;
    }

    public void SpawnActors(ContentCategory skillQuestImpact, int modeTableIndex)
    {
        // Old actors are destroyed first, so repeated spawns do not accumulate actors.
        DestroyActors();
        
        LoadModeQuests(skillQuestImpact, modeTableIndex);

        if (_skillQuestInfoList.Count != 0)
        {
            for (int i = 0; i < _skillQuestInfoList.Count; ++i)
            {
                // AddComponent on an active GameObject runs the actor's Awake immediately, so its
                // info panel exists before Setup runs.
                GameObject obj = new GameObject();
                BattleQuestActor actor = obj.AddComponent<BattleQuestActor>();
                _skillQuestActor.Add(actor);
                // The loop index becomes the actor's slotIndex, so slot numbers follow list order
                // starting at 0.
                actor.Setup(_skillQuestInfoList[i], i);
                actor.transform.SetParent(this.transform, false);
                // Actors stay hidden until the appear coroutine activates them.
                actor.gameObject.SetActive(false);
            }
        }
    }
    public void DestroyActors()
    {
        if (_skillQuestActor.Count != 0)
        {
            for (int i = 0; i < _skillQuestActor.Count; ++i)
            {
                // Unity's overloaded null check also skips actors that were already destroyed
                // elsewhere.
                if (_skillQuestActor[i] != null && _skillQuestActor[i].gameObject != null)
                {
                    GameObject.Destroy(_skillQuestActor[i].gameObject);
                    _skillQuestActor[i] = null;
                }
            }
            _skillQuestActor.Clear();
        }
    }
    public void PlayAppearSequence()
    {
        // With no actors there is nothing to play, and the coroutine would otherwise index the
        // last actor of an empty list.
        if (_skillQuestActor.Count == 0)
        {
            return;
        }
        StartCoroutine(AppearMotionPlayerCoroutine());
    }
    public List<BattleQuestActor> GetActors()
    {
        return _skillQuestActor;
    }
    IEnumerator AppearMotionPlayerCoroutine()
    {
        isAppearMotion = true;
        
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        for (int i = 0; i < _skillQuestActor.Count; ++i)
        {
            if (_skillQuestActor[i].gameObject.activeSelf == false)
            {
                _skillQuestActor[i].gameObject.SetActive(true);
            } 
            _skillQuestActor[i].PlayStartInfoStart();
            // Only this first stage uses startPositions; every later stage uses IdlePositions.
            _skillQuestActor[i].transform.localPosition = GetBattleQuestSpwanPosition(battleScriptable.BattleQuestSpawnPositions.startPositions, _skillQuestActor.Count, i);
        }
        
        // One wait for all actors, taken from the last actor's frame motion time. For example,
        // with three actors, actor 2's duration times every stage.
        yield return new WaitForSeconds(_skillQuestActor[_skillQuestActor.Count - 1].GetAppearDuration());
        for (int i = 0; i < _skillQuestActor.Count; ++i)
        {
            _skillQuestActor[i].PlayStartInfoIdle();
            _skillQuestActor[i].transform.localPosition = GetBattleQuestSpwanPosition(battleScriptable.BattleQuestSpawnPositions.IdlePositions, _skillQuestActor.Count, i);
        }
        yield return new WaitForSeconds(_skillQuestActor[_skillQuestActor.Count - 1].GetAppearDuration());

        for (int i = 0; i < _skillQuestActor.Count; ++i)
        {
            _skillQuestActor[i].PlayStartInfoEnd();
            // Reapplies the same idle positions, so actors keep their places while the end clip
            // plays.
            _skillQuestActor[i].transform.localPosition = GetBattleQuestSpwanPosition(battleScriptable.BattleQuestSpawnPositions.IdlePositions, _skillQuestActor.Count, i);
        }
        yield return new WaitForSeconds(_skillQuestActor[_skillQuestActor.Count - 1].GetAppearDuration());

        for (int i = 0; i < _skillQuestActor.Count; ++i)
        {
            _skillQuestActor[i].Appear();
            // Appear plays once and queues a looping Idle, so the actors remain idling after the
            // sequence ends.
            _skillQuestActor[i].transform.localPosition = GetBattleQuestSpwanPosition(battleScriptable.BattleQuestSpawnPositions.IdlePositions, _skillQuestActor.Count, i);
        }

        //wait : 마지막 모션의 Length길이
        yield return new WaitForSeconds(_skillQuestActor[_skillQuestActor.Count - 1].GetAppearDuration());
        isAppearMotion = false;
    }

    /// <summary>
    /// Maps the actor count to indices placed evenly around slot 2. One actor uses [2]; two use [1]
    /// and [3]; three use [0], [2] and [4]. The array therefore needs at least five entries. For
    /// example, with three actors, index 1 returns spawnPosition[2]. Any other count or index
    /// reports an error and returns Vector3.zero.
    /// </summary>
    private Vector3 GetBattleQuestSpwanPosition(Vector3[] spawnPosition, int actorCount, int index)
    {
        if (actorCount == 1)
        {
            return spawnPosition[2];
        }
        else if (actorCount == 2)
        {
            switch (index)
            {
                case 0:
                    return spawnPosition[1];
                case 1:
                    return spawnPosition[3];
                default:
                    string message = string.Format("전투 퀘스트 스폰 좌표 수 : {0}, 스폰 위치 : {1}  설정이 되어 있지 않습니다", actorCount, index);
                    ErrorProcessManager.Instance.SetErrorMessage(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
                    // After the error the switch exits, and the method falls through to return
                    // Vector3.zero.
                    break;
            }
        }
        else if (actorCount == 3)
        {
            switch (index)
            {
                case 0:
                    return spawnPosition[0];
                case 1:
                    return spawnPosition[2];
                case 2:
                    return spawnPosition[4];
                default:
                    string message = string.Format("전투 퀘스트 스폰 좌표 수 : {0}, 스폰 위치 : {1}  설정이 되어 있지 않습니다", actorCount, index);
                    ErrorProcessManager.Instance.SetErrorMessage(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
                    break;
            }
        }
        else
        {
            string message = string.Format("전투 퀘스트 스폰 좌표 수 : {0} 설정이 되어 있지 않습니다", actorCount);
            ErrorProcessManager.Instance.SetErrorMessage(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
        }
        return Vector3.zero;
    }
}
