/// <summary>
/// Game modes: None as the zero default, and ModeStory as 1.
/// </summary>
public enum GameMode : int {
    None = 0,
    ModeStory = 1,
}
