public class RuneUnequipData : IdRow
{
}
