/*
 * Runs a story dialog in one of two modes: an intro mode that plays a queued Spine animation
 * sequence, and a story mode that steps through a list of cues from a table. Play loads the cues,
 * pre-creates companion views and calls ShowNextCue, which applies each cue's screen effect,
 * background, companion figure and line of text, then sets talkState. Update polls talkState each
 * frame to finish fades and shakes, then starts the PrintText coroutine, which reveals text
 * through AdvanceText until the state becomes Touch. A click then shows the next cue or closes the
 * dialog. cueIndex, talkState and textRoutine are shared by all of these paths, and the positions
 * restored after a shake are the ones CachePositions captured.
 */
using PELRINEX.Libs;
using System.Collections;
using UnityEngine;

public class StoryDlg : UIForm
{
    /// <summary>
    /// None is the reset value; the click, skip and IsActive handlers report an enum setting error
    /// when they see it.
    /// </summary>
    private enum DialogMode
    {
        None,
        AppFirst,
        Story
    }

    /// <summary>
    /// Talk means text is being revealed, and Touch means the full line is shown and waits for a
    /// click. The other values are effects that Update polls; fade-in and shakes end in Talk, and
    /// fade-out ends in the next cue or in closing.
    /// </summary>
    private enum TalkState
    {
        None,
        Talk,
        Touch,
        FadeIn,
        FadeOut,
        ShakeScreen,
        ShakeCompanion
    }

    /// <summary>
    /// Registered in Awake and used as the keys for GetWidget, GetTransform and SetWidgetActive
    /// throughout the class.
    /// </summary>
    public enum StoryWidget
    {
        StoryDlg,
        Story_UI2DSprite_Background,
        Story_Button_ClickArea,
        Story_Floor_SpineFloor,
        Story_SpinePosition_SpineData,
        Story_Floor_CompanionSpineFloor,
        Story_Floor_UIFloor,
        Story_Sprite_Black,
        Story_Sprite_White,
        Story_Label_CompanionName,
        Story_Label_StoryString,
        Story_Button_Skip,
        Story_Object_StoryString,
        Story_Object_FadeBlack,
        Story_Object_FadeWhite,
    }

    private DialogMode dialogMode;

    private TalkState talkState;

    /// <summary>
    /// Index of the next cue to show. ShowNextCue post-increments it, so after cue 0 is shown it is
    /// 1, and after the last cue it equals storyCues.Count.
    /// </summary>
    private int cueIndex = 0;

    /// <summary>
    /// Count of characters of storyText currently on the label; it is reset to 0 for each cue.
    /// </summary>
    private int textLength = 0;

    private string storyText = string.Empty;

    private SpineCharacterView introSpine = new SpineCharacterView();

    private SpineCharacterView currentCompanionView;

    /// <summary>
    /// Keyed by companion index and filled in Play. Only OnDelete clears it, so views built by one
    /// Play call are reused by later calls.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, SpineCharacterView> companionViews = new System.Collections.Generic.Dictionary<int, SpineCharacterView>();

    private System.Collections.Generic.List<StoryCue> storyCues;

    /// <summary>
    /// Overwritten from the scriptable settings by each shake cue before Update reads it.
    /// </summary>
    private float shakeDuration = 2.0f;

    /// <summary>
    /// Seconds of shake so far, accumulated from Time.deltaTime and reset to 0 when a shake starts
    /// or ends.
    /// </summary>
    private float shakeElapsed = 0;

    /// <summary>
    /// Tween created by the latest fade cue; Update compares its value with 0 or 1 to detect when
    /// the fade has finished.
    /// </summary>
    private TweenAlpha fadeTween;

    /// <summary>
    /// Captured in CachePositions and written back after each shake and in ResetState, which undoes
    /// the random offsets.
    /// </summary>
    private Vector3 backgroundPosition = Vector3.zero;

    private Vector3 spineFloorPosition = Vector3.zero;

    private Vector3 companionFloorPosition = Vector3.zero;

    /// <summary>
    /// Kept so the running typewriter coroutine can be stopped before a restart, on a click, or on
    /// delete.
    /// </summary>
    private IEnumerator textRoutine = null;

    public override void Awake()
    {
        base.Awake();
        RegisterWidgets<StoryWidget>();
    }

    public override void OnInit()
    {
        base.OnInit();
        AddButtonClick<UIButton>(StoryWidget.Story_Button_ClickArea, OnClickArea);
        AddButtonClick<UIButton>(StoryWidget.Story_Button_Skip, OnClickSkip);
    }

    public override void Update()
    {
        // While the dialog is hidden, nothing is polled, so fades and shakes pause and resume when
        // it becomes visible again.
        if (Visible == false)
        {
            return;
        }

        switch (talkState)
        {
            case TalkState.FadeIn:
                // A fade-in tween moves toward 0, so reaching 0 means the cover has cleared and
                // the text can begin.
                if (fadeTween.value <= 0)
                {
                    talkState = TalkState.Talk;
                    
                    StartTextRoutine();
                }
                break;
            case TalkState.FadeOut:
                // A fade-out tween moves toward 1, so reaching 1 means the screen is fully
                // covered.
                if (fadeTween.value >= 1)
                {
                    talkState = TalkState.None;

                    // The fade-out was the last cue: if the battle gate holds a pending content
                    // mode, that mode is requested; otherwise the dialog closes.
                    if (cueIndex == storyCues.Count)
                    {
                        if (BattleGateManager_Old.HasInstance == true && BattleGateManager_Old.Instance.currentModeCommonType != ContentCategory.None)
                        {
                            ContentCategory modeType = BattleGateManager_Old.Instance.currentModeCommonType;
                            int modeIndex = BattleGateManager_Old.Instance.currentModeTableIndex;

                            BattleGateManager_Old.Instance.RequestModeStart(modeType, modeIndex);
                        }
                        else
                        {
                            Close();
                        }
                    }
                    else
                    {
                        // A fade-out that is not the last cue moves on to the next cue by itself,
                        // without waiting for a click.
                        ShowNextCue();

                        return;
                    }
                }
                break;
            case TalkState.ShakeScreen:
                // Each frame moves the background and both floors by the same random x and y
                // offset, each within plus or minus StoryFadeSpeed, while keeping their cached z.
                if (shakeElapsed < shakeDuration)
                {
                    DlgScriptable dlgScriptable = PELRINEXScriptableManager.Instance.GetDlgScriptable();

                    float offsetX = Random.Range(-1f, 1f) * dlgScriptable.StoryFadeSpeed;
                    float offsetY = Random.Range(-1f, 1f) * dlgScriptable.StoryFadeSpeed;

                    GetTransform(StoryWidget.Story_UI2DSprite_Background).localPosition = new Vector3(offsetX, offsetY, backgroundPosition.z);
                    GetTransform(StoryWidget.Story_Floor_SpineFloor).localPosition = new Vector3(offsetX, offsetY, spineFloorPosition.z);
                    GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition = new Vector3(offsetX, offsetY, companionFloorPosition.z);
                    
                    // With a duration of 2 seconds at 60 frames per second, this branch runs about
                    // 120 times before the else branch is taken.
                    shakeElapsed += Time.deltaTime;
                }
                else
                {
                    // When the shake ends, the text starts and the three transforms return to
                    // their cached positions so no offset is left behind.
                    talkState = TalkState.Talk;
                    
                    StartTextRoutine();

                    shakeElapsed = 0;
                    
                    GetTransform(StoryWidget.Story_UI2DSprite_Background).localPosition = backgroundPosition;
                    GetTransform(StoryWidget.Story_Floor_SpineFloor).localPosition = spineFloorPosition;
                    GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition = companionFloorPosition;
                }
                break;
            case TalkState.ShakeCompanion:
                // Shakes only the companion floor, using StoryTextSpeed as the offset range; the
                // background and main floor stay still.
                if (shakeElapsed < shakeDuration)
                {
                    DlgScriptable dlgScriptable = PELRINEXScriptableManager.Instance.GetDlgScriptable();

                    float offsetX = Random.Range(-1f, 1f) * dlgScriptable.StoryTextSpeed;
                    float offsetY = Random.Range(-1f, 1f) * dlgScriptable.StoryTextSpeed;

                    GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition = new Vector3(offsetX, offsetY, companionFloorPosition.z);
                        
                    shakeElapsed += Time.deltaTime;
                }
                else
                {
                    talkState = TalkState.Talk;
                    
                    StartTextRoutine();

                    shakeElapsed = 0;

                    GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition = companionFloorPosition;
                }
                break;
        }
    }

    public override void CachePositions()
    {
        base.CachePositions();
        
        // These must be captured while nothing is shaking, because every shake restores exactly
        // these values.
        backgroundPosition = GetTransform(StoryWidget.Story_UI2DSprite_Background).localPosition;
        spineFloorPosition = GetTransform(StoryWidget.Story_Floor_SpineFloor).localPosition;
        companionFloorPosition = GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition;
    }

    public override void ResetState()
    {
        base.ResetState();
        
        // Hides the text, both fade layers and the background, and returns the mode and state to
        // None. It does not stop textRoutine or clear storyCues.
        SetStoryStringActive(false);
        SetFadeBlackActive(false);
        SetFadeWhiteActive(false);
        SetWidgetActive(StoryWidget.Story_UI2DSprite_Background, false);

        dialogMode = DialogMode.None;
        talkState = TalkState.None;
        shakeElapsed = 0;

        GetTransform(StoryWidget.Story_UI2DSprite_Background).localPosition = backgroundPosition;
        GetTransform(StoryWidget.Story_Floor_SpineFloor).localPosition = spineFloorPosition;
        GetTransform(StoryWidget.Story_Floor_CompanionSpineFloor).localPosition = companionFloorPosition;

        currentCompanionView = null;

    }

    public override void OnDelete()
    {
        base.OnDelete();

        // Releases the intro Spine, stops any typewriter coroutine, releases every non-null
        // companion view and empties the map. The background sprite reference is also dropped.
        introSpine.Release();

        storyCues = null;
        
        storyText = string.Empty;

        if(textRoutine != null)
        {
            StopCoroutine(textRoutine);

            textRoutine = null;
        }

        if(companionViews.Count > 0)
        {
            SpineCharacterView view = null;

            var enumerator = companionViews.Values.GetEnumerator();

            while(enumerator.MoveNext())
            {
                view = enumerator.Current;

                if(view != null)
                {
                    view.Release();
                }
            }

            companionViews.Clear();
        }

        GetWidget<UI2DSprite>(StoryWidget.Story_UI2DSprite_Background).sprite2D = null;
    }

    private void OnClickArea() // Story_Button_ClickArea
    {
        switch (dialogMode)
        {
            // Clicks do nothing during the intro; only the Skip button ends it.
            case DialogMode.AppFirst:
                break;
            case DialogMode.Story:
                // The full line is shown: go to the next cue, or close after the last one.
                if(talkState == TalkState.Touch)
                {
                    if (HasNextCue() == true)
                    {
                        ShowNextCue();
                    }
                    else
                    {
                        Close();
                    }
                }
                else if(talkState == TalkState.Talk)
                {
                    if(textRoutine != null)
                    {
                        StopCoroutine(textRoutine);

                        textRoutine = null;
                    }
                    AdvanceText(true);
                }
                break;
            default:
                {
                    // Reports an unexpected mode, with the enum's type name and value, through
                    // ErrorProcessManager.
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", dialogMode.GetType().Name, dialogMode);

                    ErrorProcessManager.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message);
                }
                break;
        }
    }

    private void OnClickSkip() // Story_Button_Skip
    {
        // Skip closes the dialog immediately in both modes, even in the middle of a fade or shake.
        switch (dialogMode)
        {
            case DialogMode.AppFirst:
                {
                    Close();
                }
                break;
            case DialogMode.Story:
                {
                    Close();
                }
                break;
            default:
                {
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", dialogMode.GetType().Name, dialogMode);

                    ErrorProcessManager.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message);
                }
                break;
        }
    }

    private void SetStoryStringActive(bool active) // Story_Object_StoryString 활성화시키기
    {
        SetWidgetActive(StoryWidget.Story_Object_StoryString, active);
    }

    private void SetFadeBlackActive(bool active) // Story_Object_FadeBlack 활성화시키기
    {
        SetWidgetActive(StoryWidget.Story_Object_FadeBlack, active);
    }

    private void SetFadeWhiteActive(bool active) // Story_Object_FadeWhite 활성화시키기
    {
        SetWidgetActive(StoryWidget.Story_Object_FadeWhite, active);
    }

    public void StartTalk()
    {
        // Builds the intro Spine on the spine floor panel at the marker widget's world position
        // and applies the user's skin. It plays Scene1 once and queues Scene2 and Scene3; IsActive
        // reports whether queued animations remain.
        dialogMode = DialogMode.AppFirst;

        DlgScriptable dlgScriptable = PELRINEXScriptableManager.Instance.GetDlgScriptable();

        UIPanel spinePanel = GetWidget<UIPanel>(StoryWidget.Story_Floor_SpineFloor);

        Vector3 spinePosition = GetTransform(StoryWidget.Story_SpinePosition_SpineData).position;

        introSpine.Create(dlgScriptable.IntroSpineDataName, spinePanel, spinePanel.gameObject);
        introSpine.SetPosition(spinePosition);
        introSpine.ApplySkin(Singleton<UserData2>.Instance.GetSkinName());
        introSpine.PlayAnimation("Scene1", false);
        introSpine.QueueAnimation("Scene2", false);
        introSpine.QueueAnimation("Scene3", false);
    }
    
    /// <summary>
    /// Returns at once if the first-run flag is already set. Otherwise it marks the flag before
    /// opening the dialog, so an intro that is interrupted is not played again.
    /// </summary>
    public static IEnumerator PlayAppFirstIntro()
    {
        if (Singleton<UserData2>.Instance.isAppFirstExcution == true)
        {
            yield break;
        }

        Singleton<UserData2>.Instance.MarkAppFirstExecution();

        StoryDlg dialog = UiHelper.OpenDialog<StoryDlg>();

        dialog.StartTalk();

        // Waits one frame per loop while the dialog is visible and intro animations remain. Skip
        // ends the wait by closing the dialog.
        while (dialog.IsActive() == true)
        {
            yield return null;
        }

        // Closes the dialog when the animations ran out while it was still visible.
        if (dialog.Visible == true)
        {
            dialog.Close();
        }
    }

    public void Play(int storyIndex)
    {
        dialogMode = DialogMode.Story;

        SetStoryStringActive(true);
        SetFadeBlackActive(false);
        SetFadeWhiteActive(false);
        SetWidgetActive(StoryWidget.Story_UI2DSprite_Background, true);

        // Loads every cue in the given group. If the group is empty, ShowNextCue returns false at
        // once and nothing is shown.
        storyCues = Singleton<StoryCueTable>.Instance.GetEntriesByGroup(storyIndex);
        
        cueIndex = 0;

        UIPanel companionPanel = GetWidget<UIPanel>(StoryWidget.Story_Floor_CompanionSpineFloor);

        // Creates one hidden view for each distinct companion whose Group is Common. Companions in
        // other groups get no view, so their cues show a name and text but no figure.
        for (int i = 0; i < storyCues.Count; i++)
        {
            CompanionData2 companion = Singleton<CompanionTable>.Instance.Get(storyCues[i].CompanionIndex);

            if (companion.Group != NoticeCategory.Common)
            {
                continue;
            }
            
            if (companionViews.ContainsKey(companion.Index) == true)
            {
                continue;
            }

            // The Spine data name is resolved from the companion's Description field.
            string spineDataName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionUISpineDataName, companion.Description);
            
            SpineCharacterView view = new SpineCharacterView();

            view.Create(spineDataName, companionPanel, companionPanel.gameObject);
            view.SetActive(false);
            
            companionViews.Add(companion.Index, view);
        }

        ShowNextCue();
    }

    private bool ShowNextCue() // 다음 스토리로 이동
    {
        // Returns false when no cues remain; the callers in this class ignore the result.
        if (HasNextCue() == false)
        {
            return false;
        }

        DlgScriptable dlgScriptable = PELRINEXScriptableManager.Instance.GetDlgScriptable();

        StoryCue prevCue = null;
            
        // The previous cue lets the steps below skip reapplying a background, animation, position,
        // scale or flip that has not changed.
        if (cueIndex > 0)
        {
            prevCue = storyCues[cueIndex - 1];
        }

        // Post-increment: cue 0 is read and cueIndex becomes 1.
        StoryCue cue = storyCues[cueIndex++];

        // The effect decides talkState. With None the text starts at the end of this method; fades
        // and shakes leave the text start to Update.
        switch (cue.Effect)
        {
            case ScreenEffect.None:
                talkState = TalkState.Talk;
                break;

            case ScreenEffect.FadeIn_Black:
                talkState = TalkState.FadeIn;

                UISprite fadeInBlack = GetWidget<UISprite>(StoryWidget.Story_Sprite_Black);

                // Fade-in starts the cover fully opaque and tweens it over FadeDuration toward the
                // third argument, 0.
                fadeInBlack.alpha = 1.0f;

                fadeTween = TweenAlpha.Begin(fadeInBlack.gameObject, dlgScriptable.FadeDuration, 0.0f, 0.0f);
                
                SetFadeBlackActive(true);
                SetFadeWhiteActive(false);
                break;
            case ScreenEffect.FadeIn_White:
                talkState = TalkState.FadeIn;

                UISprite fadeInWhite = GetWidget<UISprite>(StoryWidget.Story_Sprite_White);

                fadeInWhite.alpha = 1.0f;

                fadeTween = TweenAlpha.Begin(fadeInWhite.gameObject, dlgScriptable.FadeDuration, 0.0f, 0.0f);
                
                SetFadeBlackActive(false);
                SetFadeWhiteActive(true);
                break;
            case ScreenEffect.FadeOut_Black:
                talkState = TalkState.FadeOut;

                UISprite fadeOutBlack = GetWidget<UISprite>(StoryWidget.Story_Sprite_Black);

                // Fade-out starts the cover transparent and tweens it toward 1; Update then shows
                // the next cue or ends the story.
                fadeOutBlack.alpha = 0.0f;

                fadeTween = TweenAlpha.Begin(fadeOutBlack.gameObject, dlgScriptable.FadeDuration, 1.0f, 0.0f);
                
                SetFadeBlackActive(true);
                SetFadeWhiteActive(false);
                break;
            case ScreenEffect.FadeOut_White:
                talkState = TalkState.FadeOut;

                UISprite fadeOutWhite = GetWidget<UISprite>(StoryWidget.Story_Sprite_White);

                fadeOutWhite.alpha = 0.0f;

                fadeTween = TweenAlpha.Begin(fadeOutWhite.gameObject, dlgScriptable.FadeDuration, 1.0f, 0.0f);
                
                SetFadeBlackActive(false);
                SetFadeWhiteActive(true);
                break;

            case ScreenEffect.Shake_Screen:
                // The shake length for the whole screen comes from StoryPanelScale, and the length
                // for the companion shake comes from StoryPortraitScale.
                shakeDuration = dlgScriptable.StoryPanelScale;
                shakeElapsed = 0;

                talkState = TalkState.ShakeScreen;
                break;
            case ScreenEffect.Shake_Character:
                shakeDuration = dlgScriptable.StoryPortraitScale;
                shakeElapsed = 0;
                
                talkState = TalkState.ShakeCompanion;
                break;
            default:
                {
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", cue.Effect.GetType().Name, cue.Effect);
                    
                    ErrorProcessManager.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message);
                }
                break;
        }

        // The background sprite is loaded for the first cue and again only when the background
        // name differs from the previous cue's.
        if(prevCue == null || prevCue.BackgroundName.Equals(cue.BackgroundName) == false)
        {
            string backgroundPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.StoryBackground, cue.BackgroundName);

            UI2DSprite background = GetWidget<UI2DSprite>(StoryWidget.Story_UI2DSprite_Background);
            
            background.sprite2D = UiHelper.LoadResource<Sprite>(backgroundPath);
        }

        CompanionData2 companion = Singleton<CompanionTable>.Instance.Get(cue.CompanionIndex);

        SpineCharacterView view = null;

        // When the speaker changes to a Common companion, the previously shown figure is hidden.
        // If the new companion is not Common, the previous figure stays on screen.
        if (prevCue != null && prevCue.CompanionIndex.Equals(cue.CompanionIndex) == false)
        {
            if(companion.Group == NoticeCategory.Common && currentCompanionView != null && currentCompanionView.IsActive() == true)
            {
                currentCompanionView.SetActive(false);
                currentCompanionView = null;
            }
        }

        // Only companions with a view built in Play get their figure updated below.
        if (companionViews.ContainsKey(cue.CompanionIndex) == true) 
        {
            view = companionViews[cue.CompanionIndex];

            currentCompanionView = view;

            if (view.IsActive() == false)
            {
                view.SetActive(true);
            }
            
            // The animation loops (second argument true) and is restarted only when the speaker or
            // the animation name changes.
            if (prevCue == null || prevCue.CompanionIndex.Equals(cue.CompanionIndex) == false || prevCue.AnimationName.Equals(cue.AnimationName) == false)
            {
                view.PlayAnimation(cue.AnimationName, true);
            }

            if (prevCue == null || prevCue.CompanionIndex.Equals(cue.CompanionIndex) == false || prevCue.Position.Equals(cue.Position) == false)
            {
                // The cue's position is scaled by 0.01, so (100, 200) becomes (1, 2). It is
                // projected through the battle camera into viewport space, mapped back to world
                // space through the UI camera, and flattened to z 0 plus a 0.001 offset.
                Vector3 position = (Vector3)cue.Position * 0.01f;

                position = CameraManager.Instance.GetCamera(CameraManager.CameraType.Battle).WorldToViewportPoint(position);
                position = UICamera.mainCamera.ViewportToWorldPoint(position);
                position.z = 0;

                view.SetPosition(position + new Vector3(0.0f, 0.0f, 0.001f));
            }

            if (prevCue == null || prevCue.CompanionIndex.Equals(cue.CompanionIndex) == false || prevCue.Size.Equals(cue.Size) == false)
            {
                // The cue's Size is applied directly as the view's scale.
                view.SetScale((Vector3)cue.Size);
            }

            if (prevCue == null || prevCue.CompanionIndex.Equals(cue.CompanionIndex) == false || prevCue.Flip != cue.Flip)
            {
                // A flipped cue rotates the figure 180 degrees about the Y axis, which mirrors it
                // horizontally.
                Quaternion rotation = Quaternion.AngleAxis(cue.Flip ? 180.0f : 0.0f, Vector3.up);

                view.SetRotation(rotation);
            }
        }

        // The name label shows the class table's Name for the companion's Category.
        ClassRecord classRecord = Singleton<ClassTable>.Instance.Get(companion.Category);

        SetLabelText(StoryWidget.Story_Label_CompanionName, classRecord.Name);

        // The line of text comes from StoryLineTable, keyed by cue.Layer. The label is cleared and
        // textLength reset so the reveal starts from an empty label.
        StoryLine storyLine = Singleton<StoryLineTable>.Instance.Get(cue.Layer);
        textLength = 0;
        
        storyText = storyLine.Text;

        SetLabelText(StoryWidget.Story_Label_StoryString, string.Empty);

        // Only a cue with no effect starts typing here; any other state waits for Update.
        if (talkState == TalkState.Talk)
        {
            StartTextRoutine();
        }


        return true;
    }

    private void StartTextRoutine() // 텍스트 출력 (Story_Label_StoryString 텍스트에 1글짜씩 출력)
    {
        // Stopping the old coroutine first ensures that two coroutines never advance textLength at
        // the same time.
        if (textRoutine != null)
        {
            StopCoroutine(textRoutine);
            textRoutine = null;
        }

        textRoutine = PrintText();

        StartCoroutine(textRoutine);
    }

    private void AdvanceText(bool showAll)
    {
        // Calls outside Talk are ignored, so a reveal step after the line is complete, or during
        // an effect, changes nothing.
        if (talkState != TalkState.Talk)
        {
            return;
        }

        if (showAll == true)
        {
            // Setting Length minus 1 lets the pre-increment below land on Length. For "Hello" this
            // gives 4, then 5, and Substring(0, 5) is the whole word. For empty text it gives -1,
            // then 0, and an empty label.
            textLength = storyText.Length - 1;
        }

        SetLabelText(StoryWidget.Story_Label_StoryString, storyText.Substring(0, ++textLength));

        // Reaching the full length switches the state to Touch, which also ends the PrintText
        // loop.
        if (storyText.Length == textLength)
        {
            talkState = TalkState.Touch;
        }
    }

    private bool HasNextCue()
    {
        // True while cueIndex is still below the cue count.
        return cueIndex < storyCues.Count;
    }

    #region Coroutine
    private IEnumerator PrintText()
    {
        DlgScriptable dlgScriptable = PELRINEXScriptableManager.Instance.GetDlgScriptable();

        // With a positive interval, one character is added per interval, so 20 characters at 0.05
        // seconds take about one second. Otherwise the whole line appears at once.
        if (dlgScriptable.StoryBlinkInterval > 0.0f)
        {
            while (talkState == TalkState.Talk)
            {
                AdvanceText(false);

                yield return new WaitForSeconds(dlgScriptable.StoryBlinkInterval);
            }
        }
        else
        {
            AdvanceText(true);
        }
    }
    #endregion Coroutine
    #region Extention Methods

    public bool IsActive()
    {
        // In AppFirst mode this is true while the dialog is visible and the intro still has queued
        // animations; PlayAppFirstIntro waits on this. In Story mode it is always false.
        switch (dialogMode)
        {
            case DialogMode.AppFirst:
                return Visible && introSpine.HasNextAnimation();
            case DialogMode.Story:
                return false;
            default:
                {
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", dialogMode.GetType().Name, dialogMode);

                    ErrorProcessManager.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, message);

                    return false;
                }
        }
    }

    #endregion Extention Methods
}
