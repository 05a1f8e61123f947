/*
 * Loads the Spine prefab at the battle scriptable's CompanionPosPath and wraps its
 * SkeletonAnimation so callers can run animations on track 0, read bones, and move, tint and
 * toggle the instance. Every member except Unload and IsPlaying dereferences spineObject or
 * skeletonAnimation, so Load must succeed first. SetPosition shifts positions by the prefab's
 * authored position, which is captured at load time.
 */
using PELRINEX.Libs;
using UnityEngine;
using Spine.Unity;
public class BattleCardView
{
    private GameObject spineObject;
    private SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Stays zero until a Load call reaches its end.
    /// </summary>
    private Vector3 prefabOffset = Vector3.zero;

    public BattleCardView()
    {
    }

    /// <summary>
    /// Starts false and only Activate, Deactivate, Show and Hide change it or isDisplay; Load and
    /// Unload leave both flags alone.
    /// </summary>
    public bool isActive { get; private set; }

    public bool isDisplay { get; private set; }

    public void Load()
    {
        // Destroys any earlier instance so repeated loads don't pile up; after an early return
        // below, the view is left empty.
        Unload();

        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        var resourcePath = battleScriptable.CompanionPosPath;
        if (string.IsNullOrEmpty(resourcePath))
        {
            string errorMessage = string.Format("리소스 경로가 없습니다", new object[0]);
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
        // An unknown name (null animation) leaves track 0 untouched.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.SetAnimation(0, animation, _isLoop);
    }

    public void AddAnimation(string _animName, bool _isLoop)
    {
        // Queues behind the current track 0 entry with zero delay instead of replacing it.
        var animation = UiHelper.FindAnimation(skeletonAnimation, _animName);
        if (animation != null)
            skeletonAnimation.state.AddAnimation(0, animation, _isLoop, 0.0f);
    }

    public float GetAnimationEnd()
    {
        // An empty track 0 yields 0.
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
            return trackEntry.AnimationEnd;

        return 0.0f;
    }

    public bool IsPlaying()
    {
        if (skeletonAnimation == null) return false;

        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        // Counts as playing while another entry is queued or the current one has not completed.
        if (trackEntry != null)
            return (trackEntry.next != null || !trackEntry.IsComplete);

        return false;
    }

    public void ClearTracks()
    {
        skeletonAnimation.state.ClearTracks();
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
        // Applied in local space: pos (2,0,0) with a prefab authored at (0,1,0) gives
        // localPosition (2,1,0).
        spineObject.transform.localPosition = pos + prefabOffset;
    }

    public void SetLayer(LayerUtility.LayerKind layerKind)
    {
        spineObject.layer = LayerUtility.GetLayerIndex(layerKind);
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
        // WorldX/WorldY are skeleton-space, so TransformPoint converts them to a scene position;
        // an unknown bone falls back to the object's position.
        var bone = FindBone(boneName);
        if (bone != null)
            return spineObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));

        return spineObject.transform.position;
    }

    public Quaternion GetBoneRotation(string boneName)
    {
        // Turns the object's rotation by the bone's Rotation degrees about the object's forward
        // axis; an unknown bone returns the object's rotation unchanged.
        var bone = FindBone(boneName);
        if (bone != null)
            return Quaternion.AngleAxis(bone.Rotation, spineObject.transform.forward) * spineObject.transform.rotation;

        return spineObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return spineObject.transform;
    }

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

    /// <summary>
    /// Only isDisplay changes, so a hidden view can still report isActive true.
    /// </summary>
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
