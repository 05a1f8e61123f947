// Host API of the engine stand-in (not Unity API): used by the player and the tests to reset, load scenes and run frames.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static bool QuitRequested => Application.quitRequested;

		public static void Reset(string dataDir = null)
		{
			Lifecycle.Clear();
			SceneManager.pending = null;
			Resources.Clear();
			Time.Reset();
			Random.Reset();
			Input.Reset();
			Application.quitRequested = false;
			Application.UseDataDir(dataDir);
		}

		public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

		public static void RegisterSceneFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			RegisterScene(name, () => ViewLoader.Build(File.ReadAllText(file), file, true));
		}

		public static void RegisterSceneFiles(string folder)
		{
			if (Directory.Exists(folder))
				foreach (string f in Directory.GetFiles(folder, "*.scene")) RegisterSceneFile(f);
		}

		public static void LoadScene(string name) => SceneManager.Build(name);

		public static List<GameObject> BuildView(string text) => ViewLoader.Build(text, "view", true);

		public static void Frame()
		{
			Time.Advance();
			Lifecycle.Frame();
			if (SceneManager.pending != null) SceneManager.Build(SceneManager.pending);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds - 0.0001f;
			while (Time.unscaledTime < end && !QuitRequested) Frame();
		}

		public static List<GameObject> Roots() => Lifecycle.Roots();

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Lifecycle.Behaviours())
				if (mb.isActiveAndEnabled) Messages.Call(mb, "OnApplicationPause", paused, true);
		}

		public static void PressKey(KeyCode key) => Input.Press(key);

		public static void Touch(Vector2 position, TouchPhase phase) => Input.AddTouch(new Touch { position = position, phase = phase });
	}
}
