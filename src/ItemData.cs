/*
 * Pairs a FollowMode with one integer, and every other property is an alias for one of those two
 * fields.
 */
using UnityEngine;

public class ItemData
{
    public FollowMode followMode;
    public int value;
    public FollowMode type { get => followMode; set => followMode = value; }
    /// <summary>
    /// index, Index, Id and SlotIndex all share the single value field.
    /// </summary>
    public int index { get => value; set => this.value = value; }
    public int Index { get => value; set => this.value = value; }
    public int Id => value;
    public int SlotIndex => value;
    public FollowMode Mode { get => followMode; set => followMode = value; }
    public FollowMode SlotType { get => followMode; set => followMode = value; }
    public FollowMode FollowMode => followMode;
}
