public class TutorialConditionData : IdRow
{
}
