/*
 * Looks up the child UILabel named Label_Stun once, on Awake.
 */
using PELRINEX;
using UnityEngine;

public class StunComponent : ActorComponentBase
{
	private UILabel Label_Stun;

	private void Awake()
	{
		this.Label_Stun = base.transform.Find("Label_Stun").GetComponent<UILabel>();
	}
}
