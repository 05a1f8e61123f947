// Stand-in for Unity's Object: names, destroyed-equals-null, Destroy, Instantiate, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName ?? ""; } set { objName = value; } }
		public int GetInstanceID() => id;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Lifecycle.Destroy(obj, false);
		public static void Destroy(Object obj, float t) => Lifecycle.DestroyLater(obj, t);
		public static void DestroyImmediate(Object obj) => Lifecycle.Destroy(obj, true);
		public static void DontDestroyOnLoad(Object target) => Lifecycle.DontDestroyOnLoad(target);

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Cloner.Instantiate(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

		/// <summary>
		/// Only components under the root objects are scanned, so GameObject, ScriptableObject and
		/// other non-component types always give an empty array here, unlike Unity, which returns
		/// loaded objects of those types too.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new System.Collections.Generic.List<T>();
			foreach (GameObject root in Lifecycle.Roots())
				foreach (Component c in root.GetComponentsInChildren<Component>())
					if (c is T t) list.Add(t);
			return list.ToArray();
		}
	}
}
