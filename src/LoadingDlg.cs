using UnityEngine;

/// <summary>
/// Loading screen shown between scenes; its slider follows the load progress.
/// </summary>
public class LoadingDlg : UIForm
{
	public enum LoadingWidget
	{
		Loading_Slider_Progress = 0
	}

	public override void OnInit()
	{
		base.OnInit();
		BindWidgets<LoadingWidget>();
	}

	public void SetProgress(float progress)
	{
		SetSliderValue(LoadingWidget.Loading_Slider_Progress, progress);
	}
}
