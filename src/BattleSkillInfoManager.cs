/*
 * Keeps a pool of skill-info UI objects parented under this singleton. SpawnSkillInfos rebuilds
 * the pool from the prefab at BattleScriptable.SkillInfoPath. GetAvailableSkillInfo shows and
 * returns the first inactive entry, and ClearSkillInfos destroys every pooled object. An entry
 * becomes available again only once its isActive is false.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleSkillInfoManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattleSkillInfoManager>
{
    private List<SkillInfoComponent> skillInfoList = new List<SkillInfoComponent>();

    /// <summary>
    /// Destroys the pooled objects when the singleton goes away.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        ClearSkillInfos();
    }

#region Public
    public void SpawnSkillInfos(int count)
    {
        // Clearing first means repeated calls replace the pool instead of adding to it.
        ClearSkillInfos();

        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        string resPath = battleScriptable.SkillInfoPath;
        if( string.IsNullOrEmpty(resPath) == true )
        {
            string errorMsg = string.Format("리소스 경로가 없습니다");

            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, errorMsg, 1);
            return;
        }

        // The prefab is loaded once and instantiated count times. A count of zero or less leaves
        // the pool empty.
        GameObject getPrefab = UiHelper.LoadResource<GameObject>(resPath);

        for (int i = 0; i < count; i++)
        {
            GameObject spawnObj = GameObject.Instantiate(getPrefab);
            
            SkillInfoComponent getComp = spawnObj.GetComponent<SkillInfoComponent>();
            if (getComp == null)
            {
                getComp = spawnObj.AddComponent<SkillInfoComponent>();
            }

            RegisterSkillInfo(getComp);
        }
    }

    public void RegisterSkillInfo(SkillInfoComponent skillInfo)
    {
        if (skillInfo == null)
        {
            return;
        }

        // Hiding and reparenting happen before the duplicate check, so registering an existing
        // entry again still resets it.
        skillInfo.Hide();
        skillInfo.SetParentTransform(transform, false);

        for (int i = 0; i < skillInfoList.Count; i++)
        {
            if (skillInfoList[i].Equals(skillInfo) == true)
            {
                return;
            }
        }

        skillInfoList.Add(skillInfo);
    }

    public SkillInfoComponent GetAvailableSkillInfo(int skillName, int stringIndex)
    {
        // The scan returns the first inactive entry in registration order. If every entry is
        // active, it reports an error and returns null.
        for (int i = 0; i < skillInfoList.Count; i++)
        {
            if (skillInfoList[i].isActive == false)
            {
                skillInfoList[i].Show();
                skillInfoList[i].ShowSkill(skillName, stringIndex);
                return skillInfoList[i];
            }
        }

        string errorMsg = string.Format("Skill Name {0} 카운트를 초과 하였습니다", skillInfoList.Count);

        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errorMsg, 1);

        return null;
    }

    public void ClearSkillInfos()
    {
        if(skillInfoList.Count <= 0 )
        {
            return;
        }

        for ( int i = 0; i < skillInfoList.Count; i++ )
        {
            // A Unity null check skips entries whose objects were already destroyed elsewhere.
            if ( skillInfoList[i] != null && skillInfoList[i].gameObject != null )
            {
                GameObject.Destroy(skillInfoList[i].gameObject);

                skillInfoList[i] = null;
            }
        }

        skillInfoList.Clear();
        
    }
#endregion
}
