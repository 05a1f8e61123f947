/*
 * Pools three kinds of battle effect objects (damage texts, judgement displays and spell-info
 * displays), each instantiated from a prefab whose path and slot count come from the battle
 * scriptable data. Initialize destroys whatever objects already exist for a kind and then builds a
 * fresh hidden set under parentTransform, so parentTransform must be set before it is called.
 * Damage texts move between a free list and a used list: NextDamageText first reclaims texts that
 * are no longer active, then takes the lowest-slot free one, or recycles the oldest used one.
 * Judge and spell-info objects sit in queues that are rotated round-robin. ReleaseAll destroys
 * every pooled object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class BattleEffectPool
{
    #region Obfuscation Block

    /// <summary>
    /// Damage texts ready for reuse. Together with usedDamageTexts this holds every created damage
    /// text, each in exactly one of the two lists.
    /// </summary>
    private List<DamageText> freeDamageTexts = new List<DamageText>();
    /// <summary>
    /// Damage texts handed out, in the order they were handed out. Index 0 is the oldest and is
    /// recycled first when no free text is left.
    /// </summary>
    private List<DamageText> usedDamageTexts = new List<DamageText>();

    /// <summary>
    /// Holds every judge object. NextJudge rotates the head to the tail, so the count only changes
    /// on create or release.
    /// </summary>
    private Queue<JudgeComponent> judgeQueue = new Queue<JudgeComponent>();

    private Queue<SpellInfoComponent> spellInfoQueue = new Queue<SpellInfoComponent>();

    #endregion Obfuscation Block

    public BattleEffectPool() { }

    #region 변수

    /// <summary>
    /// Read only while objects are created, so changing it later does not move existing effects.
    /// </summary>
    public Transform parentTransform { get; set; }
    public bool isUse { get; set; }

    #endregion 변수

    #region Init

    /// <summary>
    /// Releasing the kind first means repeated calls replace the set instead of adding to it.
    /// </summary>
    public void Initialize(EffectKind kind)
    {
        ReleaseKind(kind);

        switch(kind)
        {
            case EffectKind.Damage:
                {
                    CreateDamageTexts();
                }
                break;

            case EffectKind.Judge:
                {
                    CreateJudges();
                }
                break;
                
            case EffectKind.SpellInfo:
                {
                    CreateSpellInfos();
                }
                break;

            // Reached only by a value cast outside the declared members. It reports a
            // resource-load error naming the enum type and value.
            default:
                {
                    var message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", kind.GetType().Name, kind);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
                }
                break;
        }
    }

    /// <summary>
    /// ReleaseAll iterates over every member, so a new member needs a case in both switches or it
    /// will hit the error branch.
    /// </summary>
    public enum EffectKind
    {
        Damage = 0,
        Judge,
        SpellInfo
    }

    #endregion Init

    public void ReleaseAll()
    {
        // Enum.GetValues yields each declared member once, so this releases Damage, Judge and
        // SpellInfo in turn.
        var kinds = Enum.GetValues(typeof(EffectKind));
        for (int i = 0; i < kinds.Length; i++)
        {
            ReleaseKind((EffectKind)kinds.GetValue(i));
        }
    }

    public void ReleaseKind(EffectKind kind)
    {
        switch (kind)
        {
            case EffectKind.Damage:
                {
                    if (freeDamageTexts.Count != 0)
                    {
                        for (int i = 0; i < freeDamageTexts.Count; i++)
                        {
                            var damageText = freeDamageTexts[i];
                            // Unity's overloaded null check also treats destroyed objects as null,
                            // so texts already destroyed elsewhere are skipped.
                            if (damageText != null && damageText.gameObject != null)
                            {
                                UnityEngine.GameObject.Destroy(damageText.gameObject);
                            }
                        }
                        freeDamageTexts.Clear();
                    }

                    if (usedDamageTexts.Count != 0)
                    {
                        for (int i = 0; i < usedDamageTexts.Count; i++)
                        {
                            var damageText = usedDamageTexts[i];
                            if (damageText != null && damageText.gameObject != null)
                            {
                                UnityEngine.GameObject.Destroy(damageText.gameObject);
                            }
                        }
                        usedDamageTexts.Clear();
                    }
                }
                break;

            case EffectKind.Judge:
                {
                    // Dequeue drains the queue, so it is empty afterwards without needing Clear.
                    while(judgeQueue.Count != 0)
                    {
                        var judge = judgeQueue.Dequeue();

                        if (judge != null && judge.gameObject != null)
                        {
                            GameObject.Destroy(judge.gameObject);
                        }
                    }
                }
                break;

            case EffectKind.SpellInfo:
                {
                    while(spellInfoQueue.Count != 0)
                    {
                        var spellInfo = spellInfoQueue.Dequeue();

                        if (spellInfo != null && spellInfo.gameObject != null)
                        {
                            GameObject.Destroy(spellInfo.gameObject);
                        }
                    }
                }
                break;

            default:
                {
                    var message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", kind.GetType().Name, kind);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Returns null only when the pool was never filled. Every other path returns a text, calling
    /// Show on it, and leaves it at the end of usedDamageTexts.
    /// </summary>
    public DamageText NextDamageText()
    {
        if (freeDamageTexts.Count == 0 && usedDamageTexts.Count == 0)
        {
            return null;
        }
        DamageText result = null;

        // The loop runs a count captured up front, and index moves on only for kept items, because
        // RemoveAt shifts the next item into the same index. For used [A inactive, B active, C
        // inactive], A moves and B stays at index 0, then index becomes 1 and C moves, leaving
        // [B].
        var usedCount = usedDamageTexts.Count;
        int index = 0;
        for (int i = 0; i < usedCount; i++)
        {
            result = usedDamageTexts[index];

            if (result.isActive == false)
            {
                freeDamageTexts.Add(result);
                usedDamageTexts.RemoveAt(index);
            }
            else
            {
                index += 1;
            }
        }

        // Lowest slot first: with free slots 3 and 1, slot 1 is handed out.
        freeDamageTexts.Sort((DamageText x, DamageText y) => x.slotIndex.CompareTo(y.slotIndex));

        if (freeDamageTexts.Count != 0)
        {
            result = freeDamageTexts[0];

            usedDamageTexts.Add(result);
            freeDamageTexts.RemoveAt(0);
        }
        else
        {
            // Every text is still active. This branch can only be reached when used is non-empty,
            // so the oldest text is taken and moved to the end, and the next call will take the
            // next oldest.
            result = usedDamageTexts[0];

            usedDamageTexts.RemoveAt(0);
            usedDamageTexts.Add(result);
        }

        // Runs on both paths, so a recycled text is shown again.
        result.Show();

        return result;
    }

    /// <summary>
    /// Round-robin: the judge stays in the queue, so with three judges, calls return J0, J1, J2, J0
    /// and so on, whether or not the earlier one is still showing. Returns null if none were
    /// created.
    /// </summary>
    public JudgeComponent NextJudge(CombatJudgement judgement)
    {
        if (judgeQueue.Count == 0)
        {
            return null;
        }

        var judge = judgeQueue.Dequeue();
        judgeQueue.Enqueue(judge);

        judge.Show();
        judge.SetJudgement(judgement);

        return judge;
    }

    /// <summary>
    /// Same rotation as NextJudge, but it uses Activate, which pairs with the Deactivate call made
    /// at creation.
    /// </summary>
    public SpellInfoComponent NextSpellInfo()
    {
        if (spellInfoQueue.Count == 0)
        {
            return null;
        }

        var spellInfo = spellInfoQueue.Dequeue();
        spellInfoQueue.Enqueue(spellInfo);

        spellInfo.Activate();

        return spellInfo;
    }

    /// <summary>
    /// Total number of damage texts created, free and in use.
    /// </summary>
    public int DamageTextCount()
    {
        return freeDamageTexts.Count + usedDamageTexts.Count;
    }

    /// <summary>
    /// Returns the judge queue size.
    /// </summary>
    public int JudgeCount()
    {
        return judgeQueue.Count;
    }

    public int SpellInfoCount()
    {
        return spellInfoQueue.Count;
    }

    #region Private

    /// <summary>
    /// Loads the prefab once and instantiates damageSlotCount copies. It adds a DamageText
    /// component when the prefab lacks one, puts each copy on the BattleEffect layer, and gives it
    /// slotIndex 0 to count-1, which is the order NextDamageText sorts by.
    /// </summary>
    private void CreateDamageTexts()
    {
        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        var prefab = UiHelper.LoadResource<GameObject>(battleScriptable.DamageTextPath);

        // A count of zero creates nothing, and NextDamageText then returns null.
        for (int i = 0, count = battleScriptable.CompanionDisplaySlotCounts.damageSlotCount; i < count; i++)
        {
            UnityEngine.GameObject instance = UnityEngine.Object.Instantiate(prefab);

            var damageText = instance.GetComponent<DamageText>();

            if (damageText == null)
            {
                damageText = instance.AddComponent<DamageText>();
            }

            // 파티클의 Layer를 BattleEffect로 설정
            TransformHelper.SetLayerRecursively(damageText.transform, LayerUtility.GetLayer(LayerUtility.LayerKind.BattleEffect));

            damageText.SetParentTransform(parentTransform, false);
            damageText.slotIndex = i;

            damageText.Hide();
            freeDamageTexts.Add(damageText);
        }
    }

    /// <summary>
    /// Same creation pattern as for damage texts, without slot indexes. Judges are queued in
    /// creation order.
    /// </summary>
    private void CreateJudges()
    {
        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        var prefab = UiHelper.LoadResource<GameObject>(battleScriptable.JudgePath);

        for (int i = 0, count = battleScriptable.CompanionDisplaySlotCounts.judgeSlotCount; i < count; i++)
        {
            var instance = UnityEngine.Object.Instantiate(prefab);

            var judge = instance.GetComponent<JudgeComponent>();
            if (judge == null)
            {
                judge = instance.AddComponent<JudgeComponent>();
            }

            // 파티클의 Layer를 BattleEffect로 설정
            TransformHelper.SetLayerRecursively(judge.transform, LayerUtility.GetLayer(LayerUtility.LayerKind.BattleEffect));

            judge.SetParentTransform(parentTransform, false);
            judge.Hide();

            judgeQueue.Enqueue(judge);
        }
    }

    /// <summary>
    /// Same pattern again. Spell-info objects use Deactivate here rather than Hide.
    /// </summary>
    private void CreateSpellInfos()
    {
        var battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        var prefab = UiHelper.LoadResource<GameObject>(battleScriptable.SpellInfoPath);

        for (int i = 0, count = battleScriptable.CompanionDisplaySlotCounts.spellInfoSlotCount; i < count; i++)
        {
            var instance = UnityEngine.Object.Instantiate(prefab);

            var spellInfo = instance.GetComponent<SpellInfoComponent>();
            if (spellInfo == null)
            {
                spellInfo = instance.AddComponent<SpellInfoComponent>();
            }

            // 파티클의 Layer를 BattleEffect로 설정
            TransformHelper.SetLayerRecursively(spellInfo.transform, LayerUtility.GetLayer(LayerUtility.LayerKind.BattleEffect));

            spellInfo.SetParentTransform(parentTransform, false);
            spellInfo.Deactivate();

            spellInfoQueue.Enqueue(spellInfo);
        }
    }
    #endregion Private
}
