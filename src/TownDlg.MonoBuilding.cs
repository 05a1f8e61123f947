/*
 * Drives the rune-making screen of the town dialog by filling panel elements from building level
 * tables and the player's saved data. RefreshMakingSlots draws each crafting slot as locked,
 * empty, in progress or finished, and shows either the upgrade button or the max-level marker.
 * RefreshUpgradePanel3 shows the next level's stat gains, ingredients and currency cost. It and
 * RefreshMakingSlots toggle the same CCRole, CCUpgrade, CCUpgradeMax and UpgradeAble objects in
 * opposite ways, so whichever ran last decides which view is visible. RefreshUpgradeList and
 * ShowSlots clear and rebuild their scroll grids from table data, keeping the grid and its backing
 * list in step.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public partial class TownDlg : UIForm
{
    void RefreshMakingSlots(Building building)
    {
        // The number of level entries counts as the top level, so a building whose level has
        // reached that count is treated as fully upgraded.
        int max_level_cc = Singleton<BuildingTable>.Instance.GetLevelList(building.data.level_data_key).Count;
        bool isMaxLevelCC = building.data.level >= max_level_cc;
        BuildingLevel levelData = Singleton<BuildingTable>.Instance.GetLevel(building.data.level_data_key, building.data.level);
        List<BuildingLevel> dataList = Singleton<BuildingTable>.Instance.GetLevelList(building.data.level_data_key);
        // The slot count of the last level entry sets how many slot widgets are drawn, including
        // ones still locked at the current level.
        int unlockSlot = dataList[dataList.Count - 1].dataValue.Find(x => x.type == BuildingStat.MakingSlotNum).value;
        // The slot count of the current level sets how many of those slots are usable now.
        int increaseSlot = levelData.dataValue.Find(x => x.type == BuildingStat.MakingSlotNum).value;
        PanelElement objCCEmpty = PanelElement.RuneMaking_Object_SlotEmpty1;
        PanelElement objCCLock = PanelElement.RuneMaking_Object_SlotLock1;
        PanelElement objMEnum = PanelElement.RuneMaking_Object_Making1;
        PanelElement objMCEnum = PanelElement.RuneMaking_Object_MakingComplete1;
        PanelElement labelUnlockLevelEnum = PanelElement.RuneMaking_Label_NeedBuildingLevel1;
        PanelElement labelMExpProductEnum = PanelElement.RuneMaking_Label_M1SlotRuneName;
        PanelElement labelMCRuneExpEnum = PanelElement.RuneMaking_Label_MC1SlotRuneName;
        PanelElement labelProductTimeLeftEnum = PanelElement.RuneMaking_Label_M1TimeLeft;
        RuneItem dataProductionLevel = null;
        for (int i = 0; i < unlockSlot; i++)
        {
            // Panel elements are resolved by building their enum names from the one-based slot
            // number, so slot i uses the elements ending in i + 1.
            objCCEmpty = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Object_SlotEmpty{0}", i + 1));
            objCCLock = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Object_SlotLock{0}", i + 1));
            objMEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Object_Making{0}", i + 1));
            objMCEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Object_MakingComplete{0}", i + 1));

            // Example: current level allows 2 slots and the last level 4, so slots 0 and 1 are
            // unlocked and slots 2 and 3 are locked.
            bool isUnlock = i < increaseSlot;
            SetObjEnable(objCCLock, !isUnlock);
            if (isUnlock)
            {
                // Asks the saved crafting data for slot i; null means nothing is being made there,
                // which shows the empty-slot object.
                CraftingSlotData dataM = Singleton<UserData2>.Instance.GetOneMakingData(
                    CooldownSource.Making, 0, i);
                SetObjEnable(objCCEmpty, dataM == null);
                // The making and complete objects are hidden first, so when the slot is empty both
                // stay hidden.
                SetObjEnable(objMEnum, false);
                SetObjEnable(objMCEnum, false);
                if (dataM != null)
                {
                    dataProductionLevel = Singleton<ItemRepository>.Instance.GetData(dataM.Data.data_key);
                    // The item's grade selects the ClassTable record whose rune name is shown on
                    // both the in-progress and the completed label.
                    ClassRecord dataRuneExp = Singleton<ClassTable>.Instance.GetData(dataProductionLevel.Grade);

                    labelMExpProductEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_M{0}SlotRuneName", i + 1));
                    labelMCRuneExpEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_MC{0}SlotRuneName", i + 1));
                    labelMExpProductEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_M{0}SlotRuneName", i + 1));
                    labelMCRuneExpEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_MC{0}SlotRuneName", i + 1));
                    SetText(labelMExpProductEnum, dataRuneExp.runeName);
                    SetText(labelMCRuneExpEnum, dataRuneExp.runeName);

                    // A positive remaining time shows the in-progress object with a countdown;
                    // zero or negative shows the completed object.
                    TimeSpan timeLeft = UserData2.GetMakingLeftTime(dataM.Data.finishTime);
                    SetObjEnable(objMEnum, timeLeft.TotalMilliseconds > 0);
                    SetObjEnable(objMCEnum, timeLeft.TotalMilliseconds <= 0);
                    if (timeLeft.TotalMilliseconds > 0)
                    {
                        // The countdown label is chosen from the slot number stored in the
                        // crafting data, not from the loop index.
                        labelProductTimeLeftEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_M{0}TimeLeft", dataM.Data.slot + 1));
                        SetText(labelProductTimeLeftEnum, UiHelper.FormatTimeSpan(timeLeft));
                    }
                }
            }
            else
            {
                SetObjEnable(objCCEmpty, false);
                SetObjEnable(objMEnum, false);
                SetObjEnable(objMCEnum, false);
                labelUnlockLevelEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_NeedBuildingLevel{0}", i + 1));
                BuildingLevel unlockLevelData = null;
                // Scans only levels above the current one for the first whose slot count exceeds
                // i, and shows that level's required building level. If no level qualifies, the
                // label keeps its earlier text.
                for (int index = building.data.level + 1; index <= max_level_cc; index++)
                {
                    unlockLevelData = Singleton<BuildingTable>.Instance.GetLevel(building.data.level_data_key, index);
                    // Example: for locked slot i = 2, the first level offering 3 or more slots is
                    // the one reported.
                    if (unlockLevelData.dataValue.Find(x => x.type == BuildingStat.MakingSlotNum).value > i)
                    {
                        SetText(labelUnlockLevelEnum, string.Format("Lv.{0}", unlockLevelData.need_building_level));
                        break;
                    }
                }
            }
        }
        // These three objects belong to the upgrade detail view and are hidden while the slot view
        // is shown.
        SetObjEnable(PanelElement.RuneMaking_Object_NextRoleInfo, false);
        SetObjEnable(PanelElement.RuneMaking_Object_UpgradeAble, false);
        SetObjEnable(PanelElement.RuneMaking_Object_CCRole, false);
        SetObjEnable(PanelElement.RuneMaking_Object_CCUpgrade, !isMaxLevelCC);
        SetObjEnable(PanelElement.RuneMaking_Object_CCUpgradeMax, isMaxLevelCC);
        // At max level the change-content button is disabled as well as the upgrade object being
        // swapped for the max marker.
        FindChild<UIButton>(PanelElement.RuneMaking_Button_ChangeContent).isEnabled = !isMaxLevelCC;
        if (!isMaxLevelCC)
        {
            // The upgrade-available marker also depends on the current level's category passing
            // CanUpgradeBuilding.
            bool isUpdateAble = UiHelper.CanUpgradeBuilding(levelData.Category);
            SetObjEnable(PanelElement.RuneMaking_Object_UpgradeAble, isUpdateAble);
        }
    }

    void RefreshUpgradePanel3(Building building)
    {
        int max_level = Singleton<BuildingTable>.Instance.GetLevelList(
            building.data.level_data_key).Count;
        BuildingLevel currentLevelData = Singleton<BuildingTable>.Instance.GetLevel(
                building.data.level_data_key, building.data.level);
        // Reads the entry for level + 1, so this panel relies on a next level existing.
        BuildingLevel nextLevelData = Singleton<BuildingTable>.Instance.GetLevel(
                building.data.level_data_key, building.data.level + 1);
        SetText(PanelElement.RuneMaking_Label_UpgradeCurrentLevel, string.Format("{0}", currentLevelData.need_building_level));
        SetText(PanelElement.RuneMaking_Label_UpgradeNextLevel, string.Format("{0}", nextLevelData.need_building_level));
        SetObjEnable(PanelElement.RuneMaking_Object_NextRoleInfo, true);
        // Both stat lists are indexed with the same i, so the current and next level entries must
        // list their stats in the same order.
        for (int i = 0; i < currentLevelData.Limit; i++)
        {
            if (currentLevelData.dataValue[i].type == BuildingStat.RoleOpenStep)
            {
                // The format prints positive differences with a plus sign and zero as "0": a rise
                // from 2 to 5 shows "+3".
                SetText(PanelElement.RuneMaking_Label_Role1ValueIncrease,
                    string.Format("{0:+#;-#;0}", nextLevelData.dataValue[i].value - currentLevelData.dataValue[i].value));
                SetText(PanelElement.RuneMaking_Label_NextRoleInfo1ValueNext,
                    string.Format("{0:+#;-#;0}", nextLevelData.dataValue[i].value - currentLevelData.dataValue[i].value));
                // The slider shows the next level's required building level as a fraction of the
                // level count, for example 3 of 5 gives 0.6.
                SetSliderValue(PanelElement.RuneMaking_Slider_RoleInfo1Current, (float)nextLevelData.need_building_level / (float)max_level);
            }
            else if (currentLevelData.dataValue[i].type == BuildingStat.MakingSlotNum)
            {
                SetText(PanelElement.RuneMaking_Label_Role2ValueIncrease,
                                    string.Format("{0:+#;-#;0}", nextLevelData.dataValue[i].value - currentLevelData.dataValue[i].value));
                SetText(PanelElement.RuneMaking_Label_NextRoleInfo2ValueNext,
                                    string.Format("{0:+#;-#;0}", nextLevelData.dataValue[i].value - currentLevelData.dataValue[i].value));
                SetSliderValue(PanelElement.RuneMaking_Slider_RoleInfo2Current, (float)nextLevelData.need_building_level / (float)max_level);

            }
        }

        PanelElement ingredientGridUIEnum = PanelElement.RuneMaking_Object_Ingredient1;
        PanelElement ingredientIconGridUIEnum = PanelElement.RuneMaking_Icon_Ingredient1Icon;
        PanelElement ingredientNameGridUIEnum = PanelElement.RuneMaking_Label_Ingredient1Name;
        PanelElement ingredientAmountAbleGridUIEnum = PanelElement.RuneMaking_Label_Ingredient1AmountAble;
        PanelElement ingredientAmountUnableGridUIEnum = PanelElement.RuneMaking_Label_Ingredient1AmountUnable;
        List<ItemMatcher> dataIngredientList = nextLevelData.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher myData = null;
        // The panel has four ingredient rows. Rows beyond the number of ingredient rewards are
        // hidden, and ingredients past the fourth are not shown.
        for (int i = 0; i < 4; i++)
        {
            ingredientGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Object_Ingredient{0}", (i + 1)));
            SetObjEnable(ingredientGridUIEnum, i < dataIngredientList.Count);
            if (i < dataIngredientList.Count)
            {
                myData = dataIngredientList[i];
                ingredientIconGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Icon_Ingredient{0}Icon", (i + 1)));
                ingredientNameGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_Ingredient{0}Name", (i + 1)));
                ingredientAmountAbleGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_Ingredient{0}AmountAble", (i + 1)));
                ingredientAmountUnableGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_Ingredient{0}AmountUnable", (i + 1)));
                SetSpirte(ingredientIconGridUIEnum, UiHelper.GetSpriteName(myData.ItemKind, myData.Id));
                SetText(ingredientNameGridUIEnum, UiHelper.GetRewardDetail(myData.ItemKind, myData.Id));
                int myAmount = Singleton<UserData2>.Instance.GetItemCount(myData.ItemKind, myData.Id);
                // SecondaryId serves as the required amount. Holding 7 of 10 selects the unable
                // label and shows "7/10".
                bool isAble = myAmount >= myData.SecondaryId;
                SetObjEnable(ingredientAmountAbleGridUIEnum, isAble);
                SetObjEnable(ingredientAmountUnableGridUIEnum, !isAble);
                ingredientAmountAbleGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_Ingredient{0}AmountAble", (i + 1)));
                ingredientAmountUnableGridUIEnum = UiHelper.ParseEnum<PanelElement>(string.Format("RuneMaking_Label_Ingredient{0}AmountUnable", (i + 1)));
                if (isAble) SetText(ingredientAmountAbleGridUIEnum, string.Format("{0}/{1}", myAmount, myData.SecondaryId));
                else SetText(ingredientAmountUnableGridUIEnum, string.Format("{0}/{1}", myAmount, myData.SecondaryId));
            }
        }
        // The Money reward of the next level supplies the currency cost. Its SecondaryId is both
        // the amount checked and the amount displayed.
        ItemMatcher rubyData = nextLevelData.Rewards.Find(x => x.ItemKind == RewardType.Money);
        bool isRubyAble = Singleton<UserData2>.Instance.IsAbleUseRubyCount(rubyData.ItemKind, rubyData.Id, rubyData.SecondaryId);
        SetObjEnable(PanelElement.RuneMaking_Object_RubyAble, isRubyAble);
        SetObjEnable(PanelElement.RuneMaking_Object_RubyUnable, !isRubyAble);
        if (isRubyAble)
        {
            // The n0 format groups thousands with no decimals, so 12500 shows as "12,500" under a
            // culture that uses commas.
            SetText(PanelElement.RuneMaking_Label_RubyConsumeValueAble, string.Format("{0:n0}", rubyData.SecondaryId));
        }
        else
        {
            SetText(PanelElement.RuneMaking_Label_RubyConsumeValueUnable, string.Format("{0:n0}", rubyData.SecondaryId));
        }

        // Shows the upgrade detail view and hides both the upgrade and max markers, the opposite
        // of what RefreshMakingSlots sets.
        SetObjEnable(PanelElement.RuneMaking_Object_CCRole, true);
        SetObjEnable(PanelElement.RuneMaking_Object_CCUpgrade, false);
        SetObjEnable(PanelElement.RuneMaking_Object_CCUpgradeMax, false);

        bool isUpdateAble = UiHelper.CanUpgradeBuilding(currentLevelData.Category);
        SetObjEnable(PanelElement.RuneMaking_Object_UpgradeAble, isUpdateAble);
    }

    private void RefreshUpgradeList(Building building)
    {
        BuildingLevel levelData = Singleton<BuildingTable>.Instance.GetLevel(
                building.data.level_data_key, building.data.level);
        // The level's Flags value selects the description text shown above the upgrade list.
        UpgradeDescription typeData = Singleton<ItemDescTable>.Instance.GetData(levelData.Flags);

        SetText(PanelElement.RuneMaking_Label_BUDUpgradeDesc, typeData.build_desc);
        // The grid is emptied by the count of the old list before that list is cleared, so both
        // start over empty together.
        RuneMakingUpgradeGrid.RemoveItems(0, runeMakingUpgradeItems.Count);
        runeMakingUpgradeItems.Clear();
        List<BuildingLevel> allLevelData = Singleton<BuildingTable>.Instance.GetLevelList(
                building.data.level_data_key);
        for (int i = 0; i < allLevelData.Count; i++)
        {
            // Each level row is marked reached when the building's level is at least that row's
            // required building level.
            UpgradeListItem gridData = new UpgradeListItem(allLevelData[i],
            building.data.level >= allLevelData[i].need_building_level);
            runeMakingUpgradeItems.Add(gridData);
        }
        RuneMakingUpgradeGrid.InsertItems(0, runeMakingUpgradeItems);
        // Scrolls back to the top only when there is at least one row.
        if (runeMakingUpgradeItems.Count > 0)
            RuneMakingUpgradeGrid.JumpToIndex(0);
    }

    void ShowSlots(int currentIndex)
    {
        // Clears the group grid and its list together before rebuilding them from every entry in
        // RuneGroupTable, in the table's enumeration order.
        RuneGroupGrid.RemoveItems(0, gridItems.Count);
        gridItems.Clear();
        RuneCategory data = null;
        IEnumerator<RuneCategory> buildingData =
            Singleton<RuneGroupTable>.Instance.GetAll().Values.GetEnumerator();
        while (buildingData.MoveNext())
        {
            data = buildingData.Current;
            RuneMakingItem gridData = new RuneMakingItem(data);
            // Marks the entry whose RuneGroup equals the requested value; when none matches, no
            // item is marked here.
            gridData.isSelected = data.RuneGroup == currentIndex;
            gridItems.Add(gridData);
        }
        SelectedGroup = currentIndex;
        // A requested value of 0 selects the first enumerated group instead; with an empty table
        // the selection stays 0.
        if (SelectedGroup == 0)
        {
            if (gridItems.Count != 0)
            {
                RuneMakingItem firstGridData = gridItems[0] as RuneMakingItem;
                firstGridData.isSelected = true;
                SelectedGroup = firstGridData.data.RuneGroup;
            }
            else SelectedGroup = 0;
        }
        // The selected rune group is applied before the rebuilt items are inserted into the grid.
        SelectRuneItem(SelectedGroup);
        RuneGroupGrid.InsertItems(0, gridItems);
        // The selected group value, not the item's position in the list, is passed as the scroll
        // position.
        RuneGroupGrid.JumpToIndex(SelectedGroup);
    }
}
