/*
 * Pairs a rune with a selection flag that starts cleared.
 */
using UnityEngine;

public class RuneGridData : ItemBase
{
	public Rune		data;
	public bool		selected;

	public RuneGridData(Rune pRune)
	{
		data = pRune;
		selected = false;
	}
}
