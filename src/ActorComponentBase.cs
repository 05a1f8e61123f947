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

	public void ShowDisplay()
	{
		gameObject.SetActive(true);
	}

	public void HideDisplay()
	{
		gameObject.SetActive(false);
	}

	public virtual void OnSkillStartHook()
	{
	}

	public virtual void OnRoundStartHook()
	{
	}
}
