/*
 * One row of the notice grid: it shows a notice title and, on click, passes that notice's Slot to
 * NoticeDlg.SelectNotice.
 */
using UnityEngine;

public class NoticeGridItem : InfinityGridItem
{
	public enum GridItemWidget
	{
		Notice_Label_SelectNoticeTitle = 0
	}

	private NoticeGridData gridData;

	private NoticeDlg noticeDlg;

	protected override void OnInit()
	{
		base.OnInit();
		BindWidgets<GridItemWidget>();
		UIEventListener.Get(base.gameObject).onClick += new UIEventListener.VoidDelegate(OnItemClicked);
	}

	protected override void OnRelease()
	{
		base.OnRelease();
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		// The notice is read from index 1; a value that is not a NoticeGridData leaves gridData
		// null, and Refresh then does nothing.
		gridData = (obj[1] as NoticeGridData);
		Refresh();
	}

	public override void UpdateGridItem()
	{
		base.UpdateGridItem();
		if (gridData != null)
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		if (!(gridData == null))
		{
			// The dialog is looked up on the first refresh and cached; clicks before that are
			// ignored.
			if (noticeDlg == null)
			{
				noticeDlg = UiHelper.FindForm<NoticeDlg>();
			}
			SetLabelText(GridItemWidget.Notice_Label_SelectNoticeTitle, gridData.data.Title);
		}
	}

	private void OnItemClicked(GameObject clickedObject)
	{
		if ((bool)noticeDlg)
		{
			noticeDlg.SelectNotice(gridData.data.Slot);
		}
	}
}
