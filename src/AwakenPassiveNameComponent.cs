using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows an awakened passive skill's icon and name, plays the name animation, then deactivates its
/// own GameObject when the clip ends.
/// </summary>
public class AwakenPassiveNameComponent : MonoBehaviour
{
    #region member variable
    /// <summary> skill icon sprite </summary>
    private UISprite m_SkillIconSprite;
    /// <summary> skill name </summary>
    private UILabel m_SkillName;
    /// <summary> animation </summary>
    private Animator m_AwakenNameAnimator;

    /// <summary> awaken passive coroutine </summary>
    private IEnumerator m_AwakenPassiveCoroutine;
    #endregion

    #region mono
    private void Awake()
    {
        // Paths are fixed child names in the prefab; a renamed child makes Find return null and
        // GetComponent throw here.
        m_SkillIconSprite = transform.Find("Group_AwakenPassiveName/Sprite_SkillIcon").GetComponent<UISprite>();
        m_SkillName = transform.Find("Group_AwakenPassiveName/Label_AwakenPassiveName").GetComponent<UILabel>();

        m_AwakenNameAnimator = GetComponent<Animator>();
        // The coroutine below reads clip length from this Animator, so it must be enabled before
        // any Play call.
        if (!m_AwakenNameAnimator.enabled)
            m_AwakenNameAnimator.enabled = true;
    }
    #endregion

    #region skill setting
    /// <summary>
    /// 스킬 정보 초기화 연출
    /// </summary>
    public void ShowAwakenName(int inIndex)
    {
        // An unknown index leaves the previous icon, name and animation untouched.
        var condition = Singleton<SkillTable3>.Instance.Get(inIndex);
        if (condition == null)
            return;

        var info = Singleton<SkillNameTable>.Instance.Get(condition.NameId);
        if (info == null)
            return;

        // The icon and name are assigned before the empty-name check, so an empty name still shows
        // and only logs.
        m_SkillIconSprite.spriteName = condition.SkillIcon;
        m_SkillName.text = info.Name;

        if (string.IsNullOrEmpty(info.Name))
        {
            Debug.LogError("이름 이름이 없습니다 (???)");
        }

        // 이전 스킬 코루틴 정지
        if (m_AwakenPassiveCoroutine != null)
        {
            // Stopping the old run keeps its pending Hide from closing the popup that this call is
            // about to show.
            StopCoroutine(m_AwakenPassiveCoroutine);
            m_AwakenPassiveCoroutine = null;
        }
        // 각성 스킬 연출 코루틴 실행
        m_AwakenPassiveCoroutine = PlayAnimation("Animation_AwakenName");
        // StartCoroutine fails if this GameObject is inactive, so callers need to Show it before
        // calling ShowAwakenName.
        StartCoroutine(m_AwakenPassiveCoroutine);
    }
    #endregion

    #region active
    /// <summary> member variable </summary>
    public bool isActive { get { return gameObject.activeSelf; } }
    /// <summary> activate routine </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
    /// <summary> deactivate routine </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region transform
    /// <summary> parent setting </summary>
    public void SetParentTransform(Transform parent_, bool worldPositionStays_)
    {
        gameObject.transform.SetParent(parent_, worldPositionStays_);
    }

    /// <summary> position setting </summary>
    public void SetPosition(Vector3 position_)
    {
        transform.position = position_;
    }
    /// <summary> rotation setting </summary>
    public void SetRotation(Quaternion rotation_)
    {
        transform.rotation = rotation_;
    }
    /// <summary> scale setting </summary>
    public void SetScale(Vector3 localScale_)
    {
        transform.localScale = localScale_;
    }
    #endregion
    #region play animation
    /// <summary>
    /// animator rebind and play target animation.
    /// </summary>
    /// <param name="pAnimationName">animation name</param>
    private IEnumerator PlayAnimation(string pAnimationName)
    {
        // init
        m_AwakenNameAnimator.Rebind();
        // play
        m_AwakenNameAnimator.Play(pAnimationName);
        m_AwakenNameAnimator.Update(0f);
        // wait until complete
        yield return new WaitForSeconds(m_AwakenNameAnimator.GetCurrentAnimatorStateInfo(0).length);
        // disable
        Hide();
    }
    #endregion
}
