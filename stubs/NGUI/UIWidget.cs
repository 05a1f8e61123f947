// Stand-in for NGUI's UIWidget: holds color, alpha, size and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// The four corners (bottom-left, top-left, top-right, bottom-right) in this widget's local space.
	internal Vector3[] localCorners
	{
		get
		{
			int p = (int)pivot;
			float x0 = -(p % 3) * 0.5f * width, y0 = -(2 - p / 3) * 0.5f * height;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y0 + height, 0f), new Vector3(x0 + width, y0 + height, 0f), new Vector3(x0 + width, y0, 0f) };
		}
	}
}
