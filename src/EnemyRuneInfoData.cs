/// <summary>
/// Adds no members of its own; an enemy rune info row is just an IdRow.
/// </summary>
public class EnemyRuneInfoData : IdRow
{
}
