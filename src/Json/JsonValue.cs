namespace Json
{
	/// <summary>
	/// A string, number, true, false or null, kept as its text.
	/// </summary>
	public class JsonValue : JSONNode
	{
		private string text;

		private bool isString;

		public JsonValue(string text, bool isString)
		{
			this.text = text;
			this.isString = isString;
		}

		public override string Value
		{
			get { return text; }
		}

		public override string ToString()
		{
			return isString ? Quote(text ?? string.Empty) : text;
		}
	}
}
