/*
 * Patch dialog with two panels: a confirmation panel with a message and confirm and cancel
 * buttons, and a download panel with a progress slider, a percentage and a file count. Callers
 * call ShowConfirmation with callbacks, then ShowDownload and SetProgress while the download runs.
 * OnOpen hides both panels and drops any callbacks left from an earlier open.
 */
using UnityEngine;

public class PatchDlg : UIForm
{
	public enum PatchWidget
	{
		Patch_Label_PatchData = 0,
		Patch_Label_DownloadFileNum = 1,
		Patch_Label_PatchPercent = 2,
		Patch_Button_Confirm = 3,
		Patch_Button_Cancel = 4,
		Patch_Slider_Patch = 5,
		Patch_Object_Confirmation = 6,
		Patch_Object_Download = 7
	}

	public delegate void PatchCallback();

	private PatchCallback onConfirm;

	private PatchCallback onCancel;

	public override void OnInit()
	{
		base.OnInit();
		BindWidgets<PatchWidget>();
	}

	public override void RegisterEvents()
	{
		base.RegisterEvents();
		SetButtonClick<UIButton>(PatchWidget.Patch_Button_Confirm, new EventDelegate.ButtonClickDelegate(OnConfirmClicked));
		SetButtonClick<UIButton>(PatchWidget.Patch_Button_Cancel, new EventDelegate.ButtonClickDelegate(OnCancelClicked));
	}

	public override void OnOpen()
	{
		base.OnOpen();
		SetDownloadVisible(visible: false);
		SetConfirmationVisible(visible: false);
		onConfirm = null;
		onCancel = null;
	}

	private void OnConfirmClicked()
	{
		// Confirm hides the panel before running its callback, and the callback runs at most once
		// because it is cleared after.
		SetConfirmationVisible(visible: false);
		if (onConfirm != null)
		{
			onConfirm();
			onConfirm = null;
		}
	}

	private void OnCancelClicked()
	{
		// Cancel leaves the panel visible and only runs its callback, once.
		if (onCancel != null)
		{
			onCancel();
			onCancel = null;
		}
	}

	private void SetDownloadVisible(bool visible)
	{
		SetWidgetActive(PatchWidget.Patch_Object_Download, visible);
	}

	private void SetConfirmationVisible(bool visible)
	{
		SetWidgetActive(PatchWidget.Patch_Object_Confirmation, visible);
	}

	private void UpdateProgress(float progress, int currentCount, int totalCount)
	{
		SetSliderValue(PatchWidget.Patch_Slider_Patch, progress);
		// P2 writes the fraction as a percent with two decimals, so 0.4567 shows as about 45.67 %,
		// spacing depending on culture.
		SetLabelText(PatchWidget.Patch_Label_PatchPercent, $"{progress:P2}");
		SetLabelText(PatchWidget.Patch_Label_DownloadFileNum, $"{currentCount}/{totalCount}");
	}

	public void ShowConfirmation(string message, PatchCallback confirmCallback = null, PatchCallback cancelCallback = null)
	{
		SetConfirmationVisible(visible: true);
		SetDownloadVisible(visible: false);
		// A null callback makes that button do nothing, except that confirm still hides the panel.
		onConfirm = confirmCallback;
		onCancel = cancelCallback;
		SetLabelText(PatchWidget.Patch_Label_PatchData, message);
	}

	public void ShowDownload()
	{
		SetConfirmationVisible(visible: false);
		SetDownloadVisible(visible: true);
	}

	public void SetProgress(float progress, int currentCount, int totalCount)
	{
		UpdateProgress(progress, currentCount, totalCount);
	}
}
