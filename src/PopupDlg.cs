using UnityEngine;

/// <summary>
/// 팝업 메시지로 관리되며 아래 종류로 구성되어있음
/// ActionConfirmType, YesNoType
/// </summary>
public class PopupDlg : UIForm
{
    public delegate void PopupCallback();

    /// <summary>
    /// Both confirm buttons share this callback, and whichever show method ran last sets it.
    /// </summary>
    PopupCallback AfterButtonAction;
    PopupCallback NoButtonAction;

    public override void InitializeDialog()
    {
        base.InitializeDialog();
        UIType = UIFormType.UI_POPUP;
        InitializeWidgets<PopupElement>();
    }

    public override void RegisterButtonEvents() // 버튼 이벤트 리스트
    {
        base.RegisterButtonEvents();
        RegistButtonEvent<UIButton>(PopupElement.Popup_Button_Close, CloseBtn);
        RegistButtonEvent<UIButton>(PopupElement.Popup_Button_CTConfirm, ActionBtn);
        RegistButtonEvent<UIButton>(PopupElement.Popup_Button_YNTConfirm, ActionBtn);
        RegistButtonEvent<UIButton>(PopupElement.Popup_Button_YNTCancel, CancelBtn);
    }

    public override void ResetDialog()
    {
        // Both calls pass null callbacks, so a reset clears both callbacks and hides both panels.
        base.ResetDialog();
        ShowConfirm(false, string.Empty);
        PopupYesNoMsgType(false, string.Empty);
    }

    // 닫기 버튼
    void CloseBtn()
    {
        // Closing with the close button runs no callback.
        Close();
    }

    // 확인 버튼
    void ActionBtn()
    {
        // The dialog is closed before the callback runs.
        Close();
        if (AfterButtonAction != null)
            AfterButtonAction();
    }


    // No 버튼
    void CancelBtn()
    {
        Close();
        if (NoButtonAction != null)
            NoButtonAction();
    }

    /// <summary>
    /// ON,OFF 활성화 시키는 팝업
    /// </summary>
    /// <param name="onType">팝업 활성화 여부</param>
    /// <param name="PopupStr">팝업 문구</param>
    /// <param name="ConfirmAction">확인 버튼 눌렀을 시의 이벤트</param>
    public void ShowConfirm(bool onType, string PopupStr, PopupCallback ConfirmAction=null)
    {
        // Re-enables the confirm and close buttons each time. NoButtonAction is left unchanged
        // here.
        SetActive(PopupElement.Popup_Button_CTConfirm, true);
        GetWidget<UIButton>(PopupElement.Popup_Button_Close).enabled = true;
        AfterButtonAction = ConfirmAction;
        SetActive(PopupElement.Popup_Object_ConfirmType, onType);
        SetLabel(PopupElement.Popup_Label_PopupText, PopupStr);
    }

    /// <summary>
    /// Yes 혹은 No 로 선택해야 하는 팝업
    /// </summary>
    /// <param name="onType">팝업 활성화 여부</param>
    /// <param name="PopupStr">팝업 문구</param>
    /// <param name="ConfirmAction">Yes버튼 눌렀을 시의 이벤트</param>
    /// <param name="CancelAction">No버튼 눌렀을 시의 이벤트</param>
    public void PopupYesNoMsgType(bool onType, string PopupStr, PopupCallback ConfirmAction = null, PopupCallback CancelAction = null)
    {
        AfterButtonAction = ConfirmAction;
        NoButtonAction = CancelAction;
        SetActive(PopupElement.Popup_Object_YesNoType, onType);
        SetLabel(PopupElement.Popup_Label_PopupText, PopupStr);
    }

    public enum PopupElement
    {
        Popup_Label_PopupText = 0,
        Popup_Button_Close = 1,
        Popup_Button_CTConfirm = 2,
        Popup_Button_YNTConfirm = 3,
        Popup_Button_YNTCancel = 4,
        Popup_Object_ConfirmType = 5,
        Popup_Object_YesNoType = 6,
    }
}
