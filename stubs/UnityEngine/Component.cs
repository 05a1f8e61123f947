// Stand-in for Unity's Component, Behaviour and MonoBehaviour: parts of a GameObject with lifecycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject go;
		internal void Attach(GameObject owner) => go = owner;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => Find<T>(false, false, true).ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { List<T> l = Find<T>(true, includeInactive, false); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() => Find<T>(true, false, true).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Find<T>(true, includeInactive, true).ToArray();

		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too here, while Unity's GetComponentInParent without
			// includeInactive returns only components on active GameObjects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		List<T> Find<T>(bool deep, bool includeInactive, bool all)
		{
			var list = new List<T>();
			Collect(go, list, deep, includeInactive, all, true);
			return list;
		}

		static void Collect<T>(GameObject g, List<T> list, bool deep, bool includeInactive, bool all, bool first)
		{
			if (deep && !includeInactive && !(g.isAsset ? g.activeSelf : g.activeInHierarchy)) return;
			foreach (Component c in g.components)
			{
				if (c.destroyed || !(c is T t)) continue;
				list.Add(t);
				if (!all) return;
			}
			if (!deep) return;
			foreach (Transform child in g.transform.children)
			{
				Collect(child.gameObject, list, true, includeInactive, all, false);
				if (!all && list.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => on && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
	}
}
