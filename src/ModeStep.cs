/*
 * Fills one mode step row from fifteen columns read in a fixed order. Columns 0 to 9 are scalars,
 * and column 1 is parsed into the ContentCategory enum. Columns 10 to 14 hold list text parsed by
 * UiHelper.ParseIntList into RewardIds, EnemyIds, WaveIds, DropIds and ShopIds, in that order.
 */
using System.Collections.Generic;

public class ModeStep : IBattleEventListener
{
	public int Id;
	public ContentCategory Boss;
	public int Width;
	public int Level;
	public int Gold;
	public string Title;
	public int Seconds;
	public string Description;
	public string Icon;
	public string Tag;
	public List<int> RewardIds;
	public List<int> EnemyIds;
	public List<int> WaveIds;
	public List<int> DropIds;
	public List<int> ShopIds;
	/// <summary>
	/// These aliases return the same list instances as the fields they name, not copies, so edits
	/// through either name are shared.
	/// </summary>
	public List<int> RewardTypes => RewardIds;
	public List<int> FirstRewardTypes => WaveIds;
	public List<int> FirstRewardValues => DropIds;
	public List<int> FirstRewardEpisodes => ShopIds;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		RewardIds = new List<int>();
		EnemyIds = new List<int>();
		WaveIds = new List<int>();
		DropIds = new List<int>();
		ShopIds = new List<int>();
		// Scratch buffer reused for every column that must be parsed after reading.
		string text = string.Empty;
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out text);
		Boss = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
		reader.Read(num++, out Width);
		reader.Read(num++, out Level);
		reader.Read(num++, out Gold);
		reader.Read(num++, out Title);
		reader.Read(num++, out Seconds);
		reader.Read(num++, out Description);
		reader.Read(num++, out Icon);
		reader.Read(num++, out Tag);
		// From here each column read is immediately parsed into the list field that follows it.
		reader.Read(num++, out text);
		RewardIds = UiHelper.ParseIntList(text);
		reader.Read(num++, out text);
		EnemyIds = UiHelper.ParseIntList(text);
		reader.Read(num++, out text);
		WaveIds = UiHelper.ParseIntList(text);
		reader.Read(num++, out text);
		DropIds = UiHelper.ParseIntList(text);
		reader.Read(num++, out text);
		ShopIds = UiHelper.ParseIntList(text);
	}
}
