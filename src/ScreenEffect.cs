/// <summary>
/// None (0), four fade effects (1–4), then two shake effects (5 and 6).
/// </summary>
public enum ScreenEffect : int {
    None = 0,
    FadeIn_Black = 1,
    FadeIn_White = 2,
    FadeOut_Black = 3,
    FadeOut_White = 4,
    Shake_Screen = 5,
    Shake_Character = 6,
}
