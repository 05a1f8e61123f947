/*
 * Sends the building, equipment-crafting and in-building resource events. Each coroutine waits a
 * frame, reads any integer argument from param, sends one LogEventRequest and passes the stored
 * JSON to SetResult with the error flag. SetResult then clears isSending and calls the success or
 * error handler stored by SendRequest. SetResult copies an equipmentGain section of any successful
 * answer into UserData2 before the caller's handler runs, so the handler already sees the updated
 * data.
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
    #region :[ Helper Method ] 건축물
    //건축물 강화
    private IEnumerator ProcSendBuildingUpgrade(params object[] param)
    {
        // The wait moves the send to after SendRequest has returned, so ConnectingDlg is already
        // open when SetResult closes it.
        yield return null;

        // param[0] is the building type index and must be present. A missing element throws before
        // Send, so SetResult, which clears isSending, is never reached and later SendRequest calls
        // are dropped.
        int buildingTypeIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestBuildingUpgrade")
            .SetEventAttribute("BuildingTypeIndex", buildingTypeIndex)
            .Send((response) =>
            {
                // HasErrors decides which JSON lands in m_Result: ScriptData on success, Errors on
                // failure. SetResult parses whichever it receives and uses the same flag to pick
                // the handler.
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

    //건축물 정수 지급
    private IEnumerator ProcSendBuildingGainEssence(params object[] param)
    {
        yield return null;

        // Same single argument as ProcSendBuildingUpgrade, sent under a different event key.
        int buildingTypeIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestBuildingGainEssence")
            .SetEventAttribute("BuildingTypeIndex", buildingTypeIndex)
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

    #region :[ Helper Method ] 제작 - 내구도
    //내구도 제작
    private IEnumerator ProcSendEquipmentMaking(params object[] param)
    {
        yield return null;

        // param[0] names the equipment entry to craft and is sent as EquipmentIndex.
        int equipmentIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestEquipmentMaking")
            .SetEventAttribute("EquipmentIndex", equipmentIndex)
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

    #region :[ Helper Method ] 재화 획득 - 내구도(건축물 내부)
    //내구도 획득
    private IEnumerator ProcSendEquipmentGain(params object[] param)
    {
        yield return null;

        // Here param[0] is a slot number, not a table index; it goes out as the Slot attribute.
        int slot = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestEquipmentGain")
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

    //내구도 구매 시간 종료
    private IEnumerator ProcSendEquipmentGainRefresh(params object[] param)
    {
        yield return null;

        // No attributes are sent and param is not read; the event key alone defines the request.
        new LogEventRequest().SetEventKey("TestEquipmentGainRefresh")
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

    #region :[ Helper Method ] 재화 획득 - 정수(건축물 내부)
    //건축물 정수 지급
    private IEnumerator ProcSendElementStoneGain(params object[] param)
    {
        yield return null;

        // Sends no attributes. Any equipmentGain, quest or event section in the answer is still
        // applied by SetResult.
        new LogEventRequest().SetEventKey("TestElementStoneGain")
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
