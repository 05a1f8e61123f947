/*
 * Checks how server player data reaches UserData2. The title load is compared field by field with
 * the same InitPlayerData.json answer file. A sub-story start is checked through its recorded
 * request text and the stamina change. An error answer for InitPlayerData checks the popup, the
 * error report and that no data loads. Request returns the last request containing the event key,
 * or null if none was sent.
 */
using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Json;
using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// Player data through the network manager: the title's InitPlayerData load, a sub-story start's request and answer, a server error.
public class PlayerDataTests
{
	static string Request(string eventKey) => GS.SentRequests.Select(r => r.JSON).LastOrDefault(j => j.Contains("\"eventKey\":\"" + eventKey + "\""));

	[Fact]
	public void TitleLoadFillsPlayerDataWithTheServersDocument()
	{
		StartTests.StartToTitle();
		UserData2 user = Singleton<UserData2>.Instance;
		// Reads the answer file from the test output folder and keeps only scriptData.player_Data.
		JSONNode doc = JsonParser.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks", "server", "InitPlayerData.json")))["scriptData"]["player_Data"];

		JsonArray inven = doc["inven"].AsArray;
		int companions = 0;
		for (int i = 0; i < inven.Count; i++)
		{
			JSONNode data = inven[i]["data"];
			// Each inventory entry has a type and a data object. Money entries carry idx as the
			// currency and value as the amount; companion entries carry idx, grade and level.
			if ((RewardType)inven[i]["type"].AsInt == RewardType.Money)
				Assert.Equal(data["value"].AsInt, user.GetMoney((CurrencyKind)data["idx"].AsInt));
			if ((RewardType)inven[i]["type"].AsInt == RewardType.Companion)
			{
				Companion companion = user.FindCompanion(ToggleState.Enable, data["idx"].AsInt);
				Assert.Equal((ItemRarity)data["grade"].AsInt, companion.Info.grade);
				Assert.Equal(data["level"].AsInt, companion.Info.level);
				companions++;
			}
		}
		// Counting the companions seen means extra companions in user data would also fail the
		// test.
		Assert.Equal(companions, user.GetCompanions(ToggleState.Enable).Count);

		JsonArray buildings = doc["building"].AsArray;
		for (int i = 0; i < buildings.Count; i++)
			Assert.Equal(buildings[i]["level"].AsInt, user.GetBuilding((TownFacility)buildings[i]["type"].AsInt).Data.level);

		JsonArray chests = doc["chest"].AsArray;
		for (int i = 0; i < chests.Count; i++)
			Assert.Equal(chests[i]["idx"].AsInt, user.getSlotChestIndex(chests[i]["slot"].AsInt));
	}

	[Fact]
	public void SubStoryStartSendsTheStageAndDeckAndItsAnswerSpendsStamina()
	{
		StartTests.StartToLobby();
		// Opens sub-story 1 so a new user's road button for it works.
		Singleton<UserData2>.Instance.SetModeOpened(ContentCategory.SubStory, 1);
		foreach (string name in new[] { "Lobby_Button_MenuBattle", "Battle_Button_Step1", "SubStoryRoad_Button_SS1DeckOpen" })
		{
			Player.Tap(name);
			Engine.Run(1f);
		}
		// Taps five list items to fill the deck, with 0.2 seconds between taps so each pick
		// registers.
		for (int i = 0; i < 5; i++)
		{
			Player.Tap("ListViewItem_" + i);
			Engine.Run(0.2f);
		}
		// Stamina is 100 before the start and 95 after the server answers, so the start costs 5.
		Assert.Equal(100, Singleton<UserData2>.Instance.GetStamina());

		Player.Tap("Deck_Button_GameStart");
		Engine.Run(5f);
		string start = Request("TestModeSubStoryStart");
		Assert.Contains("\"StageIndex\":1", start);
		// The deck is sent as table indices in the order picked, here 1 to 5.
		Assert.Contains("\"DeckTableIndices\":[1,2,3,4,5]", start);
		Assert.Equal(95, Singleton<UserData2>.Instance.GetStamina());
		Assert.Equal(ContentCategory.SubStory, PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.currentModeCommonType);
	}

	[Fact]
	public void ServerErrorOnTheLoadShowsItsMessageAndReportsTheFailedPacket()
	{
		// The error answer is set before the start and removed in finally, because GS.Answers is
		// shared with every later test.
		GS.Answers["InitPlayerData"] = "{\"error\":{\"DBError\":\"player_Data\"}}";
		try
		{
			StartTests.StartToTitle();
			// The popup text must begin with the developer-mode prefix followed by a DB line.
			Assert.StartsWith("<개발자 모드>\nDB => ", Player.Find("Popup_Label_PopupText").GetComponent<UILabel>().text);
			// The error report carries the FailedPacket category's number as TypeIndex.
			Assert.Contains("\"TypeIndex\":" + (int)ErrorProcessManager.ErrorCategory.FailedPacket, Request("TestClientDataError"));
			Assert.False(Player.Find("NoticeDlg")?.activeInHierarchy ?? false);
			Assert.Empty(Singleton<UserData2>.Instance.GetCompanions(ToggleState.Enable));
		}
		finally
		{
			GS.Answers.Remove("InitPlayerData");
		}
	}
}
