using System;

public class PermissionDlg : UIForm
{
    public delegate void ConfirmAction();

    public enum PopupElement
    {
        Permission_Label_PopupText_KOR,
        Permission_Label_PopupText_ENG,

        Permission_Button_CTConfirm
    }

    /// <summary>
    /// Set by SetPopupText and run by OnClickConfirm, so SetPopupText must be called before the
    /// confirm button is clicked.
    /// </summary>
    ConfirmAction callback;

    public PermissionDlg() : base()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

        CacheObject<PopupElement>();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        SetOnClick<UIButton>(PopupElement.Permission_Button_CTConfirm, new EventDelegate.ButtonClickDelegate(OnClickConfirm));
    }


    void OnClickConfirm()
    {
        // The callback runs before Close, so it executes while the dialog is still open.
        callback();

        Close();
    }

    public void SetPopupText(LocaleCode eCert, PermissionDlg.ConfirmAction callback)
    {
        PopupElement varLabel = PopupElement.Permission_Label_PopupText_KOR;
        Array values = System.Enum.GetValues(eCert.GetType());
        // Each LocaleCode value maps to its label by name, e.g. ENG gives
        // Permission_Label_PopupText_ENG; only the label whose value equals eCert stays active,
        // and the rest are hidden.
        for(int i = 0; i < values.Length; i++)
        {
            LocaleCode eInfo = (LocaleCode)values.GetValue(i);
            varLabel = UiHelper.ParseEnum<PopupElement>(string.Format("Permission_Label_PopupText_{0}", eInfo));
            SetActive((Enum)varLabel, eInfo == eCert);
        }

        this.callback = callback;
    }
}
