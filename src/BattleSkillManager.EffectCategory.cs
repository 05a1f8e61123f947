/*
 * Sorts a battle effect into SpellKind.Buff, Debuff, Neutral or None, choosing first by when the
 * effect fires and then by its effect type. The method is static and reads no singleton state, so
 * any caller can use it without an instance. Lasting timings and instant timings each classify by
 * whether the effect helps or hinders the side it lands on. Dispel timings classify by what is
 * being removed, so most of their groupings come out the reverse of the lasting-timing table. Mark
 * alone depends on the caster and target, and every combination the tables do not list yields
 * None.
 */
using PELRINEX.Libs;
using UnityEngine;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
	/// <summary>
	/// Pure lookup: the result depends only on the arguments. caster and target are read only in
	/// the two Mark branches; every other path returns without touching them.
	/// </summary>
	public static SpellKind GetEffectCategory(EffectTiming timing, EffectCatalog.EffType effectType, ActorData caster, ActorData target)
	{
		// The outer switch picks which table applies, so one effect type can get different kinds
		// under different timings. For example, ATK_Down returns Debuff under Spell_Turn_Keep but
		// Buff under Dispel_Duration.
		switch (timing)
		{
		// These six timings share one table for effects that stay on the actor, such as stat
		// shifts, status conditions and judgement overrides.
		case EffectTiming.Spell_Turn_Keep:
		case EffectTiming.Spell_Eternal_Keep:
		case EffectTiming.Spell_Turn_After_Keep:
		case EffectTiming.Spell_Temp_NextAllEff:
		case EffectTiming.Spell_Temp_NextAnyEff:
		case EffectTiming.Spell_Inter_CurPhase:
			// Effect types handled only by the instant table, such as Damage or Heal, are not
			// listed here and fall to the default None when paired with a lasting timing.
			switch (effectType)
			{
			// Effects that favour their holder, such as raised stats, shields, immunity to debuffs
			// and forced favourable judgements, count as Buff.
			case EffectCatalog.EffType.Give_Damage_Power_Up:
			case EffectCatalog.EffType.Receive_Damage_Power_Down:
			case EffectCatalog.EffType.Ignore_NotCritical_Damage:
			case EffectCatalog.EffType.Give_Heal_Power_Up:
			case EffectCatalog.EffType.Receive_Heal_Power_Up:
			case EffectCatalog.EffType.Attack_Always_Judge_Critical:
			case EffectCatalog.EffType.Attack_Always_Judge_Infect:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Defence:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Resist:
			case EffectCatalog.EffType.Shot_Judge_Defence_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Resist_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Critical_Rate_Down:
			case EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down:
			case EffectCatalog.EffType.Shot_CountAttack_NormalSkill:
			case EffectCatalog.EffType.Shot_CountAttack_UltimateSkill:
			case EffectCatalog.EffType.Shield:
			case EffectCatalog.EffType.Immune_Debuff:
			case EffectCatalog.EffType.Invincible:
			case EffectCatalog.EffType.Reflect_Damage:
			case EffectCatalog.EffType.ATK_Up:
			case EffectCatalog.EffType.MaxHp_Up:
			case EffectCatalog.EffType.Critical_Value_Up:
			case EffectCatalog.EffType.Defence_Value_Up:
			case EffectCatalog.EffType.Infect_Value_Up:
			case EffectCatalog.EffType.Resist_Value_Up:
			case EffectCatalog.EffType.Speed_Up:
			case EffectCatalog.EffType.All_Element_Damage_Up:
			case EffectCatalog.EffType.Fire_Element_Damage_Up:
			case EffectCatalog.EffType.Water_Element_Damage_Up:
			case EffectCatalog.EffType.Wood_Element_Damage_Up:
			case EffectCatalog.EffType.Light_Element_Damage_Up:
			case EffectCatalog.EffType.Dark_Element_Damage_Up:
			case EffectCatalog.EffType.Hold_Specify_CurHp:
			case EffectCatalog.EffType.Ignore_Specify_Over_Damage:
			case EffectCatalog.EffType.Critical_Rate_Up:
			case EffectCatalog.EffType.Defence_Rate_Up:
			case EffectCatalog.EffType.Critical_Damage_Up:
			case EffectCatalog.EffType.Damage_Reduce_Up:
				return SpellKind.Buff;
			// This group largely mirrors the Buff group with the opposite direction, for example
			// Give_Damage_Power_Up is Buff while Give_Damage_Power_Down is Debuff. It also holds
			// the status conditions and both Provoke types, which have no Buff counterpart.
			case EffectCatalog.EffType.Give_Damage_Power_Down:
			case EffectCatalog.EffType.Receive_Damage_Power_Up:
			case EffectCatalog.EffType.Give_Heal_Power_Down:
			case EffectCatalog.EffType.Receive_Heal_Power_Down:
			case EffectCatalog.EffType.Attack_Always_Judge_Defence:
			case EffectCatalog.EffType.Attack_Always_Judge_Resist:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Critical:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Infect:
			case EffectCatalog.EffType.Shot_Judge_Critical_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Defence_Rate_Down:
			case EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down:
			case EffectCatalog.EffType.Immune_Buff:
			case EffectCatalog.EffType.Stun:
			case EffectCatalog.EffType.Restraint:
			case EffectCatalog.EffType.Curse:
			case EffectCatalog.EffType.Injury:
			case EffectCatalog.EffType.Silence:
			case EffectCatalog.EffType.Disease:
			case EffectCatalog.EffType.ATK_Down:
			case EffectCatalog.EffType.MaxHp_Down:
			case EffectCatalog.EffType.Critical_Value_Down:
			case EffectCatalog.EffType.Defence_Value_Down:
			case EffectCatalog.EffType.Infect_Value_Down:
			case EffectCatalog.EffType.Resist_Value_Down:
			case EffectCatalog.EffType.Speed_Down:
			case EffectCatalog.EffType.All_Element_Damage_Down:
			case EffectCatalog.EffType.Fire_Element_Damage_Down:
			case EffectCatalog.EffType.Water_Element_Damage_Down:
			case EffectCatalog.EffType.Wood_Element_Damage_Down:
			case EffectCatalog.EffType.Light_Element_Damage_Down:
			case EffectCatalog.EffType.Dark_Element_Damage_Down:
			case EffectCatalog.EffType.Provoke:
			case EffectCatalog.EffType.Provoke_Suffer:
			case EffectCatalog.EffType.Critical_Rate_Down:
			case EffectCatalog.EffType.Defence_Rate_Down:
			case EffectCatalog.EffType.Critical_Damage_Down:
			case EffectCatalog.EffType.Damage_Reduce_Down:
				return SpellKind.Debuff;
			// These effects are classified as neither helpful nor harmful, including the
			// immunities to spells and to neutral effects.
			case EffectCatalog.EffType.Attack_Always_Judge_Normal:
			case EffectCatalog.EffType.Attack_Ignore_Element_Power:
			case EffectCatalog.EffType.Immune_Spell:
			case EffectCatalog.EffType.Immune_Neutral:
				return SpellKind.Neutral;
			// Mark has no fixed kind. It is judged by whether the caster and target are on the
			// same side, as given by casterGroup.
			case EffectCatalog.EffType.Mark:
				// Differing casterGroup values give Debuff and equal values give Buff. Example: a
				// caster in one group marking a target in another returns Debuff, while marking an
				// ally returns Buff.
				if (!(caster.casterGroup == target.casterGroup))
				{
					return SpellKind.Debuff;
				}
				return SpellKind.Buff;
			// Any effect type not listed above, paired with a lasting timing, returns None.
			default:
				return SpellKind.None;
			}
		// These three timings cover one-shot actions, whether applied immediately, repeated each
		// turn, or applied after a turn.
		case EffectTiming.Instant:
		case EffectTiming.Spell_Turn_Repeat_Instant:
		case EffectTiming.Spell_Turn_After_Instant:
			switch (effectType)
			{
			// Damage is the only effect type that is Debuff under instant timings yet Buff under
			// dispel timings.
			case EffectCatalog.EffType.Damage:
				return SpellKind.Debuff;
			// Buff covers actions that help the target: healing, reviving, extra skill calls,
			// shorter cooldowns, awakening experience, more action stamina, and moving debuffs
			// away or taking buffs.
			case EffectCatalog.EffType.Heal:
			case EffectCatalog.EffType.Call_NormalSkill:
			case EffectCatalog.EffType.Call_UltimateSkill:
			case EffectCatalog.EffType.Revive:
			case EffectCatalog.EffType.All_Buff_Turn_Up:
			case EffectCatalog.EffType.All_Debuff_Turn_Down:
			case EffectCatalog.EffType.All_Skill_CoolDownTurn_Down:
			case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Down:
			case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Down:
			case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Down:
			case EffectCatalog.EffType.AwakenExp_Up:
			case EffectCatalog.EffType.AwakenExp_Rnd_Up:
			case EffectCatalog.EffType.Throw_AnyDebuff:
			case EffectCatalog.EffType.Snatch_AnyBuff:
			case EffectCatalog.EffType.Action_Stamina_Up:
				return SpellKind.Buff;
			// Neutral covers actions that treat spells or neutral effects without regard to
			// direction, plus the two operations that set current HP rather than add to or
			// subtract from it.
			case EffectCatalog.EffType.All_Spell_Turn_Up:
			case EffectCatalog.EffType.All_Spell_Turn_Down:
			case EffectCatalog.EffType.All_Neutral_Turn_Up:
			case EffectCatalog.EffType.All_Neutral_Turn_Down:
			case EffectCatalog.EffType.Throw_AnySpell:
			case EffectCatalog.EffType.Throw_AnyNeutral:
			case EffectCatalog.EffType.Snatch_AnySpell:
			case EffectCatalog.EffType.Snatch_AnyNeutral:
			case EffectCatalog.EffType.SameRatio_CurHp:
			case EffectCatalog.EffType.Customize_CurHp:
				return SpellKind.Neutral;
			// Debuff covers the opposite of the Buff group above. Examples include buff turns
			// going down, cooldowns going up, awakening experience going down, and buffs being
			// thrown or debuffs snatched.
			case EffectCatalog.EffType.All_Buff_Turn_Down:
			case EffectCatalog.EffType.All_Debuff_Turn_Up:
			case EffectCatalog.EffType.All_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Awaken_Quest_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Awaken_Passive_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.Unique_Skill_CoolDownTurn_Up:
			case EffectCatalog.EffType.AwakenExp_Down:
			case EffectCatalog.EffType.Throw_AnyBuff:
			case EffectCatalog.EffType.Snatch_AnyDebuff:
				return SpellKind.Debuff;
			// Action_Stamina_Down has its own case label but returns the same Debuff as the group
			// above. It is the counterpart of Action_Stamina_Up, which is Buff.
			case EffectCatalog.EffType.Action_Stamina_Down:
				return SpellKind.Debuff;
			// Unlisted effect types under an instant timing, such as Mark or Shield, return None.
			default:
				return SpellKind.None;
			}
		// Under dispel timings the kind describes the act of removal. Stripping a harmful effect
		// counts as Buff and stripping a helpful one counts as Debuff.
		case EffectTiming.Dispel_Duration:
		case EffectTiming.Dispel_Eternal:
			switch (effectType)
			{
			// Removing damage, any debuff-type lasting effect, status conditions, or the repeat
			// and after-turn instant damage returns Buff. Specify_Debuff, All_Debuff, Specify_Mezz
			// and the two All_*_Instant_Damage types appear only in this table.
			case EffectCatalog.EffType.Damage:
			case EffectCatalog.EffType.Give_Damage_Power_Down:
			case EffectCatalog.EffType.Receive_Damage_Power_Up:
			case EffectCatalog.EffType.Give_Heal_Power_Down:
			case EffectCatalog.EffType.Receive_Heal_Power_Down:
			case EffectCatalog.EffType.Attack_Always_Judge_Defence:
			case EffectCatalog.EffType.Attack_Always_Judge_Resist:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Critical:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Infect:
			case EffectCatalog.EffType.Shot_Judge_Critical_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Infect_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Defence_Rate_Down:
			case EffectCatalog.EffType.Shot_Judge_Resist_Rate_Down:
			case EffectCatalog.EffType.Immune_Buff:
			case EffectCatalog.EffType.Specify_Debuff:
			case EffectCatalog.EffType.All_Debuff:
			case EffectCatalog.EffType.Specify_Mezz:
			case EffectCatalog.EffType.Stun:
			case EffectCatalog.EffType.Restraint:
			case EffectCatalog.EffType.Curse:
			case EffectCatalog.EffType.Injury:
			case EffectCatalog.EffType.Silence:
			case EffectCatalog.EffType.Disease:
			case EffectCatalog.EffType.ATK_Down:
			case EffectCatalog.EffType.MaxHp_Down:
			case EffectCatalog.EffType.Critical_Value_Down:
			case EffectCatalog.EffType.Defence_Value_Down:
			case EffectCatalog.EffType.Infect_Value_Down:
			case EffectCatalog.EffType.Resist_Value_Down:
			case EffectCatalog.EffType.Speed_Down:
			case EffectCatalog.EffType.All_Element_Damage_Down:
			case EffectCatalog.EffType.Fire_Element_Damage_Down:
			case EffectCatalog.EffType.Water_Element_Damage_Down:
			case EffectCatalog.EffType.Wood_Element_Damage_Down:
			case EffectCatalog.EffType.Light_Element_Damage_Down:
			case EffectCatalog.EffType.Dark_Element_Damage_Down:
			case EffectCatalog.EffType.Provoke:
			case EffectCatalog.EffType.Provoke_Suffer:
			case EffectCatalog.EffType.All_Repeat_Instant_Damage:
			case EffectCatalog.EffType.All_After_Instant_Damage:
			case EffectCatalog.EffType.Critical_Rate_Down:
			case EffectCatalog.EffType.Defence_Rate_Down:
			case EffectCatalog.EffType.Critical_Damage_Down:
			case EffectCatalog.EffType.Damage_Reduce_Down:
				return SpellKind.Buff;
			// Removing any helpful lasting effect, including Specify_Buff and All_Buff, returns
			// Debuff. Example: Shield is Buff under Spell_Turn_Keep but Debuff here.
			case EffectCatalog.EffType.Give_Damage_Power_Up:
			case EffectCatalog.EffType.Receive_Damage_Power_Down:
			case EffectCatalog.EffType.Ignore_NotCritical_Damage:
			case EffectCatalog.EffType.Give_Heal_Power_Up:
			case EffectCatalog.EffType.Receive_Heal_Power_Up:
			case EffectCatalog.EffType.Attack_Always_Judge_Critical:
			case EffectCatalog.EffType.Attack_Always_Judge_Infect:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Defence:
			case EffectCatalog.EffType.Attack_Ignore_Judge_Resist:
			case EffectCatalog.EffType.Shot_Judge_Defence_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Resist_Rate_Up:
			case EffectCatalog.EffType.Shot_Judge_Critical_Rate_Down:
			case EffectCatalog.EffType.Shot_Judge_Infect_Rate_Down:
			case EffectCatalog.EffType.Shot_CountAttack_NormalSkill:
			case EffectCatalog.EffType.Shot_CountAttack_UltimateSkill:
			case EffectCatalog.EffType.Shield:
			case EffectCatalog.EffType.Immune_Debuff:
			case EffectCatalog.EffType.Invincible:
			case EffectCatalog.EffType.Reflect_Damage:
			case EffectCatalog.EffType.Specify_Buff:
			case EffectCatalog.EffType.All_Buff:
			case EffectCatalog.EffType.ATK_Up:
			case EffectCatalog.EffType.MaxHp_Up:
			case EffectCatalog.EffType.Critical_Value_Up:
			case EffectCatalog.EffType.Defence_Value_Up:
			case EffectCatalog.EffType.Infect_Value_Up:
			case EffectCatalog.EffType.Resist_Value_Up:
			case EffectCatalog.EffType.Speed_Up:
			case EffectCatalog.EffType.All_Element_Damage_Up:
			case EffectCatalog.EffType.Fire_Element_Damage_Up:
			case EffectCatalog.EffType.Water_Element_Damage_Up:
			case EffectCatalog.EffType.Wood_Element_Damage_Up:
			case EffectCatalog.EffType.Light_Element_Damage_Up:
			case EffectCatalog.EffType.Dark_Element_Damage_Up:
			case EffectCatalog.EffType.Hold_Specify_CurHp:
			case EffectCatalog.EffType.Ignore_Specify_Over_Damage:
			case EffectCatalog.EffType.Critical_Rate_Up:
			case EffectCatalog.EffType.Defence_Rate_Up:
			case EffectCatalog.EffType.Critical_Damage_Up:
			case EffectCatalog.EffType.Damage_Reduce_Up:
				return SpellKind.Debuff;
			// Removing neutral-kind effects, or spells and neutral effects chosen without regard
			// to direction, stays Neutral.
			case EffectCatalog.EffType.Attack_Always_Judge_Normal:
			case EffectCatalog.EffType.Attack_Ignore_Element_Power:
			case EffectCatalog.EffType.Immune_Spell:
			case EffectCatalog.EffType.Immune_Neutral:
			case EffectCatalog.EffType.Specify_Spell:
			case EffectCatalog.EffType.Specify_Neutral:
			case EffectCatalog.EffType.All_Spell:
			case EffectCatalog.EffType.All_Neutral:
				return SpellKind.Neutral;
			// Unlike the other dispel groupings, Mark is not reversed here. It follows the same
			// casterGroup rule as the lasting table: Debuff across groups and Buff within a group.
			case EffectCatalog.EffType.Mark:
				if (!(caster.casterGroup == target.casterGroup))
				{
					return SpellKind.Debuff;
				}
				return SpellKind.Buff;
			// Effect types outside the dispel table, such as Heal, return None under dispel
			// timings.
			default:
				return SpellKind.None;
			}
		// Any timing other than the eleven listed returns None whatever the effect type, and
		// caster and target are never read.
		default:
			return SpellKind.None;
		}
	}
}
