// Stand-in for Unity's UnityWebRequest: file: URLs on this machine answer at once (a bundle is a folder); other URLs fail as no network.
using System;
using System.IO;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		internal AssetBundle bundle;
		uint version;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		/// <summary>
		/// Fixed at false here, whereas Unity reports true for an HTTP error status.
		/// </summary>
		public bool isHttpError => false;
		public bool isDone { get; private set; }
		public ulong downloadedBytes { get; private set; }

		/// <summary>
		/// The crc argument is never checked in this stub, whereas Unity rejects a bundle whose
		/// checksum differs from a nonzero crc.
		/// </summary>
		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => new UnityWebRequest { url = uri, version = version };

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			string path = Caching.LocalPath(url);
			if (path != null && Directory.Exists(path))
			{
				bundle = AssetBundle.LoadFromFile(path);
				foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) downloadedBytes += (ulong)new FileInfo(f).Length;
				Caching.MarkCached(url, (int)version);
			}
			else
			{
				isNetworkError = true;
				error = path != null ? "Cannot open " + path : "Cannot resolve destination host";
			}
			isDone = true;
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public void Dispose() { }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public static class DownloadHandlerAssetBundle
	{
		public static AssetBundle GetContent(UnityWebRequest www) => www.bundle;
	}
}
