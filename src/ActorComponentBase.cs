using UnityEngine;

/// <summary>
/// Base of the pooled widgets that follow a battle actor (HP and action stamina gauges, stun mark).
/// </summary>
public abstract class ActorComponentBase : MonoBehaviour
{
	public BattleGauge componentType;

	public bool isActive { get { return gameObject.activeSelf; } }

	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void AttachTo(Transform parent, bool worldPositionStays)
	{
		transform.SetParent(parent, worldPositionStays);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	// Shown or hidden on screen; a hidden widget stays active (it keeps its pool slot and animates).
	public bool isDisplay { get; private set; } = true;

	public void ShowDisplay()
	{
		isDisplay = true;
	}

	public void HideDisplay()
	{
		isDisplay = false;
	}

	public virtual void OnSkillStartHook()
	{
	}

	public virtual void OnRoundStartHook()
	{
	}
}
