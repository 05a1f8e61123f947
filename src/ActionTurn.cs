/*
 * Owns one marker object built from the CompanionTurnPath prefab of the battle scriptable, and
 * drives its Spine animation on track 0. Setup must come first: it destroys any earlier object,
 * records the actor type and instantiates the prefab. Visibility has two layers, isActive for
 * whether the marker is in use and isDisplay for whether it is drawn. Unload destroys the object
 * so that a later Setup starts fresh.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Pooled turn marker shown over the actor whose turn it is, one pool per actor type.
/// </summary>
public class ActionTurn
{
	private GameObject spineObject;
	private SkeletonAnimation skeletonAnimation;

	public CompanionActor.ActorType actorType { get; private set; }

	public bool isActive { get; private set; }

	public bool isDisplay { get; private set; }

	public void Setup(CompanionActor.ActorType type)
	{
		// Setup can be called again, because the previous object is destroyed first.
		Unload();
		actorType = type;
		var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
		GameObject prefab = battleScriptable != null ? UiHelper.LoadResource<GameObject>(battleScriptable.CompanionTurnPath) : null;
		// When there is no battle scriptable or no prefab can be loaded, an empty GameObject named
		// ActionTurn is created instead; that object has no SkeletonAnimation.
		spineObject = prefab != null ? Object.Instantiate(prefab) : new GameObject("ActionTurn");
		skeletonAnimation = spineObject.GetComponent<SkeletonAnimation>();
	}

	public void Show()
	{
		isActive = true;
		ShowDisplay();
	}

	public void Hide()
	{
		isActive = false;
		HideDisplay();
	}

	/// <summary>
	/// Changes only what is drawn and leaves isActive as it is, so a marker can be hidden for a
	/// while without losing its turn.
	/// </summary>
	public void ShowDisplay()
	{
		isDisplay = true;
		if (spineObject != null)
			spineObject.SetActive(true);
	}

	public void HideDisplay()
	{
		isDisplay = false;
		if (spineObject != null)
			spineObject.SetActive(false);
	}

	public void PlayAnimation(string animName, bool loop)
	{
		var animation = UiHelper.FindAnimation(skeletonAnimation, animName);
		if (animation != null)
			skeletonAnimation.state.SetAnimation(0, animation, loop);
	}

	/// <summary>
	/// Queues the animation after the current track 0 entry with no delay, whereas PlayAnimation
	/// replaces that entry.
	/// </summary>
	public void QueueAnimation(string animName, bool loop)
	{
		var animation = UiHelper.FindAnimation(skeletonAnimation, animName);
		if (animation != null)
			skeletonAnimation.state.AddAnimation(0, animation, loop, 0.0f);
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		if (spineObject != null)
			spineObject.transform.SetParent(parent, worldPositionStays);
	}

	public void SetLocalOffset(Vector3 offset)
	{
		if (spineObject != null)
			spineObject.transform.localPosition = offset;
	}

	public void Unload()
	{
		skeletonAnimation = null;
		if (spineObject != null)
		{
			Object.Destroy(spineObject);
			spineObject = null;
		}
	}
}
