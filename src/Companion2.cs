/// <summary>
/// Holds one table row of eight columns that OnEvent fills in order, from column 0 to column 7;
/// iIdxNum exposes Id as the row's key.
/// </summary>
public class Companion2 :
    IBattleEventListener
{
    public int Id;
    public string Name;
    public int Group;
    public int Sort;
    public int Flags;
    public int Extra;
    public string Text;
    public string Description;
    public int iIdxNum => Id;
    public Companion2()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        // The counter advances after each read, so the field order must match the table's column
        // order.
        int column = 0;

        reader.Read(column++, out Id);
        reader.Read(column++, out Name);
        reader.Read(column++, out Group);
        reader.Read(column++, out Sort);
        reader.Read(column++, out Flags);
        reader.Read(column++, out Extra);
        reader.Read(column++, out Text);
        reader.Read(column++, out Description);
    }
}
