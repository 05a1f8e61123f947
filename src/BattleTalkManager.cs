/*
 * Pools talk objects in a single list so they can be reused during battle. SpawnTalks clears the
 * pool, loads the prefab from the dialogue path in the battle scriptable data, instantiates the
 * requested count and parks each one through ReturnTalk. GetTalk shows the first idle object with
 * the given talk type, and callers hand it back with ReturnTalk. ClearAll destroys everything, and
 * it also runs when the singleton is destroyed.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public class BattleTalkManager : PELRINEXMonoSingleton<BattleTalkManager>
{
    /// <summary>
    /// 대화 관리.
    /// </summary>
    private List<TalkComponent> originCompList = new List<TalkComponent>();
    protected override void OnSingletonDestroy()
    {
        // Pooled talk objects are destroyed with the manager.
        ClearAll();
    }
    /// <summary>
    /// 대화 프리팹을 미리 생성 시켜 줍니다.
    /// </summary>
    public void SpawnTalks(int _generateCount)
    {
        // Spawning replaces the pool rather than adding to it, so the count given is the new
        // total.
        ClearAll();

        BattleScriptable scriptableData = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        string path = scriptableData.DialoguePath;

        // With no path, the pool stays empty after the clear above.
        if (string.IsNullOrEmpty(path))
        {
            string stemp = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.ResourceLoad, stemp);
            return;
        }
        GameObject bundle = UiHelper.LoadResource<GameObject>(path);

        for (int i = 0; i < _generateCount; ++i)
        {
            GameObject prefeb = Instantiate(bundle);
            TalkComponent comp = prefeb.GetComponent<TalkComponent>();
            if (comp == null)
            {
                comp = prefeb.AddComponent<TalkComponent>();
            }
            ReturnTalk(comp);
        }
    }

    /// <summary>
    /// 액터 역할 오브젝트를 해제헤 줍니다. 부하가 오니, 생성 開始 시점에서만 사용하시길 권유 합니다.
    /// </summary>
    public void ReturnTalk(TalkComponent _obj)
    {
        if (_obj == null) return;

        _obj.Hide();
        // GetTalk does not reparent, so a handed-out talk object stays under the manager.
        _obj.SetParent(this.transform, false);

        // Linear scan keeps each object listed once. Returning a handed-out one only hides it
        // again.
        for (int i = 0; i < originCompList.Count; ++i)
        {
            if (originCompList[i].Equals(_obj))
            {
                return;
            }
        }
        originCompList.Add(_obj);
    }

    /// <summary>
    /// 대화 타입에 따라 화자
    /// </summary>
    public TalkComponent GetTalk(int _talkFlowType, bool is_skillTalk)
    {
        for (int i = 0; i < originCompList.Count; ++i)
        {
            // The first idle entry in insertion order is used, and it is shown before its talk
            // content is set.
            if (originCompList[i].isActive == false)
            {
                originCompList[i].Show();
                originCompList[i].ShowTalk(_talkFlowType, is_skillTalk);    
                return originCompList[i];
            }
        }

        // All entries are active, so the pool is exhausted and null is returned.
        string stemp = string.Format("Skill Name {0} 카운트를 초과 하였습니다", originCompList.Count);
        ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, stemp);
        return null;
    }

    /// <summary>
    /// 일괄 정리.
    /// </summary>
    public void ClearAll()
    {
        if (this.originCompList.Count > 0)
        {
            for (int i = 0; i < originCompList.Count; ++i)
            {
                // Entries already destroyed elsewhere compare as null under Unity's equality and
                // are skipped.
                if (originCompList[i] != null
                    && originCompList[i].gameObject != null)
                {
                    Destroy(originCompList[i].gameObject);
                    originCompList[i] = null;
                }
            }
            this.originCompList.Clear();
        }
    }
}
