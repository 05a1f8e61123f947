// Stand-in for Unity's Application: an Android device; Quit ends the host's run; data lives in GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataDir;
		internal static bool quitRequested;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0.0";
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath => DataDir;
		public static string dataPath => Path.Combine(DataDir, "Assets").Replace('\\', '/');

		internal static string DataDir
		{
			get
			{
				if (dataDir == null) UseDataDir(null);
				return dataDir;
			}
		}

		internal static void UseDataDir(string dir)
		{
			dataDir = dir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(dataDir)) dataDir = Path.Combine(Path.GetTempPath(), "game-data");
			Directory.CreateDirectory(dataDir);
			PlayerPrefs.values = null;
		}

		public static void Quit() { quitRequested = true; }
		/// <summary>
		/// This only logs the address, whereas Unity's OpenURL opens it in the device's browser or
		/// handler.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}
}
