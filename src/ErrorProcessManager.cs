/*
 * Reports client errors one at a time. ReportError records the calling method from the stack and
 * logs it as a GameSparks event when the player is authenticated. Outside the title scene it also
 * switches to the error state and shows a go-to-title popup. The IsErrorChecking flag drops
 * further reports until that popup completes, and OnPopupComplete then logs out and returns to the
 * title. Every other public method is an alias that forwards to ReportError with the frame index
 * raised by one.
 */
using System.Diagnostics;
using System.Reflection;
using PELRINEX.Libs;
using GameSparks.Api.Requests;

public class ErrorProcessManager : PELRINEXMonoSingleton<ErrorProcessManager>
{
	public enum ErrorCategory
	{
		EnumSetting,
		Layer,
		ResourceLoad,
		Scriptable,
		SpineAnimation,
		SpineSkin,
		StringToEnum,
		TitleProcess,
		TableIndex,
		FailedPacket,
		Unknown
	}

	/// <summary>
	/// Set while a report is being handled and cleared at once in the title scene or when the popup
	/// completes, so reports arriving in between are ignored.
	/// </summary>
	bool IsErrorChecking;

	public void ReportError(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1)
	{
		if(!IsErrorChecking)
		{
			IsErrorChecking = true;

			// 일련의 함수 검출.
			StackTrace argTrace = new StackTrace();
			// Frame 0 is ReportError itself, so the default of 1 names its direct caller. Each
			// alias adds one: SetError with the default asks for frame 2, which skips the alias
			// and reaches the code that called it.
			StackFrame argFrame = argTrace.GetFrame(inFrame);
			MethodBase argMethod = argFrame.GetMethod();
			string argAssert = string.Format("{0}.{1}", argMethod.DeclaringType, argMethod.Name);

			CreateClientDataError(inProcessType, inTypeValue, argAssert);

			// 메인씬이 아니라면 메인씬으로 강제 이동. 메인씬간 전환도 이동처리할 수는 있으나 메인씬으로 넘겨 처리 형평성 문제.
			if(Singleton<GameStateManager>.Instance.currentGameType != GameStateManager.GameType.Title)
			{
				Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.ErrorProccess, false);
				PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopup(PELRINEXSystemPopupManager.SystemPopupType.Go_to_Title, OnPopupComplete);
			}
			else
			{
				// In the title scene no popup is shown, so the flag must be released here or every
				// later report would be ignored.
				IsErrorChecking = false;
			}
		}
	}

	public void ProcessError(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void ShowError(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void SetErrorData(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void CriticalErrorHandling(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void OnErrorExceptionProcess(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void SetError(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void ErrorProcess(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void DisplayError(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void LogErrorProcess(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void Report(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }
	public void SetErrorMessage(ErrorCategory inProcessType, string inTypeValue, int inFrame = 1) { ReportError(inProcessType, inTypeValue, inFrame + 1); }

	void OnPopupComplete()
	{
		IsErrorChecking = false;

		// 타이틀인 케이스 체크.
		if(Singleton<GameStateManager>.Instance.currentGameType == GameStateManager.GameType.Title)
		{
			// If the scene has become the title by the time the popup closes, neither logout nor a
			// scene change is done.
			return;
		}

		if(PELRINEXMonoSingleton<PELRINEXGameSparksManager>.HasInstance)
		{
			PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.Logout();
		}

		Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Title, false);
	}

	void CreateClientDataError(ErrorCategory inProcessType, string inTypeMessage, string inStackTrace)
	{
		// Unauthenticated players send no event, but the popup and scene change in ReportError
		// still happen.
		if(!PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.IsAuthenticated())
		{
			return;
		}

		// 에러 처리.
		new LogEventRequest().SetEventKey("TestClientDataError").
			SetEventAttribute("TypeIndex", (int)inProcessType).
			SetEventAttribute("TypeMessage", inTypeMessage).
			SetEventAttribute("StackTrace", inStackTrace).Send((response) => {
		});
	}
}
