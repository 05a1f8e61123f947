/*
 * Plain data holders for rewards, counts, states, bounded values and timed slots, plus a purchase
 * limit that can report whether buying is allowed.
 */
using UnityEngine;

public class RewardSlot
{
    public int index;
    public bool reward;
}

public class CountPair
{
    public int Current;
    public int Total;
}

public class StateRecord
{
    public int Id;
    public int state;
}

public class RangedValue
{
    public int curValue;
    public int minValue;
    public int maxValue;
    public bool IsCapped;
}

public class PurchaseLimit
{
    public int ProductId;
    public int maxBuyCount;
    public int curBuyCount;
    public long time;

    public bool CanBuy()
    {
        // A maxBuyCount of 0 means no limit. With a max of 3, counts 0 to 2 allow a purchase and a
        // count of 3 blocks it.
        if (maxBuyCount != 0 && curBuyCount == maxBuyCount)
        {
            return false;
        }
        return true;
    }
}

public class TimedSlot
{
    public int Id;
    public PopupKind Target;
    public int Count;
    public long time;
}
