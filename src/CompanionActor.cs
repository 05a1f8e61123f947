/*
 * Runs one battle actor (ally, enemy or boss) on screen. It keeps the actor's starting and live
 * ActorData and borrows a model, gauges, spell-turn display, target and turn markers and an effect
 * pool from manager singletons. It plays coroutine motions for turns, skills, hits, heals,
 * revives, awakening and death. SetActorMotion must run after Awake and before anything else: it
 * builds colliders, returns earlier pieces through ResetParts, copies the data and acquires pieces
 * in Appear. Callers then start Play* methods and poll the is*Motion flags and currentActorState;
 * some routines wait until a Clear* call releases them.
 */
using TurnView = ActionTurn;
using UltimateSkillModel = UltimateSkillView;
using BattleActorInfoFlag = UpgradeStep;
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompanionActor : MonoBehaviour
{
    /// <summary>
    /// Side of the battle. Boss actors use BossParts and character models; Ally and Enemy share
    /// CompanionParts and card models. Most methods branch on this value.
    /// </summary>
    public enum ActorType
    {
        Ally,
        Enemy,
        Boss
    }

    /// <summary>
    /// Coarse phase that the routines write and outside code can poll. Each routine sets one of
    /// these on entry and normally returns to Idle when it finishes.
    /// </summary>
    public enum ActorState
    {
        Appear,
        Idle,
        Shot,
        TurnStart,
        AttackStart,
        Attacking,
        AttackEnd,
        Die,
        Revive
    }

    /// <summary>
    /// Phases of the target marker. The value names double as animation names through ToString in
    /// SetTargetViewState and the deactivate routines, so renaming one breaks that animation
    /// lookup.
    /// </summary>
    public enum SelectState
    {
        Active,
        Idle,
        Deactive_NotSelect,
        Deactive_Select
    }

    public enum DisplayState
    {
        Appear,
        Select,
        Disaaper
    }

    /// <summary>
    /// Motion names. PlayMotion, SkillRoutine, UpgradeRoutine and the appear and death code pass
    /// ToString of these values as animation names, so each name must match an animation on the
    /// model, infoFlag or awakenFx.
    /// </summary>
    public enum ActorMotion
    {
        Appear,
        Die_Start,
        Die_Idle,
        Die_End,
        Idle_Turn,
        Idle_NotTurn,
        Skill_FxFire_Start,
        Skill_FxFire_Loop,
        Skill_FxFire_End,
        UltimateSkill,
        Shot,
        Upgrade
    }

    /// <summary>
    /// Chosen through SetSkillCostState; isUseUltimateSkill mirrors whether it is UltimateSkill.
    /// </summary>
    public enum SkillCostState
    {
        NormalSkill,
        UltimateSkill
    }

    /// <summary>
    /// Progress of UltimateSkillRoutine: Start during the intro models, Attack while waiting on the
    /// cast effect, End while waiting on the appear wait, and None again once idle.
    /// </summary>
    public enum UltimateSkillState
    {
        None,
        Start,
        Attack,
        End,
        Appear
    }

    /// <summary>
    /// Awaken step last applied, from 0 to 3. UpdateAwakenStep compares the new step with it to
    /// decide whether to play an upgrade, and ResetParts sets it back to 0.
    /// </summary>
    [Obsolete("삭제 예정")]
    private int awakenStep;
    /// <summary>
    /// Experience read from originalData at the end of SetActorMotion.
    /// </summary>
    private int startExperience;
    /// <summary>
    /// Copy of the ActorData passed to SetActorMotion. RefreshCurrentData copies it back over
    /// currentData, and the sound lookups and skill-cost lookup read it.
    /// </summary>
    private ActorData originalData;
    /// <summary>
    /// Live data that damage, heal and revive write into. isAlive, isStun and the gauge values all
    /// read it.
    /// </summary>
    private ActorData currentData;

    /// <summary>
    /// Child named "ChildObject", found in Awake. Models, the awaken effect and enemy class icons
    /// are parented to it, and ShowAll and HideAll toggle it.
    /// </summary>
    private GameObject childObject;
    private Animator animator;
    /// <summary>
    /// Added by SetActorMotion for non-boss actors only. ShowSelf turns activeCollider on and
    /// guardCollider off; HideSelf, ResetStamina and ResetParts do the reverse. Both are triggers.
    /// </summary>
    private BoxCollider2D activeCollider;
    private BoxCollider2D guardCollider;

    /// <summary>
    /// Running coroutines are kept in these fields so a new call can stop the old one before
    /// starting again.
    /// </summary>
    private IEnumerator turnStartRoutine;
    private IEnumerator upgradeRoutine;
    private IEnumerator delayRoutine;
    private IEnumerator deactiveSelectRoutine;
    private IEnumerator deactiveNotSelectRoutine;
    private IEnumerator actionRoutine;

    /// <summary>
    /// Pooled markers and effect pool taken in Appear and handed back in ResetParts or
    /// ReleaseDeadParts; each is null between those points.
    /// </summary>
    private ElementAttack targetView;
    private TurnView turnView;
    private BattleEffectPool effectPool;

    /// <summary>
    /// Small z shifts added to gauge anchor positions in Appear so each gauge sits at a slightly
    /// different depth than the anchor bone.
    /// </summary>
    private static readonly Vector3 BossSpellTurnOffset = new Vector3(0f, 0f, -0.001f);
    private static readonly Vector3 HpBarOffset = new Vector3(0f, 0f, -0.05f);
    private static readonly Vector3 StaminaOffset = new Vector3(0f, 0f, -0.03f);
    private static readonly Vector3 SpellTurnOffset = new Vector3(0f, 0f, -0.03f);

    /// <summary>
    /// Only one of these is filled, chosen by actorType; both are created once and reused across
    /// SetActorMotion calls.
    /// </summary>
    private CompanionParts companionParts = new CompanionParts();
    private BossParts bossParts = new BossParts();
    /// <summary>
    /// True only for ActorType.Ally; Enemy and Boss both give false.
    /// </summary>
    public bool isAlly
    {
        get
        {
            return (actorType == ActorType.Ally);
        }
    }

    public bool isAlive
    {
        get
        {
            return (currentData.isAlive);
        }
    }

    /// <summary>
    /// Busy flags. Each is set true when its routine starts and false when it ends, so callers can
    /// poll them to know when a motion has finished.
    /// </summary>
    public bool isSkillActionMotion { get; private set; }
    public bool isAppearActionMotion { get; private set; }
    public bool isTurnStartActionMotion { get; private set; }
    public bool isDamageActinoMotion { get; private set; }
    public bool isHealActionMotion { get; private set; }
    public bool isReviveActionMotion { get; private set; }
    public bool isShotJudgeActionMotion { get; private set; }
    public bool isHPActionMotion { get; private set; }
    public bool isActoinStaminaActionMotion { get; private set; }
    public bool isFocusActionMotion { get; private set; }
    public bool isUpgradeStepMotion { get; private set; }

    public bool isAwakenStepMotion { get; private set; }
    /// <summary>
    /// True only while UltimateSkillRoutine is in its intro phase, before the intro models are
    /// hidden.
    /// </summary>
    public bool isUltimateSkillStartMotion
    {
        get
        {
            return (currentUltimateSkillState == UltimateSkillState.Start);
        }
    }

    /// <summary>
    /// Set true by UltimateSkillRoutine and cleared only by ClearUltimateCastWait; the routine
    /// waits in its Attack phase until then.
    /// </summary>
    public bool isUltimateSkillCastEffectWait { get; private set; }
    /// <summary>
    /// Set true by UltimateSkillRoutine and cleared only by ClearUltimateAppearWait; the routine
    /// waits in its End phase until then.
    /// </summary>
    public bool isUltimateSkillAppearWait { get; private set; }
    /// <summary>
    /// True while a ranged normal skill loops Skill_FxFire_Loop; ClearNormalRangeAttack ends the
    /// loop.
    /// </summary>
    public bool isNormalSkillRangeAttackAttking { get; private set; }
    public bool isUseUltimateSkill { get; private set; }
    /// <summary>
    /// Reads currentData and counts only Stun effects of the Duration kind.
    /// </summary>
    public bool isStun
    {
        get
        {
            return (GetCurrentDataCopy().HasEffect(EffectCatalog.EffType.Stun, EffectDurationKind.Duration));
        }
    }

    /// <summary>
    /// Set by HideAll and cleared by ShowAll and Appear.
    /// </summary>
    public bool isHide { get; private set; }
    /// <summary>
    /// Reads Animator layer 0. normalizedTime counts completed loops in its integer part, so this
    /// turns false once the current state has played through once, looped or not.
    /// </summary>
    public bool isAnimatorPlay
    {
        get
        {
            return (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);
        }
    }

    /// <summary>
    /// Set by UpdateAwakenStep: true only when the latest call raised the step.
    /// </summary>
    public bool isAwakenUpgradeComplete { get; private set; }
    public int spawnListIndex { get; set; }
    public int displaySlotIndex { get; set; }
    /// <summary>
    /// Level of the first NormalSkill or UltimateSkill entry in the skill list; -1 when none is
    /// found, from ResetParts.
    /// </summary>
    public int normalSkillIndex { get; private set; }
    public int ultimateSkillIndex { get; private set; }
    /// <summary>
    /// Action gauge value. 10000 is a full gauge; ChangeBattleStamina keeps it from going below 0,
    /// but no shown method caps it above.
    /// </summary>
    public int battleActionStamina { get; private set; }
    /// <summary>
    /// Full once the gauge reaches 10000. With Speed 150, AddStaminaBySpeed adds 250 per call, so
    /// 40 calls from 0 fill it.
    /// </summary>
    public bool isMaxActionStamina
    {
        get
        {
            return (battleActionStamina >= 10000);
        }
    }

    public CompanionActor.ActorState currentActorState { get; private set; }
    public CompanionActor.ActorType actorType { get; private set; }
    public NoticeCategory companionType { get; set; }
    public CompanionActor.UltimateSkillState currentUltimateSkillState { get; private set; }
    public CompanionActor.SkillCostState currentSkillCostState { get; private set; }
    /// <summary>
    /// Caches the model root and Animator. It must run before SetActorMotion, because Appear
    /// parents models under childObject.
    /// </summary>
    private void Awake()
    {
        childObject = transform.Find("ChildObject").gameObject;
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Returns every pooled piece to its manager and clears the per-battle flags, indexes and
    /// stamina. SetActorMotion calls it before acquiring new pieces, so reusing the actor does not
    /// leak the previous set.
    /// </summary>
    public void ResetParts()
    {
        companionParts.Release();
        bossParts.Release();
        // Each piece is returned only while its manager still exists; otherwise the reference is
        // kept.
        if ((targetView != null) && (PELRINEXMonoSingleton<BattleActorTargetManager>.HasInstance))
        {
            PELRINEXMonoSingleton<BattleActorTargetManager>.Instance.RegisterTarget(targetView);
            targetView = null;
        }

        if ((turnView != null) && (PELRINEXMonoSingleton<BattleActorTurnManager>.HasInstance))
        {
            PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.RegisterTurn(turnView);
            turnView = null;
        }

        if ((effectPool != null) && (PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.HasInstance))
        {
            PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.Instance.Release(effectPool);
            effectPool = null;
        }

        // Bosses get no colliders in SetActorMotion, so the swap is skipped for them. Others
        // return to the guard-only state that HideSelf also uses.
        if (actorType != CompanionActor.ActorType.Boss)
        {
            activeCollider.enabled = false;
            guardCollider.enabled = true;
        }

        // -1 marks no skill found; FindSkillIndexes overwrites these only when it finds a matching
        // entry.
        normalSkillIndex = -1;
        ultimateSkillIndex = -1;
        isSkillActionMotion = false;
        isAppearActionMotion = false;
        isTurnStartActionMotion = false;
        isDamageActinoMotion = false;
        isHealActionMotion = false;
        isReviveActionMotion = false;
        isShotJudgeActionMotion = false;
        isUltimateSkillCastEffectWait = false;
        isNormalSkillRangeAttackAttking = false;
        isHide = false;
        currentUltimateSkillState = UltimateSkillState.None;
        currentSkillCostState = SkillCostState.NormalSkill;
        isUseUltimateSkill = false;
        awakenStep = 0;
        battleActionStamina = 0;
    }

    /// <summary>
    /// Sets the actor up for a battle. The order matters: colliders must exist before ResetParts
    /// toggles them, ResetParts clears old pieces, both data copies must be filled before Appear
    /// reads currentData HP, and Appear must provide the model before the skin is applied.
    /// </summary>
    public void SetActorMotion(ActorData pActorData, CompanionActor.ActorType pActorType)
    {
        actorType = pActorType;
        // bossType must be set before Appear, which uses it to pick the boss HP and stamina gauges
        // and spell-turn display.
        if (pActorType == ActorType.Boss)
        {
            CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(pActorData.baseData.index);
            bossParts.bossType = companionData.Group;
        }
        else
        {
            BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
            BattleScriptable.CompanonActorColliderData colliderData;
            // Colliders are added once and kept across later calls. Allies use
            // CompanionActorCollider and CompanionActorBounds; enemies use
            // CompanionActorTriggerCollider and CompanionActorGuardCollider.
            if (activeCollider == null)
            {
                activeCollider = base.gameObject.AddComponent<BoxCollider2D>();
                if (pActorType == ActorType.Ally)
                {
                    colliderData = battleScriptable.CompanionActorCollider;
                }
                else
                {
                    colliderData = battleScriptable.CompanionActorTriggerCollider;
                }

                activeCollider.offset = colliderData.offset;
                activeCollider.size = colliderData.size;
                activeCollider.isTrigger = true;
            }

            if (guardCollider == null)
            {
                guardCollider = base.gameObject.AddComponent<BoxCollider2D>();
                if (pActorType == ActorType.Ally)
                {
                    colliderData = battleScriptable.CompanionActorBounds;
                }
                else
                {
                    colliderData = battleScriptable.CompanionActorGuardCollider;
                }

                guardCollider.offset = colliderData.offset;
                guardCollider.size = colliderData.size;
                guardCollider.isTrigger = true;
            }
        }

        // ResetParts sets the skill indexes to -1 and stamina to 0, so it must come before
        // FindSkillIndexes and before Appear draws the stamina gauge.
        ResetParts();
        // Two separate ActorData objects are filled from the same source, so later writes to
        // currentData leave originalData unchanged.
        originalData = new ActorData();
        currentData = new ActorData();
        originalData.CopyFrom(pActorData);
        currentData.CopyFrom(pActorData);
        Appear(pActorData);
        FindSkillIndexes(pActorData);
        startExperience = GetOriginalData().experience;
        // Both actor kinds start on skin step 0, matching awakenStep reset to 0.
        if (actorType == ActorType.Boss)
        {
            if (bossParts.infoFlag != null)
            {
                bossParts.infoFlag.SetStepSkin(0);
            }
        }
        else
        {
            companionParts.model.ApplyLevelSkin(0);
        }
    }

    /// <summary>
    /// Discards changes made to currentData during the battle by copying originalData back into the
    /// same object.
    /// </summary>
    public void RefreshCurrentData()
    {
        currentData.CopyFrom(originalData);
    }

    public ActorData GetOriginalData()
    {
        return (originalData);
    }

    public ActorData GetCurrentData()
    {
        return (currentData);
    }

    /// <summary>
    /// Returns the currentData reference itself, the same object as GetCurrentData. Routines such
    /// as ShotRoutine write HP through it, so their changes reach the live data.
    /// </summary>
    public ActorData GetCurrentDataCopy()
    {
        return (currentData);
    }

    /// <summary>
    /// Starts the actor's turn display. It does nothing for dead actors and restarts
    /// TurnStartRoutine if one is already running. Non-boss actors swap to the active collider.
    /// </summary>
    public void ShowSelf()
    {
        if (!isAlive)
        {
            return;
        }

        if (turnStartRoutine != null)
        {
            StopCoroutine(turnStartRoutine);
            turnStartRoutine = null;
        }

        turnStartRoutine = TurnStartRoutine();
        StartCoroutine(turnStartRoutine);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.PlayIdleAnimation(true);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.PlayIdleAnimation(true);
            }

            activeCollider.enabled = true;
            guardCollider.enabled = false;
        }
    }

    /// <summary>
    /// Ends the turn display: loops Idle_NotTurn, stops the gauge idle animation and swaps non-boss
    /// actors back to the guard collider. It does nothing for dead actors.
    /// </summary>
    public void HideSelf()
    {
        if (!isAlive)
        {
            return;
        }

        PlayMotion(ActorMotion.Idle_NotTurn);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.PlayIdleAnimation(false);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.PlayIdleAnimation(false);
            }

            activeCollider.enabled = false;
            guardCollider.enabled = true;
        }
    }

    /// <summary>
    /// Performs the same steps as HideSelf.
    /// </summary>
    public void HideSelfNoEffect()
    {
        if (!isAlive)
        {
            return;
        }

        PlayMotion(ActorMotion.Idle_NotTurn);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.PlayIdleAnimation(false);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.PlayIdleAnimation(false);
            }

            activeCollider.enabled = false;
            guardCollider.enabled = true;
        }
    }

    /// <summary>
    /// Rebind resets the Animator so the touch animation starts from its first frame, even if it
    /// was already playing.
    /// </summary>
    public void PlayTouchPress()
    {
        animator.Rebind();
        animator.Play("Animation_Actor_TouchPress");
    }

    public void PlayTouchUp()
    {
        animator.Rebind();
        animator.Play("Animation_Actor_TouchUp");
    }

    public void PlayAppear()
    {
        StartCoroutine(PlayAppearRoutine());
    }

    /// <summary>
    /// Ignored when the object is inactive, the actor is dead or already in the Die state.
    /// </summary>
    public void PlayJudgeMotion(CombatJudgement pJudgeType, bool pIsLeftAnimation)
    {
        if ((base.gameObject.activeSelf) && (isAlive) && (currentActorState != ActorState.Die))
        {
            StartCoroutine(ShotJudgeRoutine(pJudgeType, pIsLeftAnimation));
        }
    }

    /// <summary>
    /// Starts the ranged skill. Because SkillRoutine is given pIsMeleeAttack false, a companion
    /// then loops Skill_FxFire_Loop until ClearNormalRangeAttack is called.
    /// </summary>
    public void PlaySkillFxFire(bool pIsFocusTurn, bool pIsPassive)
    {
        if (pIsFocusTurn)
        {
            base.StartCoroutine(SkillRoutine(ActorMotion.Skill_FxFire_Start.ToString(), false, pIsFocusTurn, pIsPassive));
        }
        else
        {
            base.StartCoroutine(SkillRoutine(ActorMotion.Skill_FxFire_Start.ToString(), false, pIsFocusTurn, pIsPassive));
        }
    }

    /// <summary>
    /// Builds the animation name from actor side, direction and number; Ally, left and 2 give
    /// "Skill_Melee_Ally_L_2". As a melee call it skips the range loop.
    /// </summary>
    public void PlayMeleeSkill(int pSkillNumber, bool pIsLeft)
    {
        string skillAnimationName = string.Format("Skill_Melee_{0}_{1}_{2}", actorType, (pIsLeft ? "L" : "R"), pSkillNumber);
        base.StartCoroutine(SkillRoutine(skillAnimationName, true));
    }

    /// <summary>
    /// The routine waits on ClearUltimateCastWait and ClearUltimateAppearWait before it can finish.
    /// </summary>
    public void PlayUltimateSkill()
    {
        StartCoroutine(UltimateSkillRoutine());
    }

    public void OnSelectPassive()
    {
        if (!isAlive)
        {
            return;
        }
    }

    public void OnDeselectPassive()
    {
        if (!isAlive)
        {
            return;
        }
    }

    /// <summary>
    /// Shows the target marker with its Active animation, then loops Idle.
    /// </summary>
    public void ActivateTargetView()
    {
        SetTargetViewState(SelectState.Active);
    }

    /// <summary>
    /// Dead actors are skipped. The fade-out runs only if the marker is currently shown.
    /// </summary>
    public void DeactivateTargetView()
    {
        if (!isAlive)
        {
            return;
        }

        SetTargetViewState(SelectState.Deactive_NotSelect);
    }

    /// <summary>
    /// Unlike DeactivateTargetView, this path does not check isAlive and always restarts the
    /// fade-out.
    /// </summary>
    public void DeactivateTargetViewSelected()
    {
        SetTargetViewState(SelectState.Deactive_Select);
    }

    public void SetTargetJudgeType(ElementAttack.Element2 pElement)
    {
        if (targetView != null)
        {
            targetView.SetElementSkin(pElement);
        }
    }

    /// <summary>
    /// Hides the target marker at once. Any running fade-out is stopped first so it cannot hide or
    /// animate the marker afterwards.
    /// </summary>
    public void StopTargetViewCoroutines()
    {
        if ((targetView != null) && (targetView.isDisplay))
        {
            if (deactiveNotSelectRoutine != null)
            {
                StopCoroutine(deactiveNotSelectRoutine);
                deactiveNotSelectRoutine = null;
            }

            if (deactiveSelectRoutine != null)
            {
                StopCoroutine(deactiveSelectRoutine);
                deactiveSelectRoutine = null;
            }

            targetView.HideDisplay();
        }
    }

    /// <summary>
    /// Cuts TurnStartRoutine short. It plays Idle_Turn now rather than after the routine's
    /// end-of-frame wait, and does nothing if no turn start is pending.
    /// </summary>
    public void EndTurnStart()
    {
        if (!isAlive)
        {
            return;
        }

        if (!isTurnStartActionMotion)
        {
            return;
        }

        PlayMotion(ActorMotion.Idle_Turn);
        isTurnStartActionMotion = false;
        currentActorState = ActorState.Idle;
        if (turnStartRoutine != null)
        {
            StopCoroutine(turnStartRoutine);
            turnStartRoutine = null;
        }
    }

    /// <summary>
    /// Runs the damage routine: pValue is subtracted from HP.
    /// </summary>
    public void PlayShotAction(int pValue, int pShotAnimationNumber)
    {
        // Ignored when the object is inactive, the actor is dead or already in the Die state.
        if ((base.gameObject.activeSelf) && (isAlive) && (currentActorState != ActorState.Die))
        {
            StartCoroutine(ShotRoutine(pValue, pShotAnimationNumber));
        }
    }

    public void PlayHealAction(int pValue)
    {
        StartCoroutine(HealRoutine(pValue));
    }

    public void PlayReviveAction(int pValue)
    {
        StartCoroutine(ReviveRoutine(pValue));
    }

    /// <summary>
    /// Redraws the HP bar without animation, using curHP against the MaxHp stat with all effects
    /// applied.
    /// </summary>
    public void ShowHpBar()
    {
        ActorData actorData = GetCurrentDataCopy();
        int maxHp = actorData.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.hpBar != null)
            {
                bossParts.hpBar.SetGaugeImmediate(actorData.statData.curHP, maxHp, actorType);
            }
        }
        else
        {
            if (companionParts.hpBar != null)
            {
                companionParts.hpBar.SetGaugeImmediate(actorData.statData.curHP, maxHp, actorType);
            }
        }
    }

    /// <summary>
    /// Adds pValue and clamps at 0. With 300 stamina and pValue -500 the sum is -200 and is stored
    /// as 0, then the decrease animation runs toward 0 of 10000. Zero returns early without
    /// animating.
    /// </summary>
    public void ChangeBattleStamina(int pValue)
    {
        if (pValue == 0)
        {
            return;
        }

        battleActionStamina += pValue;
        battleActionStamina = Mathf.Max(battleActionStamina, 0);
        if (actorType == ActorType.Boss)
        {
            if (pValue > 0)
            {
                bossParts.actionStamina.BeginIncrease(battleActionStamina, 10000);
            }
            else if (pValue < 0)
            {
                bossParts.actionStamina.BeginDecrease(battleActionStamina, 10000);
            }
        }
        else
        {
            if (pValue > 0)
            {
                companionParts.actionStamina.BeginIncrease(battleActionStamina, 10000);
            }
            else if (pValue < 0)
            {
                companionParts.actionStamina.BeginDecrease(battleActionStamina, 10000);
            }

        }
    }

    /// <summary>
    /// Unlike the other Play* guards this skips the isAlive check, because HpActionRoutine itself
    /// handles the change to death.
    /// </summary>
    public void PlayHpAction()
    {
        if ((base.gameObject.activeSelf) && (currentActorState != ActorState.Die))
        {
            base.StartCoroutine(HpActionRoutine());
        }
    }

    public void PlayStaminaActionIfAlive()
    {
        if ((base.gameObject.activeSelf) && (isAlive) && (currentActorState != ActorState.Die))
        {
            base.StartCoroutine(StaminaActionRoutine());
        }
    }

    /// <summary>
    /// Adds 100 plus the Speed stat with all effects. Speed 150 adds 250, so 9900 becomes 10150.
    /// The gauge redraws without animation.
    /// </summary>
    public void AddStaminaBySpeed()
    {
        if (!isAlive)
        {
            return;
        }

        ActorData actorData = GetCurrentDataCopy();
        battleActionStamina += 100 + actorData.GetStat(StatType.Speed, EffectDurationKind.All, true, true);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }
        }
    }

    /// <summary>
    /// Empties the gauge for a living actor and, for non-boss actors, returns to the guard
    /// collider.
    /// </summary>
    public void ResetStamina()
    {
        if (!isAlive)
        {
            return;
        }

        battleActionStamina = 0;
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }

            activeCollider.enabled = false;
            guardCollider.enabled = true;
        }
    }

    /// <summary>
    /// Sets stamina to 7000 on the 10000-point gauge and redraws without animation.
    /// </summary>
    public void SetStaminaMax()
    {
        if (!isAlive)
        {
            return;
        }

        battleActionStamina = Mathf.FloorToInt(7000f);
        if (actorType == ActorType.Boss)
        {
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }
        }
        else
        {
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
            }
        }
    }

    /// <summary>
    /// Ally and Enemy look the bone up on the card model; other cases give null.
    /// </summary>
    public Bone FindBone(string pBoneName)
    {
        if (actorType == ActorType.Boss)
        {
            return bossParts.model.FindBone(pBoneName);
        }
        else
        {
            if (actorType == ActorType.Ally)
            {
                if (companionParts.model != null)
                {
                    return companionParts.model.FindBone(pBoneName);
                }
            }
            else if (actorType == ActorType.Enemy)
            {
                return companionParts.model.FindBone(pBoneName);
            }

            return (null);
        }
    }

    /// <summary>
    /// Returns the named bone's world position on the current model, or the actor's own position
    /// when no model is set. Appear places every pooled piece through this call, so the model must
    /// be taken first.
    /// </summary>
    public Vector3 GetAnchorPosition(string pAnchorName)
    {
        if (actorType == ActorType.Boss)
        {
            if (bossParts.model != null)
            {
                return bossParts.model.GetBoneWorldPosition(pAnchorName);
            }
        }
        else
        {
            if (actorType == ActorType.Ally)
            {
                if (companionParts.model != null)
                {
                    return companionParts.model.GetBoneWorldPosition(pAnchorName);
                }
            }
            else if (actorType == ActorType.Enemy)
            {
                if (companionParts.model != null)
                {
                    return companionParts.model.GetBoneWorldPosition(pAnchorName);
                }
            }
        }

        return (this.transform.position);
    }

    /// <summary>
    /// Same lookup as GetAnchorPosition, falling back to the actor's own rotation.
    /// </summary>
    public Quaternion GetAnchorRotation(string pAnchorName)
    {
        if (actorType == ActorType.Boss)
        {
            if (bossParts.model != null)
            {
                return bossParts.model.GetBoneWorldRotation(pAnchorName);
            }
        }
        else
        {
            if (actorType == ActorType.Ally)
            {
                if (companionParts.model != null)
                {
                    return companionParts.model.GetBoneWorldRotation(pAnchorName);
                }
            }
            else if (actorType == ActorType.Enemy)
            {
                if (companionParts.model != null)
                {
                    return companionParts.model.GetBoneWorldRotation(pAnchorName);
                }
            }
        }

        return (this.transform.rotation);
    }

    /// <summary>
    /// Repeating the current state is a no-op; otherwise isUseUltimateSkill is kept in step with
    /// the new state.
    /// </summary>
    public void SetSkillCostState(CompanionActor.SkillCostState pSkillCostState)
    {
        if (currentSkillCostState == pSkillCostState)
        {
            return;
        }

        currentSkillCostState = pSkillCostState;
        isUseUltimateSkill = (currentSkillCostState == SkillCostState.UltimateSkill);
    }

    /// <summary>
    /// Releases UltimateSkillRoutine from its End-phase wait.
    /// </summary>
    public void ClearUltimateAppearWait()
    {
        if (isUltimateSkillAppearWait)
        {
            isUltimateSkillAppearWait = false;
        }
    }

    /// <summary>
    /// Releases UltimateSkillRoutine from its Attack-phase wait.
    /// </summary>
    public void ClearUltimateCastWait()
    {
        if (isUltimateSkillCastEffectWait)
        {
            isUltimateSkillCastEffectWait = false;
        }
    }

    /// <summary>
    /// Ends SkillRoutine's Skill_FxFire_Loop, letting it queue Skill_FxFire_End.
    /// </summary>
    public void ClearNormalRangeAttack()
    {
        if (isNormalSkillRangeAttackAttking)
        {
            isNormalSkillRangeAttackAttking = false;
        }
    }

    /// <summary>
    /// Shows the turn marker if needed, plays its start animation once and queues the loop after
    /// it.
    /// </summary>
    public void ShowTargetTurnEffect()
    {

        if (turnView != null)
        {
            if (!turnView.isDisplay)
            {
                turnView.ShowDisplay();
            }

            turnView.PlayAnimation(EffectNames.StartState, false);
            turnView.QueueAnimation(EffectNames.LoopState, true);
        }
    }

    /// <summary>
    /// Queues the end animation after whatever is playing; the marker stays displayed.
    /// </summary>
    public void HideTargetTurnEffect()
    {
        if ((turnView != null) && (turnView.isDisplay))
        {
            turnView.QueueAnimation(EffectNames.EndState, false);
        }
    }

    /// <summary>
    /// Each sound helper finds the companion row by originalData's base index, then its sound set.
    /// An id of 0 means no sound, so nothing plays. This one also returns early for non-allies.
    /// </summary>
    public void PlayAllyAppearSound()
    {
        if (!isAlly)
        {
            return;
        }

        CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(GetOriginalData().baseData.index);
        SoundSetData soundData = Singleton<SoundSetTable>.Instance.Get(companionData.soundSetId);
        if (soundData.allyAppearSound != 0)
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.PlaySoundEffectById(soundData.allyAppearSound);
        }
    }

    public void PlayEnemyAppearSound()
    {
        CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(GetOriginalData().baseData.index);
        SoundSetData soundData = Singleton<SoundSetTable>.Instance.Get(companionData.soundSetId);
        if (soundData.enemyAppearSound != 0)
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.PlaySoundEffectById(soundData.enemyAppearSound);
        }
    }

    public void PlayAwakenUpSound()
    {
        CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(GetOriginalData().baseData.index);
        SoundSetData soundData = Singleton<SoundSetTable>.Instance.Get(companionData.soundSetId);
        if (soundData.awakenUpSound != 0)
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.PlaySoundEffectById(soundData.awakenUpSound);
        }
    }

    public void PlayShotSound()
    {
        CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(GetOriginalData().baseData.index);
        SoundSetData soundData = Singleton<SoundSetTable>.Instance.Get(companionData.soundSetId);
        if (soundData.shotSound != 0)
        {
            PELRINEXMonoSingleton<SoundManager>.Instance.PlaySoundEffectById(soundData.shotSound);
        }
    }

    public void ClearMotionFlags()
    {
    }

    /// <summary>
    /// Takes a list snapshot of currentData's spell durations and passes it to the spell-turn
    /// display, if one is attached.
    /// </summary>
    public void UpdateSpellDurations()
    {
        ActorData actorData = GetCurrentDataCopy();
        var spellDurations = actorData.spellDurationList.ToList();

        if (actorType == ActorType.Boss)
        {
            if (bossParts.spellTurn != null)
            {
                bossParts.spellTurn.SetSpellDurations(spellDurations);
            }
        }
        else
        {
            if (companionParts.spellTurn != null)
            {
                companionParts.spellTurn.SetSpellDurations(spellDurations);
            }
        }
        ClearMotionFlags();
    }

    /// <summary>
    /// Maps currentData experience to an awaken step: below 33 gives 0, 33 to 65 gives 1, 66 to 98
    /// gives 2, 99 and above gives 3. Experience 70 gives step 2.
    /// </summary>
    public void UpdateAwakenStep(bool pIsTurn)
    {
        if (!isAlive)
        {
            return;
        }

        isAwakenUpgradeComplete = false;
        int step = 0;
        if (GetCurrentDataCopy().experience < 33)
        {
            step = 0;
        }
        else if (33 <= GetCurrentDataCopy().experience && GetCurrentDataCopy().experience < 66)
        {
            step = 1;
        }
        else if (66 <= GetCurrentDataCopy().experience && GetCurrentDataCopy().experience < 99)
        {
            step = 2;
        }
        else if (99 <= GetCurrentDataCopy().experience)
        {
            step = 3;
        }

        // The experience display updates on every call for Common actors, even when the step does
        // not change.
        if (companionType == NoticeCategory.Common)
        {
            if (companionParts.awakenExp != null)
            {
                companionParts.awakenExp.SetExp(isAlly, GetCurrentDataCopy().experience);
            }
        }

        if (step == awakenStep)
        {
            return;
        }

        // A rise plays the sound. Both a rise and a drop restart UpgradeRoutine, which shows the
        // effects only for a rise. From step 0 at experience 70 the routine gets (2, 0) and
        // awakenStep becomes 2.
        isAwakenUpgradeComplete = (step > awakenStep);
        if (isAwakenUpgradeComplete)
        {
            PlayAwakenUpSound();
        }

        // Any earlier upgrade routine is stopped so two routines never change the skin at once.
        if (upgradeRoutine != null)
        {
            StopCoroutine(upgradeRoutine);
            upgradeRoutine = null;
        }

        if (delayRoutine != null)
        {
            StopCoroutine(delayRoutine);
            delayRoutine = null;
        }

        upgradeRoutine = UpgradeRoutine(step, awakenStep, pIsTurn);
        StartCoroutine(upgradeRoutine);
        awakenStep = step;
    }

    /// <summary>
    /// These delegate to the effect pool from Appear; it is null after ResetParts until Appear runs
    /// again.
    /// </summary>
    public DamageText GetDamageText()
    {
        return effectPool.NextDamageText();
    }

    public JudgeComponent GetJudgeComponent(CombatJudgement pJudgeType)
    {
        return effectPool.NextJudge(pJudgeType);
    }

    public SpellInfoComponent GetSpellInfoComponent()
    {
        return effectPool.NextSpellInfo();
    }

    public int GetDamageTextCount()
    {
        return effectPool.DamageTextCount();
    }

    public int GetJudgeCount()
    {
        return effectPool.JudgeCount();
    }

    public int GetSpellInfoCount()
    {
        return effectPool.SpellInfoCount();
    }

    /// <summary>
    /// Finds the first UltimateSkill entry in originalData's skills and passes its Level to
    /// GetSkillCost.
    /// </summary>
    public int GetUltimateSkillCost()
    {
        ActorData actorData = GetOriginalData();
        UpgradeStateData skillData = actorData.skillDataList.Find(x => x.Definition == SkillFilter.UltimateSkill);
        return actorData.GetSkillCost(skillData.Level);
    }

    /// <summary>
    /// Turns the model root and every attached gauge back on. Enemy class icons are under
    /// childObject, so they come back with it.
    /// </summary>
    public void ShowAll()
    {
        isHide = false;
        if (childObject != null)
        {
            childObject.SetActive(true);
        }

        if (actorType == ActorType.Boss)
        {
            if (bossParts.hpBar != null)
            {
                bossParts.hpBar.ShowDisplay();
            }
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.ShowDisplay();
            }
            if (bossParts.spellTurn != null)
            {
                bossParts.spellTurn.ShowDisplay();
            }
        }
        else
        {
            if (companionParts.hpBar != null)
            {
                companionParts.hpBar.ShowDisplay();
            }
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.ShowDisplay();
            }
            if (companionParts.spellTurn != null)
            {
                companionParts.spellTurn.ShowDisplay();
            }
        }
    }

    /// <summary>
    /// Disables the model root, which also hides anything parented to it, and hides each attached
    /// gauge.
    /// </summary>
    public void HideAll()
    {
        isHide = true;
        if (childObject != null)
        {
            childObject.SetActive(false);
        }

        if (actorType == ActorType.Boss)
        {
            if (bossParts.hpBar != null)
            {
                bossParts.hpBar.HideDisplay();
            }
            if (bossParts.actionStamina != null)
            {
                bossParts.actionStamina.HideDisplay();
            }
            if (bossParts.spellTurn != null)
            {
                bossParts.spellTurn.HideDisplay();
            }
        }
        else
        {
            if (companionParts.hpBar != null)
            {
                companionParts.hpBar.HideDisplay();
            }
            if (companionParts.actionStamina != null)
            {
                companionParts.actionStamina.HideDisplay();
            }
            if (companionParts.spellTurn != null)
            {
                companionParts.spellTurn.HideDisplay();
            }
        }
    }

    /// <summary>
    /// Plays one skill motion, then settles into idle. A companion skill with pIsMeleeAttack false
    /// continues into the Skill_FxFire loop until ClearNormalRangeAttack. isSkillActionMotion stays
    /// true for the whole routine.
    /// </summary>
    private IEnumerator SkillRoutine(string pSkillAnimationName, bool pIsMeleeAttack = false, bool pIsFocusTurn = false, bool pIsPassive = false)
    {
        isSkillActionMotion = true;
        isNormalSkillRangeAttackAttking = false;
        currentActorState = ActorState.AttackStart;


        // The boss branch plays Skill_1 whatever name is passed in, then waits the model's
        // animation length.
        if (actorType == ActorType.Boss)
        {
            bossParts.model.PlayAnimation(string.Format("Skill_{0}", 1), false);
            yield return new WaitForSeconds(bossParts.model.GetAnimationEnd());
        }
        else
        {
            // Set only in the companion branch, so a boss never enters the range loop below, which
            // uses the companion model.
            isNormalSkillRangeAttackAttking = !pIsMeleeAttack;
            companionParts.hpBar.OnSkillStartHook();
            companionParts.actionStamina.OnSkillStartHook();
            companionParts.spellTurn.OnSkillStartHook();
            companionParts.model.PlayAnimation(pSkillAnimationName, false);
            yield return new WaitForSeconds(companionParts.model.GetAnimationEnd());
        }

        // The loop runs a frame at a time until another caller clears the flag. The end animation
        // is then queued and awaited so idle does not cut it off.
        if (isNormalSkillRangeAttackAttking)
        {
            currentActorState = ActorState.AttackStart;
            companionParts.model.PlayAnimation(ActorMotion.Skill_FxFire_Loop.ToString(), true);
            while (isNormalSkillRangeAttackAttking)
            {
                yield return null;
            }

            companionParts.model.QueueAnimation(ActorMotion.Skill_FxFire_End.ToString(), false);
            while (companionParts.model.IsAnimating())
            {
                yield return null;
            }
        }

        if (actorType == ActorType.Boss)
        {
            // A boss returns to Idle_Turn only when both pIsFocusTurn and pIsPassive are true;
            // every other case uses Idle_NotTurn.
            if (!pIsFocusTurn || !pIsPassive)
            {
                PlayMotion(ActorMotion.Idle_NotTurn);
            }
            else
            {
                PlayMotion(ActorMotion.Idle_Turn);
            }
        }
        else
        {
            PlayMotion(ActorMotion.Idle_NotTurn);
            companionParts.hpBar.OnRoundStartHook();
            companionParts.actionStamina.OnRoundStartHook();
            companionParts.spellTurn.OnRoundStartHook();
        }

        currentActorState = ActorState.Idle;
        isSkillActionMotion = false;
    }

    /// <summary>
    /// Runs the ultimate skill in phases. It plays the intro models, then waits for two outside
    /// signals in turn (ClearUltimateCastWait, then ClearUltimateAppearWait) before going idle. The
    /// routine stays in a wait loop until its flag is cleared.
    /// </summary>
    private IEnumerator UltimateSkillRoutine()
    {
    
        isSkillActionMotion = true;
        isUltimateSkillCastEffectWait = true;
        isUltimateSkillAppearWait = true;
        currentUltimateSkillState = UltimateSkillState.Start;
        PlayEnemyAppearSound();

        {
            // Intro models come from BattleUltimateSkillManager by the actor's base index. All
            // start at once, so the first one's animation length sets the wait before all are
            // hidden.
            List<UltimateSkillModel> ultimateSkillSpineModelList = PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.GetReadySkills(GetCurrentDataCopy().baseData.index);
            for (int i = 0; i < ultimateSkillSpineModelList.Count; i++)
            {
                ultimateSkillSpineModelList[i].SetAnimation(EffectNames.AppearState, false);
            }

            yield return new WaitForSeconds(ultimateSkillSpineModelList[0].GetAnimationEnd());
            for (int i = 0; i < ultimateSkillSpineModelList.Count; i++)
            {
                ultimateSkillSpineModelList[i].Hide();
            }
        }

        currentActorState = ActorState.AttackStart;
        currentUltimateSkillState = UltimateSkillState.Attack;
        currentActorState = ActorState.Attacking;
        while (isUltimateSkillCastEffectWait)
        {
            yield return null;
        }

        currentUltimateSkillState = UltimateSkillState.End;
        while (isUltimateSkillAppearWait)
        {
            yield return null;
        }

        currentActorState = ActorState.AttackEnd;
        // One end-of-frame wait before idle is played.
        yield return new WaitForEndOfFrame();
        PlayMotion(ActorMotion.Idle_NotTurn);
        currentActorState = ActorState.Idle;
        isSkillActionMotion = false;
        currentUltimateSkillState = UltimateSkillState.None;
    }

    /// <summary>
    /// Applies an awaken step change. On a rise it plays Upgrade, updates the skin and shows one
    /// passive-name popup per gained step, waiting for each to close. On a drop or no change it
    /// only sets the skin.
    /// </summary>
    private IEnumerator UpgradeRoutine(int pCurrentUpdateStep, int pPrevUpgradeStep, bool pIsTurn)
    {
        isUpgradeStepMotion = true;
        isAwakenStepMotion = false;
        if (actorType == ActorType.Boss)
        {
            float waitTime = 0f;
            if (pPrevUpgradeStep < pCurrentUpdateStep)
            {
                BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                if (battleScriptable.ShowTempAwakenEffect)
                {
                    isAwakenStepMotion = true;
                    isAwakenStepMotion = false;
                }

                if (pIsTurn)
                {
                    PlayMotion(ActorMotion.Upgrade);
                }
                else
                {
                    PlayMotion(ActorMotion.Upgrade);
                }

                // The boss skin lives on infoFlag, and its animation length becomes the final
                // wait.
                if (bossParts.infoFlag != null)
                {
                    bossParts.infoFlag.SetStepSkin(pCurrentUpdateStep);
                    waitTime = bossParts.infoFlag.GetAnimationEnd();
                }

                // Popups pick AwakenPassiveSkill entries by step. Going from 0 to 2 uses entries 0
                // and 1. Entries past the end of the list are skipped.
                List<UpgradeStateData> passiveSkills = originalData.skillDataList.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
                for (int i = 0; i < pCurrentUpdateStep - pPrevUpgradeStep; i++)
                {
                    if (passiveSkills.Count > pPrevUpgradeStep + i)
                    {
                        UpgradeStateData passiveSkill = passiveSkills[pPrevUpgradeStep + i];
                        AwakenPassiveNameComponent passiveName = PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>.Instance.GetPassiveName(passiveSkill.Level);
                        passiveName.SetPosition(GetAnchorPosition(AnchorPoint.PassiveName));
                        // Popups run one after another: the next is requested only once this one
                        // is no longer active.
                        while (passiveName.isActive)
                        {
                            yield return null;
                        }
                    }
                }
            }
            else
            {
                if (bossParts.infoFlag != null)
                {
                    bossParts.infoFlag.SetStepSkin(pCurrentUpdateStep);
                    waitTime = bossParts.infoFlag.GetAnimationEnd();
                }
            }

            if (waitTime != 0f)
            {
                yield return new WaitForSeconds(waitTime);
            }
        }
        else
        {
            float waitTime = 0f;
            if (pPrevUpgradeStep < pCurrentUpdateStep)
            {
                BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                if (battleScriptable.ShowTempAwakenEffect)
                {
                    isAwakenStepMotion = true;
                    isAwakenStepMotion = false;
                }

                if (pIsTurn)
                {
                    PlayMotion(ActorMotion.Upgrade);
                    if (companionParts.awakenFx != null)
                    {
                        if (!companionParts.awakenFx.isDisplay)
                        {
                            companionParts.awakenFx.ShowDisplay();
                        }

                        companionParts.awakenFx.PlayAnimation(ActorMotion.Upgrade.ToString(), false);
                    }
                }
                else
                {
                    PlayMotion(ActorMotion.Upgrade);
                    if (companionParts.awakenFx != null)
                    {
                        if (!companionParts.awakenFx.isDisplay)
                        {
                            companionParts.awakenFx.ShowDisplay();
                        }

                        companionParts.awakenFx.PlayAnimation(ActorMotion.Upgrade.ToString(), false);
                    }
                }

                // The companion skin is changed at once, before the popups run.
                companionParts.model.ApplyLevelSkin(pCurrentUpdateStep);
                List<UpgradeStateData> passiveSkills = originalData.skillDataList.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
                for (int i = 0; i < pCurrentUpdateStep - pPrevUpgradeStep; i++)
                {
                    if (passiveSkills.Count > pPrevUpgradeStep + i)
                    {
                        UpgradeStateData passiveSkill = passiveSkills[pPrevUpgradeStep + i];
                        AwakenPassiveNameComponent passiveName = PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>.Instance.GetPassiveName(passiveSkill.Level);
                        passiveName.SetPosition(GetAnchorPosition(AnchorPoint.PassiveName));
                        while (passiveName.isActive)
                        {
                            yield return null;
                        }
                    }
                }
            }
            else
            {
                companionParts.model.ApplyLevelSkin(pCurrentUpdateStep);
            }

            if (waitTime != 0f)
            {
                yield return new WaitForSeconds(waitTime);
            }
        }

        isUpgradeStepMotion = false;
    }

    /// <summary>
    /// Marks the turn start, waits to the end of the frame and then loops Idle_Turn, unless
    /// EndTurnStart stops it first.
    /// </summary>
    private IEnumerator TurnStartRoutine()
    {
        currentActorState = ActorState.TurnStart;
        isTurnStartActionMotion = true;
        yield return new WaitForEndOfFrame();
        PlayMotion(ActorMotion.Idle_Turn);
        isTurnStartActionMotion = false;
        currentActorState = ActorState.Idle;
    }

    private IEnumerator DelayRoutine(float pDelayTime, int pValue)
    {
        yield return new WaitForSeconds(pDelayTime);
    }

    /// <summary>
    /// Plays the entrance and reveals the gauges. The routine ends when the HP bar's update
    /// animation finishes.
    /// </summary>
    private IEnumerator PlayAppearRoutine()
    {
        currentActorState = ActorState.Appear;
        isAppearActionMotion = true;
        PlayMotion(ActorMotion.Appear);
        if (actorType == ActorType.Boss)
        {
            bossParts.actionStamina.ShowDisplay();
            bossParts.hpBar.ShowDisplay();
            bossParts.hpBar.PlayHpUpdate();
            while (bossParts.hpBar.isUpdate)
            {
                yield return null;
            }
        }
        else
        {
            if (companionParts.awakenFx != null)
            {
                if (!companionParts.awakenFx.isDisplay)
                {
                    companionParts.awakenFx.ShowDisplay();
                }

                companionParts.awakenFx.PlayAnimation(ActorMotion.Appear.ToString(), false);
            }
            // The experience display, class icon and gauges were hidden when Appear took them, so
            // they are revealed here.
            companionParts.awakenExp.ShowDisplayOnly();
            companionParts.classView.Show();
            companionParts.actionStamina.ShowDisplay();
            companionParts.hpBar.ShowDisplay();
            companionParts.actionStamina.PlayAppear();
            companionParts.hpBar.PlayAppear();
            while (companionParts.hpBar.isUpdate)
            {
                yield return null;
            }
        }

        isAppearActionMotion = false;
        currentActorState = ActorState.Idle;
    }

    private IEnumerator ShotRoutine(int pValue, int pShotAnimationNumber)
    {
        isDamageActinoMotion = true;
        currentActorState = ActorState.Shot;
        ActorData actorData = GetCurrentDataCopy();
        // HP is clamped at 0: 120 HP hit for 200 becomes 0. The bar and stamina display play the
        // shot numbered pShotAnimationNumber.
        actorData.statData.curHP = Mathf.Max(actorData.statData.curHP - pValue, 0);
        int maxHp = actorData.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
        if (actorType == ActorType.Boss)
        {
            bossParts.hpBar.BeginDecrease(actorData.statData.curHP, maxHp, pShotAnimationNumber, actorType);
            bossParts.actionStamina.PlaySkillShot(pShotAnimationNumber);
        }
        else
        {
            companionParts.hpBar.BeginDecrease(actorData.statData.curHP, maxHp, pShotAnimationNumber, actorType);
            companionParts.actionStamina.PlaySkillShot(pShotAnimationNumber);
        }

        // HpActionRoutine waits for the bar animation and handles death, so this routine can
        // finish after one frame.
        PlayHpAction();
        yield return null;
        // The state returns to Idle only while isAlive holds, leaving the death handling to
        // HpActionRoutine.
        if (currentActorState != ActorState.Idle && isAlive)
        {
            currentActorState = ActorState.Idle;
        }

        isDamageActinoMotion = false;
    }

    private IEnumerator HealRoutine(int pValue)
    {
        isHealActionMotion = true;
        currentActorState = ActorState.Shot;
        ActorData actorData = GetCurrentDataCopy();
        // Capped at statData.maxHP: 80 HP healed by 50 with maxHP 100 becomes 100. The bar is set
        // directly rather than animated down.
        actorData.statData.curHP = Mathf.Min(actorData.statData.curHP + pValue, actorData.statData.maxHP);
        int maxHp = actorData.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
        if (actorType == ActorType.Boss)
        {
            bossParts.hpBar.SetHp(actorData.statData.curHP, maxHp, actorType);
        }
        else
        {
            companionParts.hpBar.SetHp(actorData.statData.curHP, maxHp, actorType);
        }

        PlayHpAction();
        yield return null;
        currentActorState = ActorState.Idle;
        isHealActionMotion = false;
    }

    private IEnumerator ReviveRoutine(int pValue)
    {
        isReviveActionMotion = true;
        currentActorState = ActorState.Revive;
        ActorData actorData = GetCurrentDataCopy();
        // Appear fills only the slots that ReleaseDeadParts emptied, bringing the gauges and
        // markers back before the HP bar is set.
        Appear(actorData);
        int maxHp = actorData.GetStat(StatType.MaxHp, EffectDurationKind.All, true, true);
        // HP becomes pValue, capped at the MaxHp stat with effects: reviving with 500 and MaxHp
        // 300 gives 300.
        actorData.statData.curHP = Mathf.Min(pValue, maxHp);
        if (actorType == ActorType.Boss)
        {
            bossParts.hpBar.SetHp(actorData.statData.curHP, maxHp, actorType);
        }
        else
        {
            companionParts.hpBar.SetHp(actorData.statData.curHP, maxHp, actorType);
        }

        yield return null;
        currentActorState = ActorState.Idle;
        isReviveActionMotion = false;
    }

    /// <summary>
    /// Plays the hit reaction with sound and camera shake, then waits the model's animation length
    /// before going idle.
    /// </summary>
    private IEnumerator ShotJudgeRoutine(CombatJudgement pJudgeType, bool pIsLeftAnimation)
    {
        isShotJudgeActionMotion = true;
        currentActorState = ActorState.Shot;
        PlayShotSound();
        PlayMotion(ActorMotion.Shot, pJudgeType, 0, pIsLeftAnimation);
        PELRINEXMonoSingleton<CameraManager>.Instance.ShakeCamera();
        if (actorType == ActorType.Boss)
        {
            yield return new WaitForSeconds(bossParts.model.GetAnimationEnd());
        }
        else
        {
            yield return new WaitForSeconds(companionParts.model.GetAnimationEnd());
        }

        currentActorState = ActorState.Idle;
        isShotJudgeActionMotion = false;
    }

    /// <summary>
    /// Waits for the HP bar animation, then checks life. On death it plays Die_Start, waits its
    /// length, loops Die_Idle and returns the dead actor's pieces.
    /// </summary>
    private IEnumerator HpActionRoutine()
    {
        isHPActionMotion = true;
        // This is the live data, so isAlive is read after the bar animation, with whatever HP the
        // earlier write left.
        ActorData tempActorData = GetCurrentDataCopy();
        if (actorType == ActorType.Boss)
        {
            bossParts.hpBar.PlayHpUpdate();
            while (bossParts.hpBar.isUpdate)
            {
                yield return null;
            }

            if (tempActorData.isAlive)
            {
                currentActorState = ActorState.Idle;
            }
            else
            {
                currentActorState = ActorState.Die;
                PlayMotion(ActorMotion.Die_Start);
                yield return new WaitForSeconds(bossParts.model.GetAnimationEnd());
                PlayMotion(ActorMotion.Die_Idle);
                // Gauges and markers go back to their pools. The model (and a companion's
                // awakenFx) stays, so the death pose stays visible until ResetParts.
                ReleaseDeadParts(tempActorData);
            }
        }
        else
        {
            companionParts.hpBar.PlayHpUpdate();
            while (companionParts.hpBar.isUpdate)
            {
                yield return null;
            }

            if (tempActorData.isAlive)
            {
                currentActorState = ActorState.Idle;
            }
            else
            {
                currentActorState = ActorState.Die;
                if (companionParts.awakenFx != null)
                {
                    if (!companionParts.awakenFx.isDisplay)
                    {
                        companionParts.awakenFx.ShowDisplay();
                    }

                    companionParts.awakenFx.PlayAnimation(ActorMotion.Die_Start.ToString(), false);
                }
                PlayMotion(ActorMotion.Die_Start);
                yield return new WaitForSeconds(companionParts.model.GetAnimationEnd());
                PlayMotion(ActorMotion.Die_Idle);
                ReleaseDeadParts(tempActorData);
            }
        }
        isHPActionMotion = false;
    }

    /// <summary>
    /// Applies the stamina change queued on the gauge and waits until its animation finishes.
    /// </summary>
    private IEnumerator StaminaActionRoutine()
    {
        isActoinStaminaActionMotion = true;
        if (actorType == ActorType.Boss)
        {
            bossParts.actionStamina.ApplyPendingUpdate();
            while (bossParts.actionStamina.isUpdate)
            {
                yield return null;
            }
        }
        else
        {
            companionParts.actionStamina.ApplyPendingUpdate();
            while (companionParts.actionStamina.isUpdate)
            {
                yield return null;
            }
        }

        isActoinStaminaActionMotion = false;
    }

    /// <summary>
    /// Plays the fade-out for the given target state and hides the marker once no animation is
    /// running.
    /// </summary>
    private IEnumerator DeactiveSelectRoutine()
    {
        targetView.QueueAnimation(SelectState.Deactive_Select.ToString(), false);
        while (targetView.HasRunningAnimation())
        {
            yield return null;
        }
        targetView.HideDisplay();
    }

    private IEnumerator DeactiveNotSelectRoutine()
    {
        targetView.QueueAnimation(SelectState.Deactive_NotSelect.ToString(), false);
        while (targetView.HasRunningAnimation())
        {
            yield return null;
        }
        targetView.HideDisplay();
    }

    /// <summary>
    /// Records the Level of the first NormalSkill and the first UltimateSkill entry; later matches
    /// are ignored.
    /// </summary>
    private void FindSkillIndexes(ActorData pActorData)
    {
        for (int i = 0; i < pActorData.skillDataList.Count; i++)
        {
            if (pActorData.skillDataList[i].Definition == SkillFilter.NormalSkill)
            {
                normalSkillIndex = pActorData.skillDataList[i].Level;
                break;
            }
        }

        for (int i = 0; i < pActorData.skillDataList.Count; i++)
        {
            if (pActorData.skillDataList[i].Definition == SkillFilter.UltimateSkill)
            {
                ultimateSkillIndex = pActorData.skillDataList[i].Level;
                break;
            }
        }
    }

    /// <summary>
    /// Maps a motion to model animations. Bosses repeat each animation on infoFlag when present.
    /// One-shot motions queue a looping Idle_NotTurn behind them. pJudgeType and pValue are not
    /// read.
    /// </summary>
    private void PlayMotion(ActorMotion pMotion, CombatJudgement pJudgeType = CombatJudgement.None, int pValue = 0, bool pIsLeft = false)
    {
        string animationName;
        if (actorType == ActorType.Boss)
        {
            switch (pMotion)
            {
                case ActorMotion.Appear:
                    bossParts.model.PlayAnimation(pMotion.ToString(), false);
                    bossParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), false);
                        bossParts.infoFlag.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    }
                    break;
                case ActorMotion.Shot:
                    // The direction becomes part of the name: a left hit plays "Shot_Left", a
                    // right hit "Shot_Right".
                    animationName = string.Format("{0}_{1}", pMotion, (pIsLeft ? "Left" : "Right"));
                    bossParts.model.PlayAnimation(animationName, false);
                    bossParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(animationName, false);
                        bossParts.infoFlag.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    }
                    break;
                case ActorMotion.Idle_Turn:
                    bossParts.model.PlayAnimation(pMotion.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), true);
                    }
                    break;
                case ActorMotion.Idle_NotTurn:
                    bossParts.model.PlayAnimation(pMotion.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), true);
                    }
                    break;
                case ActorMotion.Die_Start:
                    bossParts.model.PlayAnimation(pMotion.ToString(), false);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), false);
                    }
                    break;
                case ActorMotion.Die_Idle:
                    bossParts.model.PlayAnimation(pMotion.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), true);
                    }
                    break;
                case ActorMotion.Upgrade:
                    bossParts.model.PlayAnimation(pMotion.ToString(), false);
                    bossParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    if (bossParts.infoFlag != null)
                    {
                        bossParts.infoFlag.PlayAnimation(pMotion.ToString(), false);
                        bossParts.infoFlag.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    }
                    break;
                // Motions without a case here, such as UltimateSkill or the Skill_FxFire motions,
                // are not played; an EnumSetting error naming the enum type and value is reported
                // instead.
                default:
                    animationName = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", pMotion.GetType().Name, pMotion);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, animationName, 1);
                    break;
            }
        }
        else
        {
            switch (pMotion)
            {
                case ActorMotion.Appear:
                    companionParts.model.PlayAnimation(pMotion.ToString(), false);
                    companionParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    break;
                case ActorMotion.Idle_Turn:
                    companionParts.model.PlayAnimation(pMotion.ToString(), true);
                    break;
                case ActorMotion.Idle_NotTurn:
                    companionParts.model.PlayAnimation(pMotion.ToString(), true);
                    break;
                case ActorMotion.Shot:
                    animationName = string.Format("{0}_{1}", pMotion, (pIsLeft ? "Left" : "Right"));
                    companionParts.model.PlayAnimation(animationName, false);
                    companionParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    break;
                case ActorMotion.Die_Start:
                    companionParts.model.PlayAnimation(pMotion.ToString(), false);
                    break;
                case ActorMotion.Die_Idle:
                    companionParts.model.PlayAnimation(pMotion.ToString(), false);
                    break;
                case ActorMotion.Die_End:
                    companionParts.model.PlayAnimation(pMotion.ToString(), false);
                    break;
                case ActorMotion.Upgrade:
                    companionParts.model.PlayAnimation(pMotion.ToString(), false);
                    companionParts.model.QueueAnimation(ActorMotion.Idle_NotTurn.ToString(), true);
                    break;
                default:
                    animationName = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", pMotion.GetType().Name, pMotion);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, animationName, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a target marker state; does nothing when no marker is held.
    /// </summary>
    private void SetTargetViewState(SelectState pState)
    {
        if (targetView == null)
        {
            return;
        }

        switch (pState)
        {
            case SelectState.Active:
                if (!targetView.isDisplay)
                {
                    targetView.EnableDisplay();
                }

                targetView.PlayAnimation(pState.ToString(), false);
                targetView.QueueAnimation(SelectState.Idle.ToString(), true);
                break;
            case SelectState.Idle:
                targetView.PlayAnimation(pState.ToString(), true);
                break;
            // Fades only a shown marker, restarting any fade already running.
            case SelectState.Deactive_NotSelect:
                if ((targetView.isDisplay))
                {
                    if (deactiveNotSelectRoutine != null)
                    {
                        StopCoroutine(deactiveNotSelectRoutine);
                        deactiveNotSelectRoutine = null;
                    }

                    deactiveNotSelectRoutine = DeactiveNotSelectRoutine();
                    StartCoroutine(deactiveNotSelectRoutine);
                }
                break;
            case SelectState.Deactive_Select:
                if (deactiveSelectRoutine != null)
                {
                    StopCoroutine(deactiveSelectRoutine);
                    deactiveSelectRoutine = null;
                }

                deactiveSelectRoutine = DeactiveSelectRoutine();
                StartCoroutine(deactiveSelectRoutine);
                break;
        }
    }

    /// <summary>
    /// Acquires each pooled piece whose slot is empty, then places it at its anchor. SetActorMotion
    /// and ReviveRoutine both call it; on revive only the pieces ReleaseDeadParts returned are
    /// taken again. Gauges start hidden until PlayAppearRoutine or ShowAll reveals them.
    /// </summary>
    private void Appear(ActorData pActorData)
    {
        isHide = false;
        if (actorType == ActorType.Boss)
        {
            // The model is taken first because every later placement reads bone positions from it.
            if (bossParts.model == null)
            {
                bossParts.model = PELRINEXMonoSingleton<BattleActorModelCharacterManager>.Instance.TakeInactiveCharacter(pActorData.baseData.index);
                bossParts.model.SetParent(GetModelRoot(), false);
            }

            // The gauge type follows bossType: Boss_Element and Boss_AncientGod each have their
            // own HP and stamina gauges.
            if (bossParts.hpBar == null)
            {
                if (bossParts.bossType == NoticeCategory.Boss_Element)
                {
                    bossParts.hpBar = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.ElementBossHP) as HPBaseComponent;
                }
                else if (bossParts.bossType == NoticeCategory.Boss_AncientGod)
                {
                    bossParts.hpBar = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.AncientBossHP) as HPBaseComponent;
                }

                bossParts.hpBar.AttachTo(base.transform, false);
                bossParts.hpBar.SetPosition(GetAnchorPosition(AnchorPoint.HpBar));
                bossParts.hpBar.SetHp(currentData.statData.curHP, currentData.statData.maxHP, actorType);
                bossParts.hpBar.HideDisplay();
            }
            if (bossParts.actionStamina == null)
            {
                if (bossParts.bossType == NoticeCategory.Boss_Element)
                {
                    bossParts.actionStamina = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.ElementBossActionStamina) as ActionStaminaBaseComponent;
                }
                else if (bossParts.bossType == NoticeCategory.Boss_AncientGod)
                {
                    bossParts.actionStamina = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.AncientBossActionStamina) as ActionStaminaBaseComponent;
                }

                bossParts.actionStamina.AttachTo(base.transform, false);
                bossParts.actionStamina.SetPosition(GetAnchorPosition(AnchorPoint.ActionStamina));
                bossParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
                bossParts.actionStamina.PlayIdleAnimation(false);
                bossParts.actionStamina.HideDisplay();

            }
            if (bossParts.spellTurn == null)
            {
                bossParts.spellTurn = PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.GetSpellTurn(actorType, bossParts.bossType);
                bossParts.spellTurn.AttachTo(base.transform, false);
                bossParts.spellTurn.SetPosition(GetAnchorPosition(AnchorPoint.SpellTurn) + BossSpellTurnOffset);
                bossParts.spellTurn.actorData = GetCurrentDataCopy();
            }
        }
        else
        {
            if (companionParts.model == null)
            {
                companionParts.model = PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.TakeInactiveCard(pActorData.baseData.index);
                companionParts.model.SetParent(GetModelRoot(), false);
            }

            if (companionParts.awakenExp == null)
            {
                companionParts.awakenExp = PELRINEXMonoSingleton<BattleActorAwakenExpManager>.Instance.Acquire();
                companionParts.awakenExp.AttachTo(base.transform, false);
                companionParts.awakenExp.MoveTo(GetAnchorPosition(AnchorPoint.AwakenExp));
                companionParts.awakenExp.SetExp(actorType == ActorType.Ally, 0);
                companionParts.awakenExp.HideDisplayOnly();
            }

            if (companionParts.classView == null)
            {
                companionParts.classView = PELRINEXMonoSingleton<BattleActorClassManager>.Instance.Acquire();
                // Allies hang the class icon on the actor; others hang it under the model root, so
                // HideAll hides it with the model.
                if (actorType == ActorType.Ally)
                {
                    companionParts.classView.SetParent(base.transform, false);
                }
                else
                {
                    companionParts.classView.SetParent(GetModelRoot(), false);
                }

                companionParts.classView.SetPosition(GetAnchorPosition(AnchorPoint.ClassIcon));
                companionParts.classView.SetRole(pActorData.baseData.classType, pActorData.baseData.elementType);
                companionParts.classView.Hide();
            }

            if (companionParts.awakenFx == null)
            {
                companionParts.awakenFx = PELRINEXMonoSingleton<BattleActorAwakenFxManager>.Instance.Acquire();
                companionParts.awakenFx.SetParent(GetModelRoot(), false);
                companionParts.awakenFx.Hide();

            }
            // The HP bar starts from currentData's current and max HP, so currentData must be
            // filled before Appear.
            if (companionParts.hpBar == null)
            {
                if (actorType == ActorType.Ally)
                {
                    companionParts.hpBar = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.CompanionAllyHP) as HPBaseComponent;
                }
                else
                {
                    companionParts.hpBar = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.CompanionEnemyHP) as HPBaseComponent;
                }

                companionParts.hpBar.AttachTo(base.transform, false);
                companionParts.hpBar.SetPosition(GetAnchorPosition(AnchorPoint.HpBar) + HpBarOffset);
                companionParts.hpBar.ResetGauge(currentData.statData.curHP, currentData.statData.maxHP, actorType);
                companionParts.hpBar.HideDisplay();
            }
            if (companionParts.actionStamina == null)
            {
                if (actorType == ActorType.Ally)
                {
                    companionParts.actionStamina = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.CompanionAllyActionStamina) as ActionStaminaBaseComponent;
                }
                else
                {
                    companionParts.actionStamina = PELRINEXMonoSingleton<BattleComponentManager>.Instance.GetInactiveComponent(BattleGauge.CompanionEnemyActionStamina) as ActionStaminaBaseComponent;
                }

                companionParts.actionStamina.AttachTo(base.transform, false);
                companionParts.actionStamina.SetPosition(GetAnchorPosition(AnchorPoint.ActionStamina) + StaminaOffset);
                companionParts.actionStamina.SetGaugeImmediate(battleActionStamina, 10000);
                companionParts.actionStamina.PlayIdleAnimation(false);
                companionParts.actionStamina.HideDisplay();
            }
            if (companionParts.spellTurn == null)
            {
                companionParts.spellTurn = PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.GetSpellTurn(actorType, NoticeCategory.Common);
                companionParts.spellTurn.AttachTo(base.transform, false);
                companionParts.spellTurn.SetPosition(GetAnchorPosition(AnchorPoint.SpellTurn) + SpellTurnOffset);
                companionParts.spellTurn.actorData = GetCurrentDataCopy();
            }

        }


        // Target and turn markers are shared by all actor kinds and start hidden.
        if (targetView == null)
        {
            targetView = PELRINEXMonoSingleton<BattleActorTargetManager>.Instance.TakeInactiveTarget();
            targetView.SetParent(base.transform, false);
            targetView.SetPosition(GetAnchorPosition(AnchorPoint.Target));
            targetView.SetElementSkin(ElementAttack.Element2.Element_Common);
            targetView.HideDisplay();
        }

        if (turnView == null)
        {
            turnView = PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.TakeInactiveTurn(actorType);
            turnView.SetParent(base.transform, false);
            turnView.SetLocalOffset(GetAnchorPosition(AnchorPoint.Turn));
            turnView.HideDisplay();
        }

        if (effectPool == null)
        {
            effectPool = PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.Instance.Acquire();
        }

        // Appear always leaves the actor Idle, including when ReviveRoutine has just set Revive.
        currentActorState = ActorState.Idle;
    }

    /// <summary>
    /// Returns the pieces a dead actor no longer shows. The model stays in place, and the two
    /// fade-out routines are stopped because they would touch the target marker after it is
    /// returned.
    /// </summary>
    private void ReleaseDeadParts(ActorData pActorData)
    {
        if (actorType == ActorType.Boss)
        {
            if ((bossParts.hpBar != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(bossParts.hpBar);
                bossParts.hpBar = null;
            }
            if ((bossParts.actionStamina != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(bossParts.actionStamina);
                bossParts.actionStamina = null;
            }
            if ((bossParts.spellTurn != null) && PELRINEXMonoSingleton<BattleSpellTurnManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.ReturnSpellTurn(bossParts.spellTurn);
                bossParts.spellTurn = null;
            }
        }
        else
        {
            if ((companionParts.awakenExp != null) && PELRINEXMonoSingleton<BattleActorAwakenExpManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorAwakenExpManager>.Instance.Release(companionParts.awakenExp);
                companionParts.awakenExp = null;
            }
            if ((companionParts.classView != null) && PELRINEXMonoSingleton<BattleActorClassManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorClassManager>.Instance.Release(companionParts.classView);
                companionParts.classView = null;
            }
            if ((companionParts.hpBar != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(companionParts.hpBar);
                companionParts.hpBar = null;
            }
            if ((companionParts.actionStamina != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(companionParts.actionStamina);
                companionParts.actionStamina = null;
            }
            if ((companionParts.spellTurn != null) && PELRINEXMonoSingleton<BattleSpellTurnManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.ReturnSpellTurn(companionParts.spellTurn);
                companionParts.spellTurn = null;
            }
        }

        if ((targetView != null) && PELRINEXMonoSingleton<BattleActorTargetManager>.HasInstance)
        {
            PELRINEXMonoSingleton<BattleActorTargetManager>.Instance.RegisterTarget(targetView);
            targetView = null;
        }

        if ((turnView != null) && PELRINEXMonoSingleton<BattleActorTurnManager>.HasInstance)
        {
            PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.RegisterTurn(turnView);
            turnView = null;
        }

        // The marker field is null by now, so a running fade-out routine must not continue.
        if (deactiveSelectRoutine != null)
        {
            StopCoroutine(deactiveSelectRoutine);
            deactiveSelectRoutine = null;
        }

        if (deactiveNotSelectRoutine != null)
        {
            StopCoroutine(deactiveNotSelectRoutine);
            deactiveNotSelectRoutine = null;
        }

    }

    /// <summary>
    /// Requires Awake to have found childObject.
    /// </summary>
    private Transform GetModelRoot()
    {
        return (childObject.transform);
    }

    /// <summary>
    /// Holds the pooled pieces of an Ally or Enemy actor; each field is null until Appear fills it.
    /// </summary>
    private class CompanionParts
    {
        public CompanionView model;
        public AwakenExpView awakenExp;
        public ClassActorView classView;
        public AwakenFxView awakenFx;
        public HPBaseComponent hpBar;
        public ActionStaminaBaseComponent actionStamina;
        public SpellTurnComponent spellTurn;

        /// <summary>
        /// Companion models return to the card pool they were taken from. The reference is kept
        /// when the manager is missing.
        /// </summary>
        public void Release()
        {
            if (model != null)
            {
                if (PELRINEXMonoSingleton<BattleActorModelCardManager>.HasInstance && model.isAlly)
                {
                    PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.RegisterCard(model);
                    model = null;
                }
                else if (PELRINEXMonoSingleton<BattleActorModelCardManager>.HasInstance && !model.isAlly)
                {
                    PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.RegisterCard(model);
                    model = null;
                }
            }
            if (awakenExp != null && PELRINEXMonoSingleton<BattleActorAwakenExpManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorAwakenExpManager>.Instance.Release(awakenExp);
                awakenExp = null;
            }
            if (classView != null && PELRINEXMonoSingleton<BattleActorClassManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorClassManager>.Instance.Release(classView);
                classView = null;
            }
            if (awakenFx != null && PELRINEXMonoSingleton<BattleActorAwakenFxManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorAwakenFxManager>.Instance.Release(awakenFx);
                awakenFx = null;
            }
            if ((hpBar != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(hpBar);
                hpBar = null;
            }
            if ((actionStamina != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(actionStamina);
                actionStamina = null;
            }
            if ((spellTurn != null) && PELRINEXMonoSingleton<BattleSpellTurnManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.ReturnSpellTurn(spellTurn);
                spellTurn = null;
            }
        }
    }

    /// <summary>
    /// Holds a boss actor's pooled pieces. bossType is set in SetActorMotion before Appear reads
    /// it.
    /// </summary>
    private class BossParts
    {
        public NoticeCategory bossType;
        public CompanionView model;

        public HPBaseComponent hpBar;
        public ActionStaminaBaseComponent actionStamina;
        public SpellTurnComponent spellTurn;

        public BattleActorInfoFlag infoFlag;
    
        /// <summary>
        /// Returns each piece to its manager when that manager exists and clears the slot; a piece
        /// whose manager is missing stays referenced.
        /// </summary>
        public void Release()
        {
            if (model != null && PELRINEXMonoSingleton<BattleActorModelCharacterManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleActorModelCharacterManager>.Instance.RegisterCharacter(model);
                model = null;
            }
            if ((hpBar != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(hpBar);
                hpBar = null;
            }
            if ((actionStamina != null) && PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.RegisterComponent(actionStamina);
                actionStamina = null;
            }
            if ((spellTurn != null) && PELRINEXMonoSingleton<BattleSpellTurnManager>.HasInstance)
            {
                PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.ReturnSpellTurn(spellTurn);
                spellTurn = null;
            }
            // infoFlag is released through its own Release call rather than through a manager.
            if (infoFlag != null)
            {
                infoFlag.Release();
                infoFlag = null;
            }
        }
    }
}
