/// <summary>
/// Kinds of action, from none to removing one or several spells.
/// </summary>
public enum ActionType
{
	None,
	Normal,
	RemoveSpell,
	RemoveSpells,
	RemoveInterNextSpell
}
