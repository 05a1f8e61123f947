using PELRINEX.Libs;
using System.Collections.Generic;

//#usage : 팝업 메시지 처리.
public class PELRINEXSystemPopupManager : PELRINEXMonoSingleton<PELRINEXSystemPopupManager>
{
  //#local : 팝업 메시지 테이블 데이터.
  private Dictionary<PELRINEXSystemPopupManager.SystemPopupType, int> messageIds = new Dictionary<PELRINEXSystemPopupManager.SystemPopupType, int>();
  //#local : 기본 타이틀 텍스트.
  private readonly string defaultTitle = "System Message";

  //#enum : 메시지 유형.
  public enum SystemPopupType
  {
    //#group : 시스템 메시지.
    Network_Check,                          //#desc : 인터넷이 연결되어 있는지 확인 합니다.
    Go_to_Title,                            //#desc : 타이틀로 이동합니다.
    PermissionNotice,                       //#desc : READ_PHONE_STATE 허용、거부 시 권한 문구.
    UnableDevice,                           //#desc : AndroidId를 핸드폰 스펙으로 사용불가 문구.
    Server_NotExist,                        //#desc : 서버리스트에 서버가 없을 경우.
    Server_Checking,                        //#desc : 업데이트 중인 서버임.
    Server_Update,                          //#desc : 업데이트가 필요함.
    Server_Closed,                          //#desc : 서버 오픈 전.
    Server_End,                             //#desc : 서비스 종료.
    UnableCountry,                          //#desc : 접속불가 국가.
  }

  //#func : 시스템에 필요한 데이터를 관리하는 함수군.
  public void ReloadMessages()
  {
    //#process : 갱신을 위한 clear() 합니다.
    messageIds.Clear();

    //#update : 메시지 테이블 데이터 리스트.
    var ServerData = Singleton<SystemMessageTable>.Instance.GetAll();

    // First row per Type wins, and duplicates are skipped rather than overwriting, the same as the
    // popup message manager.
    foreach (var pd in ServerData)
    {
      //#info : 데이터 리스트의 Key와 겹치는 값이 있는지 확인합니다.
      if (messageIds.ContainsKey(pd.Value.SystemPopupType))
      {
        //#exception : 겹치는 Key가 있을 경우 잘못된 데이터이기 때문에 입력하지 않도록 합니다.
        continue;
      }

      messageIds.Add(pd.Value.SystemPopupType, pd.Value.Id);
    }
  }

  /// <summary>
  /// A second request while a system popup is showing is ignored, so the first notice keeps the
  /// screen and the new callback is lost.
  /// </summary>
  public void ShowPopup(PELRINEXSystemPopupManager.SystemPopupType type, SystemPopupDlg.ConfirmCallback callback)
  {
    // Like ShowChoice, a missing dialog returns without showing anything.
    var uiPopup = UiHelper.GetDlg<SystemPopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    if (uiPopup.Visible)
    {
      return;
    }

    // Resets the dialog before reuse, because GetDlg returns the existing instance instead of
    // opening a fresh one.
    uiPopup.OnClose();

    //#info : 기본 타이틀을 설정합니다.
    string title = defaultTitle;

    //#info : key의 message 값이 존재하면 해당 텍스트를 타이틀로 변경합니다.
    if (messageIds.ContainsKey(type))
    {
      var pm = messageIds[type];
      var table = Singleton<SystemMessageTable>.Instance.GetData(pm);

      if (table != null)
      {
        title = table.Text;
      }
    }

    uiPopup.ShowConfirm(true, title, callback);
    uiPopup.Activate();
  }
  /// <summary>
  /// Yes/no system popup: it is ignored while another is visible and falls back to "System Message"
  /// for unmapped types.
  /// </summary>
  public void ShowChoice(PELRINEXSystemPopupManager.SystemPopupType type, SystemPopupDlg.ConfirmCallback onYes, SystemPopupDlg.ConfirmCallback onNo)
  {
    //#dependancy : 기본 메시지 팝업을 출력합니다.
    SystemPopupDlg uiPopup = UiHelper.GetDlg<SystemPopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    if (uiPopup.Visible)
    {
      return;
    }
    uiPopup.OnClose();

    //#info : 기본 타이틀을 설정합니다.
    string title = defaultTitle;

    //#info : key의 message 값이 존재하면 해당 텍스트를 타이틀로 변경합니다.
    if (messageIds.ContainsKey(type))
    {
      var pm = messageIds[type];
      var table = Singleton<SystemMessageTable>.Instance.GetData(pm);

      if (table != null)
      {
        title = table.Text;
      }
    }

    uiPopup.ShowYesNo(true, title, onYes, onNo);
    uiPopup.Activate();
  }

  /// <summary>
  /// Same guard and lookup as ShowPopup, but it shows through ShowConfirmWithTitle.
  /// </summary>
  public void ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType type, SystemPopupDlg.ConfirmCallback callback)
  {
    //#dependancy : 기본 메시지 팝업을 출력합니다.
    SystemPopupDlg uiPopup = UiHelper.GetDlg<SystemPopupDlg>();

    if (uiPopup == null)
    {
      return;
    }

    if (uiPopup.Visible)
    {
      return;
    }

    uiPopup.OnClose();

    //#info : 기본 타이틀을 설정합니다.
    string title = defaultTitle;

    //#info : key의 message 값이 존재하면 해당 텍스트를 타이틀로 변경합니다.
    if (messageIds.ContainsKey(type))
    {
      var pm = messageIds[type];
      var table = Singleton<SystemMessageTable>.Instance.GetData(pm);

      if (table != null)
      {
        title = table.Text;
      }
    }

    uiPopup.ShowConfirm(true, title, callback);
    uiPopup.Activate();
  }
}
