/*
 * Fills one system popup row from a record: Id, Title, a popup type parsed from the text in column
 * 2, then Message, which Text also returns.
 */
using PELRINEX.Libs;

public class SystemMessageData : IBattleEventListener
{
	public int Id;

	public string Title;

	public PELRINEXSystemPopupManager.SystemPopupType SystemPopupType;

	public string Message;

	public string Text => Message;

	public void OnEvent(TableReader.IRecordReader record)
	{
		string empty = string.Empty;
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Title);
		record.Read(index++, out empty);
		SystemPopupType = UiHelper.ParseEnumOrDefault<PELRINEXSystemPopupManager.SystemPopupType>(empty);
		record.Read(index++, out Message);
	}
}
