/// <summary>
/// Holds an upgrade's definition, level and step. CraftingSlotData builds a fresh CraftingSlotInfo
/// from a JSON node's crafting fields.
/// </summary>
public class UpgradeStateData
{
    public SkillFilter Definition;
    public int Level;
    public int upgradeStep;
}

public class CraftingSlotData
{
    public CraftingSlotInfo Data;

    public CraftingSlotData(Json.JSONNode pJsonNode)
    {
        // Init must run first so Data exists before its fields are assigned.
        Init();
        Data.MainType = (CooldownSource)pJsonNode["mainType"].AsInt;
        Data.SubType = pJsonNode["subType"].AsInt;
        Data.Index = pJsonNode["idx"].AsInt;
        Data.slot = pJsonNode["slot"].AsInt;
        // endTime is read as text and parsed to a long, so non-numeric text makes long.Parse
        // throw.
        Data.EndTime = long.Parse(pJsonNode["endTime"].Value);
        Data.NeedTime = pJsonNode["needTime"].AsInt;
    }

    private void Init()
    {
        Data = new CraftingSlotInfo();
    }
}
