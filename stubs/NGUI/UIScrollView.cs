// Stand-in for NGUI's UIScrollView: moves its content (this object) under the panel's fixed view; no touch dragging.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	// The code's other name for Movement.
	public static class ScrollMovement
	{
		public const Movement Horizontal = Movement.Horizontal;
		public const Movement Vertical = Movement.Vertical;
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public OnDragNotification onDragFinished;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	// Bounds of the content in this object's space; worked out afresh on each read.
	public Bounds bounds { get { return BoundsUtility.CalculateRelativeWidgetBounds(transform); } }

	public void InvalidateBounds() { }

	public void UpdatePosition() { }

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	// Moves the content and shifts the clip the other way, so the view stays where it is on screen.
	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) offset.x = 0f;
		if (!vertical) offset.y = 0f;
		if (offset.sqrMagnitude <= 0.1f) return false;
		if (instant) MoveRelative(offset);
		else SpringPanel.Begin(panel.gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	// Scrolls so the view sits at the given fraction (0..1) of the content: 0,0 is the top left, 1,1 the bottom right.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
		float cx = Mathf.Lerp(b.min.x + hw, b.max.x - hw, x);
		float cy = Mathf.Lerp(b.max.y - hh, b.min.y + hh, y);
		Vector3 move = new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f);
		MoveRelative(move);
	}
}
