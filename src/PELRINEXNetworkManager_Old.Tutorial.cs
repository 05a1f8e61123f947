/*
 * Sends tutorial completion for a tutorial group through the same LogEventRequest and SetResult
 * path as the other request coroutines.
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
    #region :[ Helper Method ] 튜토렬얼
    //튜토리얼
    private IEnumerator ProcSendTutorialComplete(params object[] param)
    {
        // Waits a frame so SendRequest opens ConnectingDlg first.
        yield return null;

        // The group number from param[0] is sent as TutorialGroup.
        int tutorialGroup = Convert.ToInt32(param[0]);

        new LogEventRequest()
            .SetEventKey("TestTutorial")
            .SetEventAttribute("TutorialGroup", tutorialGroup)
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
