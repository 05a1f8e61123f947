/*
 * Manages one Spine effect instance loaded from the battle data's awaken effect path. Create loads
 * it, instantiates it and subscribes to animation completion, the animation methods drive track 0,
 * and the transform and bone helpers place it in the scene. isActive and isDisplay are tracked
 * separately: Hide and the completion handler clear only isDisplay, while Deactivate clears both.
 * Create must succeed before any member other than Release is called, since they all dereference
 * fxObject or skeletonAnimation.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("이름 변경")]
public class AwakenFxView
{
	private GameObject fxObject;
	private SkeletonAnimation skeletonAnimation;

	private Vector3 basePosition = Vector3.zero;

	public bool isActive { get; private set; }

	public bool isDisplay { get; private set; }

	public void Create()
	{
		// Destroys any earlier instance so repeated Create calls leave only one effect object.
		Release();

		BattleScriptable pData = PELRINEXScriptableManager.Instance.GetBattleScriptable();
		if (pData == null)
		{
			return;
		}

		string resourceKey = pData.CompanionAwakenFxPath;
		if (string.IsNullOrEmpty(resourceKey))
		{
			string message = string.Format("리소스 경로가 없습니다");
			ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
			return;
		}

		GameObject pResource = UiHelper.LoadResource<GameObject>(resourceKey);
		fxObject = Object.Instantiate(pResource) as GameObject;

		skeletonAnimation = fxObject.GetComponent<SkeletonAnimation>();
		// With this subscription, a non-looping animation with nothing queued behind it hides the
		// object on its own.
		skeletonAnimation.state.Complete += OnAnimationComplete;

		// Keeps the prefab's own position as an offset that SetLocalPosition adds to every
		// placement; a prefab at (0,1,0) placed at (2,0,0) ends up at (2,1,0).
		basePosition = pResource.transform.position;
	}

	public void Release()
	{
		skeletonAnimation = null;

		if (fxObject != null)
		{
			Object.Destroy(fxObject);
			fxObject = null;
		}
	}

	public void PlayAnimation(string animationName, bool loop) { SetAnimation(animationName, loop); }
	public void ShowDisplay() { Show(); }

	public void SetAnimation(string animationName, bool loop)
	{
		AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
		if (action != null)
		{
			skeletonAnimation.state.SetAnimation(0, action, loop);
		}
	}

	public void AddAnimation(string animationName, bool loop)
	{
		AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
		if (action != null)
		{
			// Queues the animation on track 0 behind the current entry with no extra delay.
			skeletonAnimation.state.AddAnimation(0, action, loop, 0f);
		}
	}

	public float GetAnimationEnd()
	{
		TrackEntry pEntry = skeletonAnimation.state.GetCurrent(0);
		if (pEntry != null)
		{
			return pEntry.AnimationEnd;
		}

		return 0.0f;
	}

	public bool IsPlaying()
	{
		TrackEntry pEntry = skeletonAnimation.state.GetCurrent(0);
		if (pEntry == null)
		{
			return false;
		}

		// A finished entry still counts as playing while another is queued behind it, so a chain
		// reads as playing until its last entry completes.
		return pEntry.Next != null || !pEntry.IsComplete;
	}

	public void SetAlpha(float alpha)
	{
		skeletonAnimation.skeleton.A = alpha;
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		fxObject.transform.SetParent(parent, worldPositionStays);
	}

	public void SetLocalPosition(Vector3 position)
	{
		fxObject.transform.localPosition = position + basePosition;
	}

	public SpineRuntime.Slot FindSlot(string slotName)
	{
		return skeletonAnimation.skeleton.FindSlot(slotName);
	}

	public Bone FindBone(string boneName)
	{
		return skeletonAnimation.skeleton.FindBone(boneName);
	}

	public Vector3 GetBonePosition(string boneName)
	{
		Bone pBone = FindBone(boneName);
		if (pBone != null)
		{
			return fxObject.transform.TransformPoint(new Vector3(pBone.WorldX, pBone.WorldY, 0.0f));
		}

		return fxObject.transform.position;
	}

	public Quaternion GetBoneRotation(string boneName)
	{
		Bone pBone = FindBone(boneName);
		if (pBone != null)
		{
			// Turns the object's rotation by the bone angle, in degrees, about its forward axis.
			return Quaternion.AngleAxis(pBone.Rotation, fxObject.transform.forward) * fxObject.transform.rotation;
		}

		return fxObject.transform.rotation;
	}

	public Transform GetTransform()
	{
		return fxObject.transform;
	}

	public void Activate()
	{
		fxObject.SetActive(true);

		isActive = true;
		isDisplay = true;
	}

	public void Deactivate()
	{
		// Clearing the tracks means a later Activate shows no animation until one is set again.
		skeletonAnimation.state.ClearTracks();

		fxObject.SetActive(false);

		isActive = false;
		isDisplay = false;
	}

	public void Show()
	{
		fxObject.SetActive(true);

		isDisplay = true;
	}

	public void Hide()
	{
		fxObject.SetActive(false);

		isDisplay = false;
	}

	private void OnAnimationComplete(TrackEntry pEntry)
	{
		// Looping entries and entries with a successor are skipped, so only the last entry of a
		// chain hides the effect.
		if (pEntry.Loop || pEntry.Next != null)
		{
			return;
		}

		Finish();
	}

	/// <summary>
	/// Hides without clearing isActive, so the effect still counts as active after a one-shot
	/// animation ends.
	/// </summary>
	private void Finish()
	{
		fxObject.SetActive(false);

		isDisplay = false;
	}
}
