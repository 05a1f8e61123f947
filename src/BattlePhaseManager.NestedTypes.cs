/*
 * Holds the nested data types and two hand-written coroutine enumerators used by the battle phase
 * manager. PhaseInfo describes one action: hits holds TargetOrder entries and targetList holds
 * TargetResult outcomes, while LinkData, ShotIndexPair and BattleCounters are plain holders. Each
 * enumerator builds a private generator Run() on its first MoveNext and republishes that
 * generator's yields through Current. Its input fields must therefore be filled before the first
 * step. SkillPhaseEnumerator2 keeps owner.runningPresentationCount raised while it plays and waits
 * on effects, and SpeechIterator picks a talk line from the tables and waits while it is shown.
 */
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 페이즈 매니저
/// </summary>
public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    #region Variables

    /// <summary>
    /// 결과 데이터
    /// </summary>
    public class TargetResult
    {
        #region Variables

        /// <summary>
        /// 오브젝트 인덱스
        /// </summary>
        public int slot;

        /// <summary>
        /// 판정 타입
        /// </summary>
        public CombatJudgement judgeType;

        /// <summary>
        /// 타겟 타입
        /// </summary>
        public ActionType category;

        public int power;

        /// <summary>
        /// 상태 효과 타입
        /// </summary>
        public EffectTiming spellKind;

        /// <summary>
        /// 상태 효과 이펙트 타입
        /// </summary>
        public EffectCatalog.EffType effType;
        /// <summary>
        /// Both aliases read effType and store nothing of their own, so they always return the same
        /// value as effType and as each other.
        /// </summary>
        public EffectCatalog.EffType spellId => effType;
        public EffectCatalog.EffType spellLevel => effType;

        public int duration;

        public int damage;

        public int healing;

        public int cost;

        public int turns;

        public int stacks;

        public ActiveEffect skillData;

        /// <summary>
        /// 대사 타입
        /// </summary>
        public BattleLogType speechType;

        public bool isReflected;
        /// <summary>
        /// Starts at -1 until a target index is assigned.
        /// </summary>
        public int targetIndex = -1;

        #endregion Variables
    }

    /// <summary>
    /// 페이즈 정보
    /// </summary>
    public class PhaseInfo
    {
        #region Variables

        public int round;

        /// <summary>
        /// sequence, source, caster, skill and result start at -1, while round and stamina start at
        /// 0.
        /// </summary>
        public int sequence = -1;

        public int source = -1;

        public int stamina;

        /// <summary>
        /// 시전자 위치
        /// </summary>
        public int caster = -1;

        public int skill = -1;

        public bool isDone;

        /// <summary>
        /// 타입 정보 리스트
        /// </summary>
        public List<TargetOrder> hits = new List<TargetOrder>();

        /// <summary>
        /// 결과 데이터 리스트
        /// </summary>
        public List<TargetResult> targetList = new List<TargetResult>();

        /// <summary>
        /// 대사 타입
        /// </summary>
        public BattleLogType kind;

        public int result = -1;

        #endregion Variables
    }

    /// <summary>
    /// 타입 정보
    /// </summary>
    public class TargetOrder
    {
        #region Variables

        public int slotIndex = -1;

        public bool isUnique;
        /// <summary>
        /// isApplied is a second name for isUnique, and both names read and write the same field.
        /// </summary>
        public bool isApplied { get => isUnique; set => isUnique = value; }

        public int order = -1;

        #endregion Variables
    }

    /// <summary>
    /// 단계별 행동 데이터
    /// </summary>
    public enum PhaseStep
    {
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, so reordering them changes any
        /// stored or compared numeric value.
        /// </summary>
        ActionStaminaUpdate,
        TurnStart,
        TurnUpdate,
        TurnEnd
    }

    public class LinkData
    {
        #region Variables

        public int turn;

        public int value;
        /// <summary>
        /// power is a second name for value, and setting either one changes both.
        /// </summary>
        public int power { get => this.value; set => this.value = value; }

        public int priority;

        public int position;

        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them at once.
        /// </summary>
        public List<int> targets = new List<int>();

        public List<int> allies = new List<int>();

        #endregion Variables
    }

    public class ShotIndexPair
    {
        #region Variables

        public int primaryIndex;

        public int secondaryIndex;

        #endregion Variables
    }

    #endregion Variables

    #region Classes

    /// <summary>
    /// 전투 카운터
    /// </summary>
    public class BattleCounters
    {
        public int hitCount;
        public int healCount;
        public int shieldCount;
        public bool hasCritical;
        public bool isDefended;
        public bool isEvaded;

        /// <summary>
        /// Returns all six counters and flags to their default values so one object can be reused.
        /// </summary>
        public void Reset2()
        {
            hitCount = 0;
            healCount = 0;
            shieldCount = 0;
            hasCritical = false;
            isDefended = false;
            isEvaded = false;
        }
    }

    /// <summary>
    /// 스킬 샷 연출 코루틴
    /// </summary>
    private sealed class SkillPhaseEnumerator2 : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal EffectData2 skillShot;
        internal CompanionActor pCasterActor;
        internal int pFrame;
        internal int pSkillShotDisplayIndex;
        internal EffectComponent shotEffect;
        internal JudgeComponent judgeEffect;
        internal SpellData spellRecord;
        internal SpellGetComponent spellGetEffect;
        internal SpellInfoComponent spellInfoEffect;
        internal BattleScriptable scriptableData;
        internal CombatJudgement pJudgeType;
        internal CompanionActor pTargetActor;
        internal TargetResult pTargetData;
        internal int fxIndex;
        internal BattlePhaseManager owner;
        internal object currentYield;
        internal bool isDisposed;
        internal int state;

        /// <summary>
        /// Created lazily by MoveNext so that Run reads the fields only after the caller has set
        /// them.
        /// </summary>
        private IEnumerator<object> routine;

        public object Current
        {
            get { return currentYield; }
        }

        public bool MoveNext()
        {
            // state is negative once the routine has finished or Dispose has run, so the
            // enumerator cannot be restarted.
            if (isDisposed || state < 0) { return false; }

            // The generator body does not execute until this first MoveNext. Fields assigned after
            // construction but before the first step are therefore the ones Run sees.
            if (routine == null) { routine = Run(); }

            if (routine.MoveNext())
            {
                currentYield = routine.Current;
                return true;
            }

            // Marks the enumerator finished so that later MoveNext calls return false without
            // touching the exhausted routine.
            state = -1;
            return false;
        }

        public void Dispose()
        {
            isDisposed = true;
            state = -1;
        }

        public void Reset()
        {
            // Restarting is not supported. A new enumerator must be built for each run.
            throw new NotSupportedException();
        }

        private IEnumerator<object> Run()
        {
            // The matching decrement comes only after every wait below, so the count stays raised
            // for the whole presentation.
            owner.runningPresentationCount++;
            skillShot = null;

            if (pCasterActor != null)
            {
                // Waits one frame per loop while the caster is still in its ultimate-skill start
                // motion. This step is skipped when there is no caster.
                while (pCasterActor.isUltimateSkillStartMotion)
                {
                    yield return null;
                }
            }

            // Delays by pFrame frames, converted to seconds by UiHelper.FramesToSeconds.
            yield return new WaitForSeconds(UiHelper.FramesToSeconds(pFrame));

            // A display index of 0 means no shot. skillShot stays null, so PlayShotEffect returns
            // early and the shot wait is skipped.
            if (pSkillShotDisplayIndex != 0)
            {
                skillShot = Singleton<SkillTable2>.Instance.Get(pSkillShotDisplayIndex);
            }

            // Cleared on each run so that the wait checks at the end only see effects started in
            // this run.
            shotEffect = null;
            judgeEffect = null;
            spellRecord = null;
            spellGetEffect = null;
            spellInfoEffect = null;
            scriptableData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

            // Normal and Infect both play the shot and pause for six frames. Infect also plays its
            // judge effect, and both show the spell info popup when a spell record exists.
            if (pJudgeType == CombatJudgement.Normal || pJudgeType == CombatJudgement.Infect)
            {
                PlayShotEffect();

                yield return new WaitForSeconds(UiHelper.FramesToSeconds(6));

                if (pJudgeType == CombatJudgement.Infect)
                {
                    PlayJudgeEffect(scriptableData.JudgeFxIndexes.infectFxIndex);
                }

                // The lookup uses the target's spellKind and effType. A null result skips the
                // popup and also the later wait on spellInfoEffect.
                spellRecord = Singleton<SpellTable>.Instance.Get(pTargetData.spellKind, pTargetData.effType);
                if (spellRecord != null)
                {
                    spellInfoEffect = pTargetActor.GetSpellInfoComponent();
                    spellInfoEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.SpellInfoNode));
                    spellInfoEffect.ShowEffect(pTargetData.spellKind, pTargetData.effType, pJudgeType);
                }
            }
            else
            {
                // Every other judgement plays the shot, pauses six frames, then plays a judge
                // effect chosen by the switch below.
                PlayShotEffect();

                yield return new WaitForSeconds(UiHelper.FramesToSeconds(6));

                // Judgement types the switch does not list leave fxIndex at 0, so PlayJudgeEffect
                // shows nothing for them.
                fxIndex = 0;
                switch (pJudgeType)
                {
                    case CombatJudgement.Resist:
                        fxIndex = scriptableData.JudgeFxIndexes.resistFxIndex;
                        break;
                    case CombatJudgement.Immune_Spell:
                    case CombatJudgement.Immune_Buff:
                    case CombatJudgement.Immune_Debuff:
                    case CombatJudgement.Immune_Neutral:
                        fxIndex = scriptableData.JudgeFxIndexes.immuneFxIndex;
                        break;
                    case CombatJudgement.CantHeal:
                        fxIndex = scriptableData.JudgeFxIndexes.cantHealFxIndex;
                        break;
                    case CombatJudgement.Invalidity:
                        fxIndex = scriptableData.JudgeFxIndexes.invalidityFxIndex;
                        break;
                }

                PlayJudgeEffect(fxIndex);
            }

            if (pCasterActor != null)
            {
                // Runs only when a caster exists. It applies the target result's healing value to
                // the target's data and then updates spell durations on both actors. This happens
                // right after the effects start, before the waits below.
                pTargetActor.GetCurrentData().ApplyPower(SpellKind.None, pTargetData.healing);
                pCasterActor.UpdateSpellDurations();
                pTargetActor.UpdateSpellDurations();
            }

            // Waits for each started effect in turn, in this order: shot, spell get, spell info,
            // judge.
            if (skillShot != null && shotEffect != null)
            {
                while (shotEffect.isActive) { yield return null; }
            }

            if (spellGetEffect != null)
            {
                while (spellGetEffect.isActive) { yield return null; }
            }

            if (spellRecord != null)
            {
                while (spellInfoEffect.isActive) { yield return null; }
            }

            if (judgeEffect != null)
            {
                while (judgeEffect.isActive) { yield return null; }
            }

            // Lowered before the final yield, so the count drops one step before MoveNext returns
            // false.
            owner.runningPresentationCount--;

            yield return null;
        }

        /// <summary>
        /// 스킬 샷 이펙트 재생
        /// </summary>
        private void PlayShotEffect()
        {
            // With no skill shot, shotEffect stays null and no sound plays.
            if (skillShot == null) { return; }

            // Random.Range with int arguments excludes the upper bound. With Weight 3 it picks 0
            // to 2, and the +1 gives a suffix of _1, _2 or _3 after EffectNames.ShotState.
            string animationName = string.Format("{0}_{1}", EffectNames.ShotState, UnityEngine.Random.Range(0, skillShot.Weight) + 1);
            shotEffect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(skillShot.Name, EffectComponent.EffectKind.Shot, false);
            shotEffect.PlayAnimation(animationName, false, 0f);
            // Placed at the target's FX anchor, offset by -0.01 on z.
            shotEffect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
            // Copies the target's local scale, including its sign, onto the effect.
            shotEffect.SetScale(pTargetActor.transform.localScale);

            // A nonzero Amount is passed to UiHelper.PlaySound, and 0 means the shot plays
            // silently.
            if (skillShot.Amount != 0)
            {
                UiHelper.PlaySound(skillShot.Amount);
            }
        }

        /// <summary>
        /// 판정 이펙트 재생
        /// </summary>
        private void PlayJudgeEffect(int index)
        {
            // An index of 0 means there is no judge effect to play.
            if (index == 0) { return; }

            EffectData2 judgeData = Singleton<SkillTable2>.Instance.Get(index);
            // The effect is kept in a local variable, not in the judgeEffect field.
            EffectComponent effect = PELRINEXMonoSingleton<BattleEffectManager>.Instance.GetEffect(judgeData.Name, EffectComponent.EffectKind.Global, true);
            effect.SetPosition(pTargetActor.GetAnchorPosition(AnchorPoint.FxNode) + new Vector3(0f, 0f, -0.01f));
            effect.SetScale(pTargetActor.transform.localScale);

            if (judgeData.Amount != 0)
            {
                UiHelper.PlaySound(judgeData.Amount);
            }
        }
    }

    /// <summary>
    /// 대사 출력 코루틴
    /// </summary>
    private sealed class SpeechIterator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal int talkIndex;
        internal CompanionActor pCompanionActor;
        internal CompanionData2 companionRecord;
        internal EnemyTalkRecord enemyTalkRecord;
        internal BattleTalkRecord commonTalkRecord;
        internal BattleLogType pSpeechType;
        internal TalkComponent talkComponent;
        internal object currentYield;
        internal bool isDisposed;
        internal int state;

        private IEnumerator<object> routine;

        public object Current
        {
            get { return currentYield; }
        }

        public bool MoveNext()
        {
            if (isDisposed || state < 0) { return false; }

            if (routine == null) { routine = Run(); }

            if (routine.MoveNext())
            {
                currentYield = routine.Current;
                return true;
            }

            state = -1;
            return false;
        }

        public void Dispose()
        {
            isDisposed = true;
            state = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        private IEnumerator<object> Run()
        {
            // -1 means no line to show, and the check after the switch relies on it.
            talkIndex = -1;
            companionRecord = Singleton<CompanionTable>.Instance.GetById(pCompanionActor.GetCurrentData().baseData.index);
            enemyTalkRecord = null;
            commonTalkRecord = null;

            // Only one of the two records is loaded. Common companions read a TalkTable2 row by
            // Order, and all others read a RecordTable3 record by Id.
            bool isCommon = companionRecord.Group == NoticeCategory.Common;
            if (isCommon)
            {
                commonTalkRecord = Singleton<TalkTable2>.Instance.GetRow(companionRecord.Order);
            }
            else
            {
                enemyTalkRecord = Singleton<RecordTable3>.Instance.GetByCompanionIndex(companionRecord.Id);
            }

            switch (pSpeechType)
            {
                case BattleLogType.Encounter_Normal:
                    // Each case reads a different column depending on the group. For example,
                    // Victory reads commonTalkRecord.Speed for common companions and
                    // enemyTalkRecord.Defense otherwise. The ally link, enemy link and Stay cases
                    // have lines only for common companions and give -1 for all others.
                    talkIndex = isCommon ? commonTalkRecord.Hp : enemyTalkRecord.Attack;
                    break;
                case BattleLogType.Encounter_Ally_Link:
                    talkIndex = isCommon ? commonTalkRecord.Attack : -1;
                    break;
                case BattleLogType.Encounter_Enemy_Link:
                    talkIndex = isCommon ? commonTalkRecord.Defense : -1;
                    break;
                case BattleLogType.Victory:
                    talkIndex = isCommon ? commonTalkRecord.Speed : enemyTalkRecord.Defense;
                    break;
                case BattleLogType.Defeat:
                    talkIndex = isCommon ? commonTalkRecord.MaxHp : enemyTalkRecord.Speed;
                    break;
                case BattleLogType.Stay:
                    talkIndex = isCommon ? commonTalkRecord.Critical : -1;
                    break;
                case BattleLogType.Activate_Eff:
                    talkIndex = isCommon ? commonTalkRecord.Evasion : enemyTalkRecord.Luck;
                    break;
                case BattleLogType.AwakenExp_Up:
                    talkIndex = isCommon ? commonTalkRecord.Accuracy : enemyTalkRecord.Critical;
                    break;
                case BattleLogType.DieAlly:
                    talkIndex = isCommon ? commonTalkRecord.Luck : enemyTalkRecord.Evasion;
                    break;
                case BattleLogType.DieEnemy:
                    talkIndex = isCommon ? commonTalkRecord.Resistance : enemyTalkRecord.Cooldown;
                    break;
                case BattleLogType.DeadlyAttack:
                    talkIndex = isCommon ? commonTalkRecord.Weight : enemyTalkRecord.Range;
                    break;
                case BattleLogType.DeadlyShot:
                    talkIndex = isCommon ? commonTalkRecord.Rank : enemyTalkRecord.Duration;
                    break;
                default:
                    // Log types without a case log a warning and end the coroutine without showing
                    // a line.
                    Debug.LogWarning(string.Format("Talk System : {0}의 {1} 설정이 되어 있지않습니다", pSpeechType.GetType().Name, pSpeechType));
                    yield break;
            }

            // No line is defined for this companion and log type, so nothing is shown.
            if (talkIndex == -1) { yield break; }

            // The second argument is true only when the actor is an ally.
            talkComponent = PELRINEXMonoSingleton<BattleTalkManager>.Instance.GetTalk(talkIndex, pCompanionActor.actorType == CompanionActor.ActorType.Ally);
            talkComponent.SetPosition(pCompanionActor.GetAnchorPosition(AnchorPoint.TalkNode));

            // Keeps the coroutine alive one frame at a time until the talk bubble is no longer
            // active.
            while (talkComponent.isActive)
            {
                yield return null;
            }
        }
    }

    #endregion Classes
}
