// Stand-in for NGUI's UICamera: the input state the code reads, as plain statics; events come from the host's SendMessage.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum DragMethod { BasedOnDelta, Always, Never }

	public class MouseOrTouch
	{
		public DragMethod ScrollMethod = DragMethod.BasedOnDelta;
	}

	public static MouseOrTouch CurrentInput = new MouseOrTouch();
	public static bool isOverUI;
	public static Vector2 lastEventPosition;
	public static Vector3 lastWorldPosition;

	// The camera of the first enabled UICamera, else the main camera.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in ActivationHelper.FindEnabled<UICamera>()) if (c.GetComponent<Camera>() != null) return c.GetComponent<Camera>();
			return Camera.main;
		}
	}

	public static bool IsPressed(GameObject go) { return false; }
}
