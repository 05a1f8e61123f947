/*
 * Lists the notices from NoticeTable in a scroll grid and shows the title and body of the selected
 * one. RefreshList readies the grid's item template by adding a NoticeGridItem to it and hiding
 * it, then gives the grid an empty list. OnOpen then fills that list from the table and shows a
 * notice. Grid items call SelectNotice when clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticeDlg : UIForm
{
	public enum NoticeWidget
	{
		Notice_Label_ContentNoticeTitle = 0,
		Notice_Label_Content = 1,
		Notice_Button_Close = 2,
		Notice_Grid_Select = 3,
		Notice_Scroll_Content = 4
	}

	private ScrollGrid.InfinityGrid grid;

	private int selectedNoticeId;

	private List<object> gridDataList = new List<object>();

	public override void OnInit()
	{
		base.OnInit();
		BindWidgets<NoticeWidget>();
		grid = GetWidget<ScrollGrid.InfinityGrid>(NoticeWidget.Notice_Grid_Select);
	}

	public override void RegisterEvents()
	{
		base.RegisterEvents();
		SetButtonClick<UIButton>(NoticeWidget.Notice_Button_Close, new EventDelegate.ButtonClickDelegate(OnCloseClicked));
	}

	public override void RefreshList()
	{
		base.RefreshList();
		grid.LayoutSettings.item.AddComponent<NoticeGridItem>();
		grid.LayoutSettings.item.SetActive(value: false);
		gridDataList.Clear();
		grid.SetData(gridDataList, grid.LayoutSettings.item);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		LoadNotices();
		// Opening always selects id 1, whatever ids the table holds; without it no notice is shown.
		selectedNoticeId = 1;
		ShowNotice(selectedNoticeId);
	}

	private void OnCloseClicked()
	{
		Close();
	}

	private void LoadNotices()
	{
		// Removes the rows from the last open before clearing, so the grid and gridDataList stay
		// the same length.
		grid.RemoveItems(0, gridDataList.Count);
		gridDataList.Clear();
		foreach (NoticeInfo value in Singleton<NoticeTable>.Instance.GetAll().Values)
		{
			gridDataList.Add(new NoticeGridData(value));
		}
		if (gridDataList.Count > 0)
		{
			grid.InsertItems(0, gridDataList);
			grid.JumpToIndex(0);
		}
	}

	private void ShowNotice(int noticeId)
	{
		NoticeInfo noticeInfo = Singleton<NoticeTable>.Instance.Find(noticeId);
		// An unknown id leaves the previous title, body and scroll position as they were.
		if (noticeInfo == null)
		{
			return;
		}
		SetLabelText(NoticeWidget.Notice_Label_ContentNoticeTitle, noticeInfo.Title);
		SetLabelText(NoticeWidget.Notice_Label_Content, noticeInfo.Value);
		GetWidget<UIScrollView>(NoticeWidget.Notice_Scroll_Content).ResetPosition();
	}

	public void SelectNotice(int noticeId)
	{
		// A repeat click on the selected notice does nothing, so its scroll position is not reset.
		if (selectedNoticeId != noticeId)
		{
			selectedNoticeId = noticeId;
			ShowNotice(noticeId);
		}
	}
}
