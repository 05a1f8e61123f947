/*
 * Spawns the round-order prefab from the battle scriptable's RoundOrderPaths and wraps its
 * SkeletonAnimation. Callers then play animations on track 0, swap skins by name, read bone
 * positions and place or toggle the instance. Load records the prefab's authored position, and
 * SetPosition adds it on top of the requested position. Members other than Load and Unload need a
 * successful Load first.
 */
using PELRINEX.Libs;
using UnityEngine;
using Spine.Unity;
public class RoundOrderView
{
    private GameObject spineObject;
    private SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Captured from the prefab asset at the end of Load; zero until then.
    /// </summary>
    private Vector3 prefabOffset = Vector3.zero;

    public RoundOrderView()
    {
    }

    public bool isActive { get; private set; }

    public bool isDisplay { get; private set; }

    public void Load()
    {
        // Removes any earlier instance; an early return below leaves the view empty.
        Unload();

        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        var resourcePath = battleScriptable.RoundOrderPaths.roundOrderIdentifyPath;
        if (string.IsNullOrEmpty(resourcePath))
        {
            string errorMessage = string.Format("리소스 경로가 없습니다", new object[0]);
            // An empty path is reported as a ResourceLoad error and nothing is spawned.
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, errorMessage, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(resourcePath);

        spineObject = Object.Instantiate(prefab);

        skeletonAnimation = spineObject.GetComponent<SkeletonAnimation>();

        prefabOffset = prefab.transform.position;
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
        // An unknown name leaves track 0 unchanged.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.SetAnimation(0, animation, _isLoop);
    }

    public void AddAnimation(string _animName, bool _isLoop)
    {
        // Queues after the current track 0 entry with zero delay.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.AddAnimation(0, animation, _isLoop, 0.0f);
    }

    public void ApplySkin(string pivotName)
    {
        // The skin name is passed through as given; if no skin matches, the current skin stays.
        SkeletonContext skin = UiHelper.FindSkin(skeletonAnimation, pivotName);
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public float GetAnimationEnd()
    {
        // An empty track 0 gives 0.
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
            return trackEntry.AnimationEnd;

        return 0.0f;
    }

    public bool IsPlaying()
    {
        // True while track 0 holds any entry, whether or not it has completed.
        return (skeletonAnimation.state.GetCurrent(0) != null);
    }

    public void SetParent(Transform parentTransform, bool worldPositionStays)
    {
        spineObject.transform.SetParent(parentTransform, worldPositionStays);
    }

    public void SetPosition(Vector3 pos)
    {
        // The world position is set first, then the offset is added in local space. With no
        // parent, pos (1,0,0) and offset (0,2,0) end at (1,2,0); under a parent, the offset is
        // scaled and rotated by that parent.
        spineObject.transform.position = pos;
        spineObject.transform.localPosition += prefabOffset;
    }

    public Transform GetTransform()
    {
        return spineObject.transform;
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBonePosition(string boneName)
    {
        // Skeleton-space bone coordinates become a scene position; an unknown bone falls back to
        // the object's position.
        var bone = FindBone(boneName);
        if (bone != null)
            return spineObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));

        return spineObject.transform.position;
    }

    /// <summary>
    /// Both flags are set here; Show and Hide change only isDisplay.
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
