/*
 * Pools AwakenExpView objects. CreatePool builds a fixed number up front, Acquire hands out the
 * first one whose isActive is false, and Release hides one and parents it back under this manager.
 * Views stay in the list while in use, so isActive alone marks which ones are free.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;

/// <summary>
/// 배틀 액터 각성 경험치 관리 매니저
/// </summary>
public class BattleActorAwakenExpManager : PELRINEXMonoSingleton<BattleActorAwakenExpManager>
{
    //--------------------------------------------------------------------------------------------------
    #region member variable
    private List<AwakenExpView> m_ListAwakenExp = new List<AwakenExpView>();
    #endregion

    //--------------------------------------------------------------------------------------------------
    #region private functions & Mono event
    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }

    public void CreatePool(int inMount)
    {
        ClearAll();

        for (int ii = 0; ii < inMount; ii++)
        {
            var actor = new AwakenExpView();
            actor.Create();
            Release(actor);
        }
    }

    public void Release(AwakenExpView inGenerator)
    {
        if (inGenerator == null)
            return;

        inGenerator.Hide();
        inGenerator.AttachTo(transform, false);

        for (int i = 0; i < m_ListAwakenExp.Count; i++)
        {
            // Equals stops a view that is already pooled from being added a second time, so
            // releasing it twice leaves one entry.
            if (m_ListAwakenExp[i].Equals(inGenerator) == true)
                return;
        }

        m_ListAwakenExp.Add(inGenerator);
    }

    public AwakenExpView Acquire()
    {
        for (int i = 0; i < m_ListAwakenExp.Count; i++)
        {
            if (m_ListAwakenExp[i].isActive == false)
            {
                m_ListAwakenExp[i].Show();
                m_ListAwakenExp[i].AttachTo(null, false);
                return m_ListAwakenExp[i];
            }
        }

        // Reached when no pooled view is free, and the count in the message is the pool size.
        // Example: after CreatePool(3) and three Acquire calls, a fourth call logs 3 and returns
        // null.
        string messages = string.Format("{0} 카운트를 초과 하였습니다", m_ListAwakenExp.Count);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.LogErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, messages
            , 1);

        return null;
    }

    public void ClearAll()
    {
        if (m_ListAwakenExp.Count > 0)
        {
            for (int i = 0; i < m_ListAwakenExp.Count; i++)
            {
                // Each view's own Release runs, including for views still handed out, because the
                // list holds those too. CreatePool calls this first, so rebuilding replaces the
                // whole pool.
                m_ListAwakenExp[i].Release();
                m_ListAwakenExp[i] = null;
            }

            m_ListAwakenExp.Clear();
        }
    }
    #endregion

    #region public functions
    #endregion
}
