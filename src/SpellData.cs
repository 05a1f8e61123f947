/// <summary>
/// A table row for a spell, read column by column: an int id, then a flag read with bool.Parse,
/// then three enums read through UiHelper.ParseEnumOrDefault, then four strings and an int level.
/// bool.Parse throws on any text other than true or false, ignoring case.
/// </summary>
public class SpellData : IBattleEventListener
{
	public int Id;
	public bool IsEnabled;
	public EffectTiming Target;
	public EffectCatalog.EffType EffType;
	public SpellKind Shape;
	public string Name;
	public string Description;
	public string IconPath;
	public string Tag;
	public int Level;
	
	public SpellData()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader  )
	{
		string str = string.Empty;
		int index = 0;
		reader.Read( index++, out Id );
		reader.Read(index++, out str); IsEnabled = bool.Parse(str);
		reader.Read(index++, out str); Target = UiHelper.ParseEnumOrDefault<EffectTiming>(str);
		reader.Read(index++, out str); EffType = UiHelper.ParseEnumOrDefault<EffectCatalog.EffType>(str);
		reader.Read(index++, out str); Shape = UiHelper.ParseEnumOrDefault<SpellKind>(str);
		reader.Read( index++, out Name );
		reader.Read( index++, out Description );
		reader.Read( index++, out IconPath );
		reader.Read( index++, out Tag );
		reader.Read( index++, out Level );
	}
}
