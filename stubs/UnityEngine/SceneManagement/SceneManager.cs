// Stand-in for Unity's SceneManager: LoadScene takes effect at the end of the frame and builds the scene the host registered under that name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pending;
		static Scene active;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		/// <summary>
		/// Both overloads with a mode ignore it, and Build always unloads the current scene, so
		/// Additive behaves like Single, unlike Unity, which keeps the loaded scenes.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (IndexOf(sceneName) < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pending = sceneName;
		}
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded."); return; }
			pending = scenes[sceneBuildIndex].Key;
		}

		static int IndexOf(string name) => scenes.FindIndex(p => p.Key == name);

		internal static void Register(string name, Action build)
		{
			int i = IndexOf(name);
			if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
			else scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static void Build(string name)
		{
			pending = null;
			int i = IndexOf(name);
			if (i < 0) throw new ArgumentException("No scene registered as " + name);
			Lifecycle.UnloadScene();
			active = new Scene { name = name, buildIndex = i };
			scenes[i].Value();
		}
	}
}
