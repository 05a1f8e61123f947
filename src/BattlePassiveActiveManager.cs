/*
 * Pools the awaken passive display objects as children of this singleton. CreatePassiveActive
 * destroys any existing pool and instantiates the requested count from the battle scriptable's
 * path. Each instance is hidden and attached through RegisterPassive. GetInactivePassive then
 * shows the first inactive one with the skill for a given encounter group, and it returns null
 * with an error once all are in use.
 */
using System.Collections.Generic;
using UnityEngine;
using PELRINEX;
using PELRINEX.Libs;

public class BattlePassiveActiveManager : PELRINEXMonoSingleton<BattlePassiveActiveManager>
{
    /// <summary>
    /// Pool kept in registration order; GetInactivePassive scans it from the front.
    /// </summary>
    List<PassiveActiveComponent> heroNameList = new List<PassiveActiveComponent>();

    protected override void OnSingletonDestroy()
    {
        ClearAllPassives();
    }

    public void CreatePassiveActive(int screenCount)
    {
        // Clearing first makes the pool size equal to the latest screenCount instead of growing
        // across calls.
        ClearAllPassives();

        var scriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        string resourcePath = scriptable.AwakenActivePath;

        if (string.IsNullOrEmpty(resourcePath))
        {
            string resourceErrorString = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.ResourceLoad, resourceErrorString);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(resourcePath);

        // With screenCount 0 the pool stays empty, and every GetInactivePassive call then reports
        // an error.
        for (int i = 0; i < screenCount; ++i)
        {
            GameObject gameObj = GameObject.Instantiate(prefab);
            PassiveActiveComponent component = gameObj.GetComponent<PassiveActiveComponent>();

            if (component == null)
            {
                component = gameObj.AddComponent<PassiveActiveComponent>();
            }
            RegisterPassive(component);
        }
    }

    /// <summary>
    /// 오브젝트를 비활성화하여 리스트에 등록
    /// </summary>
    /// <param name="component"> 등록할 컴포넌트 </param>
    public void RegisterPassive(PassiveActiveComponent component)
    {
        if (component == null)
        {
            return;
        }

        // Hiding and attaching happen before the duplicate check, so re-registering a listed
        // component only resets it.
        component.Hide();
        component.AttachTo(this.transform, false);

        for (int i = 0; i < heroNameList.Count; i++)
        {
            if (heroNameList[i].Equals(component) == true)
            {
                return;
            }
        }
        heroNameList.Add(component);
    }

    /// <summary>
    /// 만들어져 있는 오브젝트 중 비활성 상태인 것을 object pool 처럼 활성화하고 이름을 설정하여 반환.
    /// 없으면 에러 처리 후 null 반환
    /// </summary>
    /// <param name="encounterMonsterGroup"></param>
    /// <returns></returns>
    public PassiveActiveComponent GetInactivePassive(int encounterMonsterGroup)
    {
        for (int i = 0; i < heroNameList.Count; ++i)
        {
            if (heroNameList[i].isActive == false)
            {
                // Show runs before ShowSkill, and the returned component stays taken until its
                // isActive is false again.
                heroNameList[i].Show();
                heroNameList[i].ShowSkill(encounterMonsterGroup);
                return heroNameList[i];
            }
        }

        string countErrorString = string.Format("Awaken Passive Name {0} 카운트를 초과 하였습니다", heroNameList.Count);
        ErrorProcessManager.Instance.ErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, countErrorString);
        return null;
    }

    /// <summary>
    /// 자식들 모두 삭제(청소)
    /// </summary>
    public void ClearAllPassives()
    {
        if (heroNameList.Count > 0)
        {
            for (int i = 0; i < heroNameList.Count; i++)
            {
                // Entries whose object is already destroyed are skipped, and the list is cleared
                // afterwards either way.
                if (heroNameList[i] != null && heroNameList[i].gameObject != null)
                {
                    Destroy(heroNameList[i].gameObject);
                    heroNameList[i] = null;
                }
            }
            heroNameList.Clear();
        }
    }
}
