/// <summary>
/// Reward object whose constructor takes a JSON node but reads nothing from it.
/// </summary>
public class AccessReward
{
	public AccessReward(Json.JSONNode pJsonNode)
	{
	}
}
