/*
 * Sends rune requests (change, enchant, and making with its instant finish and speed-up), plus
 * skill-enchant stone making, rune shop refresh and purchase, rotation plan refresh and speed-up
 * item purchase. Each coroutine waits a frame, builds its attributes from param, sends one
 * LogEventRequest and passes the JSON answer and error flag to SetResult. SetResult clears
 * isSending and calls the handler SendRequest stored; SendRequest drops any request made before
 * that point.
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
    #region :[ Helper Method ] 룬 정보
    //룬 변경
    private IEnumerator ProcSendRuneChange(params object[] param)
    {
        // The frame wait puts the send after SendRequest has opened ConnectingDlg.
        yield return null;
        // param[0] must be an int[]. If it is another type, the as-cast yields null and the loop
        // below throws before sending, leaving isSending set.
        int[] indices = param[0] as int[];
        var positiveIndices = new List<int>();
        // Only indices above zero are kept: {3, 0, 7, -1} sends [3, 7]. If none are positive, an
        // empty list is still sent.
        for (int i = 0; i < indices.Length; i++)
        {
            if (indices[i] > 0) { positiveIndices.Add(indices[i]); }
        }
        // The server receives the filtered list, not the raw array.
        new LogEventRequest().SetEventKey("TestRuneChange")
            .SetEventAttribute("RuneIndices", positiveIndices)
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

    //룬 강화
    private IEnumerator ProcSendRuneEnchant(params object[] param)
    {
        yield return null;
        // The rune index from param[0] is sent as RuneIndex.
        int runeIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestRuneEnchant")
            .SetEventAttribute("RuneIndex", runeIndex)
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

    //룬 제작 예약
    private IEnumerator ProcSendRuneMakingReservation(params object[] param)
    {
        yield return null;

        // Making-table index, then slot: (6, 2) sends RuneMakingIndex 6 and Slot 2.
        int runeMakingIndex = Convert.ToInt32(param[0]);
        // A second element is required; with only one, reading param[1] throws before Send.
        int slot = Convert.ToInt32(param[1]);
        
        new LogEventRequest().SetEventKey("TestRuneMakingReservation")
            .SetEventAttribute("RuneMakingIndex", runeMakingIndex)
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
    //룬 제작 즉시 완료
    private IEnumerator ProcSendRuneMakingImmediately(params object[] param)
    {
        yield return null;

        // Only the slot is sent for an instant finish.
        int slot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestRuneMakingImmediately")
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
    //룬 제작 가속 아이템 구매
    private IEnumerator ProcSendRuneMakingSpeedUp(params object[] param)
    {
        yield return null;

        // The order is slot, speed-up entry, count. They are sent under the same SpeedUpTableIndex
        // and SpeedUpUseCount names the chest and companion speed-up requests use.
        int slot = Convert.ToInt32(param[0]);
        int speedUpIndex = Convert.ToInt32(param[1]);
        int speedUpCount = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestRuneMakingSpeedUp")
            .SetEventAttribute("Slot", slot)
            .SetEventAttribute("SpeedUpTableIndex", speedUpIndex)
            .SetEventAttribute("SpeedUpUseCount", speedUpCount)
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

    #region :[ Helper Method ] 스킬 강화석 제작
    //스킬 강화석 제작 예약
    private IEnumerator ProcSendSkillEnchantMakingReservation(params object[] param)
    {
        yield return null;

        // Neither skill-enchant making request sends attributes, and param is not read.
        new LogEventRequest().SetEventKey("TestSkillEnchantMakingReservation")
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
    //스킬 강화석 제작 즉시 완료
    private IEnumerator ProcSendSkillEnchantMakingImmeditely(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestSkillEnchantMakingImmediately")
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

    #region :[ Helper Method ] 룬 상점
    /// <summary>
    /// Reached through RequestType.RuneShopRefresh; sends no attributes.
    /// </summary>
    private IEnumerator ProcSendRuneRefreshShop(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestRuneShopRefresh")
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
    
    /// <summary>
    /// Uses a separate event key from the plain refresh and also sends no attributes.
    /// </summary>
    private IEnumerator ProcSendRuneRefreshShopCost(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestRuneShopRefreshCost")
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
    
    /// <summary>
    /// Buys the item in the shop slot given by param[0], sent as Slot.
    /// </summary>
    private IEnumerator ProcSendRuneShopBuyItem(params object[] param)
    {
        yield return null;

        int slot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestRuneShopBuyItem")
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
    #endregion

    #region :[ Helper Method ] 생육권선도
    //유치원
    private IEnumerator ProcSendRotationPlanRefresh(params object[] param)
    {
        yield return null;

        // Sends no attributes; the answer flows through SetResult like the others.
        new LogEventRequest().SetEventKey("TestRotationPlanRefresh")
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

    #region :[ Helper Method ] 스피드 아이템
    //스피드 아이템 구매
    private IEnumerator ProcSendSpeedUpBuyItem(params object[] param)
    {
        yield return null;

        // Buys one item per call because SpeedUpCount is fixed at 1. Buying three takes three
        // requests, each sent after the previous SetResult has cleared isSending.
        int speedUpIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestSpeedUpBuyItem")
            .SetEventAttribute("SpeedUpIndex", speedUpIndex)
            .SetEventAttribute("SpeedUpCount", 1)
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
