public class RotationEntry : IBattleEventListener
{
	public int Id;
	public int CompanionIndex;
	public ItemRarity Kind;
	public ItemRarity Grade => Kind;
	public int Level;
	public int Speed;
	public int Attack;
	public int Magic;
	public int Critical;
	public int CriticalDamage;
	public int Defence;
	public int Health;
	public int Mana;
	public int Resist;
	public int Evasion;
	/// <summary>
	/// Reads one row by position. Field order here must match the table's column order, since each
	/// read moves to the next column and an added field shifts every later one.
	/// </summary>
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int column = 0;
		reader.AAAAAAAAAAAAAAAAbc(column++, out Id);
		reader.AAAAAAAAAAAAAAAAbc(column++, out CompanionIndex);
		// Rarity arrives as text and is converted to the enum.
		reader.AAAAAAAAAAAAAAAAbc(column++, out text);
		Kind = UiHelper.ParseEnumOrDefault<ItemRarity>(text);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Level);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Speed);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Attack);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Magic);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Critical);
		reader.AAAAAAAAAAAAAAAAbc(column++, out CriticalDamage);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Defence);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Health);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Mana);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Resist);
		reader.AAAAAAAAAAAAAAAAbc(column++, out Evasion);
	}
}
