/*
 * Shows one story entry as a grid row. SetGridData takes the StoryData at index 1 of the row array
 * and refreshes the row. The label shows the story's group index. The delete button is enabled
 * only while user data holds a story-mode display index for that story.
 */
using System;
using UnityEngine;

public class TempOptionDlgStoryGridItem : InfinityGridItem
{
	public enum StoryControl
	{
		Story_Label_StoryName,
		Story_Button_StoryDelete,
		Story_Button_ViewAgain
	}

	private StoryData data;

	private TempOptionDlg optionDlg;

	protected override void InitializeItem()
	{
		base.InitializeItem();
		this.InitControls<StoryControl>();
	}

	protected override void BindEvents()
	{
		base.BindEvents();
		this.AddButtonClick<UIButton>(StoryControl.Story_Button_StoryDelete, OnClickStoryDelete);
		this.AddButtonClick<UIButton>(StoryControl.Story_Button_ViewAgain, OnClickViewAgain);
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		// The second array element carries the row's entry. A missing or differently typed value
		// leaves data null, so refreshes skip the row.
		data = (obj[1] as StoryData);
		RefreshItem();
	}

	public override void UpdateGridItem()
	{
		base.UpdateGridItem();
		if (!(data == null))
		{
			RefreshItem();
		}
	}

	private void RefreshItem()
	{
		if (!(data == null))
		{
			if (optionDlg == null)
			{
				optionDlg = UiHelper.GetDialog<TempOptionDlg>();
			}
			this.GetControl<UIButton>(StoryControl.Story_Button_StoryDelete).isEnabled = Singleton<UserData2>.Instance.HasStoryDisplayIndex(GameMode.ModeStory, data.Index);
			SetLabel(StoryControl.Story_Label_StoryName, $"StoryGroup : {data.GroupIndex}");
		}
	}

	private void OnClickStoryDelete()
	{
		// A click re-reads the same check, so the button's state follows any change to user data
		// since the last refresh.
		this.GetControl<UIButton>(StoryControl.Story_Button_StoryDelete).isEnabled = Singleton<UserData2>.Instance.HasStoryDisplayIndex(GameMode.ModeStory, data.Index);
	}

	private void OnClickViewAgain()
	{
	}
}
