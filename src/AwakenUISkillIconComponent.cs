using UnityEngine;

/// <summary>
/// Toggles a skill icon between an able group and an unable group, each with its own sprite.
/// </summary>
public class AwakenUISkillIconComponent : MonoBehaviour
{
    #region member variable
    /// <summary> skill enable group game object </summary>
    private GameObject m_goSkillEnableGroup;
    /// <summary> skill disable group game object </summary>
    private GameObject m_goSkillDisableGroup;

    /// <summary> skill enable icon sprite </summary>
    private UISprite m_SpriteSkillAbleEnable;
    /// <summary> skill disable icon sprite </summary>
    private UISprite m_SpriteSkillAbleDisable;
    #endregion

    #region mono
    private void Awake()
    {
        // Both groups are looked up once; the sprite paths below must stay under these same
        // children.
        m_goSkillEnableGroup = transform.Find("Group_SkillIcon/Object_Able").gameObject;
        m_goSkillDisableGroup = transform.Find("Group_SkillIcon/Object_Unable").gameObject;

        m_SpriteSkillAbleEnable = transform.Find("Group_SkillIcon/Object_Able/Sprite_SkillIconAble").GetComponent<UISprite>();
        // The unable sprite sits under Object_Unable but has the same child name as the able one;
        // only the parent path tells them apart.
        m_SpriteSkillAbleDisable = transform.Find("Group_SkillIcon/Object_Unable/Sprite_SkillIconAble").GetComponent<UISprite>();
    }
    #endregion

    #region skill
    /// <summary>
    /// 스킬 아이콘 변경
    /// </summary>
    public void SetIconById(bool inProc, int inIndex)
    {
        // A missing table row returns early, so the icon keeps its previous state and sprite.
        var condition = Singleton<SkillTable3>.Instance.Get(inIndex);
        if (condition == null)
            return;

        SetIcon(inProc, condition.SkillIcon);
    }

    /// <summary>
    /// 스킬 아이콘 변경
    /// </summary>
    public void SetIcon(bool inProc, string inIconSprite)
    {
        // Exactly one group is active after this call: true shows the able group, false the unable
        // group.
        m_goSkillEnableGroup.SetActive(inProc);
        m_goSkillDisableGroup.SetActive(!inProc);

        // Only the sprite in the visible group is updated; the hidden group's sprite keeps
        // whatever name it was last given.
        if (inProc)
        {
            m_SpriteSkillAbleEnable.spriteName = inIconSprite;
        }
        else
        {
            m_SpriteSkillAbleDisable.spriteName = inIconSprite;
        }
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
}
