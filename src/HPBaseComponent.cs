/*
 * Drives a Spine-based HP gauge: a frame skeleton on this object plus child skeletons for the
 * inner and outer bars, two light strips and a glow, all kept in a dictionary keyed by GaugeType
 * value. Subclasses build the children in InitializeGauge, which Awake calls after registering the
 * frame at key 0. Callers set a new value with BeginIncrease, BeginDecrease, ResetGauge or
 * SetGaugeImmediate. The two Begin methods only park the state in a wait, and OnUpdateWaitEnd
 * releases it. Update snaps every active child to a frame bone each frame, then steps a state
 * machine that eases the bars with SmoothStep over durations read from the battle settings,
 * sharing progress, wait and fade fields across calls.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// HPゲージの基底コンポーネント
/// </summary>
public abstract class HPBaseComponent : ActorComponentBase
{
    //状態
    protected enum UpdateState : int
    {
        None,
        Appear,
        /// <summary>
        /// Wait states set by BeginIncrease and BeginDecrease; Update animates nothing in them, and
        /// only OnUpdateWaitEnd moves them on to Increase or Decrease_Outer.
        /// </summary>
        UpdateWaitIncrease,
        UpdateWaitDecrease,
        Increase,
        /// <summary>
        /// A decrease runs the outer bar first (Decrease_Outer) and then the inner bar
        /// (Decrease_Inner), while an increase moves both bars within the single Increase state.
        /// </summary>
        Decrease_Inner,
        Decrease_Outer,
        /// <summary>
        /// The two skill states fade the frame and both bars out, or back in, over
        /// skillFadeDuration.
        /// </summary>
        NormalSkillStart,
        NormalSkillEnd,
    }

    //ゲージの種類
    public enum GaugeType : int
    {
        /// <summary>
        /// Enum values double as keys in skeletonAnimations: Frame 0, GaugeLight_Inner 1,
        /// GaugeLight_Outer 2, GlowGauge_Inner 3, InnerGauge 4, OuterGauge 5. Update and the public
        /// methods index with these literals, so reordering the members breaks them.
        /// </summary>
        Frame,
        GaugeLight_Inner,
        GaugeLight_Outer,
        GlowGauge_Inner,
        InnerGauge,
        OuterGauge,
    }

    //作業用SkeletonAnimation
    private SkeletonAnimation currentSkeleton;

    //SkeletonAnimationの配列
    private Dictionary<int, SkeletonAnimation> skeletonAnimations = new Dictionary<int, SkeletonAnimation>();

    //Animationの配列
    private Dictionary<int, AnimationLibrary.Animation> gaugeAnimations = new Dictionary<int, AnimationLibrary.Animation>();

    //作業用Animation
    private AnimationLibrary.Animation currentAnimation;

    //現在の状態
    private UpdateState currentState;

    //更新中か判定
    public bool isUpdate{ get { return currentState != UpdateState.None; } }

    //生成時
    private void Awake()
    {
        //SkeletonAnimation取得
        SkeletonAnimation renderer = this.GetComponent<SkeletonAnimation>();

        //idleアニメーション再生
        renderer.state.SetAnimation(0, EffectNames.IdleState, true);

        //フレームとして登録
        skeletonAnimations.Add(0, renderer);

        //ゲージ初期化
        InitializeGauge();
    }

    //破棄
    private void OnDestroy()
    {
        //spine削除
        DestroySkeletons();
    }

    //更新
    private void Update()
    {
        //フレームの位置にゲージを合わせる
        {
            SkeletonAnimation temp;
            // Key 0 is the frame; without it no child is repositioned this frame.
            if(skeletonAnimations.TryGetValue(0, out temp))
            {
                // The bone position is in the frame skeleton's local space, so it is mapped
                // through this transform, which holds the frame, to get a world point.
                Bone referencePointRoot = temp.skeleton.FindBone(AnchorPoint.GaugeNodeA);

                Vector3 pos = Vector3.zero;

                if(referencePointRoot != null)
                {
                    pos = this.transform.TransformPoint(new Vector3(referencePointRoot.WorldX, referencePointRoot.WorldY, 0));
                }
                else
                {
                    // Without that bone, the children align to this object's own origin.
                    pos = this.transform.position;
                }

                // The frame itself is not moved; SetSkeletonPosition skips missing or inactive
                // parts and keeps each part's own z.
                SetSkeletonPosition(GaugeType.GaugeLight_Inner, pos);
                SetSkeletonPosition(GaugeType.GaugeLight_Outer, pos);
                SetSkeletonPosition(GaugeType.GlowGauge_Inner, pos);

                SetSkeletonPosition(GaugeType.InnerGauge, pos);
                SetSkeletonPosition(GaugeType.OuterGauge, pos);
            }
        }

        //アップデート状態か
        if(currentState == UpdateState.None)
        {
            // The wait states pass this check but match no case below, so they animate nothing
            // until OnUpdateWaitEnd.
            return;
        }

        //状態ごとの更新
        switch(currentState)
        {
            case UpdateState.Appear:
                {
                    // appearTimer holds the appear animation's end time from PlayAppear; counting
                    // it down by frame time keeps the bars hidden until that animation has played
                    // through.
                    appearTimer -= Time.deltaTime;
                    if(appearTimer <= 0){
                        currentState = UpdateState.None;
                        //ここから通常
                        skeletonAnimations[4].skeleton.A = 1;
                        skeletonAnimations[5].skeleton.A = 1;
                    }
                }
                break;
            case UpdateState.Increase:
                {
                    BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                    
                    //内側ゲージ増加
                    if(innerProgress < 1.0f)
                    {
                        // Progress grows by frame time over HpIncreaseDuration, and SmoothStep
                        // eases from currentGauge to targetGauge. For example, going from 0.5 to
                        // 0.8 at progress 0.5 gives 0.5 + 0.3 × 0.5 = 0.65. SmoothStep clamps, so
                        // progress past 1 still yields targetGauge.
                        innerProgress += Time.deltaTime / battleScriptable.HpIncreaseDuration;
                        animatedGauge = Mathf.SmoothStep(currentGauge, targetGauge, innerProgress);
                        // The inner bar, its light and the glow share the eased value, so they
                        // move together; posing the glow also sets isGlowFading and resets
                        // glowAlpha to 1.
                        ApplyGauge(GaugeType.InnerGauge, animatedGauge, true, 0);

                        //ゲージ光彩
                        ApplyGauge(GaugeType.GaugeLight_Inner, animatedGauge, true, 0);

                        //光彩グロー
                        ApplyGauge(GaugeType.GlowGauge_Inner, animatedGauge, true, 0);

                        // When the inner run ends, the inner light and the glow are deactivated
                        // here, but isGlowFading is not cleared.
                        if(innerProgress >= 1)
                        {
                            //ゲージ光彩の非表示
                            var SkeletonAnimation = skeletonAnimations[1];
                            if(SkeletonAnimation.gameObject.activeSelf)
                            {
                                SkeletonAnimation.gameObject.SetActive(false);
                            }

                            //グローゲージ
                            skeletonAnimations.TryGetValue(3, out currentSkeleton);
                            currentSkeleton.gameObject.SetActive(false);
                        }
                    }

                    //外側ゲージ増加
                    if(increaseWait > 0)
                    {
                        // The outer bar holds still for HpIncreaseFlashDuration, set in
                        // BeginIncrease, before it starts to follow.
                        increaseWait -= Time.deltaTime;
                    }
                    else if(outerProgress < 1.0f)
                    {
                        // This step runs on its own progress and HpIncreaseEffectDuration and
                        // overwrites animatedGauge after the inner step, so once this branch runs,
                        // animatedGauge ends the frame holding the outer value.
                        outerProgress += Time.deltaTime / battleScriptable.HpIncreaseEffectDuration;
                        animatedGauge = Mathf.SmoothStep(currentGauge, targetGauge, outerProgress);
                        ApplyGauge(GaugeType.OuterGauge, animatedGauge, true, 0);

                        //ゲージ光彩
                        ApplyGauge(GaugeType.GaugeLight_Outer, animatedGauge, true, 0);

                        // Only the outer light is hidden; the outer bar stays at targetGauge.
                        if(outerProgress >= 1)
                        {
                            //ゲージ光彩の非表示
                            SkeletonAnimation SkeletonAnimation = skeletonAnimations[2];
                            if(SkeletonAnimation.gameObject.activeSelf)
                            {
                                SkeletonAnimation.gameObject.SetActive(false);
                            }
                        }
                    }

                    //ゲージ増加が終了したら代入
                    if(innerProgress >= 1 && outerProgress >= 1)
                    {
                        // The increase finishes only when both progresses reach 1; committing
                        // targetGauge here makes it the start point of the next change.
                        currentGauge = targetGauge;
                        currentState = UpdateState.None;
                    }
                }
                break;
            case UpdateState.Decrease_Inner:
                {
                    //内側ゲージ減少
                    BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                    // Entered from Decrease_Outer with innerProgress reset to 0; the inner bar
                    // eases down over HpDecreaseDuration, and then the state returns to None.
                    innerProgress += Time.deltaTime / battleScriptable.HpDecreaseDuration;
                    animatedGauge = Mathf.SmoothStep(currentGauge, targetGauge, innerProgress);

                    ApplyGauge(GaugeType.InnerGauge, animatedGauge, false, 0);

                    if(innerProgress >= 1)
                    {
                        currentGauge = targetGauge;
                        currentState = UpdateState.None;
                    }
                }
                break;
            case UpdateState.Decrease_Outer:
                {
                    //外側ゲージ減少
                    if(outerProgress < 1)
                    {
                        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                        outerProgress += Time.deltaTime / battleScriptable.HpDecreaseEffectDuration;
                        animatedGauge = Mathf.SmoothStep(currentGauge, targetGauge, outerProgress);
                        ApplyGauge(GaugeType.OuterGauge, animatedGauge, false, 0);
                    }

                    // decreaseWait is set in BeginDecrease to HpDecreaseTrailDuration and delays
                    // the glow; the fade below only runs once that wait is over.
                    if(decreaseWait <= 0)
                    {
                        //グローゲージ減少
                        if(isGlowFading)
                        {
                            skeletonAnimations.TryGetValue(3, out currentSkeleton);

                            // Lerp clamps, so alpha equals glowAlpha within 0 to 1. glowAlpha
                            // drops by frame time over HpDecreaseFlashDuration; a 0.5 s duration
                            // at 60 frames per second takes about 30 frames.
                            currentSkeleton.skeleton.A = Mathf.Lerp(0, 1, glowAlpha);
                            // The glow is hidden and the flag cleared only once alpha has reached
                            // 0, which releases the move to Decrease_Inner.
                            if(glowAlpha <= 0)
                            {
                                currentSkeleton.gameObject.SetActive(false);
                                isGlowFading = false;
                            }
                            else
                            {                        
                                BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                                glowAlpha -= Time.deltaTime / battleScriptable.HpDecreaseFlashDuration;
                            }
                        }
                    }
                    else
                    {
                        decreaseWait -= Time.deltaTime;
                        // On the frame the wait runs out, the glow is posed at currentGauge, the
                        // amount before the decrease, marking the lost span. ApplyGauge sets
                        // isGlowFading and full alpha, so the fade starts on the next frame.
                        if(decreaseWait <= 0)
                        {
                            //グローゲージ減少開始
                            ApplyGauge(GaugeType.GlowGauge_Inner, currentGauge, false, 0);
                        }
                    }

                    //ゲージ減少が終了したら内側の減少開始
                    if(outerProgress >= 1 && !isGlowFading)
                    {
                        // Both conditions are needed: the outer bar must be done and any glow fade
                        // finished. If no fade is pending when the outer bar ends, the inner bar
                        // starts at once.
                        currentState = UpdateState.Decrease_Inner;
                        innerProgress = 0;
                    }
                }
                break;
            case UpdateState.NormalSkillStart:
                {
                    // The alphas of the frame (key 0) and both bars (keys 4 and 5) ease from 1 to
                    // 0 by elapsed over total time; halfway through gives 0.5.
                    if(skillFadeTime >= skillFadeDuration)
                    {
                        //spine消す
                        currentState = UpdateState.None;
                        skeletonAnimations[0].skeleton.A = 0;
                        skeletonAnimations[4].skeleton.A = 0;
                        skeletonAnimations[5].skeleton.A = 0;
                    }
                    else
                    {
                        skillFadeTime += Time.deltaTime;

                        skeletonAnimations[0].skeleton.A = Mathf.SmoothStep(1, 0, skillFadeTime / skillFadeDuration);
                        skeletonAnimations[4].skeleton.A = Mathf.SmoothStep(1, 0, skillFadeTime / skillFadeDuration);
                        skeletonAnimations[5].skeleton.A = Mathf.SmoothStep(1, 0, skillFadeTime / skillFadeDuration);
                    }
                }
                break;
            case UpdateState.NormalSkillEnd:
                {
                   // This mirrors NormalSkillStart, easing the same three alphas from 0 back to 1.
                   if(skillFadeTime >= skillFadeDuration)
                    {
                        //spine戻す
                        currentState = UpdateState.None;
                        skeletonAnimations[0].skeleton.A = 1;
                        skeletonAnimations[4].skeleton.A = 1;
                        skeletonAnimations[5].skeleton.A = 1;
                    }
                    else
                    {
                        skillFadeTime += Time.deltaTime;

                        skeletonAnimations[0].skeleton.A = Mathf.SmoothStep(0, 1, skillFadeTime / skillFadeDuration);
                        skeletonAnimations[4].skeleton.A = Mathf.SmoothStep(0, 1, skillFadeTime / skillFadeDuration);
                        skeletonAnimations[5].skeleton.A = Mathf.SmoothStep(0, 1, skillFadeTime / skillFadeDuration);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// SkeletonAnimationを生成して登録
    /// </summary>
    /// <param name="type">ゲージの種類</param>
    /// <param name="bundle">読み込むリソース名</param>
    protected void CreateSkeleton(GaugeType type, string bundle)
    {
        // The prefab is loaded through UiHelper and cloned under this transform with
        // worldPositionStays false, so the clone keeps its local offsets relative to the gauge.
        GameObject prefab = UiHelper.LoadResource<GameObject>(bundle);
        GameObject clone = Instantiate(prefab);

        clone.transform.SetParent(this.transform, false);
        // Dictionary.Add throws on a repeated key, so each type can be created only once, and
        // Frame is already registered by Awake.
        var spine = clone.GetComponent<SkeletonAnimation>();

        //SkeletonAnimationの登録
        skeletonAnimations.Add((int)type, spine);

        //フレーム以外はゲージアニメーション取得
        if(type != GaugeType.Frame)
        {
            // Non-frame parts cache their gauge animation so ApplyGauge can pose them from it.
            var animation = UiHelper.FindSpineAnimation(spine, EffectNames.GaugeState);
            gaugeAnimations.Add((int)type, animation);
        }

        switch(type)
        {
            // Light and glow parts start inactive; ApplyGauge turns them on when they are posed,
            // and SetSkeletonPosition ignores them until then.
            case GaugeType.GlowGauge_Inner:
            case GaugeType.GaugeLight_Inner:
            case GaugeType.GaugeLight_Outer:
                {
                clone.gameObject.SetActive(false);
                }
                break;
        }
    }
    
    //破棄
    private void DestroySkeletons()
    {
        // Destroys the GameObject of every registered part, key 0 included, then drops the cached
        // animations; the skeleton dictionary itself is not cleared.
        if(skeletonAnimations.Count > 0)
        {
            
            foreach(var anim in skeletonAnimations.Values)
            {
                // Unity's overloaded null check also skips parts whose objects were already
                // destroyed.
                if(anim != null && anim.gameObject != null)
                {
                    Destroy(anim.gameObject);
                }
            }
        }

        if(gaugeAnimations.Count > 0)
        {
            gaugeAnimations.Clear();
        }
    }

    //指定のゲージ変更
    private void ApplyGauge(GaugeType type, float gauge, bool isIncrease, int skinNo)
    {
        switch(type)
        {
            // The frame plays a one-shot animation and then loops idle. It uses either the
            // increase animation or the decrease animation whose name takes the skin number as a
            // suffix, so skinNo 2 gives DecreaseState followed by _2. The gauge value is ignored
            // here.
            case GaugeType.Frame:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);
                    if(isIncrease)
                    {
                        currentAnimation = UiHelper.FindSpineAnimation(currentSkeleton, EffectNames.IncreaseState);
                    }
                    else
                    {
                        currentAnimation = UiHelper.FindSpineAnimation(currentSkeleton, string.Format("{0}_{1}", EffectNames.DecreaseState, skinNo));
                    }
                    // SetAnimation replaces whatever runs on track 0, and AddAnimation queues the
                    // idle loop after it with no delay.
                    currentSkeleton.state.SetAnimation(0, currentAnimation, false);
                    currentSkeleton.state.AddAnimation(0, EffectNames.IdleState, true, 0);
                }
                break;

            // Bars and lights are posed by using the fraction as the animation time in seconds,
            // with MixBlend.Setup and full alpha. So 0.65 shows the pose at 0.65 s of the gauge
            // animation, whatever was posed before.
            case GaugeType.GlowGauge_Inner:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);

                    //アニメーション取得
                    gaugeAnimations.TryGetValue((int)type, out currentAnimation);

                    //アニメーションの再生
                    currentAnimation.Apply(currentSkeleton.skeleton, 0, gauge, false, null, 1, MixBlend.Setup, TransitionDirection.In);

                    //グローのフェード開始
                    isGlowFading = true;
                    // Each glow pose restarts the fade: the flag is set, glowAlpha and the
                    // skeleton alpha go back to 1, and the part is shown.
                    glowAlpha = 1;
                    currentSkeleton.skeleton.A = 1;
                    if(!currentSkeleton.gameObject.activeSelf)
                    {
                        currentSkeleton.gameObject.SetActive(true);
                    }
                }
                break;

            case GaugeType.GaugeLight_Inner:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);

                    //アニメーション取得
                    gaugeAnimations.TryGetValue((int)type, out currentAnimation);

                    //アニメーションの再生
                    currentAnimation.Apply(currentSkeleton.skeleton, 0, gauge, false, null, 1, MixBlend.Setup, TransitionDirection.In);

                    // Lights are made visible whenever they are posed; the callers hide them
                    // again.
                    if(!currentSkeleton.gameObject.activeSelf)
                    {
                        currentSkeleton.gameObject.SetActive(true);
                    }
                }
                break;
            
            case GaugeType.GaugeLight_Outer:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);
                    
                    //アニメーション取得
                    gaugeAnimations.TryGetValue((int)type, out currentAnimation);

                    //アニメーションの再生
                    currentAnimation.Apply(currentSkeleton.skeleton, 0, gauge, false, null, 1, MixBlend.Setup, TransitionDirection.In);

                    if(!currentSkeleton.gameObject.activeSelf)
                    {
                        currentSkeleton.gameObject.SetActive(true);
                    }
                }
                break;
            
            // CreateSkeleton leaves the bars active and this code never hides them, so only their
            // pose changes.
            case GaugeType.InnerGauge:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);

                    //アニメーション取得
                    gaugeAnimations.TryGetValue((int)type, out currentAnimation);

                    //アニメーションの再生
                    currentAnimation.Apply(currentSkeleton.skeleton, 0, gauge, false, null, 1, MixBlend.Setup, TransitionDirection.In);
                }
                break;

            case GaugeType.OuterGauge:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);

                    //アニメーション取得
                    gaugeAnimations.TryGetValue((int)type, out currentAnimation);

                    //アニメーションの再生
                    currentAnimation.Apply(currentSkeleton.skeleton, 0, gauge, false, null, 1, MixBlend.Setup, TransitionDirection.In);
                }
                break;
        }
    }

    //指定のゲージのスキン変更
    private void ChangeGaugeSkin(GaugeType type, bool isIncrease)
    {
        // Only the glow and the inner bar have their skins switched; other types fall through
        // without effect. The format only inserts the increase or decrease variant name unchanged.
        switch(type)
        {
            case GaugeType.GlowGauge_Inner:
            case GaugeType.InnerGauge:
                {
                    skeletonAnimations.TryGetValue((int)type, out currentSkeleton);

                    //スキンの指定
                    string str = string.Format("{0}", isIncrease ? EffectNames.IncreaseAltState : EffectNames.DecreaseAltState);
                    SkeletonContext skin = UiHelper.FindSpineSkin(currentSkeleton, str);
                    currentSkeleton.skeleton.SetSkin(skin);
                }
                break;
        }
    }

    //ゲージ位置の変更
    private void SetSkeletonPosition(GaugeType type, Vector3 v3)
    {
        //トランスフォーム取得
        SkeletonAnimation SkeletonAnimation;
        // Missing parts are skipped, and inactive ones stay where they were until reactivated.
        if(skeletonAnimations.TryGetValue((int)type, out SkeletonAnimation))
        {
            if(!SkeletonAnimation.gameObject.activeSelf)
            {
                return;
            }

            //Z座標は元の値を維持
            v3.z = SkeletonAnimation.transform.position.z;
            
            //値代入
            SkeletonAnimation.transform.position = v3;
        }
    }

    #region 公開関数

    /// <summary>
    /// アニメーション再生(appear)
    /// </summary>
    public void PlayAppear()
    {
        //状態変更
        currentState = UpdateState.Appear;

        //フレームを表示しゲージを非表示
        skeletonAnimations[0].skeleton.A = 1;
        // The bars go transparent during the appear animation, and the Appear state restores them
        // once appearTimer runs out.
        skeletonAnimations[4].skeleton.A = 0;
        skeletonAnimations[5].skeleton.A = 0;

        //フレーム取得
        currentSkeleton = skeletonAnimations[0];

        //アニメーションの時間取得
        appearTimer = currentSkeleton.state.SetAnimation(0, EffectNames.AppearState, false).AnimationEnd;

        //アニメーション再生
        currentSkeleton.state.AddAnimation(0, EffectNames.IdleState, true, 0);
    }

    /// <summary>
    /// 初期値をセットしゲージ増加なしの状態
    /// </summary>
    public void ResetGauge(int value, int maxValue, CompanionActor.ActorType property)
    {
        //割合セット
        targetGauge = (float)value / maxValue;

        //状態変化なし
        currentState = UpdateState.None;

        //状態変化変数セット
        innerProgress = 0;
        // The ratio above is float division and is not clamped, so 120 of 100 gives 1.2, and a
        // maxValue of 0 gives infinity or NaN instead of an exception.
        outerProgress = 0;

        //現在ゲージセット
        currentGauge = targetGauge;

        //表示するゲージセット
        animatedGauge = currentGauge;

        //ゲージ変更
        ApplyGauge(GaugeType.InnerGauge, animatedGauge, true, 0);
        // Unlike SetGaugeImmediate, this leaves the lights and glow as they are, while the glow
        // and inner bar switch to their increase skins.
        ApplyGauge(GaugeType.OuterGauge, animatedGauge, true, 0);

        //グローゲージのスキン変更
        ChangeGaugeSkin(GaugeType.GlowGauge_Inner, true);

        //内側ゲージのスキン変更
        ChangeGaugeSkin(GaugeType.InnerGauge, true);
    }

    /// <summary>
    /// 値をセットし演出なしでゲージを反映
    /// </summary>
    public void SetGaugeImmediate(int value, int maxValue, CompanionActor.ActorType property)
    {
        //割合セット
        targetGauge = (float)value / maxValue;

        //状態変化なし
        currentState = UpdateState.None;

        //状態変化変数セット
        innerProgress = 0;
        // Dropping to None cancels any running change, so a half-finished increase or decrease
        // simply stops at the new value.
        outerProgress = 0;

        //現在ゲージセット
        currentGauge = targetGauge;

        //表示するゲージセット
        animatedGauge = targetGauge;

        //ゲージ変更
        ApplyGauge(GaugeType.InnerGauge, animatedGauge, true, 0);
        // The lights and glow are hidden, but the skins are left as the last change set them.
        ApplyGauge(GaugeType.OuterGauge, animatedGauge, true, 0);

        //ゲージ光彩の非表示
        var lightInner = skeletonAnimations[1];
        if(lightInner.gameObject.activeSelf)
        {
            lightInner.gameObject.SetActive(false);
        }
        var lightOuter = skeletonAnimations[2];
        if(lightOuter.gameObject.activeSelf)
        {
            lightOuter.gameObject.SetActive(false);
        }

        //グローゲージの非表示
        skeletonAnimations.TryGetValue(3, out currentSkeleton);
        currentSkeleton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 値をセットしゲージ増加の準備
    /// </summary>
    public void BeginIncrease(int value, int maxvalue, CompanionActor.ActorType property)
    {
        //割合セット
        targetGauge = (float)value / maxvalue;

        //increase待つ
        currentState = UpdateState.UpdateWaitIncrease;

        //進行度初期化
        innerProgress = 0;
        // The outer bar's delay comes from HpIncreaseFlashDuration and counts down only in the
        // Increase state.
        outerProgress = 0;

        //外側ゲージ増加までの待ち時間
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        increaseWait = battleScriptable.HpIncreaseFlashDuration;
        // If a previous change was cut short, animatedGauge holds the last value written. Raising
        // currentGauge to it makes the new increase start from there, so 0.4 heading to 0.8 and
        // stopped at 0.6 restarts from 0.6 instead of 0.4.
        if(currentGauge < animatedGauge){
            currentGauge = animatedGauge;
        }

        //ゲージ光彩の非表示
        var SkeletonAnimation = skeletonAnimations[1];
        if(SkeletonAnimation.gameObject.activeSelf)
        {
            SkeletonAnimation.gameObject.SetActive(false);
        }
        var SkeletonAnimation2 = skeletonAnimations[2];
        if(SkeletonAnimation2.gameObject.activeSelf)
        {
            SkeletonAnimation2.gameObject.SetActive(false);
        }

        //グローゲージの非表示
        skeletonAnimations.TryGetValue(3, out currentSkeleton);
        currentSkeleton.gameObject.SetActive(false);

        //ゲージ変更
        ApplyGauge(GaugeType.Frame, 0, true, 0);
        // The frame plays its increase animation, and the inner bar and its light are posed at the
        // start amount. The outer bar is left alone until the wait in Increase has passed.
        ApplyGauge(GaugeType.GaugeLight_Inner, animatedGauge, true, 0);
        ApplyGauge(GaugeType.InnerGauge, animatedGauge, true, 0);

        //グローゲージのスキン変更
        ChangeGaugeSkin(GaugeType.GlowGauge_Inner, true);
        ChangeGaugeSkin(GaugeType.InnerGauge, true);
    }

    /// <summary>
    /// 値をセットしフレームをスキン番号にあわせて変更
    /// ゲージ減少の準備
    /// </summary>
    public void BeginDecrease(int value, int maxValue, int skinNO, CompanionActor.ActorType property)
    {
        //割合セット
        targetGauge = (float)value / maxValue;

        //状態変更(続き)
        currentState = UpdateState.UpdateWaitDecrease;

        //初期化
        innerProgress = 0;
        outerProgress = 0;

        //グローゲージ減少までの待ち時間
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // decreaseWait comes from HpDecreaseTrailDuration and delays the glow inside
        // Decrease_Outer.
        decreaseWait = battleScriptable.HpDecreaseTrailDuration;
        // This mirrors BeginIncrease: an interrupted change lowers the start to the last value
        // written, so 0.8 heading to 0.3 and stopped at 0.5 restarts from 0.5.
        if(currentGauge > animatedGauge){
            currentGauge = animatedGauge;
        }

        //ゲージ光彩の非表示
        var SkeletonAnimation = skeletonAnimations[1];
        if(SkeletonAnimation.gameObject.activeSelf)
        {
            SkeletonAnimation.gameObject.SetActive(false);
        }
        var SkeletonAnimation2 = skeletonAnimations[2];
        if(SkeletonAnimation2.gameObject.activeSelf)
        {
            SkeletonAnimation2.gameObject.SetActive(false);
        }

        //グローゲージを非表示
        skeletonAnimations.TryGetValue(3, out currentSkeleton);
        currentSkeleton.gameObject.SetActive(false);

        //ゲージ変更
        ApplyGauge(GaugeType.Frame, 0, false, skinNO);
        // skinNO picks which decrease animation the frame plays, and both bars are posed at the
        // start amount before the outer one begins to fall.
        ApplyGauge(GaugeType.InnerGauge, animatedGauge, false, 0);
        ApplyGauge(GaugeType.OuterGauge, animatedGauge, false, 0);

        //グローゲージのスキン変更
        ChangeGaugeSkin(GaugeType.GlowGauge_Inner, false);
        // The glow and inner bar switch to their decrease skins before the decrease runs.
        ChangeGaugeSkin(GaugeType.InnerGauge, false);
    }

    /// <summary>
    /// ゲージ増減開始までのウェイト終了
    /// </summary>
    public void OnUpdateWaitEnd()
    {
        //状態変更
        switch(currentState)
        {
            // Only the two wait states advance; calling this at any other time leaves the state
            // unchanged.
            case UpdateState.UpdateWaitIncrease:{currentState = UpdateState.Increase;}break;
            case UpdateState.UpdateWaitDecrease:{currentState = UpdateState.Decrease_Outer;}break;
        }
    }

    public void ResetIdle()
    {
    }

    public void OnHide()
    {

    }

    /// <summary>
    /// SetHp takes the increase path through BeginIncrease whether the value rose or fell, and
    /// PlayHpUpdate releases the wait.
    /// </summary>
    public void SetHp(int value, int maxValue, CompanionActor.ActorType property) { BeginIncrease(value, maxValue, property); }
    public void PlayHpUpdate() { OnUpdateWaitEnd(); }
    /// <summary>
    /// An alias of CreateSkeleton for subclasses.
    /// </summary>
    protected void SpawnGaugePart(GaugeType type, string bundle) { CreateSkeleton(type, bundle); }
    #endregion

    //ゲージの量
    private float targetGauge = 1;        //更新後

    //ゲージの初期化
    protected abstract void InitializeGauge();

    /// <summary>
    /// The start point of each eased change, committed to targetGauge when a change finishes.
    /// </summary>
    private float currentGauge;        //更新前
    /// <summary>
    /// The last eased value written by Update or the setters; the Begin methods use it as the start
    /// amount when a change is interrupted.
    /// </summary>
    private float animatedGauge;
    /// <summary>
    /// Progress of the inner bar from 0 to 1; every setter resets it, and it is reset again on
    /// entering Decrease_Inner.
    /// </summary>
    private float innerProgress;
    private float outerProgress;
    /// <summary>
    /// Seconds left before the outer bar starts rising during an increase.
    /// </summary>
    private float increaseWait;
    /// <summary>
    /// Seconds left before the glow appears during a decrease.
    /// </summary>
    private float decreaseWait;
    /// <summary>
    /// The glow alpha from 1 down to 0; ApplyGauge resets it when the glow is posed.
    /// </summary>
    private float glowAlpha;
    /// <summary>
    /// True from a glow pose until its fade reaches 0; while true it blocks the move to
    /// Decrease_Inner.
    /// </summary>
    private bool isGlowFading;
    /// <summary>
    /// Seconds left of the appear animation.
    /// </summary>
    private float appearTimer;
    /// <summary>
    /// Elapsed time of the skill fade, compared against skillFadeDuration.
    /// </summary>
    private float skillFadeTime;
    private float skillFadeDuration;
}
