/*
 * Drives a Spine SkeletonAnimation on the same object for effects played on track 0. Animations
 * and skins are looked up by name through UiHelper, and the call is skipped when the name is not
 * found. Awake caches the skeleton component that every other method uses, so none of them works
 * before Awake has run. Show activates the object and resets lifeTime to zero, while Hide clears
 * every track before deactivating. The transform helpers reparent the object, set world position
 * and rotation, and set local scale.
 */
using UnityEngine;
using Spine.Unity;

public class UltimateSkillAbleFxComponent : MonoBehaviour
{
    private SkeletonAnimation m_SkeletonAnimationComponent = null;
    public string dataName { get; set; }
    public float lifeTime { get; private set; }
    public bool isLoop { get; private set; }

    public bool isActive
    {
        get { return this.gameObject.activeSelf; }
    }

    private void Awake()
    {
        m_SkeletonAnimationComponent = GetComponent<SkeletonAnimation>();
    }
    public void PlayAnimation(string animName, bool bIsLoop, float delay)
    {
        var animation = UiHelper.FindSpineAnimation(m_SkeletonAnimationComponent, animName);
        if (animation != null)
        {
            // SetAnimation replaces whatever is playing on track 0 at once.
            m_SkeletonAnimationComponent.state.SetAnimation(0, animation, bIsLoop);
        }
    }

    public void QueueAnimation(string animName, bool bIsLoop)
    {
        var animation = UiHelper.FindSpineAnimation(m_SkeletonAnimationComponent, animName);
        if (animation != null)
        {
            // AddAnimation queues the clip after the current entry on track 0 with no extra delay.
            m_SkeletonAnimationComponent.state.AddAnimation(0, animation, bIsLoop, 0f);
        }
    }

    public float GetAnimationEndTime()
    {
        var track = m_SkeletonAnimationComponent.state.GetCurrent(0);
        if (track != null)
        {
            // Returns the current entry's AnimationEnd, or 0 when track 0 is empty.
            return track.AnimationEnd;
        }

        return 0.0f;
    }

    public bool HasActiveAnimation()
    {
        return m_SkeletonAnimationComponent.state.GetCurrent(0) == null ? false : true;
    }

    public void SetSkin(string skinName)
    {
        var skin = UiHelper.FindSpineSkin(m_SkeletonAnimationComponent, skinName);
        if (skin != null)
        {
            m_SkeletonAnimationComponent.Skeleton.SetSkin(skin);
        }
    }

    public SpineRuntime.Slot FindSlot(string strSlotName)
    {
        return m_SkeletonAnimationComponent.skeleton.FindSlot(strSlotName);
    }
    public Bone FindBone(string strBoneName)
    {
        return m_SkeletonAnimationComponent.skeleton.FindBone(strBoneName);
    }

    public Vector3 GetBoneWorldPosition(string strBoneName)
    {
        Bone bone = this.FindBone(strBoneName);
        if (bone != null)
        {
            // Bone world coordinates are in skeleton space and are converted to world space
            // through this transform. A missing bone falls back to the object's own position.
            return this.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
        }

        return this.transform.position;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        lifeTime = 0.0f;
    }

    public void Hide()
    {
        m_SkeletonAnimationComponent.state.ClearTracks();
        this.gameObject.SetActive(false);
    }

    public void AttachTo(Transform parentTransform, bool bWorldPositionStays)
    {
        this.gameObject.transform.SetParent(parentTransform, bWorldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        this.transform.position = position;
    }

    public void SetRotation(Quaternion rotate)
    {
        this.transform.rotation = rotate;
    }

    public void SetScale(Vector3 localScale)
    {
        this.transform.localScale = localScale;
    }

    /// <summary>
    /// Deactivates the object without clearing tracks, unlike Hide.
    /// </summary>
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        Deactivate();
    }

    private void Deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
