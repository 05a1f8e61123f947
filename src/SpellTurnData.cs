/*
 * Wraps one ActiveEffect so it can be used as an ItemBase.
 */
using UnityEngine;

public class SpellTurnData : ItemBase
{
	public ActiveEffect	data;

	public SpellTurnData(ActiveEffect pSpell)
	{
		data = pSpell;
	}
}
