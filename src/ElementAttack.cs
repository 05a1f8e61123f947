/*
 * Wraps one Spine effect instance for element attack visuals. Spawn creates the prefab at the
 * battle settings' CompanionActorTargetPath and caches its SkeletonAnimation, and Despawn destroys
 * it. Later calls play or queue animations on track 0, choose a skin named after an Element2
 * value, set the skeleton's alpha, and read bone positions and rotations in world space so that
 * callers can place things at the effect's bones. Every call after Spawn needs the instance to
 * exist.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

public class ElementAttack
{
    /// <summary>
    /// SetElementSkin uses these member names as Spine skin names, so renaming a value changes
    /// which skin it looks up.
    /// </summary>
    public enum Element2
    {
        Element_Advantage,
        Element_Common,
        Element_Disadvantage,
        Element_Advantage_Random,
        Element_Common_Random,
        Element_Disadvantage_Random,
    }

    private GameObject effectObject;
    private SkeletonAnimation skeletonAnimation;
    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }

    public void Spawn()
    {
        // Despawning first means a repeated Spawn destroys the earlier instance instead of leaving
        // it in the scene.
        Despawn();

        var battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }
        var resPath = battleScriptable.CompanionActorTargetPath;
        // An empty path is reported as a resource-load error, and no instance is created.
        if (string.IsNullOrEmpty(resPath))
        {
            string msg = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, msg, 1);
            return;
        }

        var slowFlashObj = UiHelper.LoadResource<GameObject>(resPath);
        effectObject = GameObject.Instantiate(slowFlashObj);
        skeletonAnimation = effectObject.GetComponent<SkeletonAnimation>();
    }

    public void Despawn()
    {
        // Unity's Destroy takes effect at the end of the frame, so the fields are cleared at once
        // to mark the effect as despawned.
        skeletonAnimation = null;
        if (effectObject != null)
        {
            UnityEngine.Object.Destroy(effectObject);
            effectObject = null;
        }
    }

    public void PlayAnimation(string animationName, bool loop)
    {
        // A name that is not found leaves track 0 as it is; a found name replaces the current
        // entry.
        var animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }

    public void QueueAnimation(string animationName, bool loop) => AddAnimation(animationName, loop);

    public void AddAnimation(string animationName, bool loop)
    {
        var animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // The animation is queued behind the current track 0 entry with a delay argument of 0,
            // instead of replacing it.
            skeletonAnimation.state.AddAnimation(0, animation, loop, 0);
        }
    }

    public float GetAnimationEnd()
    {
        // Returns 0 when track 0 has no entry.
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            return trackEntry.AnimationEnd;
        }
        return 0;
    }

    public bool HasRunningAnimation()
    {
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry == null)
        {
            return false;
        }

        // Returns true while the track 0 entry either has another entry queued behind it or is not
        // yet marked IsComplete; an empty track gives false.
        return (trackEntry.Next != null) || !trackEntry.IsComplete;
    }

    public void Show()
    {
        effectObject.SetActive(true);
        isActive = true;
        isDisplay = true;
    }

    public void Hide()
    {
        effectObject.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    /// <summary>
    /// Changes only isDisplay, so isActive keeps whatever Show or Hide last set.
    /// </summary>
    public void EnableDisplay()
    {
        effectObject.SetActive(true);
        isDisplay = true;
    }

    /// <summary>
    /// This is another name for DisableDisplay; like it, it leaves isActive unchanged.
    /// </summary>
    public void HideDisplay() => DisableDisplay();

    public void DisableDisplay()
    {
        effectObject.SetActive(false);
        isDisplay = false;
    }

    public void SetElementSkin(Element2 element) // Spine Skin을 바꿔준다
    {
        var skin = UiHelper.FindSpineSkin(skeletonAnimation, element.ToString());
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void SetAlpha(float alpha)
    {
        // Sets the alpha of the skeleton's color, which tints the whole skeleton.
        skeletonAnimation.skeleton.A = alpha;
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        effectObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        effectObject.transform.position = position;
    }

    public SpineRuntime.Slot FindSlot(string slotName)
    {
        // These lookups go to the live skeleton, so they need a spawned instance.
        return skeletonAnimation.skeleton.FindSlot(slotName);
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBonePosition(string boneName)
    {
        var bone = FindBone(boneName);
        if (bone != null)
        {
            // WorldX and WorldY are in the skeleton's own space, so TransformPoint maps them
            // through the effect object's transform into world space.
            return effectObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }

        // When the bone is missing, the object's own position is returned, so callers always get a
        // usable point.
        return effectObject.transform.position;
    }

    public Quaternion GetBoneRotation(string boneName)
    {
        var bone = FindBone(boneName);
        if (bone != null)
        {
            // AngleAxis reads the bone's Rotation as degrees about the object's forward axis, and
            // the result is applied on top of the object's rotation. A missing bone returns the
            // object's rotation unchanged.
            return Quaternion.AngleAxis(bone.Rotation, effectObject.transform.forward) * effectObject.transform.rotation;
        }

        return effectObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return effectObject.transform;
    }
}
