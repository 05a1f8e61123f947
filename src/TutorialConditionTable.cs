public class TutorialConditionTable : KeyedTable<TutorialConditionTable, TutorialConditionData>
{
	private TutorialConditionTable()
	{
	}

	protected override int KeyOf(TutorialConditionData row) => row.Id;
}
