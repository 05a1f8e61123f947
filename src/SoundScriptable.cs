/*
 * ScriptableObject asset storing background and battle music sound ids, each with an alternate id.
 */
using UnityEngine;

public class SoundScriptable:ScriptableObject
{
    [Header("[BGM]")]
    public int BgmSoundId;
    public int BgmAlternateId;

    [Header("[Battle]")]
    public int BattleSoundId;
    public int BattleAlternateId;
}
