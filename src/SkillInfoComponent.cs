/*
 * Shows a companion thumbnail with a skill's name and description, plays an intro animation, then
 * hides itself. Awake finds the child labels and the thumbnail anchor, and sets up the Spine
 * thumbnail under that anchor in its idle loop. ShowSkill sets the thumbnail skin, fills both
 * labels from the skill tables and restarts PlayAnimation, which hides the object once the clip
 * ends. Show must be called first, because Unity cannot start a coroutine on an inactive object.
 */
using UnityEngine;

public class SkillInfoComponent : MonoBehaviour
{
    UILabel skillNameLabel;
    UILabel skillDescLabel;
    GameObject thumbnailPosition; //!< Spine 이미지 UI가 그려질 곳
    Animator animator;
    System.Collections.IEnumerator animationCoroutine;

    SpineThumbnail spineThumbnail = new SpineThumbnail();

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
        skillNameLabel = transform.Find("Group_SkillInfo/Label_SkillName").GetComponent<UILabel>();
        skillDescLabel = transform.Find("Group_SkillInfo/Label_SkillDesc").GetComponent<UILabel>();
        thumbnailPosition = transform.Find("Group_SkillInfo/SpinePosition_RoundOrderList_Thumbnail").gameObject;
        animator = GetComponent<Animator>();

        spineThumbnail.Init();
        // 스킬 정보 정보 UI의 몬스터 썸네일 로딩
        spineThumbnail.SetParent(thumbnailPosition.transform, false);
        // The scale is set in the thumbnail's own units after it is parented under the anchor,
        // with local placement kept.
        spineThumbnail.SetScale(new Vector3(100, 100, 1));
        spineThumbnail.SetAnimation(EffectNames.IdleState, true);
    }

    void OnDestroy()
    {
        if (spineThumbnail != null)
        {
            spineThumbnail.Destroy();
        }
    }

    public void ShowSkill(int companionId, int skillId)
    {
        var companionData = Singleton<CompanionTable>.Instance.Get(companionId);
        // The skin is set before any skill lookup. If a later lookup returns null, the thumbnail
        // still changes but the labels keep their previous text and no animation plays.
        spineThumbnail.SetSkin(companionData.Thumbnail);

        var skillData = Singleton<SkillTable3>.Instance.Get(skillId);
        if (skillData == null)
        {
            return;
        }

        var skillName = Singleton<SkillNameTable>.Instance.Get(skillData.NameId);
        if (skillName == null)
        {
            return;
        }

        var skillDesc = Singleton<SkillDescriptionTable>.Instance.Find(skillData.DescKey);
        if (skillDesc == null)
        {
            return;
        }

        skillNameLabel.text = skillName.text;
        skillDescLabel.text = skillDesc.Text;

        // Empty strings are still written to the labels. They are only logged.
        if (string.IsNullOrEmpty(skillName.text))
            Debug.LogError("스킬 이름이 없습니다 (???)");
        if (string.IsNullOrEmpty(skillDesc.Text))
            Debug.LogError("스킬 설명이 없습니다 (???)");

        // Stopping the earlier run keeps its timer from hiding the panel part-way through the new
        // animation.
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }

        animationCoroutine = PlayAnimation("Animation_SkillInfo");
        StartCoroutine(animationCoroutine);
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

    System.Collections.IEnumerator PlayAnimation(string animationName)
    {
        // Rebind resets the animator so a replay starts from the first frame. Update(0f) applies
        // the Play at once, so the state info below reports this clip's length and not the
        // previous state's.
        animator.Rebind();
        animator.Play(animationName);
        animator.Update(0f);

        // The wait is in scaled time and lasts one clip length. For example, a 1.5 s clip hides
        // the panel after 1.5 s unless ShowSkill restarts it first.
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        Hide();
    }
}
