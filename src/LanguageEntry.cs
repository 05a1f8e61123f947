/// <summary>
/// One row of the language list: a locale and the file name of each of its text tables.
/// </summary>
public class LanguageEntry : IBattleEventListener
{
	public LocaleCode Locale;

	public string SystemMessageFile;

	public string ItemDescFile;

	public string ClassFile;

	public string MessageFile;

	public string SpellFile;

	public string TalkFile;

	public string TextFile;

	public string SkillDescriptionFile;

	public string SkillNameFile;

	public string StoryLineFile;

	public string SkillEnchantFile;

	public string LocalizedTextFile;

	public void OnEvent(TableReader.IRecordReader record)
	{
		string text = string.Empty;
		int index = 0;
		record.Read(index++, out text);
		Locale = UiHelper.ParseEnumOrDefault<LocaleCode>(text);
		record.Read(index++, out SystemMessageFile);
		record.Read(index++, out ItemDescFile);
		record.Read(index++, out ClassFile);
		record.Read(index++, out MessageFile);
		record.Read(index++, out SpellFile);
		record.Read(index++, out TalkFile);
		record.Read(index++, out TextFile);
		record.Read(index++, out SkillDescriptionFile);
		record.Read(index++, out SkillNameFile);
		record.Read(index++, out StoryLineFile);
		record.Read(index++, out SkillEnchantFile);
		record.Read(index++, out LocalizedTextFile);
	}
}
