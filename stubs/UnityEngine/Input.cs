// Stand-in for Unity's Input: reports nothing unless the host feeds keys or touches (each lasts one frame).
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
		static readonly List<Touch> touches = new List<Touch>();
		internal static void Reset() { down.Clear(); touches.Clear(); }
		internal static void EndFrame() { down.Clear(); touches.Clear(); }
		internal static void Press(KeyCode key) => down.Add(key);
		internal static void AddTouch(Touch touch) => touches.Add(touch);

		/// <summary>
		/// Mouse state is fixed here: the position is always zero and no button is ever reported,
		/// while Unity reports the real mouse.
		/// </summary>
		public static Vector3 mousePosition => Vector3.zero;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}
}
