/*
 * Displays one playback tutorial step: a title and description looked up from tables, plus either
 * a static sprite or a looping Spine animation with a progress slider. PlaybackTutorialManager
 * drives it by calling ShowTutorialStep for each step and polling IsSpinePlaying and the time
 * getters every frame to update the slider. The Close and Replay buttons call back into that same
 * manager. The one SpineCharacterView field is released before each new step and when the form
 * releases its resources.
 */
using UnityEngine;

public class PlaybackDlg : UIForm
{
    /// <summary>
    /// Shared by all steps; it is released and created again in place for each Spine step, and the
    /// getters below read from it.
    /// </summary>
    private SpineCharacterView PlaybackSpine = new SpineCharacterView();

    public override void InitializeDialog()
    {
        base.InitializeDialog();
        InitializeWidgets<PlaybackElement>();
    }

    public override void RegisterButtonEvents()// 버튼 이벤트 리스트
    {
        base.RegisterButtonEvents();
        RegistButtonEvent<UIButton>(PlaybackElement.Playback_Button_Close, StopPlayback);
        RegistButtonEvent<UIButton>(PlaybackElement.Playback_Button_Replay, RePlayback);
    }

    public override void ReleaseResources() // 닫을 때 처리할 내용
    {
        base.ReleaseResources();
        KillSpine();
        // Drops the sprite reference so the widget does not keep the last tutorial texture after
        // closing.
        GetWidget<UI2DSprite>(PlaybackElement.Playback_UI2DSprite_PlaybackTexture).sprite2D = null;
    }

    // 버튼 클릭 정지
    void StopPlayback()
    {
        // Clicks are ignored until the manager's coroutine has finished the current step. After
        // that, the dialog either advances to the next step or ends the tutorial and closes.
        if (PELRINEXMonoSingletonInstance.isCurrentStepComplete)
        {
            if (PELRINEXMonoSingletonInstance.HasPendingSteps())//다음 재생이 존재여부
            {
                PELRINEXMonoSingletonInstance.RestartStepCoroutine();//있으면 계속 재생
            }
            else
            {
                PELRINEXMonoSingletonInstance.EndTutorial();//없으면 재생중지
                Close();
            }
        }
    }

    // 다시 보기 버튼
    void RePlayback()
    {
        PELRINEXMonoSingletonInstance.ReplayTutorial();
    }

    private static PlaybackTutorialManager PELRINEXMonoSingletonInstance
    {
        get { return PELRINEX.Libs.PELRINEXMonoSingleton<PlaybackTutorialManager>.Instance; }
    }
    
    /// <summary>
    /// Playback할때 Data를 전송(이미지 or.스파인)
    /// </summary>
    /// <param name="pelrinexPlaybackTutorialData">element,story등 스트림을 보여주는 데이터</param>
    public void ShowTutorialStep(ItemDetailRecord pelrinexPlaybackTutorialData)
    {
        // Tier keys the title table and Amount keys the description table.
        var titleData = Singleton<ClassTable>.Instance.Get(pelrinexPlaybackTutorialData.Tier);
        var descData = Singleton<ItemDescTable>.Instance.Get(pelrinexPlaybackTutorialData.Amount);

        SetLabel(PlaybackElement.Playback_Label_PlaybackName, titleData.Name);
        SetLabel(PlaybackElement.Playback_Label_PlaybackDesc, descData.Name);

        // Both content areas are hidden and the old Spine is released first. A step with neither
        // Icon nor Text therefore shows only the labels, and Icon wins when both are set.
        SetActive(PlaybackElement.Playback_Object_PlaybackTexture, false);
        SetActive(PlaybackElement.Playback_Object_PlaybackSpine, false);

        KillSpine();
        if (!string.IsNullOrEmpty(pelrinexPlaybackTutorialData.Icon))
        {
            SetActive(PlaybackElement.Playback_Object_PlaybackTexture, true);
            string textureName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.TutorialTexture, pelrinexPlaybackTutorialData.Icon);
            GetWidget<UI2DSprite>(PlaybackElement.Playback_UI2DSprite_PlaybackTexture).sprite2D = UiHelper.LoadResource<Sprite>(textureName);
        }
        else if (!string.IsNullOrEmpty(pelrinexPlaybackTutorialData.Text))
        {
            SetActive(PlaybackElement.Playback_Object_PlaybackSpine, true);
            var objPanel = GetWidget<UIPanel>(PlaybackElement.Playback_Floor_SpineFloor1);
            SetSpinePlayback(ref PlaybackSpine, pelrinexPlaybackTutorialData.Text, objPanel, PlaybackElement.Playback_SpinePosition_PlaybackSpine);
            // 스파인 재생바 설정
            SetPlayLeftProgress(GetSpineCurrentTime(), GetSpineDuration());
        }
    }

    /// <summary>
    /// UISlider를 이용하여 현재 재생중인 시간을 표시.
    /// </summary>
    /// <param name="CurrRemainTime">현재 재생 시간</param>
    /// <param name="EndTime">스파인의 재생 시간</param>
    public void SetPlayLeftProgress(float CurrRemainTime, float EndTime)
    {
        // The slider takes the fraction played; for example, 1.5 s into a 6 s animation gives
        // 0.25.
        SetSlider(PlaybackElement.Playback_Slider_PlayLeft, CurrRemainTime / EndTime);
    }

    /// <summary>
    /// 스파인 재생 중 여부.
    /// </summary>
    public bool IsSpinePlaying()
    {
        // The manager's Step coroutine keeps looping and updating the slider while this returns
        // true.
        return PlaybackSpine.HasNextAnimation();
    }

    /// <summary>
    /// 스파인의 재생 시간.
    /// </summary>
    public float GetSpineDuration()
    {
        return PlaybackSpine.GetAnimationLength();
    }

    /// <summary>
    /// 스파인의 현재 재생 시간.
    /// </summary>
    public float GetSpineCurrentTime()
    {
        return PlaybackSpine.GetTrackTime();
    }

    /// <summary>
    /// 재생바 생성을 위하여 SpineData 생성.
    /// </summary>
    /// <param name="SpineName">재생할 SpineName</param>
    /// <param name="objPanel">Spine이 추가될 Panel</param>
    /// <param name="spinePosWidget">Spine의 위치를 정할 위치 Widget</param>
    private void SetSpinePlayback(ref SpineCharacterView spineObject, string SpineName, UIPanel objPanel, PlaybackElement spinePosWidget)
    {
        // Releases any current Spine before building the new one, so only one lives in the panel.
        KillSpine();
        // spine data
        var spinePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.TutorialSpineDataName, SpineName);
        // spine 위치
        Vector3 spinPos = GetWidget(spinePosWidget).position;
        // The view is parented to the panel's object and then moved to the world position of the
        // placeholder widget.
        spineObject.Create(spinePath, objPanel, objPanel.gameObject);
        spineObject.SetPosition(spinPos);
        // Loops the animation named by EffectNames.AnimationKey.
        spineObject.PlayAnimation(EffectNames.AnimationKey, true);
        // Cancels the global time scale so the animation runs at real speed; with Time.timeScale
        // at 0.5, the Spine scale becomes 2.
        spineObject.SetTimeScale(1f / Time.timeScale);
    }

    /// <summary>
    /// SpineObject제거
    /// </summary>
    private void KillSpine()
    {
        PlaybackSpine.Release();
    }

    /// <summary>
    /// Keys of the widgets registered by InitializeWidgets; each name gives the widget type it is
    /// fetched as.
    /// </summary>
    public enum PlaybackElement
    {
        Playback_Floor_SpineFloor1 = 0,
        Playback_SpinePosition_PlaybackSpine = 1,
        Playback_Slider_PlayLeft = 2,
        Playback_Object_PlaybackSpine = 3,
        PlaybackDlg = 4,
        Playback_UI2DSprite_PlaybackTexture = 5,
        Playback_Label_PlaybackName = 6,
        Playback_Label_PlaybackDesc = 7,
        Playback_Button_Close = 8,
        Playback_Button_Replay = 9,
        Playback_Object_PlaybackTexture = 10,
    }
}
