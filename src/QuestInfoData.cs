public class QuestInfoData : IdRow
{
}
