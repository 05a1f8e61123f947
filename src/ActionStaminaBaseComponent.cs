/*
 * Drives a segmented gauge built from several Spine skeletons: the frame skeleton on this
 * GameObject plus part skeletons spawned by subclasses, all stored under the integer value of
 * their GaugePart. Public calls set a target fill ratio and stage a pending increase or decrease.
 * ApplyPendingUpdate releases it, and Update then eases the fill over time. Every frame, Update
 * also pins each active part to a bone of the frame and fades the glow part. Appear, fill and
 * skill-fade phases all share the single updateState field, so starting one phase replaces
 * whichever was running. Many methods index keys 3 and 4 directly, so OnInitialized must spawn
 * InnerGauge and OuterGauge, or those lookups throw KeyNotFoundException.
 */
using PELRINEX.Libs;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ActionStaminaBaseComponent : ActorComponentBase
{
#pragma warning disable 0414
	/// <summary>
	/// Scratch field reused as the out target of most dictionary lookups; its value carries no
	/// meaning between calls.
	/// </summary>
	private SkeletonAnimation currentSkeleton = null;
	private AnimationLibrary.Animation currentAnimation = null;
	private GaugeState updateState = ActionStaminaBaseComponent.GaugeState.None;
	private bool glowFading = false;
	private float glowAlpha = 0f;
	/// <summary>
	/// startRatio is where the running fill animation begins, currentRatio is the fill currently
	/// shown, and targetRatio is where the animation ends.
	/// </summary>
	private float startRatio = 0f;
	private float currentRatio = 0f;
	/// <summary>
	/// Seconds left in the frame's increase or decrease animation; the Increase and Decrease phases
	/// hold still until it reaches zero.
	/// </summary>
	private float frameDelay = 0f;
	/// <summary>
	/// Normalised 0..1 time of the running fill animation.
	/// </summary>
	private float progress = 0f;
	private float appearTime = 0f;
	private float fadeDuration = 0f;
	private float fadeElapsed = 0f;
	/// <summary>
	/// Keys are (int)GaugePart: 0 is the frame registered in Awake, 1 GaugeLight, 2 GlowGauge, 3
	/// InnerGauge, 4 OuterGauge.
	/// </summary>
	private Dictionary<int, SkeletonAnimation> skeletons = new Dictionary<int, SkeletonAnimation>();
	private Dictionary<int, AnimationLibrary.Animation> animations = new Dictionary<int, AnimationLibrary.Animation>();
	/// <summary>
	/// Starts at 1, so the gauge counts as full until a ratio is first set.
	/// </summary>
	private float targetRatio = 1f;
    /// <summary>
    /// The UpdateWait states are set by the Begin methods and advance to Increase or Decrease only
    /// through ApplyPendingUpdate.
    /// </summary>
    protected enum GaugeState
	{
		None,                                                
		Appear,                                              
		UpdateWaitIncrease,                                  
		UpdateWaitDecrease,                                  
		Increase,                                            
		Decrease,                                            
		[System.Obsolete("삭제 예정")] Shot,                 
        Shot_1,
        Shot_2,
        Shot_3,
		NormalSkillStart,
		NormalSkillEnd,
    }
	public enum GaugePart
	{
		Frame,                           
		GaugeLight,                      
		GlowGauge,                       
		InnerGauge,                      
		OuterGauge,                      
    }
	/// <summary>
	/// Also true while an update is only pending in an UpdateWait state.
	/// </summary>
	public bool isUpdate
	{
		get { return updateState != GaugeState.None; }
	}
	private void Awake()
	{
		// The frame has to be under key 0 before OnInitialized runs, because subclass parts are
		// added after it and Update looks it up by that key.
		var frameSkeleton = GetComponent<SkeletonAnimation>();
		frameSkeleton.state.SetAnimation(0, EffectNames.Idle, true);
		skeletons.Add(0, frameSkeleton);
        OnInitialized();
	}
	private void OnDestroy()
	{
		DestroyParts();
	}
	private void Update()
	{
		// Position syncing runs every frame, even while the gauge is idle.
		if (skeletons.TryGetValue(0, out currentSkeleton))
		{
			Vector3 anchorPosition = Vector3.zero;
			var bone = currentSkeleton.skeleton.FindBone(AnchorPoint.GaugeNodeB);
            if(bone != null)
            {
                // Bone world coordinates are relative to the skeleton's transform, so
                // TransformPoint turns them into scene space; without the bone, parts fall back to
                // this object's position.
                anchorPosition = transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
            }
            else
            {
                anchorPosition = transform.position;
            }

            SetPartPosition(GaugePart.GaugeLight, anchorPosition);
            SetPartPosition(GaugePart.GlowGauge, anchorPosition);
            SetPartPosition(GaugePart.InnerGauge, anchorPosition);
            SetPartPosition(GaugePart.OuterGauge, anchorPosition);
        }
		// Everything below this return is skipped while no state is active and the glow is not
		// fading.
		if (updateState == GaugeState.None && !glowFading)
		{
			return;
		}
		if (updateState != GaugeState.None)
		{
			// frameDelay only counts down while a phase is active, so it keeps any leftover value
			// while idle.
			if (frameDelay > 0f)
			{
                frameDelay -= Time.deltaTime;
            }
		}
        switch (updateState)
        {
            case GaugeState.Appear:
                {
                    // During Appear, the inner and outer parts stay transparent until the frame's
                    // appear animation has run its length, and then become opaque.
                    appearTime -= Time.deltaTime;
                    if(appearTime <= 0f)
                    {
                        updateState = GaugeState.None;
                        skeletons[3].skeleton.a = 1f;
                        skeletons[4].skeleton.a = 1f;
                    }
                    break;

                }
            case GaugeState.Increase:
                {
                    if (frameDelay <= 0f)
                    {
                        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                        // Progress advances by deltaTime over HpInnerDuration; with a duration of
                        // 0.5 and frames of 1/60 s it gains about 0.033 per frame and finishes in
                        // about 30 frames.
                        progress += Time.deltaTime / battleScriptable.HpInnerDuration;
                        // SmoothStep eases the fill, and Unity clamps its t to 0..1. Example:
                        // start 0.2, target 0.8 and progress 0.5 give 0.5; once progress passes 1
                        // the value is exactly 0.8.
                        currentRatio = Mathf.SmoothStep(startRatio, targetRatio, progress);
                        // On an increase, the inner gauge was already snapped to the target in
                        // BeginIncrease, so only the outer gauge and the light catch up here.
                        UpdatePart(ActionStaminaBaseComponent.GaugePart.OuterGauge, currentRatio, true);
                        UpdatePart(ActionStaminaBaseComponent.GaugePart.GaugeLight, currentRatio, true);
                        if (progress >= 1f)
                        {
                            // Storing the target as the new start lets the next Begin call animate
                            // from the shown fill.
                            startRatio = targetRatio;
                            updateState = GaugeState.None;
                            SkeletonAnimation lightSkeleton = skeletons[1];
                            if (lightSkeleton.gameObject.activeSelf)
                                lightSkeleton.gameObject.SetActive(false);
                        }
                    }
                    break;
                }
            case GaugeState.Decrease:
                {
                    if (frameDelay <= 0f)
                    {
                        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
                        progress += Time.deltaTime / battleScriptable.HpInnerDuration;
                        currentRatio = Mathf.SmoothStep(startRatio, targetRatio, progress);
                        // On a decrease, the outer gauge was snapped to the target in
                        // BeginDecrease, and the inner gauge slides down toward it.
                        UpdatePart(ActionStaminaBaseComponent.GaugePart.InnerGauge, currentRatio, false);
                        if (progress >= 1f)
                        {
                            startRatio = targetRatio;
                            updateState = GaugeState.None;
                            SkeletonAnimation lightSkeleton = skeletons[1];
                            if (lightSkeleton.gameObject.activeSelf)
                                lightSkeleton.gameObject.SetActive(false);
                        }
                    }
                    break;
                }
            case GaugeState.NormalSkillStart:
                {
                    // The elapsed check runs before the increment. With a fadeDuration of 0, the
                    // first frame snaps straight to transparent.
                    if (fadeElapsed >= fadeDuration)
                    {
                        updateState = GaugeState.None;
                        skeletons[0].skeleton.a = 0f;
                        skeletons[3].skeleton.a = 0f;
                        skeletons[4].skeleton.a = 0f;
                    }
                    else
                    {
                        fadeElapsed += Time.deltaTime;
                        // The frame, inner and outer parts fade from opaque to transparent
                        // together; the closing branch then sets an exact 0.
                        skeletons[0].skeleton.a = Mathf.SmoothStep(1f, 0f, fadeElapsed / fadeDuration);
                        skeletons[3].skeleton.a = Mathf.SmoothStep(1f, 0f, fadeElapsed / fadeDuration);
                        skeletons[4].skeleton.a = Mathf.SmoothStep(1f, 0f, fadeElapsed / fadeDuration);
                    }
                    break;
                }
            case GaugeState.NormalSkillEnd:
                {
                    if (fadeElapsed >= fadeDuration)
                    {
                        updateState = GaugeState.None;
                        skeletons[0].skeleton.a = 1f;
                        skeletons[3].skeleton.a = 1f;
                        skeletons[4].skeleton.a = 1f;
                    }
                    else
                    {
                        fadeElapsed += Time.deltaTime;
                        // Mirror of the skill-start fade, going from transparent back to opaque.
                        skeletons[0].skeleton.a = Mathf.SmoothStep(0f, 1f, fadeElapsed / fadeDuration);
                        skeletons[3].skeleton.a = Mathf.SmoothStep(0f, 1f, fadeElapsed / fadeDuration);
                        skeletons[4].skeleton.a = Mathf.SmoothStep(0f, 1f, fadeElapsed / fadeDuration);
                    }
                    break;
                }
        }
		if (glowFading)
		{
			// The glow part is looked up by its enum value 2; this also runs while updateState is
			// None, so the glow keeps fading after a state ends.
			skeletons.TryGetValue(2, out currentSkeleton);
            // Lerp from 0 to 1 at glowAlpha equals glowAlpha clamped to 0..1. The alpha is applied
            // before it is decremented, so the part hides one frame after the alpha reaches zero.
            currentSkeleton.skeleton.a = Mathf.Lerp(0f, 1f, glowAlpha);
            if(glowAlpha <= 0f)
            {
                currentSkeleton.gameObject.SetActive(false);
                glowFading = false;
            }
            BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
            // UpdatePart resets glowAlpha to 1, and it falls by deltaTime over HpGlowDuration, so
            // a duration of 0.25 s fades the glow in 15 frames at 60 fps.
            glowAlpha -= Time.deltaTime / battleScriptable.HpGlowDuration;
        }
    }
	/// <summary>
	/// Parenting with worldPositionStays false keeps the prefab's local transform under this gauge.
	/// Dictionary.Add throws if the same part is spawned twice.
	/// </summary>
	protected void SpawnGaugePart(GaugePart part, string path)
	{
		var prefab = UiHelper.LoadResource<GameObject>(path);
		var instance = GameObject.Instantiate(prefab);
        instance.transform.SetParent(this.transform, false);
        var partSkeleton = instance.GetComponent<SkeletonAnimation>();
		// The GaugeState animation is cached so UpdatePart can later pose the part at a fill time
		// without looking it up again.
		var partAnimation = UiHelper.FindAnimation(partSkeleton, EffectNames.GaugeState);
		skeletons.Add((int)part, partSkeleton);
		animations.Add((int)part, partAnimation);
		switch (part)
        {
            case GaugePart.GlowGauge:
            // Glow and light start inactive, and UpdatePart activates them when a fill change
            // begins.
            case GaugePart.GaugeLight: partSkeleton.gameObject.SetActive(false); break;
        }
	}
	private void DestroyParts()
	{
		if (skeletons.Count != 0)
		{
			var enumerator = skeletons.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                currentSkeleton = enumerator.Current;
                // Unity's overloaded equality makes destroyed objects compare as null, which skips
                // parts that are already gone.
                if (currentSkeleton != null && currentSkeleton.gameObject != null)
                {
                    GameObject.Destroy(currentSkeleton.gameObject);
                    currentSkeleton = null;
                }
            }
        }
        if (animations.Count != 0)
        {
            animations.Clear();
        }
    }
	/// <summary>
	/// For every part except the frame, ratio is used as the time passed to Apply with
	/// MixBlend.Setup, so the part shows the pose its GaugeState animation has at that time.
	/// </summary>
	private void UpdatePart(GaugePart part, float ratio, bool increase)
	{
		switch (part)
        {
            case GaugePart.Frame:
                {
                    skeletons.TryGetValue((int)part, out currentSkeleton);
                    if (increase)
                    {
                        currentAnimation = UiHelper.FindAnimation(currentSkeleton, EffectNames.IncreaseState);
                    }
                    else
                    {
                        currentAnimation = UiHelper.FindAnimation(currentSkeleton, EffectNames.DecreaseState);
                    }
                    // The frame ignores ratio. It plays the increase or decrease animation once,
                    // stores that animation's end time in frameDelay so the fill phase waits for
                    // it, and then queues idle.
                    frameDelay = currentSkeleton.state.SetAnimation(0, currentAnimation, false).AnimationEnd;
                    currentSkeleton.state.AddAnimation(0, EffectNames.Idle, true, 0f);
                    break;
                }
            case GaugePart.GlowGauge:
                {
                    skeletons.TryGetValue((int)part, out currentSkeleton);
                    animations.TryGetValue((int)part, out currentAnimation);
                    currentAnimation.Apply(currentSkeleton.skeleton, 0f, ratio, false, null, 1f, MixBlend.Setup, TransitionDirection.In);
                    // Each glow update restarts the glow fade at full alpha.
                    glowFading = true;
                    glowAlpha = 1f;
                    if (!currentSkeleton.gameObject.activeSelf)
                        currentSkeleton.gameObject.SetActive(true);
                    break;
                }
            case GaugePart.GaugeLight:
                {
                    skeletons.TryGetValue((int)part, out currentSkeleton);
                    animations.TryGetValue((int)part, out currentAnimation);
                    currentAnimation.Apply(currentSkeleton.skeleton, 0f, ratio, false, null, 1f, MixBlend.Setup, TransitionDirection.In);
                    if (!currentSkeleton.gameObject.activeSelf)
                        currentSkeleton.gameObject.SetActive(true);
                    break;
                }
            default:
                {
                    skeletons.TryGetValue((int)part, out currentSkeleton);
                    animations.TryGetValue((int)part, out currentAnimation);
                    currentAnimation.Apply(currentSkeleton.skeleton, 0f, ratio, false, null, 1f, MixBlend.Setup, TransitionDirection.In);
                    break;
                }
        }
	}
	/// <summary>
	/// Only GlowGauge and InnerGauge change skin; any other part falls through the switch
	/// unchanged.
	/// </summary>
	private void SetPartSkin(GaugePart part, bool increase)
	{
		switch (part)
		{
			case GaugePart.GlowGauge:
				skeletons.TryGetValue((int)part, out currentSkeleton);
				if (increase)
				{
					currentSkeleton.skeleton.SetSkin(EffectNames.IncreaseAltState);
				}
				else
				{
					currentSkeleton.skeleton.SetSkin(EffectNames.DecreaseAltState);
				}
				break;
			case GaugePart.InnerGauge:
				skeletons.TryGetValue((int)part, out currentSkeleton);
				if (increase)
				{
					currentSkeleton.skeleton.SetSkin(EffectNames.IncreaseAltState);
				}
				else
				{
					currentSkeleton.skeleton.SetSkin(EffectNames.DecreaseAltState);
				}
				break;
		}
	}
	private void SetPartPosition(GaugePart part, Vector3 position)
	{
		if (skeletons.TryGetValue((int)part, out currentSkeleton))
		{
			// Inactive parts keep their old position until they are shown again.
			if (!currentSkeleton.gameObject.activeSelf)
			{
				return;
			}
			// Each part keeps its own z, so only x and y follow the anchor bone.
			position.z = currentSkeleton.transform.position.z;
			currentSkeleton.transform.position = position;
		}
	}
	public void PlayAppear()
	{
		// Inner and outer are hidden here, and Update reveals them once appearTime, the length of
		// the appear animation, has elapsed.
		updateState = ActionStaminaBaseComponent.GaugeState.Appear;
		skeletons[0].skeleton.a = 1f;
		skeletons[3].skeleton.a = 0f;
		skeletons[4].skeleton.a = 0f;
		currentSkeleton = skeletons[0];
		appearTime = currentSkeleton.state.SetAnimation(0, EffectNames.AppearState, false).AnimationEnd;
		currentSkeleton.state.AddAnimation(0, EffectNames.Idle, true, 0f);
	}
	public void SetGaugeImmediate(int current, int max)
	{
		// The float casts avoid integer division: 3 of 4 gives 0.75. Min caps overfilled values,
		// so 5 of 4 gives 1.
		targetRatio = (float)current / (float)max;
		targetRatio = Mathf.Min(1f, targetRatio);
		// Sets every ratio to the target and clears the phase, so the gauge jumps straight to the
		// new fill with no animation.
		currentRatio = targetRatio;
		startRatio = targetRatio;
		updateState = ActionStaminaBaseComponent.GaugeState.None;
		progress = 0f;
		UpdatePart(ActionStaminaBaseComponent.GaugePart.InnerGauge, targetRatio, false);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.OuterGauge, targetRatio, false);
		PlayIdleAnimation(false);
		skeletons[0].skeleton.a = 1f;
		skeletons[3].skeleton.a = 1f;
		skeletons[4].skeleton.a = 1f;
	}
	/// <summary>
	/// Only stages the increase: everything is posed for its start, and no time-based movement
	/// happens until ApplyPendingUpdate.
	/// </summary>
	public void BeginIncrease(int current, int max)
	{
		targetRatio = (float)current / (float)max;
		targetRatio = Mathf.Min(1f, targetRatio);
		updateState = ActionStaminaBaseComponent.GaugeState.UpdateWaitIncrease;
		progress = 0f;
		// Starts from the fill already shown if it is higher; a start of 0.3 with 0.4 displayed
		// begins from 0.4.
		if (startRatio < currentRatio)
		{
			startRatio = currentRatio;
		}
		UpdatePart(ActionStaminaBaseComponent.GaugePart.Frame, 0f, true);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.GlowGauge, currentRatio, true);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.GaugeLight, currentRatio, true);
        // The inner gauge jumps to the target right away, while the outer gauge stays at the
        // current fill and later grows toward it.
        UpdatePart(ActionStaminaBaseComponent.GaugePart.InnerGauge, targetRatio, true);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.OuterGauge, currentRatio, true);
		SetPartSkin(ActionStaminaBaseComponent.GaugePart.GlowGauge, true);
		SetPartSkin(ActionStaminaBaseComponent.GaugePart.InnerGauge, true);
	}
	public void BeginDecrease(int current, int max)
	{
		targetRatio = (float)current / (float)max;
		targetRatio = Mathf.Min(1f, targetRatio);
		updateState = ActionStaminaBaseComponent.GaugeState.UpdateWaitDecrease;
		progress = 0f;
		// Mirrors the increase: the start is lowered to the shown fill if that fill is lower.
		if (startRatio > currentRatio)
		{
			startRatio = currentRatio;
		}
		UpdatePart(ActionStaminaBaseComponent.GaugePart.Frame, 0f, false);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.GlowGauge, targetRatio, false);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.GaugeLight, targetRatio, false);
        // The inner gauge holds the current fill and the outer gauge jumps to the target, so the
        // Decrease phase animates the inner gauge down.
        UpdatePart(ActionStaminaBaseComponent.GaugePart.InnerGauge, currentRatio, false);
        UpdatePart(ActionStaminaBaseComponent.GaugePart.OuterGauge, targetRatio, false);
        SetPartSkin(ActionStaminaBaseComponent.GaugePart.GlowGauge, false);
		SetPartSkin(ActionStaminaBaseComponent.GaugePart.InnerGauge, false);
	}
	public void PlayIdleAnimation(bool active)
	{
		// With active false, this uses the same idle animation that Awake starts.
		string animationName = active ? EffectNames.IdleActiveState : EffectNames.Idle;
		if (skeletons.TryGetValue(0, out currentSkeleton))
		{
			currentSkeleton.state.SetAnimation(0, animationName, true);
		}
	}
	public void ApplyPendingUpdate()
	{
		// Other states are left unchanged, so calling this with nothing pending does nothing.
		if (updateState == GaugeState.UpdateWaitIncrease)
		{
			updateState = ActionStaminaBaseComponent.GaugeState.Increase;
		}
		else if (updateState == GaugeState.UpdateWaitDecrease)
		{
			updateState = ActionStaminaBaseComponent.GaugeState.Decrease;
		}
	}
	public void PlaySkillShot(int level)
    {
        updateState = ActionStaminaBaseComponent.GaugeState.Shot;
        // The animation name is built from the Shot name and the level, with an underscore between
        // them, for example level 2. The state is back to None before the method returns, so
        // isUpdate stays false.
        skeletons[0].state.SetAnimation(0, string.Format("{0}_{1}", EffectNames.Shot, level), false);
        skeletons[0].state.AddAnimation(0, EffectNames.Idle, true, 0f);
        updateState = ActionStaminaBaseComponent.GaugeState.None;
    }
	public void OnRoundEndHook()
	{
	}
	public void OnRoundStartHook()
	{
	}
    /// <summary>
    /// Called from Awake after the frame is registered; this is where subclasses are expected to
    /// call SpawnGaugePart.
    /// </summary>
    protected abstract void OnInitialized();
}
