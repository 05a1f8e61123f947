/*
 * Manages one Spine effect instance whose prefab path is passed to Create, then drives its track 0
 * animations, skin, layer, alpha and placement. It keeps no base offset and no completion handler,
 * so it stays shown after an animation ends until Hide or Deactivate is called. Every member other
 * than Create and Release dereferences the instance, so Create must have succeeded first.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

public class UltimateSkillView
{
    private GameObject fxObject;
    private SkeletonAnimation skeletonAnimation;

    public bool isActive { get; private set; }

    public bool isDisplay { get; private set; }

    public void Create(string resourcePath)
    {
        // Destroys any earlier instance so repeated Create calls keep only one effect object.
        Release();

        // A null or empty path reports a resource-load error and leaves fxObject null.
        if (string.IsNullOrEmpty(resourcePath))
        {
            string message = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        GameObject pResource = UiHelper.LoadResource<GameObject>(resourcePath);
        fxObject = Object.Instantiate(pResource) as GameObject;

        skeletonAnimation = fxObject.GetComponent<SkeletonAnimation>();
    }

    public void Release()
    {
        skeletonAnimation = null;

        if (fxObject != null)
        {
            Object.Destroy(fxObject);
            fxObject = null;
        }
    }

    public void SetAnimation(string animationName, bool loop)
    {
        AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (action != null)
        {
            skeletonAnimation.state.SetAnimation(0, action, loop);
        }
    }

    public void AddAnimation(string animationName, bool loop)
    {
        AnimationLibrary.Animation action = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (action != null)
        {
            skeletonAnimation.state.AddAnimation(0, action, loop, 0f);
        }
    }

    public float GetAnimationEnd()
    {
        TrackEntry pEntry = skeletonAnimation.state.GetCurrent(0);
        if (pEntry != null)
        {
            return pEntry.AnimationEnd;
        }

        return 0.0f;
    }

    public bool IsPlaying()
    {
        // Returns true whenever track 0 holds an entry, without the IsComplete check that
        // AwakenFxView and UpgradeStep make.
        return skeletonAnimation.state.GetCurrent(0) != null;
    }

    public void SetSkin(string skinName)
    {
        // Skins are looked up by name, and an unknown name keeps the current skin.
        SkeletonContext pSkin = UiHelper.FindSpineSkin(skeletonAnimation, skinName);
        if (pSkin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(pSkin);
        }
    }

    public void SetLayer(LayerUtility.LayerKind layer)
    {
        // Converts the LayerKind to a Unity layer index first, then applies it to the skeleton's
        // transform through TransformHelper.
        TransformHelper.SetLayer(skeletonAnimation.transform, LayerUtility.GetLayerIndex(layer));
    }

    public void SetAlpha(float alpha)
    {
        skeletonAnimation.skeleton.A = alpha;
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        fxObject.transform.SetParent(parent, worldPositionStays);
    }

    public SpineRuntime.Slot FindSlot(string slotName)
    {
        return skeletonAnimation.skeleton.FindSlot(slotName);
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBonePosition(string boneName)
    {
        Bone pBone = FindBone(boneName);
        if (pBone != null)
        {
            // Bone world coordinates are treated as local to the effect object and converted to
            // scene space; if the bone is missing, the object's own position is returned.
            return fxObject.transform.TransformPoint(new Vector3(pBone.WorldX, pBone.WorldY, 0.0f));
        }

        return fxObject.transform.position;
    }

    public Quaternion GetBoneRotation(string boneName)
    {
        Bone pBone = FindBone(boneName);
        if (pBone != null)
        {
            // Applies the bone angle in degrees about the negative forward axis, the opposite
            // direction from AwakenFxView's version.
            return Quaternion.AngleAxis(pBone.Rotation, -fxObject.transform.forward) * fxObject.transform.rotation;
        }

        return fxObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return fxObject.transform;
    }

    public void Activate()
    {
        fxObject.SetActive(true);

        isActive = true;
        isDisplay = true;
    }

    public void Deactivate()
    {
        // Unlike AwakenFxView, this leaves the animation tracks in place when deactivating.
        fxObject.SetActive(false);

        isActive = false;
        isDisplay = false;
    }

    public void Show()
    {
        fxObject.SetActive(true);

        isDisplay = true;
    }

    public void Hide()
    {
        fxObject.SetActive(false);

        isDisplay = false;
    }
}
