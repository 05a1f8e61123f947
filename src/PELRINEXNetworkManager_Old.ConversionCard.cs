/*
 * Sends conversion-card events: gaining a card, finishing its cooldown at once, and turning it
 * into a companion card. Each coroutine waits a frame and sends one LogEventRequest. It stores the
 * ScriptData or Errors JSON in m_Result and calls SetResult, which releases isSending and calls
 * the stored handler.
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
    #region :[ Helper Method ] 전환 카드
    //전환카드 획득
    private IEnumerator ProcSendConversionCardGain(params object[] param)
    {
        yield return null;

        // No attributes are sent and param is not read.
        new LogEventRequest().SetEventKey("TestConversionCardGain")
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
    //전환 카드 바로 상점
    private IEnumerator ProcSendConversionCardCoolTimeImmeditely(params object[] param)
    {
        yield return null;

        // Also sends the event key alone, with no attributes.
        new LogEventRequest().SetEventKey("TestConversionCardCoolTimeImmeditely")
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

    //전환 카드 -> 컴패니온 카드 바로 상점
    private IEnumerator ProcSendConversionCardToCompanionCard(params object[] param)
    {
        yield return null;

        // The order is companion, count, ingredient. For example (5, 2, 9) sends CompanionIndex 5,
        // the count 2 under the attribute key written below, and IngredientIndex 9.
        int companionIndex = Convert.ToInt32(param[0]);
        int companionReloadUpgradeCount = Convert.ToInt32(param[1]);
        int ingredientIndex = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestConversionStoneToCompanionCard")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("CompnaionLevelUpCount", companionReloadUpgradeCount)
            .SetEventAttribute("IngredientIndex", ingredientIndex)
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
                // SetResult picks the handler from HasErrors and then empties m_Result for the
                // next request.
                SetResult(response.HasErrors);
            });
    }
    #endregion
}
