/*
 * Checks that the text tables load into the shapes the game's code reads: building levels looked
 * up by group and level, companion rows and their skill codes, and currency rows. The first two
 * tests reload the language and resource tables before asserting, because the Singleton tables
 * outlive a single test. The third test passes a table text with one bad cell straight to
 * AssetLoader.
 */
using System;
using Xunit;

// The game's tables are text files under Resources/dapt, loaded by DataTableLoader into Singleton tables.
public class TableTests
{
	[Fact]
	public void ResourceTablesGiveTheRowsTheJobsLookUp()
	{
		DataTableLoader.LoadSystemLanguage();
		DataTableLoader.LoadResourceTables();

		BuildingTable buildings = Singleton<BuildingTable>.Instance;
		BuildingLevel current = buildings.FindByGroupAndLevel(TownFacility.RuneMaking, 1);
		// The level-1 row's Cost is 1, since the group's costs sort as 1, 2, 3. So this asks for
		// level 2, whose row is 302.
		BuildingLevel next = buildings.FindByGroupAndLevel(TownFacility.RuneMaking, current.Cost + 1);
		Assert.Equal(302, next.Id);
		Assert.Equal(BuildingStat.MakingSlotNum, next.Tiers[0].Kind);
		Assert.Equal(3, next.Tiers[0].value);
		Assert.Equal(new[] { 1, 2, 3 }, buildings.GetSortedByGroup(TownFacility.RuneMaking).ConvertAll(x => x.Cost).ToArray());

		CompanionData2 sylva = Singleton<CompanionTable>.Instance.GetById(3);
		Assert.Equal(ElementType.Wood, sylva.Element);
		Assert.Equal(CompanionClass.Priests, sylva.Cost);
		Assert.Equal(1300, sylva.Power);
		Assert.Equal(new[] { 301, 302, 901, 902, 903 }, sylva.Codes.ToArray());
		Assert.Equal(SkillFilter.UltimateSkill, Singleton<SkillTable3>.Instance.GetRecord(302).Offset);
		Assert.Equal("Sylva", Singleton<ClassTable>.Instance.Get(sylva.Category).Text);

		foreach (MoneyData money in Singleton<MoneyDataTable>.Instance.GetRows().Values)
		{
			// Each currency row must be stored under the Id that equals its Reference cast to int.
			Assert.Equal(money.Id, (int)money.Reference);
		}
	}

	[Fact]
	public void TablesLoadedAgainKeepTheirGroupsWhole()
	{
		DataTableLoader.LoadSystemLanguage();
		DataTableLoader.LoadResourceTables();
		int equipment = Singleton<EquipStepTable>.Instance.GetGroup(1).Count, runes = Singleton<RuneTable>.Instance.GetGroup(1).Count;
		// A second load must replace rows, not append them, or each group's count would grow.
		DataTableLoader.LoadResourceTables();
		Assert.Equal(equipment, Singleton<EquipStepTable>.Instance.GetGroup(1).Count);
		Assert.Equal(runes, Singleton<RuneTable>.Instance.GetGroup(1).Count);
	}

	[Fact]
	public void MalformedCellStopsTheRowAtItsOwnParse()
	{
		ElementTable groups = Singleton<ElementTable>.Instance;
		string text = "[Table]\n1,Goblins,True,0,0,1,1,1\n2,Orcs,Yes,0,0,1,1,1\n";

		// Row 1's True parses but row 2's Yes does not. The throw must leave row 1 stored and row
		// 2 absent.
		Assert.Throws<FormatException>(() => AssetLoader.TryLoadTableText(text, groups, () => new ClassLevelTable()));
		Assert.Single(groups.AllRows());
		Assert.Equal("Goblins", groups.Get(1).Label);
	}
}
