// Stand-in for NGUI's UILabel: holds its text and colors; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;

	// The link of a [url=...] tag in the text when the point lies on the label, else null.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3[] c = localCorners;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		if (text == null || p.x < c[0].x || p.x > c[2].x || p.y < c[0].y || p.y > c[2].y) return null;
		int start = text.IndexOf("[url=");
		int end = start < 0 ? -1 : text.IndexOf(']', start);
		return end < 0 ? null : text.Substring(start + 5, end - start - 5);
	}

	public void UpdateLayout() { }
}
