/*
 * Keeps a small pool of grid items scrolling over a longer data list by rebinding items that leave
 * the visible area to the next or previous data index. The constructor finds the clipping panel
 * and subscribes to centre changes. SetItemsAndRefresh binds the pool from index 0, and
 * ArrangeItems places each active item from its bound Index. During scrolling, HandleScroll orders
 * the pool by Index, and RelocateItems rebinds items past the clip region and returns how many
 * moved, after which positions can be rebuilt. Every binding goes through BindData, which records
 * the Index that the first/last index queries and sorts read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GridLayoutOptions = ScrollGrid;

public partial class RollingGridController
{
	/// <summary>
	/// Source of the first cell position and the total data count; also receives the centre-changed
	/// listener.
	/// </summary>
	private ScrollGrid.InfinityGrid		owner;
	/// <summary>
	/// The reusable item pool; the sorts reorder it in place, so list position is not stable across
	/// scrolls.
	/// </summary>
	private List<GridItem>		items;
	/// <summary>
	/// Clipping panel whose clipOffset and baseClipRegion decide when an item has left the view;
	/// stays null when neither the owner nor any ancestor has one.
	/// </summary>
	private UIPanel				panel = null;
	/// <summary>
	/// Method name invoked on each item's GameObject through SendMessage when it is bound to a
	/// datum.
	/// </summary>
	private string				messageName = string.Empty;
	
	/// <summary>
	/// The setter discards its value; the pool is replaced only through SetItemsAndRefresh.
	/// </summary>
	public List<GridItem> RollingObjList
	{ 
		set{}
		get{ return items; } 
	}
	
	/// <summary>
	/// Looks for the panel on the owner first, then walks up the ancestors and stops at the first
	/// one found.
	/// </summary>
	public RollingGridController(ScrollGrid.InfinityGrid owner)
	{
		this.owner = owner;
		panel = this.owner.gameObject.GetComponent<UIPanel>();
		if (panel == null)
		{
			for (var parent = this.owner.gameObject.transform.parent; parent != null && panel == null; parent = parent.parent)
			{
				panel = parent.gameObject.GetComponent<UIPanel>();
			}
		}
		messageName = "SetGridData";
		this.owner.AddListener(new UICenterOnChild.CenterChangedHandler(OnCenterChanged));
	}
	
	/// <summary>
	/// Rebinds the pool from data index 0, so item i shows datum i.
	/// </summary>
	public void SetItemsAndRefresh(List<GridItem> newItems, ref List<object> dataList )
	{
		items = newItems;
		RefreshItems(dataList, 0);
	}
		
	public void HandleScroll(Direction direction ) 
	{
		if (items == null)
			return;
		
		if (items.Count == 0)
			return;
		
		// Ascending order for UP/LEFT and descending for DOWN/RIGHT decide which items
		// RelocateItems examines first when it takes the next free index.
		if (direction == Direction.UP || direction == Direction.LEFT )
		{
			SortAscending(); 	
		}
		else if( direction == Direction.DOWN || direction == Direction.RIGHT )
		{
			SortDescending(); 	
		}
	}	    
        #region private public function ...
		
	/// <summary>
	/// Returns the number of items rebound. Each rebind asks GetLastDataIndex or GetFirstDataIndex
	/// again, so several items recycled in one pass take consecutive indices: with last index 9,
	/// two items become 10 and 11.
	/// </summary>
	public int RelocateItems(List<object> dataList, Direction direction, ref GridLayoutOptions.SerializeInfo info ) 
	{
		if( dataList.Count <= 0 )
			return 0;
		
		int result = 0;
		
		if ( info.arrangement == Axis.Vertical )
		{
			foreach( var obj in items )
			{
				if( obj.Target.activeSelf == false )
					continue;

				InfinityGridItem infinityGridItem = obj.Target.GetComponent<InfinityGridItem>();
				float	width	= 0f;
				float	height	= 0f;
				if( infinityGridItem == null )
				{
					width = info.cellWidth;
					height = info.cellHeight;
				}
				else
				{
					width = (info.cellWidth  + infinityGridItem.Offset.x);
					height = (info.cellHeight + infinityGridItem.Offset.y);
				}
				
				if( direction == Direction.UP)
				{
					Vector3		localPosOffset	= Vector3.zero;
					// In both modes localPosOffset starts at zero for each item, so it ends up as
					// this item's own open window height.
					if(	infinityGridItem != null && 
						infinityGridItem.ExtensionWindow != null && 
						infinityGridItem.ExtensionWindow.gameObject.activeSelf )
					{
						Bounds		extensionBounds = BoundsUtility.CalculateRelativeWidgetBounds( infinityGridItem.ExtensionWindow, false );
						
						if(	info.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.One )
						{
							localPosOffset.y = extensionBounds.size.y;
						}
						else if(	info.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.Multi )
						{
							localPosOffset.y += extensionBounds.size.y;
						}
					   
					}
					
					// Recycles only items whose distance above clipOffset.y is at least one cell
					// plus that window. Example: y -40, clipOffset.y -300, height 50 gives 260 ≥
					// 50, so the item moves to the end.
					if ( obj.Target.transform.localPosition.y - panel.clipOffset.y < height + localPosOffset.y )
						continue;
						
					// The last datum is already shown, so there is nothing to append.
					if (dataList.Count-1 <= GetLastDataIndex() )
						continue;
					
					int resultIdx = GetLastDataIndex() + 1;
					BindData(obj, ref dataList, resultIdx);
					result++;
				}
				else if( direction == Direction.DOWN )
				{
				
					// An item is recycled once it is below clipOffset.y minus the clip height.
					// Example: clipOffset.y -100, w 400, item y -600 < -500, so it takes the index
					// before the first.
					if ( panel.clipOffset.y - panel.baseClipRegion.w <= obj.Target.transform.localPosition.y )
						continue;
						
					if( GetFirstDataIndex() == 0 )
						continue;
					
					int resultIdx = GetFirstDataIndex() -1;
					BindData(obj, ref dataList, resultIdx);
					result++;
				}
			}
		}
		else if ( info.arrangement == Axis.Horizontal )
		{
			foreach( var obj in items )
			{
				InfinityGridItem infinityGridItem = obj.Target.GetComponent<InfinityGridItem>();
				float width = 0f;
				float height = 0f;
				if( infinityGridItem == null )
				{
					width = info.cellWidth;
					height = info.cellHeight;
				}
				else
				{
					width = (info.cellWidth  + infinityGridItem.Offset.x);
					height = (info.cellHeight + infinityGridItem.Offset.y);
				}

				if( obj.Target.activeSelf == false )
					continue;

				if( direction == Direction.RIGHT )
				{
					// Recycled only when the item's x lies past the right edge, clipOffset.x plus
					// the clip width.
					if ( obj.Target.transform.localPosition.x <= panel.clipOffset.x + panel.baseClipRegion.z )
						continue;
					
					if( GetFirstDataIndex() == 0 )
						continue;
					
					int resultIdx = GetFirstDataIndex() - 1;
					BindData(obj, ref dataList, resultIdx);
					result++;
				}
				else if( direction == Direction.LEFT )
				{
					
					// Recycled only when the item lies more than one cell width left of
					// clipOffset.x.
					if ( panel.clipOffset.x - obj.Target.transform.localPosition.x <= width )
						continue;
					
					if ( dataList.Count-1 <= GetLastDataIndex() )
						continue;
					
					int resultIdx = GetLastDataIndex() + 1;
					BindData(obj, ref dataList, resultIdx);
					result++;
				}
			}
		}	
		return result;
	}	
			
	public void ArrangeItems(GridLayoutOptions.SerializeInfo layout )
	{
		if(items == null )
			return;
		
		// Extension placement carries window sizes from item to item, so items must be visited in
		// data order.
		if(layout.extensionWindow != GridLayoutOptions.SerializeInfo.ExtensionMode.None )
			SortAscending();
		
		Vector3 extensionBoundsSize = Vector3.zero;
		GridItem info = null;
		
		for( int i = 0; i < items.Count; i++)
		{
			info = items[i];
			if( info == null )
				continue;
				
			GameObject go = info.Target;
			if( go == null)
				continue;
			
			if( go.activeSelf == false )
				continue;

			InfinityGridItem infinityGridItem = info.Target.GetComponent<InfinityGridItem>();
			
			float width = layout.cellWidth;
			float height = layout.cellHeight;
			
			Vector3 newPos	= Vector3.zero;
			// The maxPerLine divisor must be nonzero; integer division throws otherwise.
			Vector3	bsPos	= owner.ItemController.GetFirstCellPosition();
			
			if(layout.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.None )
			{
				// Horizontal uses Index / maxPerLine as the column and the remainder as the row;
				// vertical swaps them. Example: vertical, maxPerLine 3, cell 100×50, Index 7 gives
				// x 100 and y bsPos.y − 100.
				newPos = (layout.arrangement == Axis.Horizontal) ?
				new Vector3(bsPos.x + width * (info.Index / layout.maxPerLine),
							   (-height) * (info.Index % layout.maxPerLine),
							   go.transform.localPosition.z ) :

					new Vector3(width * (info.Index % layout.maxPerLine),
						   bsPos.y - height * (info.Index / layout.maxPerLine),
						   go.transform.localPosition.z );
			}
			else if(	layout.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.One )
			{
				PlaceExtensionItem(ref info, ref layout, ref extensionBoundsSize, ref newPos );
			}
			else if(	layout.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.Multi )
			{
				PlaceExtensionItem(ref info, ref layout, ref extensionBoundsSize, ref newPos );
			}
			
			if( infinityGridItem != null )
			{
				// A positive Offset.y moves the item down, because y decreases down the grid.
				newPos.x += infinityGridItem.Offset.x;
				newPos.y -= infinityGridItem.Offset.y;
			}
			
			go.transform.localPosition = newPos;
		}
	}
	
	/// <summary>
	/// Binds items[i] to datum startIdx+i and activates it, stopping when either the pool or the
	/// data runs out. Items past that point keep their previous Index and active state.
	/// </summary>
	public void RefreshItems (List<object> dataList, int startIdx)
	{
		if( dataList == null || dataList.Count == 0 )
			return;
		
		if( items == null )
			return;
			
		for( int i = 0; i < dataList.Count; i++)
		{
			if( items.Count <= i )
				break;
			
			int		dataIdx		= startIdx + i;
			if( dataList.Count <= dataIdx)
				break;

			items[i].Target.SetActive(true);
			
			BindData(items[i], ref dataList, dataIdx);
		}
	}

	
	/// <summary>
	/// Returns -1 with no pool and 0 with no active items. Otherwise it returns the smallest
	/// non-negative Index among active items, or the total data count if none has one.
	/// </summary>
	public int GetFirstDataIndex()
	{
		if( items == null )
			return -1;
		
		if( this.CountActiveItems() <= 0 )
			return 0;
		
		int	dataStartIdx = owner._DataStorage._TotalDataCount;
		foreach(var data in items)
		{
			if( data.Target.activeSelf == false )
				continue;
			
			if( data.Index < 0 )
				continue;
			
			if( dataStartIdx < data.Index )
				continue;
			
			dataStartIdx = data.Index;		
		}
		return dataStartIdx;
	}

	/// <summary>
	/// Index -1 marks an item as unbound, which HideInvalidItems later uses to deactivate it.
	/// </summary>
	public void ResetDataIndices()
	{
		if( items == null )
			return;
		
		foreach(var data in items)
		{
			if( data.Target == null )
				continue;
			
			data.Index = -1;
		}
	}
	
	public int CountActiveItems()
	{
		if( items ==null )
			return 0;
		
		int result = 0;
		foreach(var data in items)
		{
			if( data.Target == null )
				continue;
			
			if( data.Target.activeSelf == false )
				continue;
			
			result++;
		}
		return result;
	}
	
	public void HideInvalidItems()
	{
		if( items ==null )
			return;
		
		foreach(var data in items)
		{
			if( data.Target == null )
				continue;
			
			if( data.Target.activeSelf == false )
				continue;
			
			if ( data.Index < 0 )
				data.Target.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Returns false when no item holds the last datum. A zero constrain offset means the panel
	/// needs no shift to contain that item's bounds, and that is the only case that returns true.
	/// </summary>
	public bool IsLastItemOutOfView() 
	{
		GridItem dataIndex0 = FindLastDataItem();
		if( dataIndex0 == null )
			return false;
		
		Bounds bounds = BoundsUtility.CalculateRelativeWidgetBounds( this.panel.cachedTransform, dataIndex0.Target.transform );
		Vector3 constraintOffset = this.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		if(0f < constraintOffset.sqrMagnitude)
			return false;
		
		return true;
	}

	public void UpdateGridItem()
	{
		for( int i = 0; i < items.Count; i++)
		{
			if( items[i] == null )
				continue;
			
			items[i].Target.SendMessage("UpdateGridItem", null, SendMessageOptions.DontRequireReceiver);
		}
	}
			
	#endregion
	
	#region NormalFunction ...
	
	/// <summary>
	/// Places an item of an extension layout: cells follow in data order, and each open extension
	/// window pushes the cells after it on by its size (One: the last window only; Multi: all).
	/// </summary>
	private void PlaceExtensionItem(ref GridItem info, ref GridLayoutOptions.SerializeInfo layout, ref Vector3 extensionBoundsSize, ref Vector3 newPos)
	{
		Vector3	bsPos	= owner.ItemController.GetFirstCellPosition();
		// Worked example: Multi, vertical, maxPerLine 3, height 50, open windows of 80 on item 0
		// and 40 on item 3. Item 4 lands at bsPos.y − 50 − 120; in One mode it lands at bsPos.y −
		// 50 − 40.
		int		line	= info.Index / layout.maxPerLine;
		int		column	= info.Index % layout.maxPerLine;
		float	z		= info.Target.transform.localPosition.z;
		
		newPos = (layout.arrangement == Axis.Horizontal) ?
			new Vector3(bsPos.x + layout.cellWidth * line + extensionBoundsSize.x, -layout.cellHeight * column, z) :
			new Vector3(layout.cellWidth * column, bsPos.y - layout.cellHeight * line - extensionBoundsSize.y, z);
		
		InfinityGridItem infinityGridItem = info.Target.GetComponent<InfinityGridItem>();
		// The cell is placed using only earlier windows; this item's own window shifts the items
		// that follow it.
		if( infinityGridItem == null || infinityGridItem.ExtensionWindow == null || !infinityGridItem.ExtensionWindow.gameObject.activeSelf )
			return;
		
		Vector3 size = BoundsUtility.CalculateRelativeWidgetBounds( infinityGridItem.ExtensionWindow, false ).size;
		extensionBoundsSize = (layout.extensionWindow == GridLayoutOptions.SerializeInfo.ExtensionMode.One) ? size : extensionBoundsSize + size;
	}
	
	private void BindData(GridItem item,
						  ref List<object> dataList,
						 int dataIdx)
	{
		if( item == null )
			return;
		
		if( dataList == null )
			return;
		
		if( dataList.Count <= dataIdx )
			return;

		// The receiver gets a two-element array with the index first and the datum second.
		object[] dataInfo = new object[] { dataIdx, dataList[dataIdx] };
		// The Index is stored before the message is sent, so the index queries and sorts see the
		// new binding.
		item.Index = dataIdx;
		item.Target.SendMessage(messageName, dataInfo, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Returns the largest Index among active items, or -1 when there are none.
	/// </summary>
	private int GetLastDataIndex()
	{
		if( items ==null )
			return -1;
		
		int result = -1;
		
		foreach(var data in items)
		{
			if( data.Target.activeSelf == false )
				continue;
			
			if( data.Index < result )
				continue;
			
			result = data.Index;
		}
		return result;
	}	
	
	private void SortAscending()
	{
		if( items == null )
			return;
		
		// List.Sort is not stable, so items with equal Index, such as several at -1, may change
		// order.
		items.Sort(delegate(GridItem first,
									 GridItem second)
		{
			return first.Index.CompareTo(second.Index);
		});
	}
	
	private void SortDescending()
	{
		if( items == null )
			return;
		
		items.Sort(delegate(GridItem first,
									 GridItem second)
		{
			return second.Index.CompareTo(first.Index);						
		});
	}

	/// <summary>
	/// Searches inactive items too and returns null when there is no data or no item holds the last
	/// index.
	/// </summary>
	private GridItem FindLastDataItem()
	{
		int		lastDataIdx = owner._DataStorage._TotalDataCount - 1;
		if( lastDataIdx < 0 )
			return null;
		
		foreach(var data in items)
		{
			if( data.Index != lastDataIdx )
				continue;
			return data;
		}
		
		return null;
	}
	
	public void LogDataIndices()
	{
		Debug.Log("Data Start Idx : " + GetFirstDataIndex());
		Debug.Log("Data Last Idx : " + GetLastDataIndex());
	}
	
	private void ResetItemScales()
	{
		GridItem info = null;
		
		for( int i = 0; i < items.Count; i++)
		{
			info = items[i];
			if( info == null )
				continue;
				
			GameObject go = info.Target;
			if( go == null)
				continue;
			
			if( go.activeSelf == false )
				continue;

			info.Target.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Each change of the centred child puts every active item back to unit scale.
	/// </summary>
	private void OnCenterChanged(GameObject centeredObject)
	{
		ResetItemScales();
	}
	#endregion
}
