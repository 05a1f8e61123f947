/*
 * Drives the developer scenes and the lobby's developer option panels through Player taps and
 * Engine time. Results are checked through the battle manager, the UserData2 singleton and the
 * requests recorded by GS. Start resets all state before loading a scene on a new temporary data
 * folder. Taps waits one second after each tap so each dialog opens before the next name is looked
 * up.
 */
using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Spine.Unity;
using UnityEngine;
using Xunit;

// The developers' scenes started from the player, and the cheat panel and dev shop opened from the lobby's Setting > Option.
public class DevSceneTests
{
	/// <summary>
	/// Each call gives a unique folder, so saved data from one test never reaches the next.
	/// </summary>
	static string Dir() => Path.Combine(Path.GetTempPath(), "dev-tests-" + Guid.NewGuid().ToString("N"));

	static T Start<T>(string scene) where T : Component
	{
		// Fresh clears the singletons and starts StartScene. The Player.Start below then loads the
		// requested scene on another new folder.
		StartTests.Fresh();
		Player.Start(scene, Dir());
		return Player.Find(scene).GetComponent<T>();
	}

	/// <summary>
	/// Matches the literal text "eventKey":"&lt;key&gt;" in each request's JSON, so the key must
	/// match exactly.
	/// </summary>
	static bool Sent(string eventKey) => GS.SentRequests.Any(r => r.JSON.Contains("\"eventKey\":\"" + eventKey + "\""));

	static void Taps(params string[] names)
	{
		foreach (string name in names)
		{
			Player.Tap(name);
			Engine.Run(1f);
		}
	}

	[Fact]
	public void TestBattleSceneRunsATestBattleToItsEndWithoutReporting()
	{
		Start<TestBattleScene>("TestBattleScene");
		Engine.Run(300f);
		Assert.Single(BattlePhaseManager.Instance.ActorList);
		Assert.True(BattlePhaseManager.Instance.IsAnyPartyDefeated());
		// The battle runs in test mode, so no story-end event may be sent even after the battle is
		// over.
		Assert.False(Sent("TestModeStoryEnd"));
	}

	[Fact]
	public void TestSkillSceneRunsTheTableTeamsToTheEnd()
	{
		Start<TestSkillScene>("TestSkillScene");
		Engine.Run(300f);
		Assert.Equal(2, BattlePhaseManager.Instance.ActorList.Count);
		Assert.True(BattlePhaseManager.Instance.IsAnyPartyDefeated());
	}

	[Fact]
	public void SimulatorWritesOneLinePerRun()
	{
		// The simulator writes its result folder under the current directory. The test therefore
		// moves into a temporary folder and moves back in finally.
		string cwd = Directory.GetCurrentDirectory(), dir = Dir();
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		try
		{
			SimulationScene sim = Start<SimulationScene>("SimulationScene");
			Engine.Run(0.1f);
			sim.EnqueueCoroutine();
			// Runs at most 300 frames and stops once isExecuteSimulation turns false. A simulation
			// that never finishes then fails the asserts below instead of hanging.
			for (int i = 0; i < 300 && sim.isExecuteSimulation; i++) Engine.Frame();
			string[] lines = File.ReadAllLines(Directory.GetFiles(Path.Combine(dir, "Simulation Result Data")).Single());
			int runs = Singleton<BattleSimulatorTable>.Instance.GetAll().Values.Sum(r => r.RepeatCount);
			// Expects one leading line plus one line per repeat of every table row. For example,
			// two rows with RepeatCount 3 and 2 give 1 + 5 = 6 lines.
			Assert.Equal(1 + runs, lines.Length);
			Assert.StartsWith("1\t1\t", lines[1]);
		}
		finally { Directory.SetCurrentDirectory(cwd); }
	}

	[Fact]
	public void SpinePreviewPlaysTheAnimationAndSkinChosenByName()
	{
		Start<TestSpineAnimationScene>("TestSpineAnimationScene").Spawn();
		SkeletonAnimation figure = Engine.Roots().Select(r => r.GetComponent<SkeletonAnimation>()).First(s => s != null);

		// Only the animation set before the skin change stays: after Jump, track 0 still plays
		// Attack.
		Player.Command("animation Attack");
		Player.Command("skin Skin_02");
		Player.Command("animation Jump");
		Assert.Equal("Attack", figure.state.GetCurrent(0).Animation.Name);
		Assert.Equal("Skin_02", figure.skeleton.Skin.Name);
	}

	[Fact]
	public void CheatPanelLevelsUpTheMasterAndGainsMoney()
	{
		StartTests.StartToLobby();
		Taps("GNB_Button_Setting", "Setting_Button_Option");
		Assert.True(Player.Find("TempOptionDlg").activeInHierarchy);

		Taps("TempOption_Button_MasterLevelUp", "MasterLevelUp_Button_MasterLevelUp");
		// The lobby starts at master level 5, as the top-bar test in LobbyTests shows, so one
		// level-up gives 6.
		Assert.Equal(6, Singleton<UserData2>.Instance.userLevel);

		Taps("TempOption_Button_GainItem", "GainItem_Button_GainMoney");
		Assert.Equal(10000, Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));
	}

	[Fact]
	public void DevShopBuysAnItem()
	{
		StartTests.StartToLobby();
		Taps("GNB_Button_Setting", "Setting_Button_Option", "TempOption_Button_TempShop", "TestShop_Button_Money", "TestShop_Button_ItemGain");
		Assert.True(Sent("TestDebugShopBuyItem"));
		Assert.Equal(1, Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond));
		// The popup's label must show the dev shop's success text exactly.
		Assert.Equal("구매 성공", Player.Find("TestShopPopup_Label_PopupText").GetComponent<UILabel>().text);
	}

	[Fact]
	public void DevShopBuysAChestIntoAFreeSlot()
	{
		StartTests.StartToLobby();
		Taps("GNB_Button_Setting", "Setting_Button_Option", "TempOption_Button_TempShop", "TestShop_Button_Chest");
		// The dev shop's label shows the chest's index before its name. After buying, the chest
		// appears in openable slot 3 of the chest screen.
		Assert.Equal("1.Wooden Chest", Player.Find("TestShop_Label_ItemName").GetComponent<UILabel>().text);
		Taps("TestShop_Button_ItemGain", "TestShopPopup_Button_Close", "TestShop_Button_Close", "TempOption_Button_Close", "Setting_Button_Close", "GNB_Button_Chest");
		Assert.Equal("Wooden Chest", Player.Find("Chest_Label_OpenAbleChestName3").GetComponent<UILabel>().text);
	}

	[Fact]
	public void FpsConfirmShowsAndHidesTheOverlay()
	{
		StartTests.StartToLobby();
		// Pressing Off and then Confirm leaves the overlay shown and the label reading On. The
		// second round with On hides the overlay.
		Taps("GNB_Button_Setting", "Setting_Button_Option", "TempOption_Button_FPS", "FPS_Button_Off", "FPS_Button_Confirm");
		GameObject overlay = Player.Find("UI Root/FPS");
		Assert.True(overlay.activeSelf);
		Assert.Equal("FPS [ff00ff]On[-]", Player.Find("TempOption_Label_FPS").GetComponent<UILabel>().text);
		Taps("TempOption_Button_FPS", "FPS_Button_On", "FPS_Button_Confirm");
		Assert.False(overlay.activeSelf);
		Assert.Equal("FPS Off", Player.Find("TempOption_Label_FPS").GetComponent<UILabel>().text);
	}
}
