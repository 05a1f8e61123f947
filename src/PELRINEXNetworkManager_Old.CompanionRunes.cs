/*
 * Sends the events that change, enchant, equip and unequip runes on a companion. Each coroutine
 * reads a companion index and a rune slot from param, plus a rune index for change and equip. It
 * then sends one LogEventRequest and lets SetResult turn the response into a handler call and
 * release isSending. The change and equip methods read identical arguments and differ only in the
 * event key they send.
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
    #region :[ Helper Method ] 룬 - 컴패니온 장착
    //컴패니온 - 룬 변경
    private IEnumerator ProcSendCompanionRuneChange(params object[] param)
    {
        // The send happens one frame after SendRequest, once ConnectingDlg is open.
        yield return null;

        // The order is companion, rune, slot: (4, 12, 1) sends CompanionIndex 4, RuneIndex 12 and
        // RuneSlot 1.
        int companionIndex = Convert.ToInt32(param[0]);
        int runeIndex = Convert.ToInt32(param[1]);
        int runeSlot = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestCompanionRuneChange")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("RuneIndex", runeIndex)
            .SetEventAttribute("RuneSlot", runeSlot)
            .Send((response) =>
            {
                // Success stores ScriptData JSON and failure stores Errors JSON. Both go through
                // SetResult, which uses HasErrors to choose the handler.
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
    private IEnumerator ProcSendCompanionRuneEnchant(params object[] param)
    {
        yield return null;

        // Takes two arguments, companion then slot; no RuneIndex attribute is sent for enchanting.
        int companionIndex = Convert.ToInt32(param[0]);
        int runeSlot = Convert.ToInt32(param[1]);

        new LogEventRequest().SetEventKey("TestCompanionRuneEnchant")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("RuneSlot", runeSlot)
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

    //룬 장착
    private IEnumerator ProcSendCompanionRuneEquip(params object[] param)
    {
        yield return null;

        // Same positional layout as ProcSendCompanionRuneChange: companion, rune, slot.
        int companionIndex = Convert.ToInt32(param[0]);
        int runeIndex = Convert.ToInt32(param[1]);
        int runeSlot = Convert.ToInt32(param[2]);

        new LogEventRequest()
            .SetEventKey("TestCompanionRuneEquip")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("RuneIndex", runeIndex)
            .SetEventAttribute("RuneSlot", runeSlot)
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
    //룬 장착 해제
    private IEnumerator ProcSendCompanionRuneUnequip(params object[] param)
    {
        yield return null;

        // Unequip reads companion then slot, like enchant.
        int companionIndex = Convert.ToInt32(param[0]);
        int runeSlot = Convert.ToInt32(param[1]);

        new LogEventRequest()
            .SetEventKey("TestCompanionRuneUpequip")
            .SetEventAttribute("CompanionIndex", companionIndex)
            .SetEventAttribute("RuneSlot", runeSlot)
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
                // The error path also ends here, so isSending is cleared whether or not the server
                // reported errors.
                SetResult(response.HasErrors);
            });
    }
    #endregion
}
