/// <summary>
/// Holds one rotation row. OnEvent reads columns 0 to 13 in statement order through the column++
/// counter, so moving a Read line changes which column fills which field. Column 2 is read as text
/// and converted to ItemRarity for Kind, and Grade is a read-only alias that returns Kind.
/// </summary>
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
	public void OnEvent(TableReader.IRecordReader reader)
	{
		string text = string.Empty;
		int column = 0;
		reader.Read(column++, out Id);
		reader.Read(column++, out CompanionIndex);
		reader.Read(column++, out text);
		Kind = UiHelper.ParseEnumOrDefault<ItemRarity>(text);
		reader.Read(column++, out Level);
		reader.Read(column++, out Speed);
		reader.Read(column++, out Attack);
		reader.Read(column++, out Magic);
		reader.Read(column++, out Critical);
		reader.Read(column++, out CriticalDamage);
		reader.Read(column++, out Defence);
		reader.Read(column++, out Health);
		reader.Read(column++, out Mana);
		reader.Read(column++, out Resist);
		reader.Read(column++, out Evasion);
	}
}
