// Stand-in for NGUI's UIPanel: its clip region and offset, alpha and render queue; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public float alpha = 1f;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public bool softBorderPadding = true;

	Vector2 mClipOffset;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public Transform cachedTransform { get { return transform; } }

	// Center (x, y) and size (z, w) of the visible area in the panel's local space; the screen when not clipped.
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}

	public Vector2 GetViewSize() { Vector4 r = finalClipRegion; return new Vector2(r.z, r.w); }

	public Vector2 GetClipSize() { return GetViewSize(); }

	// Bottom-left, top-left, top-right and bottom-right of the visible area in world space.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = r.x + r.z * 0.5f, y1 = r.y + r.w * 0.5f;
			Transform t = transform;
			return new Vector3[] { t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)), t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	// The offset that brings content spanning [min, max] (panel space) inside the visible area.
	public Vector3 CalculateConstrainOffset(Vector3 min, Vector3 max)
	{
		Vector4 r = finalClipRegion;
		Vector2 minArea = new Vector2(r.x - r.z * 0.5f, r.y - r.w * 0.5f);
		Vector2 maxArea = new Vector2(r.x + r.z * 0.5f, r.y + r.w * 0.5f);
		if (softBorderPadding && clipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea += clipSoftness;
			maxArea -= clipSoftness;
		}
		return BoundsUtility.ConstrainRect(min, max, minArea, maxArea);
	}

	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = BoundsUtility.CalculateRelativeWidgetBounds(transform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f) return false;
		if (immediate) target.localPosition += offset;
		else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}
}
