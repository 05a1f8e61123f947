using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled widget over an actor that shows the timed spells on it.
/// </summary>
public class SpellTurnComponent : ActorComponentBase
{
	private List<ActiveEffect> spellDurations = new List<ActiveEffect>();

	public BattleSide spellTurnResourceType { get; set; }

	public ActorData actorData { get; set; }

	public void Show()
	{
		Activate();
	}

	public void Hide()
	{
		Deactivate();
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		AttachTo(parent, worldPositionStays);
	}

	public void SetSpellDurations(List<ActiveEffect> durations)
	{
		spellDurations = durations;
	}
}
