using UnityEngine;
using Spine.Unity;

//******************************************************************
// 배틀 필드의 판 UI Object
//******************************************************************
public class BattleFrameObject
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

    #region Unity LifeCycles

    #endregion

    #region Comparison LifeCycles
    /// <summary>
    /// 초기화 시킴
    /// </summary>
    public void Init(string pName)
    {
        // Any previous instance is destroyed first, so calling Init again never leaves an orphaned
        // object in the scene.
        Destroy();

        // 인게임인지 체크
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        // 임시용
        if(battleScriptable == null)
        {
            // With no battle data nothing is created, so spineObject stays null and every later
            // call that touches it will throw.
            return;
        }

        var path = battleScriptable.BattleQuestPaths.framePath;

        if(string.IsNullOrEmpty(path) == true)
        {
            string message = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        // The prefab's own world position is kept as the base offset that SetPosition adds to.
        GameObject prefab = UiHelper.LoadResource<GameObject>(path);
        spineObject = Object.Instantiate<GameObject>(prefab);

        skeletonAnimation = spineObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        initPosition = prefab.transform.position;
    }

    public void Destroy()
    {
        skeletonAnimation = null;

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
        AnimationLibrary.Animation animation = UiHelper.FindAnimation(skeletonAnimation, pName);
        if(animation != null)
        {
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

    /// <summary>
    /// Returns 0 when track 0 is empty, which matches an animation that has already ended.
    /// </summary>
    public float GetAnimationEnd()
    {
        TrackEntry entry = skeletonAnimation.state.GetCurrent(0);
        if(entry != null)
        {
            return entry.AnimationEnd;
        }

        return 0f;
    }

    public bool IsPlaying()
    {
        TrackEntry entry = skeletonAnimation.state.GetCurrent(0);
        if(entry == null)
        {
            return false;
        }

        // Counts as still playing while a queued animation waits, or while the current one has not
        // completed a cycle.
        return entry.Next != null || !entry.IsComplete;
    }

    public void SetFrameSkin(int pLevel)
    {
        // One skin covers three levels through integer division: levels 0 to 2 use skin 0, and
        // levels 3 to 5 use skin 1.
        SkeletonContext skin = UiHelper.FindSkin(skeletonAnimation, string.Format(EffectNames.TierFormat, pLevel / 3));
        if(skin != null)
        {
            skeletonAnimation.Skeleton.SetSkin(skin);
        }
    }

    public void SetAlpha(float pAlpha)
    {
        skeletonAnimation.skeleton.A = pAlpha;
    }

    /// <summary>
    /// 게임 오브젝트의 부모 설정
    /// </summary>
    /// <param name="pParent">부모가 되는 Transform</param>
    /// <param name="pIsMove">움직임 여부</param>
    public void SetParent(Transform pParent, bool pIsMove)
    {
        spineObject.transform.SetParent(pParent, pIsMove);
    }

    /// <summary>
    /// 포지션 설정
    /// </summary>
    /// <param name="pMove">움직일 변경량</param>
    public void SetPosition(Vector3 pMove)
    {
        // The move is relative to the prefab's original position, so passing zero puts the object
        // back where the prefab placed it.
        spineObject.transform.localPosition = pMove + initPosition;
    }

    /// <summary>
    /// Spine Slot을 구한다
    /// </summary>
    /// <param name="pName">슬롯의 이름</param>
    /// <returns>Spine Slot</returns>
    public SlotLibrary.Slot FindSlot(string pName)
    {
        return skeletonAnimation.skeleton.FindSlot(pName);
    }

    /// <summary>
    /// Spine Bone을 구한다
    /// </summary>
    /// <param name="pName">본의 이름</param>
    /// <returns>Spine Bone</returns>
    public Bone FindBone(string pName)
    {
        return skeletonAnimation.skeleton.FindBone(pName);
    }

    /// <summary>
    /// BoneName에 있는 Position
    /// </summary>
    public Vector3 GetBonePosition(string pBoneName)
    {
        Bone bone = FindBone(pBoneName);
        if(bone != null)
        {
            // Bone coordinates are skeleton-local, so they are mapped into world space through the
            // object's transform.
            return spineObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
        }

        // When the bone is not found, the object's own position is returned.
        return spineObject.transform.position;
    }

    /// <summary>
    /// BoneName에 있는 Rotation
    /// </summary>
    public Quaternion GetBoneRotation(string pBoneName)
    {
        Bone bone = FindBone(pBoneName);
        if(bone != null)
        {
            // Spine rotation is counter-clockwise in degrees, so it turns around the
            // forward axis and is then combined with the object's rotation.
            return Quaternion.AngleAxis(bone.Rotation, spineObject.transform.forward) * spineObject.transform.rotation;
        }
        return spineObject.transform.rotation;
    }

    public Transform GetTransform()
    {
        return spineObject.transform;
    }

    /// <summary>
    /// isActive is set only here and in Deactivate, while Display and Hide change just the visible
    /// state.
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

    /// <summary>
    /// 오브젝트를 Display 시킴
    /// </summary>
    public void Display()
    {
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

    #region Method
    #endregion
}
