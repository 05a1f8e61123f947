/*
 * Starts from the lobby reached through StartTests.StartToLobby and taps through its dialogs. It
 * checks which dialogs are active, what labels show, what the collection grid holds and which
 * requests were recorded. Each tap is followed by at least a second of Engine time so dialog
 * changes and server answers finish before the checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// From the lobby: its screens and Return, the top bar's values, Setting's log-out, and Collection's job filter and detail.
public class LobbyTests
{
	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		// A name with no object counts as not shown, so "closed" checks also pass for dialogs
		// never created.
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// A missing object makes the GetComponent call throw, so every text check also requires the
	/// label to exist.
	/// </summary>
	static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;

	[Fact]
	public void CollectionButtonOpensItsScreenAndReturnComesBack()
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuCollection");
		Engine.Run(1f);
		Assert.True(Shown("CollectionDlg"));
		Assert.False(Shown("LobbyDlg"));

		Player.Tap("Collection_Button_Close");
		Engine.Run(1f);
		Assert.True(Shown("LobbyDlg"));
		Assert.False(Shown("CollectionDlg"));
	}

	[Fact]
	public void CollectionDetailShowsTheSkillStepsAndTheOperateSkill()
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuCollection");
		Engine.Run(1f);
		Player.Tap("Collection_Item_ListView_1");
		Engine.Run(1f);
		// The first collection item's detail shows its skill name, its first enchant step's effect
		// and its operate skill, all taken from the loaded tables.
		Assert.Equal("Mira Strike", Text("Information_Label_SISkillName"));
		Assert.Equal("Skill power + 10", Text("SkillEnchant_Label_SIStep1Eff"));
		Assert.Equal("Tide Rally", Text("Information_Label_IBOperateSkillName"));
	}

	[Fact]
	public void TopBarShowsThePlayerDocument()
	{
		StartTests.StartToLobby();
		Assert.Equal("5", Text("GNB_Label_MasterLevel"));
		// Currencies are formatted with n0, so thousands get group separators; for example, 4900
		// shows as 4,900 under an English culture.
		Assert.Equal(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby).ToString("n0"), Text("GNB_Label_RubyValue"));
		Assert.Equal(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond).ToString("n0"), Text("GNB_Label_DiamondValue"));
	}

	[Fact]
	public void SettingShowsTheAccountAndLogOutGoesBackToTheTitle()
	{
		StartTests.StartToLobby();
		Player.Tap("GNB_Button_Setting");
		Engine.Run(1f);
		Assert.Equal(Singleton<UserData2>.Instance.userId, Text("Account_Label_UserId"));

		// Log-out needs five seconds of Engine time before the title is expected.
		Player.Tap("Account_Button_GoogleLogInOut");
		Engine.Run(5f);
		Assert.True(Shown("TitleDlg"));
		Assert.False(Shown("LobbyDlg"));
	}

	[Fact]
	public void CollectionFilterKeepsOnlyTheChosenJob()
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuCollection");
		Engine.Run(1f);
		Player.Tap("Collection_Button_Filter");
		Player.Tap("Filter_Button_FilterKnight");
		Player.Tap("Filter_Button_FilterConfirm");
		Engine.Run(1f);

		// Compares the grid's full data list, not only the rows on screen, so items scrolled out
		// of view are counted too.
		var rows = Player.Find("Collection_Grid_ListView").GetComponent<ScrollGrid.InfinityGrid>().DataSource._TotalDataList.Cast<CollectionGridItem>().ToList();
		// Only enabled knights count, the same set the filtered collection should list.
		int knights = Singleton<CompanionTable>.Instance.GetAll().Values.Count(c => c.IsEnabled && c.ClassType == CompanionClass.Knight);
		Assert.Equal(knights, rows.Count);
		Assert.All(rows, r => Assert.Equal(CompanionClass.Knight, r.data.ClassType));
	}

	[Fact]
	public void AnErrorInTheLobbyIsReportedAndItsPopupGoesBackToTheTitle()
	{
		StartTests.StartToLobby();
		// A reported error sends a TestClientDataError request and shows the system popup, whose
		// confirm leads back to the title.
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, "test error");
		Engine.Run(1f);
		Assert.Contains(GameSparks.Core.GS.SentRequests, r => r.JSON.Contains("\"eventKey\":\"TestClientDataError\""));
		Player.Tap("SystemPopup_Button_CTConfirm");
		Engine.Run(5f);
		Assert.True(Shown("TitleDlg"));
		Assert.False(Shown("LobbyDlg"));
	}

	[Fact]
	public void EscapeClosesTheTopPopup()
	{
		StartTests.StartToLobby();
		// The chatting button opens PopupDlg, which is the top popup that Escape should close
		// here.
		Player.Tap("GNB_Button_Chatting");
		Engine.Run(1f);
		Assert.True(Shown("PopupDlg"));
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Assert.False(Shown("PopupDlg"));
		Assert.True(Shown("LobbyDlg"));
	}

	[Fact]
	public void TimerListKeepsOneRowPerCooldownAfterTheShop()
	{
		StartTests.StartToLobby();
		// Opens the timer list, closes it, visits the shop and opens the list again, so a second
		// opening must not add duplicate rows.
		foreach (string button in new[] { "GNB_Button_Timer", "GNB_Button_TimerClose", "Lobby_Button_MenuShop", "Shop_Button_ShopClose", "GNB_Button_Timer" })
		{
			Player.Tap(button);
			Engine.Run(1f);
		}
		// Sums the cooldown slots over every CooldownSource value, counting a source with no list
		// as zero.
		int cooldowns = System.Enum.GetValues(typeof(CooldownSource)).Cast<CooldownSource>().Sum(s => Singleton<UserData2>.Instance.GetCooldownSlots(s)?.Count ?? 0);
		Assert.True(cooldowns > 0);
		Assert.Equal(cooldowns, Player.Find("GNB_Grid_Timer").GetComponent<ScrollGrid.InfinityGrid>().DataSource._TotalDataList.Count);
	}
}
