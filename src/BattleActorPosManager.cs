/*
 * Pools `BattleCardView` objects used as actor positions in one flat list. `CreatePositions`
 * unloads any existing views and loads exactly the requested number. `RegisterPosition` hides a
 * view, parents it under this object and adds it once. `TakeInactivePosition` shows and detaches
 * the first view whose `isActive` is false, or reports and returns null. `ReleaseAll` unloads all
 * views and also runs on singleton destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 액터 포지션 매니져 클래스
/// </summary>
public class BattleActorPosManager : PELRINEXMonoSingleton<BattleActorPosManager>
{
    /// <summary>
    /// 포지션 관리 리스트
    /// </summary>
    private List<BattleCardView> positions = new List<BattleCardView>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 포지션 생성
    /// </summary>
    public void CreatePositions(int count)
    {
        // The old pool is unloaded first, so after this call the pool holds exactly `count` views.
        // Zero or a negative count leaves it empty.
        ReleaseAll();

        for (int i = 0; i < count; ++i)
        {
            var position = new BattleCardView();
            position.Load();
            RegisterPosition(position);
        }
    }

    /// <summary>
    /// 포지션 정보 저장
    /// </summary>
    public void RegisterPosition(BattleCardView position)
    {
        if (null == position)
        {
            return;
        }

        position.Hide();
        position.SetParent(transform, false);

        for (int i = 0; i < positions.Count; ++i)
        {
            // `Equals` decides duplicates, so the same view registered twice occupies one slot.
            if (positions[i].Equals(position))
            {
                return;
            }
        }
        positions.Add(position);
    }

    /// <summary>
    /// 포지션 정보 가져오기
    /// </summary>
    /// <returns>The actor position.</returns>
    public BattleCardView TakeInactivePosition()
    {
        for (int i = 0; i < positions.Count; ++i)
        {
            // First inactive view in registration order is handed out.
            if (!positions[i].isActive)
            {
                positions[i].Show();
                positions[i].SetParent(null, false);
                return positions[i];
            }
        }

        // Reported when no view is inactive, including when the list is empty.
        string warningMessage = $"{positions.Count} 카운트를 초과 하였습니다";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   warningMessage,
                                                                   1);
        return null;
    }

    public void ReleaseAll()
    {
        if (0 != positions.Count)
        {
            for (int i = 0; i < positions.Count; ++i)
            {
                // Each view is unloaded and its slot nulled before the list is cleared.
                positions[i].Unload();
                positions[i] = null;
            }
            positions.Clear();
        }
    }
}
