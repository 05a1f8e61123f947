/*
 * Sends quest events: completing a navigation quest, refreshing the quest list, changing a quest
 * slot and completing a quest. Each coroutine sends one LogEventRequest and hands the result to
 * SetResult. SetResult copies quest and navigationQuest sections of a successful answer into
 * UserData2 before the caller's success handler runs, so the handler sees updated quest data.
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
    #region :[ Helper Method ] 퀘스트
    //퀘스트 navigation 완료
    private IEnumerator ProcSendNavigationQuestComplete(params object[] param)
    {
        yield return null;
        // The navigation quest index comes from param[0]; a null element converts to 0.
        int navigationQuestIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestNavigationQuestComplete")
            .SetEventAttribute("NavigationQuestIndex", navigationQuestIndex)
            .Send((response) =>
            {
                // On success, the quest and navigationQuest sections of this JSON are what
                // SetResult copies into UserData2.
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
    //퀘스트 초기화
    private IEnumerator ProcSendQuestRefresh(params object[] param)
    {
        yield return null;

        // No attributes are sent and param is not read.
        new LogEventRequest().SetEventKey("TestQuestRefresh")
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
    //퀘스트 슬롯 변경
    private IEnumerator ProcSendQuestChange(params object[] param)
    {
        yield return null;
        // param[0] is the slot to change and is sent as QuestSlot.
        int questSlot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestQuestChange")
            .SetEventAttribute("QuestSlot", questSlot)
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
    //퀘스트 완료
    private IEnumerator ProcSendQuestComplete(params object[] param)
    {
        yield return null;
        int slot = Convert.ToInt32(param[0]);

        // Completion also sends the slot under QuestSlot, the same attribute name
        // ProcSendQuestChange uses.
        new LogEventRequest().SetEventKey("TestQuestComplete")
            .SetEventAttribute("QuestSlot", slot)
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
