/*
 * Shows one floating combat number in one of several child windows: a damage window chosen by the
 * combat judgement, a heal window, or a turn-repeat damage window. Awake resolves each window and
 * its three labels (main, shadow, glow) by child path and caches them in TextPak groups. Each
 * Show* method activates one window, writes the same formatted number into its three labels, and
 * restarts the life-cycle coroutine, which plays the animation once and then deactivates the whole
 * object. Unity cannot start a coroutine on an inactive object, so Show must run before any Show*
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageText : MonoBehaviour
{
    public int slotIndex { get; set; }
    /// <summary>
    /// Reads activeSelf, so this turns false once the life-cycle coroutine calls Hide.
    /// </summary>
    public bool isActive { get { return gameObject.activeSelf; } }    

    private Animator                animator;
    /// <summary>
    /// Holds the running life-cycle coroutine so a later Show* call can stop it before its timer
    /// hides the new number.
    /// </summary>
    private IEnumerator             m_CoroutineLifeCycle;

    /// <summary>
    /// A window with its three labels; every Show* method writes the same text into all three
    /// labels.
    /// </summary>
    private class TextPak
    {
        public GameObject           window;
        public UILabel              label;
        public UILabel              shadowLabel;
        public UILabel              glowLabel;
    }

    /// <summary>
    /// ShowDamage matches each name against judgement.ToString(), and Awake builds child paths from
    /// it, e.g. "Critical" gives Group_DamageText/Window_Critical/Label_CriticalGlow.
    /// </summary>
    private static readonly string[] s_BattleIngameTypeNames = { "Normal", "Defence", "Critical" , "Absorb"};

    private             TextPak m_TypeTextPaks_Heal = new TextPak();
    private             TextPak m_TypeTextPaks_DOT = new TextPak();

    /// <summary>
    /// Keyed by the names above; the heal and turn-repeat windows are kept outside it in their own
    /// fields.
    /// </summary>
    private Dictionary<string, TextPak> m_TypeTextPaks = new Dictionary<string, TextPak>();

    private void Awake()
    {
        // transform.Find returns null for a missing path, so a renamed child makes this line throw
        // when .gameObject or GetComponent is read.
        m_TypeTextPaks_Heal.window = transform.Find("Group_DamageText/Window_Heal").gameObject;
        m_TypeTextPaks_Heal.label = transform.Find("Group_DamageText/Window_Heal/Label_Heal").GetComponent<UILabel>();
        m_TypeTextPaks_Heal.shadowLabel = transform.Find("Group_DamageText/Window_Heal/Label_HealShadow").GetComponent<UILabel>();
        m_TypeTextPaks_Heal.glowLabel = transform.Find("Group_DamageText/Window_Heal/Label_HealGlow").GetComponent<UILabel>();

        m_TypeTextPaks_DOT.window = transform.Find("Group_DamageText/Window_SpellTurnRepeat_Damage").gameObject;
        m_TypeTextPaks_DOT.label = transform.Find("Group_DamageText/Window_SpellTurnRepeat_Damage/Label_SpellTurnRepeat_Damage").GetComponent<UILabel>();
        m_TypeTextPaks_DOT.shadowLabel = transform.Find("Group_DamageText/Window_SpellTurnRepeat_Damage/Label_SpellTurnRepeat_DamageShadow").GetComponent<UILabel>();
        m_TypeTextPaks_DOT.glowLabel = transform.Find("Group_DamageText/Window_SpellTurnRepeat_Damage/Label_SpellTurnRepeat_DamageGlow").GetComponent<UILabel>();

        for (int i = 0; i < s_BattleIngameTypeNames.Length; i++)
        {
            TextPak loTypeTextPak = new TextPak();
            // Dictionary.Add throws on a duplicate key, so the names in the array must be
            // distinct.
            m_TypeTextPaks.Add(s_BattleIngameTypeNames[i], loTypeTextPak);

            loTypeTextPak.window = transform.Find(string.Format("Group_DamageText/Window_{0}", s_BattleIngameTypeNames[i])).gameObject;
            loTypeTextPak.label = transform.Find(string.Format("Group_DamageText/Window_{0}/Label_{1}", s_BattleIngameTypeNames[i], s_BattleIngameTypeNames[i])).GetComponent<UILabel>();
            loTypeTextPak.shadowLabel = transform.Find(string.Format("Group_DamageText/Window_{0}/Label_{1}Shadow", s_BattleIngameTypeNames[i], s_BattleIngameTypeNames[i])).GetComponent<UILabel>();
            loTypeTextPak.glowLabel = transform.Find(string.Format("Group_DamageText/Window_{0}/Label_{1}Glow", s_BattleIngameTypeNames[i], s_BattleIngameTypeNames[i])).GetComponent<UILabel>();
        }

        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Shows the window whose key equals the judgement's enum name and hides all the others. A
    /// judgement with no matching key leaves every damage window hidden, but the animation still
    /// plays.
    /// </summary>
    public void ShowDamage(int damage, CombatJudgement judgement)
    {
        foreach (KeyValuePair<string, TextPak> loKeyValuePair in m_TypeTextPaks)
        {
            loKeyValuePair.Value.window.SetActive(judgement.ToString() == loKeyValuePair.Key);

            if (judgement.ToString() == loKeyValuePair.Key)
            {
                // "{0:n0}" adds group separators and no decimals, e.g. 12345 becomes "12,345"
                // under a culture that uses commas.
                loKeyValuePair.Value.label.text = string.Format("{0:n0}", damage);
                loKeyValuePair.Value.shadowLabel.text = string.Format("{0:n0}", damage);
                loKeyValuePair.Value.glowLabel.text = string.Format("{0:n0}", damage);
            }
        }

        // These two windows are not in the dictionary, so the loop above does not hide them and
        // they are hidden here.
        m_TypeTextPaks_Heal.window.SetActive(false);
        m_TypeTextPaks_DOT.window.SetActive(false);

        // If this step were skipped, an earlier coroutine could hide this new number before its
        // animation ends.
        if (m_CoroutineLifeCycle != null)
        {
            StopCoroutine(m_CoroutineLifeCycle);
            m_CoroutineLifeCycle = null;
        }

        m_CoroutineLifeCycle = PlayAnimation("Animation_DamageText");
        StartCoroutine(m_CoroutineLifeCycle);
    }

    /// <summary>
    /// Follows the same flow as ShowDamage, but always uses the turn-repeat window and hides every
    /// judgement window and the heal window.
    /// </summary>
    public void ShowSpellTurnRepeat(int damage)
    {
        foreach (KeyValuePair<string, TextPak> loKeyValuePair in m_TypeTextPaks)
        {
            loKeyValuePair.Value.window.SetActive(false);
        }

        m_TypeTextPaks_Heal.window.SetActive(false);
        m_TypeTextPaks_DOT.window.SetActive(true);
        m_TypeTextPaks_DOT.label.text = string.Format("{0:n0}", damage);
        m_TypeTextPaks_DOT.shadowLabel.text = string.Format("{0:n0}", damage);
        m_TypeTextPaks_DOT.glowLabel.text = string.Format("{0:n0}", damage);

        if (m_CoroutineLifeCycle != null)
        {
            StopCoroutine(m_CoroutineLifeCycle);
            m_CoroutineLifeCycle = null;
        }

        m_CoroutineLifeCycle = PlayAnimation("Animation_DamageText");
        StartCoroutine(m_CoroutineLifeCycle);
    }   

    /// <summary>
    /// Follows the same flow with the heal window, hiding every judgement window and the
    /// turn-repeat window.
    /// </summary>
    public void ShowHeal(int heal)
    {
        foreach (KeyValuePair<string, TextPak> loKeyValuePair in m_TypeTextPaks)
        {
            loKeyValuePair.Value.window.SetActive(false);
        }

        m_TypeTextPaks_DOT.window.SetActive(false);
        m_TypeTextPaks_Heal.window.SetActive(true);
        m_TypeTextPaks_Heal.label.text = string.Format("{0:n0}", heal);
        m_TypeTextPaks_Heal.shadowLabel.text = string.Format("{0:n0}", heal);
        m_TypeTextPaks_Heal.glowLabel.text = string.Format("{0:n0}", heal);

        if (m_CoroutineLifeCycle != null)
        {
            StopCoroutine(m_CoroutineLifeCycle);
            m_CoroutineLifeCycle = null;
        }

        m_CoroutineLifeCycle = PlayAnimation("Animation_DamageText");
        StartCoroutine(m_CoroutineLifeCycle);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// With worldPositionStays false, the current local position, rotation and scale are kept
    /// relative to the new parent.
    /// </summary>
    public void SetParentTransform(Transform parent, bool worldPositionStays)
    {
        gameObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetLocalScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    public void SetWorldPosition(Vector3 position)
    {
        transform.position = position;
    }

    /// <summary>
    /// Rebind resets the animator so a restarted number begins from the clip's start. Update(0f)
    /// applies the Play at once, so GetCurrentAnimatorStateInfo(0) reports the new clip's length
    /// rather than the previous state's. WaitForSeconds uses scaled time, after which Hide
    /// deactivates the object.
    /// </summary>
    IEnumerator PlayAnimation(string animationName)
    {
        animator.Rebind();
        animator.Play(animationName);
        animator.Update(0f);
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        Hide();
    }
}
