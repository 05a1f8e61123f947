using Xunit;

// The tables store the AI's priority events and targets as numbers; the battle casts them back.
public class StoredValuesTests
{
	[Fact]
	public void AIPriorityGroupsStartWhereTheTablesNumberThem()
	{
		Assert.Equal(AIPriorityEventType.Target_Buff_Count, (AIPriorityEventType)27);
		Assert.Equal(AIPriorityEventType.Ally_Buff_Count, (AIPriorityEventType)54);
		Assert.Equal(AIPriorityEventType.Enemy_Buff_Count, (AIPriorityEventType)81);
		Assert.Equal(TargetSelector.Ally_Highest_ATK, (TargetSelector)37);
	}
}
