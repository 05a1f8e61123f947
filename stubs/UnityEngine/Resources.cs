// Stand-in for Unity's Resources: text, plain prefab views and .asset JSON from the Resources folder beside the program; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".csv" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Clear() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
			Object o = LoadUncached(path, type);
			if (o != null) cache[key] = o;
			return o;
		}

		/// <summary>
		/// Nothing is unloaded here, whereas Unity frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		/// <summary>
		/// Empty here, whereas Unity releases the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		static Object LoadUncached(string path, Type type)
		{
			string file = Folder(Root, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			if ((type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab"))
			{
				if (type == typeof(GameObject)) return LoadPrefab(file + ".prefab");
				var prefab = (GameObject)Load(path, typeof(GameObject));
				return type == typeof(Object) ? prefab : prefab?.GetComponent(type);
			}
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
			bool project = type.Assembly != typeof(Object).Assembly;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".asset"))
				return LoadAsset(file + ".asset", type, Path.GetFileName(path));
			if (project || type.IsAbstract) return null;
			var placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}

		// Unity's resource paths match folders without regard to case.
		static string Folder(string dir, string path)
		{
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = Path.Combine(dir, parts[i]);
				if (!Directory.Exists(next) && Directory.Exists(dir))
					foreach (string d in Directory.GetDirectories(dir))
						if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) next = d;
				dir = next;
			}
			// Only the folder names are matched without regard to case; whether the last part
			// matches depends on the file system, whereas Unity ignores case over the whole path.
			return Path.Combine(dir, parts[parts.Length - 1]);
		}

		internal static GameObject LoadPrefab(string path) => ViewLoader.Build(File.ReadAllText(path), path, false)[0];

		static Object LoadAsset(string file, Type type, string name)
		{
			var so = ScriptableObject.CreateInstance(type);
			so.name = name;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				Fill(so, doc.RootElement);
			return so;
		}

		static void Fill(object target, JsonElement json)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				FieldInfo f = ViewLoader.FindField(target.GetType(), p.Name);
				if (f == null) { Debug.LogWarning("Asset field not found: " + target.GetType().Name + "." + p.Name); continue; }
				f.SetValue(target, FromJson(p.Value, f.FieldType));
			}
		}

		static object FromJson(JsonElement v, Type type)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.String:
					return typeof(Object).IsAssignableFrom(type) ? Load(v.GetString(), type) : ViewLoader.Parse(v.GetString(), type);
				case JsonValueKind.Number:
					return type.IsEnum ? Enum.ToObject(type, v.GetInt64()) : Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array:
					Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					var items = new List<object>();
					foreach (JsonElement e in v.EnumerateArray()) items.Add(FromJson(e, et));
					return ViewLoader.MakeList(items, type, et);
				default:
					object o = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
					Fill(o, v);
					return o;
			}
		}
	}
}
