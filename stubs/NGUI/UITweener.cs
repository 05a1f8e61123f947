// Stand-in for NGUI's UITweener: runs a tween from 0 to 1 (or back) over game time, applies it, then calls onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	int mDirection = 1;
	bool mStarted;
	float mWait;

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; if (mWait > 0f) return; dt = -mWait; }
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? dt / duration : 1f) * mDirection);
		OnUpdate(mFactor);
		if (mFactor > 0f && mFactor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		mStarted = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0f : 1f;
		OnUpdate(mFactor);
	}

	// Starts a fresh tween of type T on go.
	protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
	{
		T tw = ActivationHelper.GetOrAdd<T>(go);
		tw.duration = duration;
		tw.delay = delay;
		tw.mFactor = 0f;
		tw.onFinished.Clear();
		tw.Play(true);
		return tw;
	}
}
