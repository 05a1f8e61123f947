/*
 * Pools AwakenFxView objects that are built up front and handed out on request. A returned view is
 * deactivated and parented under this manager, and a handed-out one is activated and unparented.
 * The class carries an Obsolete attribute, so code that references it gets compiler warnings.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;

/// <summary>
/// 배틀 액터 각성 관리 매니저
/// </summary>
[System.Obsolete("이름 변경")]
public class BattleActorAwakenFxManager : PELRINEXMonoSingleton<BattleActorAwakenFxManager>
{
    //--------------------------------------------------------------------------------------------------
    #region member variable
    private List<AwakenFxView> m_ListAwakenFx = new List<AwakenFxView>();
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
            var actor = new AwakenFxView();
            // Each new view goes straight through Release, which deactivates it and adds it, so a
            // fresh pool starts with every view free. An inMount of 0 leaves an empty pool in
            // which every Acquire fails.
            actor.Create();
            Release(actor);
        }
    }

    public void Release(AwakenFxView inGenerator)
    {
        if (inGenerator == null)
            return;

        inGenerator.Deactivate();
        inGenerator.SetParent(transform, false);

        for (int i = 0; i < m_ListAwakenFx.Count; i++)
        {
            // The duplicate check means Release can be called on a view already in the list
            // without growing the pool.
            if (m_ListAwakenFx[i].Equals(inGenerator) == true)
                return;
        }

        m_ListAwakenFx.Add(inGenerator);
    }

    public AwakenFxView Acquire()
    {
        for (int i = 0; i < m_ListAwakenFx.Count; i++)
        {
            if (m_ListAwakenFx[i].isActive == false)
            {
                m_ListAwakenFx[i].Activate();
                m_ListAwakenFx[i].SetParent(null, false);
                return m_ListAwakenFx[i];
            }
        }

        string messages = string.Format("{0} 카운트를 초과 하였습니다", m_ListAwakenFx.Count);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.LogErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, messages
            , 1);

        // Callers must handle null here, because the pool never grows past the size given to
        // CreatePool.
        return null;
    }

    public void ClearAll()
    {
        if (m_ListAwakenFx.Count > 0)
        {
            for (int i = 0; i < m_ListAwakenFx.Count; i++)
            {
                // Every entry, free or handed out, gets its own Release before the list is
                // emptied.
                m_ListAwakenFx[i].Release();
            }
            m_ListAwakenFx.Clear();
        }
    }
    #endregion

    #region public functions
    #endregion
}
