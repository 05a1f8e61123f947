/*
 * A single popup dialog serving three layouts: a confirm-only panel, a yes/no panel, and a notice
 * whose confirm button appears only when a callback is given. Each Show method stores its
 * callbacks in the shared fields, toggles its panel and writes the one shared text label. Button
 * handlers read the stored callback, close the dialog, then invoke it. OnClose hides both panels,
 * blanks the text and clears the callbacks, so callbacks last for one opening only.
 */
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.UI;

public class SystemPopupDlg : UIForm
{
	public enum PopupElement
	{
		SystemPopup_Label_PopupText,
		SystemPopup_Button_Close,
		SystemPopup_Button_CTConfirm,
		SystemPopup_Button_YNTConfirm,
		SystemPopup_Button_YNTCancel,
		SystemPopup_Object_ConfirmType,
		SystemPopup_Object_YesNoType
	}

	public delegate void ConfirmCallback();

	private ConfirmCallback confirmCallback;

	private ConfirmCallback cancelCallback;

	public override void OnInit()
	{
		base.OnInit();
		this.BindElements<PopupElement>();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.AddClickHandler<UIButton>(PopupElement.SystemPopup_Button_CTConfirm, new EventDelegate.ButtonClickDelegate(this.OnConfirmClicked));
		this.AddClickHandler<UIButton>(PopupElement.SystemPopup_Button_YNTConfirm, new EventDelegate.ButtonClickDelegate(this.OnYesClicked));
		this.AddClickHandler<UIButton>(PopupElement.SystemPopup_Button_YNTCancel, new EventDelegate.ButtonClickDelegate(this.OnNoClicked));
	}

	public override void OnClose()
	{
		base.OnClose();
		// Hiding the confirm panel nulls confirmCallback; the ShowYesNo call after it then nulls
		// both callbacks.
		this.ShowConfirm(false, string.Empty, null);
		this.ShowYesNo(false, string.Empty, null, null);
	}

	/// <summary>
	/// Close runs before the callback, so a callback that opens another popup is not undone by this
	/// close. The callback is taken first, since closing (OnClose) clears it.
	/// </summary>
	private void OnConfirmClicked()
	{
		ConfirmCallback callback = this.confirmCallback;
		this.Close();
		if (callback != null)
		{
			callback();
		}
	}

	private void OnYesClicked()
	{
		// Uses the same close-then-call order as OnConfirmClicked.
		ConfirmCallback callback = this.confirmCallback;
		this.Close();
		if (callback != null)
		{
			callback();
		}
	}

	private void OnNoClicked()
	{
		// Reads cancelCallback, which only ShowYesNo sets.
		ConfirmCallback callback = this.cancelCallback;
		this.Close();
		if (callback != null)
		{
			callback();
		}
	}

	public void ShowConfirm(bool show, string text, ConfirmCallback onConfirm = null)
	{
		this.confirmCallback = onConfirm;
		this.SetElementActive(PopupElement.SystemPopup_Object_ConfirmType, show);
		// Turns the confirm button back on, undoing a ShowNotice call that hid it for lack of a
		// callback.
		this.SetElementActive(PopupElement.SystemPopup_Button_CTConfirm, true);
		this.SetLabelText(PopupElement.SystemPopup_Label_PopupText, text);
	}

	public void ShowYesNo(bool show, string text, ConfirmCallback onYes = null, ConfirmCallback onNo = null)
	{
		// Yes shares confirmCallback with the confirm layout, so the latest Show call decides what
		// either confirm button runs.
		this.confirmCallback = onYes;
		this.cancelCallback = onNo;
		this.SetElementActive(PopupElement.SystemPopup_Object_YesNoType, show);
		this.SetLabelText(PopupElement.SystemPopup_Label_PopupText, text);
	}

	public void ShowNotice(bool show, string text, ConfirmCallback onConfirm = null)
	{
		this.confirmCallback = onConfirm;
		this.SetElementActive(PopupElement.SystemPopup_Object_ConfirmType, show);
		// With no callback the notice shows just its text; ShowNotice(true, text) hides the
		// confirm button.
		this.SetElementActive(PopupElement.SystemPopup_Button_CTConfirm, onConfirm != null);
		this.SetLabelText(PopupElement.SystemPopup_Label_PopupText, text);
	}
}
