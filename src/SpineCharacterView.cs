/*
 * Wraps one instantiated Spine SkeletonAnimation inside an NGUI hierarchy. Create instantiates a
 * prefab, attaches a DAPUISpineComponent if missing, registers it with a panel, parents and scales
 * it, and records the prefab's position as an offset. Playback works on track 0, and after
 * ApplySetupPose the next Play or Queue first resets to the setup pose. Most calls do nothing
 * without an instance, but SetRotation, SetAlpha, SetParentObject, SetPanel, SetLayer(int),
 * FindBone and GetBonePosition assume Create has run.
 */
using UnityEngine;
using Spine.Unity;

public class SpineCharacterView
{
    private SkeletonAnimation skeletonAnimation;
    private DAPUISpineComponent spineComponent;//unity-ui spine
    private bool isSetupPoseApplied;
    private Vector3 positionOffset = Vector3.zero;
    /// <summary>
    /// Multiplies every SetScale input, so a scale of one becomes (100, 100, 1) on the transform,
    /// with z left unscaled.
    /// </summary>
    private static readonly Vector3 ScaleFactor = new Vector3(100f, 100f, 1f);

    /// <summary>
    /// Release runs first so any previous instance is destroyed before being replaced. SetPanel
    /// needs spineComponent, so it follows the component lookup. The prefab root must carry a
    /// SkeletonAnimation, or the component lookup dereferences null.
    /// </summary>
    public void Create(string prefabPath, UIPanel panel, GameObject parent = null)
    {
        Release();
        GameObject prefab = UiHelper.LoadAsset<GameObject>(prefabPath);
        skeletonAnimation = GameObject.Instantiate(prefab).GetComponent<SkeletonAnimation>();
        spineComponent = skeletonAnimation.GetComponent<DAPUISpineComponent>();
        if (spineComponent == null)
        {
            spineComponent = skeletonAnimation.gameObject.AddComponent<DAPUISpineComponent>();
        }
        SetPanel(panel);
        SetParentObject(parent);
        SetScale(Vector3.one);
        // The prefab asset's root position is kept and added to the local position on every
        // SetPosition.
        positionOffset = prefab.transform.position;
        isSetupPoseApplied = false;
    }
    public void Release()
    {
        if (spineComponent != null)
        {
            // Destroy takes effect at the end of the frame, so the fields are nulled at once to
            // make the guarded methods see no instance immediately.
            GameObject.Destroy(spineComponent);
            spineComponent = null;
        }
        if (skeletonAnimation != null)
        {
            GameObject.Destroy(skeletonAnimation.gameObject);
            skeletonAnimation = null;
        }
    }
    public void PlayAnimation(string animationName, bool loop)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        // Returns the bones to setup pose first, so the single frame posed by ApplySetupPose does
        // not carry into the new animation.
        if (isSetupPoseApplied)
        {
            skeletonAnimation.skeleton.SetToSetupPose();
            isSetupPoseApplied = false;
        }
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, animationName);
        // An unknown name is ignored, leaving the current track playing.
        if (animation != null)
        {
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }
    public void QueueAnimation(string animationName, bool loop)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        if (isSetupPoseApplied)
        {
            skeletonAnimation.skeleton.SetToSetupPose();
            isSetupPoseApplied = false;
        }
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            skeletonAnimation.state.AddAnimation(0, animation, loop, 0f);
        }
    }
    public void ClearTracks()
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        skeletonAnimation.state.ClearTracks();
    }
    public float GetAnimationLength()
    {
        if (skeletonAnimation == null)
        {
            return 0.0f;
        }
        TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            // Reports the AnimationEnd of the entry on track 0, or 0 when the track is empty.
            return trackEntry.AnimationEnd;
        }
        return 0.0f;
    }
    public float GetTrackTime()
    {
        if (skeletonAnimation == null)
        {
            return 0.0f;
        }
        TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            return trackEntry.TrackTime;
        }
        return 0.0f;
    }
    public void ApplySetupPose(string animationName, float time)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // Clears every track, then samples the animation once at the given time with
            // MixBlend.Setup, so the skeleton holds that frame until another animation is played.
            isSetupPoseApplied = true;
            skeletonAnimation.state.ClearTracks();
            animation.Apply(skeletonAnimation.skeleton, 0f, time, false, null, 1f, MixBlend.Setup, TransitionDirection.In);
        }
    }
    public void SetTimeScale(float timeScale)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        skeletonAnimation.state.TimeScale = timeScale;
    }
    public void ApplySkin(string skinName)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        SkeletonContext skin = UiHelper.FindSkin(skeletonAnimation, skinName);
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }
    public void SetScale(Vector3 scale)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        Vector3 localScale = new Vector3(scale.x * ScaleFactor.x, scale.y * ScaleFactor.y, scale.z * ScaleFactor.z);
        skeletonAnimation.transform.localScale = localScale;
    }
    public void SetPosition(Vector3 position)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        skeletonAnimation.transform.position = position;
        // The offset is added in local space after the world position is set. With an offset of
        // (0, -20, 0) under an unscaled parent, the object ends up 20 units below the requested
        // point.
        skeletonAnimation.transform.localPosition += positionOffset;
    }
    public void SetRotation(Quaternion rotation)
    {
        skeletonAnimation.transform.rotation = rotation;
    }
    public void SetAlpha(float alpha)
    {
        skeletonAnimation.skeleton.A = alpha;
    }
    //设置父节点
    public void SetParentObject(GameObject parent)
    {
        if (parent == null)
        {
            // Needs at least one UIRoot. Passing false keeps the local position, rotation and
            // scale unchanged across the reparent.
            skeletonAnimation.transform.SetParent(UIRoot.Instances[0].transform, false);
        }
        else
        {
            skeletonAnimation.transform.SetParent(parent.transform, false);
        }
    }
    public void SetPanel(UIPanel panel)
    {
        spineComponent.RegisterPanel(panel);
        // A null panel falls back to the NGUI layer for the whole hierarchy.
        int layer = (panel != null) ? panel.gameObject.layer : LayerUtility.GetLayer(LayerUtility.LayerKind.NGUI);
        SetLayer(layer);
    }
    public void SetLayer(LayerUtility.LayerKind layerKind)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        TransformHelper.SetLayerRecursively(skeletonAnimation.transform, LayerUtility.GetLayer(layerKind));
    }
    public void SetLayer(int layer)
    {
        TransformHelper.SetLayerRecursively(skeletonAnimation.transform, layer);
    }
    public void SetActive(bool active)
    {
        if (skeletonAnimation == null)
        {
            return;
        }
        skeletonAnimation.gameObject.SetActive(active);
    }
    public bool IsActive()
    {
        if (skeletonAnimation == null)
        {
            return false;
        }
        return skeletonAnimation.gameObject.activeSelf;
    }
    public Bone FindBone(string name)
    {
        return skeletonAnimation.skeleton.FindBone(name);
    }
    public Vector3 GetBonePosition(string boneName)
    {
        Bone bone = FindBone(boneName);
        if (bone != null)
        {
            // Bone WorldX and WorldY are in skeleton space, and TransformPoint converts them
            // through this transform, including its 100x scale. An unrotated bone at (0.5, 1.2)
            // lands 50 and 120 units from the transform position. A missing bone returns the
            // transform position.
            return skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
        }
        return skeletonAnimation.transform.position;
    }
    public bool HasNextAnimation()
    {
        if (skeletonAnimation == null)
        {
            return false;
        }
        TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            // Stays true while an entry is queued after the current one or the current one has not
            // completed.
            return trackEntry.next != null || !trackEntry.IsComplete;
        }
        return false;
    }
}
