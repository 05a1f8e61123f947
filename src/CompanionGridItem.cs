/*
 * Pairs a companion with a selection flag, which starts cleared and is also reachable through
 * isSelected.
 */
using UnityEngine;

public class CompanionGridItem : ItemBase
{
	public Companion	data;
	public bool			selected;
	public bool isSelected { get { return selected; } set { selected = value; } }

	public CompanionGridItem(Companion pCompanion)
	{
		data = pCompanion;
		selected = false;
	}
}
