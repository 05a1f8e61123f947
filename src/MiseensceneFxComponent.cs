/*
 * Drives one Spine effect object: PlayAnimation sets track 0 and chooses how the effect ends,
 * Update counts a timed lifetime down, and Stop or the Complete handler hides the GameObject.
 * Every method except Update goes through the SkeletonAnimation cached in Awake, so calls must
 * come after Awake. Show resets the timer, so it belongs before PlayAnimation when a timed
 * lifetime is wanted.
 */
using UnityEngine;
using Spine.Unity;

public class MiseensceneFxComponent : MonoBehaviour
{
    public enum MiseensceneFxType
    {
        ActorUltimateSkillStart,
    }

    SkeletonAnimation miseensceneFxSkeletonAnimation;

    public MiseensceneFxType miseensceneFxType { get; set; }

    public float lifeTime { get; private set; }

    public bool isLoop { get; private set; }

    public bool isActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    private void Awake()
    {
        miseensceneFxSkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    private void Update()
    {
        // Only a positive lifetime counts down, and zero leaves ending to the Complete event
        // instead. With 1.5 and frames of 0.5 s, the third frame reaches 0 and calls Stop.
        if (lifeTime > 0.0f)
        {
            lifeTime -= Time.deltaTime;

            if (lifeTime <= 0.0f)
                Stop();
        }
    }

    public void PlayAnimation(string p_AnimationName, bool p_Loop, float p_LifeTime)
    {
        AnimationLibrary.Animation l_Animation = UiHelper.FindSpineAnimation(miseensceneFxSkeletonAnimation, p_AnimationName);

        if (l_Animation != null)
            miseensceneFxSkeletonAnimation.state.SetAnimation(0, l_Animation, p_Loop);

        isLoop = p_Loop;
        // isLoop and lifeTime are stored even when the name is not found and track 0 keeps its old
        // entry.
        lifeTime = p_LifeTime;

        // Unsubscribing first keeps repeated PlayAnimation calls from stacking the handler. It is
        // then added back only for untimed playback, where completion hides the object.
        miseensceneFxSkeletonAnimation.state.Complete -= MiseensceneFxCompleted;

        if (lifeTime <= 0.0f)
            miseensceneFxSkeletonAnimation.state.Complete += MiseensceneFxCompleted;
    }

    public float GetAnimationEnd()
    {
        TrackEntry l_Track = miseensceneFxSkeletonAnimation.state.GetCurrent(0);
        if (l_Track != null)
            return l_Track.AnimationEnd;
        return 0.0f;
    }

    public bool HasActiveTrack()
    {
        return miseensceneFxSkeletonAnimation.state.GetCurrent(0) != null;
    }

    public void SetSkin(string p_SkinName)
    {
        SkeletonContext l_Skin = UiHelper.FindSpineSkin(miseensceneFxSkeletonAnimation, p_SkinName);

        if (l_Skin != null)
            miseensceneFxSkeletonAnimation.Skeleton.SetSkin(l_Skin);
    }

    public SpineRuntime.Slot FindSlot(string p_SlotName)
    {
        return miseensceneFxSkeletonAnimation.skeleton.FindSlot(p_SlotName);
    }

    public Bone FindBone(string p_BoneName)
    {
        return miseensceneFxSkeletonAnimation.skeleton.FindBone(p_BoneName);
    }

    public Vector3 GetBonePosition(string p_BoneName)
    {
        Bone l_Bone = FindBone(p_BoneName);
        return (l_Bone != null)
            ? transform.TransformPoint(new Vector3(l_Bone.WorldX, l_Bone.WorldY, 0.0f))
            : transform.position;
    }

    // 상태변경 코드
    public void Show()
    {
        gameObject.SetActive(true);
        // Clears any pending countdown, so a lifetime set before Show is dropped and the effect
        // stays visible.
        lifeTime = 0.0f;
    }

    // 상태변경 코드
    public void Stop()
    {
        // Clearing tracks before deactivating makes HasActiveTrack false and GetAnimationEnd
        // return 0 afterwards.
        miseensceneFxSkeletonAnimation.state.ClearTracks();
        gameObject.SetActive(false);
    }

    // 상태변경 코드
    public void AttachToParent(Transform p_Parent, bool p_KeepTransform)
    {
        gameObject.transform.SetParent(p_Parent, p_KeepTransform);
    }

    public void SetPosition(Vector3 p_Position)
    {
        transform.position = p_Position;
    }

    public void SetRotation(Quaternion p_Rotation)
    {
        transform.rotation = p_Rotation;
    }

    public void SetScale(Vector3 p_Scale)
    {
        transform.localScale = p_Scale;
    }

    private void MiseensceneFxCompleted(TrackEntry p_TE)
    {
        HideForComple();
    }

    private void HideForComple()
    {
        // Unlike Stop, this leaves the tracks in place.
        gameObject.SetActive(false);
    }
}
