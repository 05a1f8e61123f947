/*
 * Parses one stage row of 15 positional columns into public fields; two columns are enum names
 * parsed from text and one is read as a Vector2.
 */
using System;
using UnityEngine;

public class StageInfoRow : IBattleEventListener
{
	public int Id;
	public string Name;
	public int TutorialGroup;
	public int Rank;
	public TutorialStep Map;
	public MenuScene Sound;
	public int Duration;
	public Vector2 SpawnPosition;
	public String Title;
	public String Description;
	public string Icon;
	public int Difficulty;
	public string Tag;
	public int Reward;
	public int Order;

	public StageInfoRow()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		String tempString = string.Empty;

		// Order: 0 Id, 1 Name, 2 TutorialGroup, 3 Rank, 4 Map and 5 Sound as enum names, 6
		// Duration, 7 SpawnPosition, 8 Title, 9 Description, 10 Icon, 11 Difficulty, 12 Tag, 13
		// Reward, 14 Order.
		int tempArrayIndex = 0;
		reader.Read(tempArrayIndex++, out Id);
		reader.Read(tempArrayIndex++, out Name);
		reader.Read(tempArrayIndex++, out TutorialGroup);
		reader.Read(tempArrayIndex++, out Rank);
		reader.Read(tempArrayIndex++, out tempString);
		Map = UiHelper.ParseEnumOrDefault<TutorialStep>(tempString);
		reader.Read(tempArrayIndex++, out tempString);
		Sound = UiHelper.ParseEnumOrDefault<MenuScene>(tempString);
		reader.Read(tempArrayIndex++, out Duration);
		// SpawnPosition uses the reader's Vector2 overload and takes a single column index.
		reader.Read(tempArrayIndex++, out SpawnPosition);
		reader.Read(tempArrayIndex++, out Title);
		reader.Read(tempArrayIndex++, out Description);
		reader.Read(tempArrayIndex++, out Icon);
		reader.Read(tempArrayIndex++, out Difficulty);
		reader.Read(tempArrayIndex++, out Tag);
		reader.Read(tempArrayIndex++, out Reward);
		reader.Read(tempArrayIndex++, out Order);
	}
}
