/*
 * Wraps one ActiveEffect as an ItemBase; the reference is stored, not copied.
 */
using UnityEngine;

public class SpellRequest : ItemBase
{
    public ActiveEffect data;
    public SpellRequest(ActiveEffect pSpell)
    {
        data = pSpell;
    }
}
