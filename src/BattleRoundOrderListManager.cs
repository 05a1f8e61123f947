/*
 * Ranks living battle participants by how close they are to acting and drives an instantiated
 * round-order UI component. CreateRoundOrderList must run first: it builds the component from a
 * prefab path held in the battle scriptable, and the other UI calls and the isUpdate, isDown and
 * isUp flags all use it. SortCompanions drops dead actors, sorts the rest by CalculateOrderScore
 * with tie-breaks and pushes the order to the UI. SortBattleActors ranks ActiveSkillSlot lists the
 * same way without touching the UI. The GetFirstReady methods return the front entry only when its
 * action stamina is full.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class BattleRoundOrderListManager : PELRINEXMonoSingleton<BattleRoundOrderListManager>
{
    /// <summary>
    /// Pass-throughs to the UI component, so they need it to exist: after CreateRoundOrderList and
    /// before DestroyRoundOrderList.
    /// </summary>
    public bool isUpdate { get { return roundOrderList.isRoundOrderUpdate; } }
    public bool isDown { get { return roundOrderList.isRoundOrderDown; } }
    public bool isUp { get { return roundOrderList.isRoundOrderUp; } }

    private RoundOrderListComponent roundOrderList;

    /// <summary>
    /// Last sorted living actors; index 0 is the entry the GetFirstReady methods check.
    /// </summary>
    private List<CompanionActor> companions = new List<CompanionActor>();
    private List<ActiveSkillSlot> battleActors = new List<ActiveSkillSlot>();

    protected override void OnSingletonDestroy()
    {
        DestroyRoundOrderList();
    }

    public void CreateRoundOrderList()
    {
        // Destroys any earlier instance so at most one list exists under this manager. If the
        // prefab lacks RoundOrderListComponent, one is added so the field is not left null.
        DestroyRoundOrderList();
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        string path = battleScriptable.RoundOrderPaths.roundOrderListPath;
        GameObject prefab = UiHelper.LoadResource<GameObject>(path);
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        roundOrderList = instance.GetComponent<RoundOrderListComponent>();
        if (roundOrderList == null)
        {
            roundOrderList = instance.AddComponent<RoundOrderListComponent>();
        }
        roundOrderList.SetParent(base.transform, false);
    }

    public void DestroyRoundOrderList()
    {
        // Clearing the field after Destroy makes repeat calls do nothing.
        if (roundOrderList != null && roundOrderList.gameObject != null)
        {
            Destroy(roundOrderList.gameObject);
            roundOrderList = null;
        }
    }

    public void ClearRoundOrder()
    {
        companions.Clear();
        // companions is emptied along with the UI, so GetFirstReadyCompanion returns null until
        // the next SortCompanions.
        roundOrderList.ResetRoundOrder();
    }
    /// <summary>
    /// Refresh, Show and Hide only start the component's down, up and shot routines; the work
    /// happens in RoundOrderListComponent.
    /// </summary>
    public void RefreshRoundOrder()
    {
        roundOrderList.StartDownRoutine();
    }
    public void ShowRoundOrder()
    {
        roundOrderList.StartUpRoutine();
    }
    public void HideRoundOrder()
    {
        roundOrderList.StartShotRoutine();
    }

    /// <summary>
    /// Dead actors are dropped. With none alive the method returns before sorting, and the UI keeps
    /// its previous order.
    /// </summary>
    public void SortCompanions(List<CompanionActor> actors)
    {
        companions.Clear();
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].isAlive == false)
            {
                continue;
            }
            companions.Add(actors[i]);
        }
        if (companions.Count == 0)
        {
            return;
        }
        // Sorts descending by order score, then higher battleActionStamina, then higher speed, and
        // finally lower totalSlotIndex, which fixes the order for full ties. Speed comes from
        // GetCurrentDataCopy, so current stat changes count.
        companions.Sort((CompanionActor p1, CompanionActor p2) =>
        {
            int speed1 = p1.GetCurrentDataCopy().GetStat(StatType.Speed, EffectDurationKind.All, true, true);
            int speed2 = p2.GetCurrentDataCopy().GetStat(StatType.Speed, EffectDurationKind.All, true, true);
            int score1 = CalculateOrderScore(p1.battleActionStamina, speed1);
            int score2 = CalculateOrderScore(p2.battleActionStamina, speed2);
            int result = score2.CompareTo(score1);
            if (result == 0)
            {
                result = p2.battleActionStamina.CompareTo(p1.battleActionStamina);
                if (result == 0)
                {
                    result = speed2.CompareTo(speed1);
                    if (result == 0)
                    {
                        return p1.GetOriginalData().totalSlotIndex.CompareTo(p2.GetOriginalData().totalSlotIndex);
                    }
                }
            }
            return result;
        });
        roundOrderList.RefreshRoundOrder(companions);
    }

    public CompanionActor GetFirstReadyCompanion()
    {
        if (companions.Count == 0)
        {
            return null;
        }
        return companions[0].isMaxActionStamina == true ? companions[0] : null;
    }

    /// <summary>
    /// Uses three bands. At stamina 10000 or more, the score is 2000000 + stamina*10*speed; stamina
    /// 10000 and speed 50 give 7,000,000. If one gain of 100 + speed reaches 10000, it is 1000000 +
    /// (stamina+100)*10 + speed; 9900 and 50 give 1,100,050. Otherwise it is (101 - steps)*10000 +
    /// stamina*10 + speed, where steps is the ceiling of (10000 - stamina)/(100 + speed); 5000 and
    /// 100 give 25 steps and 810,100.
    /// </summary>
    private int CalculateOrderScore(int stamina, int speed)
    {
        if (stamina >= 10000)
            return 2000000 + (stamina * 10) * speed;
        else if (stamina + 100 + speed >= 10000)
            return 1000000 + (stamina + 100) * 10 + speed;
        else
            return (101 - (1 + ((9999 - stamina) / (100 + speed)))) * 10000 + stamina * 10 + speed;
    }

    /// <summary>
    /// Uses the same filtering and comparator as SortCompanions, but speed comes from
    /// GetOriginalData, and the order is kept only in battleActors with no UI refresh.
    /// </summary>
    public void SortBattleActors(List<ActiveSkillSlot> actors)
    {
        battleActors.Clear();

        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].isAlive == false)
            {
                continue;
            }
            battleActors.Add(actors[i]);
        }

        if (battleActors.Count == 0)
        {
            return;
        }

        battleActors.Sort((ActiveSkillSlot p1, ActiveSkillSlot p2) =>
            {
                int speed1 = p1.GetOriginalData().GetStat(StatType.Speed, EffectDurationKind.All, true, true);
                int speed2 = p2.GetOriginalData().GetStat(StatType.Speed, EffectDurationKind.All, true, true);
                int score1 = CalculateOrderScore(p1.battleActionStamina, speed1);
                int score2 = CalculateOrderScore(p2.battleActionStamina, speed2);
                int result = score2.CompareTo(score1);
                if (result == 0)
                {
                    result = p2.battleActionStamina.CompareTo(p1.battleActionStamina);
                    if (result == 0)
                    {
                        result = speed2.CompareTo(speed1);
                        if (result == 0)
                        {
                            return p1.GetOriginalData().totalSlotIndex.CompareTo(p2.GetOriginalData().totalSlotIndex);
                        }
                    }
                }
                return result;
            });
    }

    /// <summary>
    /// Returns null when the list is empty or the leading actor's stamina is not full.
    /// </summary>
    public ActiveSkillSlot GetFirstReadyBattleActor()
    {
        if (battleActors.Count == 0)
        {
            return null;
        }
        return battleActors[0].isMaxActionStamina == true ? battleActors[0] : null;
    }
}
