using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// From the lobby's Battle button: the story map, an episode's road and its sub-story, the element tabs, the level lock,
// the deck, its recommended set and its refusals, the gate's start request, and what Retry, Next stage and the title's Last battle lead to.
public class BattleSelectTests
{
	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	static string Request(string eventKey) => GS.SentRequests.Select(r => r.JSON).LastOrDefault(j => j.Contains("\"eventKey\":\"" + eventKey + "\""));

	static void OpenBattle()
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuBattle");
		Engine.Run(1f);
	}

	static void OpenDeckForStage1()
	{
		OpenBattle();
		Player.Tap("Battle_Button_Step1");
		Engine.Run(1f);
		Player.Tap("StoryRoad_Button_S1DeckOpen");
		Engine.Run(1f);
	}

	// Taps the first companions of the deck's list view, as a user picks them.
	static void FillDeck(int count)
	{
		Transform grid = Player.Find("Deck_Grid_ListView").transform;
		for (int i = 0; i < grid.childCount && count > 0; i++)
			if (grid.GetChild(i).gameObject.activeSelf)
			{
				Player.Tap(grid.GetChild(i).name);
				Engine.Run(0.2f);
				count--;
			}
	}

	// The battle ends in victory: the gate reports it as BattlePlayManager's end routine does, and the result panel opens.
	static void StartAndWinStage1()
	{
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(5f);
		PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.ReportBattleResult(BattlePlayManager.PlayPhase.Victory, 1, 1, new List<Json.JSONNode>());
		Engine.Run(2f);
	}

	[Fact]
	public void BattleShowsTheStoryMapAndAnEpisodeWithItsStagesAndSubStory()
	{
		OpenBattle();
		Assert.True(Shown("BattleDlg"));
		Assert.True(Shown("Battle_Object_Step1Able"));

		Player.Tap("Battle_Button_Step1");
		Engine.Run(1f);
		Assert.True(Shown("Battle_Panel_ModeStory"));
		Assert.True(Shown("StoryRoad_Button_S10DeckOpen"));
		Assert.False(Shown("StoryRoad_Object_S1Lock"));
		Assert.True(Shown("StoryRoad_Object_S2Lock"));
		Assert.True(Shown("SubStoryRoad_Button_SS1DeckOpen"));
	}

	[Fact]
	public void ElementTabsShowTheirStages()
	{
		OpenBattle();
		Player.Tap("Battle_Button_ModeElement");
		Engine.Run(1f);
		Assert.True(Shown("Battle_Panel_ModeElement"));
		var grid = Player.Find("ModeElement_Grid_ElementStage").GetComponent<ScrollGrid.InfinityGrid>();
		Assert.Equal(3, grid.DataSource._TotalDataList.Count);

		Player.Tap("ModeElement_Button_ElementStep2");
		Engine.Run(1f);
		Assert.Single(grid.DataSource._TotalDataList);
	}

	[Fact]
	public void LockedModeShowsItsLevel()
	{
		OpenBattle();
		Singleton<UserData2>.Instance.SetUserLevel(JsonParser.Parse("{\"level\":1,\"exp\":0}"));
		Player.Tap("Battle_Button_ModeElement");
		Engine.Run(1f);
		Assert.False(Shown("Battle_Panel_ModeElement"));
		Assert.Contains("5", Player.Find("Popup_Label_PopupText").GetComponent<UILabel>().text);
	}

	[Fact]
	public void StageOpensTheDeckForThatStage()
	{
		OpenDeckForStage1();
		Assert.True(Shown("DeckDlg"));
		Assert.Equal(ContentCategory.Story, Singleton<UserData2>.Instance.selectModeCommonType);
		Assert.Equal(1, Singleton<UserData2>.Instance.selectModeTableIndex);
	}

	[Fact]
	public void DeckCloseReturnsToTheBattleScreenOfItsMode()
	{
		OpenDeckForStage1();
		Player.Tap("Deck_Button_Close");
		Engine.Run(1f);
		Assert.False(Shown("DeckDlg"));
		Assert.True(Shown("Battle_Panel_ModeStory"));
		Assert.True(Shown("GNBDlg"));
	}

	[Fact]
	public void CompanionTakenOutOfTheDeckStaysOutAfterAReload()
	{
		OpenDeckForStage1();
		FillDeck(1);
		Player.Tap("Deck_Button_Ally1");
		Engine.Run(0.5f);
		Singleton<UserData2>.Instance.LoadModeDeck(ContentCategory.Story);
		Assert.Empty(Singleton<UserData2>.Instance.GetDeck(ContentCategory.Story).Items);
	}

	[Fact]
	public void DeckOfFewerThanFiveIsRefused()
	{
		OpenDeckForStage1();
		FillDeck(4);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(2f);
		Assert.Null(Request("TestModeStoryStart"));
		Assert.Contains("party", Player.Find("Popup_Label_PopupText").GetComponent<UILabel>().text);
	}

	[Fact]
	public void RecommendedDeckFillsTheDeck()
	{
		OpenDeckForStage1();
		Player.Tap("Deck_Button_RecommendedDeck");
		Engine.Run(1f);
		Player.Tap("RecommendedDeckItem_0/Deck_Button_RecommendedDeckSelect");
		Engine.Run(1f);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Singleton<UserData2>.Instance.GetDeck(ContentCategory.Story).Items.Select(s => s.Index));
	}

	[Fact]
	public void StaminaTooLowShowsItsPopup()
	{
		OpenDeckForStage1();
		FillDeck(5);
		Singleton<UserData2>.Instance.ApplyChange(JsonParser.Parse("[{\"type\":6,\"data\":{\"value\":2,\"lastFillTime\":\"0\"}}]"));
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(2f);
		Assert.Null(Request("TestModeStoryStart"));
		Assert.Contains("stamina", Player.Find("Popup_Label_PopupText").GetComponent<UILabel>().text);
	}

	[Fact]
	public void FullDeckStartsTheBattleThroughTheGateAndReportsTheResult()
	{
		OpenDeckForStage1();
		FillDeck(5);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(5f);
		string start = Request("TestModeStoryStart");
		Assert.NotNull(start);
		Assert.Contains("\"StageIndex\":1", start);
		Assert.Contains("\"DeckTableIndices\":[1,2,3,4,5]", start);
		Assert.Equal(ContentCategory.Story, PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.currentModeCommonType);
		Assert.True(Shown("BattlePlayDlg"));

		PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.ReportBattleResult(BattlePlayManager.PlayPhase.Victory, 1, 1, new List<Json.JSONNode>());
		Engine.Run(2f);
		Assert.Contains("\"Winner\":1", Request("TestModeStoryEnd"));
		Assert.True(Shown("BattlePlay_Panel_StoryVictory"));
		Player.Tap("StoryVictory_Button_BackToMenu");
		Engine.Run(5f);
		Assert.True(Shown("LobbyDlg"));
	}

	[Fact]
	public void ElementStageStartsItsBattleThroughTheGate()
	{
		OpenBattle();
		Player.Tap("Battle_Button_ModeElement");
		Engine.Run(1f);
		Player.Tap("ModeElement_Button_ElementStageOpen");
		Engine.Run(1f);
		Assert.Equal(ContentCategory.Element, Singleton<UserData2>.Instance.selectModeCommonType);
		FillDeck(5);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(5f);
		Assert.Contains("\"StageIndex\":1", Request("TestModeElementStart"));
		Assert.True(Shown("BattlePlayDlg"));
	}

	[Fact]
	public void RetryLeadsBackToTheDeckOfTheSameStage()
	{
		OpenDeckForStage1();
		FillDeck(5);
		StartAndWinStage1();
		Player.Tap("StoryVictory_Button_Retry");
		Engine.Run(5f);
		Assert.True(Shown("DeckDlg"));
		Assert.Equal(1, Singleton<UserData2>.Instance.selectModeTableIndex);
	}

	[Fact]
	public void NextStageLeadsToTheDeckOfTheNextStage()
	{
		OpenDeckForStage1();
		FillDeck(5);
		StartAndWinStage1();
		Player.Tap("StoryVictory_Button_NextStage");
		Engine.Run(5f);
		Assert.True(Shown("DeckDlg"));
		Assert.Equal(2, Singleton<UserData2>.Instance.selectModeTableIndex);
	}

	[Fact]
	public void LastBattleOnTheTitleOpensTheBattleScreen()
	{
		StartTests.StartToTitle();
		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_LastBattle");
		Engine.Run(5f);
		Assert.True(Shown("BattleDlg"));
	}
}
