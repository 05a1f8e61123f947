/*
 * Sends event-content requests: attendance, mission completion, and point collect, exchange and
 * random draw. Each coroutine reads one or two integer indices from param, sends one
 * LogEventRequest and gives the JSON answer to SetResult. SetResult copies an event section of a
 * successful answer into UserData2 before calling the caller's success handler. Collect is the
 * only one of these that takes both a plan and a point index.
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
    #region :[ Helper Method ] 이벤트
    //이벤트 출석
    private IEnumerator ProcSendEventAttendance(params object[] param)
    {
        // The one-frame wait lets SendRequest open ConnectingDlg before the request is sent;
        // SetResult closes it again.
        yield return null;
        // param[0] is the event plan; a null element converts to 0 and is sent unchanged.
        int eventPlanIndex = Convert.ToInt32(param[0]);

        new LogEventRequest()
            .SetEventKey("TestEventAttendance")
            .SetEventAttribute("EventPlanIndex", eventPlanIndex)
            .Send((response) =>
            {
                // SetResult copies any event section in this success JSON into UserData2 before
                // the handler runs.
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
    //이벤트 미션 완료
    private IEnumerator ProcSendEventMissionComplete(params object[] param)
    {
        yield return null;

        // The mission index from param[0] is sent as EventMissionIndex.
        int eventMissionIndex = Convert.ToInt32(param[0]);

        new LogEventRequest()
            .SetEventKey("TestEventMissionComplete")
            .SetEventAttribute("EventMissionIndex", eventMissionIndex)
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
    //이벤트 포인트 수집
    private IEnumerator ProcSendEventPointCollect(params object[] param)
    {
        yield return null;

        // Plan first, then point: (3, 11) sends EventPlanIndex 3 and EventPointIndex 11.
        int eventPlanIndex = Convert.ToInt32(param[0]);
        int eventPointIndex = Convert.ToInt32(param[1]);

        new LogEventRequest()
            .SetEventKey("TestEventPointCollect")
            .SetEventAttribute("EventPlanIndex", eventPlanIndex)
            .SetEventAttribute("EventPointIndex", eventPointIndex)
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
    //이벤트 포인트 교환
    private IEnumerator ProcSendEventPointExchange(params object[] param)
    {
        yield return null;

        // Only the point index is sent, with no plan index.
        int eventPointIndex = Convert.ToInt32(param[0]);

        new LogEventRequest()
            .SetEventKey("TestEventPointExchange")
            .SetEventAttribute("EventPointIndex", eventPointIndex)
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
    //이벤트 포인트 random
    private IEnumerator ProcSendEventPointRandom(params object[] param)
    {
        yield return null;

        // Same single argument as exchange, under a different event key.
        int eventPointIndex = Convert.ToInt32(param[0]);

        new LogEventRequest()
            .SetEventKey("TestEventPointRandom")
            .SetEventAttribute("EventPointIndex", eventPointIndex)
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
