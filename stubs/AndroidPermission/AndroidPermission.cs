// Stand-in for the Android permission plugin: a device that grants every permission except those listed (comma-separated) in GAME_DENIED_PERMISSIONS.
using System;
using System.Linq;

public class CheckEventArgs : EventArgs
{
	public string permission;
}

public class ResultEventArgs : EventArgs
{
	public string[] denined;
}

public class ErrorEventArgs : EventArgs
{
}

public class AndroidPermission
{
	public Action<ResultEventArgs> OnResultAction;

	public void Init()
	{
	}

	public string[] DeninedPermissions(string[] permissions)
	{
		string[] denied = (Environment.GetEnvironmentVariable("GAME_DENIED_PERMISSIONS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		return permissions.Where(p => denied.Contains(p)).ToArray();
	}

	public void RequestPermission(string permission, int requestCode)
	{
		RequestPermissions(new[] { permission }, requestCode);
	}

	public void RequestPermissions(string[] permissions, int requestCode)
	{
		// The device answers after its own dialog, on a later frame.
		string[] denied = DeninedPermissions(permissions);
		new UnityEngine.GameObject("PermissionAnswer").AddComponent<PermissionAnswer>().deliver = () => OnResultAction?.Invoke(new ResultEventArgs { denined = denied });
	}

	class PermissionAnswer : UnityEngine.MonoBehaviour
	{
		public Action deliver;
		void Update() { deliver(); Destroy(gameObject); }
	}

	// The device shows nothing; the game asks again through RequestPermission(s).
	public void ShowDialog(string callback, int requestCode, string title, string message)
	{
	}
}
