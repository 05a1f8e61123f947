/// <summary>
/// Adds no members of its own; a battle speech row is just an IdRow.
/// </summary>
public class BattleSpeechData : IdRow
{
}
