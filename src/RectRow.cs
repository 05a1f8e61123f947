/// <summary>
/// Fills one rectangle row from a table record, reading Id, X, Y, Width and Height from columns 0
/// through 4.
/// </summary>
public class RectRow : IBattleEventListener
{
	public int Id;

	public int X;

	public int Y;

	public int Width;

	public int Height;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out X);
		record.Read(index++, out Y);
		record.Read(index++, out Width);
		record.Read(index++, out Height);
	}
}
