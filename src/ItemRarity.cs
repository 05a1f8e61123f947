/// <summary>
/// Item rarity tiers numbered 1 to 5, with None as the zero default.
/// </summary>
public enum ItemRarity : int {
    None = 0,
    Normal = 1,
    Rare = 2,
    Magic = 3,
    Hero = 4,
    Legend = 5,
}
