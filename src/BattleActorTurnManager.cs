/*
 * Pools `ActionTurn` objects in separate lists per `CompanionActor.ActorType`. `CreateTurns`
 * unloads and removes only the given type's list, then builds `count` new turns for that type.
 * `RegisterTurn` hides each turn, parents it under this object and files it by the turn's own
 * `actorType` field, skipping duplicates. `TakeInactiveTurn` shows and detaches the first inactive
 * turn of a type. `ReleaseAll` unloads every type's turns; singleton destruction also calls it.
 * `turns` is a scratch reference overwritten by each lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 턴 관리 클래스
/// </summary>
public class BattleActorTurnManager : PELRINEXMonoSingleton<BattleActorTurnManager>
{
    /// <summary>
    /// 턴 관리 리스트
    /// </summary>
    private List<ActionTurn> turns;

    private Dictionary<CompanionActor.ActorType, List<ActionTurn>> turnMap = new Dictionary<CompanionActor.ActorType, List<ActionTurn>>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    public void CreateTurns(CompanionActor.ActorType actorType, int count)
    {
        // Only this actor type is cleared; other types keep their turns.
        ClearTurns(actorType);

        for (int i = 0; i < count; ++i)
        {
            var turn = new ActionTurn();
            turn.Setup(actorType);
            RegisterTurn(turn);
        }
    }

    public void RegisterTurn(ActionTurn turn)
    {
        if (null == turn)
        {
            return;
        }

        turn.Hide();
        turn.SetParent(transform, false);

        // The list is chosen from `turn.actorType` on the turn itself, not from a parameter.
        if (turnMap.TryGetValue(turn.actorType, out turns))
        {
            for (int i = 0; i < turns.Count; ++i)
            {
                if (turns[i].Equals(turn))
                {
                    return;
                }
            }

            turns.Add(turn);
        }
        else
        {
            turns = new List<ActionTurn>();
            turns.Add(turn);

            turnMap.Add(turn.actorType, turns);
        }
    }

    /// <summary>
    /// 타겟 턴 액터 정보 가져오기
    /// </summary>
    /// <returns>The actor target.</returns>
    public ActionTurn TakeInactiveTurn(CompanionActor.ActorType actorType)
    {
        // Returns the first turn in this type's list whose `isActive` is false, after showing it
        // and detaching it.
        if (turnMap.TryGetValue(actorType, out turns))
        {
            for (int i = 0; i < turns.Count; ++i)
            {
                if (!turns[i].isActive)
                {
                    turns[i].Show();
                    turns[i].SetParent(null, false);
                    return turns[i];
                }
            }

            // When the type exists but all its turns are active, this warning and the "not
            // created" error below are both reported before null is returned.
            string warningMessage = $"{this} 에서 {turns.Count} 카운트를 초과 하였습니다";
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                       warningMessage,
                                                                       1);
        }

        string errorMessage = $"생성되지 않은 액터 타입 입니다. {actorType}";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   errorMessage,
                                                                   1);

        return null;
    }

    public void ReleaseAll()
    {
        // `turns` is reset and the map cleared only inside this check, so an empty map skips both.
        if (0 != turnMap.Count)
        {
            var enumerator = turnMap.Values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                turns = enumerator.Current;

                for (int i = 0; i < turns.Count; ++i)
                {
                    turns[i].Unload();
                }
                turns.Clear();
            }
            turns = null;
            turnMap.Clear();
        }
    }

    /// <summary>
    /// Unloads this type's turns, empties the list and removes the key, so a later lookup for the
    /// type fails until new turns are registered.
    /// </summary>
    private void ClearTurns(CompanionActor.ActorType actorType)
    {
        if (turnMap.TryGetValue(actorType, out turns))
        {
            for (int i = 0; i < turns.Count; ++i)
            {
                turns[i].Unload();
            }
            turns.Clear();
            turnMap.Remove(actorType);
        }
    }
}
