/*
 * Keeps pools of pre-built battle gauge objects, such as HP, action stamina and stun displays,
 * with one list for each BattleGauge value. SpawnComponents builds a pool by cloning the prefab
 * named in the battle scriptable and passing each clone to RegisterComponent, which deactivates it
 * and parents it under this manager. GetInactiveComponent hands out the first idle entry and
 * detaches it. Passing that entry to RegisterComponent again returns it to the pool.
 * ReleaseComponents drops one pool, and ClearAll destroys every pool when the singleton is torn
 * down.
 */
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class BattleComponentManager : PELRINEXMonoSingleton<BattleComponentManager>
{
    /// <summary>
    /// Scratch target for every dictionary lookup below. Each method overwrites it, so its value
    /// between calls carries no meaning.
    /// </summary>
    private List<ActorComponentBase> m_TempList;    
    /// <summary>
    /// Pool lists keyed by the componentType each component carries. A list holds both handed-out
    /// and idle entries, so its Count is the pool size, not the number available.
    /// </summary>
    private Dictionary<BattleGauge, List<ActorComponentBase>> m_RelataActorComponents = new Dictionary<BattleGauge, List<ActorComponentBase>>();



    /// <summary>
    /// Destroys every pooled object, handed out or not, so none outlive the manager.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }
    

    /// <summary>
    /// Rebuilds the pool for one gauge type from scratch: for example, poolSize 3 releases the old
    /// pool, then adds three fresh inactive clones. With poolSize 0 or less the loop never runs,
    /// and the type is left with no pool at all.
    /// </summary>
    public void SpawnComponents(BattleGauge componentType, int poolSize)
    {
        // Dropping the old list first means the new clones are not appended to stale entries. Idle
        // old clones are destroyed, but handed-out ones remain in the scene untracked.
        ReleaseComponents(componentType);
        var scriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        switch (componentType)
        {
            case BattleGauge.CompanionAllyHP:
                GameObject allyHpPrefab = UiHelper.LoadResource<GameObject>(scriptable.CompanionHPPaths.framePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(allyHpPrefab);
                    // A prefab without the script still yields a usable entry, because the script
                    // is added at runtime.
                    CompanionAllyHPComponent component = instance.GetComponent<CompanionAllyHPComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<CompanionAllyHPComponent>();
                    }
                    // Must be set before RegisterComponent, which files the component under this
                    // value.
                    component.componentType = componentType;
                    float scale = scriptable.CompanionHPPaths.frameScale;
                    // Only X and Y take the configured scale; Z stays 1. The boss and stun cases
                    // below keep the prefab's own scale.
                    component.transform.localScale = new Vector3(scale, scale, 1);
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.CompanionEnemyHP:
                GameObject enemyHpPrefab = UiHelper.LoadResource<GameObject>(scriptable.CompanionHPPathsSecondary.framePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(enemyHpPrefab);
                    CompanionEnemyHPComponent component = instance.GetComponent<CompanionEnemyHPComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<CompanionEnemyHPComponent>();
                    }
                    component.componentType = componentType;
                    float scale = scriptable.CompanionHPPathsSecondary.frameScale;
                    component.transform.localScale = new Vector3(scale, scale, 1);
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.ElementBossHP:
                GameObject elementBossHpPrefab = UiHelper.LoadResource<GameObject>(scriptable.EnemyBossPaths.hpFramePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(elementBossHpPrefab);
                    ElementBossHPComponent component = instance.GetComponent<ElementBossHPComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<ElementBossHPComponent>();
                    }
                    component.componentType = componentType;
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.AncientBossHP:
                GameObject ancientBossHpPrefab = UiHelper.LoadResource<GameObject>(scriptable.EnemyBossSecondaryPaths.hpFramePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(ancientBossHpPrefab);
                    AncientGodBossHPComponent component = instance.GetComponent<AncientGodBossHPComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<AncientGodBossHPComponent>();
                    }
                    component.componentType = componentType;
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.CompanionAllyActionStamina:
                GameObject allyStaminaPrefab = UiHelper.LoadResource<GameObject>(scriptable.CompanionActionStaminaPaths.framePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(allyStaminaPrefab);
                    CompanionAllyActionStaminaComponent component = instance.GetComponent<CompanionAllyActionStaminaComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<CompanionAllyActionStaminaComponent>();
                    }
                    component.componentType = componentType;
                    float scale = scriptable.CompanionActionStaminaPaths.frameScale;
                    component.transform.localScale = new Vector3(scale, scale, 1);
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.CompanionEnemyActionStamina:
                GameObject enemyStaminaPrefab = UiHelper.LoadResource<GameObject>(scriptable.CompanionActionStaminaPathsSecondary.framePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(enemyStaminaPrefab);
                    CompanionEnemyActionStaminaComponent component = instance.GetComponent<CompanionEnemyActionStaminaComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<CompanionEnemyActionStaminaComponent>();
                    }
                    component.componentType = componentType;
                    float scale = scriptable.CompanionActionStaminaPathsSecondary.frameScale;
                    component.transform.localScale = new Vector3(scale, scale, 1);
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.ElementBossActionStamina:
                GameObject elementBossStaminaPrefab = UiHelper.LoadResource<GameObject>(scriptable.EnemyBossPaths.actionStaminaFramePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(elementBossStaminaPrefab);
                    ElementBossActionStaminaComponent component = instance.GetComponent<ElementBossActionStaminaComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<ElementBossActionStaminaComponent>();
                    }
                    component.componentType = componentType;
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.AncientBossActionStamina:
                GameObject ancientBossStaminaPrefab = UiHelper.LoadResource<GameObject>(scriptable.EnemyBossSecondaryPaths.actionStaminaFramePath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(ancientBossStaminaPrefab);
                    AncientGodBossActionStaminaComponent component = instance.GetComponent<AncientGodBossActionStaminaComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<AncientGodBossActionStaminaComponent>();
                    }
                    component.componentType = componentType;
                    RegisterComponent(component);
                }
                break;
            case BattleGauge.StatusStun:
                GameObject stunPrefab = UiHelper.LoadResource<GameObject>(scriptable.CompanionStunPath);
                for (var i = 0; i < poolSize; i++)
                {
                    var instance = GameObject.Instantiate(stunPrefab);
                    StunComponent component = instance.GetComponent<StunComponent>();
                    if (component == null)
                    {
                        component = instance.AddComponent<StunComponent>();
                    }
                    component.componentType = componentType;
                    RegisterComponent(component);
                }
                break;

            // A gauge type with no case here gets no pool. Because the release above has already
            // run, any existing pool of that type is gone as well.
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", componentType.GetType().Name, componentType);
                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }
    /// <summary>
    /// Adds a component to its type's pool, creating the list on first use. Passing a component
    /// that is already pooled still deactivates and reparents it but adds no second entry, which is
    /// how a handed-out component is given back.
    /// </summary>
    public void RegisterComponent(ActorComponentBase component)
    {
        if (component == null)
        {
            // A null component is ignored and never reaches the dictionary.
            return;
        }
        // Deactivation and reparenting happen before the duplicate check, so they apply even when
        // the component is already listed.
        component.Deactivate();
        component.AttachTo(transform, false);
        if (m_RelataActorComponents.TryGetValue(component.componentType, out m_TempList))
        {
            for (var i = 0; i < m_TempList.Count; i++)
            {
                // A linear scan, so registration cost grows with the pool size.
                if (m_TempList[i].Equals(component))
                {
                    return;
                }
            }
            m_TempList.Add(component);
        }
        else
        {
            m_TempList = new List<ActorComponentBase>();
            m_TempList.Add(component);
            m_RelataActorComponents.Add(component.componentType, m_TempList);
        }
    }
    /// <summary>
    /// Returns the first idle entry in list order, activated and detached from this manager. It
    /// stays in the list, so it can later be returned through RegisterComponent.
    /// </summary>
    public ActorComponentBase GetInactiveComponent(BattleGauge componentType)
    {
        if (m_RelataActorComponents.TryGetValue(componentType, out m_TempList))
        {
            for (var i = 0; i < m_TempList.Count; i++)
            {
                if (m_TempList[i].isActive == false)
                {
                    // Activating it marks it in use, so the next call skips it until it is
                    // deactivated again.
                    m_TempList[i].Activate();
                    m_TempList[i].AttachTo(null, false);
                    return m_TempList[i];
                }
            }
            // Reached only when every entry of an existing pool is in use; the error reports the
            // pool size and null is returned. A type that was never spawned also returns null, but
            // without an error.
            string message = string.Format("{0} 에서 {1} 카운트를 초과 하였습니다", componentType, m_TempList.Count);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
        }
        return null;
    }
    /// <summary>
    /// Tears down every pool. Each object is destroyed whether or not it is handed out, then every
    /// list and the dictionary are emptied, so GetComponentCount returns 0 for all types
    /// afterwards.
    /// </summary>
    public void ClearAll()
    {
        if (m_RelataActorComponents.Count > 0)
        {
            var e = m_RelataActorComponents.Values.GetEnumerator();
            while (e.MoveNext())
            {
                m_TempList = e.Current;
                for (int i = 0; i < m_TempList.Count; i++)
                {
                    // Unity's overloaded null check skips entries whose objects were already
                    // destroyed elsewhere.
                    if (m_TempList[i] != null && m_TempList[i].gameObject != null)
                    {
                        // Unity carries out Destroy at the end of the frame, so the objects may
                        // still be visible during the rest of this one.
                        GameObject.Destroy(m_TempList[i].gameObject);
                    }
                }
                // Emptying each list, along with the dictionary, keeps no references to destroyed
                // objects in this manager.
                m_TempList.Clear();
            }
        }
        m_TempList = null;
        m_RelataActorComponents.Clear();
    }
    /// <summary>
    /// Forgets one gauge type's pool. Only idle entries are destroyed; entries currently handed out
    /// keep existing but are no longer tracked, so RegisterComponent later starts a new list for
    /// them.
    /// </summary>
    public void ReleaseComponents(BattleGauge componentType)
    {
        if (m_RelataActorComponents.TryGetValue(componentType, out m_TempList))
        {
            for (int i = 0; i < m_TempList.Count; i++)
            {
                if (m_TempList[i].isActive == false && m_TempList[i] != null &&
                    m_TempList[i].gameObject != null)
                {
                    GameObject.Destroy(m_TempList[i].gameObject);
                }
            }
            m_TempList.Clear();
            // After removal, GetInactiveComponent returns null for this type until SpawnComponents
            // or RegisterComponent recreates the list.
            m_RelataActorComponents.Remove(componentType);
        }
    }
    /// <summary>
    /// Counts every pooled entry of the type, idle and in use alike; 0 when the type has no list.
    /// </summary>
    public int GetComponentCount(BattleGauge componentType)
    {
        if (m_RelataActorComponents.TryGetValue(componentType, out m_TempList))
        {
            return m_TempList.Count;
        }
        return 0;
    }
}
