/*
 * Sends start and end events for three battle modes: whole story battles, detail battles inside
 * the story, and sub-story battles. The three start methods share one argument layout: stage
 * index, FollowMode deck types, deck table indices and a speed flag. They turn the arrays into
 * integer lists before sending. The three end methods parse a JSON string from the caller and
 * forward its winner, phase and turn. Start answers are parsed and re-serialized before SetResult
 * parses them again, while end answers are stored as received; SetResult then clears isSending and
 * runs the stored handler.
 */
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class PELRINEXNetworkManager_Old : PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>
{
    #region :[ Helper Method ] 모드 전투 - 스토리
    //스토리 모드에서 전체 전투 시작
    private IEnumerator ProcSendModeStoryStart(params object[] param)
    {
        // Because of this wait, the list building below also runs after SendRequest has opened
        // ConnectingDlg.
        yield return null;
        int stageIndex = Convert.ToInt32(param[0]);
        // param[1] must be a FollowMode[]. With any other type the as-cast gives null and
        // cards.Length throws before the request is sent, so SetResult never runs.
        FollowMode[] cards = param[1] as FollowMode[];
        List<int> deckTypes = new List<int>();
        // Each enum value is sent as its integer; a deck of two entries with values 1 and 4
        // becomes the list [1, 4].
        for (int i = 0; i < cards.Length; i++)
        {
            deckTypes.Add((int)cards[i]);
        }
        // param[2] must be an int[] for the same reason; it is converted with ToList before
        // sending, like deckTypes.
        int[] deckTableIndices = param[2] as int[];
        // Convert.ToBoolean reads the flag, which is sent as 1 or 0; a null element reads as false
        // and sends 0.
        bool useCalculateSpeed = Convert.ToBoolean(param[3]);
        new LogEventRequest().SetEventKey("TestModeStoryStart")
            .SetEventAttribute("StageIndex", stageIndex)
            .SetEventAttribute("DeckTypeIndices", deckTypes)
            .SetEventAttribute("DeckTableIndices", deckTableIndices.ToList<int>())
            .SetEventAttribute("UseCalculateSpeed", useCalculateSpeed ? 1 : 0)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // The success JSON is parsed and written back with ToString, so m_Result holds
                    // JsonParser's rendering of it; SetResult then parses that text again.
                    var json = JsonParser.Parse(response.ScriptData.JSON);
                    m_Result = json.ToString();
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }
    //스토리 모드에서 전체 전투 종료
    private IEnumerator ProcSendModeStoryEnd(params object[] param)
    {
        yield return null;

        // param[0] is a JSON string. Its winner, phase and turn fields are read as integers and
        // sent under capitalised attribute names.
        Json.JSONNode eventData = JsonParser.Parse(param[0] as string);

        new LogEventRequest().SetEventKey("TestModeStoryEnd")
            .SetEventAttribute("Winner", eventData["winner"].AsInt)
            .SetEventAttribute("Phase", eventData["phase"].AsInt)
            .SetEventAttribute("Turn", eventData["turn"].AsInt)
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

    #region :[ Helper Method ] 모드 전투 - 스토리>세부 전투
    //스토리 모드에서 세부 전투 시작
    private IEnumerator ProcSendModeElementStart(params object[] param)
    {
        yield return null;
        // Same layout as ProcSendModeStoryStart: stage, FollowMode[], int[], flag.
        int stageIndex = Convert.ToInt32(param[0]);
        FollowMode[] cards = param[1] as FollowMode[];
        List<int> deckTypes = new List<int>();
        for (int i = 0; i < cards.Length; i++)
        {
            deckTypes.Add((int)cards[i]);
        }
        int[] deckTableIndices = param[2] as int[];
        bool useCalculateSpeed = Convert.ToBoolean(param[3]);
        new LogEventRequest().SetEventKey("TestModeElementStart")
            .SetEventAttribute("StageIndex", stageIndex)
            .SetEventAttribute("DeckTypeIndices", deckTypes)
            .SetEventAttribute("DeckTableIndices", deckTableIndices.ToList<int>())
            .SetEventAttribute("UseCalculateSpeed", useCalculateSpeed ? 1 : 0)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var json = JsonParser.Parse(response.ScriptData.JSON);
                    m_Result = json.ToString();
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }
    //스토리 모드에서 세부 전투 종료
    private IEnumerator ProcSendModeElementEnd(params object[] param)
    {
        yield return null;

        // Same winner, phase and turn extraction as ProcSendModeStoryEnd.
        Json.JSONNode eventData = JsonParser.Parse(param[0] as string);

        new LogEventRequest().SetEventKey("TestModeElementEnd")
            .SetEventAttribute("Winner", eventData["winner"].AsInt)
            .SetEventAttribute("Phase", eventData["phase"].AsInt)
            .SetEventAttribute("Turn", eventData["turn"].AsInt)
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

    #region :[ Helper Method ] 모드 전투 - 원정
    //서브 스토리 전투 시작
    private IEnumerator ProcSendModeSubStoryStart(params object[] param)
    {
        yield return null;
        // Reached through RequestType.ModeSubStoryStart; its arguments match the other start
        // methods.
        int stageIndex = Convert.ToInt32(param[0]);
        FollowMode[] cards = param[1] as FollowMode[];
        List<int> deckTypes = new List<int>();
        for (int i = 0; i < cards.Length; i++)
        {
            deckTypes.Add((int)cards[i]);
        }
        int[] deckTableIndices = param[2] as int[];
        bool useCalculateSpeed = Convert.ToBoolean(param[3]);
        new LogEventRequest().SetEventKey("TestModeSubStoryStart")
            .SetEventAttribute("StageIndex", stageIndex)
            .SetEventAttribute("DeckTypeIndices", deckTypes)
            .SetEventAttribute("DeckTableIndices", deckTableIndices.ToList<int>())
            .SetEventAttribute("UseCalculateSpeed", useCalculateSpeed ? 1 : 0)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var json = JsonParser.Parse(response.ScriptData.JSON);
                    m_Result = json.ToString();
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    //서브 스토리 전투 종료
    private IEnumerator ProcSendModeSubStoryEnd(params object[] param)
    {
        yield return null;

        // Takes the same JSON argument as the other end methods.
        Json.JSONNode eventData = JsonParser.Parse(param[0] as string);

        new LogEventRequest().SetEventKey("TestModeSubStoryEnd")
            .SetEventAttribute("Winner", eventData["winner"].AsInt)
            .SetEventAttribute("Phase", eventData["phase"].AsInt)
            .SetEventAttribute("Turn", eventData["turn"].AsInt)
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
