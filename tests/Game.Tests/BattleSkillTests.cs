using System;
using System.Collections.Generic;
using System.IO;
using EffectCatalog;
using UnityEngine;
using Xunit;

// The battle rules of BattleSkillManager and BattleAIManager on fighters built in place.
public class BattleSkillTests
{
	static BattleSkillManager Skills()
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "battle-skill-tests-" + Guid.NewGuid().ToString("N")));
		return BattleSkillManager.Instance;
	}

	static ActorData Actor(int slot, BattleAIManager.CasterGroup group, int hp)
	{
		var actor = new ActorData { totalSlotIndex = slot, casterGroup = group };
		actor.statData.maxHP = hp;
		actor.statData.curHP = hp;
		return actor;
	}

	static void Give(ActorData actor, EffType type, int value)
	{
		actor.spellDurationList.Add(new ActiveEffect { effectType = type, timing = EffectTiming.Spell_Turn_Keep, durationKind = EffectDurationKind.Duration, duration = 2, value1 = value });
	}

	[Fact]
	public void DamageScalesAttackBySkillValuePowerEffectAndElement()
	{
		BattleSkillManager skills = Skills();
		ActorData caster = Actor(0, BattleAIManager.CasterGroup.FirstParty, 5000);
		ActorData target = Actor(5, BattleAIManager.CasterGroup.SecondParty, 5000);
		caster.statData.atk = 1000;
		caster.baseData.element = ElementType.Fire;
		target.baseData.element = ElementType.Wood;
		Give(caster, EffType.Attack_Always_Judge_Normal, 0);
		Give(caster, EffType.Give_Damage_Power_Up, 20);
		CombatJudgement judge = CombatJudgement.None;
		var pending = new List<BattleSkillManager.PendingEffectEntry>();

		Assert.True(skills.ApplyDamage(caster, target, 150, false, ref judge, ref pending, false));

		// 1000 * 150% = 1500, power 120% = 1800, Fire over Wood 120% = 2160.
		Assert.Equal(CombatJudgement.Normal, judge);
		Assert.Equal(5000 - 2160, target.statData.curHP);
	}

	[Fact]
	public void HealIsRaisedByTheHealersPowerEffectWithinTheSpread()
	{
		BattleSkillManager skills = Skills();
		ActorData healer = Actor(0, BattleAIManager.CasterGroup.FirstParty, 5000);
		ActorData ally = Actor(1, BattleAIManager.CasterGroup.FirstParty, 10000);
		ally.statData.curHP = 1000;
		Give(healer, EffType.Attack_Always_Judge_Normal, 0);
		Give(healer, EffType.Give_Heal_Power_Up, 50);
		CombatJudgement judge = CombatJudgement.None;

		Assert.True(skills.pendingTrigger(healer, ally, 1000, true, ref judge));

		// 1000 at power 150% = 1500, spread 80%..120%.
		Assert.Equal(CombatJudgement.Normal, judge);
		Assert.InRange(ally.statData.curHP - 1000, 1200, 1800);
	}

	[Fact]
	public void AlwaysCriticalEffectForcesTheJudgementAndItsDamageRate()
	{
		BattleSkillManager skills = Skills();
		ActorData caster = Actor(0, BattleAIManager.CasterGroup.FirstParty, 5000);
		ActorData target = Actor(5, BattleAIManager.CasterGroup.SecondParty, 5000);
		caster.statData.criticalDamage = 150;
		target.statData.defence = 100000;
		Give(caster, EffType.Attack_Always_Judge_Critical, 0);
		int rate = 0;
		ActiveEffect cause = new ActiveEffect();

		Assert.Equal(CombatJudgement.Critical, skills.JudgeAttack(caster, target, ref rate, ref cause));
		Assert.Equal(150, rate);
		Assert.Equal(EffType.Attack_Always_Judge_Critical, cause.effectType);
	}

	[Fact]
	public void AiPicksTheLivingEnemyWithTheLowestHp()
	{
		Skills();
		ActorData me = Actor(0, BattleAIManager.CasterGroup.FirstParty, 1000);
		var enemies = new List<ActorData> {
			Actor(5, BattleAIManager.CasterGroup.SecondParty, 900),
			Actor(6, BattleAIManager.CasterGroup.SecondParty, 300),
			Actor(7, BattleAIManager.CasterGroup.SecondParty, 0),
		};
		var all = new List<ActorData> { me };
		all.AddRange(enemies);
		var targets = new List<int>();

		int first = BattleAIManager.SelectTargetSlot(ref targets, TargetSelector.Enemy_Lowest_CurHp, all, new List<ActorData> { me }, enemies, me, -1, new List<int>(), new List<int>());

		Assert.Equal(6, first);
		Assert.Equal(new[] { 6 }, targets.ToArray());
	}
}
