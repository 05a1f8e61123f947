// Stand-in for the DevXUnity localization plugin: numbers each text it is given and returns it unchanged; no other language exists.
using System;
using System.Collections.Generic;

public static class LocalizationManager
{
	static readonly List<string> texts = new List<string>();
	static Action changeLang;

	public static int GetLocalizationKey(string text)
	{
		int key = texts.IndexOf(text);
		if (key < 0)
		{
			key = texts.Count;
			texts.Add(text);
		}
		return key;
	}

	public static string GetLocalizedText(int key) => key >= 0 && key < texts.Count ? texts[key] : null;

	public static void AddToChangeLang(Action callback)
	{
		changeLang += callback;
	}

	public static void RemoveFromChangeLang(Action callback)
	{
		changeLang -= callback;
	}
}
