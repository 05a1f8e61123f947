/*
 * Creates list items as children of an InfinityGrid's game object, offset by one cell along the
 * grid's arrangement.
 */
using UnityEngine;

public class ItemSpawner
{
	private ScrollGrid.InfinityGrid grid;

	private string itemName = string.Empty;

	
	public ItemSpawner(ScrollGrid.InfinityGrid owner)
	{
		this.grid = owner;		
	}
	
	public void Recycle(GameObject item)
	{
	}

	
	private GameObject CreateItem(GameObject prefab)
	{
		GameObject gameObject = ActivationHelper.AddChild(this.grid.gameObject, prefab);
		gameObject.name = this.itemName;
		// Vertical grids place the item one cell height up, and horizontal ones one cell width to
		// the left; other arrangements keep the position AddChild gave.
		if (this.grid.LayoutSettings.arrangement == Axis.Vertical)
		{
			gameObject.transform.localPosition = new Vector3(0f, this.grid.LayoutSettings.cellHeight, 0f);
		}
		else if (this.grid.LayoutSettings.arrangement == Axis.Horizontal)
		{
			gameObject.transform.localPosition = new Vector3(-this.grid.LayoutSettings.cellWidth, 0f, 0f);
		}
		return gameObject;
	}

}
