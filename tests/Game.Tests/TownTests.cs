/*
 * Drives the town screens with UI taps and checks two things after each step: the JSON of the last
 * matching request in GS.SentRequests, and the player state in Singleton<UserData2>. Every test
 * starts from the lobby through Open. TapAndWait runs the engine for two seconds after each tap,
 * so responses and screens settle before the next step. Slot buttons are numbered from 1, while
 * request fields and GetCraftingSlot count from 0.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// The town from the lobby: one job per facility, and the client's own refusal of an upgrade without its ingredients.
public class TownTests
{
	/// <summary>
	/// Returns the JSON of the most recent sent request whose eventKey matches exactly, or null
	/// when none was sent. That lets a test assert that the client sent nothing.
	/// </summary>
	static string Request(string eventKey) => GS.SentRequests.Select(r => r.JSON).LastOrDefault(j => j.Contains("\"eventKey\":\"" + eventKey + "\""));

	static Building Owned(TownFacility type) => Singleton<UserData2>.Instance.GetBuilding(type);

	static void TapAndWait(string name)
	{
		Player.Tap(name);
		Engine.Run(2f);
	}

	// Lobby -> Town, then the facility's menu button.
	static void Open(string menuButton)
	{
		StartTests.StartToLobby();
		TapAndWait("Lobby_Button_MenuTown");
		TapAndWait(menuButton);
	}

	[Fact]
	public void RubyGainCollectsTheStoredCurrency()
	{
		Open("Town_Button_MenuRubyGain");
		int before = Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby);
		TapAndWait("RubyGain_Button_RubyGain");
		// Ruby gain is building type 1 and diamond gain type 2 in these requests. Collecting must
		// also empty the building's storage.
		Assert.Contains("\"BuildingTypeIndex\":1", Request("TestBuildingGainEssence"));
		Assert.Equal(0, Owned(TownFacility.RubyGain).Essence.BuildingCurrentStorage);
		Assert.True(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby) > before);
	}

	[Fact]
	public void DiamondGainCollectsTheStoredCurrency()
	{
		Open("Town_Button_MenuDiamondGain");
		int before = Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond);
		TapAndWait("DiamondGain_Button_DiamondGain");
		Assert.Contains("\"BuildingTypeIndex\":2", Request("TestBuildingGainEssence"));
		Assert.True(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond) > before);
	}

	[Fact]
	public void RuneMakingReservesARuneThenFinishesIt()
	{
		Open("Town_Button_MenuRuneMaking");
		TapAndWait("RuneMaking_Button_MakingSlot1");
		TapAndWait("RuneMaking_Button_MakingRecipe");
		TapAndWait("RuneMaking_Button_RuneMaking");
		Assert.Contains("\"RuneMakingIndex\":1", Request("TestRuneMakingReservation"));

		// MakingSlot1 is slot index 0, so the reserved rune shows up as a crafting slot there.
		Assert.NotNull(Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 0, 0));

		// The running slot opens the speed-up window; the items cover the rest, so the rune is finished.
		TapAndWait("RuneMaking_Button_MakingSlot1");
		TapAndWait("SpeedUp_Button_MaxUse");
		TapAndWait("SpeedUpItemUse_Button_Confirm");
		// The max-use path needs one more popup confirmation than the single-item speed-up below
		// before its request is sent.
		TapAndWait("Popup_Button_YNTConfirm");
		Assert.NotNull(Request("TestRuneMakingSpeedUp"));
		Assert.Null(Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 0, 0));
	}

	[Fact]
	public void RuneEnchantSendsThePickedRune()
	{
		Open("Town_Button_MenuRuneEnchant");
		TapAndWait("RuneEnchant_Button_EnchantSlot");
		// The test takes the first owned rune as the one shown at grid index 0, so that rune's
		// index must appear in the request.
		Rune rune = Singleton<UserData2>.Instance.GetRunes()[0];
		TapAndWait("RuneEnchant_Grid_EnchantRuneViewItem_0");
		TapAndWait("RuneEnchant_Button_RuneEnchantSelect");
		TapAndWait("RuneEnchant_Button_RuneEnchant");
		Assert.Contains("\"RuneIndex\":" + rune.Data.index, Request("TestRuneEnchant"));
	}

	[Fact]
	public void EquipmentGainTakesTheFirstOffer()
	{
		Open("Town_Button_MenuEquipmentGain");
		TapAndWait("EquipmentGain_Button_Slot1");
		Assert.Contains("\"Slot\":0", Request("TestEquipmentGain"));
	}

	[Fact]
	public void CompanionMakingGroupOfMadeCompanionsShowsItsName()
	{
		Open("Town_Button_MenuCompanionMaking");
		// The first group's name label must read Companion Hall.
		Assert.Equal("Companion Hall", Player.Find("CompanionMaking_Grid_MakingGroupItem_0/CompanionMaking_Label_MGCMakingGroupName").GetComponent<UILabel>().text);
	}

	[Fact]
	public void CompanionMakingStartsAndIsSpedUp()
	{
		Open("Town_Button_MenuCompanionMaking");
		TapAndWait("CompanionMaking_Grid_MakingGroupItem_0");
		TapAndWait("CompanionMakingTree_Button_MakingOpen1");
		TapAndWait("CompanionMaking_Button_CompanionMaking");
		Assert.Contains("\"CompanionMakingIndex\":1", Request("TestCompanionMakingReservation"));

		// The node being made opens the speed-up window; one item is used.
		TapAndWait("CompanionMakingTree_Button_MakingOpen1");
		TapAndWait("SpeedUp_Button_Use");
		TapAndWait("SpeedUpItemUse_Button_Confirm");
		Assert.Contains("\"SpeedUpUseCount\":1", Request("TestCompanionMakingSpeedUp"));
	}

	[Fact]
	public void UpgradeRaisesTheBuildingLevel()
	{
		Open("Town_Button_MenuRubyGain");
		TapAndWait("RubyGain_Button_ChangeContent");
		TapAndWait("RubyGain_Button_Upgrade");
		Assert.Contains("\"BuildingTypeIndex\":1", Request("TestBuildingUpgrade"));
		// Level 2 means the upgrade was applied to the client's state once the request had gone
		// out.
		Assert.Equal(2, Owned(TownFacility.RubyGain).State.level);
	}

	[Fact]
	public void UpgradeWithoutEnoughIngredientsIsRefusedByTheClient()
	{
		Open("Town_Button_MenuDiamondGain");
		TapAndWait("DiamondGain_Button_ChangeContent");
		TapAndWait("DiamondGain_Button_Upgrade");
		// A null request means the ingredient check stopped the upgrade before anything was sent,
		// so the level stays 1.
		Assert.Null(Request("TestBuildingUpgrade"));
		Assert.Equal(1, Owned(TownFacility.DiamondGain).State.level);
	}

	[Fact]
	public void SecondEquipmentGainShowsItsResultToo()
	{
		Open("Town_Button_MenuEquipmentGain");
		TapAndWait("EquipmentGain_Button_Slot1");
		Player.Tap("EquipmentGain_Button_Slot2");
		// Only 0.2 seconds pass after the second tap, so the result dialog must be up almost at
		// once rather than after the usual two-second wait.
		Engine.Run(0.2f);
		Assert.True(Player.Find("TownResultDlg").activeInHierarchy);
	}

	[Fact]
	public void FinishedRuneIsTakenAndLeavesItsSlot()
	{
		// The server clock stands two minutes on, so the one-minute rune is finished once reserved.
		GS.Answers["TestTimeSync"] = "{\"scriptData\":{\"data\":{\"utcTime\":\"1765670520000\"}}}";
		try
		{
			Open("Town_Button_MenuRuneMaking");
			TapAndWait("RuneMaking_Button_MakingSlot2");
			TapAndWait("RuneMaking_Button_MakingRecipe");
			TapAndWait("RuneMaking_Button_RuneMaking");
			// Counted after the reservation, so taking the finished rune must remove exactly one
			// timer.
			int timers = Singleton<UserData2>.Instance.GetTimerCount();
			TapAndWait("RuneMaking_Button_MakingSlot2");
			// MakingSlot2 is sent as Slot 1, matching the zero-based index passed to
			// GetCraftingSlot below.
			Assert.Contains("\"Slot\":1", Request("TestRuneMakingImmediately"));
			Assert.Null(Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 0, 1));
			Assert.Equal(timers - 1, Singleton<UserData2>.Instance.GetTimerCount());
		}
		finally
		{
			GS.Answers.Remove("TestTimeSync");
		}
	}

	[Fact]
	public void OneTapOpensOneMakingTreeThatRefusesAPickWhileTheSlotIsBusy()
	{
		Open("Town_Button_MenuCompanionMaking");
		TapAndWait("CompanionMaking_Grid_MakingGroupItem_0");
		// Searches every root, so a tap that built a second tree anywhere in the scene would fail
		// here.
		Assert.Single(Engine.Roots().SelectMany(r => r.GetComponentsInChildren<DAPUICompanionMakingTree>()));
		TapAndWait("CompanionMakingTree_Button_MakingOpen1");
		TapAndWait("CompanionMaking_Button_CompanionMaking");
		Assert.Contains("\"CompanionMakingIndex\":1", Request("TestCompanionMakingReservation"));

		// While the one slot is busy, another pick does not open the making panel.
		TapAndWait("CompanionMakingTree_Button_MakingOpen2");
		// After the second pick the making panel must not be found at all.
		Assert.Null(Player.Find("CompanionMaking_Panel_Making"));
	}
}
