using Spine.Unity;
using UnityEngine;

/// <summary>
/// One Spine layer of a quest actor: loads its prefab, plays motions on it and tells their length.
/// </summary>
public class AnimationPlayer
{
	private GameObject spineObject;
	private SkeletonAnimation skeletonAnimation;

	public void Reset()
	{
		skeletonAnimation = null;
		if (spineObject != null)
		{
			Object.Destroy(spineObject);
			spineObject = null;
		}
	}

	public void SetPlayer(string path)
	{
		Reset();
		GameObject prefab = UiHelper.LoadResource<GameObject>(path);
		if (prefab == null)
			return;
		spineObject = Object.Instantiate(prefab);
		skeletonAnimation = spineObject.GetComponent<SkeletonAnimation>();
	}

	public void SetTransform(Transform parent, bool worldPositionStays)
	{
		if (spineObject != null)
			spineObject.transform.SetParent(parent, worldPositionStays);
	}

	/// <summary>Sets the skin of the given name.</summary>
	public void Set(string skinName)
	{
		var skin = UiHelper.FindSkin(skeletonAnimation, skinName);
		if (skin != null)
			skeletonAnimation.Skeleton.SetSkin(skin);
	}

	public void Play(string animName, bool loop)
	{
		var animation = UiHelper.FindAnimation(skeletonAnimation, animName);
		if (animation != null)
			skeletonAnimation.state.SetAnimation(0, animation, loop);
	}

	public void PlayNext(string animName, bool loop)
	{
		var animation = UiHelper.FindAnimation(skeletonAnimation, animName);
		if (animation != null)
			skeletonAnimation.state.AddAnimation(0, animation, loop, 0.0f);
	}

	/// <summary>World position of the bone named after the anchor, or of the layer itself.</summary>
	public Vector3 GetAnchorPosition(string boneName)
	{
		if (spineObject == null)
			return Vector3.zero;
		var bone = skeletonAnimation != null ? skeletonAnimation.skeleton.FindBone(boneName) : null;
		if (bone != null)
			return spineObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
		return spineObject.transform.position;
	}

	/// <summary>Length of the motion now playing, in seconds.</summary>
	public float GetMaxMotionTime()
	{
		var entry = skeletonAnimation != null ? skeletonAnimation.state.GetCurrent(0) : null;
		return entry != null ? entry.AnimationEnd : 0.0f;
	}
}
