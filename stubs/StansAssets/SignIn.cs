// Stand-in for Stan's Assets' Google sign-in: Play Services are available and sign-in succeeds with the account named by GAME_ACCOUNT_ID / GAME_ACCOUNT_EMAIL.
using System;
using SA.Android.GMS.Auth;
using SA.Foundation.Templates;

namespace SA.Foundation.Templates
{
	public class SA_Error
	{
		public string FullMessage { get; }
	}

	public class SA_Result
	{
		public SA_Error Error { get; }

		public bool IsSucceeded => Error == null;
	}
}

namespace SA.Android.GMS.Common
{
	public static class AN_GoogleApiAvailability
	{
		public static int IsGooglePlayServicesAvailable() => 0;

		public static void MakeGooglePlayServicesAvailable(Action<SA_Result> callback)
		{
			callback(new SA_Result());
		}
	}
}

namespace SA.Android.GMS.Auth
{
	public class AN_GoogleSignInAccount
	{
		readonly string id;
		readonly string email;

		internal AN_GoogleSignInAccount(string id, string email)
		{
			this.id = id;
			this.email = email;
		}

		public string GetId() => id;

		public string GetEmail() => email;
	}

	public static class AN_GoogleSignIn
	{
		internal static AN_GoogleSignInAccount account;

		public static AN_GoogleSignInAccount GetLastSignedInAccount() => account;
	}
}

namespace SA.CrossPlatform.GameServices
{
	public enum UM_PlayerState
	{
		SignedOut,
		SignedIn
	}

	public class UM_PlayerInfo
	{
		public UM_PlayerState State => AN_GoogleSignIn.account != null ? UM_PlayerState.SignedIn : UM_PlayerState.SignedOut;
	}

	public interface UM_iSignInClient
	{
		UM_PlayerInfo PlayerInfo { get; }

		void SingIn(Action<SA_Result> callback);

		void SingOut(Action<SA_Result> callback);
	}

	public static class UM_GameService
	{
		public static UM_iSignInClient SignInClient { get; } = new Client();

		class Client : UM_iSignInClient
		{
			public UM_PlayerInfo PlayerInfo { get; } = new UM_PlayerInfo();

			/// <summary>
			/// This succeeds and calls back before returning, with no prompt. Real Google sign-in
			/// can fail or be cancelled by the player.
			/// </summary>
			public void SingIn(Action<SA_Result> callback)
			{
				AN_GoogleSignIn.account = new AN_GoogleSignInAccount(
					Environment.GetEnvironmentVariable("GAME_ACCOUNT_ID") ?? "local-player",
					Environment.GetEnvironmentVariable("GAME_ACCOUNT_EMAIL") ?? "local-player@localhost");
				callback(new SA_Result());
			}

			public void SingOut(Action<SA_Result> callback)
			{
				AN_GoogleSignIn.account = null;
				callback(new SA_Result());
			}
		}
	}
}
