/// <summary>
/// A raw table cell string, as a failed parse reports it.
/// </summary>
public class PelrinexDataString
{
	public string RawString
	{
		get;
		private set;
	}

	public PelrinexDataString(string rawString)
	{
		RawString = rawString;
	}
}
