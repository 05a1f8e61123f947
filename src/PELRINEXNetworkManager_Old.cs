/*
 * Runs a one-at-a-time request pipeline to GameSparks. SendRequest checks reachability, stores the
 * caller's success and error handlers, sets isSending and starts the coroutine for the requested
 * RequestType, then opens ConnectingDlg. Each coroutine writes its JSON answer to m_Result and
 * calls SetResult, which closes the dialog and clears isSending. On success it copies known
 * sections of the answer into UserData2 and calls the stored success handler; on error it
 * classifies the error, shows a toast and calls the error handler. Requests made while isSending
 * is true are dropped, and requests made while offline are parked and retried from a network-check
 * popup.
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
    /// <summary>
    /// Success handler for the request in flight. SetCallBackSet replaces it on each dispatched
    /// request, and CallBack invokes it from SetResult.
    /// </summary>
    private ResponseCallback m_CallBack;
    /// <summary>
    /// Error handler for the request in flight; ErrCallBack invokes it after SetResult has shown
    /// the toast.
    /// </summary>
    private ResponseCallback m_ErrCallBack;
    /// <summary>
    /// True from dispatch until SetResult runs. SendRequest returns at once while it is set, so
    /// nothing queues behind a pending request.
    /// </summary>
    private bool m_bSending;
    /// <summary>
    /// Holds a request that arrived while offline so the popup callback can resend it;
    /// SetCallBackSet clears it once a request is dispatched.
    /// </summary>
    private PendingRequest m_stDelegate = new PendingRequest();
    /// <summary>
    /// The JSON text of the latest answer, written in each Send callback just before SetResult
    /// reads it.
    /// </summary>
    private string m_Result = string.Empty;

    #region :[ Action Method ] 서버 통신
    public enum ConnectionType
    {
        None,
        DataNetWork,
        WIFI,
        No_Devices,
    }

    /// <summary>
    /// Maps Unity's Application.internetReachability to ConnectionType. Not reachable gives None,
    /// carrier data gives DataNetWork and local area network gives WIFI; any other value falls
    /// through to No_Devices.
    /// </summary>
    public ConnectionType GetConnectionType()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable: return ConnectionType.None;
            case NetworkReachability.ReachableViaCarrierDataNetwork: return ConnectionType.DataNetWork;
            case NetworkReachability.ReachableViaLocalAreaNetwork: return ConnectionType.WIFI;
        }
        return ConnectionType.No_Devices;
    }
    /// <summary>
    /// True only for DataNetWork or WIFI, so None and No_Devices both count as disconnected.
    /// SendRequest does not call this and holds back only on None.
    /// </summary>
    public bool IsConnected()
    {
        var check = GetConnectionType();
        return check == ConnectionType.DataNetWork || check == ConnectionType.WIFI;
    }
    #endregion

    #region :[ CallBack ] 로직 실행 방식
    /// <summary>
    /// SetResult calls these handlers with the single m_Result string, so param[0] is the raw JSON
    /// text.
    /// </summary>
    public delegate void ResponseCallback(params object[] param);

    /// <summary>
    /// A snapshot of one SendRequest call, kept while the network-check popup is shown so the same
    /// call can be replayed.
    /// </summary>
    private class PendingRequest
    {
        public object[] arguments;
        public ResponseCallback successHandler;
        public ResponseCallback failureHandler;
        public RequestType requestType;

        /// <summary>
        /// Clears the arguments and handlers but leaves requestType, which the next offline call
        /// overwrites before it is read.
        /// </summary>
        public void Reset()
        {
            arguments = null;
            successHandler = null;
            failureHandler = null;
        }
    }
    #endregion

    #region :[ 서버 호출 방식 ] 데이터형
    /// <summary>
    /// One member per server call. SendRequest's switch has a case for every member listed here and
    /// starts the matching Proc coroutine.
    /// </summary>
    public enum RequestType
    {
        UserInfo,
        UserEvent,
        UserReload,
        MasterIconChange,
        AccessReward,
        AttractionRequestTry,
        AttractionRequestCancel,
        AttractionRequestComplete,
        ModeStoryStart,
        ModeStoryEnd,
        ModeElenmentStart,
        ModeElementEnd,
        ModeSubStoryStart,
        ModeSubStoryEnd,
        CompanionLevelUp,
        CompanionEvolution,
        CompanionEquipmentStep,
        CompanionRuneChange,
        CompanionRuneEnchant,
        CompanionRuneEquip,
        CompanionRuneUnequip,
        CompanionSkillEnchant,
        CompanionMakingReservation,
        CompanionMakingImmediately,
        CompanionMakingSpeedUp,
        CompanionGroupAttraction,
        ConversionCardGain,
        ConversionCardCoolTimeImmeditely,
        ConversionCardToCompanionCard,
        ChestReservation,
        ChestImmediately,
        ChestSpeedUp,
        BuildingUpgrade,
        BuildingGainEssence,
        EquipmentMaking,
        EquipmentGain,
        EquipmentGainRefresh,
        ElementStoneGain,
        NavigationQuestComplete,
        QuestRefresh,
        QuestChange,
        QuestComplete,
        RuneChange,
        RuneEnchant,
        RuneMakingReservation,
        RuneMakingImmediately,
        RuneMakingSpeedUp,
        SkillEnchantMakingReservation,
        SkillEnchantMakingImmeditely,
        RuneShopRefresh,
        RuneShopRefreshCost,
        RuneShopBuyItem,
        RotationPlanRefresh,
        SpeedUpBuyItem,
        ShopBuyItem,
        DebugShopBuyItem,
        TutorialComplete,
        EventAttendance,
        EventMissionComplete,
        EventPointCollect,
        EventPointExchnage,
        EventPointRandom,
        MarketGooglePurchase,
        MarketGoogleConsume,
    }
    /// <summary>
    /// Callers can test this before SendRequest, since a request made while it is true is dropped
    /// without calling either handler.
    /// </summary>
    public bool isSending { get { return m_bSending; } }
    /// <summary>
    /// param is passed unchanged to the chosen coroutine, which reads it by position; the handlers
    /// later receive the JSON text, not these arguments.
    /// </summary>
    public void SendRequest(RequestType eTypes, ResponseCallback callBack, ResponseCallback errCallback, params object[] param)
    {
        // Returns silently: no handler is called, no popup is shown and nothing is stored for
        // later.
        if (isSending)
            return;

        // Only None parks the request; No_Devices continues to dispatch.
        ConnectionType eP = GetConnectionType();
        if(eP == ConnectionType.None)
        {
            // A second offline call before the popup is answered overwrites these fields, so only
            // the latest request is replayed.
            m_stDelegate.requestType = eTypes;
            m_stDelegate.successHandler = callBack;
            m_stDelegate.failureHandler = errCallback;
            m_stDelegate.arguments = param;
            // The popup's callback resends through SendRequest, which checks reachability again
            // and shows the popup once more if the device is still offline.
            PELRINEXSystemPopupManager.Instance.ShowPopup(PELRINEXSystemPopupManager.SystemPopupType.Network_Check, this.CallBackPopupNetConnectCheck);
            return;
        }

        // This must run before the coroutine starts so SetResult calls this request's handlers. It
        // also clears m_stDelegate, so a successful replay does not keep the parked copy.
        SetCallBackSet(callBack, errCallback);

        switch (eTypes)
        {
            // m_bSending is set before StartCoroutine. Since every coroutine yields once before
            // sending, the flag and the dialog are in place before any response can arrive.
            case RequestType.UserInfo:        m_bSending = true; StartCoroutine(ProcSendUserInfo(param));        break;
            case RequestType.UserEvent:       m_bSending = true; StartCoroutine(ProcSendUserEvent(param));       break;
            case RequestType.UserReload:      m_bSending = true; StartCoroutine(ProcSendUserReload(param));      break;
            case RequestType.MasterIconChange: m_bSending = true; StartCoroutine(ProcSendMasterIconChange(param)); break;
            case RequestType.AccessReward:    m_bSending = true; StartCoroutine(ProcSendAccessReward(param));    break;
            //유치원 상점 접속
            case RequestType.AttractionRequestTry: m_bSending = true; StartCoroutine(ProcSendAttractionRequestTry(param)); break;
            case RequestType.AttractionRequestCancel: m_bSending = true; StartCoroutine(ProcSendAttractionRequestCancel(param)); break;
            case RequestType.AttractionRequestComplete: m_bSending = true; StartCoroutine(ProcSendAttractionRequestComplete(param)); break;
            //스테이지 관련 진행 상태
            case RequestType.ModeStoryStart:      m_bSending = true; StartCoroutine(ProcSendModeStoryStart(param));      break;
            case RequestType.ModeStoryEnd:        m_bSending = true; StartCoroutine(ProcSendModeStoryEnd(param));        break;
            case RequestType.ModeElenmentStart:   m_bSending = true; StartCoroutine(ProcSendModeElementStart(param));    break;
            case RequestType.ModeElementEnd:      m_bSending = true; StartCoroutine(ProcSendModeElementEnd(param));      break;
            case RequestType.ModeSubStoryStart:   m_bSending = true; StartCoroutine(ProcSendModeSubStoryStart(param));   break;
            case RequestType.ModeSubStoryEnd:     m_bSending = true; StartCoroutine(ProcSendModeSubStoryEnd(param));     break;

            //컴패니온 관련
            case RequestType.CompanionLevelUp:          m_bSending = true; StartCoroutine(ProcSendCompanionLevelUp(param));          break;
            case RequestType.CompanionEvolution:        m_bSending = true; StartCoroutine(ProcSendCompanionEvolution(param));        break;
            case RequestType.CompanionEquipmentStep:    m_bSending = true; StartCoroutine(ProcSendCompanionEquipmentStep(param));    break;
            case RequestType.CompanionRuneChange:       m_bSending = true; StartCoroutine(ProcSendCompanionRuneChange(param));       break;
            case RequestType.CompanionRuneEnchant:      m_bSending = true; StartCoroutine(ProcSendCompanionRuneEnchant(param));      break;
            case RequestType.CompanionRuneEquip:        m_bSending = true; StartCoroutine(ProcSendCompanionRuneEquip(param));        break;
            case RequestType.CompanionRuneUnequip:      m_bSending = true; StartCoroutine(ProcSendCompanionRuneUnequip(param));      break;
            case RequestType.CompanionSkillEnchant:     m_bSending = true; StartCoroutine(ProcSendCompanionSkillEnchant(param));     break;
            case RequestType.CompanionMakingReservation: m_bSending = true; StartCoroutine(ProcSendCompanionCreationReservation(param)); break;
            case RequestType.CompanionMakingImmediately: m_bSending = true; StartCoroutine(ProcSendCompanionMakingImmediately(param));  break;
            case RequestType.CompanionMakingSpeedUp:    m_bSending = true; StartCoroutine(ProcSendCompanionMakingSpeedUp(param));    break;
            case RequestType.CompanionGroupAttraction:  m_bSending = true; StartCoroutine(ProcSendCompanionGroupAttraction(param));  break;
            //전환 카드
            case RequestType.ConversionCardGain:                  m_bSending = true; StartCoroutine(ProcSendConversionCardGain(param));                 break;
            case RequestType.ConversionCardCoolTimeImmeditely:    m_bSending = true; StartCoroutine(ProcSendConversionCardCoolTimeImmeditely(param));   break;
            case RequestType.ConversionCardToCompanionCard:       m_bSending = true; StartCoroutine(ProcSendConversionCardToCompanionCard(param));      break;
            //상자 예약
            case RequestType.ChestReservation:  m_bSending = true; StartCoroutine(ProcSendChestReservation(param)); break;
            case RequestType.ChestImmediately:  m_bSending = true; StartCoroutine(ProcSendChestImmediately(param)); break;
            case RequestType.ChestSpeedUp:      m_bSending = true; StartCoroutine(ProcSendChestSpeedUp(param));     break;
            //건축물
            case RequestType.BuildingUpgrade: m_bSending = true; StartCoroutine(ProcSendBuildingUpgrade(param));      break;
            case RequestType.BuildingGainEssence: m_bSending = true; StartCoroutine(ProcSendBuildingGainEssence(param));      break;
            //내구도 제작
            case RequestType.EquipmentMaking: m_bSending = true; StartCoroutine(ProcSendEquipmentMaking(param));  break;
            //재화 획득
            case RequestType.EquipmentGain:    m_bSending = true; StartCoroutine(ProcSendEquipmentGain(param)); break;
            case RequestType.EquipmentGainRefresh: m_bSending = true; StartCoroutine(ProcSendEquipmentGainRefresh(param)); break;
            case RequestType.ElementStoneGain: m_bSending = true; StartCoroutine(ProcSendElementStoneGain(param)); break;

            //퀘스트
            case RequestType.NavigationQuestComplete: m_bSending = true; StartCoroutine(ProcSendNavigationQuestComplete(param)); break;
            case RequestType.QuestRefresh:     m_bSending = true; StartCoroutine(ProcSendQuestRefresh(param)); break;
            case RequestType.QuestChange:      m_bSending = true; StartCoroutine(ProcSendQuestChange(param)); break;
            case RequestType.QuestComplete:    m_bSending = true; StartCoroutine(ProcSendQuestComplete(param)); break;
            //룬
            case RequestType.RuneChange:   m_bSending = true; StartCoroutine(ProcSendRuneChange(param)); break;
            case RequestType.RuneEnchant:  m_bSending = true; StartCoroutine(ProcSendRuneEnchant(param)); break;
            case RequestType.RuneMakingReservation: m_bSending = true; StartCoroutine(ProcSendRuneMakingReservation(param)); break;
            case RequestType.RuneMakingImmediately: m_bSending = true; StartCoroutine(ProcSendRuneMakingImmediately(param)); break;
            case RequestType.RuneMakingSpeedUp: m_bSending = true; StartCoroutine(ProcSendRuneMakingSpeedUp(param)); break;
            //스킬 강화석 제작
            case RequestType.SkillEnchantMakingReservation: m_bSending = true; StartCoroutine(ProcSendSkillEnchantMakingReservation(param)); break;
            case RequestType.SkillEnchantMakingImmeditely: m_bSending = true; StartCoroutine(ProcSendSkillEnchantMakingImmeditely(param)); break;
            //룬 상점 관련
            case RequestType.RuneShopRefresh:      m_bSending = true; StartCoroutine(ProcSendRuneRefreshShop(param)); break;
            case RequestType.RuneShopRefreshCost:  m_bSending = true; StartCoroutine(ProcSendRuneRefreshShopCost(param)); break;
            case RequestType.RuneShopBuyItem:      m_bSending = true; StartCoroutine(ProcSendRuneShopBuyItem(param)); break;
            //유치원 열차
            case RequestType.RotationPlanRefresh:  m_bSending = true; StartCoroutine(ProcSendRotationPlanRefresh(param)); break;
            //재화
            case RequestType.SpeedUpBuyItem:   m_bSending = true; StartCoroutine(ProcSendSpeedUpBuyItem(param)); break;
            //상점 구매
            case RequestType.ShopBuyItem:      m_bSending = true; StartCoroutine(ProcSendShopBuyItem(param)); break;
            case RequestType.DebugShopBuyItem: m_bSending = true; StartCoroutine(ProcSendDebugShopBuyItem(param)); break;

            //튜토렬얼
            case RequestType.TutorialComplete: m_bSending = true; StartCoroutine(ProcSendTutorialComplete(param)); break;
            //이벤트
            case RequestType.EventAttendance: m_bSending = true; StartCoroutine(ProcSendEventAttendance(param)); break;
            case RequestType.EventMissionComplete: m_bSending = true; StartCoroutine(ProcSendEventMissionComplete(param)); break;
            case RequestType.EventPointCollect: m_bSending = true; StartCoroutine(ProcSendEventPointCollect(param)); break;
            case RequestType.EventPointExchnage: m_bSending = true; StartCoroutine(ProcSendEventPointExchange(param)); break;
            case RequestType.EventPointRandom: m_bSending = true; StartCoroutine(ProcSendEventPointRandom(param)); break;

            case RequestType.MarketGooglePurchase: m_bSending = true; StartCoroutine(ProcSendGooglePurchase(param)); break;
            case RequestType.MarketGoogleConsume: m_bSending = true; StartCoroutine(ProcSendGoogleConsume(param)); break;
            // Every declared member has a case, so this branch is reached only by an integer cast
            // to RequestType outside the enum. No coroutine starts and isSending stays false, so a
            // later request is not blocked.
            default:
                {
                    string error = string.Format("{0} 타입 : {1} 적용 되지 않은 타입을 사용 하였습니다", eTypes.GetType().Name, eTypes);
                    ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                }
                break;
        }
        // Opened after the switch; the coroutine's one-frame wait means this runs before SetResult
        // can close it.
        UiHelper.Open<ConnectingDlg>();
    }

    /// <summary>
    /// Replays the parked request with its original type, handlers and arguments through the full
    /// SendRequest path.
    /// </summary>
    private void CallBackPopupNetConnectCheck()
    {
        SendRequest(m_stDelegate.requestType, m_stDelegate.successHandler, m_stDelegate.failureHandler, m_stDelegate.arguments);
    }

    /// <summary>
    /// Stores the handlers for the request about to start and drops any parked offline request.
    /// </summary>
    private void SetCallBackSet(ResponseCallback callBack, ResponseCallback errCallback)
    {
        m_CallBack = callBack;
        m_ErrCallBack = errCallback;
        m_stDelegate.Reset();
    }

    /// <summary>
    /// A null success handler makes the success path end silently, after UserData2 has already been
    /// updated.
    /// </summary>
    private void CallBack(params object[] param)
    {
        if (m_CallBack == null) return;
        m_CallBack(param);
    }

    /// <summary>
    /// A null error handler leaves only the toast that SetResult shows.
    /// </summary>
    private void ErrCallBack(params object[] param)
    {
        if (m_ErrCallBack == null) return;
        m_ErrCallBack(param);
    }
    #endregion

    #region :[ 시스템 ] 로직

    // 유저 정보 가져오기
    private IEnumerator ProcSendUserInfo(params object[] param)
    {
        // Waits a frame so SendRequest opens ConnectingDlg first.
        yield return null;

        new LogEventRequest().SetEventKey("InitPlayerData")
        .Send((response) =>
        {
            if (!response.HasErrors)
            {
            // Only the player_Data object of ScriptData is kept, so SetResult and the success
            // handler see that object instead of the full script data.
            m_Result = response.ScriptData.GetGSData("player_Data").JSON;
            }
            else
            {
            m_Result = response.Errors.JSON;
            }
            SetResult(response.HasErrors);
        });
    }

    // 접속 보상
    private IEnumerator ProcSendAccessReward(params object[] param)
    {
        yield return null;

        new LogEventRequest().SetEventKey("TestAccessReward")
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

    // 업적 완료
    private IEnumerator ProcSendAchievementComplete(params object[] param)
    {
        yield return null;

        // The achievement index from param[0] is sent as AchievementIndex.
        int achievementIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestAchievementComplete")
            .SetEventAttribute("AchievementIndex", achievementIndex)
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

    #region :[ Helper Method ] 유저 이벤트
    // 유저 이벤트
    private IEnumerator ProcSendUserEvent(params object[] param)
    {
        // Sends the event key alone with no attributes.
        yield return null;

        new LogEventRequest().SetEventKey("TestPlayerEvent")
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

    // 유저 강제 갱신
    private IEnumerator ProcSendUserReload(params object[] param)
    {
        yield return null;

        // The reload type from param[0] is sent as PlayerReloadTypeIndex.
        int playerReloadTypeIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestPlayerDataReload")
            .SetEventAttribute("PlayerReloadTypeIndex", playerReloadTypeIndex)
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
    private IEnumerator ProcSendMasterIconChange(params object[] param)
    {
        yield return null;

        // The icon index from param[0] is sent as MasterIconIndex.
        int masterIconIndex = Convert.ToInt32(param[0]);

        new LogEventRequest().SetEventKey("TestMasterIconChange")
            .SetEventAttribute("MasterIconIndex", masterIconIndex)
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

    //데이터 요청 처리
    private void SetResult(bool isServerError)
    {
        // The dialog is closed and m_bSending cleared before either handler runs, so a handler can
        // start the next request through SendRequest without being dropped.
        UIFormManager.Instance.CloseForm<ConnectingDlg>();
        m_bSending = false;
        if (!isServerError)
        {
            // Parses m_Result. Each section found is passed to UserData2 before the success
            // handler, so the handler sees updated data.
            Json.JSONNode packet = JsonParser.Parse(m_Result);
            // The sections are checked independently, so one answer can update several: an answer
            // with both quest and event sections updates both.
            var equipmentGainNode = packet["equipmentGain"];
            var attractionRequestNode = packet["attractionRequest"]; //유치원
            var questNode = packet["quest"];
            var navigationQuestNode = packet["navigationQuest"];
            var eventNode = packet["event"]; //이벤트

            if (equipmentGainNode != null)
            {  //재화 획득.
                Singleton<UserData2>.Instance.SetEquipmentGain(equipmentGainNode);
            }
            if (attractionRequestNode != null)
            { //유치원
                Singleton<UserData2>.Instance.SetAttractionCompanionGroup(attractionRequestNode);
            }
            if (questNode != null)
            { //퀘스트
                Singleton<UserData2>.Instance.SetCompanionQuest(questNode);
            }
            if (navigationQuestNode != null)
            { //유치원 퀘스트
                Singleton<UserData2>.Instance.SetCompanionNavigationQuest(navigationQuestNode);
            }
            if (eventNode != null)
            { //이벤트
                Singleton<UserData2>.Instance.SetEvent(eventNode);
            }
            // The handler receives the raw JSON string, not the parsed node.
            CallBack(m_Result);
        }
        else
        {
            string errMsg = string.Empty;
            // The checks below run in a fixed priority and stop at the first key found:
            // authentication, PELRINEXSystem, PELRINEXError, DBError, message, ReferenceError,
            // error, then eventKey.
            Json.JSONNode packet = JsonParser.Parse(m_Result);
            Json.JSONNode error = null;
            error = packet["authentication"];
            // An authentication error still goes on to the toast and the error handler.
            if (error != null)
            {
                errMsg = string.Format("{0} => {1}", "인증", error.ToString());
            }

            if (error == null)
            {
                // A PELRINEXSystem error returns to Title without a toast and without calling the error
                // callback, and m_Result is not cleared on this path.
                error = packet["PELRINEXSystem"];
                if (error != null)
                {
                    Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Title, false);
                    return;
                }
            }

            if (error == null)
            {
                // Reached only when neither authentication nor PELRINEXSystem is present.
                error = packet["PELRINEXError"];
                if (error != null)
                {
                    errMsg = string.Format("{0} => {1}", "실패", error.ToString());
                }
            }

            if (error == null)
            {
                error = packet["DBError"];
                if (error != null)
                {
                    errMsg = string.Format("{0} => {1}", "DB", error.ToString());
                }
            }

            if (error == null)
            {
                // Both message and ReferenceError get the same label, so the toast does not tell
                // them apart.
                error = packet["message"];
                if (error != null)
                {
                    errMsg = string.Format("{0} => {1}", "서버", error.ToString());
                }
            }
            if (error == null)
            {
                error = packet["ReferenceError"];
                if (error != null)
                {
                    errMsg = string.Format("{0} => {1}", "서버", error.ToString());
                }
            }

            if (error == null)
            {
                // A present error key stops the later checks even when its value is not timeout.
                // In that case errMsg stays empty and the toast shows only its header line.
                error = packet["error"];
                if ((error != null) && error.Value.Equals("timeout"))
                {
                    errMsg = string.Format("{0} => {1}", "시간 초과", error.ToString());
                }
            }

            if (error == null)
            {
                // The last check gives an eventKey of UNKNOWN one label and any other eventKey
                // value another. A packet with none of these keys is shown whole.
                error = packet["eventKey"];
                if (error != null)
                {
                    if (error.Value.Equals("UNKNOWN"))
                    {
                        errMsg = string.Format("{0} => {1}", "없는 이벤트 키", error.ToString());
                    }
                    else
                    {
                        errMsg = string.Format("{0} => {1}", "이벤트 키 미포함", error.ToString());
                    }
                }
                else
                {
                    errMsg = string.Format("{0} => {1}", "잘 못된 패킷 사용", packet.ToString());
                }
            }
            // The toast puts a fixed developer-mode header line above errMsg.
            UiHelper.ShowToast(string.Format("<개발자 모드>\n{0}", errMsg), null);
            // Called after the toast, with the raw error JSON as param[0].
            ErrCallBack(m_Result);
        }
        // Cleared on both success and error paths, but not on the PELRINEXSystem early return above.
        m_Result = string.Empty;
    }
    #endregion
}
