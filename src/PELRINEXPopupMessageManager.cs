using UnityEngine;
using System.Collections.Generic;

using PELRINEX.Libs;

//#usage : 팝업 메시지 처리.
public class PELRINEXPopupMessageManager : PELRINEXMonoSingleton<PELRINEXPopupMessageManager>
{
  private static PopupDlg.PopupCallback cachedCallback = null;

  //#local : 팝업 메시지 테이블 데이터.
  private Dictionary<PELRINEXPopupMessageManager.MessageType, int> messageIds = new Dictionary<PELRINEXPopupMessageManager.MessageType, int>();
  //#local : 기본 타이틀 텍스트.
  private readonly string defaultTitle = "Message";

  //#enum : 메시지 유형.
  public enum MessageType
  {
    //#group : 일반 메시지.
    Shutdown,                               //#desc : 게임 종료.
    Now_Developing,                         //#desc : 기능 개발 중에 통합니다.
    Engrave_Unequip,                        //#desc : 장착된 룬을 해제하시겠습니까?
    Stage_Lock,                             //#desc : 해당 스테이지는 열려있지 않습니다.
    Mode_Lock_Element,                      //#desc : 컨텐츠가 선행 진행중이여서 잠겨 있는 모드입니다.
    Mode_Lock_AncientGod,                   //#desc : 고대신의 보물고가 오픈되지 않았습니다.
    Mode_Lock_Challenge,                    //#desc : 타워가 오픈되지 않았습니다.
    Mode_Lock_Arena,                        //#desc : 아레나가 오픈되지 않았습니다.
    ModeElement_NotOpenDay_Fire,            //#desc : 화염의 석실은 월요일, 목요일에만 입장이 가능합니다.
    ModeElement_NotOpenDay_Water,           //#desc : 빙하의 석실은 화요일, 금요일에만 입장이 가능합니다.
    ModeElement_NotOpenDay_Wood,            //#desc : 정글의 석실은 수요일, 토요일에만 입장이 가능합니다.
    ModeElement_NotOpenDay_Light,           //#desc : 만물의 석실은 일요일에만 입장이 가능합니다.
    ModeElement_NotOpenDay_Dark,            //#desc : 어둠의 석실은 일요일에만 입장이 가능합니다.
    Town_LockBuilding,                      //#desc : 건물이 잠겨 있습니다.
    Companion_NotHave,                      //#desc : 보유하고 있지 않은 카드입니다.
    Companion_CanNotRuneEquip,              //#desc : 룬 장착 가능한 유닛이 아닙니다.
    Menu_Lock,                              //#desc : 콘텐츠가 잠겨있습니다.
    BuildingUpgrade_Lock,                   //#desc : 건물 업그레이드가 불가능 상태입니다.
    Companion_RepresentChange,              //#desc : 대표 카드를 변경하시겠습니까?
    Companion_GradeLevelLimit,              //#desc : 진화 불가능한 단계입니다.
    RenewNotEnoughTime,                     //#desc : 로테이션 보충까지 남은 시간입니다.
    AccessRewardUnable,                     //#desc : 아직 출석할 수 없습니다.
    Battle_StageLock,                       //#desc : 해금 중인 스테이지 입니다.
    Battle_StepTypeLock,                    //#desc : 해금 중인 단계 입니다.
    Battle_DifficultyLock,                  //#desc : 해금 중인 난이도 입니다.
    Battle_UnableLastBattle,                //#desc : 이벤트를 리필할 수 없습니다.
    Deck_DeckAutoSelect,                    //#desc : 보유중인 카드가 없어 편성할 수 없습니다.
    Companion_CantConversion_Ingredient,    //#desc : 변공에 필요한 소재가 부족합니다.
    Companion_CantConversion_Money,         //#desc : 변공에 필요한 돈이 부족합니다.
    Companion_CantConversion_IngredientMoney,//#desc : 변공에 필요한 소재와 돈이 부족합니다.
    Companion_CantGrowth_Ingredient,        //#desc : 진화에 필요한 소재가 부족합니다.
    Companion_CantGrowth_Money,             //#desc : 진화에 필요한 돈이 부족합니다.
    Companion_CantGrowth_IngredientMoney,   //#desc : 진화에 필요한 소재와 돈이 부족합니다.
    Companion_CantLevelUp_CardExp,          //#desc : 승급에 필요한 코스트가 부족합니다.
    Town_RubyGain,                          //#desc : 루비 획득 방법.
    Town_DiamondGain,                       //#desc : 다이아 획득 방법.
    Town_QuestChange,                       //#desc : 퀘스트 이동.
    Town_RuneBuy,
    Town_CantUpgrade_Ingredient,            //#desc : 업그레이드에 필요한 소재가 부족합니다.
    Town_CantUpgrade_Money,                 //#desc : 업그레이드에 필요한 돈이 부족합니다.
    Town_CantUpgrade_IngredientMoney,       //#desc : 업그레이드에 필요한 소재와 돈이 부족합니다.
    Town_CantMake_Ingredient,               //#desc : 제작에 필요한 소재가 부족합니다.
    Town_CantMake_Money,                    //#desc : 제작에 필요한 돈이 부족합니다.
    Town_CantMake_IngredientMoney,          //#desc : 제작에 필요한 소재와 돈이 부족합니다.
    Town_CantEnchant_Ingredient,            //#desc : 각인에 필요한 소재가 부족합니다.
    Town_CantEnchant_Money,                 //#desc : 각인에 필요한 돈이 부족합니다.
    Town_CantEnchant_IngredientMoney,       //#desc : 각인에 필요한 소재와 돈이 부족합니다.
    Town_RuneMaking_SlotLock,               //#desc : 해당 룬속성 슬롯이 잠겨있습니다.
    Town_RuneMaking_OpenStepLock,           //#desc : 해금 중인 룬 제작 단계입니다.
    Town_RuneMaking_MakingStepLock,         //#desc : 제작 완료된 단계입니다.
    Companion_RepresentChangeResult,        //#desc : 대표 카드가 변경되었습니다.
    Companion_NoFilterTarget,               //#desc : 조건에 맞는 기물이 없습니다.
    Town_BuildingLevelLock,                 //#desc : 단계가 열려있지 않습니다.
    Battle_RotationRenew,                   //#desc : 로테이션을 보충하시겠습니까?
    SpeedUp_ExcessSpeedUp,                  //#desc : 건설속도는 72시간까지 적용됩니다.
    Deck_NotFilled,                         //#desc : 파티 편성이 완료되지 않았습니다.
    Lack_Money,                             //#desc : 머니가 부족합니다.
    Lack_SpeedUp,                           //#desc : 스피드업이 부족합니다.
    Lack_Stamina,                           //#desc : 입장 스태미나가 부족합니다.
  }

  //#func : 시스템에 필요한 데이터를 관리하는 함수군.
  public void ReloadMessages()
  {
    //#process : 갱신을 위한 clear() 합니다.
    messageIds.Clear();

    //#update : 메시지 테이블 데이터 리스트.
    var ServerData = Singleton<MessageTable>.Instance.GetAll();

    // When two rows share a Type, the first row read keeps the slot and later rows are skipped, so
    // the order of GetAll decides which text wins.
    foreach (var pd in ServerData)
    {
      //#info : 데이터 리스트의 Key와 겹치는 값이 있는지 확인합니다.
      if (messageIds.ContainsKey(pd.Value.PopupType))
      {
        //#exception : 겹치는 Key가 있을 경우 잘못된 데이터이기 때문에 입력하지 않도록 합니다.
        continue;
      }

      // The map stores only the row Id; the text is fetched again on every show, so table edits
      // appear without a reload but new Types need one.
      messageIds.Add(pd.Value.PopupType, pd.Value.Id);
    }
  }


  /// <summary>
  /// Shows a single-button confirm popup whose body is the table text for the type, or the default
  /// title when the type was never loaded or its row is gone.
  /// </summary>
  public void ShowMessage(PELRINEXPopupMessageManager.MessageType type, PopupDlg.PopupCallback callback)
  {
    //#info : 기본 타이틀을 설정합니다.
    string title = defaultTitle;

    //#info : key의 message 값이 존재하면 해당 텍스트를 타이틀로 변경합니다.
    if (messageIds.ContainsKey(type))
    {
      // The indexer is safe here because ContainsKey was checked just above; reading it without
      // that check throws for unmapped types.
      var pm = messageIds[type];
      var table = Singleton<MessageTable>.Instance.GetData(pm);

      // A mapped Id can still miss in the table if the table changed after ReloadMessages, so null
      // falls back to the default title.
      if (table != null)
      {
        title = table.Text;
      }
    }

    //#dependancy : 기본 메시지 팝업을 출력합니다.
    PopupDlg uiPopup = UiHelper.OpenDlg<PopupDlg>();

    // When the dialog cannot be opened, the popup is dropped silently and the callback never runs,
    // so callers must not depend on it firing.
    if (uiPopup == null)
    {
      return;
    }

    uiPopup.ShowConfirm(true, title, callback);
  }
  /// <summary>
  /// Raw text variant: the message is shown as given, without any table lookup or default fallback.
  /// </summary>
  public void ShowMessage(string message, PopupDlg.PopupCallback callback)
  {
    //#dependancy : 기본 메시지 팝업을 출력합니다.
    PopupDlg uiPopup = UiHelper.OpenDlg<PopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    uiPopup.ShowConfirm(true, message, callback);
  }


  /// <summary>
  /// Yes/no version of the typed lookup; either callback may be null, as ShowShutdownMessage passes
  /// null for No.
  /// </summary>
  public void ShowChoice(PELRINEXPopupMessageManager.MessageType type, PopupDlg.PopupCallback onYes, PopupDlg.PopupCallback onNo)
  {
    //#info : 기본 타이틀을 설정합니다.
    string title = defaultTitle;

    //#info : key의 message 값이 존재하면 해당 텍스트를 타이틀로 변경합니다.
    if (messageIds.ContainsKey(type))
    {
      var pm = messageIds[type];
      var table = Singleton<MessageTable>.Instance.GetData(pm);

      if (table != null)
      {
        title = table.Text;
      }
    }

    //#dependancy : 기본 메시지 팝업을 출력합니다.
    PopupDlg uiPopup = UiHelper.OpenDlg<PopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    uiPopup.PopupYesNoMsgType(true, title, onYes, onNo);
  }
  /// <summary>
  /// Raw text yes/no variant; it has the same silent drop as the others when the dialog cannot
  /// open.
  /// </summary>
  public void ShowChoice(string message, PopupDlg.PopupCallback onYes, PopupDlg.PopupCallback onNo)
  {
    //#dependancy : 기본 메시지 팝업을 출력합니다.
    PopupDlg uiPopup = UiHelper.OpenDlg<PopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    uiPopup.PopupYesNoMsgType(true, message, onYes, onNo);
  }

  public void ShowShutdownMessage()
  {
    // Yes quits the application and No just closes the dialog; if the dialog fails to open, the
    // app keeps running.
    ShowChoice(MessageType.Shutdown, Application.Quit, null);
  }

  /// <summary>
  /// Returns an empty string, not the default title, when the type is unmapped or its row is
  /// missing, so callers must handle empty text themselves.
  /// </summary>
  public string GetMessageText(PELRINEXPopupMessageManager.MessageType type)
  {
    string message = string.Empty;

    if (messageIds.ContainsKey(type))
    {
      var pm = messageIds[type];
      var table = Singleton<MessageTable>.Instance.GetData(pm);

      if (table != null)
      {
        message = table.Text;
      }
    }

    return (message);
  }
}
