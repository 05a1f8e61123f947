/*
 * Shows one goods entry as a grid row. The GoodsEntry at index 1 of the row array is shown as its
 * store and identifier, separated by a colon. A click handler is bound to the row's object when
 * the item is initialized.
 */
using UnityEngine;

public class TempOptionInAppServerGridItem : InfinityGridItem
{
	public enum ServerControl
	{
		Server_Label_ServerText
	}

	private GoodsEntry data;

	private TempOptionDlg optionDlg;

	protected override void InitializeItem()
	{
		base.InitializeItem();
		this.InitControls<ServerControl>();
		UIEventListener.Get(base.gameObject).onClick += OnClickItem;
	}

	protected override void BindEvents()
	{
		base.BindEvents();
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		data = (obj[1] as GoodsEntry);
		RefreshItem();
	}

	public override void UpdateGridItem()
	{
		base.UpdateGridItem();
		// Grid updates redraw only rows that already hold an entry. The dialog reference is
		// fetched lazily on the first such redraw.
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
			SetLabel(ServerControl.Server_Label_ServerText, $"{data.store} : {data.identifier}");
		}
	}

	private void OnClickItem(GameObject go)
	{
		if (optionDlg)
		{
		}
	}
}
