using UnityEngine;

/// <summary>
/// The game's saved settings, kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsUtil
{
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
