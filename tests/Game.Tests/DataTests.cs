/*
 * Two data-loading checks. A JSON document is parsed, printed and parsed again, and both trees
 * must give the same values and the same text. A text table is read into the shared ScriptTable
 * singleton, where each row's first column is the key and the rest are its values.
 */
using Xunit;

// Player data comes from the server as JSON; tables and managers live in Singleton instances.
public class DataTests
{
	[Fact]
	public void PlayerDataSurvivesParseAndToString()
	{
		// The name holds escaped quotes and a newline, and the skill chain nests three levels
		// deep. An empty array and an empty object sit beside a null, so the round trip covers
		// escapes, depth, empties and literals.
		string text = "{\"user\":{\"name\":\"Kim \\\"K\\\"\\n\",\"level\":12,\"exp\":3.5,\"auto\":true,\"rotation\":null},"
			+ "\"companion\":[{\"idx\":101,\"skill\":{\"upgrade\":[{\"type\":1,\"step\":-2}]}},{\"idx\":102}],\"empty\":[],\"none\":{}}";
		Json.JSONNode first = JsonParser.Parse(text);
		Json.JSONNode second = JsonParser.Parse(first.ToString());
		foreach (Json.JSONNode node in new[] { first, second })
		{
			Assert.Equal("Kim \"K\"\n", (string)node["user"]["name"]);
			Assert.Equal(12, node["user"]["level"].AsInt);
			Assert.Equal(3.5f, node["user"]["exp"].AsFloat);
			Assert.True(node["user"]["auto"].AsBool);
			// A JSON null reads back here as the text "null" through Value, not as a missing node.
			Assert.Equal("null", node["user"]["rotation"].Value);
			JsonArray companions = node["companion"].AsArray;
			Assert.Equal(2, companions.Count);
			Assert.Equal(102, companions[1]["idx"].AsInt);
			Assert.Equal(-2, companions[0]["skill"]["upgrade"][0]["step"].AsInt);
			Assert.Equal(0, node["empty"].AsArray.Count);
			Assert.Equal(0, node["none"].Count);
			// A missing key compares equal to null yet still answers AsInt with 0, so lookups on
			// absent fields need no guard.
			Assert.True(node["user"]["missing"] == null);
			Assert.Equal(0, node["user"]["missing"].AsInt);
		}
		Assert.Equal(first.ToString(), second.ToString());
	}

	[Fact]
	public void SingletonTableIsOneInstanceFilledFromText()
	{
		TableReader reader = new TableReader();
		// Row 7 has an empty fourth field. The expected 1,2,0,4,5 shows the key column dropped and
		// the empty field read as 0.
		Assert.True(reader.InitReaderFromText("[Table]\r\n7,1,2,,4,5\r\n8,9,9,9,9,9\r\n"));
		// The singleton is static and outlives a single test, so it is emptied first and the count
		// of 2 covers only these rows.
		Singleton<ScriptTable>.Instance.Clear();
		Assert.True(ScriptTable.LoadFromTable(reader, Singleton<ScriptTable>.Instance, () => new IntListRecord()));
		Assert.Same(Singleton<ScriptTable>.Instance, Singleton<ScriptTable>.Instance);
		Assert.Equal(new[] { 1, 2, 0, 4, 5 }, Singleton<ScriptTable>.Instance.GetEntry(7).Values);
		Assert.Equal(2, Singleton<ScriptTable>.Instance.GetEntries().Count);
	}
}
