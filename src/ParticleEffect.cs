/*
 * Manages one companion particle effect. Spawn instantiates the prefab at the path given in the
 * battle settings, caches its SkeletonAnimation and remembers the prefab's own position. The other
 * methods act on that instance, so they need a successful Spawn first. Animations run on Spine
 * track 0, and SetOffset places the effect relative to the stored prefab position.
 */
using PELRINEX.Libs;
using Spine;
using Spine.Unity;
using UnityEngine;

public class ParticleEffect
{
    GameObject effectObject;
    
    SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// The position set on the prefab, kept from the last Spawn; SetOffset adds offsets to it.
    /// </summary>
    Vector3 prefabPosition = Vector3.zero;

    public bool isActive
    {
        get; private set;
    }

    public bool isDisplay
    {
        get; private set;
    }

    public void Spawn()
    {
        // Removes any earlier instance first, so repeated Spawn calls do not pile up effects.
        Despawn();

        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if (battleScriptable == null)
        {
            return;
        }

        string currentPrefabFullPath = battleScriptable.CompanionParticlePath;
        if (string.IsNullOrEmpty(currentPrefabFullPath))
        {
            var error = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, error, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(currentPrefabFullPath);
        effectObject = Object.Instantiate(prefab);
        skeletonAnimation = effectObject.GetComponent<SkeletonAnimation>();

        // Read from the prefab asset rather than the new instance.
        prefabPosition = prefab.transform.position;
    }

    public void Despawn()
    {
        skeletonAnimation = null;
        if (effectObject != null)
        {
            Object.Destroy(effectObject);
            effectObject = null;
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
            skeletonAnimation.state.SetAnimation(0, animation, loop);
        }
    }

    /// <summary>
    /// 이어서 애니메이션 실행
    /// </summary>
    public void QueueAnimation(string animationName, bool loop )
    {
        AnimationLibrary.Animation animation = UiHelper.FindSpineAnimation(skeletonAnimation, animationName);
        if (animation != null)
        {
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
        TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(0);
        if (trackEntry == null)
        {
            return false;
        }
        // Counts as animating while another entry is queued behind the current one, or while the
        // current one has not completed.
        return trackEntry.Next != null || !trackEntry.IsComplete;
    }

    public void AttachTo(Transform parent, bool worldPositionStays)
    {
        effectObject.transform.SetParent(parent, worldPositionStays);
    }

    /// <summary>
    ///     처음 생성시 위치 조정
    /// </summary>
    public void SetOffset(Vector3 offset)
    {
        // A prefab position of (0, 1, 0) and an offset of (2, 0, 0) give a local position of (2,
        // 1, 0).
        effectObject.transform.localPosition = offset + prefabPosition;
    }

    public Transform GetTransform()
    {
        return effectObject.transform;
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
    /// Shows the object again without touching isActive, which only Show and Hide change.
    /// </summary>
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
}
