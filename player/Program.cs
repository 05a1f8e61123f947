// The start: does the engine's part of starting the game (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const float FramesBetweenCommands = 0.1f;

	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "StartScene";
		try { Player.Start(scene); }
		catch (ArgumentException e) { Console.Error.WriteLine("player: " + e.Message); return 1; }
		Engine.Run(FramesBetweenCommands);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Player.Command(line);
			Engine.Run(FramesBetweenCommands);
		}
		Engine.Run(3f);
		return 0;
	}
}

public static class Player
{
	public static void RegisterScenes() => Engine.RegisterSceneFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"));

	public static void Start(string scene, string dataDir = null)
	{
		Engine.Reset(dataDir);
		RegisterScenes();
		Engine.LoadScene(scene);
	}

	public static void Command(string line)
	{
		string[] parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "": break;
			case "tap": Tap(arg); break;
			case "press": Send(arg, "OnPress", true); break;
			case "release": Send(arg, "OnPress", false); break;
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": foreach (string s in Show()) Console.WriteLine(s); break;
			case "call": { string[] a = arg.Split(' '); GameObject go = Find(a[0]); if (go == null) Console.WriteLine("player: no active object " + a[0]); else go.SendMessage(a[1]); } break;
			default: Console.WriteLine("player: unknown command " + line); break;
		}
	}

	public static void Tap(string name)
	{
		GameObject go = Find(name);
		if (go == null) { Console.WriteLine("player: no active object " + name); return; }
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		if (go.GetComponent<Collider2D>() == null || cameras.Length == 0) return;
		Vector3 screen = cameras[0].WorldToScreenPoint(go.transform.position);
		Engine.Touch(screen, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(screen, TouchPhase.Ended);
		Engine.Frame();
	}

	static void Send(string name, string message, bool value)
	{
		GameObject go = Find(name);
		if (go == null) Console.WriteLine("player: no active object " + name);
		else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	public static GameObject Find(string name)
	{
		foreach (GameObject root in Engine.Roots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name || PathOf(t).EndsWith("/" + name) || PathOf(t) == name) return t.gameObject;
		return null;
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	public static List<string> Show()
	{
		var lines = new List<string>();
		foreach (GameObject root in Engine.Roots())
			foreach (UIForm form in root.GetComponentsInChildren<UIForm>())
				lines.Add("[form] " + form.GetType().Name);
		foreach (GameObject root in Engine.Roots())
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (label.enabled && !string.IsNullOrEmpty(label.text)) lines.Add(PathOf(label.transform) + ": " + label.text);
		return lines;
	}
}
