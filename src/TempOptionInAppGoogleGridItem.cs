/*
 * Shows one Google store product as a grid row. The GoogleProductData at index 1 of the row array
 * fills a two-line label with the product's name and state. A click handler is attached to the
 * row's own object when the item is initialized.
 */
using UnityEngine;

public class TempOptionInAppGoogleGridItem : InfinityGridItem
{
	public enum GoogleControl
	{
		Google_Label_GoogleText
	}

	private GoogleProductData data;

	private TempOptionDlg optionDlg;

	protected override void InitializeItem()
	{
		base.InitializeItem();
		this.InitControls<GoogleControl>();
		UIEventListener.Get(base.gameObject).onClick += OnClickItem;
	}

	protected override void BindEvents()
	{
		base.BindEvents();
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		data = (obj[1] as GoogleProductData);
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
				// The dialog is looked up once, on the first refresh that has data, and then
				// cached.
				optionDlg = UiHelper.GetDialog<TempOptionDlg>();
			}
			SetLabel(GoogleControl.Google_Label_GoogleText, $"Google : {data.ProductName}\n{data.ProductState}");
		}
	}

	private void OnClickItem(GameObject go)
	{
		if (optionDlg)
		{
		}
	}
}
