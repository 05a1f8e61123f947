/*
 * Builds a PrimaryRow from one table row. Six scalar columns come first, then exactly two reward
 * triples, and only the first EntryCount triples are kept as Choices.
 */
using System.Collections.Generic;
public class PrimaryRow : IBattleEventListener
{
	public int Id;

	public UnlockRequirement Reference;

	public int Amount;

	public int Slots;

	public string Label;

	public int EntryCount;

	public List<ItemMatcher> Choices;

	public void OnEvent(TableReader.IRecordReader row)
	{
		Choices = new List<ItemMatcher>();
		string text = string.Empty;
		int current = 0;
		row.Read(current++, out Id);
		row.Read(current++, out text);
		Reference = UiHelper.ParseEnumOrDefault<UnlockRequirement>(text);
		row.Read(current++, out Amount);
		row.Read(current++, out Slots);
		row.Read(current++, out Label);
		row.Read(current++, out EntryCount);
		// Both triples (columns 6–11) are always read. For example, EntryCount 1 keeps only the
		// first, and EntryCount 0 leaves Choices empty.
		for (int i = 0; i < 2; i++)
		{
			ItemMatcher matcher = new ItemMatcher();
			row.Read(current++, out text);
			matcher.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			row.Read(current++, out matcher.Id);
			row.Read(current++, out matcher.SecondaryId);
			if (i < EntryCount)
			{
				Choices.Add(matcher);
			}
		}
	}
}
