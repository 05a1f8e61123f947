/*
 * Loads a chest definition from a fixed 38-column table row: scalar fields, sixteen skill-id
 * slots, Hp, an extras count and four three-column extra slots. The count fields decide how many
 * slots are kept, not how many are read.
 */
using System.Collections.Generic;

public class ChestInfo : IBattleEventListener
{
	public int Id;
	public string Title;
	public int Cost;
	public int Grade;
	/// <summary>
	/// These read-only aliases return Grade, Name, Name and Hp.
	/// </summary>
	public int group => Grade;
	public string Name;
	public string IconName => Name;
	public string thumbnail => Name;
	public Rarity Category;
	public int Rarity;
	public int SkillCount;
	public List<int> SkillIds;
	public int Hp;
	public int requireTime => Hp;
	public int ExtraCount;
	public List<RewardInfo> Extras;
	
	public ChestInfo()
	{
	}

    public void OnEvent(TableReader.IRecordReader reader  )
	{
        SkillIds = new List<int>();
        Extras = new List<RewardInfo>();

        string str = string.Empty;
		int cardIdx = 0;
		int index = 0;
		reader.Read( index++, out Id );
		reader.Read( index++, out Title );
		reader.Read( index++, out Cost );
		reader.Read( index++, out Grade );
		reader.Read( index++, out Name );
		reader.Read(index++, out str); Category = UiHelper.ParseEnumOrDefault<Rarity>(str);
		reader.Read( index++, out Rarity );
		reader.Read( index++, out SkillCount );
		// All 16 slots are always read, so Hp always comes from column 24; with SkillCount 3, only
		// slots 0 to 2 are kept.
		for(int i = 0; i < 16; i++)
		{
			reader.Read( index++, out cardIdx );
			if(i < SkillCount)
				SkillIds.Add(cardIdx);
		}
		reader.Read( index++, out Hp );
		reader.Read( index++, out ExtraCount );
		// The four extras use columns 26 to 37, and the first ExtraCount of them are kept.
		for(int i = 0; i < 4; i++)
		{
			RewardInfo emo = new RewardInfo();
			reader.Read( index++, out emo.Label );
			reader.Read( index++, out emo.Rank );
			reader.Read( index++, out emo.Score );
			if(i < ExtraCount)
				Extras.Add(emo);
		}
	}
}
