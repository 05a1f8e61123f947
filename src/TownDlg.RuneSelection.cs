/*
 * Drives the town dialog's rune-making and rune-enchant panels. The making view fills four recipe
 * slots from a role list, showing each slot's lock state, duration and owned-versus-required
 * ingredient counts, then selects the first slot if it is open. Choosing a slot moves the
 * highlight and shows the money cost in its affordable or unaffordable style. Opening a making
 * slot checks the building's slot count, then hands an existing activity to the speed-up dialog or
 * to immediate completion, or else shows the group list. The enchant view resets tab and rune
 * selections, then fills building info from the level table; closing clears the building too.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public partial class TownDlg : UIForm
{
    /// <summary>
    /// Indexes roles 0 to 3 and ingredients 0 to 2 directly, so the role list must hold at least
    /// four entries and each recipe at least three ingredient actions.
    /// </summary>
    private void GRuneMaking(int nRole)
    {
        BuildingLevel building = Singleton<BuildingTable>.Instance.Get(selectedBuilding.Data.baseId, selectedBuilding.Data.level);
        // The building level is expected to carry a RoleOpenStep condition; its value is the
        // highest open step a slot may need and still be usable.
        LevelEffect openStepCondition = building.conditions.Find(x => x.condition == BuildingStat.RoleOpenStep);

        List<RuneItem> roleList = Singleton<ItemRepository>.Instance.GRoleList(nRole);
        RuneItem role = null;

        PanelElement goRole;
        PanelElement goRole_Select;
        PanelElement spriteRoleIcon;
        PanelElement labelRoleDesc;
        PanelElement labelNeedTime;
        PanelElement buttonSelect;

        PanelElement goIngredient_Icon;
        PanelElement labelIngredient_Name;
        PanelElement labelIngredient_AmountAble;
        PanelElement labelIngredient_AmountUnable;
        PanelElement goIngredient_Lack;

        for (int i = 0; i < 4; i++)
        {
            role = roleList[i];

            // Element names are built as text and parsed into PanelElement, e.g. i = 0 gives
            // "RuneMaking_Object_MS1Lock", so the enum needs a member for every slot.
            goRole = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Object_MS{i + 1}Lock");
            goRole_Select = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Object_MS{i + 1}Select");
            spriteRoleIcon = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Sprite_MS{i + 1}MakingRuneIcon");
            labelRoleDesc = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Label_MS{i + 1}MakingRuneDesc");
            labelNeedTime = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Label_MS{i + 1}NeedTime");
            buttonSelect = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Button_MS{i + 1}Select");

            // The lock overlay and the button state at the enable line use opposite tests, e.g.
            // openStep 3 with a condition value of 2 shows the lock and disables the button.
            SetActive(goRole, role.openStep > openStepCondition.value);
            SetActive(goRole_Select, false);

            SetSprite(spriteRoleIcon, role.Description);
            UpgradeDescription text = Singleton<ItemDescTable>.Instance.Get(role.Grade);
            SetLabel(labelRoleDesc, text.text);
            // Repeat is read as milliseconds, e.g. 90000 becomes a span of one and a half minutes
            // before formatting.
            SetLabel(labelNeedTime, UiHelper.FormatTimeSpan(System.TimeSpan.FromMilliseconds(role.Repeat)));

            FindChild<UIButton>(buttonSelect).isEnabled = role.openStep <= openStepCondition.value;

            MakingRecipe itemView = Singleton<MakingRecipeTable>.Instance.Get(role.actionViewId);
            // Only ingredient actions are kept here; the recipe's money action is priced
            // separately in SelectMakingSlot.
            List<ItemMatcher> ingredientsList = itemView.actions.FindAll(x => x.ItemKind == RewardType.Ingredient);

            for (int j = 0; j < 3; j++)
            {
                ItemMatcher ingredient = ingredientsList[j];
                EntryWidget item = Singleton<IngredientDataTable>.Instance.Get(ingredient.Id);

                goIngredient_Icon = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Sprite_MS{i + 1}Ingredient{j + 1}Icon");
                labelIngredient_Name = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Label_MS{i + 1}Ingredient{j + 1}Name");
                labelIngredient_AmountAble = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Label_MS{i + 1}Ingredient{j + 1}AmountAble");
                labelIngredient_AmountUnable = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Label_MS{i + 1}Ingredient{j + 1}AmountUnable");
                goIngredient_Lack = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Object_MS{i + 1}Ingredient{j + 1}Lack");

                int amount = Singleton<UserData2>.Instance.GetItemViewValue(ingredient.ItemKind, ingredient.Id);
                // SecondaryId is the required count, e.g. owning 4 of 5 gives have false, so "4/5"
                // goes to the unable label and the lack marker shows.
                bool have = amount >= ingredient.SecondaryId;

                SetSprite(goIngredient_Icon, item.Description);
                ClassRecord itemText = Singleton<ClassTable>.Instance.Get(item.Goal);
                SetLabel(labelIngredient_Name, itemText.text);
                SetActive(labelIngredient_AmountAble, have);
                SetActive(labelIngredient_AmountUnable, !have);
                if (have)
                {
                    SetLabel(labelIngredient_AmountAble, $"{amount}/{ingredient.SecondaryId}");
                }
                else
                {
                    SetLabel(labelIngredient_AmountUnable, $"{amount}/{ingredient.SecondaryId}");
                }

                SetActive(goIngredient_Lack, !have);
            }
        }

        // -1 marks the first slot as locked; SelectMakingSlot then hides every highlight and the
        // making button and skips the cost display.
        SelectedIndex = roleList[0].openStep > openStepCondition.value ? -1 : 0;
        SelectMakingSlot(SelectedIndex);
    }

    private void CRuneMaking_MakingOpen(int nRole)
    {
        BuildingLevel building = Singleton<BuildingTable>.Instance.Get(selectedBuilding.Data.baseId, selectedBuilding.Data.level);

        int openSlotCount = 0;
        // The count stays 0 when no MakingSlotNum condition exists, which makes every slot locked.
        for (int i = 0; i < building.conditions.Count; i++)
        {
            if (building.conditions[i].condition == BuildingStat.MakingSlotNum)
            {
                openSlotCount = building.conditions[i].value;
                break;
            }
        }

        // Slots are zero-based, e.g. a count of 2 opens slots 0 and 1 and locks slot 2.
        bool locked = openSlotCount <= nRole;

        if (locked)
        {
            PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Town_RuneMaking_SlotLock, (PopupDlg.PopupCallback)null);
            return;
        }

        // An activity already in this slot takes priority: a running timer opens the speed-up
        // dialog, an expired one is completed at once, and the group list is not shown.
        CraftingSlotData activity = Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 0, nRole);
        if (activity != null)
        {
            if (UserData2.GetRemainingTime(activity.Data.endTimestamp).TotalMilliseconds > 0)
            {
                SpeedUpDlg speedUpDlg = UiHelper.OpenUIForm<SpeedUpDlg>();
                speedUpDlg.SetTimerSlot(activity);
            }
            else
            {
                RequestImmediateMaking(activity);
            }

            return;
        }

        SetMakingRuneSelectVisible(true);
        SetActive(PanelElement.RuneMaking_Object_MakingRuneGroupList, true);
        SetActive(PanelElement.RuneMaking_Object_MakingSelect, false);

        ShowSlots(0);
        // ReservationSlot holds the slot being filled while the group list is open.
        ReservationSlot = nRole;
    }

    /// <summary>
    /// Stores the group in SelectedGroup, which SelectMakingSlot reads to fetch its role list, then
    /// shows the group's weight and description and marks matching grid entries.
    /// </summary>
    public void SelectRuneItem(int nRole)
    {
        SelectedGroup = nRole;

        RuneCategory role = Singleton<RuneGroupTable>.Instance.Get(nRole);

        SetLabel(PanelElement.RuneMaking_Label_MRSCount, $"{role.Weight}");

        UpgradeDescription roleText = Singleton<ItemDescTable>.Instance.Get(role.Grade);
        SetLabel(PanelElement.RuneMaking_Label_MRSDesc, roleText.text);

        for (int i = 0; i < gridItems.Count; i++)
        {
            // Every grid item is expected to be a RuneMakingItem; the as cast yields null for
            // anything else.
            RuneMakingItem regionData = gridItems[i] as RuneMakingItem;
            regionData.selected = regionData.data.RuneGroup == nRole;
        }

        // The grid is redrawn after all flags are set so selection markers update in one pass.
        RuneGroupGrid.UpdateGridItem();
    }

    public void SelectMakingSlot(int nSelect)
    {
        List<RuneItem> roleList = Singleton<ItemRepository>.Instance.GRoleList(SelectedGroup);
        // An index past the list returns before any state changes; a negative index passes through
        // to clear highlights.
        if (roleList.Count <= nSelect) { return; }

        SelectedIndex = nSelect;

        PanelElement goRole_Select = PanelElement.RuneMaking_Object_MS1Select;

        for (int i = 0; i < 4; i++)
        {
            goRole_Select = UiHelper.ParseEnum<PanelElement>($"RuneMaking_Object_MS{i + 1}Select");
            SetActive(goRole_Select, i == nSelect);
        }

        SetActive(PanelElement.RuneMaking_Button_RuneMaking, SelectedIndex >= 0);

        if (SelectedIndex < 0) { return; }

        MakingRecipe itemView = Singleton<MakingRecipeTable>.Instance.Get(roleList[nSelect].actionViewId);
        // The cost comes from the recipe's money action, its SecondaryId the amount, shown with
        // group separators, e.g. 12000 as "12,000" in an English culture.
        ItemMatcher consumeAction = itemView.actions.Find(x => x.ItemKind == RewardType.Money);

        bool able = Singleton<UserData2>.Instance.IsMoneyAble(consumeAction.ItemKind, consumeAction.Id, consumeAction.SecondaryId);
        SetActive(PanelElement.RuneMaking_Object_RMRubyAble, able);
        SetActive(PanelElement.RuneMaking_Object_RMRubyUnable, !able);
        if (able)
        {
            SetLabel(PanelElement.RuneMaking_Label_RMRubyConsumeValueAble, $"{consumeAction.SecondaryId:n0}");
        }
        else
        {
            SetLabel(PanelElement.RuneMaking_Label_RMRubyConsumeValueUnable, $"{consumeAction.SecondaryId:n0}");
        }
    }

    /// <summary>
    /// nSelect picks the role list, nRole the recipe within it and nItem the ingredient, whose Id
    /// opens the acquire dialog.
    /// </summary>
    private void OpenIngredientAcquire(int nSelect, int nRole, int nItem)
    {
        List<RuneItem> roleList  = Singleton<ItemRepository>.Instance.GRoleList(nSelect);
        MakingRecipe itemView = Singleton<MakingRecipeTable>.Instance.Get(roleList[nRole].actionViewId);

        List<ItemMatcher> ingredientsList = itemView.actions.FindAll(x => x.ItemKind == RewardType.Ingredient);
        
        ItemAcquireDlg itemAcquireDlg = UiHelper.OpenUIForm<ItemAcquireDlg>();
        itemAcquireDlg.ShowAcquire(ingredientsList[nItem].Id);

    }

    private void SetEnchantPanelVisible(bool enable)
    {
        SetActive(PanelElement.Town_Panel_RuneEnchant, enable);
    }

    private void SetBuildingInfoVisible(bool enable)
    {
        SetActive(PanelElement.RuneEnchant_Panel_BuildingInfo, enable);
    }

    private void SetRuneSelectVisible(bool enable)
    {
        SetActive(PanelElement.RuneEnchant_Panel_EnchantRuneSelect, enable);
    }

    /// <summary>
    /// Sub-panels are hidden and rune selections cleared before the refresh calls, so the enchant
    /// panel starts in the Role tab with no rune chosen.
    /// </summary>
    private void OpenRuneEnchant(Building building)
    {
        SetEnchantPanelVisible(true);

        SetBuildingInfoVisible(false);
        SetRuneSelectVisible(false);

        BuildingLevel hero = Singleton<BuildingTable>.Instance.Get(building.Data.baseId, building.Data.level);

        ClassRecord text = Singleton<ClassTable>.Instance.Get(hero.Rank);
        SetLabel(PanelElement.RuneEnchant_Label_BuildingName, text.text);

        panelMode = TabType.Role;
        SetActive(PanelElement.RuneEnchant_Object_Role, panelMode == TabType.Role);
        SetActive(PanelElement.RuneEnchant_Object_Upgrade, panelMode == TabType.Upgrade);

        selectedRune = null;
        PendingRune = null;

        RefreshBuildingInfo2(building);
        RefreshEnchantPanel(building, null);
    }

    /// <summary>
    /// Undoes the state set by OpenRuneEnchant and also drops selectedBuilding.
    /// </summary>
    private void ClosedOpenRuneEnchant()
    {
        SetEnchantPanelVisible(false);

        selectedBuilding = null;
        panelMode = TabType.None;
        selectedRune = null;
        PendingRune = null;
    }

    private void RefreshBuildingInfo2(Building building)
    {
        // The maximum is the number of level entries, e.g. five entries and level 5 counts as
        // maxed, hiding the level label and the gauge thumb.
        int maxLevel = Singleton<BuildingTable>.Instance.GetLevels(building.Data.baseId).Count;
        bool locked = building.Data.level >= maxLevel;

        BuildingLevel hero = Singleton<BuildingTable>.Instance.Get(building.Data.baseId, building.Data.level);
        SetSprite(PanelElement.RuneEnchant_Sprite_BuildingImage, hero.Icon);

        SetActive(PanelElement.RuneEnchant_Object_NotMaxLevel, !locked);
        SetActive(PanelElement.RuneEnchant_Object_MaxLevel, locked);

        if (!locked)
        {
            SetLabel(PanelElement.RuneEnchant_Label_Level, $"{building.Data.level}");
        }

        SetActive(PanelElement.RuneEnchant_Sprite_RI1CGaugeThumb, !locked);

        // Walks the first hero.Limit conditions rather than the list count, so Limit must not
        // exceed it; the slider shows level over maxLevel, e.g. 3 / 5 = 0.6.
        for (int i = 0; i < hero.Limit; i++)
        {
            if (hero.conditions[i].condition == BuildingStat.MaxRuneEnchant)
            {
                SetLabel(PanelElement.RuneEnchant_Label_RoleInfo1ValueCurrent, $"{hero.conditions[i].value:n0}");
                SetSliderValue(PanelElement.RuneEnchant_Slider_RoleInfo1Current, (float)hero.level / (float)maxLevel);
            }
        }
    }

    /// <summary>
    /// The tab's display callback passes its slot index straight to the slot-open logic.
    /// </summary>
    private void RuneMakingTab_LootContent_OnDisplay(int nRole) => CRuneMaking_MakingOpen(nRole);
}
