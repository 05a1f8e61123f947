/// <summary>
/// Fills a rune row from nine columns read in fixed order, from Id through Cost. actionViewId
/// returns EffectType and openStep returns Tier, so they change whenever those fields change.
/// </summary>
public class RuneItem : IBattleEventListener
{
    public int Id;
    public int Tier;
    public int Grade;
    public string Description;
    public int RuneGroup;
    public int EffectType;
    public int EffectValue;
    public int Repeat;
    public int Cost;
    public int actionViewId => EffectType;
    public int openStep => Tier;

    public void OnEvent(TableReader.IRecordReader record)
    {
        int index = 0;
        record.Read(index++, out Id);
        record.Read(index++, out Tier);
        record.Read(index++, out Grade);
        record.Read(index++, out Description);
        record.Read(index++, out RuneGroup);
        record.Read(index++, out EffectType);
        record.Read(index++, out EffectValue);
        record.Read(index++, out Repeat);
        record.Read(index++, out Cost);
    }
}
