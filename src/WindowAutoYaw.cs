using UnityEngine;

/// <summary>
/// Script used to automatically shift the window as it gets near left or right edges of the screen.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	public int Depth = 0;

	public Camera uiCamera;
	public float YawAmount = 20f;

	Transform cachedTransform;

	/// <summary>
	/// Rotation is reset so a disabled window isn't left turned.
	/// </summary>
	void OnDisable () { cachedTransform.localRotation = Quaternion.identity; }
	void OnEnable ()
	{
		if (uiCamera == null) uiCamera = ActivationHelper.FindCameraForLayer(gameObject.layer);
		cachedTransform = transform;
	}

	void Update ()
	{
		if (uiCamera != null)
		{
			Vector3 pos = uiCamera.WorldToViewportPoint(cachedTransform.position);
			// Viewport x (0 to 1) maps to -1 to 1. With YawAmount 20, x = 0.75 gives a 10-degree
			// turn and the centre gives none.
			cachedTransform.localRotation = Quaternion.Euler(0f, (pos.x * 2f - 1f) * YawAmount, 0f);
		}
	}
}
