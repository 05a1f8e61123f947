/*
 * A dialog with one state label: SetState writes it, and OnClose blanks it so a reopened dialog
 * starts empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempInAppPopupDlg : UIForm
{
	public enum TempPatchElement
	{
		TempPatch_Label_State
	}

	public override void OnInit()
	{
		base.OnInit();
		this.BindElements<TempPatchElement>();
	}

	public override void OnOpen()
	{
		base.OnOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
		this.SetState(string.Empty);
	}

	public void SetState(string state)
	{
		this.SetLabelText(TempPatchElement.TempPatch_Label_State, state);
	}
}
