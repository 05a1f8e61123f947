/*
 * Shows a passive skill's icon and name, plays a one-shot animation, then hides its own game
 * object when the clip ends. ShowSkill reads the skill from SkillTable3 and its name from
 * SkillNameTable, and returns with nothing changed if either is missing. Each call stops the
 * running routine first, so an earlier timer cannot hide the object during the new play.
 */
using System.Collections;
using UnityEngine;

public class PassiveActiveComponent : MonoBehaviour
{
	private UISprite skillIcon;

	private UILabel skillNameLabel;

	private Animator animator;

	private IEnumerator animationRoutine;

	public bool isActive => base.gameObject.activeSelf;

	private void Awake()
	{
		// The child paths are fixed; if the prefab lacks them, GetComponent is called on null and
		// Awake throws.
		skillIcon = base.transform.Find("Group_PassiveActive/Sprite_SkillIcon").GetComponent<UISprite>();
		skillNameLabel = base.transform.Find("Group_PassiveActive/Label_PassiveSkillName").GetComponent<UILabel>();
		animator = GetComponent<Animator>();
		if (!animator.enabled)
		{
			animator.enabled = true;
		}
	}

	public void ShowSkill(int skillId)
	{
		SkillData skillData = Singleton<SkillTable3>.Instance.GetData(skillId);
		if (skillData == null)
		{
			return;
		}
		AwakenNameData nameData = Singleton<SkillNameTable>.Instance.GetData(skillData.NameId);
		if (nameData == null)
		{
			return;
		}
		skillIcon.spriteName = skillData.IconName;
		skillNameLabel.text = nameData.Name;
		// An empty name is still shown; it is only logged.
		if (string.IsNullOrEmpty(nameData.Name))
		{
			Debug.LogError("이름 이름이 없습니다 (???)");
		}
		if (animationRoutine != null)
		{
			StopCoroutine(animationRoutine);
			animationRoutine = null;
		}
		animationRoutine = PlayAnimation("Animation_PassiveActive");
		StartCoroutine(animationRoutine);
	}

	public void Show()
	{
		base.gameObject.SetActive(value: true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(value: false);
	}

	public void AttachTo(Transform parent, bool worldPositionStays)
	{
		base.gameObject.transform.SetParent(parent, worldPositionStays);
	}

	public void SetPosition(Vector3 position)
	{
		base.transform.position = position;
	}

	public void SetRotation(Quaternion rotation)
	{
		base.transform.rotation = rotation;
	}

	public void SetScale(Vector3 scale)
	{
		base.transform.localScale = scale;
	}

	private IEnumerator PlayAnimation(string animationName)
	{
		// Rebind resets the animator so the clip starts from its first frame, and Update(0)
		// applies that state so the length read below is the new clip's.
		animator.Rebind();
		animator.Play(animationName);
		animator.Update(0f);
		yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
		Hide();
	}
}
