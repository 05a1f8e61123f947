/*
 * Covers the story dialog in three places: the intro on a user's first start, a story stage's
 * dialog before its battle, and the playback tutorial inside the next stage's battle.
 * RunToTitleStart repeats the startup on a folder the caller chooses, so passing the same folder
 * twice shows what a second run keeps. StartStoryStage goes from the lobby to a story stage and
 * fills the deck in user data before starting.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The first-run intro story, a stage's story before its battle, and the in-battle playback tutorial.
public class StoryTests
{
	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;

	// Start -> title -> Start button, on the data folder given (a second run keeps the first run's data).
	static void RunToTitleStart(string dataDir)
	{
		// Uses the same singleton reset as StartTests.Fresh but keeps GS's recorded requests.
		foreach (Type t in typeof(UserData2).Assembly.GetTypes())
			for (Type b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(Singleton<>))
					b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Player.Start("StartScene", dataDir);
		Engine.Run(5f);
		Player.Tap("Title_Button_GoogleLogIn");
		Engine.Run(20f);
		Player.Tap("Patch_Button_Confirm");
		Engine.Run(20f);
		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_Start");
		// Waits only two seconds so the intro story is caught while still open.
		Engine.Run(2f);
	}

	// From the lobby, the story road's stage button opens its deck; a full deck starts the stage.
	static void StartStoryStage(int stage)
	{
		Player.Tap("Lobby_Button_MenuBattle");
		Engine.Run(1f);
		Player.Tap("Battle_Button_Step1");
		Engine.Run(1f);
		Player.Tap("StoryRoad_Button_S" + stage + "DeckOpen");
		Engine.Run(1f);
		for (int i = 1; i <= 5; i++)
			Singleton<UserData2>.Instance.AddDeckSlot(ContentCategory.Story, FollowMode.Companion, i);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(2f);
	}

	[Fact]
	public void IntroPlaysOnTheFirstRunOnlyThenTheLobbyOpens()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		RunToTitleStart(dir);
		Assert.True(Shown("StoryDlg"));
		Engine.Run(5f);
		Assert.False(Shown("StoryDlg"));
		Assert.True(Shown("LobbyDlg"));

		// The second run on the same folder must skip the intro, so having seen it is stored in
		// that folder.
		RunToTitleStart(dir);
		Assert.False(Shown("StoryDlg"));
	}

	[Fact]
	public void SkipEndsTheIntro()
	{
		RunToTitleStart(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		Assert.True(Shown("StoryDlg"));
		Player.Tap("Story_Button_Skip");
		Engine.Run(1f);
		Assert.False(Shown("StoryDlg"));
		Assert.True(Shown("LobbyDlg"));
	}

	[Fact]
	public void StageStoryPlaysByTapsThenItsBattleStarts()
	{
		StartTests.StartToLobby();
		// Unlocks story stage 2 so its road button works without first winning stage 1.
		Singleton<UserData2>.Instance.UnlockContent(ContentCategory.Story, 2);
		StartStoryStage(2);
		Assert.True(Shown("StoryDlg"));
		Engine.Run(2f);
		Assert.Equal("The road ahead is dark.", Text("Story_Label_StoryString"));
		Assert.Equal("Arden", Text("Story_Label_CompanionName"));
		// Taps through the story lines at most six times and stops once the dialog closes.
		for (int i = 0; i < 6 && Shown("StoryDlg"); i++)
		{
			Player.Tap("Story_Button_ClickArea");
			Engine.Run(2f);
		}
		Assert.False(Shown("StoryDlg"));
		Engine.Run(5f);
		Assert.True(Shown("BattlePlayDlg"));
	}

	[Fact]
	public void NextStageAfterTheFirstWinShowsTheTutorialAndReplayReplaysIt()
	{
		StartTests.StartToLobby();
		StartStoryStage(1);
		// Turns on auto battle and runs up to 60 five-second steps until the victory screen offers
		// the next stage.
		Player.Tap("Common_Button_Auto");
		for (int i = 0; i < 60 && !Shown("StoryVictory_Button_NextStage"); i++)
			Engine.Run(5f);
		Player.Tap("StoryVictory_Button_NextStage");
		Engine.Run(2f);
		Player.Tap("Deck_Button_GameStart");
		Engine.Run(2f);
		// Skipping the stage's story leads into the battle where the tutorial appears.
		Player.Tap("Story_Button_Skip");
		Engine.Run(5f);
		Assert.True(Shown("PlaybackDlg"));
		Assert.Equal("Attacking", Text("Playback_Label_PlaybackName"));
		Player.Tap("Playback_Button_Close");
		Engine.Run(2f);
		// Close moves to the next page and Replay returns to the first. Two more closes then end
		// the tutorial and leave the battle dialog shown.
		Assert.Equal("Using skills", Text("Playback_Label_PlaybackName"));
		Player.Tap("Playback_Button_Replay");
		Engine.Run(2f);
		Assert.Equal("Attacking", Text("Playback_Label_PlaybackName"));
		Player.Tap("Playback_Button_Close");
		Engine.Run(2f);
		Player.Tap("Playback_Button_Close");
		Engine.Run(2f);
		Assert.False(Shown("PlaybackDlg"));
		Assert.True(Shown("BattlePlayDlg"));
	}
}
