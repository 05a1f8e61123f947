/*
 * Keeps a looping base "idle" clip on layer 0 and, at random intervals, cross-fades one of the
 * other clips whose names start with "idle" on layer 1 of the first Animation found on this object
 * or its children. Start collects those clips and removes the component when there is nothing to
 * play. Update then starts the next variant whenever the scheduled time has passed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 안의 모든 애니메이션들을 랜덤으로 재생
/// </summary>
[AddComponentMenu("NGUI/Examples/Play Idle Animations")]
public class PlayIdleAnimations : MonoBehaviour
{
    Animation mAnim;
    AnimationClip mIdle;
    /// <summary>
    /// Time.time at which the next variant may start; the initial 0 makes one play on the first
    /// Update.
    /// </summary>
    float mNextPlayTime = 0f;
    int mLastIndex = 0;
    List<AnimationClip> mNormal = new List<AnimationClip>();

    void Start()
    {
        mAnim = GetComponentInChildren<Animation>();

        if (mAnim == null)
        {
            Debug.LogWarning(ActivationHelper.GetHierarchyPath(gameObject) + " has no Animation component");
            Destroy(this);
            return;
        }

        foreach (AnimationState state in mAnim)
        {
            if (state.clip.name == "idle")
            {
                state.layer = 0;
                mIdle = state.clip;
                mAnim.Play(this.mIdle.name);
            }
            else if (state.clip.name.StartsWith("idle"))
            {
                state.layer = 1;
                mNormal.Add(state.clip);
            }
        }

        if (mNormal.Count == 0)
        {
            Destroy(this);
        }
    }
    
    void Update()
    {
        if (mNextPlayTime < Time.time)
        {
            if (mNormal.Count == 1)
            {
                AnimationClip clip = mNormal[0];
                // With only one variant, it waits for the clip to end plus 5–15 s, longer than the
                // 2–8 s used when several variants alternate.
                mNextPlayTime = Time.time + clip.length + UnityEngine.Random.Range(5f, 15f);
                mAnim.CrossFade(clip.name);
            }
            else
            {
                int rand = UnityEngine.Random.Range(0, mNormal.Count - 1);
                // Avoids playing the same variant twice in a row by stepping to the next index and
                // wrapping to 0; for example, with 3 clips and a last index of 1, a roll of 1
                // becomes 2.
                if (mLastIndex == rand)
                {
                    rand++;
                    if (rand >= mNormal.Count) rand = 0;
                }
                mLastIndex = rand;
                AnimationClip clip = mNormal[rand];
                mNextPlayTime = Time.time + clip.length + UnityEngine.Random.Range(2f, 8f);
                mAnim.CrossFade(clip.name);
            }
        }
    }
}
