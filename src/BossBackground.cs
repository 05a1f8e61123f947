/*
 * Holds one boss background, a Spine-animated object made from a prefab picked by boss kind and
 * index, and wraps the calls other code makes on it. Spawn loads the prefab, instantiates it and
 * caches its SkeletonAnimation. Every other method uses that cached object and animation, so they
 * need a successful Spawn first. Animation calls use Spine track 0, and bone queries map skeleton
 * values into the object's world space.
 */
using PELRINEX.Libs;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 보스 몬스터 정보 (원소신, 고대신)
/// </summary>
public class BossBackground
{
    public enum BossKind
    {
        /// <summary>
        /// 원소신
        /// </summary>
        Element,
        
        /// <summary>
        /// 고대신
        /// </summary>
        AncientGod,
    }

    /// <summary>
    /// Created by Spawn and destroyed by Despawn; it is null before the first Spawn and after
    /// Despawn.
    /// </summary>
    GameObject backgroundObject;
    
    SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Set by Show and cleared by Hide. EnableDisplay and DisableDisplay leave it alone, so it can
    /// stay true while the object is hidden for a while.
    /// </summary>
    public bool isActive
    {
        get; private set;
    }

    public bool isDisplay
    {
        get; private set;
    }

    public BossKind bossType
    {
        get; private set;
    }

    public void Spawn(BossKind kind, int backgroundIndex)
    {
        // Assigned before any check, so bossType keeps the requested kind even when the spawn
        // below returns early.
        bossType = kind ;

        // Removes the previous instance, so a second Spawn replaces the background instead of
        // adding another.
        Despawn();

        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        string prefabPath = string.Empty;
        switch (kind)
        {
            case BossKind.Element:
                // The index is appended to the kind's path prefix, so index 3 gives the prefix
                // followed by "3".
                prefabPath = string.Format("{0}{1}", battleScriptable.EnemyBossPaths.preifxBossBGPath, backgroundIndex);
                break;
            case BossKind.AncientGod:
                prefabPath = string.Format("{0}{1}", battleScriptable.EnemyBossSecondaryPaths.preifxBossBGPath, backgroundIndex);
                break;
            default:
                var error1 = string.Format("{0}의 {1} 설정이 되어 있지않습니다", kind.GetType().Name, kind);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, error1, 1);
                return;
        }

        if (string.IsNullOrEmpty(prefabPath))
        {
            var error2 = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, error2, 1);
            return;
        }

        GameObject currentPrefab = UiHelper.LoadResource<GameObject>(prefabPath);
        backgroundObject = Object.Instantiate(currentPrefab);
        skeletonAnimation = backgroundObject.GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Leaves isActive and isDisplay unchanged.
    /// </summary>
    public void Despawn()
    {
        skeletonAnimation = null;
        if (backgroundObject != null)
        {
            Object.Destroy(backgroundObject);
            backgroundObject = null;
        }
    }

    /// <summary>
    /// 바로 애니메이션 실행
    /// </summary>
    public void PlayAnimation(string animationName, bool loop)
    {
        AnimationLibrary.Animation animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // SetAnimation replaces whatever track 0 is playing at once.
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }

    /// <summary>
    /// 이어서 애니메이션 실행
    /// </summary>
    public void QueueAnimation(string animationName, bool loop)
    {
        AnimationLibrary.Animation animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // Queued behind the entries already on track 0, with a delay of 0.
            skeletonAnimation.state.AddAnimation(0, animation, loop, 0);
        }
    }

    public float GetAnimationEnd()
    {
        TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            return trackEntry.AnimationEnd;
        }
        // Zero when track 0 is empty.
        return 0;
    }

    /// <summary>
    ///     실행중인 애니메이션이 있는지에 대한 여부
    /// </summary>
    public bool IsAnimating()
    {
        // True while track 0 holds any entry, whether or not that entry has finished.
        return skeletonAnimation.state.GetCurrent(0) != null ;
    }

    public void SetFrameVariant(int level)
    {
        // Integer division rounds the level down to a multiple of 3: 7 gives 6 and 5 gives 3. If
        // no skin has that name, the current skin stays.
        SkeletonContext skin = UiHelper.FindSpineSkin(skeletonAnimation,
            string.Format(EffectNames.UpgradeStepFormat, level / 3 * 3));
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void SetAlpha(float alpha)
    {
        skeletonAnimation.skeleton.A = alpha;
    }

    public void AttachTo(Transform parent, bool worldPositionStays)
    {
        backgroundObject.transform.SetParent(parent, worldPositionStays);
    }

    /// <summary>
    ///     처음 생성시 몬스터 위치 조정
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        backgroundObject.transform.position = position;
    }


    /// <summary>
    /// 태그(bone)
    /// </summary>
    public SpineRuntime.Slot FindSlot(string slotName)
    {
        return skeletonAnimation.skeleton.FindSlot(slotName);
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    public Vector3 GetBoneWorldPosition(string boneName)
    {
        Bone bone = FindBone(boneName);
        if (bone != null)
        {
            // Bone WorldX and WorldY are in skeleton space, and TransformPoint maps them through
            // the object's transform. An unknown bone falls back to the object's position.
            return backgroundObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0));
        }

        return backgroundObject.transform.position;
    }

    public Quaternion GetBoneRotation(string boneName)
    {
        Bone bone = FindBone(boneName);
        if (bone != null)
        {
            // Rotates by the bone's Rotation, in degrees, about the object's forward axis, on top
            // of the object's rotation. An unknown bone gives the object's own rotation.
            return Quaternion.AngleAxis(bone.Rotation, backgroundObject.transform.forward) * backgroundObject.transform.rotation;
        }

        return backgroundObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return backgroundObject.transform;
    }

    public void Show()
    {
        backgroundObject.SetActive(true);

        isActive = true;
        isDisplay = true;
    }

    public void Hide()
    {
        backgroundObject.SetActive(false);

        isActive = false;
        isDisplay = false;
    }

    public void EnableDisplay()
    {
        backgroundObject.SetActive(true);
        isDisplay = true;
    }

    public void DisableDisplay()
    {
        backgroundObject.SetActive(false);
        isDisplay = false;
    }
}
