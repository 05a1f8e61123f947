/*
 * Fills one popup message row from a record: Id, Title, a popup type parsed from column 2's text,
 * then Message; Text just returns Message.
 */
using PELRINEX.Libs;

public class MessageData : IBattleEventListener
{
	public int Id;

	public string Title;

	public PELRINEXPopupMessageManager.MessageType PopupType;

	public string Message;

	public string Text => Message;

	public void OnEvent(TableReader.IRecordReader record)
	{
		string empty = string.Empty;
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Title);
		record.Read(index++, out empty);
		PopupType = UiHelper.ParseEnumOrDefault<PELRINEXPopupMessageManager.MessageType>(empty);
		record.Read(index++, out Message);
	}
}
