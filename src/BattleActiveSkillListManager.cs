/*
 * Keeps one CombatSlot list per SkillListPhase in a dictionary, so each battle phase's skills can
 * be filled, read and emptied separately. Adding and reading create a phase's list on first use.
 * ClearList empties one list, while ClearDictionary and ClearAll drop every list.
 * m_ListAllSkillInfo is scratch storage: each lookup overwrites it with the list it found, or with
 * null when the phase is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;


/// <summary>
/// 배틀 액티브 스킬 리스트 관리 매니저
/// </summary>
public class BattleActiveSkillListManager : PELRINEXMonoSingleton<BattleActiveSkillListManager>
{
    //--------------------------------------------------------------------------------------------------
    /// <summary>
    /// StageFirstParty : 스테이지 스킬
    /// PhaseStartFirstParty : 페이즈돌입시 세팅된 스킬 사용.
    /// PhaseTurnCaster : StructActor 의 SkillCoroutine.. (패시브 등.) 
    /// PhaseTurnManager : PhaseTurnManager 의 TableSkillInfo  (패시브 등.)
    /// PhaseTurnSkillFirstParty : 살아있는 액터의 턴스킬 SkillInfo 확인
    /// PhaseNormalSkillFirstParty : 살아있는 액터의 일반공격 SkillInfo 확인
    /// PhaseUltimateSkillFirstParty : 살아있는 액터의 궁극기 SkillInfo 확인
    /// PhaseAwakenSkillFirstParty : 살아있는 액터의 각성스킬 SkillInfo 확인
    /// PhaseAIFirstParty : (미확인)
    /// </summary>
    public enum SkillListPhase
    {
        /// <summary>
        /// Values count up from 0 in first-party/second-party pairs. PhaseTurnManager and
        /// PhaseTurnCaster are the exception and have no party counterpart.
        /// </summary>
        StageFirstParty = 0,
        StageSecondParty,

        PhaseStartFirstParty,
        PhaseStartSecondParty,

        PhaseTurnManager,
        PhaseTurnCaster,
        PhaseTurnSkillFirstParty,
        PhaseTurnSkillSecondParty,

        PhaseNormalSkillFirstParty,
        PhaseNormalSkillSecondParty,

        PhaseUltimateSkillFirstParty,
        PhaseUltimateSkillSecondParty,

        PhaseAwakenSkillFirstParty,
        PhaseAwakenSkillSecondParty,

        PhaseAIFirstParty,
        PhaseAISecondParty,
    }

    //--------------------------------------------------------------------------------------------------
    private List<CombatSlot> m_ListAllSkillInfo;

    // 종료처리안하고 Clear만하므로 싱글톤인스턴스가 날라가므로 초기화 코드가 필요하다..... 
    private Dictionary<SkillListPhase, List<CombatSlot>> m_DicListSkillInfo = new Dictionary<SkillListPhase, List<CombatSlot>>();

    //--------------------------------------------------------------------------------------------------
    #region private functions & Mono event
    protected override void OnSingletonDestroy()
    {
        ClearAll();
    }

    public void ClearAll()
    {
        m_ListAllSkillInfo = null;
        m_DicListSkillInfo.Clear();
    }
    #endregion

    #region public functions
    //--------------------------------------------------------------------------------------------------
    public void ClearList(SkillListPhase inEType)
    {
        // The list is emptied but stays in the dictionary, so a list a caller got earlier from
        // GetSkills is emptied as well. An absent phase changes nothing except leaving the scratch
        // field null.
        if (m_DicListSkillInfo.TryGetValue(inEType, out m_ListAllSkillInfo))
        {
            m_ListAllSkillInfo.Clear();
        }
    }

    public void ClearDictionary()
    {
        m_DicListSkillInfo.Clear();
    }

    //--------------------------------------------------------------------------------------------------
    public void AddSkill(SkillListPhase inEType, CombatSlot inSkillInfo)
    {
        // TryGetValue both tests for the phase and loads its list into the scratch field, and the
        // final Add uses that field on either branch.
        if (m_DicListSkillInfo.TryGetValue(inEType, out m_ListAllSkillInfo))
        {

        }
        else
        {
            m_ListAllSkillInfo = new List<CombatSlot>();
            m_DicListSkillInfo.Add(inEType, m_ListAllSkillInfo);
        }
        m_ListAllSkillInfo.Add(inSkillInfo);
    }

    public void AddSkills(SkillListPhase inEType, List<CombatSlot> inSkillInfo)
    {
        // An empty input list adds nothing and does not create an entry for the phase. Example:
        // with no entry yet, adding [a, b] creates and registers [a] on the first pass, then finds
        // that list and appends b, giving [a, b].
        for (int i = 0; i < inSkillInfo.Count; i++)
        {
            if (m_DicListSkillInfo.TryGetValue(inEType, out m_ListAllSkillInfo))
            {
                m_ListAllSkillInfo.Add(inSkillInfo[i]);
            }
            else
            {
                m_ListAllSkillInfo = new List<CombatSlot>();
                m_ListAllSkillInfo.Add(inSkillInfo[i]);
                m_DicListSkillInfo.Add(inEType, m_ListAllSkillInfo);
            }
        }
    }

    public List<CombatSlot> GetSkills(SkillListPhase inEType)
    {
        // Never returns null, because a missing phase gets a new empty list registered. The caller
        // receives the stored list itself, so adding to it or clearing it changes the manager's
        // contents.
        if (m_DicListSkillInfo.TryGetValue(inEType, out m_ListAllSkillInfo) == false)
        {
            m_ListAllSkillInfo = new List<CombatSlot>();
            m_DicListSkillInfo.Add(inEType, m_ListAllSkillInfo);
        }
        return m_ListAllSkillInfo;
    }
    #endregion
}
