using UnityEngine;

/// <summary>
/// Pairs a follow mode with an integer value; no range is enforced.
/// </summary>
public class ItemData
{
    public FollowMode followMode;
    public int value;
}
