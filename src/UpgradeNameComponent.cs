/*
 * Shows a label with an enchant step's description and an optional added count, plays an Animator
 * state, and hides itself once the clip's length has passed. Awake finds the label by child path,
 * forces the Animator on, and records the object's starting position, which SetPosition adds to
 * every offset it receives. SetUpgradeText stops any running play-and-hide coroutine before
 * starting a new one, so repeated calls restart the timer instead of stacking.
 */
using UnityEngine;
using System.Collections;

public class UpgradeNameComponent : MonoBehaviour
{
	private UILabel m_Label;
    private Animator m_Animator;
    private IEnumerator m_Corutine;
    private Vector3 m_vPosBase = Vector3.zero;

    #region Properties

    public bool isActive
    {
        get { return this.gameObject.activeSelf; }
    }
    #endregion

    private void Awake()
	{
        m_Label = this.transform.Find("Group_UpgradeName/Label_UpgradeName").GetComponent<UILabel>();
        m_Animator = GetComponent<Animator>();
        if (m_Animator.enabled == false)
        {
            m_Animator.enabled = true;
        }

        // This base is added to each position passed to SetPosition.
        m_vPosBase = this.transform.position;
    }
    public void SetUpgradeText(int totalTileCount, string addedTileCount)
    {
        var enchantStep = Singleton<SkillEnchantEntry>.Instance.Get(totalTileCount);
        // With no entry for totalTileCount, the label is left unchanged and nothing plays.
        if (enchantStep == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(addedTileCount) == true)
        {
            m_Label.text = enchantStep.Description;
        }
        else
        {
            // Percent signs are stripped only to read the number's sign; the original string is
            // still displayed. "5%" parses to 5, giving "Desc+5%". "-3%" gives "Desc-3%".
            // Unparsable text leaves addCount at 0, so no plus is added.
            string convertAddedTileCount = System.Text.RegularExpressions.Regex.Replace(addedTileCount, @"[%]", string.Empty);
            int addCount = 0;
            int.TryParse(convertAddedTileCount, out addCount);

            if (addCount > 0)
            {
                m_Label.text = string.Format("{0}+{1}", enchantStep.Description, addedTileCount);
            }
            else
            {
                m_Label.text = string.Format("{0}{1}", enchantStep.Description, addedTileCount);
            }
        }

        if (string.IsNullOrEmpty(enchantStep.Description) == true)
        {
            UnityEngine.Debug.LogError("텍스트가 없습니다 (???)");
        }

        // Stopping the earlier coroutine prevents its pending Hide from cutting the new animation
        // short.
        if (m_Corutine != null)
        {
            StopCoroutine(m_Corutine);
            m_Corutine = null;
        }
        m_Corutine = PlayAnimationRoutine("Animation_UpgradeName");
        StartCoroutine(m_Corutine);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void AttachTo(Transform parentTransform, bool bWorldPositionStays)
    {
        this.gameObject.transform.SetParent(parentTransform, bWorldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        this.transform.localPosition = position + m_vPosBase;
    }

    public void SetRotation(Quaternion rotate)
    {
        this.transform.rotation = rotate;
    }

    public void SetScale(Vector3 localScale)
    {
        this.transform.localScale = localScale;
    }

    private IEnumerator PlayAnimationRoutine(string animationName)
    {
        // Rebind resets the Animator, and Update(0f) applies the Play at once, so the state info
        // read next reports the new clip's length.
        m_Animator.Rebind();
        m_Animator.Play(animationName);
        m_Animator.Update(0f);

        yield return new WaitForSeconds(m_Animator.GetCurrentAnimatorStateInfo(0).length);

        this.Hide();
    }
}
