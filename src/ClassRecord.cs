/// <summary>
/// One text of the ClassFile language table: an id and its text.
/// </summary>
public class ClassRecord : IBattleEventListener
{
	/// <summary>
	/// Filled from column 0 of a table record.
	/// </summary>
	public int Id;

	public string Text;

	/// <summary>
	/// Every string property below returns Text; none has storage of its own.
	/// </summary>
	public string Name => Text;
	public string name => Text;
	public string description => Text;
	public string Description => Text;
	public string DisplayName => Text;
	public string text => Text;
	public string runeName => Text;
	public string displayName => Text;
	public string className => Text;
	public string Title => Text;
	public string TimerTypeName => Text;
	public string ItemName => Text;
	public string CompanionClassName => Text;
	public string CardName => Text;

	/// <summary>
	/// The index goes up after each read, so column 0 goes to Id and column 1 goes to Text, in that
	/// order.
	/// </summary>
	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Text);
	}
}
