/*
 * Binds a list of data objects to a recycling grid and keeps its pooled items in step when data is
 * added or removed. Each initializer returns at once if the initialized flag is already set.
 * Otherwise it installs a DataSource, builds items through ItemFactory and hands them to a new
 * RollingGridController, then arranges them and aligns the grid inside its parent UIPanel. AddData
 * and RemoveData refresh the items from a start index, arrange them, relocate them for the change,
 * arrange again and realign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GridLayoutOptions = ScrollGrid;

public class GridDataController
{
	private ScrollGrid.InfinityGrid grid;

	public GridDataController(ScrollGrid.InfinityGrid owner)
	{
		this.grid = owner;
	}
	/// <summary>
	/// Sets the prefab in the layout settings before ItemFactory.Create reads those settings.
	/// </summary>
	public void InitializeWithPrefab(List<object> dataList, GameObject prefab)
	{
		if (this.initialized)
		{
			return;
		}
		this.initialized = true;
		this.grid.DataSource = new DataSource(dataList);
		this.grid.LayoutSettings.rollingObjPrefab = prefab;
		// Any items already held by the item controller are cleared before a new set is built.
		if (this.grid.ItemController != null)
		{
			this.grid.ItemController.Clear();
		}
		List<GridItem> items = ItemFactory.Create(this.grid, this.grid.LayoutSettings);
		this.grid.RollingPanel = new RollingGridController(this.grid);
		this.grid.RollingPanel.SetItemsAndRefresh(items, ref dataList);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.AlignToPanel();
	}
	/// <summary>
	/// Builds the items from the given objects instead of a prefab, and starts with an empty data
	/// list.
	/// </summary>
	public void InitializeFromItems(List<object> itemObjects)
	{
		if (this._Initialized)
		{
			return;
		}
		this.initialized = true;
		List<object> list = new List<object>();
		this.grid.DataSource = new DataSource(list);
		if (this.grid.ItemController != null)
		{
			this.grid.ItemController.Clear();
		}
		List<GridItem> items = ItemFactory.Create(this.grid, itemObjects.ToArray());
		this.grid.RollingPanel = new RollingGridController(this.grid);
		this.grid.RollingPanel.SetItemsAndRefresh(items, ref list);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.AlignToPanel();
	}
	/// <summary>
	/// Refills items from the current first data index, so the view keeps its position. It then
	/// arranges them, relocates them for an add and arranges them again.
	/// </summary>
	public void AddData()
	{
		this.grid.ItemController.Refresh();
		int num = this.grid.RollingPanel.GetFirstDataIndex();
		this.grid.RollingPanel.RefreshItems(this.grid.DataSource._TotalDataList, num);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.RelocateForChange(DataChangeKind.ADD_DATA);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.AlignToPanel();
	}
	/// <summary>
	/// Unlike AddData, this resets data indices and takes its start index from
	/// GetRefreshStartIndex. Items left without data are hidden after relocation.
	/// </summary>
	public void RemoveData()
	{
		this.grid.ItemController.Refresh();
		int num = this.GetRefreshStartIndex();
		this.grid.RollingPanel.ResetDataIndices();
		this.grid.RollingPanel.RefreshItems(this.grid.DataSource._TotalDataList, num);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.RelocateForChange(DataChangeKind.REMOVE_dATA);
		this.grid.RollingPanel.ArrangeItems(this.grid.LayoutSettings);
		this.grid.RollingPanel.HideInvalidItems();
		this.AlignToPanel();
	}
	private void AlignToPanel()
	{
		UIPanel componentInParent = this.grid.GetComponentInParent<UIPanel>();
		if (componentInParent == null)
		{
			return;
		}
		// Vertical example: with clip height 400 and cell height 50, y becomes 400 * 0.5 - 50 =
		// 150. The x and z values are kept.
		if (this.grid.LayoutSettings.arrangement == Axis.Vertical)
		{
			this.grid.transform.localPosition = new Vector3(this.grid.transform.localPosition.x, componentInParent.GetClipSize().y * 0.5f - this.grid.LayoutSettings.cellHeight, this.grid.transform.localPosition.z);
		}
		else if (this.grid.LayoutSettings.arrangement == Axis.Horizontal)
		{
			// Horizontal example: with clip width 600 and cell width 100, x becomes -300 + 50 =
			// -250.
			this.grid.transform.localPosition = new Vector3(-(componentInParent.GetClipSize().x / 2f) + this.grid.LayoutSettings.cellWidth / 2f, this.grid.transform.localPosition.y, this.grid.transform.localPosition.z);
		}
	}
	/// <summary>
	/// Picks a Direction from the change kind and the axis. Any other kind leaves Direction.NOT.
	/// </summary>
	private void RelocateForChange(DataChangeKind changeKind)
	{
		GridLayoutOptions.SerializeInfo sinfo = this.grid.LayoutSettings;
		Direction operation = Direction.NOT;
		if (changeKind == DataChangeKind.ADD_DATA)
		{
			operation = ((sinfo.arrangement == Axis.Vertical) ? Direction.VERTICAL_ADD : Direction.HORIZONTAL_ADD);
		}
		else if (changeKind == DataChangeKind.REMOVE_dATA)
		{
			operation = ((sinfo.arrangement == Axis.Vertical) ? Direction.VERTICAL_REMOVE : Direction.HORIZONTAL_REMOVE);
		}
		this.grid.RollingPanel.RelocateItems(this.grid.DataSource._TotalDataList, operation, ref sinfo);
	}
	/// <summary>
	/// Counts the lines that fit the clip region along the scroll axis, rounded up, and multiplies
	/// by maxPerLine. For example, a height of 420 with cells of 100 gives ceil(4.2) = 5 lines,
	/// times 3 per line = 15 items.
	/// </summary>
	private int GetVisibleItemCount()
	{
		UIPanel uipanel = this.grid.gameObject.GetComponent<UIPanel>();
		if (uipanel == null)
		{
			for (Transform parent = this.grid.gameObject.transform.parent; parent != null; parent = parent.parent)
			{
				if (!(uipanel != null))
				{
					uipanel = parent.gameObject.GetComponent<UIPanel>();
				}
			}
		}
		int num = (this.grid.LayoutSettings.arrangement == Axis.Vertical) ? ((int)Mathf.Ceil(uipanel.baseClipRegion.w / this.grid.LayoutSettings.cellHeight)) : ((int)Mathf.Ceil(uipanel.baseClipRegion.z / this.grid.LayoutSettings.cellWidth));
		return num * this.grid.LayoutSettings.maxPerLine;
	}
	/// <summary>
	/// Returns true when clamping the parent panel's local position with GridNavigator changes that
	/// position.
	/// </summary>
	private bool IsPanelOutOfBounds()
	{
		UIPanel componentInParent = this.grid.transform.GetComponentInParent<UIPanel>();
		Vector3 vector = GridNavigator.ClampPosition(this.grid.LayoutSettings.arrangement, this.grid, componentInParent.transform.localPosition);
		return !vector.Equals(componentInParent.transform.localPosition);
	}
	/// <summary>
	/// Example: with 20 items in total, a first index of 12 and 15 visible, 20 &lt;= 27 sets the
	/// index to max(0, 20 - 1 - 15) = 4. Then 4 &lt; 15 sets it to 0.
	/// </summary>
	private int GetRefreshStartIndex()
	{
		int num = this.grid.RollingPanel.GetFirstDataIndex();
		if (this.IsPanelOutOfBounds())
		{
			// When the panel is out of bounds, the start index is based on the count of active
			// items instead.
			num = Mathf.Max(0, this.grid.DataSource._TotalDataCount - 1 - this.grid.RollingPanel.CountActiveItems());
		}
		if (this.grid.DataSource._TotalDataCount <= num + this.GetVisibleItemCount())
		{
			num = Mathf.Max(0, this.grid.DataSource._TotalDataCount - 1 - this.GetVisibleItemCount());
		}
		if (num < this.GetVisibleItemCount())
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// InitializeFromItems uses this getter to skip repeated setup.
	/// </summary>
	public bool _Initialized
	{
		get
		{
			return this.initialized;
		}
		private set
		{
		}
	}

	/// <summary>
	/// Either initializer sets this flag, and this class never clears it.
	/// </summary>
	private bool initialized;
}
