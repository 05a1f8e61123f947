/*
 * Wraps one instantiated Spine skeleton prefab for a battle companion. Setup chooses a resource
 * path from the actor type, destroys any previous instance, instantiates the prefab, caches its
 * SkeletonAnimation and records the prefab's position as a base offset. The other members drive
 * animation on track 0, swap skins, place the instance and read bone positions. Most of them
 * dereference the instance or the skeleton directly, so Setup must have succeeded first. Show and
 * Hide change both isActive and isDisplay, while ShowDisplay and HideDisplay only change
 * visibility.
 */
using System;
using UnityEngine;
using PELRINEX.Libs;
using Spine.Unity;

public class CompanionView
{
    #region Obfuscation Block

    /// <summary>
    /// Null until Setup succeeds, and null again after Release.
    /// </summary>
    private GameObject instance = null;
    private SkeletonAnimation skeletonAnimation = null;

    /// <summary>
    /// The prefab's own position, added to every offset passed to SetLocalOffset.
    /// </summary>
    private Vector3 baseOffset = Vector3.zero;

    #endregion Obfuscation Block

    public CompanionView() { }

    #region 변수

    public int companionIndex { get; private set; }
    public CompanionActor.ActorType actorType { get; private set; }
    public bool isAlly { get; private set; }
    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }
    #endregion 변수

    #region Init
    /// <summary>
    /// (companionIdx : 동료 IDX)
    /// </summary>
    public void Setup(int companionIdx, CompanionActor.ActorType type)
    {
        // Destroys any earlier instance so that calling Setup again replaces it.
        Release();

        // Stored even when the path lookup fails and the method returns early with no instance.
        companionIndex = companionIdx;
        actorType = type;

        var path = string.Empty;

        // Ally and Enemy share the card resource kind keyed by title, while Boss uses the boss
        // kind keyed by name. Any other type leaves the path empty and reaches the error branch.
        switch(type)
        {
            case CompanionActor.ActorType.Ally:
                {
                    path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionBattleCardSpineDataName, Companion.GetCompanionTitle(companionIdx));
                }
                break;

            case CompanionActor.ActorType.Enemy:
                {
                    path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionBattleCardSpineDataName, Companion.GetCompanionTitle(companionIdx));
                }
                break;
                
            case CompanionActor.ActorType.Boss:
                {
                    path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionBattleBossSpineDataName, Companion.GetCompanionName(companionIdx));
                }
                break;
        }

        if (string.IsNullOrEmpty(path) == true)
        {
            var message = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(path);

        instance = UnityEngine.Object.Instantiate(prefab);
        skeletonAnimation = instance.GetComponent<SkeletonAnimation>();
        baseOffset = prefab.transform.position;
    }
    #endregion Init

    public void Release()
    {
        skeletonAnimation = null;
        if (instance != null)
        {
            UnityEngine.Object.Destroy(instance);
            instance = null;
        }
    }

    /// <summary>
    /// Replaces whatever is playing on track 0 right away. An animation name that is not found does
    /// nothing.
    /// </summary>
    public void PlayAnimation(string animationName, bool loop)
    {
        var animation = UiHelper.FindAnimation(skeletonAnimation, animationName);

        if (animation != null)
        {
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }

    /// <summary>
    /// Queues the animation behind the current entry on track 0 instead of interrupting it.
    /// </summary>
    public void QueueAnimation(string animationName, bool loop)
    {
        var animation = UiHelper.FindAnimation(skeletonAnimation, animationName);

        if (animation != null)
        {
            skeletonAnimation.state.AddAnimation(0, animation, loop, 0f);
        }
    }

    /// <summary>
    /// Returns 0 when track 0 has nothing playing.
    /// </summary>
    public float GetAnimationEnd()
    {
        var trackEntry = skeletonAnimation.state.GetCurrent(0);

        if (trackEntry != null)
        {
            return trackEntry.AnimationEnd;
        }
        return 0f;
    }

    /// <summary>
    /// Reports true while another entry is queued after the current one or the current one has not
    /// completed. Unlike most members, it tolerates a missing skeleton.
    /// </summary>
    public bool IsAnimating()
    {
        if(skeletonAnimation == null)
        {
            return false;
        }

        var trackEntry = skeletonAnimation.state.GetCurrent(0);

        if (trackEntry != null)
        {
            return trackEntry.next != null || trackEntry.IsComplete == false;
        }
        return false;
    }

    public void ClearAnimations()
    {
        skeletonAnimation.state.ClearTracks();
    }

    /// <summary>
    /// Uses the element's enum name as the skin name. If no skin matches, the current skin stays.
    /// </summary>
    public void ApplySkin(ElementType element)
    {
        var skin = UiHelper.FindSkin(skeletonAnimation, element.ToString());

        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void ApplyLevelSkin(int level)
    {
        // Integer division groups levels in threes: levels 0 to 2 give tier 0, 3 to 5 give tier 1,
        // and 7 gives tier 2.
        var skinLevel = level / 3;
        var skinName = string.Format(EffectNames.TierFormat, skinLevel);

        var skin = UiHelper.FindSkin(skeletonAnimation, skinName);
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void SetAlpha(float alpha) 
    {
        skeletonAnimation.skeleton.A = alpha;
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        instance.transform.SetParent(parent, worldPositionStays);
    }

    public void SetLocalOffset(Vector3 offset)
    {
        // For example, a base of (0,1,0) and an offset of (2,0,0) place the instance at local
        // (2,1,0).
        instance.transform.localPosition = offset + baseOffset;
    }

    public void SetLayer(LayerUtility.LayerKind layerKind)
    {
        instance.layer = LayerUtility.GetLayer(layerKind);
    }

    public Spine.Slot FindSlot(string slotName)
    {
        return skeletonAnimation.skeleton.FindSlot(slotName);
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBoneWorldPosition(string boneName)
    {
        var bone = FindBone(boneName);
        if (bone != null)
        {
            // Bone coordinates are in skeleton space, so TransformPoint converts them to world
            // space. An unknown bone falls back to the instance position.
            return instance.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }

        return instance.transform.position;
    }

    public Quaternion GetBoneWorldRotation(string boneName) 
    {
        var bone = FindBone(boneName);
        if (bone != null)
        {
            // Spine rotation is counter-clockwise in degrees, so it turns about the forward axis
            // before the instance rotation.
            return Quaternion.AngleAxis(bone.Rotation, instance.transform.forward) * instance.transform.rotation;
        }

        // An unknown bone name falls back to the instance's own rotation.
        return instance.transform.rotation;
    }

    public Transform GetTransform()
    {
        return instance.transform;
    }

    public void Show()
    {
        instance.SetActive(true);
        isActive = true;
        isDisplay = true;
    }

    public void Hide()
    {
        instance.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    /// <summary>
    /// Leaves isActive alone, so the logical active state survives while visibility is toggled.
    /// </summary>
    public void ShowDisplay()
    {
        instance.SetActive(true);
        isDisplay = true;
    }

    public void HideDisplay()
    {
        instance.SetActive(false);
        isDisplay = false;
    }
}
