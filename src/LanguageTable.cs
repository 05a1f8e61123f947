using System.Collections.Generic;

/// <summary>
/// The language list (dapt/common_language/Language): one row per locale.
/// </summary>
public class LanguageTable : Singleton<LanguageTable>, IClearable
{
	private Dictionary<LocaleCode, LanguageEntry> entries = new Dictionary<LocaleCode, LanguageEntry>();

	private LanguageTable()
	{
	}

	public void Clear()
	{
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		LanguageEntry entry = listener as LanguageEntry;
		if (entry != null)
		{
			entries.Add(entry.Locale, entry);
		}
	}

	/// <summary>
	/// Null when the locale has no row.
	/// </summary>
	public LanguageEntry FindLanguage(LocaleCode locale)
	{
		LanguageEntry entry;
		entries.TryGetValue(locale, out entry);
		return entry;
	}
}
