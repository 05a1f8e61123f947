using UnityEngine;

/// <summary>
/// Knows where an InfinityGrid's content and its first cell sit, and drops the grid's item views.
/// </summary>
public class GridItemController
{
	private ScrollGrid.InfinityGrid grid;

	public GridItemController(ScrollGrid.InfinityGrid owner)
	{
		grid = owner;
	}

	// Removes the item views made for earlier data.
	public void Clear()
	{
		if (grid.RollingPanel == null || grid.RollingPanel.RollingObjList == null)
		{
			return;
		}
		foreach (GridItem item in grid.RollingPanel.RollingObjList)
		{
			if (item.Target != null)
			{
				Object.Destroy(item.Target);
			}
		}
		grid.RollingPanel.RollingObjList.Clear();
	}

	// Item views are rebound right after this by RollingGridController.RefreshItems; nothing is cached here.
	public void Refresh()
	{
	}

	// The content's position in the scroll panel's space.
	public Vector3 GetContentPosition()
	{
		return grid.transform.localPosition;
	}

	// The first cell's position in the grid's own space.
	public Vector3 GetFirstCellPosition()
	{
		return Vector3.zero;
	}
}
