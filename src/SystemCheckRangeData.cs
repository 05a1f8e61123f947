public class SystemCheckRangeData : IdRow
{
}
