/*
 * Shows one of several town results in a single dialog: a diamond or ruby gain with an optional
 * bonus-rate overlay, a crafted or enchanted rune, an equipment item, or a crafted companion. The
 * money and equipment results run a coroutine held in runningCoroutine; any earlier one is stopped
 * before a new one starts and again in ClearResults, and the coroutine closes the dialog when its
 * animation ends. The money bonus overlay loops until a background click moves displayState from
 * Display to Wait. The rune and companion results fill their labels from table lookups keyed by
 * the first entry of a "gains" JSON array, then start an Animator state and stay open until their
 * confirm button is pressed. ResetView hides every result panel and returns displayState to None.
 */
using UnityEngine;

using JSONNode = Json.JSONNode;

public class TownResultDlg : UIForm
{
    /// <summary>
    /// Members are registered by name as slot elements. The stat loops also rebuild names such as
    /// "TownResult_Object_RMRRuneStat2" from a format string and parse them back, so renaming the
    /// numbered stat members breaks those lookups.
    /// </summary>
    public enum TownResultSlot
    {
        TownResult_Label_RubyMultiplyRate,
        TownResult_Label_DiamondMultiplyRate,
        TownResult_Button_BG,
		TownResult_SpinePosition_UIVFXCommon,
        TownResult_Floor_Spine,
        TownResult_Object_RubyGainBonus,
        TownResult_Object_DiamondGainBonus,
        TownResult_Object_RuneMakingResult,
        TownResult_Icon_RMRRune,
        TownResult_Icon_RMRRuneStatType1,
        TownResult_Icon_RMRRuneStatType2,
        TownResult_Icon_RMRRuneStatType3,
        TownResult_Label_RMRRuneName,
        TownResult_Label_RMRRuneEnchantStep,
        TownResult_Label_RMRRuneSetEquipCount,
        TownResult_Label_RMRRuneSetDesc,
        TownResult_Label_RMRRuneStatType1,
        TownResult_Label_RMRRuneStatType2,
        TownResult_Label_RMRRuneStatType3,
        TownResult_Label_RMRRuneStatValue1,
        TownResult_Label_RMRRuneStatValue2,
        TownResult_Label_RMRRuneStatValue3,
        TownResult_Button_RMRConfirm,
		TownResult_Object_RMRAnimation,
		TownResult_Object_RMRRuneStat1,
        TownResult_Object_RMRRuneStat2,
        TownResult_Object_RMRRuneStat3,
        TownResult_Object_RuneEnchantResult,
        TownResult_Icon_RERRune,
        TownResult_Icon_RERRuneStatType1,
        TownResult_Icon_RERRuneStatType2,
        TownResult_Icon_RERRuneStatType3,
        TownResult_Label_RERRuneName,
        TownResult_Label_RERRuneEnchantStep,
        TownResult_Label_RERRuneStatType1,
        TownResult_Label_RERRuneStatType2,
        TownResult_Label_RERRuneStatType3,
        TownResult_Label_RERRuneStatValue1,
        TownResult_Label_RERRuneStatValue2,
        TownResult_Label_RERRuneStatValue3,
        TownResult_Label_RERRuneStatValueIncrease1,
        TownResult_Label_RERRuneStatValueIncrease2,
        TownResult_Label_RERRuneStatValueIncrease3,
        TownResult_Button_RERConfirm,
		TownResult_Object_RERAnimation,
		TownResult_Object_RERRuneStat1,
        TownResult_Object_RERRuneStat2,
        TownResult_Object_RERRuneStat3,
        TownResult_Object_EquipmentGainResult,
        TownResult_Label_IngredientName,
		TownResult_Object_CompanionMakingResult,		
       TownResult_Icon_CMRClass,
        TownResult_Sprite_CMRTGrade,
        TownResult_Sprite_CMRElement,
        TownResult_UI2DSprite_CMRTThumbnail,
        TownResult_Label_CMRCompanionName,
        TownResult_Label_CMRClassName,
        TownResult_Button_CMRConfirm,
        TownResult_Object_CMRAnimation,
    }

    /// <summary>
    /// Display means a bonus overlay is looping and waiting for a click, Wait means the click has
    /// arrived, and None is the state after a reset.
    /// </summary>
    private enum DisplayState
    {
        None,
        Display,
        Wait,
    }

    private DisplayState displayState = DisplayState.None;

    /// <summary>
    /// Keeps the exact enumerator passed to StartCoroutine so that StopCoroutine can stop that same
    /// instance later.
    /// </summary>
    private System.Collections.IEnumerator runningCoroutine = null;

    /// <summary>
    /// Both views are rebuilt on every money Show call and released in ClearResults; the bonus view
    /// is animated only when the bonus rate is positive.
    /// </summary>
    private SpineCharacterView mainSpine = new SpineCharacterView();
    private SpineCharacterView bonusSpine = new SpineCharacterView();

    public override void BindSlotElements()
    {
        base.BindSlotElements();
        RegisterElements<TownResultSlot>();
    }

    public override void BindButtonEvents()
    {
        base.BindButtonEvents();
        // A background click only advances the bonus overlay. It never closes the dialog, which
        // only the confirm buttons or a finished coroutine do.
        AddButtonEvent<UIButton>(TownResultSlot.TownResult_Button_BG, OnBackgroundClick);
        AddButtonEvent<UIButton>(TownResultSlot.TownResult_Button_RMRConfirm, Close);
        AddButtonEvent<UIButton>(TownResultSlot.TownResult_Button_RERConfirm, Close);
        AddButtonEvent<UIButton>(TownResultSlot.TownResult_Button_CMRConfirm, Close);
    }

	public override void ResetView()
    {
        base.ResetView();

		///////////페이지 OBJ 비활성화/////////////////
		SetDiamondBonusVisible(visible: false);
		SetRubyBonusVisible(visible: false);
        SetRuneMakingVisible(visible: false);
		SetRuneEnchantVisible(visible: false);
        SetEquipmentGainVisible(visible: false);
        SetCompanionMakingVisible(visible: false);
		// Setting None also ends a bonus wait loop that is still running, because that loop
		// continues only while the state is Display.
		displayState = DisplayState.None;
    }
    
	public override void ClearResults()
    {
        base.ClearResults();
        // The coroutine is stopped before the spines are released so that it cannot resume and
        // animate views that have already been released.
        if (runningCoroutine != null)
        {
            StopCoroutine(runningCoroutine);
            runningCoroutine = null;
        }
        mainSpine.Release();
        bonusSpine.Release();
    }

    void OnBackgroundClick()
    {
        // Clicks in None or Wait are ignored, so repeated clicks do not change the state again.
        if (displayState != DisplayState.Display)
        {
            return;
        }
        displayState = DisplayState.Wait;
    }

    //Diamond 획득
    void SetDiamondBonusVisible(bool visible)
    {
        SetElementActive(TownResultSlot.TownResult_Object_DiamondGainBonus, visible);
    }

    void SetRubyBonusVisible(bool visible)
    {
        SetElementActive(TownResultSlot.TownResult_Object_RubyGainBonus, visible);
    }

    void SetRuneMakingVisible(bool visible)
    {
        SetElementActive(TownResultSlot.TownResult_Object_RuneMakingResult, visible);
    }

    void SetRuneEnchantVisible(bool visible)
    {
		SetElementActive(TownResultSlot.TownResult_Object_RuneEnchantResult, visible);
    }

    void SetEquipmentGainVisible(bool visible)
    {
        SetElementActive(TownResultSlot.TownResult_Object_EquipmentGainResult, visible);
    }

    void SetCompanionMakingVisible(bool visible)
    {
        SetElementActive(TownResultSlot.TownResult_Object_CompanionMakingResult, visible);
    }

    System.Collections.IEnumerator PlayDiamondGain(float bonusPercent)
    {
        // Waits one frame after the Show call has created and positioned the spines before
        // animating them.
        yield return null;

        // A rate of zero or below skips the overlay and goes straight to the main appear
        // animation. A rate of 50 is shown as "50.0" because of the F1 format.
        if (bonusPercent > 0.0f)
        {
            SetDiamondBonusVisible(visible: true);
            SetElementText(TownResultSlot.TownResult_Label_DiamondMultiplyRate, string.Format("{0:F1}", bonusPercent));

            // The start clip plays once and the loop clip is queued to follow it, so the overlay
            // keeps looping while the code below waits.
            bonusSpine.PlayAnimation(EffectNames.StartState, false);
            bonusSpine.QueueAnimation(EffectNames.LoopState, true);

            // Polls once per frame until OnBackgroundClick sets Wait, or ResetView sets None.
            while (displayState == DisplayState.Display)
            {
                yield return null;
            }

            bonusSpine.PlayAnimation(EffectNames.EndState, false);
            // Waits for the length that bonusSpine reports once the end clip is set, so the main
            // animation starts after the overlay has finished.
            yield return new WaitForSeconds(bonusSpine.GetAnimationLength());
        }

        mainSpine.PlayAnimation(EffectNames.AppearState, false);
        yield return new WaitForSeconds(mainSpine.GetAnimationLength());
        // Closes by itself when the animation is done; this result has no confirm button.
        Close();
    }

    /// <summary>
    /// Same sequence as PlayDiamondGain, but writes to the ruby bonus object and rate label.
    /// </summary>
    System.Collections.IEnumerator PlayRubyGain(float bonusPercent)
    {
        yield return null;

        if (bonusPercent > 0.0f)
        {
            SetRubyBonusVisible(visible: true);
            SetElementText(TownResultSlot.TownResult_Label_RubyMultiplyRate, string.Format("{0:F1}", bonusPercent));

            bonusSpine.PlayAnimation(EffectNames.StartState, false);
            bonusSpine.QueueAnimation(EffectNames.LoopState, true);

            while (displayState == DisplayState.Display)
            {
                yield return null;
            }

            bonusSpine.PlayAnimation(EffectNames.EndState, false);
            yield return new WaitForSeconds(bonusSpine.GetAnimationLength());
        }

        mainSpine.PlayAnimation(EffectNames.AppearState, false);
        yield return new WaitForSeconds(mainSpine.GetAnimationLength());
        Close();
    }

    System.Collections.IEnumerator PlayEquipmentGain(ItemMatcher gameItemData)
    {
        SetElementText(TownResultSlot.TownResult_Label_IngredientName, UiHelper.GetRewardDetail(gameItemData.ItemKind, gameItemData.Id));

        //애니메이션 플레이
        Animator animator = GetElement<Animator>(TownResultSlot.TownResult_Object_EquipmentGainResult);
        animator.Play("Animation_EquipmentGainResult");
        // Animator.Play applies on the next update. Updating with zero delta applies it now, so
        // the state info read below reports the new clip's length and not the previous one.
        animator.Update(0f);

        // Reads layer 0 only, and closes the dialog after one pass of the clip.
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        Close();
    }

    /// <summary>
    /// Order matters here: any running coroutine is stopped, both spines are rebuilt from the paths
    /// in the dialog scriptable, and displayState is set to Display before the coroutine starts so
    /// that its bonus loop waits for a click.
    /// </summary>
    public void ShowDiamondGain(float bonusPercent)
    {
        if (runningCoroutine != null)
        {
            StopCoroutine(runningCoroutine);
            runningCoroutine = null;
        }
        DlgScriptable dlgScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        DlgScriptable.TownMoneyGainSpinePathData spinePathData = dlgScriptable.TownResultSpinePaths;
        UIPanel spinePanel = GetElement<UIPanel>(TownResultSlot.TownResult_Floor_Spine);
        Vector3 spinePosition = GetTransform(TownResultSlot.TownResult_SpinePosition_UIVFXCommon).position;
        string spinePath = spinePathData.diamondGainPath;
        mainSpine.Create(spinePath, spinePanel, spinePanel.gameObject);
        // Both spines get the same position and the same small z offset, so the bonus overlay sits
        // on the main animation.
        mainSpine.SetPosition(spinePosition + new Vector3(0, 0, 0.001f));
        spinePath = spinePathData.diamondGainBonusPath;
        bonusSpine.Create(spinePath, spinePanel, spinePanel.gameObject);
        bonusSpine.SetPosition(spinePosition + new Vector3(0, 0, 0.001f));
        displayState = DisplayState.Display;
        runningCoroutine = PlayDiamondGain(bonusPercent);
        StartCoroutine(runningCoroutine);
    }

    /// <summary>
    /// Mirrors ShowDiamondGain, using the ruby spine paths and PlayRubyGain.
    /// </summary>
    public void ShowRubyGain(float bonusPercent)
    {
        if (runningCoroutine != null)
        {
            StopCoroutine(runningCoroutine);
            runningCoroutine = null;
        }
        DlgScriptable dlgScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
        DlgScriptable.TownMoneyGainSpinePathData spinePathData = dlgScriptable.TownResultSpinePaths;
        UIPanel spinePanel = GetElement<UIPanel>(TownResultSlot.TownResult_Floor_Spine);
        Vector3 spinePosition = GetTransform(TownResultSlot.TownResult_SpinePosition_UIVFXCommon).position;
        string spinePath = spinePathData.rubyGainPath;
        mainSpine.Create(spinePath, spinePanel, spinePanel.gameObject);
        mainSpine.SetPosition(spinePosition + new Vector3(0, 0, 0.001f));
        spinePath = spinePathData.rubyGainBonusPath;
        bonusSpine.Create(spinePath, spinePanel, spinePanel.gameObject);
        bonusSpine.SetPosition(spinePosition + new Vector3(0, 0, 0.001f));
        displayState = DisplayState.Display;
        runningCoroutine = PlayRubyGain(bonusPercent);
        StartCoroutine(runningCoroutine);
    }

    /// <summary>
    /// Requires result["gains"] to hold at least one entry, and only the first entry is used. No
    /// coroutine is started, so the dialog stays open until the confirm button calls Close.
    /// </summary>
    public void ShowRuneMakingResult(JSONNode result)
    {
        SetRuneMakingVisible(visible: true);


        //젬 획득
        JsonArray gains = result["gains"].AsArray;

        JSONNode gain = gains[0];

        RuneData2 rune = Singleton<RuneTable>.Instance.GetRecord(gain["idx"].AsInt);

        // The group record supplies the set equip count (Weight) and the key for the set
        // description (Stat) used below.
        RuneCategory runeGroup = Singleton<RuneGroupTable>.Instance.Get(rune.RuneGroup);

        //제작된 젬 할당
        SetElementSprite(TownResultSlot.TownResult_Icon_RMRRune, rune.Name);

        //젬 이름 할당
        ClassRecord runeName = Singleton<ClassTable>.Instance.Get(rune.Rarity);
        SetElementText(TownResultSlot.TownResult_Label_RMRRuneName, runeName.Text);

        ////강화 단계
        SetElementActive(TownResultSlot.TownResult_Label_RMRRuneEnchantStep, rune.Price > 0);
        if (rune.Price > 0)
        {
            SetElementText(TownResultSlot.TownResult_Label_RMRRuneEnchantStep, string.Format("+{0}", rune.Price));
        }

        //젬 세트 장착 수량
        SetElementText(TownResultSlot.TownResult_Label_RMRRuneSetEquipCount, string.Format("{0}", runeGroup.Weight));
        //젬 세트 장착 효과 설명
        UpgradeDescription setDesc = Singleton<ItemDescTable>.Instance.GetDescription(runeGroup.Stat);
        SetElementText(TownResultSlot.TownResult_Label_RMRRuneSetDesc, setDesc.Text);

        //젬 능력치 데이터
        TownResultSlot statObject = TownResultSlot.TownResult_Object_RMRRuneStat1;
        TownResultSlot statIcon = TownResultSlot.TownResult_Icon_RMRRuneStatType1;
        TownResultSlot statTypeLabel = TownResultSlot.TownResult_Label_RMRRuneStatType1;
        TownResultSlot statValueLabel = TownResultSlot.TownResult_Label_RMRRuneStatValue1;

        int statIndex = 0;

        // There are always three stat slots. Slots at or beyond ValueCount are hidden, so with a
        // ValueCount of 2 slots 1 and 2 are filled and slot 3 is hidden. Effects and EffectValues
        // must hold at least ValueCount entries.
        for (statIndex = 0; statIndex < 3; statIndex++)
        {
            statObject = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Object_RMRRuneStat{0}", (statIndex + 1)));
            SetElementActive(statObject, statIndex < rune.ValueCount);

            if (statIndex < rune.ValueCount)
            {
                statIcon = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Icon_RMRRuneStatType{0}", (statIndex + 1)));
                statTypeLabel = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Label_RMRRuneStatType{0}", (statIndex + 1)));
                statValueLabel = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Label_RMRRuneStatValue{0}", (statIndex + 1)));

                SetElementSprite(statIcon, Companion.GetStatIconName(rune.Effects[statIndex]));
                SetElementText(statTypeLabel, Companion.GetStatText(rune.Effects[statIndex]));
                // The n0 format adds group separators for the current culture, so 1500 is shown as
                // "+1,500" in an English locale.
                SetElementText(statValueLabel, string.Format("+{0:n0}", rune.EffectValues[statIndex]));
            }
        }

        //애니메이션 플레이
        Animator animator = GetElement<Animator>(TownResultSlot.TownResult_Object_RMRAnimation);
        animator.Play("Animation_RuneMakingResult");
    }

    /// <summary>
    /// Like ShowRuneMakingResult, this reads only the first gain and stays open until the confirm
    /// button is pressed; it also shows how much each stat rose from the previous step.
    /// </summary>
    public void ShowRuneEnchantResult(JSONNode result)
    {
        SetRuneEnchantVisible(visible: true);

        //젬 획득
        JsonArray gains = result["gains"].AsArray;

        JSONNode gain = gains[0];

        RuneData2 rune = Singleton<RuneTable>.Instance.GetRecord(gain["idx"].AsInt);

        //변경 후 젬 할당
        SetElementSprite(TownResultSlot.TownResult_Icon_RERRune, rune.Name);

        //젬 이름 할당
        ClassRecord runeName = Singleton<ClassTable>.Instance.Get(rune.Rarity);
        SetElementText(TownResultSlot.TownResult_Label_RERRuneName, runeName.Text);

        //강화 단계
        SetElementActive(TownResultSlot.TownResult_Label_RERRuneEnchantStep, rune.Price > 0);
        if(rune.Price>0)
        {
            SetElementText(TownResultSlot.TownResult_Label_RERRuneEnchantStep, string.Format("+{0}", rune.Price));
        }

        //젬 능력치 데이터
        TownResultSlot statObject = TownResultSlot.TownResult_Object_RERRuneStat1;
        TownResultSlot statIcon = TownResultSlot.TownResult_Icon_RERRuneStatType1;
        TownResultSlot statTypeLabel = TownResultSlot.TownResult_Label_RERRuneStatValue1;
        TownResultSlot statValueLabel = TownResultSlot.TownResult_Label_RMRRuneStatValue1;
        TownResultSlot statIncreaseLabel = TownResultSlot.TownResult_Label_RERRuneStatValueIncrease1;

        int statIndex = 0;

        for (statIndex = 0; statIndex < 3; statIndex++)
        {
            statObject = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Object_RERRuneStat{0}", (statIndex + 1)));
            SetElementActive(statObject, statIndex < rune.ValueCount);

            if (statIndex < rune.ValueCount)
            {
                // Looks up the rune in the same group at step Price - 1, which is the source of
                // the increase values shown below.
                RuneData2 previousRune = Singleton<RuneTable>.Instance.GetByGroupAndStep(rune.RuneGroup, rune.Price - 1);

                statIcon = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Icon_RERRuneStatType{0}", (statIndex + 1)));
                statTypeLabel = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Label_RERRuneStatType{0}", (statIndex + 1)));
                statValueLabel = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Label_RERRuneStatValue{0}", (statIndex + 1)));
                statIncreaseLabel = UiHelper.ParseEnumOrDefault<TownResultSlot>(string.Format("TownResult_Label_RERRuneStatValueIncrease{0}", (statIndex + 1)));

                SetElementSprite(statIcon, Companion.GetStatIconName(rune.Effects[statIndex]));
                SetElementText(statTypeLabel, Companion.GetStatText(rune.Effects[statIndex]));
                // The total value has no plus sign here, unlike on the making panel; the plus sign
                // goes on the increase label.
                SetElementText(statValueLabel, string.Format("{0:n0}", rune.EffectValues[statIndex]));

                // If the previous step had this stat, the shown increase is the difference, so 120
                // against 100 is shown as "+20". If the stat is new at this step, its full value
                // is shown as the increase.
                if(statIndex < previousRune.ValueCount)
                {
                    SetElementText(statIncreaseLabel, string.Format("+{0:n0}", rune.EffectValues[statIndex] - previousRune.EffectValues[statIndex]));
                }
                else
                {
                    SetElementText(statIncreaseLabel, string.Format("+{0:n0}", rune.EffectValues[statIndex]));
                }
            }
        }

        //애니메이션 플레이
        Animator animator = GetElement<Animator>(TownResultSlot.TownResult_Object_RERAnimation);
        animator.Play("Animation_RuneEnchantResult");
    }

    /// <summary>
    /// The panel is made visible before the coroutine starts, because the coroutine plays that
    /// panel's Animator and reads its clip length.
    /// </summary>
    public void ShowEquipmentGain(ItemMatcher gameItemData)
    {
        SetEquipmentGainVisible(visible: true);
        if (runningCoroutine != null)
        {
            StopCoroutine(runningCoroutine);
            runningCoroutine = null;
        }
        runningCoroutine = PlayEquipmentGain(gameItemData);
        StartCoroutine(runningCoroutine);
    }

    /// <summary>
    /// Requires at least one entry in result["gains"] and uses only the first. The companion record
    /// supplies the thumbnail, the name lookup key and the grade, element and class icons.
    /// </summary>
    public void ShowCompanionMakingResult(JSONNode result)
    {
        SetCompanionMakingVisible(visible: true);

        JsonArray gains = result["gains"].AsArray;

        JSONNode gain = gains[0];

        CompanionData2 companion = Singleton<CompanionTable>.Instance.GetById(gain["idx"].AsInt);

        // The thumbnail is resolved to a resource path and loaded into the 2D sprite directly,
        // while the other icons are set by sprite name.
        string thumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companion.Thumbnail);
        UI2DSprite thumbnail = GetElement<UI2DSprite>(TownResultSlot.TownResult_UI2DSprite_CMRTThumbnail);
        thumbnail.sprite2D = UiHelper.LoadResource<Sprite>(thumbnailPath);

        ClassRecord companionName = Singleton<ClassTable>.Instance.Get(companion.Category);
        SetElementText(TownResultSlot.TownResult_Label_CMRCompanionName, companionName.Text);

        // The grade icon comes from Target, and both the class icon and the class text come from
        // Cost.
        SetElementSprite(TownResultSlot.TownResult_Sprite_CMRTGrade, Companion.GetGradeIconPath(companion.Target));
        SetElementSprite(TownResultSlot.TownResult_Sprite_CMRElement, Companion.GetElementIconPath(companion.Element));
        SetElementSprite(TownResultSlot.TownResult_Icon_CMRClass, Companion.GetClassIconPath(companion.Cost));
        SetElementText(TownResultSlot.TownResult_Label_CMRClassName, Companion.GetClassText(companion.Cost));

        //애니메이션 플레이
        Animator animator = GetElement<Animator>(TownResultSlot.TownResult_Object_CMRAnimation);
        // The animation is started without waiting; the dialog stays open until the companion
        // confirm button calls Close.
        animator.Play("Animation_CompResultCompMaking");
    }
}
