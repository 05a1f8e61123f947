/*
 * Runs a playback tutorial for one stage as a sequence of steps. StartTutorial maps a content
 * category and stage id to a group id, loads that group's rows into the list, opens PlaybackDlg
 * and starts the Step coroutine. Each Step shows the next row, waits while its Spine animation
 * plays, then sets isCurrentStepComplete. The dialog's buttons then call RestartStepCoroutine,
 * EndTutorial or ReplayTutorial. ClearTutorial resets the list, index and flags and stops any
 * running coroutine; it runs before every new start and when the singleton is destroyed.
 */
using PELRINEX.Libs;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Playback 시퀀스를 관리한다.
/// </summary>
public class PlaybackTutorialManager : PELRINEXMonoSingleton<PlaybackTutorialManager>
{
    /// <summary>
    /// Only this manager sets it: false while a step runs and true once it ends. PlaybackDlg
    /// ignores its close button until it is true.
    /// </summary>
    public bool isCurrentStepComplete
    {
        get;
        private set;
    }

    /// <summary>
    /// 튜토리얼 재생 시작 여부.
    /// </summary>
    private bool EventEnd = false;

    /// <summary>
    /// 재생 현재 인덱스.
    /// </summary>
    private int CurrentIndex = 0;

    /// <summary>
    /// 재생 데이터 리스트.
    /// </summary>
    private List<ItemDetailRecord> PelrinexPlaybackTutorialList = new List<ItemDetailRecord>();

    /// <summary>
    /// 코루틴 저장.
    /// </summary>
    private IEnumerator currRoutine;

    protected override void OnSingletonDestroy()
    {
        ClearTutorial();
    }

    /// <summary>
    /// 지정 스텝 인덱스의 PlaybackStep 이력을 불러온다
    /// </summary>
    /// <param name="category">스텝이 속한 카테고리 (예시: story/sidestory) </param>
    /// <param name="stepID">로딩 대상이 되는 UID</param>
    public void StartTutorial(ContentCategory category, int stepID)
    {
        // Starts from a clean state, so an early return below leaves nothing from an earlier
        // tutorial running.
        ClearTutorial();
        int StageInfoUID = 0;

        // Each category keeps its playback group id in a different column, and a 0 there means the
        // stage has no tutorial. Arena never has one.
        switch (category)
        {
            case ContentCategory.Story:
                StoryStageData storyData = Singleton<StageRepository>.Instance.Find(stepID);
                if (storyData.Extra == 0)
                {
                    return;
                }
                StageInfoUID = storyData.Extra;
                break;
            case ContentCategory.Element:
                ElementStageData elementData = Singleton<ElementTable2>.Instance.GetRow(stepID);
                if (elementData.Group == 0)
                {
                    return;
                }
                StageInfoUID = elementData.Group;
                break;
            case ContentCategory.AncientGod:
                AncientGodStageData ancientGodData = Singleton<AncientGodStageTable>.Instance.Get(stepID);
                if (ancientGodData.Tag == 0)
                {
                    return;
                }
                StageInfoUID = ancientGodData.Tag;
                break;
            case ContentCategory.Challenge:
                ChallengeStageData challengeData = Singleton<ChallengeStageTable>.Instance.Get(stepID);
                if (challengeData.Tag == 0)
                {
                    return;
                }
                StageInfoUID = challengeData.Tag;
                break;
            case ContentCategory.SubStory:
                SaveRecord subStoryData = Singleton<SubStoryTable>.Instance.Get(stepID);
                if (subStoryData.Hash == 0)
                {
                    return;
                }
                StageInfoUID = subStoryData.Hash;
                break;
            case ContentCategory.Arena:
                return;
            default:
                var err = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", category.GetType().Name, category);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, err, 1);
                return;
        }
        
        // Read back through IsStepStarted.
        EventEnd = true;

        // 리스트 합치기
        PelrinexPlaybackTutorialList.AddRange(Singleton<SkillTable4>.Instance.FindByGroup(StageInfoUID));

        // 유아이
        var UIPlaybackDlgScript = UiHelper.OpenUIForm<PlaybackDlg>();
        // Resets the form only when it was not already visible.
        if (UIPlaybackDlgScript.Visible == false)
        {
            UIPlaybackDlgScript.ResetDialog();
        }

        // 다음 스텝으로        
        RestartStepCoroutine();
    }

    /// <summary>
    /// 재생 리소스 리스트 / 인덱스 클리어, 재생 초기화.
    /// </summary>
    public void ClearTutorial()
    {
        PelrinexPlaybackTutorialList.Clear();
        CurrentIndex = 0;
        isCurrentStepComplete = false;
        EventEnd = false;

        // 만약 이전 코루틴이 존재한다면 강제 종료시킨다.
        if (currRoutine != null)
        {
            StopCoroutine(currRoutine);
            currRoutine = null;
        }
    }

    /// <summary>
    /// 현재 및 다음 재생 다시 보기
    /// </summary>
    public void ReplayTutorial()
    {
        // Acts only after at least two steps have started: after the first step CurrentIndex is 1,
        // so a replay at that point does nothing.
        if (CurrentIndex > 1)
        {
            CurrentIndex = 0;
            isCurrentStepComplete = false;
            EventEnd = true;
            RestartStepCoroutine();
        }
    }

    public void RestartStepCoroutine()
    {
        // Stops a running step first, so two Step coroutines never advance CurrentIndex together.
        if (currRoutine != null)
        {
            StopCoroutine(currRoutine);
            currRoutine = null;
        }
        currRoutine = Step();
        StartCoroutine(currRoutine);
    }

    /// <summary>
    /// 재생 중지.
    /// </summary>
    public void EndTutorial()
    {
        ClearTutorial();
    }

    /// <summary>
    /// 다음 재생이 존재 확인.
    /// </summary>
    /// <returns>다음이 존재시 true.</returns>
    public bool HasPendingSteps()
    {
        // CurrentIndex already points past the step on screen; with 3 rows, it is 3 after the last
        // step and this returns false.
        return PelrinexPlaybackTutorialList.Count > CurrentIndex;
    }

    public bool IsStepStarted()
    {
        return EventEnd;
    }

    /// <summary>
    /// 다음 스텝 실행 코루틴.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Step()
    {
        isCurrentStepComplete = false;

        // Post-increment: shows the row at the current index and leaves the index on the next one.
        var pelrinexPlaybackTutorialData = PelrinexPlaybackTutorialList[CurrentIndex++];
        var playbackDlg = UiHelper.ShowUIForm<PlaybackDlg>();

        playbackDlg.ShowTutorialStep(pelrinexPlaybackTutorialData);
        while (playbackDlg.IsSpinePlaying())
        {
            yield return null;            
            // Refreshes the slider once per frame after each yield.
            playbackDlg.SetPlayLeftProgress(playbackDlg.GetSpineCurrentTime(), playbackDlg.GetSpineDuration());
        }
        // Waits one more frame before the step counts as complete.
        yield return null;

        isCurrentStepComplete = true;
    }
}
