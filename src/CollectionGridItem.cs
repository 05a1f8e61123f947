/// <summary>
/// Wraps a companion row as an ItemBase for the collection list grid.
/// </summary>
public class CollectionGridItem : ItemBase
{
    public CompanionData2 data;

    public CollectionGridItem(CompanionData2 pData)
    {
        data = pData;
    }
}
