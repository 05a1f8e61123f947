// Stand-in for Unity's Instantiate: copies a hierarchy and its serialized fields, re-pointing references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			bool was = Lifecycle.BuildingAssets;
			Lifecycle.BuildingAssets = true;
			GameObject clone;
			try { clone = CloneTree(srcGo, null, map); }
			finally { Lifecycle.BuildingAssets = was; }
			foreach (var p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
			clone.name = srcGo.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
			if (!was && (parent == null || !parent.gameObject.isAsset)) Lifecycle.Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			go.SetActive(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = Lifecycle.AddComponent(go, c.GetType(), false);
					if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
					map[c] = copy;
				}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || !Copyable(f.FieldType)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != typeof(Object).Assembly) continue;
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
		}

		static bool Copyable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsArray
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t));

		internal static object Map(object v, Dictionary<object, object> map)
		{
			// A null stays null here, while Unity's serializer fills a null field of a
			// Serializable class with a new instance when it copies.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				map[v] = nl;
				foreach (object e in l) nl.Add(Map(e, map));
				return nl;
			}
			if (!Copyable(v.GetType())) return v;
			object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
			// Recording the copy before filling it makes two fields that shared one object share
			// its copy, while Unity's default serializer gives each field its own separate copy.
			map[v] = n;
			// Every field is copied here, private and NonSerialized ones included, while Unity's
			// serializer copies only public or SerializeField fields of a Serializable class.
			for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, Map(f.GetValue(v), map));
			return n;
		}
	}
}
