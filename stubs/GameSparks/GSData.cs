// Stand-in for GameSparks' GSData, GSObject and GSRequestData: JSON objects held in memory.
using System.Text.Encodings.Web;
using System.Text.Json;
using N = System.Text.Json.Nodes;

namespace GameSparks.Core
{
	public class GSData
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal readonly N.JsonObject Node;

		internal GSData(N.JsonObject node)
		{
			Node = node ?? new N.JsonObject();
		}

		public string JSON => Node.ToJsonString(Options);

		public GSData GetGSData(string key) => Node[key] is N.JsonObject o ? new GSData(o) : null;

		internal string Get(string key) => Node[key] is N.JsonValue v && v.TryGetValue(out string s) ? s : null;

		// A value as it stands inside an answer file: strings escaped without their quotes, others as JSON.
		internal static string Inline(N.JsonNode node)
		{
			string json = node == null ? "null" : node.ToJsonString(Options);
			return node is N.JsonValue v && v.GetValueKind() == JsonValueKind.String ? json.Substring(1, json.Length - 2) : json;
		}
	}

	public class GSObject : GSData
	{
		internal GSObject(N.JsonObject node) : base(node)
		{
		}
	}

	public class GSRequestData : GSData
	{
		public GSRequestData() : base(null)
		{
		}

		public GSRequestData AddString(string key, string value)
		{
			Node[key] = value;
			return this;
		}

		public GSRequestData AddNumber(string key, long value)
		{
			Node[key] = value;
			return this;
		}
	}
}
