// Stand-in for Unity's GameObject: hierarchy node holding components, activation, tags and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		bool active = true;
		Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Lifecycle.BuildingAssets;
			trans = new Transform();
			trans.Attach(this);
			this.components.Add(trans);
			if (!isAsset) Lifecycle.AddRoot(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => trans;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, while Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !isAsset && (trans.parent == null || trans.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Lifecycle.ActivationChanged(this, !was);
		}

		public Component AddComponent(Type type) => Lifecycle.AddComponent(this, type);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => trans.GetComponents<T>();
		public T GetComponentInChildren<T>() => trans.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => trans.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => trans.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => trans.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => trans.GetComponentInParent<T>();

		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, false, options);

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Lifecycle.Roots())
			{
				if (!root.activeInHierarchy) continue;
				Transform t = root.name == name ? root.transform : FindDeep(root.transform, name);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		static Transform FindDeep(Transform t, string name)
		{
			if (name.Contains("/"))
			{
				int i = name.IndexOf('/');
				return t.name == name.Substring(0, i) ? t.Find(name.Substring(i + 1)) : null;
			}
			foreach (Transform c in t.children)
			{
				if (!c.gameObject.activeSelf) continue;
				if (c.name == name) return c;
				Transform r = FindDeep(c, name);
				if (r != null) return r;
			}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
