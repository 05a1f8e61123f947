/*
 * Sends companion growth and creation events: level-up, evolution, equipment step and skill
 * enchant. It also covers creation reservation with its instant finish and speed-up, and group
 * attraction changes. Each coroutine waits one frame, converts its positional arguments with
 * Convert.ToInt32, attaches them to a LogEventRequest and hands the response JSON and error flag
 * to SetResult. SetResult clears isSending and calls the success or error handler set by
 * SendRequest, so these methods keep no state beyond writing m_Result.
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
    #region :[ Helper Method ] 컴패니언 관련
    //컴패니온 레벨업
    private IEnumerator ProcSendCompanionLevelUp(params object[] param)
    {
        // Yielding first means the request leaves on the next frame, after SendRequest has opened
        // ConnectingDlg.
        yield return null;

        // Companion index, then number of levels: (7, 3) sends CompanionIndex 7 and LevelUpCount
        // 3.
        int companionIndex = Convert.ToInt32(param[0]);
        int companionLevelUpCount = Convert.ToInt32(param[1]);

        new LogEventRequest().SetEventKey("TestCompanionLevelUp")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("LevelUpCount", companionLevelUpCount)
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
    //컴패니온 진화
    private IEnumerator ProcSendCompanionEvolution(params object[] param)
    {
        yield return null;

        int companionIndex = Convert.ToInt32(param[0]);
        // The second argument is a count and is sent as EvolutionCount.
        int evolutionCount = Convert.ToInt32(param[1]);

        new LogEventRequest().SetEventKey("TestCompanionEvolution")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("EvolutionCount", evolutionCount)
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
    //컴패니온 장비 강화
    private IEnumerator ProcSendCompanionEquipmentStep(params object[] param)
    {
        yield return null;

        int companionIndex = Convert.ToInt32(param[0]);
        // The number of equipment steps to apply is sent as EquipStepCount.
        int equipStepCount = Convert.ToInt32(param[1]);

        new LogEventRequest().SetEventKey("TestCompanionEquipmentStep")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("EquipStepCount", equipStepCount)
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

    #region :[ Helper Method ] 컴패니언 기술 강화
    //기술 강화
    private IEnumerator ProcSendCompanionSkillEnchant(params object[] param)
    {
        yield return null;

        // Three arguments in order: companion, enchant count, enchant data type. For example (2,
        // 1, 4) sends CompanionIndex 2, SkillEnchantCount 1 and SkillEnchantDataTypeIndex 4.
        int companionIndex = Convert.ToInt32(param[0]);
        int skillEnchantCount = Convert.ToInt32(param[1]);
        int skillEnchantDataTypeIndex = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestCompanionSkillEnchant")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("SkillEnchantCount", skillEnchantCount)
            .SetEventAttribute("SkillEnchantDataTypeIndex", skillEnchantDataTypeIndex)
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

    #region :[ Helper Method ] 컴패니온 제작
    /// <summary>
    /// Reached through RequestType.CompanionMakingReservation; sends the making-table index from
    /// param[0] as CompanionMakingIndex.
    /// </summary>
    private IEnumerator ProcSendCompanionCreationReservation(params object[] param)
    {
        yield return null;
        // A null element converts to 0 and is sent as making index 0.
        int companionMakingIndex = Convert.ToInt32(param[0]);
        new LogEventRequest().SetEventKey("TestCompanionMakingReservation")
            .SetEventAttribute("CompanionMakingIndex", companionMakingIndex)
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
                // Reaching SetResult here is what clears isSending; until then SendRequest drops
                // new calls.
                SetResult(response.HasErrors);
            });
    }

    /// <summary>
    /// Sends no attributes; param is not read.
    /// </summary>
    private IEnumerator ProcSendCompanionMakingImmediately(params object[] param)
    {
        yield return null;
        new LogEventRequest().SetEventKey("TestCompanionMakingImmediately")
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

    //컴패니온 생성 가속 아이템 구매
    private IEnumerator ProcSendCompanionMakingSpeedUp(params object[] param)
    {
        yield return null;

        // The speed-up table entry comes first, then how many to use; no making index is sent.
        int speedUpTableIndex = Convert.ToInt32(param[0]);
        int speedUpUseCount = Convert.ToInt32(param[1]);

        // The answer, success or error, reaches SetResult through this callback.
        new LogEventRequest().SetEventKey("TestCompanionMakingSpeedUp")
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
                SetResult(response.HasErrors);
            });
    }
    #endregion

    #region :[ Helper Method ] 유치원
    //유치원 그룹 변경
    private IEnumerator ProcSendCompanionGroupAttraction(params object[] param)
    {
        yield return null;

        // Group, parts type and attraction tool, in that order.
        int companionGroupIndex = Convert.ToInt32(param[0]);
        int partsTypeIndex = Convert.ToInt32(param[1]);
        int attractionToolIndex = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestCompanionGroupAttraction")
            .SetEventAttribute("CompanionGroupIndex", companionGroupIndex)
            .SetEventAttribute("PartsTypeIndex", partsTypeIndex)
            .SetEventAttribute("AttractionToolIndex", attractionToolIndex)
            .Send((response) =>
            {
                // SetResult copies any attractionRequest section in the success JSON into
                // UserData2 before the caller's handler runs.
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
