/*
 * Manages one Spine effect instance for a boss. Spawn picks a prefab path from the battle settings
 * by boss kind, creates the instance and caches its SkeletonAnimation, and Despawn destroys it.
 * The other methods work on that instance: they play or queue animations on track 0, switch
 * between the Activate and Deactivate skins, and change its visibility and placement. Every method
 * after Spawn uses the cached object or animation, so Spawn must have succeeded first.
 */
using Spine.Unity;
using UnityEngine;
using PELRINEX.Libs;

public class BossActor
{
    public enum BossKind
    {
        Element = 0,
        AncientGod,
    }

    private GameObject effectObject;
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Show and Hide set both isActive and isDisplay, while EnableDisplay and DisableDisplay change
    /// only isDisplay, so an effect hidden that way still counts as active.
    /// </summary>
    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }
    /// <summary>
    /// ApplyActivationSkin compares this with step % 3. For steps of zero or more, a value of 0
    /// activates on every step and a value above 2 never does.
    /// </summary>
    public int ActivateThreshold;
    public BossActor.BossKind bossType { get; private set; }

    public void Spawn(BossActor.BossKind bossKind)
    {
        // The kind is stored before any early return, so bossType holds the requested kind even
        // when no effect gets created.
        bossType = bossKind;
        // Despawning first means a repeated Spawn destroys the earlier instance instead of leaving
        // it in the scene.
        Despawn();

        var battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        string resPath = string.Empty;
        switch (bossKind)
        {
        case BossActor.BossKind.Element:
            resPath = battleScriptable.EnemyBossPaths.upgradeStepFxPath;
            break;
        case BossActor.BossKind.AncientGod:
            resPath = battleScriptable.EnemyBossSecondaryPaths.upgradeStepFxPath;
            break;
        // This branch is reached only when an int outside the declared values is cast to BossKind;
        // the kind is reported and nothing is spawned.
        default:
            string errMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", bossKind.GetType().Name, bossKind);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMsg, 1);
            return;
        }

        // An empty path in the settings is reported as a resource-load error, and no instance is
        // created.
        if (string.IsNullOrEmpty(resPath))
        {
            string msg = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, msg, 1);
            return;
        }

        var flashObj = UiHelper.LoadResource<GameObject>(resPath);
        effectObject = GameObject.Instantiate(flashObj);
        skeletonAnimation = effectObject.GetComponent<SkeletonAnimation>();
    }

    public void Despawn()
    {
        // Unity's Destroy takes effect at the end of the frame, so both fields are cleared at once
        // and the null references are what mark the actor as despawned.
        skeletonAnimation = null;
        if (effectObject != null)
        {
            UnityEngine.Object.Destroy(effectObject);
            effectObject = null;
        }
    }

    public void PlayAnimation(string animationName, bool loop)
    {
        // An animation name that is not found leaves track 0 unchanged.
        var animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // SetAnimation replaces whatever is playing on track 0.
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }

    public void AddAnimation(string animationName, bool loop)
    {
        var animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
            // The animation is queued behind the current track 0 entry with a delay argument of 0,
            // instead of replacing that entry.
            skeletonAnimation.state.AddAnimation(0, animation, loop, 0);
        }
    }

    public float GetAnimationEnd()
    {
        // Returns the AnimationEnd of the entry now on track 0, or 0 when that track is empty.
        var trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry != null)
        {
            return trackEntry.AnimationEnd;
        }
        return 0;
    }

    public bool HasCurrentAnimation()
    {
        return skeletonAnimation.state.GetCurrent(0) != null;
    }

    public void ApplyActivationSkin(int step)
    {
        // For example, with ActivateThreshold 1, step 4 gives 4 % 3 = 1 and 1 <= 1, so the skin is
        // "Activate", while step 3 gives 0 and the skin is "Deactivate". A negative step gives a
        // negative remainder in C#, which never reaches a threshold of 0 or more.
        var skinName = string.Format("{0}", ActivateThreshold <= (step % 3) ? "Activate" : "Deactivate");
        var skin = UiHelper.FindSpineSkin(skeletonAnimation, skinName);
        if (skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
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

    public void EnableDisplay()
    {
        effectObject.SetActive(true);
        isDisplay = true;
    }

    public void DisableDisplay()
    {
        effectObject.SetActive(false);
        isDisplay = false;
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        // worldPositionStays goes straight to Transform.SetParent, so true keeps the world
        // position and false keeps the local one.
        effectObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        effectObject.transform.position = position;
    }

    public Transform GetTransform()
    {
        return effectObject.transform;
    }
}
