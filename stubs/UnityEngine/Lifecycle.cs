// Stand-in for Unity's player loop: roots, component creation, lifecycle messages, end-of-frame destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static bool BuildingAssets;
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timed = new List<KeyValuePair<float, Object>>();

		internal static List<GameObject> Roots() => new List<GameObject>(roots);
		internal static List<MonoBehaviour> Behaviours() => new List<MonoBehaviour>(behaviours);
		internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
		internal static void RemoveRoot(GameObject g) => roots.Remove(g);

		internal static void Clear()
		{
			foreach (MonoBehaviour mb in behaviours) mb.coroutines.Clear();
			foreach (GameObject g in roots) MarkDestroyed(g);
			roots.Clear(); behaviours.Clear(); toDestroy.Clear(); timed.Clear();
		}

		internal static Component AddComponent(GameObject go, Type type, bool addRequired = true)
		{
			if (addRequired) foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (go.activeInHierarchy) Wake(mb);
			}
			return c;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enabledCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb); else Sleep(mb);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy != nowActive) return;
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (nowActive) Wake(mb);
				else { Sleep(mb); Coroutines.Stop(mb, r => true); }
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf && go.activeInHierarchy == nowActive) ActivationChanged(t.gameObject, nowActive);
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			go.isAsset = asset;
			foreach (Transform t in go.transform.children) SetAsset(t.gameObject, asset);
		}

		internal static void Activate(GameObject root)
		{
			SetAsset(root, false);
			if (root.transform.parent == null) AddRoot(root);
			if (root.activeInHierarchy) ActivationChanged(root, true);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The whole hierarchy is kept by marking its root here, while Unity applies
			// DontDestroyOnLoad only to a root GameObject and warns when given a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null) return;
			if (now) DestroyNow(obj);
			else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if (obj != null) timed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void EndOfFrame()
		{
			foreach (var p in timed.ToArray())
				if (p.Key <= Time.time) { timed.Remove(p); Destroy(p.Value, false); }
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Sleep(mb); Coroutines.Stop(mb, r => true); if (mb.awoken) Messages.Call(mb, "OnDestroy"); }
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) { Sleep(mb); Coroutines.Stop(mb, r => true); }
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb) { Coroutines.Stop(mb, r => true); if (mb.awoken) Messages.Call(mb, "OnDestroy"); }
				c.destroyed = true;
			}
			go.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		internal static void UnloadScene()
		{
			foreach (GameObject g in Roots())
				if (!g.keepOnLoad && !g.destroyed) DestroyNow(g);
			EndOfFrame(); // what the unloaded scene's OnDestroy handlers destroyed is gone before the next scene starts
		}

		/// <summary>
		/// No FixedUpdate, physics or rendering step runs here, while Unity's loop calls
		/// FixedUpdate zero or more times before Update.
		/// </summary>
		internal static void Frame()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.isActiveAndEnabled || mb.destroyed || !mb.awoken) continue;
				mb.started = true;
				Messages.Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "Update");
			Coroutines.Resume(false);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "LateUpdate");
			Coroutines.Resume(true);
			EndOfFrame();
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		// A message sent without a value reaches only a method without parameters, as in Unity.
		internal static MethodInfo Find(Type type, string name, bool hasArg)
		{
			if (cache.TryGetValue((type, name, hasArg), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= (hasArg ? 1 : 0) && !mi.IsGenericMethodDefinition) { m = mi; break; }
			return cache[(type, name, hasArg)] = m;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Find(mb.GetType(), name, hasArg);
			if (m != null) Invoke(mb, m, arg);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Any message that returns an IEnumerator is run as a coroutine here, while Unity
				// rejects this for Awake and Update.
				if (r is System.Collections.IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = Find(mb.GetType(), name, hasArg);
				if (m == null) continue;
				found = true;
				Invoke(mb, m, arg);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
