/*
 * Fills the town dialog's rune-making and building-upgrade panels from building table rows and the
 * user's inventory. ShowRuneMaking opens the rune-making panel with its sub-panels hidden, sets
 * panelMode to Role and refreshes the role info and making slots for the chosen building.
 * HideRuneMaking closes the panel and resets selectedBuilding and panelMode.
 * RefreshRuneMaking_Upgrade compares the current level's table row with the next level's to show
 * stat changes, ingredient and ruby costs and whether upgrading is allowed. ShowUpgradeList
 * rebuilds the grid of role-open steps. Each method reads the building's table code and level from
 * p_building.m_agingBuilding.
 */
using RuneMakingMode = TownDlg.TabType;
using System.Collections.Generic;

public partial class TownDlg : UIForm
{
    // 업그레이드 제조 유틸
    private void RefreshRuneMaking_Upgrade(Building p_building)
    {
        // The number of role-open steps serves as the maximum level; the sliders below divide a
        // level by it, so with 5 steps and a next level of 3 a slider reads 0.6.
        int l_maxLevel = Singleton<BuildingTable>.Instance.FindRoleOpenStep(p_building.m_agingBuilding.BuildingTblCode).Count;
        BuildingLevel l_currentBuildingLevelGroup = Singleton<BuildingTable>.Instance.FindBuildingLevelRoleData(p_building.m_agingBuilding.BuildingTblCode, p_building.m_agingBuilding.level);
        // The row for level + 1 is dereferenced without a check, so callers need the table to hold
        // a row above the current level.
        BuildingLevel l_nextBuildingLevelGroup = Singleton<BuildingTable>.Instance.FindBuildingLevelRoleData(p_building.m_agingBuilding.BuildingTblCode, p_building.m_agingBuilding.level + 1);

        // 다이아몬드 획득 업그레이드 레벨
        SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_UpgradeCurrentLevel, string.Format("{0}", l_currentBuildingLevelGroup.Level));
        SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_UpgradeNextLevel, string.Format("{0}", l_nextBuildingLevelGroup.Level));

        // 스펙 변경 정보
        SetActive(TownDlg.PanelElement.DiamondGain_Object_NextRoleInfo, true);
        // Index i is used in both rows' DataGroup, so the two levels must list their stats in the
        // same order. Only OutputPerHour and MaxStorage entries update the UI; other kinds are
        // skipped.
        for (int i = 0; i < l_currentBuildingLevelGroup.Limit; i++)
        {
            switch (l_currentBuildingLevelGroup.DataGroup[i].Kind)
            {
                case BuildingStat.OutputPerHour:
                    // The format prints a sign on nonzero values and a bare 0 otherwise: next 120
                    // minus current 100 gives "+20", and equal values give "0". The same change
                    // goes to two labels.
                    SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_Role1ValueIncrease, string.Format("{0:+#;-#;0}", l_nextBuildingLevelGroup.DataGroup[i].value - l_currentBuildingLevelGroup.DataGroup[i].value));
                    SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_NextRoleInfo1ValueNext, string.Format("{0:+#;-#;0}", l_nextBuildingLevelGroup.DataGroup[i].value - l_currentBuildingLevelGroup.DataGroup[i].value));
                    // This slider shows the next level's share of the maximum, not the current
                    // one.
                    SetSlider(TownDlg.PanelElement.DiamondGain_Slider_RoleInfo1Current, (float)l_nextBuildingLevelGroup.Level / (float)l_maxLevel);
                    break;

                case BuildingStat.MaxStorage:
                    SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_Role2ValueIncrease, string.Format("{0:+#;-#;0}", l_nextBuildingLevelGroup.DataGroup[i].value - l_currentBuildingLevelGroup.DataGroup[i].value));
                    SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_NextRoleInfo2ValueNext, string.Format("{0:+#;-#;0}", l_nextBuildingLevelGroup.DataGroup[i].value - l_currentBuildingLevelGroup.DataGroup[i].value));
                    SetSlider(TownDlg.PanelElement.DiamondGain_Slider_RoleInfo2Current, (float)l_nextBuildingLevelGroup.Level / (float)l_maxLevel);
                    break;
            }
        }

        // 재료아이템 처리
        TownDlg.PanelElement l_ingredientUiScope = TownDlg.PanelElement.DiamondGain_Object_Ingredient1;
        // These starting values are overwritten inside the loop before any use.
        TownDlg.PanelElement l_ingredientIconScope = TownDlg.PanelElement.DiamondGain_Icon_Ingredient1Icon;
        TownDlg.PanelElement l_ingredientNameScope = TownDlg.PanelElement.DiamondGain_Label_Ingredient1Name;
        TownDlg.PanelElement l_ingredientAmountAbleScope = TownDlg.PanelElement.DiamondGain_Label_Ingredient1AmountAble;
        TownDlg.PanelElement l_ingredientAmountUnableScope = TownDlg.PanelElement.DiamondGain_Label_Ingredient1AmountUnable;

        // 타입이 재료이며, 업그레이드 하고자 하는 목표 레벨 타입만 필터링한다.
        var l_list_ingredient = l_nextBuildingLevelGroup.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher l_item_ingredient = null;
        // There are four fixed ingredient slots, so ingredients past the fourth in the list are
        // not shown.
        for (int i = 0; i < 4; ++i)
        {
            // Panel elements are found by building their enum name as a string, so PanelElement
            // needs members numbered 1 to 4 with these exact names.
            l_ingredientUiScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Object_Ingredient{0}", i + 1));

            // 재료 개수만큼만 랜더링, 나머지는 비활성화 처리
            SetActive(l_ingredientUiScope, (i < l_list_ingredient.Count));

            // 재료 UI Active true일 때만 UI 업데이트를 수행한다.
            if (i < l_list_ingredient.Count)
            {
                l_item_ingredient = l_list_ingredient[i];

                l_ingredientIconScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Icon_Ingredient{0}Icon", i + 1));
                l_ingredientNameScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Label_Ingredient{0}Name", i + 1));
                l_ingredientAmountAbleScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Label_Ingredient{0}AmountAble", i + 1));
                l_ingredientAmountUnableScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Label_Ingredient{0}AmountUnable", i + 1));

                SetSprite(l_ingredientIconScope, UiHelper.GetRewardValue(l_item_ingredient.ItemKind, l_item_ingredient.Id));

                // 재료 아이템 명
                SetLabelValue(l_ingredientNameScope, UiHelper.GetRewardDetail(l_item_ingredient.ItemKind, l_item_ingredient.Id));

                // 레벨 업 재료 개수와 유저가 보유한 개수를 비교 후 색 표시
                int l_ownItemCount = Singleton<UserData2>.Instance.ItemCount(l_item_ingredient.ItemKind, l_item_ingredient.Id);
                // SecondaryId is read as the required count. Owning 3 of 5 needed shows the unable
                // label with "3/5"; owning 5 or more shows the able label.
                bool l_able = l_ownItemCount >= l_item_ingredient.SecondaryId;
                SetActive(l_ingredientAmountAbleScope, l_able);
                SetActive(l_ingredientAmountUnableScope, !l_able);

                // 재료 개수 텍스트 색상 결정 및 적용
                l_ingredientAmountAbleScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Label_Ingredient{0}AmountAble", i + 1));
                l_ingredientAmountUnableScope = UiHelper.ParseEnum<TownDlg.PanelElement>(string.Format("DiamondGain_Label_Ingredient{0}AmountUnable", i + 1));
                if (l_able)
                {
                    SetLabelValue(l_ingredientAmountAbleScope, string.Format("{0}/{1}", l_ownItemCount, l_item_ingredient.SecondaryId));
                }
                else
                {
                    SetLabelValue(l_ingredientAmountUnableScope, string.Format("{0}/{1}", l_ownItemCount, l_item_ingredient.SecondaryId));
                }
            }
        }

        // 루비처리
        ItemMatcher l_item_ruby = l_nextBuildingLevelGroup.Rewards.Find(x => x.ItemKind == RewardType.Money);

        // 소유량이 충분한지 체크
        bool l_able_ruby = Singleton<UserData2>.Instance.IsCountEnough(l_item_ruby.ItemKind, l_item_ruby.Id, l_item_ruby.SecondaryId);

        // 충분하면 RubyAble 표시, 부족하면 RubyUnable 표시
        SetActive(TownDlg.PanelElement.DiamondGain_Object_RubyAble, l_able_ruby);
        SetActive(TownDlg.PanelElement.DiamondGain_Object_RubyUnable, !l_able_ruby);
        // The money reward is used without a null check, so the next level row needs one. Its
        // SecondaryId is the ruby cost, printed with group separators, so 12500 appears as
        // "12,500" under a culture that uses commas.
        if (l_able_ruby)
        {
            SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_RubyConsumeValueAble, string.Format("{0:n0}", l_item_ruby.SecondaryId));
        }
        else
        {
            SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_RubyConsumeValueUnable, string.Format("{0:n0}", l_item_ruby.SecondaryId));
        }

        // 컨텐츠 블락 처리 role 는 기본으로 보여주고 Upgrade 에 따른 추가 표출은 1차 구현시 제외.
        SetActive(TownDlg.PanelElement.DiamondGain_Object_CCRole, true);
        // Both content-block upgrade objects stay hidden whatever the level; only the role object
        // is shown.
        SetActive(TownDlg.PanelElement.DiamondGain_Object_CCUpgrade, false);
        SetActive(TownDlg.PanelElement.DiamondGain_Object_CCUpgradeMax, false);

        // 업그레이드 가능 여부에 따른 버튼 처리
        bool l_upgradeAble = UiHelper.CanUpgradeBuilding(l_currentBuildingLevelGroup.UpgradeCondition);
        // Whether upgrading is allowed comes from the current level's UpgradeCondition, not the
        // next level's.
        SetActive(TownDlg.PanelElement.DiamondGain_Object_UpgradeAble, l_upgradeAble);
    }

    // BUD설명 초기화시 리스트 작업
    private void ShowUpgradeList(Building p_building)
    {
        // The description text is looked up in ItemDescTable using the current level row's Flags.
        BuildingLevel l_tbl = Singleton<BuildingTable>.Instance.FindBuildingLevelRoleData(p_building.m_agingBuilding.BuildingTblCode, p_building.m_agingBuilding.level);
        UpgradeDescription l_tbl2 = Singleton<ItemDescTable>.Instance.Get(l_tbl.Flags);
        SetLabelValue(TownDlg.PanelElement.DiamondGain_Label_BUDUpgradeDesc, l_tbl2.Command);

        // Old rows come out of the grid before diamondGainUpgradeItems is cleared, because the removal
        // count is taken from the list's size.
        DiamondGainUpgradeGrid.RemoveItems(0, diamondGainUpgradeItems.Count);
        diamondGainUpgradeItems.Clear();

        // One grid row is built for each role-open step, marked as reached when the building's
        // level is at or above that step's level. At level 3 with steps at levels 1 to 5, steps 1
        // to 3 are reached and 4 and 5 are not.
        List<BuildingLevel> l_tblBuildingLevelRoleGroups = Singleton<BuildingTable>.Instance.FindRoleOpenStep(p_building.m_agingBuilding.BuildingTblCode);
        for (int i = 0; i < l_tblBuildingLevelRoleGroups.Count; i++)
        {
            BuildingListItem l_upgradeCaseObject = new BuildingListItem(l_tblBuildingLevelRoleGroups[i], (p_building.m_agingBuilding.level >= l_tblBuildingLevelRoleGroups[i].Level));
            diamondGainUpgradeItems.Add(l_upgradeCaseObject);
        }
        // All rows go in at index 0 at once, after the old rows were removed above.
        DiamondGainUpgradeGrid.InsertItems(0, diamondGainUpgradeItems);

        // The grid scrolls back to the first row only when there is at least one row to jump to.
        if (diamondGainUpgradeItems.Count > 0)
        {
            DiamondGainUpgradeGrid.JumpToIndex(0);
        }
    }

    // 룬 제조 표시
    private void SetRuneMakingPanelVisible(bool p_value)
    {
        SetActive(TownDlg.PanelElement.Town_Panel_RuneMaking, p_value);
    }

    // 룬 제조 창 - 건물 정보 창 표시
    private void ProcessVisibleRuneMakingType(bool p_value)
    {
        SetActive(TownDlg.PanelElement.RuneMaking_Panel_BuildingInfo, p_value);
    }

    // 룬 제조 창 - 옵션 선택 창 표시
    private void SetMakingRuneSelectVisible(bool p_value)
    {
        SetActive(TownDlg.PanelElement.RuneMaking_Panel_MakingRuneSelect, p_value);
    }

    // 룬 제조 표출용 업데이트
    // 어떤 건물을 선택하여 룬 제조 화면을 표출한다.
    private void ShowRuneMaking(Building p_building)
    {
        // 룬 제조창 표시 유틸
        SetRuneMakingPanelVisible(true);
        // Both sub-panels are hidden so every opening starts from the same base view, whatever was
        // shown last time.
        ProcessVisibleRuneMakingType(false);
        SetMakingRuneSelectVisible(false);

        // 건물 이름
        BuildingLevel l_tbl = Singleton<BuildingTable>.Instance.FindBuildingLevelRoleData(p_building.m_agingBuilding.BuildingTblCode, p_building.m_agingBuilding.level);
        // The building name comes from ClassTable, keyed by the current level row's ClassId.
        ClassRecord l_tbl2 = Singleton<ClassTable>.Instance.FindByLevelUpGroupNumber(l_tbl.ClassId);
        SetLabelValue(TownDlg.PanelElement.RuneMaking_Label_BuildingName, l_tbl2.Title);

        // 건물 Role, Upgrade 표시 처리
        panelMode = RuneMakingMode.Role;
        // panelMode was just set to Role, so these comparisons show the Role object and hide the
        // Upgrade object while keeping both tied to panelMode.
        SetActive(TownDlg.PanelElement.RuneMaking_Object_Role, panelMode == RuneMakingMode.Role);
        SetActive(TownDlg.PanelElement.RuneMaking_Object_Upgrade, panelMode == RuneMakingMode.Upgrade);
        // 타입에 따른 데이터 갱신
        RefreshRoleInfo(p_building);
        RefreshMakingSlots(p_building);
    }

    // 룬 제조 표출용 업데이트 종료
    private void HideRuneMaking()
    {
        SetRuneMakingPanelVisible(false);
        // Clearing selectedBuilding and setting panelMode to None leaves no building selected
        // after the panel closes.
        selectedBuilding = null;
        panelMode = RuneMakingMode.None;
    }

    // 선택하여 보여줄 수 있는 기능의 역할 및 Case를 표시한다.
    private void RefreshRoleInfo(Building p_building)
    {
        // Role에 주입되는 Case 얻기
        int l_maxLevel = Singleton<BuildingTable>.Instance.FindRoleOpenStep(p_building.m_agingBuilding.BuildingTblCode).Count;
        // The building counts as maxed once its level reaches the number of role-open steps. With
        // 4 steps, level 4 or higher is max.
        bool l_isMax = (p_building.m_agingBuilding.level >= l_maxLevel);
        BuildingLevel l_tbl = Singleton<BuildingTable>.Instance.FindBuildingLevelRoleData(p_building.m_agingBuilding.BuildingTblCode, p_building.m_agingBuilding.level);

        // 건물 이미지 업데이트
        SetSprite(TownDlg.PanelElement.RuneMaking_Sprite_BuildingImage, l_tbl.Icon);

        // 최대 레벨 여부에 따른 레벨 표시
        SetActive(TownDlg.PanelElement.RuneMaking_Object_NotMaxLevel, !l_isMax);
        SetActive(TownDlg.PanelElement.RuneMaking_Object_MaxLevel, l_isMax);
        // The numeric level label is written only below max; at max the MaxLevel object takes its
        // place and the label keeps whatever it held before.
        if (!l_isMax)
        {
            SetLabelValue(TownDlg.PanelElement.RuneMaking_Label_Level, string.Format("{0}", p_building.m_agingBuilding.level));
        }

        // 최대 레벨 상태에선 Thumb는 비활성화
        SetActive(TownDlg.PanelElement.RuneMaking_Sprite_RI1CGaugeThumb, !l_isMax);
        // Both gauge thumbs are hidden together at max level and shown together below it.
        SetActive(TownDlg.PanelElement.RuneMaking_Sprite_RI2CGaugeThumb, !l_isMax);

        // 역할별 레벨 달성치 업데이트
        for (int i = 0; i < l_tbl.Limit; i++)
        {
            // Only RoleOpenStep and MakingSlotNum entries update this panel. Values use group
            // separators, and each slider shows the current level over the maximum, so level 2 of
            // 4 reads 0.5, where the upgrade panel uses the next level instead.
            switch (l_tbl.DataGroup[i].Kind)
            {
                case BuildingStat.RoleOpenStep:
                    SetLabelValue(TownDlg.PanelElement.RuneMaking_Label_RoleInfo1ValueCurrent, string.Format("{0:n0}", l_tbl.DataGroup[i].value));
                    SetSlider(TownDlg.PanelElement.RuneMaking_Slider_RoleInfo1Current, (float)l_tbl.Level / (float)l_maxLevel);
                    break;

                case BuildingStat.MakingSlotNum:
                    SetLabelValue(TownDlg.PanelElement.RuneMaking_Label_RoleInfo2ValueCurrent, string.Format("{0:n0}", l_tbl.DataGroup[i].value));
                    SetSlider(TownDlg.PanelElement.RuneMaking_Slider_RoleInfo2Current, (float)l_tbl.Level / (float)l_maxLevel);
                    break;
            }
        }
    }
}
