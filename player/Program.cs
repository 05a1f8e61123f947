// The start: does the engine's part of starting the game (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Spine.Unity;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Passed to Engine.Run between commands; it is in the same unit as the number a wait command
	/// passes to Engine.Run.
	/// </summary>
	const float FramesBetweenCommands = 0.1f;

	/// <summary>
	/// Returns 1 when the scene cannot start and 0 otherwise, and reads one command per line from
	/// standard input between runs of the engine.
	/// </summary>
	public static int Main(string[] args)
	{
		// With no arguments the player opens StartScene, and any arguments after the first are
		// ignored.
		string scene = args.Length > 0 ? args[0] : "StartScene";
		// Only an ArgumentException becomes an exit code here; the message goes to standard error
		// with a player: prefix.
		try { Player.Start(scene); }
		catch (ArgumentException e) { Console.Error.WriteLine("player: " + e.Message); return 1; }
		// The scene runs once before the first command is read.
		Engine.Run(FramesBetweenCommands);
		string line;
		// The quit check comes before the read, so a quit raised by the last command ends the loop
		// without reading another line; end of input also ends it.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Player.Command(line);
			Engine.Run(FramesBetweenCommands);
		}
		// The engine runs a further 3 units after input ends or a quit is requested.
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
		// A split count of 2 keeps everything after the first space as one argument, so 'call
		// Panel/OK OnOpen' gives the verb 'call' and the argument 'Panel/OK OnOpen'.
		string[] parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			// A blank or all-space line trims to an empty verb and does nothing.
			case "": break;
			case "tap": Tap(arg); break;
			case "press": Send(arg, "OnPress", true); break;
			case "release": Send(arg, "OnPress", false); break;
			// Invariant culture makes '0.5' parse the same whatever the machine's locale is.
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": foreach (string s in Show()) Console.WriteLine(s); break;
			// TryParse also accepts numeric strings such as '999', so IsDefined rejects numbers
			// that name no KeyCode; the name match ignores case.
			case "key": if (Enum.TryParse(arg, true, out KeyCode key) && Enum.IsDefined(key)) Engine.PressKey(key); else Console.WriteLine("player: no key " + arg); break;
			case "animation": case "skin": Preview(parts[0], arg); break;
			// Unlike press, release and tap, this SendMessage uses Unity's default options, so a
			// missing receiver is reported.
			case "call": { string[] a = arg.Split(' '); GameObject go = Find(a[0]); if (go == null) Console.WriteLine("player: no active object " + a[0]); else go.SendMessage(a[1]); } break;
			default: Console.WriteLine("player: unknown command " + line); break;
		}
	}

	/// <summary>
	/// Delivers a tap in two ways: as OnPress down, OnPress up and OnClick messages, and, for an
	/// object with a Collider2D when a camera exists, as a real touch at the object's screen
	/// position.
	/// </summary>
	public static void Tap(string name)
	{
		GameObject go = Find(name);
		if (go == null) { Console.WriteLine("player: no active object " + name); return; }
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		if (go.GetComponent<Collider2D>() == null || cameras.Length == 0) return;
		// The first camera found maps the world position to screen coordinates, and a frame runs
		// after each phase so that Began and Ended land in separate frames.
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

	// The Spine preview's choice, as its editor hands it: an animation or a skin of the spawned skeleton, by name.
	static void Preview(string kind, string name)
	{
		// Takes the first preview that has skeleton data loaded, so previews without data are
		// skipped.
		TestSpineAnimationScene preview = Array.Find(UnityEngine.Object.FindObjectsOfType<TestSpineAnimationScene>(), p => p.GetSkeletonData() != null);
		if (preview == null) { Console.WriteLine("player: no spawned skeleton"); return; }
		SkeletonData data = preview.GetSkeletonData();
		// Items is sliced to Count because the backing array of the animation list can hold more
		// slots than it has entries.
		string[] names = kind == "skin" ? preview.GetSkinNames() : Array.ConvertAll(data.Animations.Items[..data.Animations.Count], a => a.Name);
		if (Array.IndexOf(names, name) < 0) { Console.WriteLine("player: the skeleton has no " + kind + " " + name + " (" + string.Join(", ", names) + ")"); return; }
		if (kind == "skin") preview.SetSkin(data.FindSkin(name));
		else preview.PlayAnimation(data.FindAnimation(name));
		// The report reads the SkeletonAnimation built from the same SkeletonData: its track 0
		// animation and its current skin, printing 'none' for either one when it is unset.
		SkeletonAnimation figure = Array.Find(UnityEngine.Object.FindObjectsOfType<SkeletonAnimation>(), f => f.skeleton.data == data);
		Console.WriteLine(figure.name + ": animation " + (figure.state.GetCurrent(0)?.Animation.Name ?? "none") + ", skin " + (figure.skeleton.Skin?.Name ?? "none"));
	}

	/// <summary>
	/// Walks every root and its active descendants, roots before their children, and returns the
	/// first match on name, path suffix or full path. For 'Canvas/Panel/OK', the names 'OK',
	/// 'Panel/OK' and 'Canvas/Panel/OK' all find it.
	/// </summary>
	public static GameObject Find(string name)
	{
		foreach (GameObject root in Engine.Roots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name || PathOf(t).EndsWith("/" + name) || PathOf(t) == name) return t.gameObject;
		return null;
	}

	/// <summary>
	/// Recurses to the parent first, so the path reads from the root down, for example
	/// 'Canvas/Panel/OK'.
	/// </summary>
	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// <summary>
	/// All form lines come before all label lines. Labels whose component is disabled, or whose
	/// text is empty, are left out.
	/// </summary>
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
