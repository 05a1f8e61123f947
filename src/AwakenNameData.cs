/// <summary>
/// Row with Id from column 0 and Name from column 1; the three text properties all return Name.
/// </summary>
public class AwakenNameData : IBattleEventListener
{
	public int Id;

	public string Name;
	public string Text => Name;
	public string nameGrammer => Name;
	public string text => Name;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		int index = 0;
		reader.Read(index++, out this.Id);
		reader.Read(index++, out this.Name);
	}

}
