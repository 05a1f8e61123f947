// Stand-in for NGUI's UIGrid: lays its active children out in cells, in rows or columns.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	/// <summary>
	/// NGUI's grid also offers a Custom sorting, which this stub does not have.
	/// </summary>
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) children.Add(t);
		}
		if (sorting == Sorting.Alphabetic) children.Sort(SortByName);
		else if (sorting == Sorting.Horizontal) children.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical) children.Sort(SortVertical);

		int lines = 1, across = 0;
		for (int i = 0; i < children.Count; i++)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
			int col = arrangement == Arrangement.Horizontal ? a : line, row = arrangement == Arrangement.Horizontal ? line : a;
			children[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, children[i].localPosition.z);
			lines = Mathf.Max(lines, line + 1);
			across = Mathf.Max(across, a + 1);
		}

		// Shift the block so the pivot point of the cells' span sits at the grid's origin.
		int cols = arrangement == Arrangement.Horizontal ? across : lines, rows = arrangement == Arrangement.Horizontal ? lines : across;
		int p = (int)pivot;
		Vector3 shift = new Vector3(-(p % 3) * 0.5f * (cols - 1) * cellWidth, (p / 3) * 0.5f * (rows - 1) * cellHeight, 0f);
		foreach (Transform t in children) t.localPosition += shift;
	}
}
