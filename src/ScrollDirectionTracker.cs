using System;
using UnityEngine;

/// <summary>
/// 스크롤 관련된 정보를 담아주는 클래스
/// </summary>
public class ScrollDirectionTracker
{
    /// <summary> 스크롤 방향 (Horizontal - Vertical) : 스크롤 뷰 방향 </summary>
    private Direction currentDirection = Direction.NOT;
    /// <summary> 체크 방향 (Begin - End) : 스크롤 시작 지점과 방향</summary>
    private Direction previousDirection = Direction.NOT;

    /// <summary>
    /// 스크롤 Begin 체크
    /// </summary>
    public bool Evaluate(Direction current, Direction previous)
    {
        // Both values are replaced on every call, so nothing carries over between calls.
        currentDirection = current;
        previousDirection = previous;

        return IsScrollEnd();
    }

    /// <summary>
    /// 스크롤 끝에 도달했는지 확인
    /// </summary>
    /// <returns>스크롤 끝에 도달하면 true, 끝에 도달하지 못했으면 false</returns>
    private bool IsScrollEnd()
    {
        if (!IsAtEnd())
            return false;

        // Runs on every call that reports the end, so each one pays for an asset unload and a full
        // collection.
        ReleaseResources();
        Debug.Log("--- Scroll End ---");

        return true;
    }

    /// <summary>
    /// 스크롤 begin 체크
    /// </summary>
    private bool IsAtEnd()
    {
        // True only when a check direction is given and the axis is Direction.NOT.
        if (previousDirection == Direction.NOT)
            return false;

        if (currentDirection != Direction.NOT)
            return false;

        return true;
    }

    /// <summary>
    /// 스크롤 끝이면 실행할 항목들
    /// </summary>
    private void ReleaseResources()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

}
