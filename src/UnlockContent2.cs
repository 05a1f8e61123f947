/// <summary>
/// Ten unlockable contents from 0 to 9; the five ElementOpen_ entries occupy values 5 through 9.
/// </summary>
public enum UnlockContent2 : int {
    ChestOpen = 0,
    ConversionCardGainCoolTime = 1,
    RuneMaking = 2,
    CompanionMaking = 3,
    SkillEnchantMaking = 4,
    ElementOpen_Fire = 5,
    ElementOpen_Water = 6,
    ElementOpen_Wood = 7,
    ElementOpen_Light = 8,
    ElementOpen_Dark = 9,
}
