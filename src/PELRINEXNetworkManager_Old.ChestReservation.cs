/*
 * Sends chest slot events: reserve a slot, finish it at once, or speed it up with items. Each
 * coroutine converts its positional arguments to integers, sends one LogEventRequest and passes
 * the JSON answer to SetResult. SetResult clears isSending and calls the handler SendRequest
 * stored. Arguments are read only by position, so callers must pass them in the order each method
 * indexes them.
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
    #region :[ Helper Method ] 상자 예약
    //상자 예약
    private IEnumerator ProcSendChestReservation(params object[] param)
    {
        yield return null;

        // The slot comes from param[0]; a null element converts to 0 and is sent as slot 0.
        int slot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestChestReservation")
            .SetEventAttribute("Slot", slot)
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
    //상자 즉시 완료
    private IEnumerator ProcSendChestImmediately(params object[] param)
    {
        yield return null;

        int slot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestChestImmediately")
            .SetEventAttribute("Slot", slot)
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
    //상자 가속
    private IEnumerator ProcSendChestSpeedUp(params object[] param)
    {
        yield return null;

        // The argument order is slot, speed-up table entry, then use count. For example (2, 5, 3)
        // sends Slot 2, SpeedUpTableIndex 5 and SpeedUpUseCount 3.
        int slot = Convert.ToInt32(param[0]);
        int speedUpTableIndex = Convert.ToInt32(param[1]);
        int speedUpUseCount = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestChestSpeedUp")
            .SetEventAttribute("Slot", slot)
            .SetEventAttribute("SpeedUpTableIndex", speedUpTableIndex)
            .SetEventAttribute("SpeedUpUseCount", speedUpUseCount)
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
                // This runs when the response arrives; until SetResult is reached, isSending stays
                // set and SendRequest drops new calls.
                SetResult(response.HasErrors);
            });
    }
    #endregion
}
