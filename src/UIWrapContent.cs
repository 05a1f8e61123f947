/*
 * Recycles a fixed set of child transforms as an endlessly scrolling row or column. Children are
 * gathered and sorted, laid out ItemSize apart, and then any item drifting more than half the
 * total span from the panel's clip center is moved by the full span to the other end. Start sorts,
 * wraps once, and hooks the panel's clip-move callback, so every scroll re-runs WrapContent.
 * InitializeReferences sets the panel, scroll view and orientation that WrapContent and UpdateItem
 * read. Each moved item is reported through onInitializeItem with its list slot and an index
 * derived from its position, which MinIndex and MaxIndex can bound.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Wrap Content")]
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int ItemSize = 100;

	public bool CullItems = true;

	public bool HideInactive;

	public int MinIndex;

	public int MaxIndex;

	public OnInitializeItem onInitializeItem;

	protected Transform cachedTransform;

	protected UIPanel panel;

	protected UIScrollView scrollView;

	protected bool isFirstLayout = true;

	protected bool isHorizontal;

	protected List<Transform> childList = new List<Transform>();

	protected virtual void Start()
	{
		// Sorting runs first because it sets the references and fills childList, which WrapContent
		// reads.
		SortByScrollMovement();
		WrapContent();
		if (scrollView != null)
		{
			// Assigning with = replaces any handler already set on the panel.
			scrollView.GetComponent<UIPanel>().onClipMove = OnPanelClipMove;
		}
		// After the first pass, items that stay in place no longer trigger UpdateItem; only
		// wrapped items do.
		isFirstLayout = false;
	}

	protected virtual void OnPanelClipMove(UIPanel clippedPanel)
	{
		WrapContent();
	}

	[ContextMenu("Sort Based on Scroll Movement")]
	public virtual void SortByScrollMovement()
	{
		if (InitializeReferences())
		{
			childList.Clear();
			for (int i = 0; i < cachedTransform.childCount; i++)
			{
				Transform child = cachedTransform.GetChild(i);
				// With HideInactive set, children inactive in the hierarchy are left out and are
				// never wrapped or culled.
				if (!HideInactive || child.gameObject.activeInHierarchy)
				{
					childList.Add(child);
				}
			}
			if (isHorizontal)
			{
				childList.Sort(UIGrid.SortHorizontal);
			}
			else
			{
				childList.Sort(UIGrid.SortVertical);
			}
			RepositionItems();
		}
	}

	[ContextMenu("Sort Alphabetically")]
	public virtual void SortAlphabetically()
	{
		if (!InitializeReferences())
		{
			return;
		}
		childList.Clear();
		for (int i = 0; i < cachedTransform.childCount; i++)
		{
			Transform child = cachedTransform.GetChild(i);
			if (!HideInactive || child.gameObject.activeInHierarchy)
			{
				childList.Add(child);
			}
		}
		childList.Sort(UIGrid.SortByName);
		RepositionItems();
	}

	/// <summary>
	/// Returns false when the panel has no UIScrollView or its movement is neither Horizontal nor
	/// Vertical; the sort methods then leave childList and positions untouched.
	/// </summary>
	protected bool InitializeReferences()
	{
		cachedTransform = base.transform;
		panel = ActivationHelper.FindInParents<UIPanel>(base.gameObject);
		scrollView = panel.GetComponent<UIScrollView>();
		if (scrollView == null)
		{
			return false;
		}
		if (scrollView.movement == UIScrollView.ScrollMovement.Horizontal)
		{
			isHorizontal = true;
		}
		else if (scrollView.movement == UIScrollView.ScrollMovement.Vertical)
		{
			isHorizontal = false;
		}
		else
		{
			return false;
		}
		return true;
	}

	protected virtual void RepositionItems()
	{
		int i = 0;
		int count = childList.Count;
		while (i < count)
		{
			Transform item = childList[i];
			// Vertical lists grow downward. With ItemSize 100, slot 3 goes to (0,-300,0)
			// vertically or (300,0,0) horizontally.
			item.localPosition = ((!isHorizontal) ? new Vector3(0f, -i * ItemSize, 0f) : new Vector3(i * ItemSize, 0f, 0f));
			UpdateItem(item, i);
			i++;
		}
	}

	public virtual void WrapContent()
	{
		// extent is half the span of all items. With 5 children of size 100, extent is 250 and
		// fullExtent is 500.
		float extent = ItemSize * childList.Count * 0.5f;
		Vector3[] corners = panel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			Vector3 corner = corners[i];
			// Corners are brought into this transform's local space so they compare directly with
			// item.localPosition.
			corner = cachedTransform.InverseTransformPoint(corner);
			corners[i] = corner;
		}
		// Corners 0 and 2 are opposite corners, so their midpoint is the clip center.
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		bool allWithinRange = true;
		float fullExtent = extent * 2f;
		int index;
		float max;
		if (isHorizontal)
		{
			// The visible window is widened by one ItemSize on each side, so items just off-screen
			// stay active.
			float min = corners[0].x - ItemSize;
			max = corners[2].x + ItemSize;
			index = 0;
			int count = childList.Count;
			while (index < count)
			{
				Transform item = childList[index];
				float distance = item.localPosition.x - center.x;
				// Example with extent 250 and center.x 0: an item at x -300 gives distance -300,
				// below -250, so it moves to 200 and its real index becomes round(200/100) = 2.
				if (distance < 0f - extent)
				{
					Vector3 position = item.localPosition;
					position.x += fullExtent;
					distance = position.x - center.x;
					int realIndex = Mathf.RoundToInt(position.x / ItemSize);
					// When MinIndex equals MaxIndex there is no limit. Otherwise an item whose new
					// index falls outside the range stays put and marks allWithinRange false.
					if (MinIndex == MaxIndex || (MinIndex <= realIndex && realIndex <= MaxIndex))
					{
						item.localPosition = position;
						UpdateItem(item, index);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (distance > extent)
				{
					Vector3 position2 = item.localPosition;
					position2.x -= fullExtent;
					distance = position2.x - center.x;
					int realIndex2 = Mathf.RoundToInt(position2.x / ItemSize);
					if (MinIndex == MaxIndex || (MinIndex <= realIndex2 && realIndex2 <= MaxIndex))
					{
						item.localPosition = position2;
						UpdateItem(item, index);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (isFirstLayout)
				{
					UpdateItem(item, index);
				}
				if (CullItems)
				{
					// Before the cull test, the distance is shifted by the panel's clip offset
					// minus this transform's local x.
					distance += panel.clipOffset.x - cachedTransform.localPosition.x;
					// An item under a press keeps its active state, so it is not switched off
					// mid-touch.
					if (!UICamera.IsPressed(item.gameObject))
					{
						ActivationHelper.SetActive(item.gameObject, distance > min && distance < max, false);
					}
				}
				index++;
			}
		}
		else
		{
			// The vertical branch mirrors the horizontal one on the y axis.
			float min2 = corners[0].y - ItemSize;
			max = corners[2].y + ItemSize;
			index = 0;
			int count2 = childList.Count;
			while (index < count2)
			{
				Transform item = childList[index];
				float distance2 = item.localPosition.y - center.y;
				if (distance2 < 0f - extent)
				{
					Vector3 position3 = item.localPosition;
					position3.y += fullExtent;
					distance2 = position3.y - center.y;
					int realIndex3 = Mathf.RoundToInt(position3.y / ItemSize);
					if (MinIndex == MaxIndex || (MinIndex <= realIndex3 && realIndex3 <= MaxIndex))
					{
						item.localPosition = position3;
						UpdateItem(item, index);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (distance2 > extent)
				{
					Vector3 position4 = item.localPosition;
					position4.y -= fullExtent;
					distance2 = position4.y - center.y;
					int realIndex4 = Mathf.RoundToInt(position4.y / ItemSize);
					if (MinIndex == MaxIndex || (MinIndex <= realIndex4 && realIndex4 <= MaxIndex))
					{
						item.localPosition = position4;
						UpdateItem(item, index);
					}
					else
					{
						allWithinRange = false;
					}
				}
				else if (isFirstLayout)
				{
					UpdateItem(item, index);
				}
				if (CullItems)
				{
					distance2 += panel.clipOffset.y - cachedTransform.localPosition.y;
					if (!UICamera.IsPressed(item.gameObject))
					{
						ActivationHelper.SetActive(item.gameObject, distance2 > min2 && distance2 < max, false);
					}
				}
				index++;
			}
		}
		// If any wrap was refused, restrictWithinPanel is turned on. Bounds are then invalidated
		// so they are recomputed from the new positions.
		scrollView.restrictWithinPanel = !allWithinRange;
		scrollView.InvalidateBounds();
	}

	private void OnValidate()
	{
		// MaxIndex is raised to MinIndex whenever it is smaller, so the range is never inverted.
		if (MaxIndex < MinIndex)
		{
			MaxIndex = MinIndex;
		}
		if (MinIndex > MaxIndex)
		{
			MaxIndex = MinIndex;
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// Any movement other than Vertical reads x. Because vertical items sit at negative y,
			// their real index is negative: y -300 with ItemSize 100 gives -3, so MinIndex and
			// MaxIndex must be negative for vertical lists.
			int realIndex = ((scrollView.movement != UIScrollView.ScrollMovement.Vertical) ? Mathf.RoundToInt(item.localPosition.x / ItemSize) : Mathf.RoundToInt(item.localPosition.y / ItemSize));
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
}
