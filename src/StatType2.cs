/// <summary>
/// Sixty-three consecutive codes from 0 to 62. Values 1–30 form three blocks of ten, Base_, Added_
/// and Total_, each listing the same stats in the same order. An Added_ code is therefore its Base_
/// code plus 10, and a Total_ code is its Base_ code plus 20; for example, Base_Speed is 10,
/// Added_Speed is 20 and Total_Speed is 30. Values 31–62 are standalone entries such as Hp_Percent,
/// per-turn damage values, effect counters and level or mark counts. Because the block arithmetic
/// relies on this fixed ordering, inserting a stat inside a block would shift every later code.
/// </summary>
public enum StatType2 : int {
    None = 0,
    Base_ATK = 1,
    Base_MaxHp = 2,
    Base_CurHp = 3,
    Base_Critical = 4,
    Base_CriticalDamage = 5,
    Base_Defence = 6,
    Base_DamageReduce = 7,
    Base_Resist = 8,
    Base_Infect = 9,
    Base_Speed = 10,
    Added_ATK = 11,
    Added_MaxHp = 12,
    Added_CurHp = 13,
    Added_Critical = 14,
    Added_CriticalDamage = 15,
    Added_Defence = 16,
    Added_DamageReduce = 17,
    Added_Resist = 18,
    Added_Infect = 19,
    Added_Speed = 20,
    Total_ATK = 21,
    Total_MaxHp = 22,
    Total_CurHp = 23,
    Total_Critical = 24,
    Total_CriticalDamage = 25,
    Total_Defence = 26,
    Total_DamageReduce = 27,
    Total_Resist = 28,
    Total_Infect = 29,
    Total_Speed = 30,
    Hp_Percent = 31,
    Current_Turn_Skill_AttackDamage = 32,
    Current_Turn_Skill_ShotDamage = 33,
    Before_Eff_AttackDamage = 34,
    Before_Eff_ShotDamage = 35,
    Current_Eff_AttackDamage = 36,
    Current_Eff_ShotDamage = 37,
    Current_Eff_TargetCount = 38,
    AliveActor_Count = 39,
    Current_Spell_Count = 40,
    Current_Buff_Count = 41,
    Current_DeBuff_Count = 42,
    Current_Neutral_Count = 43,
    Current_Repeat_Damage_Count = 44,
    Current_After_Damage_Count = 45,
    Current_Repeat_Heal_Count = 46,
    Current_After_Heal_Count = 47,
    Before_Effs_Spell_Spell_Count = 48,
    Before_Effs_Spell_Buff_Count = 49,
    Before_Effs_Spell_Debuff_Count = 50,
    Before_Effs_Spell_Neutral_Count = 51,
    Before_Effs_Dispel_Spell_Count = 52,
    Before_Effs_Dispel_Buff_Count = 53,
    Before_Effs_Dispel_Debuff_Count = 54,
    Before_Effs_Dispel_Neutral_Count = 55,
    Reduce_CurHpPer = 56,
    Current_Phase_Turn_Count = 57,
    CasterTurn_Kill_Enemy_Count = 58,
    CasterTurn_Shield_Absorb_Damage = 59,
    Current_Awaken_Exp = 60,
    Current_Character_Level = 61,
    Current_Mark_Count = 62,
}
