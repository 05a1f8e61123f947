// Stand-in for Unity's Camera and Screen: a fixed 1280x720 screen with identity projections; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject root in Lifecycle.Roots())
					foreach (Camera c in root.GetComponentsInChildren<Camera>())
						if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public int cullingMask { get; set; } = -1;
		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), Vector3.forward);
		/// <summary>
		/// This only divides by the fixed screen size and keeps z, while Unity projects the point
		/// through the camera's position and projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		public Vector3 ViewportToWorldPoint(Vector3 position) => position;
		public Vector3 WorldToViewportPoint(Vector3 position) => position;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
}
