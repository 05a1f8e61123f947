/*
 * Walks a new user's lobby through the shop, the chest screen and the navigation quests. It checks
 * recorded requests, currency and slot state in UserData2, and shown labels. Message reads the
 * expected popup text from the popup message manager, so tests do not fix its wording. TapAndWait
 * waits two seconds by default and longer after taps that wait on a server answer.
 */
using System.Linq;
using GameSparks.Core;
using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// The shop, the chest screen and the navigation quests, as a new user reaches them from the lobby and the top bar.
public class ShopChestQuestTests
{
	static string Request(string eventKey) => GS.SentRequests.Select(r => r.JSON).LastOrDefault(j => j.Contains("\"eventKey\":\"" + eventKey + "\""));

	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;

	static string Message(PELRINEXPopupMessageManager.MessageType type) => PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.GetMessageText(type);

	static void TapAndWait(string name, float seconds = 2f)
	{
		Player.Tap(name);
		Engine.Run(seconds);
	}

	// Lobby -> Shop, the category's button, then the group's first product and the popup's Buy.
	static void BuyFirstProduct(int category)
	{
		StartTests.StartToLobby();
		TapAndWait("Lobby_Button_MenuShop");
		TapAndWait("Shop_Button_Category" + category);
		TapAndWait("ShopGroup_Buttton_Product1");
		TapAndWait("ShopBuyPopup_Button_Buy", 5f);
	}

	[Fact]
	public void ShopBuysAnAffordableProductAndShowsTheReward()
	{
		BuyFirstProduct(1);
		string request = Request("TestShopBuyItem");
		Assert.Contains("\"ShopGroupIndex\":1", request);
		Assert.Contains("\"ShopProductIndex\":1", request);
		// Ruby ends at 4900 both in user data and in the shop's own label, so the label refreshes
		// after the purchase.
		Assert.Equal(4900, Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));
		Assert.Equal(4900.ToString("n0"), Text("Shop_Label_RubyValue"));
		Assert.True(Shown("Shop_Panel_Result"));
		// The result panel names the reward, while the group list behind it still shows its second
		// product.
		Assert.Equal("Diamond", Text("Result_Label_ItemName1"));
		Assert.Equal("Exp Stone", Text("ShopGroup_Label_ItemName2"));
	}

	[Fact]
	public void ShopRefusesAProductThePlayerCannotAfford()
	{
		BuyFirstProduct(5);
		// No buy request is sent: the purchase stops in the client and shows the lack-of-money
		// message.
		Assert.Null(Request("TestShopBuyItem"));
		Assert.Equal(Message(PELRINEXPopupMessageManager.MessageType.Lack_Money), Text("Popup_Label_PopupText"));
	}

	[Fact]
	public void ShopShowsComingSoonForARealMoneyProduct()
	{
		// Category 4's first product shows only the in-development message and sends nothing.
		BuyFirstProduct(4);
		Assert.Null(Request("TestShopBuyItem"));
		Assert.Equal(Message(PELRINEXPopupMessageManager.MessageType.Now_Developing), Text("Popup_Label_PopupText"));
	}

	[Fact]
	public void ShopSlotsPastTheGroupsProductsAreHiddenOrDoNothing()
	{
		StartTests.StartToLobby();
		TapAndWait("Lobby_Button_MenuShop");
		TapAndWait("Shop_Button_Category3");
		// Category 3 has a single product, so its second slot stays hidden.
		Assert.True(Shown("ShopGroup_Buttton_Product1"));
		Assert.False(Shown("ShopGroup_Buttton_Product2"));

		TapAndWait("Shop_Button_Category2");
		// Console output is captured during the tap so any logged exception text fails the test;
		// the previous writer is put back in finally.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		try
		{
			TapAndWait("ShopGroup_Buttton_Product2");
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.DoesNotContain("Exception", output.ToString());
		Assert.False(Shown("Shop_Panel_ShopBuyPopup"));
	}

	[Fact]
	public void ChestIsStartedSpedUpAndOpenedWithItsRewards()
	{
		StartTests.StartToLobby();
		TapAndWait("GNB_Button_Chest");
		// Openable button 1 is sent as "Slot":0 and complete button 2 as "Slot":1, so scene
		// buttons count from 1 and request slots from 0.
		TapAndWait("Chest_Button_OpenAbleBG1");
		TapAndWait("ChestOpen_Button_OpenStart");
		Assert.Contains("\"Slot\":0", Request("TestChestReservation"));
		Assert.True(Shown("Chest_Object_ChestOpening1"));

		TapAndWait("Chest_Button_OpeningBG1");
		TapAndWait("SpeedUp_Button_Use");
		// The short wait reads the timer soon after the speed-up. Ten minutes come off, leaving a
		// time that starts with 02:4.
		TapAndWait("SpeedUpItemUse_Button_Confirm", 0.5f);
		Assert.Contains("\"SpeedUpTableIndex\":2", Request("TestChestSpeedUp"));
		Assert.Equal("00:10:00", Text("SpeedUpResult_Label_SpeedUpTime"));
		Assert.StartsWith("02:4", Text("SpeedUp_Label_TimerTimeLeft"));
		TapAndWait("SpeedUp_Button_Close");

		// Tapping a finished chest opens it at once through TestChestImmediately, shows the
		// eight-item result panel and empties slot 1.
		TapAndWait("Chest_Button_OpenCompleteBG2", 5f);
		Assert.Contains("\"Slot\":1", Request("TestChestImmediately"));
		Assert.True(Shown("Chest_Panel_ChestResult8"));
		Assert.Equal("Diamond", Text("ChestResult8_Label_ChestInfoName1"));
		Assert.False(Singleton<UserData2>.Instance.isUserChestSlot(1));
	}

	[Fact]
	public void QuestScreenShowsTheGroupAndAQuestAndMoveGoesToItsTarget()
	{
		StartTests.StartToLobby();
		TapAndWait("GNB_Button_NavigationQuest");
		TapAndWait("NavigationQuest_Button_QuestGroup");
		Assert.Equal("Chapter 1", Text("NavigationQuest_Label_QGPGroupName"));
		TapAndWait("QuestGroupItem_0");
		Assert.Equal("Chapter 1", Text("NavigationQuest_Label_QTGroupName"));
		// The first quest shows 0 of 1 done. Move then closes the quest screen and opens
		// BattleDlg, the quest's target.
		TapAndWait("NavigationQuestTree_Button_Quest1");
		Assert.Equal("Clear stage 1-1", Text("NavigationQuest_Label_QIQuestName"));
		Assert.Equal("0/1", Text("NavigationQuest_Label_QuestProgress"));

		TapAndWait("NavigationQuest_Button_QPMove");
		Assert.True(Shown("BattleDlg"));
		Assert.False(Shown("NavigationQuestDlg"));
	}

	[Fact]
	public void FinishedQuestRewardIsClaimedThroughTheCompleteDialog()
	{
		StartTests.StartToLobby();
		TapAndWait("GNB_Button_NavigationQuest");
		// Quest 2 is already complete for a new user, so its complete button works without any
		// play.
		TapAndWait("NavigationQuestTree_Button_Quest2");
		TapAndWait("NavigationQuest_Button_CompleteConfirm");
		Assert.Equal("Reach level 2", Text("NavigationQuestComplete_Label_QuestName"));

		TapAndWait("NavigationQuestComplete_Button_CompleteConfirm", 5f);
		Assert.Contains("\"NavigationQuestIndex\":2", Request("TestNavigationQuestComplete"));
		// The quest's reward raises Diamond to 310 and fills chest slot 2.
		Assert.Equal(310, Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond));
		Assert.True(Singleton<UserData2>.Instance.isUserChestSlot(2));
	}
}
