/// <summary>
/// Sixteen consecutive outcome codes from None (0) to Silence (15), with four Immune_ variants
/// occupying values 7 through 10.
/// </summary>
public enum CombatJudgement : int {
    None = 0,
    Normal = 1,
    Critical = 2,
    Defence = 3,
    Infect = 4,
    Resist = 5,
    Absorb = 6,
    Immune_Spell = 7,
    Immune_Buff = 8,
    Immune_Debuff = 9,
    Immune_Neutral = 10,
    Invincible = 11,
    IgnoreNotCriticalDamage = 12,
    CantHeal = 13,
    Invalidity = 14,
    Silence = 15,
}
