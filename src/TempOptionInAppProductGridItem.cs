/*
 * Shows one product entry as a grid row. The ProductData at index 1 of the row array is shown as
 * its name and price on one label. Clicking the row calls UiHelper.OnProductClicked before
 * checking the cached dialog.
 */
using UnityEngine;

public class TempOptionInAppProductGridItem : InfinityGridItem
{
	public enum ProductControl
	{
		Product_Sprite_Icon,
		Product_Label_ProductName
	}

	private ProductData data;

	private TempOptionDlg optionDlg;

	protected override void InitializeItem()
	{
		base.InitializeItem();
		this.InitControls<ProductControl>();
		UIEventListener.Get(base.gameObject).onClick += OnClickItem;
	}

	protected override void BindEvents()
	{
		base.BindEvents();
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		// A null or differently typed entry leaves data null, and the refresh then changes
		// nothing.
		data = (obj[1] as ProductData);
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
			SetLabel(ProductControl.Product_Label_ProductName, $"Product : {data.ProductName} {data.ProductPrice}");
		}
	}

	private void OnClickItem(GameObject go)
	{
		UiHelper.OnProductClicked();
		if (optionDlg)
		{
		}
	}
}
