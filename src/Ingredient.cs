/// <summary>
/// Builds an IndexCount from a JSON node's "idx" and "value" fields, read as ints.
/// </summary>
public class Ingredient
{
	public IndexCount Data;

	public Ingredient(Json.JSONNode pJsonNode)
	{
		Data = new IndexCount();
		Data.index = pJsonNode["idx"].AsInt;
		Data.count = pJsonNode["value"].AsInt;
	}
}
