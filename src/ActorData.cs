/*
 * Holds one fighter's battle state and the rules that change it. Effects live in three lists
 * chosen by EffectDurationKind: Duration entries count down in UpdateBuffs, while Eternal and Temp
 * entries leave only when they are removed explicitly. Stats are the values in statData plus what
 * the matching effects add, and they are computed on every read rather than stored. Cooldowns are
 * kept per skill id in a dictionary; an entry is set when a skill is used, ticked down once per
 * turn and dropped once it reaches 0. Many public methods are second names that forward to a
 * single implementation.
 */
using System.Collections.Generic;
using EffectCatalog;
using UnityEngine;

/// <summary>
/// One fighter's battle state: table facts, stats, skills with their cooldowns and the effects on it.
/// </summary>
public class ActorData
{
	/// <summary>
	/// Party indexes run from 0 to 4 inclusive, and the trigger checks stop at the first index
	/// outside this range.
	/// </summary>
	public const int MinPartyNum = 0;
	public const int MaxPartyNum = 4;

	public BattleInfo battleInfo = new BattleInfo();
	public ActorBaseData baseData = new ActorBaseData();
	public CompanionStatData statData = new CompanionStatData();
	public int totalSlotIndex;
	public int partySlotIndex;
	public int experience;
	public int shotPriority;
	public bool isAwakenExpAchieve;
	public PlayerKind teamType;
	public BattleAIManager.CasterGroup casterGroup;
	public List<UpgradeStateData> skillDataList = new List<UpgradeStateData>();
	public List<CombatSlot> skillDataItemList = new List<CombatSlot>();
	public List<ActiveEffect> spellDurationList = new List<ActiveEffect>();
	public List<ActiveEffect> spellEternalList = new List<ActiveEffect>();
	private List<ActiveEffect> spellTempList = new List<ActiveEffect>();
	/// <summary>
	/// Keyed by skill id; a missing key reads as 0, which means the skill is ready.
	/// </summary>
	private Dictionary<int, int> coolDowns = new Dictionary<int, int>();
	private List<int> runes = new List<int>();
	/// <summary>
	/// Never below 0, because ChangeStamina clamps every change.
	/// </summary>
	private int stamina;

	/// <summary>
	/// An actor at exactly 0 HP counts as fallen.
	/// </summary>
	public bool isAlive => statData.curHP > 0;

	/// <summary>
	/// Makes this actor a copy of another. The effect, cooldown, rune and skill lists are rebuilt,
	/// so adding to or removing from either actor's lists leaves the other alone. The skill lists
	/// still hold the same UpgradeStateData and CombatSlot objects, so editing one of those shows
	/// in both actors. baseData goes through Copy, while battleInfo is assigned as is.
	/// </summary>
	public void CopyFrom(ActorData pSrc)
	{
		battleInfo = pSrc.battleInfo;
		baseData = pSrc.baseData.Copy();
		statData = new CompanionStatData {
			maxHP = pSrc.statData.maxHP, curHP = pSrc.statData.curHP, atk = pSrc.statData.atk,
			critical = pSrc.statData.critical, criticalDamage = pSrc.statData.criticalDamage,
			defence = pSrc.statData.defence, damageReduce = pSrc.statData.damageReduce,
			infect = pSrc.statData.infect, resist = pSrc.statData.resist
		};
		totalSlotIndex = pSrc.totalSlotIndex;
		partySlotIndex = pSrc.partySlotIndex;
		experience = pSrc.experience;
		shotPriority = pSrc.shotPriority;
		isAwakenExpAchieve = pSrc.isAwakenExpAchieve;
		teamType = pSrc.teamType;
		casterGroup = pSrc.casterGroup;
		skillDataList = new List<UpgradeStateData>(pSrc.skillDataList);
		skillDataItemList = new List<CombatSlot>(pSrc.skillDataItemList);
		// Each effect is copied, so ticking durations on the copy leaves the source's effects
		// untouched.
		spellDurationList = pSrc.spellDurationList.ConvertAll(x => new ActiveEffect(x));
		spellEternalList = pSrc.spellEternalList.ConvertAll(x => new ActiveEffect(x));
		spellTempList = pSrc.spellTempList.ConvertAll(x => new ActiveEffect(x));
		coolDowns = new Dictionary<int, int>(pSrc.coolDowns);
		runes = new List<int>(pSrc.runes);
		stamina = pSrc.stamina;
	}

	public void SetData(ActorData pSrc) => CopyFrom(pSrc);

	// ---- effects ----

	private IEnumerable<List<ActiveEffect>> Lists(EffectDurationKind pKind)
	{
		// Yields nothing for None, so any search, sum or count given None finds nothing; for All
		// the order is Duration, Eternal, then Temp.
		if (pKind == EffectDurationKind.All || pKind == EffectDurationKind.Duration) yield return spellDurationList;
		if (pKind == EffectDurationKind.All || pKind == EffectDurationKind.Eternal) yield return spellEternalList;
		if (pKind == EffectDurationKind.All || pKind == EffectDurationKind.Temp) yield return spellTempList;
	}

	/// <summary>
	/// All and None both fall through to the Duration list here.
	/// </summary>
	private List<ActiveEffect> ListOf(EffectDurationKind pKind)
	{
		switch (pKind) {
			case EffectDurationKind.Eternal: return spellEternalList;
			case EffectDurationKind.Temp: return spellTempList;
			default: return spellDurationList;
		}
	}

	/// <summary>
	/// AllSpell works as a wildcard only on the wanted side.
	/// </summary>
	private static bool KindMatches(SpellKind pWanted, SpellKind pKind) => pWanted == SpellKind.AllSpell || pWanted == pKind;

	/// <summary>
	/// Returns the first match in Duration, Eternal, Temp order, or null when there is none.
	/// </summary>
	public ActiveEffect GetEffect(EffType pType)
	{
		foreach (var list in Lists(EffectDurationKind.All))
			foreach (var e in list)
				if (e.effectType == pType) return e;
		return null;
	}
	public ActiveEffect GetEffectLogs(EffType pType) => GetEffect(pType);
	public ActiveEffect Stock_ProcEffect(EffType pType) => GetEffect(pType);
	public ActiveEffect GetActiveEffect(EffType pType) => GetEffect(pType);
	public ActiveEffect GetEffectCategoryInfo(EffType pType) => GetEffect(pType);

	public bool HasEffect(EffType pType, EffectDurationKind pKind) => GetEffectIndex(pType, pKind) >= 0;
	public bool CheckHasEffect(EffType pType, EffectDurationKind pKind) => HasEffect(pType, pKind);
	public bool isExistBuffOfType(EffType pType, EffectDurationKind pKind) => HasEffect(pType, pKind);
	public bool CheckExistEffTypeInBuffList(EffType pType, EffectDurationKind pKind) => HasEffect(pType, pKind);

	/// <summary>Sum of the values of every effect of the kind on the actor.</summary>
	public int GetEffectValue(EffType pType)
	{
		// Effects of the same type stack, so two ATK_Up entries of 10 and 15 give 25.
		int sum = 0;
		foreach (var list in Lists(EffectDurationKind.All))
			foreach (var e in list)
				if (e.effectType == pType) sum += e.value1;
		return sum;
	}
	public int CalcBuffEffectValue(EffType pType) => GetEffectValue(pType);
	public int SumBuffValue(EffType pType) => GetEffectValue(pType);
	public int GetHosei(EffType pType) => GetEffectValue(pType);

	public EffectDurationKind GetEffectDurationKind(EffType pType)
	{
		// The first list that holds the type wins, so a type present in both Duration and Eternal
		// reports Duration.
		foreach (var kind in new[] { EffectDurationKind.Duration, EffectDurationKind.Eternal, EffectDurationKind.Temp })
			if (GetEffectIndex(pType, kind) >= 0) return kind;
		return EffectDurationKind.None;
	}
	public EffectDurationKind getBuffValue(EffType pType) => GetEffectDurationKind(pType);

	/// <summary>
	/// The index is a position inside the list where the type was first found, not a position
	/// across lists. When passing it to GetActiveEffect, SetEffectValue or RemoveEffect, pair it
	/// with the kind from GetEffectDurationKind, because those methods read the Duration list for
	/// All.
	/// </summary>
	public int GetEffectIndex(EffType pType, EffectDurationKind pKind)
	{
		foreach (var list in Lists(pKind)) {
			int i = list.FindIndex(e => e.effectType == pType);
			if (i >= 0) return i;
		}
		return -1;
	}
	public int getMaxValueOf(EffType pType, EffectDurationKind pKind) => GetEffectIndex(pType, pKind);

	public ActiveEffect GetActiveEffect(int pIndex, EffectDurationKind pKind)
	{
		var list = ListOf(pKind);
		// An index out of range, including -1 from a failed search, gives null.
		return pIndex >= 0 && pIndex < list.Count ? list[pIndex] : null;
	}
	public ActiveEffect GetEffectCategoryInfo(int pIndex, EffectDurationKind pKind) => GetActiveEffect(pIndex, pKind);
	public ActiveEffect GetDuration(int pIndex, EffectDurationKind pKind) => GetActiveEffect(pIndex, pKind);

	public void SetEffectValue(int pIndex, EffectDurationKind pKind, int pValue)
	{
		var e = GetActiveEffect(pIndex, pKind);
		// Only value1 changes.
		if (e != null) e.value1 = pValue;
	}
	public void changeSpellEffectValue(int pIndex, EffectDurationKind pKind, int pValue) => SetEffectValue(pIndex, pKind, pValue);

	public void RemoveEffect(EffectDurationKind pKind, int pIndex)
	{
		var list = ListOf(pKind);
		// An index outside the list is ignored.
		if (pIndex >= 0 && pIndex < list.Count) list.RemoveAt(pIndex);
	}
	public void RemoveSpell(EffectDurationKind pKind, int pIndex) => RemoveEffect(pKind, pIndex);

	public int CountEffects(SpellKind pSpellKind, EffectDurationKind pKind)
	{
		int count = 0;
		// With SpellKind.AllSpell, every effect in the chosen lists is counted.
		foreach (var list in Lists(pKind))
			count += list.FindAll(e => KindMatches(pSpellKind, e.spellKind)).Count;
		return count;
	}
	public int GetBuffAllEffCount(SpellKind pSpellKind, EffectDurationKind pKind) => CountEffects(pSpellKind, pKind);
	public int CountEffects(EffectTiming pTiming, EffType pType, EffectDurationKind pKind)
	{
		int count = 0;
		foreach (var list in Lists(pKind))
			count += list.FindAll(e => e.timing == pTiming && e.effectType == pType).Count;
		return count;
	}
	public int GetBuffAllEffCount(EffectTiming pTiming, EffType pType, EffectDurationKind pKind) => CountEffects(pTiming, pType, pKind);

	public void ClearEffects(EffectDurationKind pKind, SpellKind pSpellKind)
	{
		foreach (var list in Lists(pKind))
			list.RemoveAll(e => KindMatches(pSpellKind, e.spellKind));
	}
	public void RemoveSpells(EffectDurationKind pKind, SpellKind pSpellKind) => ClearEffects(pKind, pSpellKind);
	public void ForceClearBuffs(EffectDurationKind pKind, SpellKind pSpellKind) => ClearEffects(pKind, pSpellKind);
	public void RemoveSpellsByKind(EffectDurationKind pKind, SpellKind pSpellKind) => ClearEffects(pKind, pSpellKind);

	/// <summary>Removes the effects that last until the given timing passes.</summary>
	public void ClearEffect(EffectTiming pTiming)
	{
		foreach (var list in Lists(EffectDurationKind.All))
			list.RemoveAll(e => e.timing == pTiming);
	}
	public void RemoveSpells(EffectTiming pTiming) => ClearEffect(pTiming);

	/// <summary>Removes up to the given number of effects that last until the timing.</summary>
	public void RemoveSpell(EffectTiming pTiming, int pCount)
	{
		// Walks each list from its end, Duration first, with one count shared across the lists.
		// With pCount 2, one match in Duration and three in Eternal, the Duration match and the
		// last Eternal match are removed.
		foreach (var list in Lists(EffectDurationKind.All))
			for (int i = list.Count - 1; i >= 0 && pCount > 0; i--)
				if (list[i].timing == pTiming) { list.RemoveAt(i); pCount--; }
	}
	public void ApplyEffectTiming(EffectTiming pTiming) => ClearEffect(pTiming);
	public void SetMainCondition(EffectTiming pTiming) => ClearEffect(pTiming);

	/// <summary>Puts a copy of the effect on this actor, crediting it to the caster.</summary>
	public void AddSpell(ActiveEffect pEffect, ActorData pCaster)
	{
		// The stored effect is a copy, so the caller's template never changes.
		var e = new ActiveEffect(pEffect);
		e.ownerIndex = totalSlotIndex;
		// Without a caster, the copy keeps whatever caster fields the source effect had.
		if (pCaster != null) {
			e.casterIndex = pCaster.totalSlotIndex;
			e.casterGroup = pCaster.casterGroup;
		}
		// An effect whose durationKind is All or None is filed under Duration.
		ListOf(e.durationKind).Add(e);
	}
	public void AddExternalSpell(ActiveEffect pEffect, ActorData pCaster) => AddSpell(pEffect, pCaster);
	public void SetSubState(ActiveEffect pEffect, ActorData pCaster) => AddSpell(pEffect, pCaster);

	/// <summary>Moves the effect at the index out of the set it sits in.</summary>
	public bool SkillEffectConvert(List<ActiveEffect> pSet, SpellKind pSpellKind, ActorData pCaster) => pSet.RemoveAll(e => KindMatches(pSpellKind, e.spellKind)) > 0;
	public void SkillEffectConvert(List<ActiveEffect> pSet, int pIndex, ActorData pCaster)
	{
		// An index out of range is ignored.
		if (pIndex >= 0 && pIndex < pSet.Count) pSet.RemoveAt(pIndex);
	}

	/// <summary>Counts one turn off every timed effect and drops those that ran out.</summary>
	public void UpdateBuffs()
	{
		// Only Duration effects tick: an entry at 1 drops to 0 and is removed in the same call.
		foreach (var e in spellDurationList) e.duration--;
		spellDurationList.RemoveAll(e => e.duration <= 0);
	}

	// ---- stats ----

	private int BaseStat(StatType pStat)
	{
		switch (pStat) {
			case StatType.ATK: return statData.atk;
			case StatType.MaxHp: return statData.maxHP;
			case StatType.CurHp: return statData.curHP;
			case StatType.Critical: return statData.critical;
			case StatType.CriticalDamage: return statData.criticalDamage;
			case StatType.Defence: return statData.defence;
			case StatType.DamageReduce: return statData.damageReduce;
			case StatType.Infect: return statData.infect;
			case StatType.Resist: return statData.resist;
			// Speed is the only stat read from baseData rather than statData.
			case StatType.Speed: return baseData.speed;
			// A stat with no case has base 0, so it gets no percent bonus.
			default: return 0;
		}
	}

	private int Sum(EffType pType, EffectDurationKind pKind)
	{
		int sum = 0;
		foreach (var list in Lists(pKind))
			foreach (var e in list)
				if (e.effectType == pType) sum += e.value1;
		return sum;
	}

	/// <summary>What the effects add to a stat: rate kinds in percent of the base, value kinds flat.</summary>
	private int BuffPart(StatType pStat, EffectDurationKind pKind)
	{
		int b = BaseStat(pStat);
		switch (pStat) {
			// Rate effects scale the base, and integer division truncates. atk 200 with ATK_Up 30
			// and ATK_Down 10 gives 200 * 20 / 100 = 40, and atk 15 with a net 10 gives 1.
			case StatType.ATK: return b * (Sum(EffType.ATK_Up, pKind) - Sum(EffType.ATK_Down, pKind)) / 100;
			case StatType.MaxHp: return b * (Sum(EffType.MaxHp_Up, pKind) - Sum(EffType.MaxHp_Down, pKind)) / 100;
			// Critical and Defence add a flat part and a percent part: critical 50 with
			// Critical_Value_Up 5 and Critical_Rate_Up 20 gives 5 + 10 = 15.
			case StatType.Critical: return Sum(EffType.Critical_Value_Up, pKind) - Sum(EffType.Critical_Value_Down, pKind) + b * (Sum(EffType.Critical_Rate_Up, pKind) - Sum(EffType.Critical_Rate_Down, pKind)) / 100;
			// CriticalDamage, DamageReduce, Infect, Resist and Speed take only flat values.
			case StatType.CriticalDamage: return Sum(EffType.Critical_Damage_Up, pKind) - Sum(EffType.Critical_Damage_Down, pKind);
			case StatType.Defence: return Sum(EffType.Defence_Value_Up, pKind) - Sum(EffType.Defence_Value_Down, pKind) + b * (Sum(EffType.Defence_Rate_Up, pKind) - Sum(EffType.Defence_Rate_Down, pKind)) / 100;
			case StatType.DamageReduce: return Sum(EffType.Damage_Reduce_Up, pKind) - Sum(EffType.Damage_Reduce_Down, pKind);
			case StatType.Infect: return Sum(EffType.Infect_Value_Up, pKind) - Sum(EffType.Infect_Value_Down, pKind);
			case StatType.Resist: return Sum(EffType.Resist_Value_Up, pKind) - Sum(EffType.Resist_Value_Down, pKind);
			case StatType.Speed: return Sum(EffType.Speed_Up, pKind) - Sum(EffType.Speed_Down, pKind);
			default: return 0;
		}
	}

	/// <summary>A stat with the effects of the given kind; pNoMinus keeps it at 0 or more, pWithBase adds the actor's own value.</summary>
	public int GetStat(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase)
	{
		// With pWithBase false, the result is the effect part alone, which can be negative unless
		// pNoMinus is set.
		int v = BuffPart(pStat, pKind) + (pWithBase ? BaseStat(pStat) : 0);
		return pNoMinus ? Mathf.Max(0, v) : v;
	}
	public int GetTotalStatusValue(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int GetBuffValue(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int GetStatValue(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int GetEffValue(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int CalcBS_ATTR(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int GetCombinedStat(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	public int GetStatusValueByStatusType(StatType pStat, EffectDurationKind pKind, bool pNoMinus, bool pWithBase) => GetStat(pStat, pKind, pNoMinus, pWithBase);
	/// <summary>
	/// Ignores every effect and returns only the base value, floored at 0 when pNoMinus is set.
	/// </summary>
	public int GetNoBuffStatusValue(StatType pStat, bool pNoMinus) => pNoMinus ? Mathf.Max(0, BaseStat(pStat)) : BaseStat(pStat);

	// ---- hp, stamina ----

	/// <summary>Changes HP by the signed amount within 0..max HP; true while the actor stands.</summary>
	public bool ApplyPower(SpellKind pKind, int pValue)
	{
		// Max HP counts every effect and is floored at 0, so a heal stops at the buffed maximum:
		// maxHP 1000 with MaxHp_Up 10 caps HP at 1100. The kind argument is not read.
		int maxHp = GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
		statData.curHP = Mathf.Clamp(statData.curHP + pValue, 0, maxHp);
		return isAlive;
	}
	/// <summary>
	/// The SkillFilter is dropped and SpellKind.None is passed on; the result is the same because
	/// ApplyPower does not read its kind.
	/// </summary>
	public bool ApplyPower(SkillFilter pKind, int pValue) => ApplyPower(SpellKind.None, pValue);
	public bool ApplySpellPower(SpellKind pKind, int pValue) => ApplyPower(pKind, pValue);
	/// <summary>Lengthens or shortens the timed spells of the kind; true when there was one.</summary>
	public bool ApplySpellEffect(SpellKind pKind, int pValue)
	{
		// Matches are collected before the change, so the return value reports them even if every
		// one of them expires.
		var hit = spellDurationList.FindAll(e => KindMatches(pKind, e.spellKind));
		foreach (var e in hit) e.duration += pValue;
		// The sweep covers the whole Duration list, so a non-matching entry already at 0 or below
		// is removed too.
		spellDurationList.RemoveAll(e => e.duration <= 0);
		return hit.Count > 0;
	}

	/// <summary>Moves the cooldowns of the skills of the type by the signed amount.</summary>
	public bool GainHpByHealth(SkillFilter pKind, int pValue)
	{
		// Keys by s.Level, which holds the skill id as AddSkill stores it, so this shares entries
		// with GetSkillCooldown; a cooldown of 2 with pValue -3 becomes 0.
		foreach (var s in skillDataList)
			if (pKind == SkillFilter.All || s.Definition == pKind) coolDowns[s.Level] = Mathf.Max(0, GetSkillCooldown(s.Level) + pValue);
		// Returns true whether or not any skill matched.
		return true;
	}

	/// <summary>Changes the action stamina by the signed amount.</summary>
	public bool TakeDamage(int pValue)
	{
		ChangeStamina(pValue);
		return true;
	}

	public void RefreshStatus()
	{
		// Only lowers HP to a maximum that has shrunk; it never raises HP.
		statData.curHP = Mathf.Min(statData.curHP, GetStat(StatType.MaxHp, EffectDurationKind.All, true, true));
	}

	public void ChangeStamina(int pValue) => stamina = Mathf.Max(0, stamina + pValue);

	/// <summary>
	/// Appends the id without reading pSlot, and duplicates are kept.
	/// </summary>
	public void ChangeRune(int pRuneId, int pSlot) => runes.Add(pRuneId);

	// ---- skills ----

	public void AddSkill(int pSkillId, int pUpgrade)
	{
		SkillData row = Singleton<SkillTable3>.Instance.GetRecord(pSkillId);
		// Level holds the skill id, and Definition comes from the table row's Offset, or
		// NormalSkill when the id has no row. Each call adds one entry to each of the two lists,
		// so they grow together.
		skillDataList.Add(new UpgradeStateData { Definition = row != null ? row.Offset : SkillFilter.NormalSkill, Level = pSkillId, upgradeStep = pUpgrade });
		skillDataItemList.Add(new CombatSlot { skillId = pSkillId, aiState = casterGroup, slotIndex = totalSlotIndex });
	}

	/// <summary>The owned skills that fire on the event, ready or not.</summary>
	public List<CombatSlot> GetOwnedSkillByTargetType(BattleEventType pEvent)
	{
		// Every owned slot, matched or not, gets its priority and aiState refreshed from the actor
		// before filtering; since copies share slot objects, a copy sees these values too.
		foreach (CombatSlot slot in skillDataItemList) { slot.priority = totalSlotIndex; slot.aiState = casterGroup; }
		return skillDataItemList.FindAll(s => {
			SkillData row = Singleton<SkillTable3>.Instance.GetRecord(s.skillId);
			// A skill without a table row never matches.
			return row != null && row.Shape == pEvent;
		});
	}

	/// <summary>The owned skills that fire on the event and are off cooldown.</summary>
	public List<CombatSlot> GetSkillSlots(BattleEventType pEvent) => GetOwnedSkillByTargetType(pEvent).FindAll(s => GetSkillCooldown(s.skillId) <= 0);

	public int GetSkillInfoListRef(int pSkillId)
	{
		UpgradeStateData s = skillDataList.Find(x => x.Level == pSkillId);
		// Returns 0 when the actor does not own the skill.
		return s != null ? s.upgradeStep : 0;
	}
	public int GetCommonSkills(int pSkillId) => GetSkillInfoListRef(pSkillId);

	public int GetSkillIdByActType(SkillFilter pType)
	{
		UpgradeStateData s = skillDataList.Find(x => x.Definition == pType);
		// Returns the first owned skill of that type, or 0 when there is none; 0 is also the id
		// that UpdateBackupMemberNum ignores.
		return s != null ? s.Level : 0;
	}

	/// <summary>
	/// The cost depends on the owned upgrade step, and an unowned skill looks up step 0.
	/// </summary>
	public int GetSkillCost(int pSkillId) => BattleCommonSkillManager.Instance.FindSkillSeed(pSkillId, GetSkillInfoListRef(pSkillId)).skillCost;

	/// <summary>
	/// Returns the remaining cooldown turns.
	/// </summary>
	public int GetSpellBaseEffectValue(int pSkillId) => GetSkillCooldown(pSkillId);

	public int GetSkillCooldown(int pSkillId) => coolDowns.TryGetValue(pSkillId, out int turns) ? turns : 0;
	public int GetAwakenPassiveSkillCoolDownTurn(int pSkillId) => GetSkillCooldown(pSkillId);

	/// <summary>Starts the skill's cooldown.</summary>
	public void UpdateBackupMemberNum(int pSkillId, int pTurns)
	{
		// Skill id 0 is skipped, so the 0 that GetSkillIdByActType returns for a missing skill
		// never starts a cooldown.
		if (pSkillId != 0) coolDowns[pSkillId] = pTurns;
	}

	/// <summary>Counts one turn off every running cooldown.</summary>
	public void UpdateCoolDown(int pTotalTurn)
	{
		// The keys are copied first so the dictionary can be written inside the loop. pTotalTurn
		// is not read, and entries stop at 0 rather than being removed.
		foreach (int id in new List<int>(coolDowns.Keys)) coolDowns[id] = Mathf.Max(0, coolDowns[id] - 1);
	}
	public void SynchronizeSkillCooldown(int pTotalTurn) => UpdateCoolDown(pTotalTurn);
	public void DecreaseTurnCountToExistingSkillCaster(int pTotalTurn) => UpdateCoolDown(pTotalTurn);

	/// <summary>Drops the cooldowns that ran out.</summary>
	public void RemoveExpiredSkills()
	{
		// Pairs with UpdateCoolDown, which leaves spent entries at 0 until this sweep.
		foreach (int id in new List<int>(coolDowns.Keys)) if (coolDowns[id] <= 0) coolDowns.Remove(id);
	}
	public void RefreshSkillTurnCount() => RemoveExpiredSkills();
	public void RemoveOneTurnEndSkill() => RemoveExpiredSkills();
	public void RemoveOverrideTypeSkill() => RemoveExpiredSkills();
	public void ResetTurnEndAction() => RemoveExpiredSkills();

	/// <summary>
	/// Clears every cooldown, so all owned skills read as ready.
	/// </summary>
	public void InitSkillFirstTurnCount() => coolDowns.Clear();

	/// <summary>Starts the actor's turn: the per-turn counters of the last turn are cleared.</summary>
	public void BeginTurn() => battleInfo.BattleInfoRefreshLog();

	/// <summary>Passive effects last while the actor stands; the ones of a fallen actor are dropped.</summary>
	public void ApplyPassives()
	{
		// Nothing changes for an actor that is alive. A fallen actor loses its Eternal effects of
		// every spell kind, while its Duration and Temp effects stay.
		if (!isAlive) ClearEffects(EffectDurationKind.Eternal, SpellKind.AllSpell);
	}
}
