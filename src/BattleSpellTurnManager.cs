/*
 * Keeps pools of spell-turn animation objects grouped by battle side, so they can be handed out
 * and taken back instead of being created during battle. SpawnSpellTurns picks a prefab path from
 * the battle scriptable data by notice category and instantiates the requested count. It tags each
 * instance with a side derived from the actor type and category, then parks it through
 * ReturnSpellTurn. GetSpellTurn hands out the first inactive entry for a side, and callers give it
 * back with ReturnSpellTurn. ClearAll and ClearPool destroy pooled objects, and ClearAll also runs
 * when the singleton is destroyed.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public class BattleSpellTurnManager : PELRINEXMonoSingleton<BattleSpellTurnManager>
{
    /// <summary>
    /// Each side's list holds every object registered for it, whether active or not. Handing an
    /// object out does not remove it from the list, so the list length is that pool's capacity.
    /// </summary>
    private Dictionary<BattleSide, List<SpellTurnComponent>> resourceHash = new Dictionary<BattleSide, List<SpellTurnComponent>>();
    /// <summary>
    /// Scratch reference that ClearAll and ClearPool set while they walk a pool's list.
    /// </summary>
    private List<SpellTurnComponent> tempSpellTurnList;

    protected override void OnSingletonDestroy()
    {
        // Pooled objects are destroyed together with the manager, so none outlive it.
        ClearAll();
    }

    /// <summary>
    /// 스펠 턴 에니메이션 수량만큼 미리 생성 시켜 줍니다.
    /// </summary>
    public void SpawnSpellTurns(
        CompanionActor.ActorType _createCompanionType
        , NoticeCategory _createBossType
        , int _generateCount)
    {
        BattleScriptable scriptableData = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        string path = string.Empty;
        // Only these three categories have a path. Ally and Enemy under Common share
        // SpellTurnPath, and the actor type only decides which pool they land in.
        switch (_createBossType)
        {
            case NoticeCategory.Common:
                path = scriptableData.SpellTurnPath;
                break;
            case NoticeCategory.Boss_Element:
                path = scriptableData.EnemyBossPaths.spellTurnListPath;
                break;
            case NoticeCategory.Boss_AncientGod:
                path = scriptableData.EnemyBossSecondaryPaths.spellTurnListPath;
                break;
            // Any other category is reported and nothing is spawned.
            default:
                string stemp = string.Format("{0}의 {1}, {2}({3}) 설정이 되어 있지 않습니다"
                    , _createBossType.GetType(), _createBossType
                    , _createCompanionType.GetType(), _createCompanionType);
                ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, stemp);
                return;
        }

        // A listed category can still have an empty path configured, and that also stops before
        // anything is loaded.
        if (string.IsNullOrEmpty(path))
        {
            string stemp = string.Format("{0}의 {1}, {2} : {3} 리소스 경로를 찾 을 수 없습니다"
                , _createCompanionType.GetType(), _createCompanionType
                , _createBossType.GetType(), _createBossType);
            ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, stemp);
            return;
        }

        GameObject bundle = UiHelper.LoadResource<GameObject>(path);
        // The count adds to whatever the pool already holds, and zero or a negative count spawns
        // nothing. For example, two calls with 3 leave 6 entries for that side.
        for (int i = 0; i < _generateCount; ++i)
        {
            GameObject prefeb = Instantiate(bundle);
            SpellTurnComponent comp = prefeb.GetComponent<SpellTurnComponent>();
            // A component is added when the prefab lacks one, so every instance can be pooled.
            if (comp == null)
            {
                comp = prefeb.AddComponent<SpellTurnComponent>();
            }
            // For a mismatched pair such as Ally with Boss_Element, the remap reports an error and
            // falls back to Enemy. Those instances are loaded from the boss path but filed under
            // the Enemy pool.
            comp.spellTurnResourceType = GetRemapSpellTurnType(_createCompanionType, _createBossType);
            ReturnSpellTurn(comp);
        }
    }

    /// <summary>
    /// spell Turn 시킨 후 재배치 시켜줍니다.
    /// </summary>
    public void ReturnSpellTurn(SpellTurnComponent _obj)
    {
        if (_obj == null) return;

        // Hiding and reparenting happen before the duplicate check. Giving back an object that is
        // already registered, which is how handed-out objects return, still resets it.
        _obj.Hide();
        _obj.SetParent(this.transform, false);
        //hash
        List<SpellTurnComponent> _hashObjList;
        // The pool is chosen by the object's own spellTurnResourceType, not by any argument.
        if (resourceHash.TryGetValue(_obj.spellTurnResourceType, out _hashObjList))
        {
            for (int i = 0; i < _hashObjList.Count; ++i)
            {
                // Linear scan, so an object is never listed twice in the same pool.
                if (_hashObjList[i].Equals(_obj))
                {
                    return;
                }
            }
            _hashObjList.Add(_obj);
        }
        else
        {
            // The first object returned for a side creates that side's list.
            _hashObjList = new List<SpellTurnComponent>();
            _hashObjList.Add(_obj);
            resourceHash.Add(_obj.spellTurnResourceType, _hashObjList);
        }
    }

    /// <summary>
    /// 풀에서 오브젝트를 가져옵니다. 숫자가 모자르면, 오류를 출력하니, 미리 수량을 설정해 주세요.
    /// </summary>
    public SpellTurnComponent GetSpellTurn(BattleSide _type)
    {
        List<SpellTurnComponent> _hashObjList;
        // A side that was never spawned is reported and yields null.
        if (resourceHash.TryGetValue(_type, out _hashObjList))
        {
            for (int i = 0; i < _hashObjList.Count; ++i)
            {
                // Relies on isActive following Show and Hide. Entries are searched in insertion
                // order, and the first idle one wins.
                if (_hashObjList[i].isActive == false)
                {
                    _hashObjList[i].Show();
                    // The handed-out object is detached from the manager. It stays out of the
                    // pool's control until passed back to ReturnSpellTurn.
                    _hashObjList[i].SetParent(null, false);
                    return _hashObjList[i];
                }
            }
            // Every entry is active, so the pool is exhausted and null is returned. With 3 spawned
            // and 3 out, a fourth call gets null, so callers must check for it.
            string stemp = string.Format("{0} 타입에서 {1} 카운트를 초과 하였습니다", _type, _hashObjList.Count);
            ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, stemp);
            return null;
        }

        string temp = string.Format("생성되지 않은 액터 역할 리소스 입니다. Type : {0}", _type);
        ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, temp);
        return null;
    }
    /// <summary>
    /// Uses the same mapping as spawning, so a given actor type and category pair always reaches
    /// the pool it was spawned into.
    /// </summary>
    public SpellTurnComponent GetSpellTurn(CompanionActor.ActorType _createCompanionType, NoticeCategory _createBossType)
    {
        BattleSide currentType = GetRemapSpellTurnType(_createCompanionType, _createBossType);
        return GetSpellTurn(currentType);
    }

    /// <summary>
    /// 생성된 것들을 모두 지웁니다.
    /// </summary>
    public void ClearAll()
    {
        if (this.resourceHash.Count > 0)
        {
            Dictionary<BattleSide, List<SpellTurnComponent>>.ValueCollection objCollection
                = this.resourceHash.Values;

            IEnumerator<List<SpellTurnComponent>> itr = objCollection.GetEnumerator();
            while (itr.MoveNext())
            {
                tempSpellTurnList = itr.Current;
                for (int i = 0; i < tempSpellTurnList.Count; ++i)
                {
                    // Entries whose objects were already destroyed elsewhere compare as null under
                    // Unity's equality and are skipped.
                    if (tempSpellTurnList[i] != null
                        && tempSpellTurnList[i].gameObject != null)
                    {
                        Destroy(tempSpellTurnList[i].gameObject);
                        tempSpellTurnList[i] = null;
                    }
                }
                tempSpellTurnList.Clear();
            }
            // The dictionary is cleared only after enumeration ends, because changing it
            // mid-enumeration would throw.
            this.resourceHash.Clear();
        }
    }
    public void ClearPool(BattleSide _type)
    {

        // Only this side's pool is touched, and a side with no pool is ignored.
        if (this.resourceHash.TryGetValue(_type, out tempSpellTurnList))
        {
            for (int i = 0; i < tempSpellTurnList.Count; ++i)
            {
                if (tempSpellTurnList[i] != null
                    && tempSpellTurnList[i].gameObject != null)
                {
                    Destroy(tempSpellTurnList[i].gameObject);
                    tempSpellTurnList[i] = null;
                }
            }
            tempSpellTurnList.Clear();
            tempSpellTurnList = null;
            // Removing the key lets a later SpawnSpellTurns start a fresh list for this side.
            this.resourceHash.Remove(_type);
        }
    }

    /// <summary>
    /// Only four actor type and category pairs are valid. Anything else is reported and falls
    /// through to the Enemy return below.
    /// </summary>
    private BattleSide GetRemapSpellTurnType(
        CompanionActor.ActorType _createCompanionType
        , NoticeCategory _createBossType)
    {

        if (_createCompanionType == CompanionActor.ActorType.Ally
            && _createBossType == NoticeCategory.Common)
        {
            return BattleSide.Ally;
        }
        else if (_createCompanionType == CompanionActor.ActorType.Enemy
            && _createBossType == NoticeCategory.Common)
        {
            return BattleSide.Enemy;
        }
        else if (_createCompanionType == CompanionActor.ActorType.Boss
            && _createBossType == NoticeCategory.Boss_Element)
        {
            return BattleSide.Boss_Element;
        } 
        else if (_createCompanionType == CompanionActor.ActorType.Boss
            && _createBossType == NoticeCategory.Boss_AncientGod)
        {
            return BattleSide.Boss_AncientGod;
        }
        else
        {
            string stemp = string.Format("{0}의 {1}, {2} : {3} 리소스 경로를 찾 을 수 없습니다"
                , _createCompanionType.GetType().Name, _createCompanionType
                , _createBossType.GetType().Name, _createBossType);
            ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.Unknown, stemp);
        }


        return BattleSide.Enemy;
    }
}
