/// <summary>
/// Plain data holders. ItemReference pairs a reward type with a table index and exposes both
/// through read-only aliases. ItemMatcher checks its kind against a given type. ValueRange holds
/// current, minimum and maximum integers.
/// </summary>
public class ItemReference : ItemBase
{
    public RewardType GameItemType;
    public int TableIndex;
    public RewardType itemType => GameItemType;
    public int Id => TableIndex;

    public ItemReference(RewardType pGameItemType, int pTableIndex)
    {
        GameItemType = pGameItemType;
        TableIndex = pTableIndex;
    }
}

public class ItemMatcher
{
    public RewardType ItemKind;
    public int Id;
    public int SecondaryId;

    public ItemMatcher()
	{
	}

    public bool IsKind(RewardType pGameItemType)
    {
        // Only ItemKind is compared; Id and SecondaryId play no part in the match.
        return ItemKind.Equals(pGameItemType);
    }
}

public class ValueRange
{
    public int curValue;
    public int minValue;
    public int maxValue;
     
    public bool IsWrapping;

    public ValueRange()
	{
	}
}
