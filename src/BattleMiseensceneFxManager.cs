/*
 * Keeps pools of preloaded staging effect instances per type, filled by CreatePool and handed out
 * by AcquireFx. CreatePool loads a prefab whose path depends on the type, clones it and passes
 * each copy to RegisterFx, which stops it and attaches it under this manager. AcquireFx shows and
 * animates the first instance that reports itself inactive. A pool never grows on demand, and when
 * it is exhausted an error is reported and null is returned. cachedList is scratch storage shared
 * by every method, so its value means nothing outside a single call.
 */
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class BattleMiseensceneFxManager : PELRINEXMonoSingleton<BattleMiseensceneFxManager>
{
    /// <summary>
    /// One list of instances per effect type, in registration order.
    /// </summary>
    private Dictionary<MiseensceneFxComponent.MiseensceneFxType, List<MiseensceneFxComponent>> fxPools =
        new Dictionary<MiseensceneFxComponent.MiseensceneFxType, List<MiseensceneFxComponent>>();
    
    private List<MiseensceneFxComponent> cachedList = default;

    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }

    public void CreatePool(MiseensceneFxComponent.MiseensceneFxType fxType, int count)
    {
        // Recreating a pool destroys that type's previous instances first, so count is the final
        // pool size, not an addition.
        RemovePool(fxType);

        BattleScriptable bIRScriptableData = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        if (bIRScriptableData == null)
        {
            return;
        }

        string path = string.Empty;

        switch (fxType)
        {
            // Only this type has a resource path; any other type is reported and no pool is made.
            case MiseensceneFxComponent.MiseensceneFxType.ActorUltimateSkillStart:
                path = bIRScriptableData.SkillExtraPath;
                break;
            default:
                {
                    string debugMessage = $"{fxType.GetType().Name}의 {fxType} 설정이 되어 있지않습니다";

                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, debugMessage, 1);
                }
                return;
        }

        if (string.IsNullOrEmpty(path) == true)
        {
            string debugMessage = $"리소스 경로가 없습니다";
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, debugMessage, 1);

            return;
        }

        // The prefab is loaded once and cloned count times; a count of zero or less leaves no list
        // for the type, so AcquireFx later reports it as never created.
        var origin = UiHelper.LoadResource<GameObject>(path);

        for (int i = 0; i < count; ++i)
        {
            var instanceComponent = Instantiate(origin);
            var instance = instanceComponent.GetComponent<MiseensceneFxComponent>();

            // A prefab without the component gets one added, so every pooled object can be tagged
            // with its type.
            if (instance == null)
            {
                instance = instanceComponent.AddComponent<MiseensceneFxComponent>();
            }

            instance.miseensceneFxType = fxType;

            TransformHelper.SetParent(instance.transform, LayerUtility.GetLayerIndex(LayerUtility.LayerKind.BattleEffect));

            RegisterFx(instance); // 비활성화
        }
    }

    public void RegisterFx(MiseensceneFxComponent fxComponent)
    {
        if (fxComponent == null)
        {
            return;
        }

        // Stop and attach run before the duplicate check, so registering an instance again resets
        // it without adding a second entry.
        fxComponent.Stop();
        fxComponent.AttachToParent(transform, false);

        if (fxPools.TryGetValue(fxComponent.miseensceneFxType, out cachedList) == true)
        {
            for (int i = 0; i < cachedList.Count; i++)
            {
                if (cachedList[i].Equals(fxComponent))
                {
                    return;
                }
            }

            cachedList.Add(fxComponent);
        }
        else
        {
            cachedList = new List<MiseensceneFxComponent>();
            cachedList.Add(fxComponent);
            fxPools.Add(fxComponent.miseensceneFxType, cachedList);
        }
    }

    // 생성되어 있는 MiseensceneFx 중 비활성화된 컴포넌트를 리턴
    public MiseensceneFxComponent AcquireFx(MiseensceneFxComponent.MiseensceneFxType fxType)
    {
        if (fxPools.TryGetValue(fxType, out cachedList) == true)
        {
            for (int i = 0; i < cachedList.Count; i++)
            {
                // The first inactive instance in registration order is the one reused.
                if (cachedList[i].isActive == false)
                {
                    cachedList[i].Show();
                    cachedList[i].PlayAnimation(EffectNames.AnimationKey, false, 0f);

                    return cachedList[i];
                }
            }

            // Every instance of this type is active, so the pool is exhausted.
            string debugMessage = $"{fxType} : {cachedList.Count} 카운트를 초과 하였습니다";
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, debugMessage, 1);

            return null;
        }

        string debugMessage2 = $"생성되지 않은 타입 입니다. {fxType.GetType().Name} : {fxType}";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, debugMessage2, 1);

        return null;
    }

    public void ClearAll()
    {
        if(fxPools.Count > 0)
        {
            // Destroys every pooled object of every type and empties the map; it also runs when
            // the singleton is destroyed.
            var iterator = fxPools.Values.GetEnumerator();

            while(iterator.MoveNext())
            {
                cachedList = iterator.Current;

                for (int i = 0; i < cachedList.Count; ++i)
                {
                    if (cachedList[i] != null && cachedList[i].gameObject != null)
                    {
                        Destroy(cachedList[i].gameObject);
                        // The slot is nulled before the list is cleared.
                        cachedList[i] = null;
                    }
                }

                cachedList.Clear();
            }

            cachedList = null;
            fxPools.Clear();
        }
    }

    private void RemovePool(MiseensceneFxComponent.MiseensceneFxType fxType)
    {
        // Destroys only this type's objects and removes its entry, leaving other pools intact.
        if (fxPools.TryGetValue(fxType, out cachedList) == true)
        {
            for (int i = 0; i < cachedList.Count; i++)
            {
                if (cachedList[i] != null && cachedList[i].gameObject != null)
                {
                    Destroy(cachedList[i].gameObject);
                    cachedList[i] = null;
                }
            }

            cachedList.Clear();
            fxPools.Remove(fxType);
        }
    }
}
