//******************************************************************
// 게임 관리 시스템
// 게임 상태 관리
// 배경 관리
// 화면 관리
//******************************************************************
public class GameStateManager : Singleton<GameStateManager>
{
    public enum GameType
    {
        None = 0,
        Loading = 1,
        Title = 2,
        Lobby = 3,
        Battle = 4,
        Story = 5,
        ErrorProccess = 6,
    }

    private GameStateManager()
    {
    }

    #region Properties
    public GameType previousGameType
    {
        get;
        private set;
    }

    public GameType currentGameType
    {
        get;
        private set;
    }

    public GameType nextGameType
    {
        get;
        private set;
    }

    public bool isLoaing
    {
        get;
        private set;
    }
    #endregion

    //----------------------------------------------------------------------------
    #region Unity LifeCycles
    #endregion

    //----------------------------------------------------------------------------
    #region Comparison LifeCycles
    #endregion

    #region Method
    /// <summary>
    /// 화면 변경
    /// </summary>
    /// <param name="pType">변경할 화면</param>
    /// <param name="pIsLoadingDisplay">로딩화면 표시 여부</param>
    public void Change(GameType pType, bool pIsLoadingDisplay)
    {
        // 같은 화면을 타지 않게 체크
        if(currentGameType == pType)
        {
            return;
        }

        // 이상한 GameType를 타지 않게 체크
        if(pType == GameType.None)
        {
            return;
        }

        nextGameType = pType;

        // 로딩화면 띄우기
        if(pIsLoadingDisplay == true)
        {
            isLoaing = true;
            currentGameType = GameType.Loading;
            districtChange(currentGameType);
        }
        else
        {
            CompleteTransition();
        }
    }

    /// <summary>
    /// 화면을 변경한다.
    /// </summary>
    public void CompleteTransition()
    {
        previousGameType = currentGameType;
        currentGameType = nextGameType;

        nextGameType = GameType.None;

        districtChange(currentGameType);

        isLoaing = false;
    }

    private void districtChange(GameType pGameType)
    {
        UIFormManager.Instance.Reset();

        // 사운드 변경
        SoundManager.Instance.StopBackgroundMusic();
        SoundManager.Instance.StopSoundEffects();
        SoundManager.Instance.StopVoice();

        switch(pGameType)
        {
            // 타이틀
            case GameType.Title:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Lobby);
                    Singleton<UserData2>.Instance.Reset();
                    UiHelper.Open<TitleDlg>();
                }   break;
            // 로비
            case GameType.Lobby:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Lobby);
#if !AOS_STANDALONE
                    // 게임을 시작 했을때, 로고부터 게임이 시작됨
                    if(previousGameType == GameType.Title)
                    {
                        var unloadOperation = UnityEngine.Resources.UnloadUnusedAssets();
                        unloadOperation.completed += (pAsync) =>
                        {
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();

                            if(Singleton<UserData2>.Instance.isDeckEdit == true ||
                               Singleton<UserData2>.Instance.isDeckChange == true)
                            {
                                UiHelper.Open<DeckDlg>();
                            }
                            else if(Singleton<UserData2>.Instance.battleDlgDisplay == true)
                            {
                                LobbyDlg.Open(LobbyDlg.LobbyPanel.BattleDlg);
                                Singleton<UserData2>.Instance.battleDlgDisplay = false;
                            }
                            else
                            {
                                LobbyDlg.Open(LobbyDlg.LobbyPanel.LobbyDlg);
                            }

                            SoundScriptable asyncSoundScriptable = PELRINEXScriptableManager.Instance.GetSoundScriptable();
                            SoundManager.Instance.PlayBackgroundMusicById(asyncSoundScriptable.BgmAlternateId);
                        };
                        return;
                    }
#endif
                    if(Singleton<UserData2>.Instance.isDeckEdit == true ||
                       Singleton<UserData2>.Instance.isDeckChange == true)
                    {
                        UiHelper.Open<DeckDlg>();
                    }
                    else if(Singleton<UserData2>.Instance.battleDlgDisplay == true)
                    {
                        LobbyDlg.Open(LobbyDlg.LobbyPanel.BattleDlg);
                        Singleton<UserData2>.Instance.battleDlgDisplay = false;
                    }
                    else
                    {
                        LobbyDlg.Open(LobbyDlg.LobbyPanel.LobbyDlg);
                    }

                    SoundScriptable soundScriptable = PELRINEXScriptableManager.Instance.GetSoundScriptable();
                    SoundManager.Instance.PlayBackgroundMusicById(soundScriptable.BgmAlternateId);
                }
                break;
            // 전투
            case GameType.Battle:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Battle);
                    UiHelper.Open<BattlePlayDlg>();
                }   break;
            // 로딩
            case GameType.Loading:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Lobby);
                    UiHelper.Open<LoadingDlg>();
                }   break;
            // 스토리
            case GameType.Story:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Lobby);
                    UiHelper.Open<StoryDlg>();
                }
                break;
            // 에러 프로세스
            case GameType.ErrorProccess:
                {
                    // 카메라 변경
                    CameraManager.Instance.SetType(CameraManager.CameraType.Lobby);
                    Singleton<UserData2>.Instance.Reset();
                    UnityEngine.Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }   break;
            default:
                ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, string.Format("{0}의 {1} 설정이 되어 있지않습니다",pGameType.GetType().Name, pGameType), 1);
                return;
        }
    }
    #endregion
}
