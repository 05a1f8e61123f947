/*
 * Shows the skill enchant panel of the companion dialog and works out how many enchant steps can
 * be done in a row. SetEnchantUI looks up each skill's upgrade state by its SkillFilter kind, uses
 * its Level to fetch icon and name data from SkillTable3 and SkillNameTable, and then switches on
 * UI elements whose names it builds as strings. SetRepeat uses the same upgrade state for the
 * skill named by SelectedSkill to set SelectedSkillEnchantStep. It first tries the card stack cost
 * against the companion's exp. If that is not met, it counts how many steps the user's items can
 * pay for.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanionDlg : UIForm
{
    /// <summary>
    /// Fills the normal, ultimate and awakened passive rows. The normal and ultimate rows read c,
    /// but the passive rows read selectedCompanion.
    /// </summary>
    private void SetEnchantUI(Companion c)
    {
        UpgradeStateData item = null;
        SkillData upgradeSkillData = null;
        AwakenNameData companionSkillNameGrammerData = null;
        CompanionUiElement companionSlots = CompanionUiElement.SkillEnchant_Object_NormalSkillEnchant_3;
        CompanionUiElement companionSlots2 = CompanionUiElement.SkillEnchant_Sprite_NSE3Step1;
        // Find returns the first matching entry. Its Level is the key into SkillTable3, and the
        // resulting CompanionSkillID is the key into SkillNameTable.
        item = c.Skills.Find((UpgradeStateData x) => x.Definition == SkillFilter.NormalSkill);
        upgradeSkillData = Singleton<SkillTable3>.Instance.GetData(item.Level);
        SetImage(CompanionUiElement.SkillEnchant_Icon_NormalSkill, upgradeSkillData.SkillIcon);
        companionSkillNameGrammerData = Singleton<SkillNameTable>.Instance.GetData(upgradeSkillData.CompanionSkillID);
        SetLabel(CompanionUiElement.SkillEnchant_Label_NormalSkillName, companionSkillNameGrammerData.nameGrammer);
        // b is the slot count, so only the matching _b enchant object is shown. The step sprites
        // light for j < upgradeStep. For example, with upgradeStep 2, Step1 and Step2 are on and
        // Step3 is off.
        byte b = 3;
        for (int i = 0; i < 3; i++)
        {
            // EnumParse turns the built string into an element, so every generated name must exist
            // in CompanionUiElement.
            companionSlots = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Object_NormalSkillEnchant_{i + 1}");
            SetActive(companionSlots, b == i + 1);
        }
        for (int j = 0; j < b; j++)
        {
            companionSlots2 = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Sprite_NSE{b}Step{j + 1}");
            SetActive(companionSlots2, j < item.upgradeStep);
        }

        // Repeats the normal-skill steps for the ultimate skill, using its own elements.
        item = c.Skills.Find((UpgradeStateData x) => x.Definition == SkillFilter.UltimateSkill);
        upgradeSkillData = Singleton<SkillTable3>.Instance.GetData(item.Level);
        SetImage(CompanionUiElement.SkillEnchant_Icon_UltimateSkill, upgradeSkillData.SkillIcon);
        companionSkillNameGrammerData = Singleton<SkillNameTable>.Instance.GetData(upgradeSkillData.CompanionSkillID);
        SetLabel(CompanionUiElement.SkillEnchant_Label_UltimateSkillName, companionSkillNameGrammerData.nameGrammer);
        byte b2 = 3;
        for (int k = 0; k < 3; k++)
        {
            companionSlots = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Object_UltimateSkillEnchant_{k + 1}");
            SetActive(companionSlots, b2 == k + 1);
        }
        for (int l = 0; l < b2; l++)
        {
            companionSlots2 = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Sprite_USE{b2}Step{l + 1}");
            SetActive(companionSlots2, l < item.upgradeStep);
        }

        // Passive rows are numbered by their order in the FindAll result, so entry m fills row
        // m+1.
        List<UpgradeStateData> list = selectedCompanion.Skills.FindAll((UpgradeStateData x) => x.Definition == SkillFilter.AwakenPassiveSkill);
        CompanionUiElement companionSlots3 = CompanionUiElement.SkillEnchant_Icon_AwakenPassiveSkill1;
        CompanionUiElement companionSlots4 = CompanionUiElement.SkillEnchant_Label_AwakenPassiveSkill1Name;
        for (int m = 0; m < list.Count; m++)
        {
            item = list[m];
            upgradeSkillData = Singleton<SkillTable3>.Instance.GetData(item.Level);
            companionSlots3 = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Icon_AwakenPassiveSkill{m + 1}");
            companionSlots4 = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Label_AwakenPassiveSkill{m + 1}Name");
            SetImage(companionSlots3, upgradeSkillData.SkillIcon);
            companionSkillNameGrammerData = Singleton<SkillNameTable>.Instance.GetData(upgradeSkillData.CompanionSkillID);
            SetLabel(companionSlots4, companionSkillNameGrammerData.nameGrammer);
            byte b3 = 3;
            for (int n = 0; n < 3; n++)
            {
                companionSlots = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Object_AwakenPassiveSkill{m + 1}Enchant_{n + 1}");
                SetActive(companionSlots, b3 == n + 1);
            }
            for (int num = 0; num < b3; num++)
            {
                // The name carries both the passive index and the slot count. For example, m=0,
                // b3=3 and num=0 give SkillEnchant_Sprite_APS1E3Step1.
                companionSlots2 = UiHelper.EnumParse<CompanionUiElement>($"SkillEnchant_Sprite_APS{m + 1}E{b3}Step{num + 1}");
                SetActive(companionSlots2, num < item.upgradeStep);
            }
        }
    }

    /// <summary>
    /// Toggles the repeat-able and repeat-unable objects and sets SelectedSkillEnchantStep, the
    /// number of steps a repeated enchant would perform.
    /// </summary>
    private void SetRepeat(bool state)
    {
        SetActive(CompanionUiElement.SkillEnchant_Object_RepeatAble, state);
        SetActive(CompanionUiElement.SkillEnchant_Object_RepeatUnable, !state);
        // Stays at 1 when repeating is not available.
        SelectedSkillEnchantStep = 1;
        if (state)
        {
            // When repeating is available, the count starts at 0 and grows only by steps that can
            // be paid for.
            SelectedSkillEnchantStep = 0;
            UpgradeStateData item = null;
            switch (SelectedSkill)
            {
                case AwakenSkillSlot.Normal:
                    item = selectedCompanion.Skills.Find((UpgradeStateData x) => x.Definition == SkillFilter.NormalSkill);
                    break;
                case AwakenSkillSlot.Ultimate:
                    item = selectedCompanion.Skills.Find((UpgradeStateData x) => x.Definition == SkillFilter.UltimateSkill);
                    break;
                case AwakenSkillSlot.AwakenPassive1:
                    {
                        // The passive slots index the FindAll list in order, so AwakenPassive2
                        // needs at least two passive entries and AwakenPassive3 needs three.
                        List<UpgradeStateData> list3 = selectedCompanion.Skills.FindAll((UpgradeStateData x) => x.Definition == SkillFilter.AwakenPassiveSkill);
                        item = list3[0];
                        break;
                    }
                case AwakenSkillSlot.AwakenPassive2:
                    {
                        List<UpgradeStateData> list2 = selectedCompanion.Skills.FindAll((UpgradeStateData x) => x.Definition == SkillFilter.AwakenPassiveSkill);
                        item = list2[1];
                        break;
                    }
                case AwakenSkillSlot.AwakenPassive3:
                    {
                        List<UpgradeStateData> list = selectedCompanion.Skills.FindAll((UpgradeStateData x) => x.Definition == SkillFilter.AwakenPassiveSkill);
                        item = list[2];
                        break;
                    }
                default:
                    {
                        // Reports an EnumSetting error that names the enum type and the unhandled
                        // value.
                        string message = $"{SelectedSkill.GetType().Name}의 {SelectedSkill} 설정이 되어 있지않습니다";
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                        break;
                    }
            }
            // A skill at step 3 has no steps left, so the count stays 0.
            if (item.upgradeStep == 3)
            {
                return;
            }
            // Card stack path: each step costs DungeonLevel exp. For example, upgradeStep 1, exp 5
            // and DungeonLevel 2 give Min(3-1, 5/2) = 2 steps.
            CardStackCost compIngCost = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseCardStack, selectedCompanion.Info.companionID);
            if (selectedCompanion.Info.exp >= compIngCost.DungeonLevel)
            {
                SelectedSkillEnchantStep = 3 - item.upgradeStep;
                SelectedSkillEnchantStep = Mathf.Min(SelectedSkillEnchantStep, selectedCompanion.Info.exp / compIngCost.DungeonLevel);
                return;
            }
            // Ingredient path, used only when exp cannot pay even one card stack step.
            compIngCost = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseIngredient, selectedCompanion.Info.companionID);
            int num = 3 - item.upgradeStep;
            ItemMatcher data = null;
            // Holds running totals per ItemKind and Id across all the steps counted so far, with
            // SecondaryId used as the amount.
            List<ItemMatcher> list4 = new List<ItemMatcher>();
            ItemMatcher itemCostData = null;
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < compIngCost.ObjCount; j++)
                {
                    data = compIngCost.Objs[j];
                    itemCostData = list4.Find((ItemMatcher x) => x.ItemKind == data.ItemKind && x.Id == data.Id);
                    if (itemCostData == null)
                    {
                        itemCostData = new ItemMatcher();
                        itemCostData.ItemKind = data.ItemKind;
                        itemCostData.Id = data.Id;
                        itemCostData.SecondaryId = data.SecondaryId;
                        list4.Add(itemCostData);
                    }
                    else
                    {
                        // If the same item appears again, its amount is added to the existing
                        // total. For example, an item costing 10 per step is checked at 10, then
                        // at 20.
                        itemCostData.SecondaryId += data.SecondaryId;
                    }
                    // Each check uses the total so far, so the first step the user cannot afford
                    // ends the count and keeps only the earlier steps.
                    if (!Singleton<UserData2>.Instance.PossibleConsume(itemCostData.ItemKind, itemCostData.Id, itemCostData.SecondaryId))
                    {
                        return;
                    }
                }
                // A step is counted only after every cost object for it passes the total check.
                SelectedSkillEnchantStep++;
            }
        }
    }
}
