// Stand-in for Unity's AssetBundle, Caching and WWW: a bundle is a folder whose files are its assets; file: URLs are read from this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		internal string folder;

		public static AssetBundle LoadFromFile(string path) => Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;

		string FindFile(string assetName)
		{
			string direct = Path.Combine(folder, assetName);
			if (File.Exists(direct)) return direct;
			string stem = Path.GetFileNameWithoutExtension(assetName);
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(folder, f).Replace('\\', '/');
				string relStem = Path.ChangeExtension(rel, null);
				if (string.Equals(relStem, assetName, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}

		public bool Contains(string name) => !destroyed && FindFile(name) != null;

		/// <summary>
		/// Only text assets are made, and any other type gives null. Unity loads the asset as
		/// whatever type is asked for.
		/// </summary>
		public Object LoadAsset(string name, Type type)
		{
			string f = FindFile(name);
			if (f == null) return null;
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) };
			return null;
		}
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		/// <summary>
		/// The argument is ignored. In Unity, true also destroys the objects already loaded from
		/// the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public static class Caching
	{
		static string FilePath => Path.Combine(Application.DataDir, "Caching.json");
		static Dictionary<string, int> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
		static void Write(Dictionary<string, int> d) => File.WriteAllText(FilePath, JsonSerializer.Serialize(d));

		public static bool ready => true;
		public static bool IsVersionCached(string url, int version) => Read().TryGetValue(url, out int v) && v == version;
		internal static void MarkCached(string url, int version) { var d = Read(); d[url] = version; Write(d); }

		public static bool ClearAllCachedVersions(string assetBundleName)
		{
			var d = Read();
			foreach (string url in new List<string>(d.Keys))
				if (Path.GetFileName(url.TrimEnd('/')) == assetBundleName) d.Remove(url);
			Write(d);
			return true;
		}

		internal static string LocalPath(string url)
		{
			if (url != null && Uri.TryCreate(url, UriKind.Absolute, out Uri u) && u.IsFile) return u.LocalPath;
			return null;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] data;
		/// <summary>
		/// This reads at once and only from file: URLs. Unity's WWW downloads http and https
		/// addresses in the background.
		/// </summary>
		public WWW(string url)
		{
			string path = Caching.LocalPath(url);
			if (path != null && File.Exists(path)) data = File.ReadAllBytes(path);
			else error = path != null ? "Couldn't open file " + path : "Cannot connect to destination host";
		}
		public string error { get; }
		public bool isDone => true;
		public override bool keepWaiting => false;
		public string text => data != null ? System.Text.Encoding.UTF8.GetString(data) : "";
		public Texture2D texture => data != null ? new Texture2D() : null;
		public void Dispose() { }
	}
}
