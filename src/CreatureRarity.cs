/// <summary>
/// Rarity tiers numbered 1 to 5; no member is zero, so default(CreatureRarity) is unnamed.
/// </summary>
public enum CreatureRarity : int {
    Normal = 1,
    Rare = 2,
    Hero = 3,
    Legend = 4,
    Myth = 5,
}
