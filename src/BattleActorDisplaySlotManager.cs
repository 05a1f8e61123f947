/*
 * Pools BattleEffectPool objects, each of which is set up for three effect kinds and parented to
 * this manager's transform. Unlike the view pools, availability is the isUse flag, which Acquire
 * sets and Release clears, and nothing is shown, hidden or reparented here. ClearAll calls
 * ReleaseAll on each entry.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;


/// <summary>
/// 배틀 액터 이펙트 화면 관리 매니저
/// </summary>
public class BattleActorDisplaySlotManager : PELRINEXMonoSingleton<BattleActorDisplaySlotManager>
{
    //--------------------------------------------------------------------------------------------------
    #region member variable
    private List<BattleEffectPool> m_ListDisplaySlot = new List<BattleEffectPool>();
    #endregion

    //--------------------------------------------------------------------------------------------------
    #region private functions & Mono event
    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }

    /// <summary> 개수만큼 더미 데이터 생성 </summary>
    public void CreatePool(int inMount)
    {
        ClearAll();

        for (int ii = 0; ii < inMount; ii++)
        {
            // 연출용 텍스트스크린 관리자 생성
            var displaySlot = new BattleEffectPool();
            // The parent is set before Initialize runs, so the effects each Initialize call sets
            // up have it available.
            displaySlot.parentTransform = transform;
            // Damage, SpellInfo and Judge are each initialized on the same pool object, so one
            // acquired slot serves all three kinds.
            displaySlot.Initialize(BattleEffectPool.EffectKind.Damage);
            displaySlot.Initialize(BattleEffectPool.EffectKind.SpellInfo);
            displaySlot.Initialize(BattleEffectPool.EffectKind.Judge);
            Release(displaySlot);
        }
    }

    /// <summary> 컨테이너에 담기 </summary>
    public void Release(BattleEffectPool inGenerator)
    {
        if (inGenerator == null)
            return;

        // The flag is cleared before the duplicate check, so a slot already in the list still
        // becomes free again.
        inGenerator.isUse = false;

        for (int i = 0; i < m_ListDisplaySlot.Count; i++)
        {
            if (m_ListDisplaySlot[i].Equals(inGenerator) == true)
                return;
        }

        m_ListDisplaySlot.Add(inGenerator);
    }

    public BattleEffectPool Acquire()
    {
        for (int i = 0; i < m_ListDisplaySlot.Count; i++)
        {
            if (m_ListDisplaySlot[i].isUse == false)
            {
                // Marking the slot in use before returning it stops the next Acquire from handing
                // out the same slot.
                m_ListDisplaySlot[i].isUse = true;
                return m_ListDisplaySlot[i];
            }
        }

        // The message names this manager through its ToString and gives the pool size. Example:
        // with 5 slots all in use, it carries 5 and the method returns null.
        string messages = string.Format("{0} 에서 {1} 카운트를 초과 하였습니다", this, m_ListDisplaySlot.Count);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.LogErrorProcess(ErrorProcessManager.ErrorCategory.Unknown, messages
            , 1);

        return null;
    }

    public void ClearAll()
    {
        if (m_ListDisplaySlot.Count > 0)
        {
            for (int i = 0; i < m_ListDisplaySlot.Count; i++)
            {
                // The null check skips any entry that is already null before ReleaseAll is called.
                if (m_ListDisplaySlot[i] != null)
                {
                    m_ListDisplaySlot[i].ReleaseAll();
                    m_ListDisplaySlot[i] = null;
                }
            }

            m_ListDisplaySlot.Clear();
        }
    }
    #endregion

    #region public functions
    #endregion
}
