/*
 * Spawns one of two frame prefabs, chosen by CardFrameType, and wraps its SkeletonAnimation for
 * animations on track 0, tier skins, bone queries and visibility. SetCardFrame records the
 * requested type, destroys any earlier instance, then resolves the path from the battle
 * scriptable. Bad enum values and empty paths are reported through ErrorProcessManager, and in
 * those cases nothing is spawned. Members other than SetCardFrame and Unload assume the spawn
 * succeeded. Unlike the other views, SetPosition writes the world position directly with no prefab
 * offset.
 */
using PELRINEX.Libs;
using UnityEngine;
using Spine.Unity;
public class CardFrameView
{
    public enum CardFrameType
    {
        Element = 0,
        AncientGod = 1,
    }

    private GameObject spineObject;
    private SkeletonAnimation skeletonAnimation;

    public CardFrameView()
    {
    }

    public bool isActive { get; private set; }

    public bool isDisplay { get; private set; }

    /// <summary>
    /// Holds the last requested type, even when its load failed.
    /// </summary>
    public CardFrameType cardFrameType { get; private set; }

    public void SetCardFrame(CardFrameType frameType)
    {
        // Set before any early return, so a failed load still records the requested frame.
        cardFrameType = frameType;
        Unload();

        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        string resourcePath = string.Empty;
        // Element reads EnemyBossPaths and AncientGod reads EnemyBossSecondaryPaths.
        switch (frameType)
        {
            case CardFrameType.Element:
                resourcePath = battleScriptable.EnemyBossPaths.cardFramePath;
                break;
            case CardFrameType.AncientGod:
                resourcePath = battleScriptable.EnemyBossSecondaryPaths.cardFramePath;
                break;
            // Reached only by values outside the enum, such as (CardFrameType)2; these are
            // reported as an EnumSetting error.
            default:
                string enumErrorMessage = string.Format("{0}의 {1} 설정이 되어 있지않습니다", frameType.GetType().Name, frameType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.EnumSetting, enumErrorMessage, 1);
                return;
        }

        if (string.IsNullOrEmpty(resourcePath))
        {
            string errorMessage = string.Format("리소스 경로가 없습니다", new object[0]);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, errorMessage, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(resourcePath);

        spineObject = Object.Instantiate(prefab);

        skeletonAnimation = spineObject.GetComponent<SkeletonAnimation>();
    }

    public void Unload()
    {
        skeletonAnimation = null;

        if (spineObject != null)
        {
            Object.Destroy(spineObject);
            spineObject = null;
        }
    }

    public void SetAnimation(string _animName, bool _isLoop)
    {
        // A missing animation leaves track 0 as it is.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.SetAnimation(0, animation, _isLoop);
    }

    public void AddAnimation(string _animName, bool _isLoop)
    {
        // Appends to track 0 after the current entry with zero delay.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.AddAnimation(0, animation, _isLoop, 0.0f);
    }

    public float GetAnimationEnd()
    {
        // Returns 0 when track 0 is empty.
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
            return trackEntry.AnimationEnd;

        return 0.0f;
    }

    public bool IsPlaying()
    {
        // True whenever track 0 has any current entry; queued entries and completion are not
        // examined here.
        return (skeletonAnimation.state.GetCurrent(0) != null);
    }

    public void ApplySkin(int number)
    {
        // Integer division rounds down to a multiple of 3 before formatting: 7 gives 6, 2 gives 0,
        // and -4 gives -3 because C# truncates toward zero. If no skin matches, the current skin
        // stays.
        SkeletonContext skin = UiHelper.FindSkin(skeletonAnimation, string.Format(EffectNames.TierFormat, number / 3 * 3));
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void SetAlpha(float alpha)
    {
        skeletonAnimation.skeleton.A = alpha;
    }

    public void SetParent(Transform parentTransform, bool worldPositionStays)
    {
        spineObject.transform.SetParent(parentTransform, worldPositionStays);
    }

    public void SetPosition(Vector3 pos)
    {
        // Sets the world position with no prefab offset, unlike the other views.
        spineObject.transform.position = pos;
    }

    public SlotLibrary.Slot FindSlot(string slotName)
    {
        return skeletonAnimation.skeleton.FindSlot(slotName);
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBonePosition(string boneName)
    {
        var bone = FindBone(boneName);
        // Converts skeleton-space bone coordinates to a scene position; an unknown bone returns
        // the object's position.
        if (bone != null)
            return spineObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));

        return spineObject.transform.position;
    }

    public Quaternion GetBoneRotation(string boneName)
    {
        // A missing bone yields the object's rotation unchanged.
        var bone = FindBone(boneName);
        // Spine rotation runs counter-clockwise in degrees, hence the axis pointing along
        // forward.
        if (bone != null)
            return Quaternion.AngleAxis(bone.Rotation, spineObject.transform.forward) * spineObject.transform.rotation;

        return spineObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return spineObject.transform;
    }

    /// <summary>
    /// Activate and Deactivate set both flags; Show and Hide change only isDisplay.
    /// </summary>
    public void Activate()
    {
        spineObject.SetActive(true);
        isActive = true;
        isDisplay = true;
    }

    public void Deactivate()
    {
        spineObject.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    public void Show()
    {
        spineObject.SetActive(true);
        isDisplay = true;
    }

    public void Hide()
    {
        spineObject.SetActive(false);
        isDisplay = false;
    }
}
