/*
 * Shared numeric limits and counts kept as compile-time constants. Because they are const, code
 * that uses them gets the values copied in when it is built. LevelCapExclusive is 101 while
 * MinLevel is 1, so the range it names runs from 1 to 100.
 */
using UnityEngine;
using PELRINEX.Libs;

public class GameConstants2 {
    public const int MaxRetryCount = 3;
    public const int MaxSlotCount = 9;
    public const int MinIndex = 0;
    public const int FirstIndex = 1;
    public const int RuneSlotCount = 3;
    public const int NoneValue = 0;
    public const int BaseStep = 1;
    public const int TierCount = 3;
    public const int GroupCount = 3;
    public const int MaxPercent = 50;
    public const int DefaultSkinCount = 3;
    public const int MaxStarCount = 5;
    public const int MaxGoldCap = 300000;
    public const int PageSize = 3;
    public const int MaxCount = 9999;
    public const int MaxStackCount = 9999;
    public const int MaxDamage = 99999999;
    public const int MaxScore = 99999999;
    public const int LevelCapExclusive = 101;
    public const int MinLevel = 1;
    public const int MaxAmount = 10000;
}
