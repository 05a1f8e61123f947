/*
 * Wraps one instantiated Spine skeleton prefab, loaded from the battle data's round-order
 * thumbnail path, and controls its animation, skin, transform and visibility. Init must run before
 * anything else: it destroys any previous instance, then loads and instantiates the prefab and
 * caches its SkeletonAnimation and the prefab's position, which the other methods rely on. The two
 * visibility flags are tracked separately: Activate and Deactivate set both, while Display and
 * Hide change only isDisplay, though all four toggle the GameObject itself.
 */
using UnityEngine;
using Spine.Unity;

//******************************************************************
// Round Order에 있는 Object
//******************************************************************
public class SpineThumbnail
{
    #region Variables
    private GameObject spineObject;       // 오브젝트
    private Spine.Unity.SkeletonAnimation skeletonAnimation;   // 초기 설정 애니메이션
    private Vector3 initPosition = Vector3.zero; // 초기 설정 포지션
    #endregion Variables

    #region Properties
    public bool isActive
    {
        get;private set;
    }
    public bool isDisplay
    {
        get;private set;
    }
    #endregion

    #region Comparison LifeCycles
    /// <summary>
    /// 초기화 시킴
    /// </summary>
    public void Init()
    {
        // Destroying first means a repeated Init replaces the previous instance instead of leaving
        // it in the scene.
        Destroy();

        // 인게임 데이터가 있는지 체크
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        // With no battle data the method returns quietly, leaving nothing instantiated after the
        // Destroy above.
        if(battleScriptable == null)
        {
            return;
        }

        var path = battleScriptable.RoundOrderPaths.roundOrderThumbnailPath;
        // An empty path is reported as a resource-load error and no object is created.
        if(string.IsNullOrEmpty(path) == true)
        {
            string message = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(path);
        spineObject = Object.Instantiate<GameObject>(prefab);

        skeletonAnimation = spineObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        // The prefab's position is stored rather than the instance's, so SetPosition can reuse its
        // z depth.
        initPosition = prefab.transform.position;
    }

    public void Destroy()
    {
        skeletonAnimation = null;

        // The null check makes a second Destroy call do nothing.
        if(spineObject != null)
        {
            Object.Destroy(spineObject);
            spineObject = null;
        }
    }

    /// <summary>
    /// 애니메이션 초기 설정
    /// </summary>
    /// <param name="pName">애니메이션 이름</param>
    /// <param name="pIsLoop">애니메이션 반복 여부 초기설정</param>
    public void SetAnimation(string pName, bool pIsLoop)
    {
        // An unknown animation name leaves track 0 unchanged.
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, pName);
        if(animation != null)
        {
            // This replaces whatever plays on track 0 right away, whereas AddAnimation below
            // queues behind the current entry.
            skeletonAnimation.state.SetAnimation(0, animation, pIsLoop);
        }
    }

    /// <summary>
    /// 애니메이션 초기 설정
    /// </summary>
    /// <param name="pName">애니메이션 이름</param>
    /// <param name="pIsLoop">애니메이션 반복 여부</param>
    public void AddAnimation(string pName, bool pIsLoop)
    {
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, pName);

        if(animation != null)
        {
            skeletonAnimation.state.AddAnimation(0, animation, pIsLoop, 0f);
        }
    }

    public void SetSkin(string pName)
    {
        // An unknown skin name keeps the current skin.
        SkeletonContext skin = UiHelper.FindSkin(skeletonAnimation, pName);
        if(skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public float GetAnimationEnd()
    {
        TrackEntry entry = skeletonAnimation.state.GetCurrent(0);
        if(entry != null)
        {
            // 0 is returned when track 0 has no entry.
            return entry.AnimationEnd;
        }

        return 0f;
    }

    public bool IsPlaying()
    {
        // True whenever track 0 holds an entry, whether or not its animation has completed.
        return skeletonAnimation.state.GetCurrent(0) != null;
    }

    /// <summary>
    /// 게임 오브젝트의 부모 설정
    /// </summary>
    /// <param name="pParent">부모가 되는 Transform</param>
    /// <param name="pIsMove">움직임 여부</param>
    public void SetParent(Transform pParent, bool pIsMove)
    {
        // pIsMove goes to worldPositionStays: true keeps the world position, false keeps the
        // current local values under the new parent.
        spineObject.transform.SetParent(pParent, pIsMove);
    }

    /// <summary>
    /// 크기 조정
    /// </summary>
    /// <param name="pScale">정비율이 되는 크기 값</param>
    public void SetScale(Vector3 pScale)
    {
        spineObject.transform.localScale = pScale;
    }

    /// <summary>
    /// 포지션 설정
    /// </summary>
    /// <param name="pPosition">설정할 포지션</param>
    public void SetPosition(Vector3 pPosition)
    {
        // Only x and y come from the caller and z is forced to the prefab's z, so (3, -1, 7) with
        // prefab z 0 gives world position (3, -1, 0).
        pPosition.z = initPosition.z;
        spineObject.transform.position = pPosition;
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
    /// 오브젝트를 Display 시킴
    /// </summary>
    public void Display()
    {
        // Same GameObject effect as Activate, but isActive is left as it was.
        spineObject.SetActive(true);

        isDisplay = true;
    }

    /// <summary>
    /// 오브젝트를 Display 꺼짐
    /// </summary>
    public void Hide()
    {
        spineObject.SetActive(false);

        isDisplay = false;
    }
    #endregion
}
