using System;
using System.IO;
using EffectCatalog;
using UnityEngine;
using Xunit;

// The battle's sides as BattleTeamManager parses them and BattlePhaseManager sets them up.
public class BattleRulesTests
{
	static BattleTeamManager.BattleTeam Team(PlayerKind kind, params int[] companions)
	{
		string entries = string.Join(",", Array.ConvertAll(companions, idx =>
			"{\"idx\":" + idx + ",\"grade\":1,\"data\":{\"Lv\":5,\"Speed\":100,\"Status\":{\"1\":1000,\"2\":200,\"3\":10,\"4\":150,\"5\":10,\"6\":0,\"7\":10,\"8\":10},\"Skill\":[]}}"));
		var team = new BattleTeamManager.BattleTeam();
		team.ParseTeam(Json.JSONNode.Parse("{\"type\":" + (int)kind + ",\"entry\":[" + entries + "],\"phase\":[" + companions.Length + "],\"user\":[{\"level\":5,\"subCompanionIndex\":0}]}"));
		return team;
	}

	static BattlePhaseManager Battle()
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "battle-rules-tests-" + Guid.NewGuid().ToString("N")));
		DataTableLoader.LoadResourceTables();
		BattleTeamManager.Instance.SetTeams(Team(PlayerKind.Pc, 1, 2), Team(PlayerKind.Monster, 3));
		BattlePhaseManager.Instance.InitializeBattle();
		return BattlePhaseManager.Instance;
	}

	[Fact]
	public void TeamsFromTheTablesMeetWithTheirStatsAndSlots()
	{
		BattlePhaseManager battle = Battle();

		Assert.Equal(2, battle.ActorList.Count);
		Assert.Single(battle.SecondParty);
		Assert.Equal(ElementType.Wood, battle.SecondParty[0].baseData.element);
		Assert.Equal(1000, battle.SecondParty[0].statData.curHP);
		Assert.Equal(2, battle.SecondParty[0].totalSlotIndex);
		Assert.Equal(BattleAIManager.CasterGroup.SecondParty, battle.SecondParty[0].casterGroup);
	}

	[Fact]
	public void ASideIsDefeatedOnlyWhenItsLastActorFalls()
	{
		BattlePhaseManager battle = Battle();

		battle.ActorList[0].statData.curHP = 0;
		Assert.False(battle.IsFirstPartyDefeated());

		battle.SecondParty[0].statData.curHP = 0;
		Assert.True(battle.IsSecondPartyDefeated());
		Assert.False(battle.IsFirstPartyDefeated());
	}

	[Fact]
	public void AStunRunsOutWithItsTurns()
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "battle-rules-tests-" + Guid.NewGuid().ToString("N")));
		var slot = new ActiveSkillSlot();
		slot.Initialize(new ActorData(), ActiveSkillSlot.ActorType.Ally);
		slot.GetCurrentData().AddSpell(new ActiveEffect { effectType = EffType.Stun, durationKind = EffectDurationKind.Duration, duration = 2 }, null);

		Assert.True(slot.isStun);
		slot.GetCurrentData().UpdateBuffs();
		Assert.True(slot.isStun);
		slot.GetCurrentData().UpdateBuffs();
		Assert.False(slot.isStun);
	}
}
