/*
 * Fills in the rune enchant section of the town dialog for one building, reading static rows from
 * the BuildingTable, RuneTable, ClassTable, RuneEnchantCostTable and ItemDescTable singletons and
 * the player's holdings from UserData2. RefreshEnchantPanel shows the rune in the enchant slot:
 * its stats at the current and next enchant step and its ingredient and money cost. It then sets
 * the lower area for the building's level state. RefreshUpgradePanel shows the next building
 * level, its stat change and its costs. RefreshLevelList rebuilds the grid of level rows. The
 * first two methods set the same NextRoleInfo, UpgradeAble and CC objects to opposite states, so
 * whichever runs last decides what the lower area shows.
 */
using UnityEngine;
using System;
public partial class TownDlg : UIForm
{
    //皇冠升级界面，更新当前状态
    private void RefreshEnchantPanel(Building building, Rune rune)
    {
        // maxLevel is the number of level rows for this building type; for example, with 5 rows a
        // building at level 5 or above counts as maxed.
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.Data.BuildingType).Count;
        bool isMaxLevel = building.Data.level >= maxLevel;
        
        // Only read at the end, to ask whether this level's category can upgrade when the building
        // is not maxed.
        BuildingLevel currentLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.BuildingType, building.Data.level);
        // With no rune, the empty slot and the placeholders set below stay visible, and the
        // enchant button is hidden.
        SetVisible(PanelElement.RuneEnchant_Object_EnchantSlotEmpty, rune == null);
        SetVisible(PanelElement.RuneEnchant_Object_EnchantSlotMaking, rune != null);
        // All six stat rows start as "None" placeholders with their filled objects hidden, so rows
        // left over from a previous rune never remain; the loop below switches rows on only when a
        // rune is present.
        SetVisible(PanelElement.RuneEnchant_Object_EIStat1CurrentNone, true);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat2CurrentNone, true);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat3CurrentNone, true);
        
        SetVisible(PanelElement.RuneEnchant_Object_EIStat1NextNone, true);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat2NextNone, true);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat3NextNone, true);
        
        SetVisible(PanelElement.RuneEnchant_Object_EIStat1Current, false);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat2Current, false);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat3Current, false);
        
        SetVisible(PanelElement.RuneEnchant_Object_EIStat1Next, false);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat2Next, false);
        SetVisible(PanelElement.RuneEnchant_Object_EIStat3Next, false);
        
        SetVisible(PanelElement.RuneEnchant_Button_RuneEnchant, rune != null);
        
        if (rune != null)
        {
            RuneData2 runeData =
                Singleton<RuneTable>.Instance.Get(rune.Data.index);
            RuneData2 nextRuneData =
                Singleton<RuneTable>.Instance.GetByGroupAndStep(runeData.RuneGroup, runeData.EnchantStep + 1);
            // The name label shows the Name of the ClassTable record for the rune's rarity.
            ClassRecord classRecord = Singleton<ClassTable>.Instance.Get(runeData.Rarity);
            
            //EnchantSlotMaking物体
            //名称（text）
            SetText(PanelElement.RuneEnchant_Label_ESMRuneName, classRecord.Name);//名称
            // The step label appears only above step 0; step 3 shows "+3".
            SetVisible(PanelElement.RuneEnchant_Label_ESMRuneEnchantStep, (runeData.EnchantStep > 0));
            if (runeData.EnchantStep > 0)
            {
                SetText(PanelElement.RuneEnchant_Label_ESMRuneEnchantStep, string.Format("+{0}", runeData.EnchantStep));
            }
            //图标
            SetSprite(PanelElement.RuneEnchant_Sprite_ESMIcon, runeData.IconName);//图标
            
            //属性

            int currentValue = 0;//当前属性值
            int nextValue = 0;//强化后的属性值
            // These six variables are reassigned on every pass of the loop, so their starting
            // values only name the first slot.
            TownDlg.PanelElement objectElement = TownDlg.PanelElement.RuneEnchant_Object_EIStat1Current;
            TownDlg.PanelElement noneElement = TownDlg.PanelElement.RuneEnchant_Object_EIStat1CurrentNone;
            TownDlg.PanelElement iconElement = TownDlg.PanelElement.RuneEnchant_Icon_EIS1CStatType;
            TownDlg.PanelElement nameElement = TownDlg.PanelElement.RuneEnchant_Label_EIS1CStatType;
            TownDlg.PanelElement valueElement = TownDlg.PanelElement.RuneEnchant_Label_EIS1CStatValue;
            TownDlg.PanelElement increaseElement = TownDlg.PanelElement.RuneEnchant_Label_EIS1NStatValueIncrease;
            // There are three fixed stat slots. Slot i is matched to elements whose names carry i
            // + 1, turned into PanelElement values by ParseEnum, so index 0 drives the
            // "Stat1"/"EIS1" elements.
            for (int i = 0; i < 3; i++)
            {
                // Both values are reset each pass, so a slot the rune lacks counts as 0 when the
                // increase is computed.
                currentValue = 0;
                nextValue = 0;

                //当前属性
                objectElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Object_EIStat{0}Current", i + 1));
                noneElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Object_EIStat{0}CurrentNone", i + 1));
                // A slot shows its row below StatCount and its placeholder otherwise; with
                // StatCount 2, slots 1 and 2 show values and slot 3 shows "None".
                SetVisible(objectElement, (i < runeData.StatCount)); //物体是否可见
                SetVisible(noneElement, (i >= runeData.StatCount)); //物体是否可见
                
                if (i < runeData.StatCount)
                {
                    currentValue = runeData.StatValues[i];
                    
                    
                    iconElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Icon_EIS{0}CStatType", i + 1));
                    nameElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_EIS{0}CStatType", i + 1));
                    valueElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_EIS{0}CStatValue", i + 1));//物体的变化放这里
                    SetSprite(iconElement , Companion.GetStatIconName(runeData.StatTypes[i]));//图标
                    SetText(nameElement, Companion.GetStatText(runeData.StatTypes[i]));//名称
                    SetText(valueElement, string.Format("{0:n0}",runeData.StatValues[i]));//数值
                }
                
                //强化后属性
                objectElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Object_EIStat{0}Next", i + 1));
                noneElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Object_EIStat{0}NextNone", i + 1));
                // Visibility of the "Next" rows follows the current rune's StatCount, while the
                // values filled below follow nextRuneData.StatCount.
                SetVisible(objectElement, (i < runeData.StatCount)); //物体是否可见
                SetVisible(noneElement, (i >= runeData.StatCount)); //物体是否可见
                
                if (i < nextRuneData.StatCount)
                {
                    nextValue = nextRuneData.StatValues[i];
                    
                    iconElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Icon_EIS{0}NStatType", i + 1));
                    nameElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_EIS{0}NStatType", i + 1));
                    valueElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_EIS{0}NStatValue", i + 1));//物体的变化放这里
                    SetSprite(iconElement, Companion.GetStatIconName(nextRuneData.StatTypes[i]));//图标
                    SetText(nameElement, Companion.GetStatText(nextRuneData.StatTypes[i]));//名称
                    SetText(valueElement, string.Format("{0:n0}", nextRuneData.StatValues[i]));//数值
                }
                
                //增加的数额
                increaseElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_EIS{0}NStatValueIncrease", i + 1));//物体的变化放这里
                // Increase is next minus current, written with the "+0;-0" format: 120 to 135
                // gives "+15", a drop of 3 gives "-3", and zero uses the first section, giving
                // "+0". A slot only the next step has shows its full value as the increase.
                SetText(increaseElement, string.Format("{0:+0;-0}", (nextValue - currentValue)));

            }
            
            // Costs are chosen by the rune's Tier. The scan keeps the last Ingredient entry and
            // the last Money entry; both are read below, so each tier's cost set is expected to
            // hold one of each.
            RecipeCostSet costSet = Singleton<RuneEnchantCostTable>.Instance.Get(runeData.Tier);
            ItemMatcher ingredient = null;
            ItemMatcher money = null;
            for (int j = 0; j < costSet.EntryCount; j++)
            {
                if (costSet.Costs[j].ItemKind == RewardType.Ingredient)
                    ingredient = costSet.Costs[j];
                else if (costSet.Costs[j].ItemKind == RewardType.Money)
                    money = costSet.Costs[j];
            }
            
            //inventory值用API取
            int ownedCount = Singleton<UserData2>.Instance.GetItemCount(ingredient.ItemKind, ingredient.Id);
            // SecondaryId holds the required amount; owning 3 of 5 picks the Unable label and
            // shows "3/5".
            bool hasIngredient = ownedCount >= ingredient.SecondaryId;
            
            SetSprite(PanelElement.RuneEnchant_Sprite_ESMIngredientIcon, UiHelper.GetItemIconName(ingredient.ItemKind, ingredient.Id));

            SetVisible(PanelElement.RuneEnchant_Label_ESMIngredientNumAble, hasIngredient);
            SetVisible(PanelElement.RuneEnchant_Label_ESMIngredientNumUnable, !hasIngredient);
            if (hasIngredient)
            {
                // Only the visible label of the pair gets the owned/required text.
                SetText(PanelElement.RuneEnchant_Label_ESMIngredientNumAble, string.Format("{0}/{1}", ownedCount, ingredient.SecondaryId));
            }
            else
            {
                SetText(PanelElement.RuneEnchant_Label_ESMIngredientNumUnable, string.Format("{0}/{1}", ownedCount, ingredient.SecondaryId));
            }
            
            // Money is checked through HasEnough rather than a count; the amount is shown with
            // "{0:n0}", so 12000 becomes "12,000" under a culture that groups with commas.
            bool hasMoney = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
            SetVisible(PanelElement.RuneEnchant_Object_RuneEnchantRubyAble, hasMoney);
            SetVisible(PanelElement.RuneEnchant_Object_RuneEnchantRuneEnchantRubyUnable, !hasMoney);
            if (hasMoney)
            {
                SetText(PanelElement.RuneEnchant_Label_RuneEnchantRubyConsumeValueAble, string.Format("{0:n0}", money.SecondaryId));
            }
            else
            {
                SetText(PanelElement.RuneEnchant_Label_RuneEnchantRubyConsumeValueUnable, string.Format("{0:n0}", money.SecondaryId));
            }
        }
        // This view hides the role info, the upgrade-able marker and the CCRole object, which
        // RefreshUpgradePanel turns on.
        SetVisible(PanelElement.RuneEnchant_Object_NextRoleInfo, false);
        SetVisible(PanelElement.RuneEnchant_Object_UpgradeAble, false);
        
        SetVisible(PanelElement.RuneEnchant_Object_CCRole, false);
        SetVisible(PanelElement.RuneEnchant_Object_CCUpgrade, !isMaxLevel);
        SetVisible(PanelElement.RuneEnchant_Object_CCUpgradeMax, isMaxLevel);

        // At the last level the change-content button is disabled and the max-level object
        // replaces the upgrade object.
        FindChild<UIButton>(PanelElement.RuneEnchant_Button_ChangeContent).isEnabled = !isMaxLevel;
        
        if (!isMaxLevel)
        {
            // The upgrade-able marker appears only below the last level and when UiHelper allows
            // upgrading for the current level's category.
            bool canUpgrade = UiHelper.CanUpgradeBuilding(currentLevel.Category);
            SetVisible(PanelElement.RuneEnchant_Object_UpgradeAble, canUpgrade);
        }
    }
    
    private void RefreshUpgradePanel(Building building)
    {
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.Data.BuildingType).Count;
        BuildingLevel currentLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.BuildingType, building.Data.level);
        // Reads the row for level + 1, so this method applies to a building below its last level.
        BuildingLevel nextLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.BuildingType, building.Data.level + 1);
        
        SetText(PanelElement.RuneEnchant_Label_UpgradeCurrentLevel, string.Format("{0}", currentLevel.Level));
        SetText(PanelElement.RuneEnchant_Label_UpgradeNextLevel, string.Format("{0}", nextLevel.Level));

        SetVisible(PanelElement.RuneEnchant_Object_NextRoleInfo, true);
        
        // Scans the first Limit stats of the current level for MaxRuneEnchant and reads the next
        // level's stat at the same index, so both rows need the stats in the same order.
        for (int i = 0; i < currentLevel.Limit; i++)
        {
            if (currentLevel.Stats[i].Kind == BuildingStat.MaxRuneEnchant)
            {
                // The "+#;-#;0" format gives "+2" for 2, "-1" for -1 and "0" for no change; both
                // labels get the same text.
                SetText(PanelElement.RuneEnchant_Label_Role1ValueIncrease, string.Format("{0:+#;-#;0}", nextLevel.Stats[i].value - currentLevel.Stats[i].value));
                SetText(PanelElement.RuneEnchant_Label_NextRoleInfo1ValueNext, string.Format("{0:+#;-#;0}", nextLevel.Stats[i].value - currentLevel.Stats[i].value));
                
                // The slider shows the next level against the level count; next level 4 of 10 sets
                // 0.4.
                SetSliderValue(PanelElement.RuneEnchant_Slider_RoleInfo1Current, (float)nextLevel.Level / (float)maxLevel);
            }
        }
        
        TownDlg.PanelElement ingredientElement = TownDlg.PanelElement.RuneEnchant_Object_Ingredient1;
        TownDlg.PanelElement iconElement = TownDlg.PanelElement.RuneEnchant_Icon_Ingredient1Icon;
        TownDlg.PanelElement nameElement = TownDlg.PanelElement.RuneEnchant_Label_Ingredient1Name;
        TownDlg.PanelElement ableElement = TownDlg.PanelElement.RuneEnchant_Label_Ingredient1AmountAble;
        TownDlg.PanelElement unableElement = TownDlg.PanelElement.RuneEnchant_Label_Ingredient1AmountUnable;
        // The ingredient costs of the next level fill four fixed slots. Slots past the list length
        // are hidden, and entries after the fourth are not shown.
        System.Collections.Generic.List<ItemMatcher> ingredients = nextLevel.Costs.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher ingredient = null;
        for (int j = 0; j < 4; j++)
        {
            ingredientElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Object_Ingredient{0}", j+1));
            SetVisible(ingredientElement, (j < ingredients.Count));
            if (j < ingredients.Count)
            {
                ingredient = ingredients[j];
                iconElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Icon_Ingredient{0}Icon", j + 1));
                nameElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_Ingredient{0}Name", j + 1));
                ableElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_Ingredient{0}AmountAble", j + 1));
                unableElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_Ingredient{0}AmountUnable", j + 1));

                SetSprite(iconElement, UiHelper.GetItemIconName(ingredient.ItemKind, ingredient.Id));
                SetText(nameElement, UiHelper.GetItemName(ingredient.ItemKind, ingredient.Id));

                int ownedCount = Singleton<UserData2>.Instance.GetItemCount(ingredient.ItemKind, ingredient.Id);
                // As in the enchant view, SecondaryId is the required count compared with what the
                // player owns.
                bool hasIngredient =  ownedCount >= ingredient.SecondaryId;
                SetVisible(ableElement, hasIngredient);
                SetVisible(unableElement, !hasIngredient);
                ableElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_Ingredient{0}AmountAble", j + 1));
                unableElement = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RuneEnchant_Label_Ingredient{0}AmountUnable", j + 1));
            
                if (hasIngredient)
                {
                    SetText(ableElement, string.Format("{0}/{1}", ownedCount, ingredient.SecondaryId));
                }
                else
                {
                    SetText(unableElement, string.Format("{0}/{1}", ownedCount, ingredient.SecondaryId));
                }
            }
        }
        // The first Money entry in the next level's costs; its fields are read right away, so each
        // level row needs one.
        ItemMatcher money = nextLevel.Costs.Find(x => x.ItemKind == RewardType.Money);
        bool hasMoney = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
        SetVisible(PanelElement.RuneEnchant_Object_RubyAble, hasMoney);
        SetVisible(PanelElement.RuneEnchant_Object_RubyUnable, !hasMoney);
        if (hasMoney)
        {
            SetText(PanelElement.RuneEnchant_Label_RubyConsumeValueAble, string.Format("{0:n0}", money.SecondaryId));
        }
        else
        {
            SetText(PanelElement.RuneEnchant_Label_RubyConsumeValueUnable, string.Format("{0:n0}", money.SecondaryId));
        }

        // Switches the lower area to the role view, the reverse of what RefreshEnchantPanel sets.
        SetVisible(PanelElement.RuneEnchant_Object_CCRole, true);
        SetVisible(PanelElement.RuneEnchant_Object_CCUpgrade, false);
        SetVisible(PanelElement.RuneEnchant_Object_CCUpgradeMax, false);

        // Unlike the enchant view, no level check comes first here; the marker depends only on the
        // current level's category.
        bool canUpgrade = UiHelper.CanUpgradeBuilding(currentLevel.Category);
        SetVisible(PanelElement.RuneEnchant_Object_UpgradeAble, canUpgrade);
    }
    
    private void RefreshLevelList(Building building)
    {
        BuildingLevel currentLevel = Singleton<BuildingTable>.Instance.GetLevel(building.Data.BuildingType, building.Data.level);
        // The description text is looked up by the current level's Flags value.
        UpgradeDescription description = Singleton<ItemDescTable>.Instance.Get(currentLevel.Flags);

        SetText(PanelElement.RuneEnchant_Label_BUDUpgradeDesc, description.Text);
        
        // The grid is cleared using the old entries.Count before the list is emptied; in the other
        // order RemoveItems would be asked to remove 0 items and old rows would stay.
        RuneEnchantUpgradeGrid.RemoveItems(0, entries.Count);
        entries.Clear();
        
        System.Collections.Generic.List<BuildingLevel> levels = Singleton<BuildingTable>.Instance.GetLevels(building.Data.BuildingType);
        for (int i = 0; i < levels.Count; i++)
        {
            // Each entry is marked reached when the building's level is at least that row's Level;
            // at level 3, rows for levels 1 to 3 are reached.
            BuildingSkillEntry entry = new BuildingSkillEntry(levels[i], building.Data.level >= levels[i].Level);
            entries.Add(entry);
        }
        // All entries go into the grid at index 0, and the view scrolls to the first row only when
        // there is one.
        RuneEnchantUpgradeGrid.InsertItems(0, entries);
        if (entries.Count > 0)
            RuneEnchantUpgradeGrid.JumpToIndex(0);
    }
}
