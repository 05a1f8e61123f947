/// <summary>
/// Wraps a RuneData built from a rune table row or from a JSON node; the JSON path reads idx, value
/// and slot, then takes group and enchant step from the rune table.
/// </summary>
public class Rune
{
    public RuneData Data;
    public RuneData info => Data;

    public Rune(RuneData2 runeData)
    {
        InitData();
        Data.index = runeData.Id;
        Data.group = runeData.RuneGroup;
        Data.enchantStep = runeData.EnchantStep;
    }

    public Rune(Json.JSONNode jsonNode)
    {
        InitData();
        Data.index = jsonNode["idx"].AsInt;
        Data.count = jsonNode["value"].AsInt;
        Data.slot = jsonNode["slot"].AsInt;
        RuneData2 tableData = Singleton<RuneTable>.Instance.Get(Data.index);
        Data.group = tableData.RuneGroup;
        Data.enchantStep = tableData.EnchantStep;
    }

    private void InitData()
    {
        Data = new RuneData();
    }
}
