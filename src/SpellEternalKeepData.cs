/// <summary>
/// Grid item data of the companion info's eternal spell list: the ActiveEffect it shows.
/// </summary>
public class SpellEternalKeepData : ItemBase
{
	public ActiveEffect data;

	public SpellEternalKeepData(ActiveEffect pSpell)
	{
		data = pSpell;
	}
}
