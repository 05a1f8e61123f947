/// <summary>
/// Four tutorial targets numbered 0 to 3, each named with a screen prefix.
/// </summary>
public enum TutorialTarget : int {
    Lobby_Button_MenuBattle = 0,
    Battle_Button_Step1 = 1,
    StoryRoad_Button_S1DeckOpen = 2,
    Deck_Button_GameStart = 3,
}
