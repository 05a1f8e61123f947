/// <summary>
/// Fills a RuneShopData from a JSON node's idx, slot and buy fields.
/// </summary>
public class RuneShop
{
    public RuneShopData Data;

    public RuneShop(Json.JSONNode jsonNode)
    {
        InitData();
        Data.index = jsonNode["idx"].AsInt;
        Data.slot = jsonNode["slot"].AsInt;
        Data.bought = jsonNode["buy"].AsBool;
    }

    private void InitData()
    {
        Data = new RuneShopData();
    }
}
