using UnityEngine;

/// <summary>
/// Holds one skill slot for combat; priority starts at UnsetValue and slotIndex at -1 until
/// assigned.
/// </summary>
public class CombatSlot
{
    #region Obfuscation Block

    public const int UnsetValue = 999;

    #endregion Obfuscation Block

    public int skillId;
    public int targetIndex;

    public BattleAIManager.CasterGroup aiState;

    public SkillSeedData skillSeed = new SkillSeedData();

    public int priority = UnsetValue;
    public int slotIndex = -1;

    // 슬롯 타입
    public enum SlotKind
    {
        /// <summary>
        /// 동료 게이지 스킬
        /// </summary>
        Companion = 0,

        /// <summary>
        /// 서브 스킬
        /// </summary>
        Sub,
    }
}
