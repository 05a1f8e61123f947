using UnityEngine;

/// <summary>
/// Skill icon shown on a button. The sprite is found by child path in Awake, so that hierarchy must
/// exist before SetIcon is called.
/// </summary>
public class ButtonSkillIconComponent : MonoBehaviour
{
    /// <summary>
    /// 스킬 아이콘
    /// </summary>
    private UISprite m_skillIcon;

    public bool isActive
    {
        get
        {
            // activeSelf ignores parents, so this is true even while a parent is inactive.
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void Awake()
    {
        m_skillIcon = transform.Find("Group_SkillIcon/Sprite_SkillIcon").GetComponent<UISprite>();
    }

    /// <summary>
    /// 스킬 스프라이트 설정
    /// </summary>
    /// <param name="pSkillIndex"></param>
    public void SetIcon(int pSkillIndex)
    {
        SkillData skillData = Singleton<SkillTable3>.Instance.GetData(pSkillIndex);
        if (skillData == null)
        {
            // An unknown skill index leaves the current sprite unchanged.
            return;
        }
        SetIcon(skillData.IconName);
    }

    /// <summary>
    /// 스킬 스프라이트 설정
    /// </summary>
    /// <param name="pSkillIconName"></param>
    public void SetIcon(string pSkillIconName)
    {
        m_skillIcon.spriteName = pSkillIconName;
    }

    /// <summary>
    /// 활성
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 비활성
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 부모 할당
    /// </summary>
    /// <param name="pParentTransform"></param>
    /// <param name="pSetActiveFlag"></param>
    public void SetParentTransform(Transform pParentTransform, bool pSetActiveFlag)
    {
        // The flag is passed as Unity's worldPositionStays. True keeps the current world position,
        // and false keeps the local position, rotation and scale under the new parent.
        gameObject.transform.SetParent(pParentTransform, pSetActiveFlag);
    }

    /// <summary>
    /// 콤포넌트의 월드 좌표를 재배치 한다.
    /// </summary>
    /// <param name="pRectPosition"></param>
    public void SetWorldPosition(Vector3 pRectPosition)
    {
        transform.position = pRectPosition;
    }

    /// <summary>
    /// 콤포넌트의 월드 회전값을 재배치 한다.
    /// </summary>
    /// <param name="pQuaternion"></param>
    public void SetWorldRotation(Quaternion pQuaternion)
    {
        transform.rotation = pQuaternion;
    }

    /// <summary>
    /// 콤포넌트의 스케일값을 재배치 한다.
    /// </summary>
    /// <param name="pScale"></param>
    public void SetLocalScale(Vector3 pScale)
    {
        transform.localScale = pScale;
    }
}
