/*
 * Holds one battle actor's state: a live ActorData copy that TakeDamage, Heal and ClampHp change,
 * and a separate original copy that RestoreData writes back over it. Initialize must run before
 * anything else, since it sets the actor type, resets skill and stamina state, fills both copies
 * from the same input and records skill levels. Action stamina grows by 100 plus the Speed stat on
 * each AccumulateActionStamina call and counts as full at 10000.
 */
using UnityEngine;

public class ActiveSkillSlot
{
    private ActorData liveData;
    private ActorData originalData;

    public enum ActorState
    {
        Appear,
        Idle,
        Shot,
        TurnStart,
        AttackStart,
        Attacking,
        AttackEnd,
        Die,
        Revive,
    }
    public enum ActorDisplayState
    {
        Active,
        Idle,
        Deactive_NotSelect,
        Deactive_Select,
    }
    public enum SelectionState
    {
        Appear,
        Select,
        Disaaper,
    }
    public enum ActorType
    {
        Ally,
        Enemy,
        Boss,
    }
    public enum SkillAnimationState
    {
        Appear,
        DieStart,
        DieIdle,
        DieEnd,
        Idle_Turn,
        Idle_NotTurn,
        Skill_Start,
        Skill_Loop,
        Skill_End,
        UltimateSkill,
        Shot,
        Upgrade,
    }

    public ActorState currentActorState { get; private set; }

    public ActorType actorType { get; private set; }

    public NoticeCategory companionType { get; set; }

    public UltimateSkillState currentUltimateSkillState { get; private set; }

    public bool isAlly => actorType == ActorType.Ally;

    public bool isAlive => liveData.isAlive;

    public bool isUseUltimateSkill { get; private set; }

    public bool isStun => GetCurrentData().HasEffect(EffectCatalog.EffType.Stun, EffectDurationKind.Duration);

    public bool isHide { get; private set; }

    public int spawnListIndex { get; set; }

    public int displaySlotIndex { get; set; }

    public int normalSkillIndex { get; private set; }

    public int ultimateSkillIndex { get; private set; }

    public int battleActionStamina { get; private set; }

    /// <summary>
    /// Full at 10000 or more; with Speed 150 each accumulation adds 250, so 40 calls from zero fill
    /// it.
    /// </summary>
    public bool isMaxActionStamina => battleActionStamina >= 10000;

    /// <summary>
    /// Both skill indices fall back to -1, which SetSkillIndices leaves in place when no matching
    /// skill exists; currentActorState and isUseUltimateSkill are not touched here.
    /// </summary>
    public void ResetState()
    {
        normalSkillIndex = -1;
        ultimateSkillIndex = -1;
        isHide = false;
        currentUltimateSkillState = UltimateSkillState.None;
        battleActionStamina = 0;
    }

    public void Initialize(ActorData data, ActorType type)
    {
        actorType = type;
        ResetState();

        // Two separate instances, so edits to the live data leave the original as it was loaded.
        liveData = new ActorData();
        originalData = new ActorData();

        liveData.SetData(data);
        originalData.SetData(data);

        SetSkillIndices(data);
    }

    public void RestoreData()
    {
        liveData.CopyFrom(originalData);
    }

    /// <summary>
    /// Returns the same instance as GetLiveData; isStun and GetUltimateSkillCost read through this
    /// one.
    /// </summary>
    public ActorData GetCurrentData()
    {
        return liveData;
    }

    public ActorData GetOriginalData()
    {
        return originalData;
    }

    public ActorData GetLiveData()
    {
        return liveData;
    }

    public void OnTurnStart() { }

    public void OnStateChanged() { }

    public void OnDeath() { }

    public void TakeDamage(int damage, int source)
    {
        ActorData data;

        data = GetLiveData();
        // Floors HP at zero: curHP 30 with damage 50 gives 0.
        data.statData.curHP = Mathf.Max(data.statData.curHP - damage, 0);
    }

    public void Heal(int amount)
    {
        ActorData data;

        data = GetLiveData();
        // Caps at statData.maxHP: curHP 90, maxHP 100, amount 20 gives 100.
        data.statData.curHP = Mathf.Min(data.statData.curHP + amount, data.statData.maxHP);
    }

    public void ClampHp(int hp)
    {
        ActorData data;
        int maxHp;

        data = GetLiveData();
        // Unlike Heal, the cap is the MaxHp stat from GetStat with all effect kinds included, not
        // statData.maxHP.
        maxHp = data.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
        data.statData.curHP = Mathf.Min(hp, maxHp);
    }

    public void AddActionStamina(int amount)
    {
        if (amount == 0)
        {
            return;
        }

        battleActionStamina += amount;
        // Negative amounts subtract, but the total never drops below zero: 300 plus -500 gives 0.
        // There is no upper bound.
        battleActionStamina = Mathf.Max(battleActionStamina, 0);
    }

    public void AccumulateActionStamina()
    {
        ActorData data;

        // A dead actor gains no stamina, and ResetActionStamina likewise keeps a dead actor's
        // value.
        if (isAlive == false)
        {
            return;
        }

        data = GetLiveData();

        battleActionStamina += 100 + data.GetStat(StatType.Speed, EffectDurationKind.All, true, true);
    }

    public void ResetActionStamina()
    {
        if (isAlive == false)
        {
            return;
        }

        battleActionStamina = 0;
    }

    public int GetUltimateSkillCost()
    {
        ActorData data;
        UpgradeStateData skill;

        data = GetCurrentData();

        // Uses the first UltimateSkill entry and prices it from that entry's Level.
        skill = data.skillDataList.Find(x => x.Definition == SkillFilter.UltimateSkill);
        return data.GetSkillCost(skill.Level);
    }

    /// <summary>
    /// Each loop stores the Level of the first matching entry; the break ignores later duplicates.
    /// </summary>
    private void SetSkillIndices(ActorData data)
    {
        for (int i = 0; i < data.skillDataList.Count; ++i)
        {
            if (data.skillDataList[i].Definition == SkillFilter.NormalSkill)
            {
                normalSkillIndex = data.skillDataList[i].Level;
                break;
            }
        }

        for (int j = 0; j < data.skillDataList.Count; ++j)
        {
            if (data.skillDataList[j].Definition == SkillFilter.UltimateSkill)
            {
                ultimateSkillIndex = data.skillDataList[j].Level;
                break;
            }
        }
    }

    public enum UltimateSkillState { None, Start, Attack, End, Appear, }
}
