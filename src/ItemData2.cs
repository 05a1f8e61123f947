/*
 * Fills one item record from a table row: five fixed columns, a skill count, then five slots of
 * three columns each (reward kind, id, secondary id).
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemData2 : IBattleEventListener
{
	/// <summary>식별자  PK</summary> 
	public int        Id;
	public string     Name;
	public int        Power;
	public int        Rarity;
	public string     AssetPath;
	/// <summary>리스트의 수</summary> 
	public int        SkillCount;
	/// <summary>리스트</summary> 
	public List<ItemMatcher> Skills;

	public void OnEvent(TableReader.IRecordReader row)
	{
		Skills = new List<ItemMatcher>();
		var value = string.Empty;

		var column = 0;
		// PK
		row.Read(column++, out Id);
		row.Read(column++, out Name);
		row.Read(column++, out Power);
		row.Read(column++, out Rarity);
		row.Read(column++, out AssetPath);

		row.Read(column++, out SkillCount);
		for (int i = 0; i < 5; i++)
		{
			ItemMatcher matcher = new ItemMatcher();
			row.Read(column++, out value);
			matcher.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(value);

			row.Read(column++, out matcher.Id);
			row.Read(column++, out matcher.SecondaryId);

			// Every slot is read, so the column index always advances by 15. Only the first
			// SkillCount slots are kept, so a count of 2 keeps slots 0 and 1.
			if (i < SkillCount)
				Skills.Add(matcher);
		}
	}
}
