/*
 * Fills the diamond-gain building panel and its ruby-gain upgrade view from building-table rows
 * for a building's current and next level, plus the player's item counts. ShowDiamondGain opens
 * the panel, sets the name from the class record, puts it in role mode, then calls
 * RefreshDiamondRole and RefreshDiamondUpgrade in that order. CloseDiamondGain hides it and clears
 * selectedBuilding and panelMode, which the rest of the dialog shares. RefreshRubyGainUpgrade
 * compares the current and next level rows to show stat gains and upgrade costs, and
 * RefreshUpgradeGrid rebuilds a scrolling list with one entry per level. Level gauges use the
 * number of level rows as the maximum level.
 */
using PanelMode = TownDlg.TabType;
using System.Collections.Generic;

public partial class TownDlg : UIForm
{

    /// <summary>
    /// Reads both the current row and the row for level + 1, and indexes next.Effects with the
    /// current row's index i, so both rows must list their effects in the same order.
    /// </summary>
    private void RefreshRubyGainUpgrade(Building building)
    {
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.info.typeId).Count;
        BuildingLevel current = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId, building.info.level);
        BuildingLevel next = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId, building.info.level + 1);

        SetLabel(PanelElement.RubyGain_Label_UpgradeCurrentLevel, string.Format("{0}", current.Level));
        SetLabel(PanelElement.RubyGain_Label_UpgradeNextLevel, string.Format("{0}", next.Level));
        SetActive(PanelElement.RubyGain_Object_NextRoleInfo, true);
        for (int i = 0; i < current.EffectCount; ++i)
        {
            if (current.Effects[i].Stat == BuildingStat.OutputPerHour)
            {
                // The "+#;-#;0" format adds a sign to the gain: current 120 and next 150 give
                // "+30", and an equal value gives "0". The gauge shows the next level against the
                // row count, so level 3 of 5 rows gives 0.6.
                SetLabel(PanelElement.RubyGain_Label_Role1ValueIncrease, string.Format("{0:+#;-#;0}", (next.Effects[i].value - current.Effects[i].value)));
                SetLabel(PanelElement.RubyGain_Label_NextRoleInfo1ValueNext, string.Format("{0:+#;-#;0}", (next.Effects[i].value - current.Effects[i].value)));
                SetSlider(PanelElement.RubyGain_Slider_RoleInfo1Current, (float)next.Level / maxLevel);
            }
            else if (current.Effects[i].Stat == BuildingStat.MaxStorage)
            {
                SetLabel(PanelElement.RubyGain_Label_Role2ValueIncrease, string.Format("{0:+#;-#;0}", (next.Effects[i].value - current.Effects[i].value)));
                SetLabel(PanelElement.RubyGain_Label_NextRoleInfo2ValueNext, string.Format("{0:+#;-#;0}", (next.Effects[i].value - current.Effects[i].value)));
                SetSlider(PanelElement.RubyGain_Slider_RoleInfo2Current, (float)next.Level / maxLevel);
            }
        }

        PanelElement ingredientObject = PanelElement.RubyGain_Object_Ingredient1;
        PanelElement ingredientIcon = PanelElement.RubyGain_Icon_Ingredient1Icon;
        PanelElement ingredientName = PanelElement.RubyGain_Label_Ingredient1Name;
        PanelElement amountAble = PanelElement.RubyGain_Label_Ingredient1AmountAble;
        PanelElement amountUnable = PanelElement.RubyGain_Label_Ingredient1AmountUnable;
        // Only ingredient costs fill the slots below; the money cost is handled separately after
        // the loop.
        List<ItemMatcher> ingredients = next.Costs.FindAll(x => x.ItemKind == RewardType.Ingredient);

        ItemMatcher ingredient = null;

        // There are exactly four ingredient slots, whose element names are built from the slot
        // number i + 1. Slots beyond the ingredient count are hidden, and ingredients past the
        // fourth are not shown.
        for (int i = 0; i < 4; ++i)
        {
            ingredientObject = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Object_Ingredient{0}", (i + 1)));
            SetActive(ingredientObject, i < ingredients.Count);
            if (i < ingredients.Count)
            {
                ingredient = ingredients[i];

                ingredientIcon = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Icon_Ingredient{0}Icon", (i + 1)));
                ingredientName = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Label_Ingredient{0}Name", (i + 1)));

                amountAble = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Label_Ingredient{0}AmountAble", (i + 1)));
                amountUnable = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Label_Ingredient{0}AmountUnable", (i + 1)));

                SetSprite(ingredientIcon, UiHelper.GetItemIcon(ingredient.ItemKind, ingredient.Id));
                SetLabel(ingredientName, UiHelper.GetItemName(ingredient.ItemKind, ingredient.Id));

                int owned = Singleton<UserData2>.Instance.GetItemCount(ingredient.ItemKind, ingredient.Id);
                // SecondaryId holds the required amount for a cost entry. For example, owning 7 of
                // a required 10 shows the unable label with "7/10".
                bool enough = owned >= ingredient.SecondaryId;
                SetActive(amountAble, enough);
                SetActive(amountUnable, !enough);

                amountAble = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Label_Ingredient{0}AmountAble", (i + 1)));
                amountUnable = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("RubyGain_Label_Ingredient{0}AmountUnable", (i + 1)));

                if (enough)
                {
                    SetLabel(amountAble, string.Format("{0}/{1}", owned, ingredient.SecondaryId));
                }
                else
                {
                    SetLabel(amountUnable, string.Format("{0}/{1}", owned, ingredient.SecondaryId));
                }
            }
        }

        // The money cost's amount is also in SecondaryId, printed with group separators, so 12500
        // reads "12,500" in an English culture. Only one of the able and unable labels is visible
        // at a time.
        ItemMatcher money = next.Costs.Find(x => x.ItemKind == RewardType.Money);
        bool hasMoney = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
        SetActive(PanelElement.RubyGain_Object_RubyAble, hasMoney);
        SetActive(PanelElement.RubyGain_Object_RubyUnable, !hasMoney);
        if (hasMoney)
        {
            SetLabel(PanelElement.RubyGain_Label_RubyConsumeValueAble, string.Format("{0:n0}", (money.SecondaryId)));
        }
        else
        {
            SetLabel(PanelElement.RubyGain_Label_RubyConsumeValueUnable, string.Format("{0:n0}", (money.SecondaryId)));
        }

        // Whether the upgrade is allowed comes from the current row's UpgradeCondition, not from
        // the cost checks above. The role content is shown, and both upgrade contents are hidden.
        bool canUpgrade = UiHelper.CanUpgradeBuilding(current.UpgradeCondition);
        SetActive(PanelElement.RubyGain_Object_UpgradeAble, canUpgrade);
        SetActive(PanelElement.RubyGain_Object_CCRole, true);
        SetActive(PanelElement.RubyGain_Object_CCUpgrade, false);
        SetActive(PanelElement.RubyGain_Object_CCUpgradeMax, false);
    }

    /// <summary>
    /// Shows the current level's description, then rebuilds the grid from scratch. Each level row
    /// becomes an entry flagged as reached, and the list scrolls back to the first entry.
    /// </summary>
    private void RefreshUpgradeGrid(Building building)
    {
        BuildingLevel current = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId,
                                                                                   building.info.level);
        UpgradeDescription description = Singleton<ItemDescTable>.Instance.Get(current.Flags);
        SetLabel(PanelElement.RubyGain_Label_BUDUpgradeDesc, description.Text);

        // The old items are removed from the grid while gridEntries still holds their count, so
        // the list is cleared only after that.
        RubyGainUpgradeGrid.RemoveItems(0, gridEntries.Count);
        gridEntries.Clear();
        List<BuildingLevel> levels = Singleton<BuildingTable>.Instance.GetLevels(building.info.typeId);
        for (int i = 0; i < levels.Count; ++i)
        {
            // An entry counts as reached when the building's level is at least the row's Level. A
            // building at level 3 marks the rows for levels 1 to 3 as reached.
            GridEntry entry = new GridEntry(levels[i], building.info.level >= levels[i].Level);
            gridEntries.Add(entry);
        }

        RubyGainUpgradeGrid.InsertItems(0, gridEntries);

        if (gridEntries.Count > 0)
        {
            RubyGainUpgradeGrid.JumpToIndex(0);
        }
    }

    private void SetDiamondGainVisible(bool visible)
    {
        SetActive(PanelElement.Town_Panel_DiamondGain, visible);
    }

    private void SetBuildingInfoVisible2(bool visible)
    {
        SetActive(PanelElement.DiamondGain_Panel_BuildingInfo, visible);
    }

    /// <summary>
    /// The building-info subpanel is hidden each time this panel opens. The role refresh runs
    /// before the upgrade refresh, and each looks up its own rows.
    /// </summary>
    private void ShowDiamondGain(Building building)
    {
        SetDiamondGainVisible(true);
        SetBuildingInfoVisible2(false);

        BuildingLevel current = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId,
                                                                                   building.info.level);
        ClassRecord record = Singleton<ClassTable>.Instance.Get(current.ClassId);

        SetLabel(PanelElement.DiamondGain_Label_BuildingName, record.Name);

        // The mode is reset to Role on every open, so the upgrade content starts hidden whatever
        // tab was last used.
        panelMode = PanelMode.Role;
        SetActive(PanelElement.DiamondGain_Object_Role, panelMode == PanelMode.Role);
        SetActive(PanelElement.DiamondGain_Object_Upgrade, panelMode == PanelMode.Upgrade);

        RefreshDiamondRole(building);

        RefreshDiamondUpgrade(building);
    }

    private void CloseDiamondGain()
    {
        SetDiamondGainVisible(false);

        // Clearing these returns the dialog to having no building selected and no tab active.
        selectedBuilding = null;
        panelMode = PanelMode.None;
    }

    /// <summary>
    /// The building counts as max level once its level reaches the number of level rows. At max
    /// level, the level number is not written and both gauge thumbs are hidden.
    /// </summary>
    private void RefreshDiamondRole(Building building)
    {
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.info.typeId).Count;
        bool isMaxLevel = building.info.level >= maxLevel;

        BuildingLevel current = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId, building.info.level);
        SetSprite(PanelElement.DiamondGain_Sprite_BuildingImage, current.Icon);

        SetActive(PanelElement.DiamondGain_Object_NotMaxLevel, !isMaxLevel);
        SetActive(PanelElement.DiamondGain_Object_MaxLevel, isMaxLevel);
        if (!isMaxLevel)
        {
            SetLabel(PanelElement.DiamondGain_Label_Level, string.Format("{0}", building.info.level));
        }

        SetActive(PanelElement.DiamondGain_Sprite_RI1CGaugeThumb, !isMaxLevel);
        SetActive(PanelElement.DiamondGain_Sprite_RI2CGaugeThumb, !isMaxLevel);

        for (int i = 0; i < current.EffectCount; ++i)
        {
            if (current.Effects[i].Stat == BuildingStat.OutputPerHour)
            {
                SetLabel(PanelElement.DiamondGain_Label_RoleInfo1ValueCurrent, string.Format("{0:n0}", current.Effects[i].value));
                // Each gauge is the current level over the maximum, so level 2 of 5 fills 0.4. An
                // effect whose stat is neither output nor storage is ignored.
                SetSlider(PanelElement.DiamondGain_Slider_RoleInfo1Current, (float)current.Level / maxLevel);
            }
            else if (current.Effects[i].Stat == BuildingStat.MaxStorage)
            {
                SetLabel(PanelElement.DiamondGain_Label_RoleInfo2ValueCurrent, string.Format("{0:n0}", current.Effects[i].value));
                SetSlider(PanelElement.DiamondGain_Slider_RoleInfo2Current, (float)current.Level / maxLevel);
            }
        }
    }

    /// <summary>
    /// Shows the current storage cap and always hides the next-level info. At max level, the
    /// upgrade content gives way to its max-level variant and the change-content button is
    /// disabled.
    /// </summary>
    private void RefreshDiamondUpgrade(Building building)
    {
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.info.typeId).Count;
        bool isMaxLevel = building.info.level >= maxLevel;
        BuildingLevel current = Singleton<BuildingTable>.Instance.GetLevel(building.info.typeId,
                                                                                    building.info.level);
        // The current row must contain a MaxStorage effect, because its value is read without a
        // check.
        LevelEffect storage = current.Effects.Find(x => x.Stat == BuildingStat.MaxStorage);

        SetActive(PanelElement.DiamondGain_Object_NextRoleInfo, false);
        SetLabel(PanelElement.DiamondGain_Label_StorageMax, string.Format("{0:n0}", storage.value));

        // The upgrade-able marker is hidden first and shown again below only when the building is
        // under max level and its upgrade condition passes.
        SetActive(PanelElement.DiamondGain_Object_UpgradeAble, false);
        SetActive(PanelElement.DiamondGain_Object_CCRole, false);
        SetActive(PanelElement.DiamondGain_Object_CCUpgrade, !isMaxLevel);
        SetActive(PanelElement.DiamondGain_Object_CCUpgradeMax, isMaxLevel);
        (FindChild<UIButton>(PanelElement.DiamondGain_Button_ChangeContent)).isEnabled = !isMaxLevel;
        if (!isMaxLevel)
        {
            bool canUpgrade = UiHelper.CanUpgradeBuilding(current.UpgradeCondition);
            SetActive(PanelElement.DiamondGain_Object_UpgradeAble, canUpgrade);
        }
    }
}
