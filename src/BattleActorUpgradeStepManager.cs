/*
 * Pools `UpgradeStep` objects for actor upgrade levels in one flat list. `CreateSteps` releases
 * the current pool, then creates and registers `count` new steps. `RegisterStep` deactivates a
 * step, parents it under this object and adds it once. `TakeInactiveStep` activates and detaches
 * the first step whose `isActive` is false. `ReleaseAll` releases every step and runs on singleton
 * destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 액터 강화도 관리 클래스
/// </summary>
public class BattleActorUpgradeStepManager : PELRINEXMonoSingleton<BattleActorUpgradeStepManager>
{
    /// <summary>
    /// 강화도 관리 리스트
    /// </summary>
    private List<UpgradeStep> steps = new List<UpgradeStep>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 강화도 정보 생성
    /// </summary>
    public void CreateSteps(int count)
    {
        // The pool is rebuilt, not extended, so its size afterwards equals `count`. Zero or
        // negative leaves it empty.
        ReleaseAll();

        for (int i = 0; i < count; ++i)
        {
            var step = new UpgradeStep();
            step.Create();
            RegisterStep(step);
        }
    }

    /// <summary>
    /// 강화도 정보 저장
    /// </summary>
    public void RegisterStep(UpgradeStep step)
    {
        if(null == step )
        {
            return;
        }

        // Steps use `Deactivate`/`Activate` rather than `Hide`/`Show`, and this runs even when the
        // step turns out to be a duplicate.
        step.Deactivate();
        step.SetParent(transform, false);

        for (int i = 0; i < steps.Count; ++i)
        {
            if(steps[i].Equals(step))
            {
                return;
            }
        }

        steps.Add(step);
    }

    /// <summary>
    /// 강화도 정보 가져오기
    /// </summary>
    /// <returns>The actor upgrade step.</returns>
    public UpgradeStep TakeInactiveStep()
    {
        for (int i = 0; i < steps.Count; ++i)
        {
            // Hands out the first step in registration order whose `isActive` is false.
            if (!steps[i].isActive)
            {
                steps[i].Activate();
                steps[i].SetParent(null, false);
                return steps[i];
            }
        }

        // Reported when every step is active or none exist; null is returned.
        string warningMessage = $"{steps.Count} 카운트를 초과 하였습니다";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   warningMessage,
                                                                   1);
        return null;
    }

    public void ReleaseAll()
    {
        if (0 != steps.Count)
        {
            for (int i = 0; i < steps.Count; ++i)
            {
                // Each step is released and its slot nulled, then the list is cleared.
                steps[i].Release();
                steps[i] = null;
            }
            steps.Clear();
        }
    }
}
