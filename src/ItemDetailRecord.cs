/// <summary>
/// Fills an item detail row from one record, reading seven columns in fixed order: Id, Tag, Grade,
/// Tier, Amount, Icon, Text.
/// </summary>
public class ItemDetailRecord : IBattleEventListener
{
    public int Id;
    public int Tag;
    public int Grade;
    public int Tier;
    public int Amount;
    public string Icon;
    public string Text;

    public void OnEvent(TableReader.IRecordReader record)
    {
        int index = 0;
        record.Read(index++, out Id);
        record.Read(index++, out Tag);
        record.Read(index++, out Grade);
        record.Read(index++, out Tier);
        record.Read(index++, out Amount);
        record.Read(index++, out Icon);
        record.Read(index++, out Text);
    }
}
