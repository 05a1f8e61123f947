/*
 * Plays a Spine animation on this object's SkeletonAnimation and hides the object when the effect
 * ends. PlayAnimation picks one of two endings. With a positive delay, Update counts lifeTime down
 * each frame and calls Stop once it reaches zero. With a zero or negative delay, a Complete
 * handler on the animation state deactivates the object instead. Show reactivates the object and
 * clears the countdown, and the other methods expose bones, slots, skins and the transform.
 */
using UnityEngine;
using Spine.Unity;

public class EffectComponent : MonoBehaviour
{
	public enum EffectKind
	{
		Cast,
		Fire,
		Shot,
		Global
	}

	public string dataName { get; set; }
	public EffectKind effectType { get; set; }
	public float lifeTime { get; private set; }
	public bool isLoop { get; private set; }
	public bool isActive { get { return gameObject.activeSelf; } }

	SkeletonAnimation skeleton;

	void Awake()
	{
		skeleton = GetComponent<SkeletonAnimation>();
	}

	void Update()
	{
		// Zero or negative lifeTime means no countdown is running, so the object stays active
		// until Stop or the Complete handler hides it.
		if(0f < lifeTime)
		{
			lifeTime -= Time.deltaTime;
			if(lifeTime <= 0f)
			{
				Stop();
			}
		}
	}

	public void PlayAnimation(string inName, bool inIsLoop, float inDelay)
	{
		AnimationLibrary.Animation anim = UiHelper.FindSpineAnimation(skeleton, inName);
		if(anim != null)
		{
			skeleton.state.SetAnimation(0, anim, inIsLoop);
		}

		isLoop = inIsLoop;
		lifeTime = inDelay;

		// Removing the handler before any add keeps it subscribed at most once across repeated
		// calls. For example, a call with delay 2 after one with delay 0 leaves it unsubscribed,
		// so only the countdown ends the effect.
		skeleton.state.Complete -= HandleAnimComplete;
		if(lifeTime <= 0f)
		{
			skeleton.state.Complete += HandleAnimComplete;
		}
	}

	public float GetAnimationEnd()
	{
		TrackEntry current = skeleton.state.GetCurrent(0);
		if(current != null)
		{
			return current.AnimationEnd;
		}
		return 0f;
	}

	public bool HasAnimation()
	{
		return skeleton.state.GetCurrent(0) != null;
	}

	public void ResetBone(string inSkinName)
	{
		SkeletonContext skin = UiHelper.FindSpineSkin(skeleton, inSkinName);
		if(skin != null)
		{
			skeleton.Skeleton.SetSkin(skin);
		}
	}

	public SpineRuntime.Slot FindSlot(string inSlotName)
	{
		return skeleton.skeleton.FindSlot(inSlotName);
	}

	public Bone FindBone(string inBoneName)
	{
		return skeleton.skeleton.FindBone(inBoneName);
	}

	public Vector3 GetBoneWorldPosition(string inBoneName)
	{
		Bone bone = FindBone(inBoneName);
		if(bone != null)
		{
			// Bone world coordinates are in the skeleton's own space, so they are mapped through
			// this transform. A missing bone falls back to the object's position.
			return transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0));
		}
		return transform.position;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		lifeTime = 0f;
	}

	public void Stop()
	{
		skeleton.state.ClearTracks();
		gameObject.SetActive(false);
	}

	public void SetParent(Transform inParent, bool inUseWorldPos)
	{
		gameObject.transform.SetParent(inParent, inUseWorldPos);
	}

	public void SetPosition(Vector3 inWorldPosition)
	{
		transform.position = inWorldPosition;
	}

	public void SetRotation(Quaternion inRotation)
	{
		transform.rotation = inRotation;
	}

	public void SetLocalScale(Vector3 inScale) { SetScale(inScale); }

	public void SetScale(Vector3 inScale)
	{
		transform.localScale = inScale;
	}

	void HandleAnimComplete(TrackEntry trackEntry)
	{
		HandleAnimComplete();
	}

	void HandleAnimComplete()
	{
		gameObject.SetActive(false);
	}
}
