// Stand-in for Unity's Input: reports nothing unless the host feeds keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, R = 114 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static void Reset() => down.Clear();
		internal static void EndFrame() => down.Clear();
		internal static void Press(KeyCode key) => down.Add(key);

		public static Vector3 mousePosition => Vector3.zero;
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => new Touch();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}
}
