public class AttractionLevelData : IdRow
{
}
