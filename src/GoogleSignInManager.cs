using SA.Android.GMS.Auth;
using SA.Android.GMS.Common;
using SA.CrossPlatform.GameServices;

public class GoogleSignInManager : Singleton<GoogleSignInManager>
{
    private GoogleSignInManager()
    {
    }

    #region Public methods

    /// <summary>
    /// This method check if google play service is avaliable on user mobile device
    /// In case service is disabled, or not avialiable
    /// it will request to activate it and call sign in on complete
    /// </summary>
    public void CheckPlayServices()
    {
        // Zero is the platform's success code, meaning the service is ready; any other value
        // triggers a repair request first.
        int availability = AN_GoogleApiAvailability.IsGooglePlayServicesAvailable();

        if(availability == 0)
        {
            SignIn();
        }
        else
        {
            AN_GoogleApiAvailability.MakeGooglePlayServicesAvailable((result)=>
            {
                if(result.IsSucceeded)
                {
                    SignIn();
                }
                else
                {
                    // If the service cannot be made available, the app quits once the message is
                    // closed.
                    PELRINEXPopupMessageManager.Instance.ShowMessage(result.Error.FullMessage, UnityEngine.Application.Quit);
                }
            });
        }
    }
    private void OnPlayerConnected()
    {
    }

    private void OnPlayerDisconnected()
    {

        // A lost session sends the player back to the title screen without a loading screen; on
        // the title screen itself, sign-in is tried again.
        if(Singleton<GameStateManager>.Instance.currentGameType != GameStateManager.GameType.Title)
        {
            Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Title, false);
        }
        else
        {
            SignIn();
        }
    }

    /// <summary>
    /// Returns Connected Player ID
    /// </summary>
    /// <returns>String Player ID</returns>
    public string GetPlayerId()
    {
        AN_GoogleSignInAccount account = AN_GoogleSignIn.GetLastSignedInAccount();
        // This throws if no account has signed in yet, because the last account is then null.
        return account.GetId();
    }

    /// <summary>
    /// Returns Connected Player Email
    /// </summary>
    /// <returns>Player Email</returns>
    public string GetPlayerEmail()
    {
        AN_GoogleSignInAccount account = AN_GoogleSignIn.GetLastSignedInAccount();
        return account.GetEmail();
    }

    /// <summary>
    /// Sings in user in to Gogole Play Game Services
    /// </summary>
    public void SignIn()
    {
        UM_iSignInClient signInClient = UM_GameService.SignInClient;
        // Any failure away from the title screen counts as a disconnect and goes through the same
        // handling as a logout; on the title screen the failure is shown, and closing the message
        // tries sign-in again.
        signInClient.SingIn((result) =>
        {
            if(result.IsSucceeded)
            {
                OnPlayerConnected();
            }
            else if(Singleton<GameStateManager>.Instance.currentGameType != GameStateManager.GameType.Title)
            {
                OnPlayerDisconnected();
            }
            else
            {
                PELRINEXPopupMessageManager.Instance.ShowMessage(result.Error.FullMessage, SignIn);
            }
        });
    }

    /// <summary>
    /// Sings out user current user from game, 
    /// This method was not made to sing out player from google play game service,
    /// It will cut connection between game and google play game services.
    /// </summary>
    public void Logout()
    {
        UM_iSignInClient signInClient = UM_GameService.SignInClient;
        signInClient.SingOut((result) =>
        {
            if(result.IsSucceeded)
            {
                // A failed sign-out is ignored and leaves the game state as it is.
                OnPlayerDisconnected();
            }
        });
    }

    /// <summary>
    /// Returns state of SingInClient.
    /// You user signed in a first place you wont be able to access player info without help of sing in Client,
    /// as well you wont be allowed to publish achievements, score to leader boards and access saved games. 
    /// </summary>
    /// <returns><c>true</c> in case user is singed in, <c>false</c> otherwise.</returns>
    public bool IsSignedIn()
    {
        UM_iSignInClient signInClient = UM_GameService.SignInClient;
        return signInClient.PlayerInfo.State == UM_PlayerState.SignedIn;
    }
    #endregion
}
