using UnityEngine;

/// <summary>
/// Simple example script of how a window can be tilted when dragged.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Drag Tilt")]
public class WindowDragTilt : MonoBehaviour
{
	public int Depth = 0;
	public float TiltAmount = 30f;

	Vector3 lastPosition;
	Transform cachedTransform;
	float angle;

	void OnEnable ()
	{
		cachedTransform = transform;
		// Reset on enable so movement while disabled doesn't cause a sudden tilt.
		lastPosition = cachedTransform.position;
	}

	void Update ()
	{
		Vector3 offset = cachedTransform.position - lastPosition;
		lastPosition = cachedTransform.position;

		// Horizontal movement each frame adds tilt, and the spring pulls it back to zero, so the
		// tilt fades once dragging stops.
		angle += offset.x * TiltAmount;
		angle = BoundsUtility.SpringLerp(angle, 0f, 20f, Time.deltaTime);

		cachedTransform.localRotation = Quaternion.Euler(0f, 0f, -angle);
	}
}
