namespace Json
{
	/// <summary>
	/// What a missing key or index reads as: it reads as "" and 0, and writing into it adds a new
	/// object (or, by int index, array) to its parent under the missing key.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode parent;

		private string key;

		public JSONLazyCreator(JSONNode parent, string key = null)
		{
			this.parent = parent;
			this.key = key;
		}

		public override JSONNode this[int index]
		{
			set { Create(new JsonArray()).Add(null, value); }
		}

		public override JSONNode this[string key]
		{
			set { Create(new JsonObject()).Add(key, value); }
		}

		public override void Add(string key, JSONNode item)
		{
			Create(new JsonObject()).Add(key, item);
		}

		public override JsonArray AsArray
		{
			get { return (JsonArray)Create(new JsonArray()); }
		}

		private JSONNode Create(JSONNode node)
		{
			parent.Add(key, node);
			return node;
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
