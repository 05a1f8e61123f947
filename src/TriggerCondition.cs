/// <summary>
/// One hundred ten consecutive codes from None (0) to 109, grouped by name prefix. S_ conditions
/// fill 2–12, BefEff_ conditions fill 13–37, HP-percentage checks fill 38–43, and AwakenExp
/// conditions fill 44–49, with S_Equal_Role_V at 48. V_N_ conditions fill 50–97 in runs of four:
/// More_Apply, Less_Apply, More_Target, Less_Target, for example 50 to 53. Ally and enemy count
/// checks fill 98–109. Opposite comparisons always sit on adjacent values with the More or Over
/// form first, for example 22 and 23. Code that maps these pairs arithmetically depends on that
/// adjacency.
/// </summary>
public enum TriggerCondition : int {
    None = 0,
    Always = 1,
    S_SeedSkill_V_Apply = 2,
    S_SeedSkill_V_Cant_Apply = 3,
    SeedSkill_Apply_V_Target_S = 4,
    S_SeedSkill_Shot_Die = 5,
    S_SeedSkill_Kill_Any = 6,
    S_CasterTurn_N_More_V_Apply = 7,
    S_CasterTurn_N_Less_V_Apply = 8,
    S_CasterTurn_N_More_V_Target = 9,
    S_CasterTurn_N_Less_V_Target = 10,
    S_V_N_More_Has = 11,
    S_V_N_Less_Has = 12,
    BefEffs_All_Activate = 13,
    BefEff_Activate = 14,
    BefEff_Activate_Target_N_More = 15,
    BefEff_Activate_Target_N_Less = 16,
    BefEff_Deactivate = 17,
    BefEff_Kill_Target = 18,
    BefEff_Kill_Target_N_More = 19,
    BefEff_Kill_Target_N_Less = 20,
    BefEff_Judge_V_Equal = 21,
    BefEff_Cast_Spell_N_More = 22,
    BefEff_Cast_Spell_N_Less = 23,
    BefEff_Cast_Buff_N_More = 24,
    BefEff_Cast_Buff_N_Less = 25,
    BefEff_Cast_Debuff_N_More = 26,
    BefEff_Cast_Debuff_N_Less = 27,
    BefEff_Cast_Neutral_N_More = 28,
    BefEff_Cast_Neutral_N_Less = 29,
    BefEff_Dispel_Spell_N_More = 30,
    BefEff_Dispel_Spell_N_Less = 31,
    BefEff_Dispel_Buff_N_More = 32,
    BefEff_Dispel_Buff_N_Less = 33,
    BefEff_Dispel_Debuff_N_More = 34,
    BefEff_Dispel_Debuff_N_Less = 35,
    BefEff_Dispel_Neutral_N_More = 36,
    BefEff_Dispel_Neutral_N_Less = 37,
    C_CurHp_C_MaxHp_Nper_More = 38,
    C_CurHp_C_MaxHp_Nper_Less = 39,
    C_CurHp_S_CurHp_Nper_More = 40,
    C_CurHp_S_CurHp_Nper_Less = 41,
    S_CurHp_S_MaxHp_Nper_More = 42,
    S_CurHp_S_MaxHp_Nper_Less = 43,
    S_Achieve_N_AwakenExp = 44,
    S_N_AwakenExp_More = 45,
    S_N_AwakenExp_Less = 46,
    S_AwakenExp_Increase = 47,
    S_Equal_Role_V = 48,
    S_AwakenExp_Condition_Activate = 49,
    V_N_More_Has_S_All_Damage_Apply = 50,
    V_N_Less_Has_S_All_Damage_Apply = 51,
    V_N_More_Has_S_All_Damage_Target = 52,
    V_N_Less_Has_S_All_Damage_Target = 53,
    V_N_More_Has_S_Instant_Damage_Apply = 54,
    V_N_Less_Has_S_Instant_Damage_Apply = 55,
    V_N_More_Has_S_Instant_Damage_Target = 56,
    V_N_Less_Has_S_Instant_Damage_Target = 57,
    V_N_More_Has_S_Repeat_Damage_Apply = 58,
    V_N_Less_Has_S_Repeat_Damage_Apply = 59,
    V_N_More_Has_S_Repeat_Damage_Target = 60,
    V_N_Less_Has_S_Repeat_Damage_Target = 61,
    V_N_More_Has_S_After_Damage_Apply = 62,
    V_N_Less_Has_S_After_Damage_Apply = 63,
    V_N_More_Has_S_After_Damage_Target = 64,
    V_N_Less_Has_S_After_Damage_Target = 65,
    V_N_More_Has_S_Spell_Apply = 66,
    V_N_Less_Has_S_Spell_Apply = 67,
    V_N_More_Has_S_Spell_Target = 68,
    V_N_Less_Has_S_Spell_Target = 69,
    V_N_More_Has_S_Buff_Apply = 70,
    V_N_Less_Has_S_Buff_Apply = 71,
    V_N_More_Has_S_Buff_Target = 72,
    V_N_Less_Has_S_Buff_Target = 73,
    V_N_More_Has_S_Debuff_Apply = 74,
    V_N_Less_Has_S_Debuff_Apply = 75,
    V_N_More_Has_S_Debuff_Target = 76,
    V_N_Less_Has_S_Debuff_Target = 77,
    V_N_More_Has_S_Neutral_Apply = 78,
    V_N_Less_Has_S_Neutral_Apply = 79,
    V_N_More_Has_S_Neutral_Target = 80,
    V_N_Less_Has_S_Neutral_Target = 81,
    V_N_More_Has_S_Spell_Dispel_Apply = 82,
    V_N_Less_Has_S_Spell_Dispel_Apply = 83,
    V_N_More_Has_S_Spell_Dispel_Target = 84,
    V_N_Less_Has_S_Spell_Dispel_Target = 85,
    V_N_More_Has_S_Buff_Dispel_Apply = 86,
    V_N_Less_Has_S_Buff_Dispel_Apply = 87,
    V_N_More_Has_S_Buff_Dispel_Target = 88,
    V_N_Less_Has_S_Buff_Dispel_Target = 89,
    V_N_More_Has_S_Debuff_Dispel_Apply = 90,
    V_N_Less_Has_S_Debuff_Dispel_Apply = 91,
    V_N_More_Has_S_Debuff_Dispel_Target = 92,
    V_N_Less_Has_S_Debuff_Dispel_Target = 93,
    V_N_More_Has_S_Neutral_Dispel_Apply = 94,
    V_N_Less_Has_S_Neutral_Dispel_Apply = 95,
    V_N_More_Has_S_Neutral_Dispel_Target = 96,
    V_N_Less_Has_S_Neutral_Dispel_Target = 97,
    Alive_Ally_Count_Enemy_Count_Over = 98,
    Alive_Ally_Count_Enemy_Count_Under = 99,
    Dead_Ally_Count_Enemy_Count_Over = 100,
    Dead_Ally_Count_Enemy_Count_Under = 101,
    Alive_Ally_Count_N_More = 102,
    Alive_Ally_Count_N_Less = 103,
    Dead_Ally_Count_N_More = 104,
    Dead_Ally_Count_N_Less = 105,
    Alive_Enemy_Count_N_More = 106,
    Alive_Enemy_Count_N_Less = 107,
    Dead_Enemy_Count_N_More = 108,
    Dead_Enemy_Count_N_Less = 109,
}
