/*
 * Pools `ElementAttack` objects used as battle targets in one flat list. `CreateTargets` despawns
 * the existing pool, then spawns and registers `count` new targets. Registration hides each
 * target, parents it under this object and skips duplicates. `TakeInactiveTarget` shows and
 * detaches the first target whose `isActive` is false. `ReleaseAll`, also run on singleton
 * destroy, despawns all targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 타겟 관리 클래스
/// </summary>
public class BattleActorTargetManager : PELRINEXMonoSingleton<BattleActorTargetManager>
{
    /// <summary>
    /// 타겟 관리 리스트
    /// </summary>
    private List<ElementAttack> targets = new List<ElementAttack>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 타겟 정보 생성
    /// </summary>
    public void CreateTargets(int count)
    {
        // Clearing first means repeated calls replace the pool rather than growing it.
        ReleaseAll();

        for (int i = 0; i < count; ++i)
        {
            var target = new ElementAttack();
            target.Spawn();
            RegisterTarget(target);
        }
    }

    /// <summary>
    /// 타겟 정보 저장
    /// </summary>
    public void RegisterTarget(ElementAttack target)
    {
        if(null == target )
        {
            return;
        }

        // Hide and reparent run even for a target already in the list.
        target.Hide();
        target.SetParent(transform, false);

        for (int i = 0; i < targets.Count; ++i)
        {
            if(targets[i].Equals(target))
            {
                return;
            }
        }
        targets.Add(target);
    }

    /// <summary>
    /// 타겟 정보 가져오기
    /// </summary>
    /// <returns>The actor target.</returns>
    public ElementAttack TakeInactiveTarget()
    {
        for (int i = 0; i < targets.Count; ++i)
        {
            // Linear search in registration order for a target whose `isActive` is false.
            if (!targets[i].isActive)
            {
                targets[i].Show();
                targets[i].SetParent(null, false);
                return targets[i];
            }
        }

        // With no inactive target, or an empty list, the warning is reported and null returned.
        string warningMessage = $"{targets.Count} 카운트를 초과 하였습니다";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   warningMessage,
                                                                   1);
        return null;
    }

    public void ReleaseAll()
    {
        if (0 != targets.Count)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                // Targets are despawned and the list cleared without nulling each slot first.
                targets[i].Despawn();
            }
            targets.Clear();
        }
    }
}
