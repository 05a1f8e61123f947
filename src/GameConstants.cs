/// <summary>
/// Shared compile-time constants. C# copies const values into each assembly that uses them, so
/// after changing one, those assemblies must be rebuilt.
/// </summary>
public class GameConstants
{
	public const int		MaxItemCount		= 10000;
	public const int		PercentScale		= 100;
	public const int		SlotLimit	= 50;
	public const int		TeamSize		= 50;
	public const int		MaxDeckSize		= 6;
	public const int		MaxEquipSlots	= 3;
	public const int		MaxRuneLevel		= 5;
	public const float		DropChance	= 0.25f;
	public const int		MaxLevel		= 100;
	public const int		TimeLimitMs		= 600000;
}
