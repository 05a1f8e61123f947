/*
 * Shows a speed-up result dialog whose time label is filled by ShowResult and which closes itself
 * one second later. OnOpen registers handlers for the ids in SpeedUpResultId, and OnInit caches
 * the Animator. ShowResult and Close share the pending close coroutine: ShowResult restarts it and
 * Close cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=====================================================
public class SpeedUpResultDlg : UIForm
{
    /// <summary>
    /// These ids are the type argument of _AddEventHandler in OnOpen, and
    /// SpeedUpResult_Label_SpeedUpTime keys the label set in _SetLabelSpeedUpTime.
    /// </summary>
    public enum SpeedUpResultId
    {
        SpeedUpResultDlg,
        SpeedUpResult_Label_SpeedUpTime,
    }

    Animator          _animator;
    /// <summary>
    /// The pending auto-close coroutine, or null when none is running.
    /// </summary>
    IEnumerator  _corAniFinish;

    // 생성자
    public SpeedUpResultDlg()
    {
    }

    // 초기화
    public override void OnOpen()
    {
        base.OnOpen();
        _AddEventHandler<SpeedUpResultId>();
    }
    
    // 숨기기
    public override void OnHide()
    {
        base.OnHide();
    }
    
    // 컴포넌트
    public override void OnInit()
    {
        base.OnInit();
        _animator = GetComponent<Animator>();
    }

    // 리셋
    public override void Close()
    {
        base.Close();

        // Clearing the handle here keeps a stale coroutine from being stopped again by the next
        // ShowResult.
        if (null != _corAniFinish)
        {
            StopCoroutine(_corAniFinish);
            _corAniFinish = null;
        }
    }

    IEnumerator _CoroutineAniFinish(string pAnimationName)
    {
        yield return new WaitForSeconds(1f);
        Close();
    }

    // 데이터 설정
    public void ShowResult(int pSpeedUpTime)
    {
        _SetLabelSpeedUpTime(pSpeedUpTime);

        // Restarting the timer makes repeated calls extend the display: calls at 0s and 0.5s close
        // the dialog at 1.5s.
        if (null != _corAniFinish)
        {
            StopCoroutine(_corAniFinish);
            _corAniFinish = null;
        }

        _corAniFinish = _CoroutineAniFinish("Animation_SpeedUpResult");
        StartCoroutine(_corAniFinish);
    }


    // 라벨 설정
    void _SetLabelSpeedUpTime(int pSpeedUpTime)
    {
        // The value is a count of minutes, formatted by UiHelper.FormatMinutesAsTime.
        _SetLabel(SpeedUpResultId.SpeedUpResult_Label_SpeedUpTime, UiHelper.FormatMinutesAsTime(pSpeedUpTime));
    }
}
