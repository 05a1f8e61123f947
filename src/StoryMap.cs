/// <summary>
/// Holds one story row: Id and two texts in columns 0 to 2, then ItemCount at column 3 followed by
/// that many strings.
/// </summary>
public class StoryMap : IBattleEventListener
{
	public int Id;

	public string FirstText;

	public string SecondText;

	public int ItemCount;

	public System.Collections.Generic.List<string> Items;

	public StoryMap()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		Items = new System.Collections.Generic.List<string>();
		string value = string.Empty;
		int column = 0;
		reader.Read(column++, out Id);
		reader.Read(column++, out FirstText);
		reader.Read(column++, out SecondText);
		reader.Read(column++, out ItemCount);
		// An ItemCount of 3 reads columns 4, 5 and 6; zero or negative reads none.
		for (int i = 0; i < ItemCount; i++)
		{
			reader.Read(column++, out value);
			Items.Add(value);
		}
	}
}
