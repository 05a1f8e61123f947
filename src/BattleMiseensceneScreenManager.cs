/*
 * Keeps per-type pools of screen effect components as children of this singleton. SpawnComponents
 * replaces a type's pool: it destroys that type's old objects, picks a prefab path from the battle
 * scriptable by type, and instantiates the requested count. Each copy goes through
 * RegisterComponent, which stops it, parents it here and files it under its type.
 * GetInactiveComponent then hands out the first entry that is not active and shows it, so a type
 * must be spawned before it is asked for. The scratch list field is overwritten by each lookup and
 * carries nothing between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using PELRINEX;
using PELRINEX.Libs;

/// <summary>
/// 배경에 사용되는 이팩트들을 생성하고 관리하기 위한 이팩트 매니저
/// </summary>
public class BattleMiseensceneScreenManager : PELRINEXMonoSingleton<BattleMiseensceneScreenManager>
{
    /// <summary>
    /// 작업용 리스트
    /// </summary>
    List<MiseensceneScreenComponent> miseensceneScreenList;

    /// <summary>
    /// 이팩트 딕셔너리
    /// </summary>
    Dictionary<MiseensceneScreenComponent.MiseensceneScreenType, List<MiseensceneScreenComponent>> miseensceneScreenObj = new Dictionary<MiseensceneScreenComponent.MiseensceneScreenType, List<MiseensceneScreenComponent>>();

    /// <summary>
    /// Destroys every pooled object and empties the dictionary when the singleton goes away.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        ClearAllComponents();
    }

    public void SpawnComponents(MiseensceneScreenComponent.MiseensceneScreenType type, int screenCount)
    {
        // Earlier objects of this type are destroyed first, so a later successful call with count
        // 3 after one with count 5 leaves 3 objects, not 8.
        DestroyComponents(type);

        var scriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if(scriptable == null)
        {
            return;
        }

        string resourcePath = string.Empty;

        // Only MagicHide and ManagerHide map to a path. Any other type is reported as an enum
        // setting error and nothing is spawned, and by then the old pool of that type is already
        // gone.
        switch(type)
        {
            case MiseensceneScreenComponent.MiseensceneScreenType.MagicHide:
                resourcePath = scriptable.MiseensceneHidePath;
                break;
            case MiseensceneScreenComponent.MiseensceneScreenType.ManagerHide:
                resourcePath = scriptable.ScenePath;
                break;
            default:
                string errorTypeString = string.Format("{0}의 {1} 설정이 되어 있지않습니다", type.GetType().Name, type);
                ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.EnumSetting, errorTypeString);
                return;
        }

        // An empty path from the scriptable also stops here after a resource load error is
        // reported.
        if (string.IsNullOrEmpty(resourcePath))
        {
            string resourceErrorString = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.ResourceLoad, resourceErrorString);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(resourcePath);

        // A screenCount of zero or less spawns nothing and leaves the type without an entry, so
        // GetInactiveComponent reports it as not created.
        for (int i = 0; i < screenCount; ++i)
        {
            GameObject gameObj = GameObject.Instantiate(prefab);
            MiseensceneScreenComponent component = gameObj.GetComponent<MiseensceneScreenComponent>();

            // Instances whose prefab lacks the component get one added, so every instance can be
            // pooled.
            if (component == null)
            {
                component = gameObj.AddComponent<MiseensceneScreenComponent>();
            }
            // The type is set before registering because RegisterComponent files the component
            // under this value.
            component.miseensceneScreenType = type;
            RegisterComponent(component);
        }
    }

    /// <summary>
    /// 오브젝트를 비활성화하여 타입별 리스트에 등록
    /// </summary>
    /// <param name="component"> 등록할 컴포넌트 </param>
    public void RegisterComponent(MiseensceneScreenComponent component)
    {
        if (component == null)
        {
            return;
        }

        // Stopping and reparenting happen before the duplicate check, so registering a component
        // that is already listed resets it without adding it twice.
        component.Stop();
        component.AttachToParent(this.transform, false);

        if (miseensceneScreenObj.TryGetValue(component.miseensceneScreenType, out miseensceneScreenList))
        {
            for (int i = 0; i < miseensceneScreenList.Count; i++)
            {
                if (miseensceneScreenList[i].Equals(component) == true)
                {
                    return;
                }
            }
            miseensceneScreenList.Add(component);
        }
        else
        {
            // The first component of a type creates its list, and the dictionary holds that list
            // from then on.
            miseensceneScreenList = new List<MiseensceneScreenComponent>();
            miseensceneScreenList.Add(component);
            miseensceneScreenObj.Add(component.miseensceneScreenType, miseensceneScreenList);
        }
    }

    /// <summary>
    /// 만들어져 있는 오브젝트 중 비활성 상태인 것을 object pool 처럼 활성화하여 반환.
    /// 없으면 에러 처리 후 null 반환
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public MiseensceneScreenComponent GetInactiveComponent(MiseensceneScreenComponent.MiseensceneScreenType name)
    {
        // Returns the first component, in registration order, whose isActive is false, after
        // showing it. With a pool of 2 that are both handed out, a third call finds none, reports
        // a count of 2 as exceeded, and returns null.
        if (miseensceneScreenObj.TryGetValue(name, out miseensceneScreenList))
        {
            for (int i = 0; i < miseensceneScreenList.Count; ++i)
            {
                if (miseensceneScreenList[i].isActive == false)
                {
                    miseensceneScreenList[i].Show();

                    return miseensceneScreenList[i];
                }
            }
            string countErrorString = string.Format("{0} : {1} 카운트를 초과 하였습니다", name, miseensceneScreenList.Count);
            ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, countErrorString);
            return null;
        }
        // Reached when the type was never spawned or registered, or was destroyed since.
        string typeErrorString = string.Format("생성되지 않은 타입 입니다. {0} : {1}", name.GetType().Name, name);
        ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, typeErrorString);
        return null;
    }

    /// <summary>
    /// 자식들 모두 삭제(청소)
    /// </summary>
    public void ClearAllComponents()
    {
        if (miseensceneScreenObj.Count > 0)
        {
            // Each list is emptied in place while the dictionary is only read, and the dictionary
            // itself is cleared after the loop.
            var e = miseensceneScreenObj.Values.GetEnumerator();
            while (e.MoveNext())
            {
                miseensceneScreenList = e.Current;
                for (int i = 0; i < miseensceneScreenList.Count; i++)
                {
                    // Entries whose object is already gone are skipped rather than destroyed
                    // again.
                    if (miseensceneScreenList[i] != null && miseensceneScreenList[i].gameObject != null)
                    {
                        Destroy(miseensceneScreenList[i].gameObject);
                        miseensceneScreenList[i] = null;
                    }
                }
                miseensceneScreenList.Clear();
            }
            miseensceneScreenList = null;
            miseensceneScreenObj.Clear();
        }
    }

    /// <summary>
    /// 해당 타입의 오브젝트 모두 삭제
    /// </summary>
    void DestroyComponents(MiseensceneScreenComponent.MiseensceneScreenType type)
    {
        // Removing the key after clearing means later lookups of this type fail until it is
        // spawned again.
        if (miseensceneScreenObj.TryGetValue(type, out miseensceneScreenList))
        {
            for (int i = 0; i < miseensceneScreenList.Count; i++)
            {
                if (miseensceneScreenList[i] != null && miseensceneScreenList[i].gameObject != null)
                {
                    Destroy(miseensceneScreenList[i].gameObject);
                    miseensceneScreenList[i] = null;
                }
            }
            miseensceneScreenList.Clear();
            miseensceneScreenObj.Remove(type);
        }
    }
}
