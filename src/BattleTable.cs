/*
 * Turns one table row into a test battle setup: an id, a name and a list of companion entries, all
 * read in strict column order through one running field index. Count decides how many companion
 * blocks follow, and each block takes 24 columns, so a row with Count 2 is read over 3 + 48 = 51
 * columns.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleTable : IBattleEventListener
{
	public Int32 Id;

	public String Name;

	//TestData count
	public Int32 Count;

	//Data
	public List<TestSkillScene.TestCompanionData> CompanionData;
	public List<TestSkillScene.TestCompanionData> companionDataList => CompanionData;

	public void OnEvent(TableReader.IRecordReader row)
	{
		// A fresh list is made on each call, so reading a second row into the same object replaces
		// the earlier companions instead of adding to them.
		CompanionData = new List<TestSkillScene.TestCompanionData>();

		String tmpString = String.Empty;

		Int32 FieldIndex = 0;
		row.GetField(FieldIndex++, out Id);
		row.GetField(FieldIndex++, out Name);
		row.GetField(FieldIndex++, out Count);

		for (Int32 i = 0; i < Count; ++i)
		{
			TestSkillScene.TestCompanionData tmpTestData = new TestSkillScene.TestCompanionData();
			CompanionData.Add(tmpTestData);

			row.GetField(FieldIndex++, out tmpTestData.companionIndex);
			row.GetField(FieldIndex++, out tmpString);
			tmpTestData.companionGradeType = UiHelper.ParseEnumOrDefault<ItemRarity>(tmpString);
			row.GetField(FieldIndex++, out tmpTestData.companionLevel);
			row.GetField(FieldIndex++, out tmpTestData.companionSpeed);

			row.GetField(FieldIndex++, out tmpTestData.statData.maxHP);
			row.GetField(FieldIndex++, out tmpTestData.statData.atk);
			row.GetField(FieldIndex++, out tmpTestData.statData.critical);
			row.GetField(FieldIndex++, out tmpTestData.statData.criticalDamage);
			row.GetField(FieldIndex++, out tmpTestData.statData.defence);
			row.GetField(FieldIndex++, out tmpTestData.statData.damageReduce);
			row.GetField(FieldIndex++, out tmpTestData.statData.infect);
			row.GetField(FieldIndex++, out tmpTestData.statData.resist);

			// Every companion reads exactly six skill slots of two columns each, level then
			// upgrade step, whatever the data holds.
			for (Int32 j = 0; j < 6; ++j)
			{
				UpgradeStateData skillInfo = new UpgradeStateData();
				tmpTestData.skillDataList.Add(skillInfo);
				row.GetField(FieldIndex++, out skillInfo.Level);
				row.GetField(FieldIndex++, out skillInfo.upgradeStep);
			}
		}
	}
}
