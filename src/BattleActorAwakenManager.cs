/*
 * Pools AwakenActorView objects in a fixed-size list filled by CreatePool. Acquire shows and
 * unparents the first view whose isActive is false. Release hides a view, reattaches it under this
 * manager and adds it only if it is not already listed.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;

/// <summary>
/// 배틀 액터 각성 관리 매니저
/// </summary>
public class BattleActorAwakenManager : PELRINEXMonoSingleton<BattleActorAwakenManager>
{
    //--------------------------------------------------------------------------------------------------
    #region member variable
    private List<AwakenActorView> m_ListAwaken = new List<AwakenActorView>();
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
            var actor = new AwakenActorView();
            actor.Create();
            // Release puts the new view into its pooled state, hidden and parented here, and adds
            // it to the list.
            Release(actor);
        }
    }

    public void Release(AwakenActorView inGenerator)
    {
        if (inGenerator == null)
            return;

        inGenerator.Hide();
        inGenerator.AttachTo(transform, false);

        // Views are matched by Equals, so returning a view that is already in the list just
        // re-hides and reparents it.
        for (int i = 0; i < m_ListAwaken.Count; i++)
        {
            if (m_ListAwaken[i].Equals(inGenerator) == true)
                return;
        }

        m_ListAwaken.Add(inGenerator);
    }

    public AwakenActorView Acquire()
    {
        for (int i = 0; i < m_ListAwaken.Count; i++)
        {
            if (m_ListAwaken[i].isActive == false)
            {
                m_ListAwaken[i].Show();
                m_ListAwaken[i].AttachTo(null, false);
                return m_ListAwaken[i];
            }
        }

        // Only reached when every pooled view is in use. The error is logged, and null goes back
        // instead of a new view being made.
        string messages = string.Format("{0} 카운트를 초과 하였습니다", m_ListAwaken.Count);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.LogErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, messages
            , 1);

        return null;
    }

    public void ClearAll()
    {
        if (m_ListAwaken.Count > 0)
        {
            for (int i = 0; i < m_ListAwaken.Count; i++)
            {
                // Views are released and their slots nulled before Clear. This also runs at the
                // start of CreatePool, so a second CreatePool call discards the first pool.
                m_ListAwaken[i].Release();
                m_ListAwaken[i] = null;
            }

            m_ListAwaken.Clear();
        }
    }
    #endregion

    #region public functions
    #endregion
}
