/*
 * Plays full-screen Spine animations on track 0 of a SkeletonAnimation cached in Awake. It has no
 * lifetime or completion handling, so the object stays active until Stop is called. PlayAnimation
 * replaces the current entry and QueueAnimation appends after it. The remaining methods read bones
 * and slots or move and parent the transform.
 */
using UnityEngine;
using Spine.Unity;

public class MiseensceneScreenComponent : MonoBehaviour
{
    public enum MiseensceneScreenType
    {
        MagicHide,

        ManagerHide,
    }

    SkeletonAnimation miseensceneScreenSkeletonAnimation;

    public MiseensceneScreenType miseensceneScreenType { get; set; }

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
        miseensceneScreenSkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    public void PlayAnimation(string p_AnimationName, bool p_Loop)
    {
        AnimationLibrary.Animation l_Animation = UiHelper.FindSpineAnimation(miseensceneScreenSkeletonAnimation, p_AnimationName);

        if (l_Animation != null)
            miseensceneScreenSkeletonAnimation.state.SetAnimation(0, l_Animation, p_Loop);

        // Set even when the name is not found. After a QueueAnimation call it holds that call's
        // flag, not the running entry's.
        isLoop = p_Loop;
    }

    public void QueueAnimation(string p_AnimationName, bool p_Bool)
    {
        AnimationLibrary.Animation l_Animation = UiHelper.FindSpineAnimation(miseensceneScreenSkeletonAnimation, p_AnimationName);

        if (l_Animation != null)
                miseensceneScreenSkeletonAnimation.state.AddAnimation(0, l_Animation, p_Bool, 0.0f);

        isLoop = p_Bool;
    }

    public float GetAnimationEnd()
    {
        TrackEntry l_Track = miseensceneScreenSkeletonAnimation.state.GetCurrent(0);
        // Returns 0 when track 0 is empty, for example after Stop.
        if (l_Track != null)
            return l_Track.AnimationEnd;
        return 0.0f;
    }

    public bool HasActiveTrack()
    {
        return miseensceneScreenSkeletonAnimation.state.GetCurrent(0) != null;
    }

    public void SetSkin(string p_SkinName)
    {
        SkeletonContext l_Skin = UiHelper.FindSpineSkin(miseensceneScreenSkeletonAnimation, p_SkinName);

        if (l_Skin != null)
            miseensceneScreenSkeletonAnimation.Skeleton.SetSkin(l_Skin);
    }

    public SpineRuntime.Slot FindSlot(string p_SlotName)
    {
        return miseensceneScreenSkeletonAnimation.skeleton.FindSlot(p_SlotName);
    }

    public Bone FindBone(string p_BoneName)
    {
        return miseensceneScreenSkeletonAnimation.skeleton.FindBone(p_BoneName);
    }

    public Vector3 GetBonePosition(string p_BoneName)
    {
        Bone l_Bone = FindBone(p_BoneName);
        // Bone WorldX and WorldY are in skeleton space, so TransformPoint converts them to world
        // space. A missing bone falls back to the object's own position.
        return (l_Bone != null)
            ? transform.TransformPoint(new Vector3(l_Bone.WorldX, l_Bone.WorldY, 0.0f))
            : transform.position;
    }

    // 상태변경 코드
    public void Show()
    {
        gameObject.SetActive(true);
    }

    // 상태변경 코드
    public void Stop()
    {
        // Tracks are cleared before deactivating so a later Show starts with no leftover
        // animation.
        miseensceneScreenSkeletonAnimation.state.ClearTracks();
        gameObject.SetActive(false);
    }

    // 상태변경 코드
    public void AttachToParent(Transform p_Parent, bool p_KeepTransform)
    {
        // p_KeepTransform is Unity's worldPositionStays: true keeps the world pose, false keeps
        // the local values under the new parent.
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

    private void HideForComple()
    {
        gameObject.SetActive(false);
    }
}
