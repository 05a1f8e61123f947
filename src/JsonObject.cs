using System.Collections.Generic;
using Json;

/// <summary>
/// A JSON object: keys in the order they were added, each to one node.
/// </summary>
public class JsonObject : Json.JSONNode
{
	private OrderedDictionary<string, Json.JSONNode> nodes = new OrderedDictionary<string, Json.JSONNode>();

	public override Json.JSONNode this[string key]
	{
		get
		{
			Json.JSONNode node;
			return nodes.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
		}
		set { Add(key, value); }
	}

	public override int Count
	{
		get { return nodes.Count; }
	}

	/// <summary>
	/// Replaces the node of an existing key.
	/// </summary>
	public override void Add(string key, Json.JSONNode item)
	{
		nodes[key] = item;
	}

	public override string ToString()
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, Json.JSONNode> pair in nodes)
		{
			parts.Add(Json.JSONNode.Quote(pair.Key) + ":" + pair.Value.ToString());
		}
		return "{" + string.Join(",", parts) + "}";
	}
}
