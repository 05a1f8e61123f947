/*
 * Pools ClassActorView objects. CreatePool creates a set number of views and routes each one
 * through Release, which deactivates it and parents it under this manager. Acquire activates and
 * unparents the first view whose isActive is false, or logs an error and returns null when none is
 * free.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;

/// <summary>
/// 배틀 액터 클래스 관리 매니저
/// </summary>
public class BattleActorClassManager : PELRINEXMonoSingleton<BattleActorClassManager>
{
    //--------------------------------------------------------------------------------------------------
    #region member variable
    private List<ClassActorView> m_ListBattleActorClass = new List<ClassActorView>();
    #endregion

    //--------------------------------------------------------------------------------------------------
    #region private functions & Mono event
    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }

    public void CreatePool(int inMount)
    {
        // Emptying first means the pool afterwards holds exactly inMount new views, never old ones
        // mixed in.
        ClearAll();

        for (int ii = 0; ii < inMount; ii++)
        {
            var actor = new ClassActorView();
            actor.Create();
            Release(actor);
        }
    }

    public void Release(ClassActorView inGenerator)
    {
        if (inGenerator == null)
            return;

        inGenerator.Deactivate();
        inGenerator.SetParent(transform, false);

        for (int i = 0; i < m_ListBattleActorClass.Count; i++)
        {
            // The Equals scan makes the list behave like a set, so a double Release adds no second
            // entry. The scan also keeps Release linear in pool size.
            if (m_ListBattleActorClass[i].Equals(inGenerator) == true)
                return;
        }

        m_ListBattleActorClass.Add(inGenerator);
    }

    public ClassActorView Acquire()
    {
        for (int i = 0; i < m_ListBattleActorClass.Count; i++)
        {
            if (m_ListBattleActorClass[i].isActive == false)
            {
                m_ListBattleActorClass[i].Activate();
                // Passing null as parent moves the view to the scene root, out from under the
                // manager.
                m_ListBattleActorClass[i].SetParent(null, false);
                return m_ListBattleActorClass[i];
            }
        }

        // Example: with a pool of 4 all in use, the message carries 4 and the method returns null.
        string messages = string.Format("{0} 카운트를 초과 하였습니다", m_ListBattleActorClass.Count);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.LogErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, messages
            , 1);

        return null;
    }

    public void ClearAll()
    {
        if (m_ListBattleActorClass.Count > 0)
        {
            for (int i = 0; i < m_ListBattleActorClass.Count; i++)
            {
                // The view's own Release runs first, then its slot is nulled before the list is
                // cleared.
                m_ListBattleActorClass[i].Release();
                m_ListBattleActorClass[i] = null;
            }

            m_ListBattleActorClass.Clear();
        }
    }
    #endregion

    #region public functions
    #endregion
}
