/*
 * Keeps a reusable pool of UpgradeNameComponent objects under this manager. SpawnUpgradeNames
 * empties the pool, then instantiates pMaxCount copies of the prefab named by the battle
 * scriptable. Each copy is registered hidden and parented here. GetFreeUpgradeName hands out the
 * first hidden entry with its text set, so hiding an entry returns it to the pool.
 * ClearUpgradeNames destroys every pooled GameObject.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public class BattleUpgradeNameManager : PELRINEXMonoSingleton<BattleUpgradeNameManager>
{
    /// <summary>
    /// 강화 이름 리스트
    /// </summary>
    private List<UpgradeNameComponent> m_upgradeNameComponentList = new List<UpgradeNameComponent>();

    protected override void OnSingletonDestroy()
    {
        ClearUpgradeNames();
    }

    /// <summary>
    /// 리스트 생성
    /// </summary>
    /// <param name="pMaxCount"></param>
    public void SpawnUpgradeNames(int pMaxCount)
    {
        // The old pool is destroyed first, so repeated calls replace the pool instead of growing
        // it.
        ClearUpgradeNames();

        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        string resourcePath = battleScriptable.UpgradeNamePath;
        // With no path, the method stops after reporting the error and the pool stays empty.
        if (string.IsNullOrEmpty(resourcePath))
        {
            string message = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        GameObject upgradeNameComponentPrefab = UiHelper.LoadResource<GameObject>(resourcePath);
        UpgradeNameComponent upgradeNameComponent = null;
        GameObject placementGameObject = null;
        // A pMaxCount of zero or less creates nothing, and every later GetFreeUpgradeName call
        // then reports an error and returns null.
        for (int i = 0; i < pMaxCount; i++)
        {
            placementGameObject = GameObject.Instantiate(upgradeNameComponentPrefab);
            upgradeNameComponent = placementGameObject.GetComponent<UpgradeNameComponent>();
            if (upgradeNameComponent == null)
            {
                upgradeNameComponent = placementGameObject.AddComponent<UpgradeNameComponent>();
            }
            RegisterUpgradeName(upgradeNameComponent);
        }
    }

    /// <summary>
    /// 컴포넌트 등록
    /// </summary>
    /// <param name="pUpgradeNameComponent"></param>
    public void RegisterUpgradeName(UpgradeNameComponent pUpgradeNameComponent)
    {
        if (pUpgradeNameComponent == null)
        {
            return;
        }

        // Hiding and reparenting happen before the duplicate check, so a component that is already
        // registered is still reset to hidden under this manager but is not listed twice.
        pUpgradeNameComponent.Hide();
        pUpgradeNameComponent.AttachTo(transform, false);

        for (int i = 0; i < m_upgradeNameComponentList.Count; i++)
        {
            if (m_upgradeNameComponentList[i].Equals(pUpgradeNameComponent) == true)
            {
                return;
            }
        }

        m_upgradeNameComponentList.Add(pUpgradeNameComponent); 
    }

    /// <summary>
    /// 이름 할당 후 반환
    /// </summary>
    /// <param name="pGroupName"></param>
    /// <param name="pName"></param>
    /// <returns></returns>
    public UpgradeNameComponent GetFreeUpgradeName(int pGroupName, string pName)
    {
        for (int i = 0; i < m_upgradeNameComponentList.Count; i++)
        {
            // The first inactive entry wins, so lower list positions are reused first.
            if (m_upgradeNameComponentList[i].isActive == false)
            {
                m_upgradeNameComponentList[i].Show();
                m_upgradeNameComponentList[i].SetUpgradeText(pGroupName, pName);
                return m_upgradeNameComponentList[i];
            }
        }

        // Reached only when every pooled entry is active; the message reports the pool size.
        string message = string.Format("Upgrade Name {0} 카운트를 초과 하였습니다", m_upgradeNameComponentList.Count);
        ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
        return null;

    }

    /// <summary>
    /// 강화 이름 리스트 제거
    /// </summary>
    public void ClearUpgradeNames()
    {
        if (m_upgradeNameComponentList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < m_upgradeNameComponentList.Count; i++)
        {
            if (m_upgradeNameComponentList[i] != null && m_upgradeNameComponentList[i].gameObject != null)
            {
                GameObject.Destroy(m_upgradeNameComponentList[i].gameObject);
                // Slots are nulled before Clear so that no reference to a destroyed object stays
                // in the list.
                m_upgradeNameComponentList[i] = null;
            }
        }

        m_upgradeNameComponentList.Clear();
    }
}
