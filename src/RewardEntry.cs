/*
 * Plain pair of a game mode and an amount for one reward.
 */
using UnityEngine;

public class RewardEntry
{
    public GameMode gameMode;
    public int amount;
}
