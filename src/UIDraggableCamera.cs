/*
 * Lets the user move this camera by dragging and scrolling while keeping its view inside the
 * widgets under BoundsRoot. A press measures those widgets and stops any running spring. Drags
 * move the camera against the pointer and build momentum, and scroll-wheel input is added to
 * momentum in Update. Update turns momentum into decaying motion and then constrains the view,
 * either snapping or springing depending on dragEffect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Interaction/Draggable Camera")]
public class UIDraggableCamera : MonoBehaviour
{
	public UnityEngine.Vector2 currentMomentum
	{
		get
		{
			return this.momentum;
		}
		set
		{
			this.momentum = value;
		}
	}

	private void Start()
	{
		this.cam = base.GetComponent<Camera>();
		this.trans = base.transform;
		this.root = ActivationHelper.FindInParents<UIRoot>(base.gameObject);
		if (this.BoundsRoot == null)
		{
			Debug.LogError(ActivationHelper.GetHierarchyPath(base.gameObject) + " needs the 'Root For Bounds' parameter to be set", this);
			base.enabled = false;
		}
	}

	private Vector3 CalculateConstrainOffset()
	{
		if (this.BoundsRoot == null || this.BoundsRoot.childCount == 0)
		{
			return Vector3.zero;
		}
		// The viewport rect is normalized, so it is scaled by the screen size to get pixel
		// corners. For example, an xMin of 0.5 on an 800-pixel-wide screen gives 400.
		Vector3 vector = new Vector3(this.cam.rect.xMin * (float)Screen.width, this.cam.rect.yMin * (float)Screen.height, 0f);
		Vector3 vector2 = new Vector3(this.cam.rect.xMax * (float)Screen.width, this.cam.rect.yMax * (float)Screen.height, 0f);
		vector = this.cam.ScreenToWorldPoint(vector);
		vector2 = this.cam.ScreenToWorldPoint(vector2);
		Vector3 worldMin = this.BoundsRoot.TransformPoint(this.bounds.min);
		Vector3 worldMax = this.BoundsRoot.TransformPoint(this.bounds.max);
		// Min and Max reorder the corners in case the transform flips an axis.
		Vector2 minRect = Vector2.Min(worldMin, worldMax);
		Vector2 maxRect = Vector2.Max(worldMin, worldMax);
		return BoundsUtility.ConstrainRect(minRect, maxRect, vector, vector2);
	}

	public bool ConstrainPosition(bool immediate)
	{
		if (this.trans != null && this.BoundsRoot != null)
		{
			Vector3 vector = this.CalculateConstrainOffset();
			// A zero offset means the view already fits, so the method returns false and callers
			// know nothing moved.
			if (vector.sqrMagnitude > 0f)
			{
				if (immediate)
				{
					this.trans.position -= vector;
				}
				else
				{
					SpringPosition springPosition = SpringPosition.Begin(base.gameObject, this.trans.position - vector, 13f);
					springPosition.ignoreTimeScale = true;
					springPosition.worldSpace = true;
				}
				return true;
			}
		}
		return false;
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// When momentum is enabled, the first drag after a press is swallowed (see OnDrag).
			this.dragStarted = false;
		}
		if (this.BoundsRoot != null)
		{
			this.pressed = isPressed;
			if (isPressed)
			{
				// Bounds are re-measured on each press so the constraint follows the current
				// layout.
				this.bounds = BoundsUtility.CalculateRelativeWidgetBounds(this.BoundsRoot);
				this.momentum = Vector2.zero;
				this.scroll = 0f;
				SpringPosition component = base.GetComponent<SpringPosition>();
				if (component != null)
				{
					component.enabled = false;
				}
			}
			else if (this.dragEffect == UIDragObject.DragEffect.MomentumAndSpring)
			{
				this.ConstrainPosition(false);
			}
		}
	}

	public void OnDrag(Vector2 delta)
	{
		if (this.enableMomentum && !this.dragStarted)
		{
			this.dragStarted = true;
			return;
		}
		UICamera.CurrentInput.ScrollMethod = UICamera.DragMethod.BasedOnDelta;
		if (this.root != null)
		{
			delta *= this.root.pixelSizeAdjustment;
		}
		// The negated scale makes the content follow the pointer. A delta of (10,0) with a scale
		// of one moves the camera by (-10,0).
		Vector2 vector = Vector2.Scale(delta, -this.scale);
		this.trans.localPosition += (Vector3)vector;
		// With momentum 0, a vector x of -10 and a momentumAmount of 35, the target is -3.5 and
		// the lerp gives about -2.35.
		this.momentum = Vector2.Lerp(this.momentum, this.momentum + vector * (0.01f * this.momentumAmount), 0.67f);
		if (this.dragEffect != UIDragObject.DragEffect.MomentumAndSpring && this.ConstrainPosition(true))
		{
			this.momentum = Vector2.zero;
			this.scroll = 0f;
		}
	}

	public void OnScroll(float delta)
	{
		if (base.enabled && ActivationHelper.IsActiveInHierarchy(base.gameObject))
		{
			// Reversing wheel direction discards the opposite-signed buildup. Mathf.Sign(0) is 1,
			// so zero counts as positive.
			if (Mathf.Sign(this.scroll) != Mathf.Sign(delta))
			{
				this.scroll = 0f;
			}
			this.scroll += delta * this.WheelStrength;
		}
	}

	private void Update()
	{
		float deltaTime_Save = RealTime.deltaTime;
		if (this.pressed)
		{
			SpringPosition component = base.GetComponent<SpringPosition>();
			if (component != null)
			{
				component.enabled = false;
			}
			this.scroll = 0f;
		}
		else
		{
			// Leftover scroll is fed into momentum along the scale axes, then springs back toward
			// zero.
			this.momentum += this.scale * (this.scroll * 20f);
			this.scroll = BoundsUtility.SpringLerp(this.scroll, 0f, 20f, deltaTime_Save);
			if (this.momentum.magnitude > 0.01f)
			{
				this.trans.localPosition += (Vector3)BoundsUtility.SpringDampen(ref this.momentum, 9f, deltaTime_Save);
				this.bounds = BoundsUtility.CalculateRelativeWidgetBounds(this.BoundsRoot);
				// If no correction was needed, any spring is disabled so it does not fight the
				// momentum.
				if (!this.ConstrainPosition(this.dragEffect == UIDragObject.DragEffect.None))
				{
					SpringPosition component2 = base.GetComponent<SpringPosition>();
					if (component2 != null)
					{
						component2.enabled = false;
					}
				}
				return;
			}
			this.scroll = 0f;
		}
		// Momentum still decays while pressed or nearly still, so stale momentum does not carry
		// over.
		BoundsUtility.SpringDampen(ref this.momentum, 9f, deltaTime_Save);
	}

	public Transform BoundsRoot;

	public float WheelStrength;

	public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;

	public bool enableMomentum = true;

	public float momentumAmount = 35f;

	/// <summary>
	/// A per-axis multiplier on drag and scroll movement; a zero component locks that axis.
	/// </summary>
	public Vector2 scale = Vector2.one;

	private Camera cam;

	private Transform trans;

	private bool pressed;

	private Bounds bounds;

	private Vector2 momentum = Vector2.zero;

	private float scroll;

	private UIRoot root;

	private bool dragStarted;
}
