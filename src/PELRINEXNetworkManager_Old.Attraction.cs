/*
 * Sends the server events for a companion-group attraction request: try, cancel and complete.
 * SendRequest sets isSending and starts one of these coroutines. Each one waits a frame, sends a
 * GameSparks LogEventRequest and hands the outcome to SetResult, which closes the connecting
 * dialog, clears isSending and passes m_Result to the stored handler. Only the try event carries
 * an attribute, a group index; cancel and complete send the event key alone.
 */
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PELRINEXNetworkManager_Old : PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>
{
    #region :[ Helper Method ] 유치원 상점 접속
    //유치원 접속
    private IEnumerator ProcSendAttractionRequestTry(params object[] param)
    {
        // The one-frame wait lets SendRequest finish and open ConnectingDlg before the request
        // goes out.
        yield return null;

        // Convert.ToInt32 accepts a boxed int, long or numeric string; a null element becomes 0
        // and is sent as group 0.
        int companionGroupIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestAttractionRequestTry")
            .SetEventAttribute("CompanionGroupIndex", companionGroupIndex)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // On success the ScriptData JSON becomes m_Result, and SetResult parses it for
                    // sections such as attractionRequest.
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    //유치원 접속 취소
    private IEnumerator ProcSendAttractionRequestCancel(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestAttractionRequestCancel")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    //유치원 완료
    private IEnumerator ProcSendAttractionRequestComplete(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestAttractionRequestComplete")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }
    #endregion
}
