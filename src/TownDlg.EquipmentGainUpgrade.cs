/*
 * Fills the town dialog's equipment-gain and companion-making panels from BuildingTable level data
 * and the user's holdings. Each refresh looks up the building's level record by group and level,
 * then writes labels, sliders, icons and visibility on PanelElement entries. Grid-backed lists are
 * removed from their grid and cleared before being rebuilt and reinserted, so each list and its
 * grid stay in step. OpenCompanionMaking shows the panel, sets panelMode to Role and refreshes
 * both sub-views, while CloseCompanionMaking hides it and resets selectedBuilding and panelMode to
 * None.
 */
using EChangeContent = TownDlg.TabType;
using System.Collections.Generic;
using UnityEngine;

public partial class TownDlg : UIForm
{
    #region EquipmentGain

    /// <summary>
    /// Compares the building's current level with the level one above it, filling stat increases,
    /// ingredient slots, currency cost and the upgrade-able marker.
    /// </summary>
    void UpdateEquipmentGainInfo(Building Info)
    {
        // The number of levels in the group serves as the slider denominator, so next level 3 of 5
        // gives a slider value of 0.6.
        int maxLv = Singleton<BuildingTable>.Instance.GetBuildingLevels(Info.m_Build.group).Count;
        BuildingLevel currLv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level);
        BuildingLevel nxtLv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level + 1);


        SetText(PanelElement.EquipmentGain_Label_UpgradeCurrentLevel, string.Format("{0}", currLv.level));
        SetText(PanelElement.EquipmentGain_Label_UpgradeNextLevel, string.Format("{0}", nxtLv.level));

        SetActive(PanelElement.EquipmentGain_Object_NextRoleInfo, true);

        // The same index i reads both currLv.info and nxtLv.info, so the two levels must list
        // their stats in the same order.
        for (int i = 0; i < currLv.Limit; i++)
        {
            if (currLv.info[i].valueType == BuildingStat.RoleStep)
            {
                // The "+#;-#;0" format puts a sign on the difference: 2 shows as "+2", -1 as "-1"
                // and 0 as "0".
                SetText(PanelElement.EquipmentGain_Label_Role1ValueIncrease, string.Format("{0:+#;-#;0}", nxtLv.info[i].value - currLv.info[i].value));
                SetText(PanelElement.EquipmentGain_Label_NextRoleInfo1ValueNext, string.Format("{0:+#;-#;0}", nxtLv.info[i].value - currLv.info[i].value));
                SetSliderValue(PanelElement.EquipmentGain_Slider_RoleInfo1Current, (float)nxtLv.level / maxLv);
            }
            else if (currLv.info[i].valueType == BuildingStat.EquipmentGainSlotNum)
            {
                SetText(PanelElement.EquipmentGain_Label_Role2ValueIncrease, string.Format("{0:+#;-#;0}", nxtLv.info[i].value - currLv.info[i].value));
                SetText(PanelElement.EquipmentGain_Label_NextRoleInfo2ValueNext, string.Format("{0:+#;-#;0}", nxtLv.info[i].value - currLv.info[i].value));
                SetSliderValue(PanelElement.EquipmentGain_Slider_RoleInfo2Current, (float)nxtLv.level / maxLv);
            }
        }

        PanelElement e = PanelElement.EquipmentGain_Object_Ingredient1;
        PanelElement icon = PanelElement.EquipmentGain_Icon_Ingredient1Icon;
        PanelElement name = PanelElement.EquipmentGain_Label_Ingredient1Name;
        PanelElement amountAble = PanelElement.EquipmentGain_Label_Ingredient1AmountAble;
        PanelElement amountUnable = PanelElement.EquipmentGain_Label_Ingredient1AmountUnable;

        // Only ingredient rewards of the next level count as costs, and there are four fixed
        // slots. Slots past the list's count are hidden, and any ingredients beyond the fourth are
        // not shown.
        List<ItemMatcher> list = nxtLv.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher info = null;
        for (int i = 0; i < 4; i++)
        {
            // Slot i maps to the enum value named with i + 1, so the slots are Ingredient1 to
            // Ingredient4.
            e = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Object_Ingredient{0}", i + 1));
            SetActive(e, i < list.Count);
            if (i < list.Count)
            {
                info = list[i];

                icon = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Icon_Ingredient{0}Icon", i + 1));
                name = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Label_Ingredient{0}Name", i + 1));
                amountAble = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Label_Ingredient{0}AmountAble", i + 1));
                amountUnable = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Label_Ingredient{0}AmountUnable", i + 1));

                SetImage(icon, UiHelper.GetRewardValue(info.ItemKind, info.Id));
                SetText(name, UiHelper.GetRewardDetail(info.ItemKind, info.Id));

                int own = Singleton<UserData2>.Instance.GetMyOwnItemCount(info.ItemKind, info.Id);
                // SecondaryId holds the required amount. Owning 3 of 5 shows the unable label with
                // "3/5", while owning 5 or more shows the able label.
                bool enough = own >= info.SecondaryId;
                SetActive(amountAble, enough);
                SetActive(amountUnable, !enough);

                amountAble = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Label_Ingredient{0}AmountAble", i + 1));
                amountUnable = UiHelper.GetEnum<PanelElement>(string.Format("EquipmentGain_Label_Ingredient{0}AmountUnable", i + 1));
                if (enough)
                {
                    SetText(amountAble, string.Format("{0}/{1}", own, info.SecondaryId));
                }
                else
                {
                    SetText(amountUnable, string.Format("{0}/{1}", own, info.SecondaryId));
                }

            }
        }

        // The money cost of the next level picks between the able and unable rows; "n0" adds group
        // separators, so 12500 shows as "12,500" in a culture that uses commas.
        ItemMatcher ruby = nxtLv.Rewards.Find(x => x.ItemKind == RewardType.Money);
        bool bRuby = Singleton<UserData2>.Instance.IsPriceSufficient(ruby.ItemKind, ruby.Id, ruby.SecondaryId);
        SetActive(PanelElement.EquipmentGain_Object_RubyAble, bRuby);
        SetActive(PanelElement.EquipmentGain_Object_RubyUnable, !bRuby);
        if (bRuby)
        {
            SetText(PanelElement.EquipmentGain_Label_RubyConsumeValueAble, string.Format("{0:n0}", ruby.SecondaryId));
        }
        else
        {
            SetText(PanelElement.EquipmentGain_Label_RubyConsumeValueUnable, string.Format("{0:n0}", ruby.SecondaryId));
        }

        // This view always shows the role block and hides both upgrade blocks.
        SetActive(PanelElement.EquipmentGain_Object_CCRole, true);
        SetActive(PanelElement.EquipmentGain_Object_CCUpgrade, false);
        SetActive(PanelElement.EquipmentGain_Object_CCUpgradeMax, false);

        // The upgrade-able marker is driven by the current level's Rewards list.
        bool canUpgrade = UiHelper.CanAfford(currLv.Rewards);
        SetActive(PanelElement.EquipmentGain_Object_UpgradeAble, canUpgrade);
    }

    /// <summary>
    /// Shows the description for the current level's Flags and rebuilds the upgrade grid with one
    /// entry per level in the group.
    /// </summary>
    void ShowUpgradeList2(Building Info)
    {
        BuildingLevel currLv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level);
        UpgradeDescription desc = Singleton<ItemDescTable>.Instance.Get(currLv.Flags);
        SetText(PanelElement.EquipmentGain_Label_BUDUpgradeDesc, desc.text);

        // The grid is trimmed by the old list count before the list is cleared; reversing these
        // two steps would remove nothing from the grid.
        EquipmentGainUpgradeGrid.RemoveItems(0, equipmentGainUpgradeItems.Count);
        equipmentGainUpgradeItems.Clear();

        List<BuildingLevel> levels = Singleton<BuildingTable>.Instance.GetBuildingLevels(Info.m_Build.group);
        for (int i = 0; i < levels.Count; i++)
        {
            // A level counts as reached when the building's level is at or above it, so at level 2
            // the entries for levels 1 and 2 are marked.
            EquipmentGainInfo entry = new EquipmentGainInfo(levels[i], Info.m_Build.level >= levels[i].level);
            equipmentGainUpgradeItems.Add(entry);
        }

        EquipmentGainUpgradeGrid.InsertItems(0, equipmentGainUpgradeItems);
        // Jumping is skipped for an empty list, since index 0 would not exist.
        if (equipmentGainUpgradeItems.Count > 0)
        {
            EquipmentGainUpgradeGrid.JumpToIndex(0);
        }
    }

    /// <summary>
    /// Sends the equipment-gain request for a daily quest slot, passing the index as the request
    /// argument and routing the reply to the two callbacks.
    /// </summary>
    void RequestEquipmentGain(int index)
    {
        List<DailyQuest> quests = Singleton<UserData2>.Instance.GetDailyQuests();
        // An index past the end of the quest list, or a quest already done, sends nothing.
        if (index >= quests.Count)
            return;

        if (quests[index].data.isDone)
            return;

        PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.EquipmentGain, new PELRINEXNetworkManager_Old.ResponseCallback(OnRuneMakingFinished), new PELRINEXNetworkManager_Old.ResponseCallback(OnRuneMakingFinishedError), new object[] { index });
    }

    #endregion

    #region - Button Status -

    /// <summary>
    /// These three helpers each toggle one panel: the outer companion-making panel, its
    /// building-info part and its making part.
    /// </summary>
    private void SetCompanionMakingShown(bool _active)
    {
        SetActive(PanelElement.Town_Panel_CompanionMaking, _active);
    }

    private void SetBuildingInfoShown(bool _active)
    {
        SetActive(PanelElement.CompanionMaking_Panel_BuildingInfo, _active);
    }
    private void SetMakingPanelShown(bool _active)
    {
        SetActive(PanelElement.CompanionMaking_Panel_Making, _active);
    }

    /// <summary>
    /// Shows the outer panel with both sub-panels hidden, titles it from the ClassTable record for
    /// the level's Rank, and then refreshes the building info and the making list.
    /// </summary>
    void OpenCompanionMaking(Building Info)
    {
        SetCompanionMakingShown(true);
        SetBuildingInfoShown(false);
        SetMakingPanelShown(false);

        BuildingLevel lv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level);
        ClassRecord record = Singleton<ClassTable>.Instance.Get(lv.Rank);
        SetText(PanelElement.CompanionMaking_Label_BuildingName, record.text);

        // Setting Role here means the following two lines show the making group and hide the
        // upgrade object.
        panelMode = EChangeContent.Role;

        SetActive(PanelElement.CompanionMaking_Object_MakingGroup, panelMode == EChangeContent.Role);
        SetActive(PanelElement.CompanionMaking_Object_Upgrade, panelMode == EChangeContent.Upgrade);

        SetActive(PanelElement.CompanionMaking_Object_MakingTree, false);

        RefreshBuildingInfo(Info);
        RefreshMakingPanel(Info);
    }
    /// <summary>
    /// Hides the panel, destroys any open popup and clears the selection, so a later open starts
    /// with panelMode None.
    /// </summary>
    void CloseCompanionMaking()
    {
        SetCompanionMakingShown(false);

        DestroyPopup();

        selectedBuilding = null;
        panelMode = EChangeContent.None;
    }

    void RefreshBuildingInfo(Building Info)
    {
        int maxLv = Singleton<BuildingTable>.Instance.GetBuildingLevels(Info.m_Build.group).Count;
        // The level count doubles as the maximum level, so in a group of 5 levels, level 5 or
        // above counts as max.
        bool isMaxLv = Info.m_Build.level >= maxLv;


        BuildingLevel buildLv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level);
        SetImage(PanelElement.CompanionMaking_Sprite_BuildingImage, buildLv.Icon);
        SetActive(PanelElement.CompanionMaking_Object_NotMaxLevel, !isMaxLv);
        SetActive(PanelElement.CompanionMaking_Object_MaxLevel, isMaxLv);
        // At max level the level label is left unchanged, since its NotMaxLevel container is
        // hidden.
        if (!isMaxLv)
        {
            SetText(PanelElement.CompanionMaking_Label_Level, string.Format("{0}", Info.m_Build.level));
        }
        //! 프로그래스 바
        SetActive(PanelElement.CompanionMaking_Sprite_RI1CGaugeThumb, !isMaxLv);
        // Only the CompanionMakingStep stat is shown. Its slider uses the current level against
        // the level count, unlike the equipment view, which uses the next level.
        for (int i = 0; i < buildLv.Limit; i++)
        {
            if (buildLv.info[i].valueType == BuildingStat.CompanionMakingStep)
            {
                SetText(PanelElement.CompanionMaking_Label_RoleInfo1ValueCurrent, string.Format("{0:n0}", buildLv.info[i].value));

                SetSliderValue(PanelElement.CompanionMaking_Slider_RoleInfo1Current, (float)buildLv.level / maxLv);
            }
        }
    }

    /// <summary>
    /// Rebuilds the companion list by unlock step and sets the upgrade controls according to max
    /// level and affordability.
    /// </summary>
    void RefreshMakingPanel(Building Info)
    {
        int maxLv = Singleton<BuildingTable>.Instance.GetBuildingLevels(Info.m_Build.group).Count;
        bool isMaxLv = Info.m_Build.level >= maxLv;
        BuildingLevel buildLv = Singleton<BuildingTable>.Instance.GetBuildingLevel(Info.m_Build.group, Info.m_Build.level);
        MakingGroupGrid.RemoveItems(0, companionMakingItems.Count);
        companionMakingItems.Clear();

        // The step stays 0 if the level has no CompanionMakingStep stat; the loop takes the first
        // match.
        int step = 0;

        for (int i = 0; i < buildLv.info.Count; i++)
        {
            if (buildLv.info[i].valueType == BuildingStat.CompanionMakingStep)
            {
                step = buildLv.info[i].value;
                break;
            }
        }

        foreach (Companion2 companion in Singleton<CompanionDatabase>.Instance.GetAll().Values)
        {
            // A companion is unlocked when its Sort is at or below the step: with step 3, Sort 1
            // to 3 are unlocked and Sort 4 is locked.
            CompanionMakingGroupInfo groupInfo = new CompanionMakingGroupInfo(companion, companion.Sort <= step);
            companionMakingItems.Add(groupInfo);
        }

        MakingGroupGrid.InsertItems(0, companionMakingItems);
        MakingGroupGrid.JumpToIndex(0);

        SetActive(PanelElement.CompanionMaking_Object_NextRoleInfo, false);
        // The upgrade-able marker is hidden first and turned back on below only when the level is
        // not max and the cost is affordable.
        SetActive(PanelElement.CompanionMaking_Object_UpgradeAble, false);
        SetActive(PanelElement.CompanionMaking_Object_CCMakingGroup, false);
        SetActive(PanelElement.CompanionMaking_Object_CCUpgrade, !isMaxLv);
        SetActive(PanelElement.CompanionMaking_Object_CCUpgradeMax, isMaxLv);

        // At max level the content-change button is disabled and the max-upgrade block replaces
        // the upgrade block.
        FindChild<UIButton>(PanelElement.CompanionMaking_Button_ChangeContent).isEnabled = !isMaxLv;
        if (!isMaxLv)
        {
            bool canUpgrade = UiHelper.CanAfford(buildLv.Rewards);
            SetActive(PanelElement.CompanionMaking_Object_UpgradeAble, canUpgrade);
        }
    }
    #endregion
}
