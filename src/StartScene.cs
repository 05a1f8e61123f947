/*
 * Sets a black camera background, checks a fixed list of Android permissions, and only moves on to
 * GameScene once none are denied. Start builds the list, wires the AndroidPermission result
 * callback to OnPermissionResult, then calls CheckPermissions. That either loads the game or opens
 * a PermissionDlg whose action runs RequestDeniedPermissions. Each result loops back to
 * CheckPermissions while anything stays denied, so the dialog reappears until all are granted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    private readonly Color backgroundColor = Color.black;
    private readonly int myRequestCode = 1; 
    private AndroidPermission permission;
    private string callback;
    private string[] permissions;

    void Start()
    {
        Camera.main.backgroundColor = backgroundColor;
        permissions = new string[]
        {
            "android.permission.INTERNET",
            "android.permission.READ_EXTERNAL_STORAGE",
            "android.permission.WRITE_EXTERNAL_STORAGE",
            "android.permission.ACCESS_NETWORK_STATE",
            "android.permission.ACCESS_WIFI_STATE",
            "android.permission.WAKE_LOCK",
            "android.permission.VIBRATE",
            "android.permission.GET_ACCOUNTS",
            "android.permission.GET_TASKS"
        };

        this.permission = new AndroidPermission();
        this.permission.Init();
        // The callback is attached before CheckPermissions runs, so any request made from the
        // dialog reports back to OnPermissionResult.
        this.permission.OnResultAction = this.OnPermissionResult;
        
        CheckPermissions();
    }

    public void LoadGameScene()
    {
        SceneManager.LoadScene("GameScene");
        // SceneManager.LoadScene finishes on the next frame, so this flag is already set when
        // GameScene's objects start.
        GameScene.Initialize = true;
    }

    public void ShowPermissionDialog(CheckEventArgs args)
    {
        if (permission != null)
            permission.ShowDialog(callback, 0, "Request Permission", "Need allow permission.");
    }

    public void RequestPermissionFromCheck(CheckEventArgs args)
    {
        if (permission != null)
            permission.RequestPermission(args.permission, 0);
    }

    public void OnPermissionChecked(CheckEventArgs args)
    {

    }

    public void OnPermissionError(ErrorEventArgs args)
    {

    }

    public void OnPermissionResult(ResultEventArgs args)
    {
        // Any denial restarts the check, which reopens the dialog; only an empty denied list lets
        // the game load.
        if (args.denined.Length > 0)
        {
            if (args.denined.Length > 0)
            {
                CheckPermissions();
            }
        }
        else
        {
            LoadGameScene();
        }
    }

    public void CheckPermissions()
    {
        if (permission != null && permissions != null)
        {
            // A null answer skips the branch and falls through to loading the game, the same as a
            // missing helper or list.
            var denined = this.permission.DeninedPermissions(permissions);
            
            if (denined != null)
            {
                if (denined.Length <= 0)
                {
                    LoadGameScene();
                }
                else
                {
                    // The user's language is loaded first so the dialog text is shown in it.
                    Singleton<UserData2>.Instance.LoadUserLanguage();

                    var dlg = UiHelper.Open<PermissionDlg>();
                    dlg.SetPopupText(Singleton<UserData2>.Instance.userLanguageType, RequestDeniedPermissions);
                }
                return;
            }
        }
        LoadGameScene();
    }

    public void RequestDeniedPermissions()
    {
        if (permission != null && permissions != null)
        {
            var denined = this.permission.DeninedPermissions(permissions);
            
            if (denined != null)
            {
                if (denined.Length <= 0)
                {
                    LoadGameScene();
                }
                else
                {
                    // Only the permissions still denied are requested, under request code 1.
                    this.permission.RequestPermissions(denined, myRequestCode);
                }
                return;
            }
        }
        LoadGameScene();
    }
}
