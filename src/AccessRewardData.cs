/// <summary>
/// Row for the access reward table; it adds no fields to IdRow.
/// </summary>
public class AccessRewardData : IdRow
{
}
