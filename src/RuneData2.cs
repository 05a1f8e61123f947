/*
 * Reads a rune row: twelve scalar columns, then a fixed block of three stat-name and value column
 * pairs. Only the first ValueCount pairs are kept, in parallel lists whose indexes stay aligned.
 */
using System.Collections.Generic;

public class RuneData2 : IBattleEventListener
{
	public int Id;
	public string Name;
	public int Rarity;
	public int Slot;
	public string Description;
	public int RuneGroup;
	public int Tier;
	public int Price;
	public int Power;
	public int Priority;
	public int OptionCount;
	public int ValueCount;
	/// <summary>
	/// These read-only aliases expose existing fields and lists directly, with no copy or separate
	/// storage.
	/// </summary>
	public int StatCount => ValueCount;
	public List<CharacterStat> Effects;
	public List<CharacterStat> StatTypes => Effects;
	public List<int> EffectValues;
	public List<int> StatValues => EffectValues;
	public int EnchantStep => Price;
	public int enchantStep => Price;
	public string IconName => Name;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		Effects = new List<CharacterStat>();
		EffectValues = new List<int>();
		string text = string.Empty;
		int num = 0;
		// num2 is the column cursor; num receives each pair's integer value.
		int num2 = 0;
		reader.Read(num2++, out Id);
		reader.Read(num2++, out Name);
		reader.Read(num2++, out Rarity);
		reader.Read(num2++, out Slot);
		reader.Read(num2++, out Description);
		reader.Read(num2++, out RuneGroup);
		reader.Read(num2++, out Tier);
		reader.Read(num2++, out Price);
		reader.Read(num2++, out Power);
		reader.Read(num2++, out Priority);
		reader.Read(num2++, out OptionCount);
		reader.Read(num2++, out ValueCount);
		// All three pairs are always read, so the cursor always ends after column 17. With
		// ValueCount 2, pairs at columns 12–13 and 14–15 are kept and 16–17 are dropped. With 0 or
		// less, none are kept; with more than 3, all three are kept.
		for (int i = 0; i < 3; i++)
		{
			reader.Read(num2++, out text);
			reader.Read(num2++, out num);
			if (i < ValueCount)
			{
				Effects.Add(UiHelper.ParseEnumOrDefault<CharacterStat>(text));
				EffectValues.Add(num);
			}
		}
	}
}
