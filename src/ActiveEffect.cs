/*
 * Holds one effect applied in battle: its spell, level, timing, kind, duration, four numeric
 * values and the caster that produced it. Alias properties read and write the same fields under
 * other names, and a copy constructor duplicates the whole record.
 */
using UnityEngine;
using PELRINEX.Libs;

public class ActiveEffect
{
	/// <summary>
	/// Starts at -1 until assigned, and the copy constructor carries it over from the source.
	/// </summary>
	public int ownerIndex = -1;
	public int spellId;
	public int level;
	public EffectTiming timing;

	public EffectCatalog.EffType effectType;
    public SpellKind spellKind;
    public EffectDurationKind durationKind;

    public int duration;
	public int value1;
    public int value2;
    public int value3;
	public int value4;

	public BattleAIManager.CasterGroup casterGroup;

	public int casterIndex;

	/// <summary>
	/// No alias here has storage of its own, so writing value changes value1 and writing
	/// fieldSlotIndex changes casterIndex.
	/// </summary>
	public int value { get => value1; set => value1 = value; }
	public EffectCatalog.EffType effKind { get => effectType; set => effectType = value; }
	public EffectCatalog.EffType effType { get => effectType; set => effectType = value; }
	public SpellKind effCate { get => spellKind; set => spellKind = value; }
	public SpellKind spellType { get => spellKind; set => spellKind = value; }
	public EffectTiming effCondi { get => timing; set => timing = value; }
	public int fieldSlotIndex { get => casterIndex; set => casterIndex = value; }

	public ActiveEffect()
	{
	}

	/// <summary>
	/// Copies each field one at a time, and pTargetSpell must not be null. A field added to the
	/// class must also be copied here, or copies will keep its default.
	/// </summary>
	public ActiveEffect(ActiveEffect pTargetSpell)
	{
		spellId = pTargetSpell.spellId;
        level = pTargetSpell.level;
        timing = pTargetSpell.timing;
        effectType = pTargetSpell.effectType;

		spellKind = pTargetSpell.spellKind;
		durationKind = pTargetSpell.durationKind;
		duration = pTargetSpell.duration;

		value1 = pTargetSpell.value1;
		value2 = pTargetSpell.value2;
		value3 = pTargetSpell.value3;
		value4 = pTargetSpell.value4;

		casterGroup = pTargetSpell.casterGroup;
		casterIndex = pTargetSpell.casterIndex;

		ownerIndex = pTargetSpell.ownerIndex;
	}
}
