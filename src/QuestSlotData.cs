/// <summary>
/// Holds a name, a quantity and a rarity, each also readable through one alias.
/// </summary>
public class QuestSlotData
{
	public string		Name;
	public int			Quantity;
	public CardRarity	Category;
	public string spineIndex => Name;
	public int skillIndex => Quantity;
	public CardRarity pickMaterial => Category;
}
