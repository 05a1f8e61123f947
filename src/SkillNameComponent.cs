/*
 * Plays a Spine banner for a cast skill, with an icon frame, a skill icon and a name label as
 * children. Awake reads the asset paths from the battle scriptable, instantiates three prefabs
 * under this object and places the icon and name at bones of the main skeleton. ShowSkill plays
 * the animation named after the skill type on both skeletons, sets the sprite and the matching
 * label, and restarts ShowNameRoutine. That routine hides the icon and labels for
 * UltimateCastDuration, then reveals the icon and the label for the type. When any animation
 * completes on the main skeleton, the object deactivates.
 */
using Spine.Unity;
using UnityEngine;

public class SkillNameComponent : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;
    SkeletonAnimation subSkeletonAnimation;
    GameObject skillIcon;
    GameObject skillName;
    UISprite skillIconSprite;
    UILabel normalSkillNameLabel;
    UILabel ultimateSkillNameLabel;

    System.Collections.IEnumerator nameCoroutine;

    public bool isActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    // Use this for initialization
    void Awake()
    {
        var battleScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        var skillNamePaths = battleScriptable.SkillNamePaths;

        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Only the main skeleton is subscribed, so its animation alone decides when the banner
        // deactivates. The icon frame's animation does not.
        skeletonAnimation.state.Complete += OnAnimationComplete;

        var iconFramePrefab = UiHelper.LoadResource<GameObject>(skillNamePaths.iconFramePath);
        var iconFrame = Instantiate(iconFramePrefab);
        iconFrame.transform.SetParent(transform, false);

        subSkeletonAnimation = iconFrame.GetComponent<SkeletonAnimation>();

        var skillIconPrefab = UiHelper.LoadResource<GameObject>(skillNamePaths.skillIconPath);
        skillIcon = Instantiate(skillIconPrefab);
        skillIcon.transform.SetParent(transform, false);
        // The prefab's own position acts as an offset from the bone. For example, a bone at
        // (2,1,0) and a prefab at (0,0.5,0) give (2,1.5,0). The bone is read from the skeleton's
        // pose at Awake.
        skillIcon.transform.position = GetBoneWorldPosition(AnchorPoint.SkillIconNode) + skillIconPrefab.transform.position;
        skillIconSprite = skillIcon.transform.Find("Group_SkillIcon/Sprite_SkillIconAble").GetComponent<UISprite>();

        var skillNamePrefab = UiHelper.LoadResource<GameObject>(skillNamePaths.skillNamePath);
        skillName = Instantiate(skillNamePrefab);
        skillName.transform.SetParent(transform, false);
        skillName.transform.position = GetBoneWorldPosition(AnchorPoint.SkillNameNodeA) + skillNamePrefab.transform.position;
        normalSkillNameLabel = skillName.transform.Find("Group_SkillName/Label_NormalSkillName").GetComponent<UILabel>();
        ultimateSkillNameLabel = skillName.transform.Find("Group_SkillName/Label_UltimateSkillName").GetComponent<UILabel>();
    }

    void OnDestroy()
    {
        // The icon frame was instantiated as a child of this object and is destroyed explicitly
        // here.
        if (subSkeletonAnimation != null && subSkeletonAnimation.gameObject != null)
        {
            Destroy(subSkeletonAnimation.gameObject);
            subSkeletonAnimation = null;
        }
    }

    public void ShowSkill(int skillId)
    {
        var skillData = Singleton<SkillTable3>.Instance.Get(skillId);
        if (skillData == null)
        {
            return;
        }

        var skillNameData = Singleton<SkillNameTable>.Instance.Get(skillData.NameId);
        if (skillNameData == null)
        {
            return;
        }

        // The animation name is the enum member's name, such as "NormalSkill". Track 0 does not
        // loop, so Complete fires once when it ends.
        skeletonAnimation.state.SetAnimation(0, skillData.skillType.ToString(), false);
        subSkeletonAnimation.state.SetAnimation(0, skillData.skillType.ToString(), false);

        skillIconSprite.spriteName = skillData.IconName;

        // Only the label for the current type gets new text. The other label keeps its old text
        // but is hidden by ShowNameRoutine. Any other type leaves both labels hidden.
        switch (skillData.skillType)
        {
            case SkillFilter.NormalSkill:
                normalSkillNameLabel.text = skillNameData.text;
                break;
            case SkillFilter.UltimateSkill:
                ultimateSkillNameLabel.text = skillNameData.text;
                break;
            default:
                break;
        }

        // Restarting prevents an earlier run from revealing the label for the previous skill type.
        if (nameCoroutine != null)
        {
            StopCoroutine(nameCoroutine);
            nameCoroutine = null;
        }
        nameCoroutine = ShowNameRoutine(skillData.skillType);
        StartCoroutine(nameCoroutine);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetParentTransform(Transform parent, bool worldPositionStays)
    {
        gameObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    public Bone FindBone(string boneName)
    {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    /// <summary>
    /// WorldX and WorldY are in the skeleton's local space, and TransformPoint converts them to
    /// world space. If the bone is missing, the position falls back to the skeleton's origin.
    /// </summary>
    public Vector3 GetBoneWorldPosition(string boneName)
    {
        Bone bone = FindBone(boneName);
        if (bone != null)
        {
            return skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
        }
        else
        {
            return skeletonAnimation.transform.position;
        }
    }

    /// <summary>
    /// Deactivating the object also stops any coroutine still running on it.
    /// </summary>
    void OnAnimationComplete(TrackEntry trackEntry)
    {
        Deactivate();
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    System.Collections.IEnumerator ShowNameRoutine(SkillFilter skillType)
    {

        // 컴포넌트 비활성화
        var battleScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        skillIconSprite.gameObject.SetActive(false);
        normalSkillNameLabel.gameObject.SetActive(false);
        ultimateSkillNameLabel.gameObject.SetActive(false);
        // The delay is in scaled time. The icon and labels stay hidden until it ends.
        yield return new WaitForSeconds(battleScriptable.UltimateCastDuration);

        skillIconSprite.gameObject.SetActive(true);
        // Exactly one label becomes visible for a normal or ultimate skill. Neither does for any
        // other type.
        normalSkillNameLabel.gameObject.SetActive(skillType == SkillFilter.NormalSkill);
        ultimateSkillNameLabel.gameObject.SetActive(skillType == SkillFilter.UltimateSkill);
    }
}
