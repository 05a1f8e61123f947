public class MessageTable : KeyedTable<MessageTable, MessageData>
{
	private MessageTable()
	{
	}

	protected override int KeyOf(MessageData row) => row.Id;

	public MessageData GetData(int id) => Lookup(id);

	public System.Collections.Generic.Dictionary<int, MessageData> GetAll()
	{
		return records;
	}
}
