/*
 * Manages one Spine effect instance loaded from the battle data's upgrade step path, with
 * animations on track 0, a skin chosen by step number, and placement offset by the prefab's own
 * position. Create must succeed before any member other than Release and SetStepSkin is used. It
 * has no completion handler, so the object stays shown until Hide or Deactivate is called.
 */
using UnityEngine;
using Spine.Unity;
using PELRINEX.Libs;


public class UpgradeStep
{
	private GameObject fxObject;
	private SkeletonAnimation skeletonAnimation;

	private Vector3 basePosition = Vector3.zero;

	public bool isActive { get; private set; }

	public bool isDisplay { get; private set; }

	public void Create()
	{
		Release();

		BattleScriptable pData = PELRINEXScriptableManager.Instance.GetBattleScriptable();
		if (pData == null)
		{
			// Without battle data nothing is created and no error is reported, unlike the
			// empty-path case below.
			return;
		}

		string resourceKey = pData.CompanionUpgradeStepPath;
		if (string.IsNullOrEmpty(resourceKey))
		{
			string message = string.Format("리소스 경로가 없습니다");
			ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
			return;
		}

		GameObject pResource = UiHelper.LoadResource<GameObject>(resourceKey);
		fxObject = Object.Instantiate(pResource) as GameObject;

		skeletonAnimation = fxObject.GetComponent<SkeletonAnimation>();

		// Stores the prefab's position as an offset for SetLocalPosition; a prefab at (0,0.5,0)
		// placed at (1,0,0) lands at (1,0.5,0).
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

	public void SetAnimation(string animationName, bool loop)
	{
		AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
		if (action != null)
		{
			skeletonAnimation.state.SetAnimation(0, action, loop);
		}
	}

	public void PlayAnimation(string animationName, bool loop) => SetAnimation(animationName, loop);
	public void QueueAnimation(string animationName, bool loop) => AddAnimation(animationName, loop);

	public void AddAnimation(string animationName, bool loop)
	{
		AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
		if (action != null)
		{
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

		// A finished entry still counts as playing while another is queued behind it.
		return pEntry.Next != null || !pEntry.IsComplete;
	}

	public void SetStepSkin(int step)
	{
		// This is the only member that checks for a missing skeleton, so calling it before Create
		// or after Release does nothing.
		if (skeletonAnimation == null)
		{
			return;
		}

		// Skins are named by the step number as text, so step 3 looks up the skin named 3; an
		// unknown step keeps the current skin.
		SkeletonContext pSkin = UiHelper.FindSpineSkin(skeletonAnimation, step.ToString());
		if (pSkin != null)
		{
			skeletonAnimation.Skeleton.SetSkin(pSkin);
		}
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		fxObject.transform.SetParent(parent, worldPositionStays);
	}

	public void SetLocalPosition(Vector3 position)
	{
		fxObject.transform.localPosition = position + basePosition;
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
}
