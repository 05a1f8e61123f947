/// <summary>
/// Groups a skill data field with a condition value type and a count.
/// </summary>
public class SlotPair
{
    public SkillDataField Primary;
    public ConditionValueType Secondary;

    public int Count;
}
