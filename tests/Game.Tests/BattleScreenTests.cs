using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// The battle screen from a deck's GameStart: Auto, Speed, Ultimate, Turn skip, the awaken passives held, Pause with the exit panel, and the result panel's Back.
public class BattleScreenTests
{
	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	static void StartBattle()
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuBattle");
		Engine.Run(1f);
		Player.Tap("Battle_Button_Step1");
		Engine.Run(1f);
		Player.Tap("StoryRoad_Button_S1DeckOpen");
		Engine.Run(1f);
		for (int i = 1; i <= 5; i++)
			Singleton<UserData2>.Instance.AddDeckSlot(ContentCategory.Story, FollowMode.Companion, i);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(5f);
	}

	[Fact]
	public void AutoPlaysTheTurnsByItself()
	{
		StartBattle();
		Assert.True(Shown("BattlePlayDlg"));
		bool auto = PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay;
		Player.Tap("Common_Button_Auto");
		Engine.Run(1f);
		Assert.NotEqual(auto, PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay);
		if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
			Player.Tap("Common_Button_Auto");
		int turns = BattlePhaseManager.totalTurnCount;
		Engine.Run(30f);
		Assert.True(BattlePhaseManager.totalTurnCount > turns);
	}

	[Fact]
	public void TapOnAnEnemyMakesTheCompanionUseItsNormalSkillOnIt()
	{
		StartBattle();
		BattlePhaseManager phase = PELRINEXMonoSingleton<BattlePhaseManager>.Instance;
		for (int i = 0; i < 100 && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState != BattleInputManager.InputState.Tap; i++)
			Engine.Run(0.1f);
		int[] before = phase.SecondParty.ConvertAll(a => a.statData.curHP).ToArray();
		Player.Tap("CompanionActor_Enemy_1");
		SkillNameComponent popup = null;
		for (int i = 0; i < 30 && popup == null; i++)
		{
			Engine.Run(0.1f);
			popup = System.Array.Find(Object.FindObjectsOfType<SkillNameComponent>(), p => p.isActive);
		}
		Assert.Equal("NormalSkill", popup.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
		Engine.Run(6f);
		Assert.True(phase.SecondParty[1].statData.curHP < before[1]);
		Assert.Equal(before[0], phase.SecondParty[0].statData.curHP);
		Assert.Equal(before[2], phase.SecondParty[2].statData.curHP);
	}

	static void WaitForInput()
	{
		for (int i = 0; i < 100 && PELRINEXMonoSingleton<BattleInputManager>.Instance.currentInputState != BattleInputManager.InputState.Tap; i++)
			Engine.Run(0.1f);
	}

	[Fact]
	public void UltimateTappedTwiceHitsEveryEnemy()
	{
		StartBattle();
		BattlePhaseManager phase = PELRINEXMonoSingleton<BattlePhaseManager>.Instance;
		WaitForInput();
		Player.Command("press Common_Button_UltimateSkill");
		Assert.True(Shown("Common_Object_UltimateSkillInfo"));
		Assert.Equal("Arden Burst", Player.Find("Common_Label_UltimateSkillName").GetComponent<UILabel>().text);
		Player.Command("release Common_Button_UltimateSkill");
		Assert.False(Shown("Common_Object_UltimateSkillInfo"));
		int[] before = phase.SecondParty.ConvertAll(a => a.statData.curHP).ToArray();
		Player.Tap("Common_Button_UltimateSkill");
		Engine.Run(0.5f);
		Player.Tap("Common_Button_UltimateSkill");
		Engine.Run(6f);
		for (int i = 0; i < before.Length; i++)
			Assert.True(phase.SecondParty[i].statData.curHP < before[i]);
	}

	[Fact]
	public void TurnSkipPassesTheTurnWithoutActing()
	{
		StartBattle();
		BattlePhaseManager phase = PELRINEXMonoSingleton<BattlePhaseManager>.Instance;
		WaitForInput();
		int turns = BattlePhaseManager.totalTurnCount;
		int[] before = phase.SecondParty.ConvertAll(a => a.statData.curHP).ToArray();
		Player.Tap("Common_Button_TurnSkip");
		Assert.True(phase.useTurnSkip);
		Engine.Run(0.5f);
		WaitForInput();
		Assert.True(BattlePhaseManager.totalTurnCount > turns);
		Assert.False(phase.useTurnSkip);
		Assert.Equal(before, phase.SecondParty.ConvertAll(a => a.statData.curHP).ToArray());
	}

	[Fact]
	public void HoldingAnAwakenPassiveShowsItsInfoUntilReleased()
	{
		StartBattle();
		WaitForInput();
		string[] names = { "Awaken Guard", "Awaken Focus", "Awaken Will" };
		for (int n = 1; n <= 3; n++)
		{
			Player.Command("press Common_Button_AwakenPassive" + n);
			Assert.True(Shown("Common_Object_AwakenPassiveInfo" + n));
			Assert.Equal(names[n - 1], Player.Find("Common_Label_AwakenPassiveName").GetComponent<UILabel>().text);
			Player.Command("release Common_Button_AwakenPassive" + n);
			Assert.False(Shown("Common_Object_AwakenPassiveInfo"));
		}
	}

	[Fact]
	public void SpeedChangesTheGameSpeed()
	{
		StartBattle();
		Multiplier before = PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battlePlaySpeedType;
		Player.Tap("Common_Button_Speed");
		Engine.Run(0.5f);
		Assert.NotEqual(before, PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battlePlaySpeedType);
		Assert.NotEqual(1f, Time.timeScale);
	}

	[Fact]
	public void PauseOpensTheExitPanelAndCancelResumes()
	{
		StartBattle();
		Player.Tap("Common_Button_Pause");
		Engine.Run(0.5f);
		Assert.True(Shown("BattlePlay_Panel_Exit"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(PELRINEXMonoSingleton<BattlePlayManager>.Instance.isPause);

		Player.Tap("Exit_Button_Cancel");
		Engine.Run(0.5f);
		Assert.False(Shown("BattlePlay_Panel_Exit"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(PELRINEXMonoSingleton<BattlePlayManager>.Instance.isPause);
	}

	[Fact]
	public void ResultPanelBackReturnsToTheLobby()
	{
		StartBattle();
		if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
			Player.Tap("Common_Button_Auto");
		for (int i = 0; i < 300 && !Shown("BattlePlay_Panel_StoryVictory"); i++)
			Engine.Run(1f);
		Assert.True(Shown("BattlePlay_Panel_StoryVictory"));
		Assert.Contains(GameSparks.Core.GS.SentRequests, r => r.JSON.Contains("\"eventKey\":\"TestModeStoryEnd\""));
		Assert.Equal("Exp Stone", Player.Find("StoryVictory_Label_Reward1Name").GetComponent<UILabel>().text);
		Player.Tap("StoryVictory_Button_BackToMenu");
		Engine.Run(5f);
		Assert.True(Shown("LobbyDlg"));
		Assert.False(Shown("BattlePlayDlg"));
	}

	[Fact]
	public void CompanionRewardShowsTheCompanionsNameAndCount()
	{
		string answer = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameSparks", "server", "TestModeStoryEnd.json"));
		GameSparks.Core.GS.Answers["TestModeStoryEnd"] = answer.Replace("\"type\": 7,\n      \"idx\": 1,\n      \"value\": 1", "\"type\": 2,\n      \"idx\": 1,\n      \"value\": 1");
		try
		{
			StartBattle();
			if (!PELRINEXMonoSingleton<BattlePhaseManager>.Instance.useAutoPlay)
				Player.Tap("Common_Button_Auto");
			for (int i = 0; i < 300 && !Shown("BattlePlay_Panel_StoryVictory"); i++)
				Engine.Run(1f);
			Assert.Equal("Arden", Player.Find("StoryVictory_Label_Reward1CompName").GetComponent<UILabel>().text);
			Assert.Equal("x1", Player.Find("StoryVictory_Label_Reward1CompValue").GetComponent<UILabel>().text);
		}
		finally
		{
			GameSparks.Core.GS.Answers.Remove("TestModeStoryEnd");
		}
	}

	[Fact]
	public void AReusedCompanionStartsWithItsNormalSkill()
	{
		StartBattle();
		CompanionActor ally = PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.GetAllyActor(0);
		ally.SetSkillCostState(CompanionActor.SkillCostState.UltimateSkill);
		ally.ResetParts();
		Assert.False(ally.isUseUltimateSkill);
	}
}
