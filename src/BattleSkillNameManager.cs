/*
 * Keeps a fixed-size pool of skill-name display objects built from one prefab. Init fills the
 * pool, AcquireSkillName hands out the first inactive entry, and RegisterSkillName adds or
 * re-parents an entry under this manager. The pool never grows on demand: when every entry is
 * active, an error is reported and null is returned.
 */
using System.Collections.Generic;
using UnityEngine;

using PELRINEX.Libs;

public class BattleSkillNameManager : PELRINEXMonoSingleton<BattleSkillNameManager>
{
    /// <summary>
    /// Holds every pooled entry, active or not. Entries are parented under this manager's
    /// transform.
    /// </summary>
    private List<SkillNameComponent> _skillNameCompList = new List<SkillNameComponent>();

    protected override void OnSingletonDestroy()
    {
        ClearSkillNameList();
    }

    public void Init(int preMakeCount)
    {
        // 기존 게임오브젝트 모두 제거
        ClearSkillNameList();

        // 프리팹을 만든다.(SkillNamComponent) 붙은거
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        string bgPath = battleScriptable.SkillNamePaths.bgPath;

        // With no path, the error is reported and the pool stays empty, because it was already
        // cleared above. Every later acquire then returns null.
        if (string.IsNullOrEmpty(bgPath))
        {
            string message = string.Format("리소스 경로가 없습니다");

            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                ErrorProcessManager.ErrorCategory.ResourceLoad,
                message,
                1
                );
            return;
        }

        GameObject skillNameTempObj = UiHelper.Load<GameObject>(bgPath);

        // The prefab is loaded once and copied preMakeCount times. A SkillNameComponent is added
        // when the prefab lacks one, so each copy can join the pool.
        for (int i = 0; i < preMakeCount; i++)
        {
            GameObject skillNameObj = GameObject.Instantiate(skillNameTempObj);
            SkillNameComponent skillNameComp = skillNameObj.GetComponent<SkillNameComponent>();
            if (skillNameComp == null)
            {
                skillNameComp = skillNameObj.AddComponent<SkillNameComponent>();
            }
            RegisterSkillName(skillNameComp);
        }
    }
    public void RegisterSkillName(SkillNameComponent skillNameComp)
    {
        if(skillNameComp == null)
        {
            return;
        }

        // Hiding and re-parenting happen before the duplicate check. A component that is already
        // in the pool is still reset and moved, but is not added a second time.
        skillNameComp.Hide();
        skillNameComp.SetParentTransform(transform, false);

        for(int i=0;i<_skillNameCompList.Count; ++i)
        {
            if(_skillNameCompList[i].Equals(skillNameComp))
            {
                return;
            }
        }

        _skillNameCompList.Add(skillNameComp);
    }
    /// <summary>
    /// Scans in list order and uses the first entry whose isActive is false, calling Show before
    /// ShowSkill. Callers must handle a null result when the pool is exhausted.
    /// </summary>
    public SkillNameComponent AcquireSkillName(int skillIdx)
    {
        for (int i = 0; i < _skillNameCompList.Count; ++i)
        {
            if (!_skillNameCompList[i].isActive)
            {
                _skillNameCompList[i].Show();
                _skillNameCompList[i].ShowSkill(skillIdx);
                return _skillNameCompList[i];
            }
        }

        string message = string.Format("Skill Name {0} 카운트를 초과 하였습니다", _skillNameCompList.Count);

        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
            ErrorProcessManager.ErrorCategory.Unknown,
            message,
            1
            );

        return null;
    }
    public void ClearSkillNameList()
    {
        if (_skillNameCompList.Count == 0)
            return;

        for(int i=0;i<_skillNameCompList.Count;++i)
        {
            // The null check uses Unity's overloaded comparison, so entries whose objects were
            // already destroyed are skipped. The list is emptied afterwards in any case.
            if (_skillNameCompList[i] != null && _skillNameCompList[i].gameObject != null)
            {
                Destroy(_skillNameCompList[i].gameObject);
                _skillNameCompList[i] = null;
            }
        }
        _skillNameCompList.Clear();
    }
}
