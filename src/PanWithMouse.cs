/*
 * Tilts this object toward the last input position, easing each frame from the rotation it had at
 * Start.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : MonoBehaviour
{
	private Transform cachedTransform;

	private Quaternion startRotation;

	public Vector2 rotationRange = new Vector2(5f, 3f);

	public float sensitivity = 1f;

	private Vector2 currentRotation = Vector2.zero;

	private void Start()
	{
		cachedTransform = base.transform;
		startRotation = cachedTransform.localRotation;
	}

	private void Update()
	{
		float deltaTime = RealTime.deltaTime;
		Vector3 lastEventPosition = UICamera.lastEventPosition;
		float num = (float)Screen.width * 0.5f;
		float num2 = (float)Screen.height * 0.5f;
		// Floored at 0.1 so the divisions below cannot grow huge or flip sign.
		if (sensitivity < 0.1f)
		{
			sensitivity = 0.1f;
		}
		// Offset from the screen centre in the range -1 to 1; e.g. width 800 and x 600 give
		// (600-400)/400 = 0.5 at sensitivity 1.
		float x = Mathf.Clamp((lastEventPosition.x - num) / num / sensitivity, -1f, 1f);
		float y = Mathf.Clamp((lastEventPosition.y - num2) / num2 / sensitivity, -1f, 1f);
		currentRotation = Vector2.Lerp(currentRotation, new Vector2(x, y), deltaTime * 5f);
		// Vertical offset turns about X, negated, and horizontal offset turns about Y, in degrees
		// scaled by rotationRange.
		cachedTransform.localRotation = startRotation * Quaternion.Euler((0f - currentRotation.y) * rotationRange.y, currentRotation.x * rotationRange.x, 0f);
	}
}
