using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// The start as a new user tries it: StartScene's permission check, GameScene, the title's steps on the server stand-in, the notice, the lobby.
public class StartTests
{
	static bool Shown(string name)
	{
		GameObject go = Player.Find(name);
		return go != null && go.activeInHierarchy;
	}

	static bool Sent(string eventKey) => GS.SentRequests.Any(r => r.JSON.Contains("\"eventKey\":\"" + eventKey + "\""));

	// A fresh run: the project's plain singletons (game state, player data, tables) start empty, as in a new process.
	public static void Fresh()
	{
		foreach (Type t in typeof(UserData2).Assembly.GetTypes())
			for (Type b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(Singleton<>))
					b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GS.SentRequests.Clear();
		Player.Start("StartScene", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
	}

	public static void StartToTitle()
	{
		Fresh();
		Engine.Run(5f);
		Player.Tap("Title_Button_GoogleLogIn");
		Engine.Run(20f);
		Player.Tap("Patch_Button_Confirm");
		Engine.Run(20f);
	}

	public static void StartToLobby()
	{
		StartToTitle();
		CloseNoticeAndStart();
	}

	static void CloseNoticeAndStart()
	{
		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_Start");
		Engine.Run(5f);
	}

	[Fact]
	public void NewUserGoesFromStartSceneThroughTheTitleToTheLobby()
	{
		StartToTitle();
		Assert.True(Shown("NoticeDlg"));
		Assert.False(string.IsNullOrEmpty(Player.Find("Title_Label_Version").GetComponent<UILabel>().text));
		foreach (string key in new[] { "TestConnect", "TestVersionAndroidCheck", "TestTimeSync", "InitPlayerData" })
			Assert.True(Sent(key), key);
		Assert.Contains(GS.SentRequests, r => r.JSON.Contains(".RegistrationRequest"));

		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_Start");
		Engine.Run(5f);
		Assert.True(Shown("LobbyDlg"));
		Assert.True(Shown("GNBDlg"));
	}

	[Fact]
	public void NoticeBoardWithoutItsFirstNoticeStillOpensAndTheTitleStarts()
	{
		Fresh();
		Engine.Run(5f);
		Player.Tap("Title_Button_GoogleLogIn");
		Engine.Run(20f);
		Player.Tap("Patch_Button_Confirm");
		for (int i = 0; i < 400 && Singleton<NoticeTable>.Instance.GetAll().Count == 0; i++)
			Engine.Run(0.05f);
		Singleton<NoticeTable>.Instance.GetAll().Remove(1);
		Engine.Run(20f);
		Assert.True(Shown("NoticeDlg"));

		CloseNoticeAndStart();
		Assert.True(Shown("LobbyDlg"));
	}

	[Fact]
	public void DeniedPermissionShowsThePopupAndConfirmAsksAgain()
	{
		Environment.SetEnvironmentVariable("GAME_DENIED_PERMISSIONS", "android.permission.GET_ACCOUNTS");
		try
		{
			Fresh();
			Engine.Run(1f);
			Assert.True(Shown("Permission_Label_PopupText_ENG"));
			Player.Tap("Permission_Button_CTConfirm");
			Engine.Run(1f);
			Assert.True(Shown("Permission_Label_PopupText_ENG"));
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<GameScene>());
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DENIED_PERMISSIONS", null);
		}
	}

	[Fact]
	public void TimeSyncErrorStartsTheTitleAgainAndLaterErrorsStillShowTheirPopup()
	{
		GS.Answers["TestTimeSync"] = "{\"error\":{\"TimeSync\":\"DOWN\"}}";
		Fresh();
		Engine.Run(5f);
		Player.Tap("Title_Button_GoogleLogIn");
		Engine.Run(15f);
		GS.Answers.Remove("TestTimeSync");
		Engine.Run(20f);
		Player.Tap("Patch_Button_Confirm");
		Engine.Run(20f);
		Assert.True(Shown("NoticeDlg"));

		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_Start");
		Engine.Run(5f);
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, "lobby error");
		Engine.Run(1f);
		Assert.True(Shown("SystemPopupDlg"));
	}

	[Fact]
	public void ServerUnderMaintenanceStopsTheTitleAtItsPopup()
	{
		GS.Answers["TestConnect"] = "{\"scriptData\":{\"state\":2}}";
		try
		{
			StartToTitle();
			Assert.True(Shown("SystemPopupDlg"));
			Assert.False(string.IsNullOrEmpty(Player.Find("SystemPopup_Label_PopupText").GetComponent<UILabel>().text));
			Assert.True(Sent("TestConnect"));
			Assert.False(Sent("TestVersionAndroidCheck"));
			Assert.False(Shown("NoticeDlg"));
		}
		finally
		{
			GS.Answers.Remove("TestConnect");
		}
	}
}
