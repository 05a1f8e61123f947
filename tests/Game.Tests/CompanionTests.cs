using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// Companion management from the lobby: each tab's request, the client's own level-up refusal, and the representative companion.
public class CompanionTests
{
	static string Request(string eventKey) => GS.SentRequests.Select(r => r.JSON).LastOrDefault(j => j.Contains("\"eventKey\":\"" + eventKey + "\""));

	static string Text(string name) => Player.Find(name).GetComponent<UILabel>().text;

	static Companion Owned(int index) => Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, index);

	// Lobby -> Companion, the first card of the list (index 1), Next up to the wanted companion, then the given tab.
	static void OpenTab(int companionIndex, string tabButton)
	{
		StartTests.StartToLobby();
		Player.Tap("Lobby_Button_MenuCompanion");
		Engine.Run(1f);
		Player.Tap("Companion_Item_ListView_0");
		Engine.Run(0.5f);
		for (int i = 1; i < companionIndex; i++)
		{
			Player.Tap("Companion_Button_Next");
			Engine.Run(0.5f);
		}
		Player.Tap(tabButton);
		Engine.Run(0.5f);
	}

	static void TapAndWait(string name)
	{
		Player.Tap(name);
		Engine.Run(2f);
	}

	[Fact]
	public void LevelUpSendsTheRequestAndShowsTheNewLevel()
	{
		OpenTab(1, "Companion_Button_LevelUp");
		Assert.Equal("LV.01", Text("LevelUp_Label_LevelCurrent"));
		TapAndWait("LevelUp_Button_LevelUp");
		Assert.Contains("\"CompanionIndex\":1", Request("TestCompanionLevelUp"));
		Assert.Equal(2, Owned(1).Info.level);
		Assert.Equal("LV.02", Text("LevelUp_Label_LevelCurrent"));
	}

	[Fact]
	public void LevelUpWithoutEnoughMaterialIsRefusedByTheClient()
	{
		OpenTab(3, "Companion_Button_LevelUp");
		TapAndWait("LevelUp_Button_LevelUp");
		Assert.Null(Request("TestCompanionLevelUp"));
		Assert.Equal(1, Owned(3).Info.level);
	}

	[Fact]
	public void EvolutionSendsTheRequestAndRaisesTheGrade()
	{
		OpenTab(1, "Companion_Button_Evolution");
		TapAndWait("Evolution_Button_Evolution");
		Assert.Contains("\"EvolutionCount\":1", Request("TestCompanionEvolution"));
		Assert.Equal(ItemRarity.Rare, Owned(1).Info.grade);
	}

	[Fact]
	public void EquipmentStepSendsTheRequestAndRaisesTheStep()
	{
		OpenTab(1, "Companion_Button_Equipment");
		TapAndWait("Equipment_Button_Equip");
		Assert.Contains("\"EquipStepCount\":1", Request("TestCompanionEquipmentStep"));
		Assert.Equal(1, Owned(1).Equipment.equipStep);
	}

	[Fact]
	public void SkillEnchantSendsTheSelectedSkill()
	{
		OpenTab(1, "Companion_Button_SkillEnchant");
		TapAndWait("SkillEnchant_Button_SkillEnchant");
		Assert.Contains("\"SkillEnchantDataTypeIndex\":0", Request("TestCompanionSkillEnchant"));
		Assert.Equal(1, Owned(1).Skills.Find(s => s.Definition == SkillFilter.NormalSkill).upgradeStep);
	}

	static void EquipFirstRune()
	{
		OpenTab(1, "Companion_Button_Rune");
		TapAndWait("Rune_Button_RuneSlot1");
		TapAndWait("RuneInventory_Button_Equip");
	}

	[Fact]
	public void RuneEquipSendsTheRuneAndSlot()
	{
		EquipFirstRune();
		Assert.Contains("\"RuneSlot\":0", Request("TestCompanionRuneEquip"));
		Assert.Single(Owned(1).Runes);
	}

	[Fact]
	public void RuneUnequipEmptiesTheSlot()
	{
		EquipFirstRune();
		TapAndWait("Rune_Button_RuneSlot1");
		TapAndWait("RuneInfo_Button_Unequip");
		Assert.NotNull(Request("TestCompanionRuneUpequip"));
		Assert.Empty(Owned(1).Runes);
	}

	[Fact]
	public void RuneEnchantRaisesTheEquippedRune()
	{
		EquipFirstRune();
		TapAndWait("Rune_Button_RuneSlot1");
		TapAndWait("RuneInfo_Button_RuneEnchant");
		TapAndWait("RuneEnchant_Button_RuneEnchant");
		Assert.Contains("\"RuneSlot\":0", Request("TestCompanionRuneEnchant"));
		Assert.Equal(1, Owned(1).Runes[0].Data.enchantStep);
	}

	[Fact]
	public void RepresentativeCompanionIsKeptAcrossARestart()
	{
		OpenTab(2, "Companion_Button_Information");
		TapAndWait("Companion_Button_RepresentCompanion");
		TapAndWait("Popup_Button_YNTConfirm");
		Assert.Equal(2, Singleton<UserData2>.Instance.typicalCompanionIndex);

		// A restart: fresh singletons and scene, the same data folder.
		string dataDir = Application.persistentDataPath;
		foreach (System.Type t in typeof(UserData2).Assembly.GetTypes())
			for (System.Type b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(Singleton<>))
					b.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Player.Start("StartScene", dataDir);
		Engine.Run(5f);
		Player.Tap("Title_Button_GoogleLogIn");
		Engine.Run(20f);
		Player.Tap("Notice_Button_Close");
		Engine.Run(1f);
		Player.Tap("Title_Button_Start");
		Engine.Run(5f);
		Assert.Equal(2, Singleton<UserData2>.Instance.typicalCompanionIndex);
	}
}
