/*
 * Drives a town dialog's equipment-gain panel and its rune enchant list. Showing a building makes
 * the panel visible, sets its name from the class table, forces Role mode, then UpdateLevelInfo
 * and UpdateSlots read the building's level table rows and the user's daily quests to draw gauges,
 * per-slot lock, pending or reward states, and upgrade controls. The rune list is rebuilt from
 * each rune group, keeping only runes below the facility's top enchant cap. Selection lives in
 * PendingRune plus each item's IsSelected flag, and hiding the panel clears selectedBuilding and
 * sets panelMode to None.
 */
using PanelMode = TownDlg.TabType;
using System;
using System.Collections.Generic;
using ScrollGrid;

public partial class TownDlg : UIForm
{
	private void RebuildRuneList()
	{
		// Grid rows are removed while listItems still holds the old count, so the grid and the
		// list are emptied together.
		runeGrid.RemoveItems(0, listItems.Count);
		listItems.Clear();
		List<BuildingLevel> list = Singleton<BuildingTable>.Instance.GetLevels(TownFacility.RuneEnchant);
		// The cap comes from the final row of the rune-enchant level table, so it is the top-level
		// value whatever level the building is at now.
		LevelEffect maxEnchant = list[list.Count - 1].Effects.Find((LevelEffect x) => x.Stat == BuildingStat.MaxRuneEnchant);
		foreach (RuneCategory category in Singleton<RuneGroupTable>.Instance.GetAll().Values)
		{
			List<Rune> list2 = Singleton<UserData2>.Instance.GetRuneGroup(category.Id);
			for (int i = 0; i < list2.Count; i++)
			{
				// With a cap of 10, a rune at step 9 is listed and a rune at step 10 is left out.
				if (list2[i].Data.enchantStep < maxEnchant.value)
				{
					RuneEnchantItem item = new RuneEnchantItem(list2[i]);
					listItems.Add(item);
				}
			}
		}
		// Runs before the insert so PendingRune is cleared, every new item starts unselected and
		// the select button is disabled.
		SelectRune(null);
		runeGrid.InsertItems(0, listItems);
		if (listItems.Count > 0)
		{
			runeGrid.JumpToIndex(0);
		}
	}

	public void SelectRune(Rune rune)
	{
		PendingRune = rune;
		for (int i = 0; i < listItems.Count; i++)
		{
			RuneEnchantItem item = listItems[i] as RuneEnchantItem;
			if (rune != null)
			{
				// Items are matched by Data.index, not by object reference, so a different Rune
				// instance with the same index still selects its row.
				item.IsSelected = item.data.Data.index == rune.Data.index;
			}
			else
			{
				item.IsSelected = false;
			}
		}
		runeGrid.UpdateGridItem();
		FindChild<UIButton>(PanelElement.RuneEnchant_Button_RuneEnchantSelect).isEnabled = rune != null;
	}

	private void SetEquipmentGainVisible(bool visible)
	{
		SetVisible(PanelElement.Town_Panel_EquipmentGain, visible);
	}

	private void SetBuildingInfoVisible4(bool visible)
	{
		SetVisible(PanelElement.EquipmentGain_Panel_BuildingInfo, visible);
	}

	private void ShowEquipmentGain(Building building)
	{
		SetEquipmentGainVisible(true);
		SetBuildingInfoVisible4(false);
		BuildingLevel buildingLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.Facility, building.Data.level);
		ClassRecord record = Singleton<ClassTable>.Instance.GetRecord(buildingLevel.Rank);
		SetText(PanelElement.EquipmentGain_Label_BuildingName, record.Text);
		// Mode is reset to Role on every show, so the two lines below always show the Role object
		// and hide the Upgrade one here.
		panelMode = PanelMode.Role;
		SetVisible(PanelElement.EquipmentGain_Object_Role, panelMode == PanelMode.Role);
		SetVisible(PanelElement.EquipmentGain_Object_Upgrade, panelMode == PanelMode.Upgrade);
		UpdateLevelInfo(building);
		UpdateSlots(building);
	}

	private void HideEquipmentGain()
	{
		SetEquipmentGainVisible(false);
		selectedBuilding = null;
		panelMode = PanelMode.None;
	}

	private void UpdateLevelInfo(Building building)
	{
		int count = Singleton<BuildingTable>.Instance.GetLevels(building.Data.Facility).Count;
		// A level at or past the row count counts as max; with 5 rows, level 5 is max.
		bool flag = building.Data.level >= count;
		BuildingLevel buildingLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.Facility, building.Data.level);
		SetSprite(PanelElement.EquipmentGain_Sprite_BuildingImage, buildingLevel.Icon);
		SetVisible(PanelElement.EquipmentGain_Object_NotMaxLevel, !flag);
		SetVisible(PanelElement.EquipmentGain_Object_MaxLevel, flag);
		if (!flag)
		{
			SetText(PanelElement.EquipmentGain_Label_Level, $"{building.Data.level}");
		}
		SetVisible(PanelElement.EquipmentGain_Sprite_RI1CGaugeThumb, !flag);
		SetVisible(PanelElement.EquipmentGain_Sprite_RI2CGaugeThumb, !flag);
		for (int i = 0; i < buildingLevel.EffectCount; i++)
		{
			if (buildingLevel.Effects[i].Stat == BuildingStat.RoleStep)
			{
				SetText(PanelElement.EquipmentGain_Label_RoleInfo1ValueCurrent, $"{buildingLevel.Effects[i].value:n0}");
				// The gauge fills by level over row count; level 3 of 5 rows gives 0.6.
				SetSlider(PanelElement.EquipmentGain_Slider_RoleInfo1Current, (float)buildingLevel.Level / (float)count);
			}
			else if (buildingLevel.Effects[i].Stat == BuildingStat.EquipmentGainSlotNum)
			{
				SetText(PanelElement.EquipmentGain_Label_RoleInfo2ValueCurrent, $"{buildingLevel.Effects[i].value:n0}");
				SetSlider(PanelElement.EquipmentGain_Slider_RoleInfo2Current, (float)buildingLevel.Level / (float)count);
			}
		}
	}

	private void UpdateSlots(Building building)
	{
		int count = Singleton<BuildingTable>.Instance.GetLevels(building.Data.Facility).Count;
		bool flag = building.Data.level >= count;
		BuildingLevel buildingLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.Facility, building.Data.level);
		List<BuildingLevel> list = Singleton<BuildingTable>.Instance.GetLevels(building.Data.Facility);
		// Looping to the final level's slot count draws every slot the facility can ever have, so
		// slots not yet earned still appear, as locked.
		LevelEffect slotEffect = list[list.Count - 1].Effects.Find((LevelEffect x) => x.Stat == BuildingStat.EquipmentGainSlotNum);
		List<DailyQuest> list2 = Singleton<UserData2>.Instance.GetDailyQuests();
		DailyQuest quest = null;
		ItemMatcher reward = null;
		PanelElement lockElement = PanelElement.EquipmentGain_Object_Slot1Lock;
		PanelElement hideElement = PanelElement.EquipmentGain_Object_Slot1Hide;
		PanelElement resultElement = PanelElement.EquipmentGain_Object_Slot1Result;
		PanelElement needLevelElement = PanelElement.EquipmentGain_Label_S1LNeedBuildingLevel;
		PanelElement iconElement = PanelElement.EquipmentGain_Icon_S1RIngredient;
		PanelElement nameElement = PanelElement.EquipmentGain_Label_S1RIngredientName;
		PanelElement valueElement = PanelElement.EquipmentGain_Label_S1RIngredientValue;
		for (int i = 0; i < slotEffect.value; i++)
		{
			lockElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Object_Slot{i + 1}Lock");
			hideElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Object_Slot{i + 1}Hide");
			resultElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Object_Slot{i + 1}Result");
			// A slot is locked when no daily quest exists at its index; with 2 quests and 4 slots,
			// slots 3 and 4 are locked.
			bool flag2 = i >= list2.Count;
			SetVisible(lockElement, flag2);
			SetVisible(hideElement, false);
			SetVisible(resultElement, false);
			if (flag2)
			{
				needLevelElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Label_S{i + 1}LNeedBuildingLevel");
				// Levels are scanned in table order for the first whose slot count exceeds i; for
				// the third slot (i = 2) that is the first level giving 3 or more slots.
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].Effects.Find((LevelEffect x) => x.Stat == BuildingStat.EquipmentGainSlotNum).value > i)
					{
						SetText(needLevelElement, $"LV.{list[j].Level}");
						break;
					}
				}
			}
			else
			{
				quest = list2[i];
				// An unfinished quest shows the Hide object and a finished one shows its reward,
				// so exactly one of the two is visible.
				SetVisible(hideElement, !quest.Data.IsCompleted);
				SetVisible(resultElement, quest.Data.IsCompleted);
				if (quest.Data.IsCompleted)
				{
					iconElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Icon_S{i + 1}RIngredient");
					nameElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Label_S{i + 1}RIngredientName");
					valueElement = UiHelper.ParseEnum<PanelElement>($"EquipmentGain_Label_S{i + 1}RIngredientValue");
					reward = quest.Data.Reward;
					SetSprite(iconElement, UiHelper.GetItemIcon(reward.ItemKind, reward.Id));
					SetText(nameElement, UiHelper.GetItemName(reward.ItemKind, reward.Id));
					// SecondaryId is shown as the reward quantity.
					SetText(valueElement, $"X {reward.SecondaryId}");
				}
			}
		}
		SetVisible(PanelElement.EquipmentGain_Object_NextRoleInfo, false);
		SetVisible(PanelElement.EquipmentGain_Object_UpgradeAble, false);
		SetVisible(PanelElement.EquipmentGain_Object_CCRole, false);
		// At max level the upgrade block is swapped for the max block and the change-content
		// button is disabled.
		SetVisible(PanelElement.EquipmentGain_Object_CCUpgrade, !flag);
		SetVisible(PanelElement.EquipmentGain_Object_CCUpgradeMax, flag);
		FindChild<UIButton>(PanelElement.EquipmentGain_Button_ChangeContent).isEnabled = !flag;
		if (!flag)
		{
			// UpgradeAble was hidden above, so it stays hidden at max level and otherwise shows
			// only when the level's Rewards can be afforded.
			bool flag3 = UiHelper.CanAfford(buildingLevel.Rewards);
			SetVisible(PanelElement.EquipmentGain_Object_UpgradeAble, flag3);
		}
	}
}
