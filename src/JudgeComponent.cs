using Spine.Unity;
using UnityEngine;

/// <summary>
/// Pooled judgement mark shown over a hit actor; it hides itself when its animation completes.
/// </summary>
public class JudgeComponent : MonoBehaviour
{
	private SkeletonAnimation skeleton;

	public bool isActive { get { return gameObject.activeSelf; } }

	private void Awake()
	{
		skeleton = GetComponent<SkeletonAnimation>();
	}

	public void SetJudgement(CombatJudgement judgement)
	{
		if (skeleton == null)
		{
			Hide();
			return;
		}
		skeleton.state.Complete -= OnComplete;
		skeleton.state.Complete += OnComplete;
		skeleton.state.SetAnimation(0, judgement.ToString(), false);
	}

	private void OnComplete(TrackEntry entry)
	{
		skeleton.state.Complete -= OnComplete;
		Hide();
	}

	public void SetParentTransform(Transform parent, bool worldPositionStays)
	{
		transform.SetParent(parent, worldPositionStays);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void SetLocalScale(Vector3 scale)
	{
		transform.localScale = scale;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
