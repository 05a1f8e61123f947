/*
 * Fills the companion dialog's information, level-up and evolution panels for one companion.
 * Static definitions come from singleton tables, and owned quantities come from the UserData2
 * singleton. ShowCompanionInfo writes stats, skill icons and rune slots. ShowLevelUp opens the
 * level-up panel, fills the one-step cost view through UpdateLevelUpInfo, then runs
 * CalculateRepeatLevels with the dialog's isDetailView flag. The results are left in the fields
 * CanEnchant, ingredientEnough, hasMoney and pageIndex. Many UI elements are picked by enum names
 * built at runtime from a prefix plus a 1-based index.
 */
using System.Collections.Generic;

public partial class CompanionDlg : UIForm
{
    void ShowCompanionInfo(Companion companion)
    {
        // The table row supplies the group index that selects the attraction entry; with no
        // attraction the label shows level 0.
        CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(companion.Info.index); // 용병 데이터 구조체
        Attraction attraction = Singleton<UserData2>.Instance.GetAttraction(companionData.CompanionGroupIndex);
        
        SetLabelText(CompanionUiElement.Information_Label_Attraction, string.Format("{0}", (attraction != null) ? attraction.Info.level : 0));
        SetLabelText(CompanionUiElement.Information_Label_Grade, Companion.GetGradeText(companion.Info.grade));
        SetLabelText(CompanionUiElement.Information_Label_Element, Companion.GetElementText(companion.Info.element));
        SetLabelText(CompanionUiElement.Information_Label_Speed, string.Format("{0}", companion.Info.speed));
        // The n0 format groups thousands and drops decimals, so a total of 12345 shows as 12,345
        // under an English culture.
        SetLabelText(CompanionUiElement.Information_Label_MaxHP, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.MaxHP)));
        SetLabelText(CompanionUiElement.Information_Label_Atk, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.Atk)));
        SetLabelText(CompanionUiElement.Information_Label_Critical, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.Critical)));
        SetLabelText(CompanionUiElement.Information_Label_CriticalDamage, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.CriticalDamage)));
        SetLabelText(CompanionUiElement.Information_Label_Defence, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.Defence)));
        SetLabelText(CompanionUiElement.Information_Label_DamageReduce, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.DamageReduce)));
        SetLabelText(CompanionUiElement.Information_Label_Infect, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.Infect)));
        SetLabelText(CompanionUiElement.Information_Label_Resist, string.Format("{0:n0}", companion.GetTotalStat(CharacterStat.Resist)));

        SkillData skillData = null;
        UpgradeStateData skill = null;
        // Find returns the first skill with this definition, and that skill's Level value is the
        // key passed to SkillTable3 for the icon.
        skill = companion.Skills.Find(x => x.Definition == SkillFilter.NormalSkill);
        skillData = Singleton<SkillTable3>.Instance.Get(skill.Level);
        SetSprite(CompanionUiElement.Information_Icon_NormalSkill, skillData.IconName);

        skill = companion.Skills.Find(x => x.Definition == SkillFilter.UltimateSkill);
        skillData = Singleton<SkillTable3>.Instance.Get(skill.Level);
        SetSprite(CompanionUiElement.Information_Icon_UltimateSkill, skillData.IconName);

        CompanionUiElement awakenIcon = CompanionUiElement.Information_Icon_AwakenSkill1;
        // FindAll keeps list order, so the loop maps the i-th awaken passive to the element named
        // with i + 1; for example, i = 0 fills Information_Icon_AwakenSkill1.
        List<UpgradeStateData> awakenSkills = companion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
        for (int i = 0; i < 3; i++)
        {
            skillData = Singleton<SkillTable3>.Instance.Get(awakenSkills[i].Level);
            awakenIcon = UiHelper.ParseEnum<CompanionUiElement>($"Information_Icon_AwakenSkill{i + 1}");
            SetSprite(awakenIcon, skillData.IconName);
        }

        CompanionUiElement runeSlot = CompanionUiElement.Information_Object_EquipRuneSlot1;
        CompanionUiElement runeIcon = CompanionUiElement.Information_Icon_Rune1;
        CompanionUiElement runeEnchantStep = CompanionUiElement.Information_Label_RuneEnchantStep1;
        RuneData2 runeData = null;
        Rune rune = null;
        // Rune slots are numbered 0 to 5 in rune data but 1 to 6 in element names, so the rune
        // with slot 0 drives EquipRuneSlot1. An empty slot hides its slot object and leaves the
        // icon and label untouched.
        for (int i = 0; i < 6; i++)
        {
            rune = companion.Runes.Find(x => x.Data.slot == i);
            runeSlot = UiHelper.ParseEnum<CompanionUiElement>($"Information_Object_EquipRuneSlot{i + 1}");
            SetObjectActive(runeSlot, (rune != null));
            if (rune != null)
            {
                runeIcon = UiHelper.ParseEnum<CompanionUiElement>($"Information_Icon_Rune{i + 1}");
                runeEnchantStep = UiHelper.ParseEnum<CompanionUiElement>($"Information_Label_RuneEnchantStep{i + 1}");
                runeData = Singleton<RuneTable>.Instance.Get(rune.Data.index);
                SetSprite(runeIcon, runeData.IconName);
                // The enchant label is shown and written only for a step above zero; for example,
                // step 3 shows "+3".
                SetObjectActive(runeEnchantStep, (runeData.EnchantStep > 0));
                if (runeData.EnchantStep > 0) { SetLabelText(runeEnchantStep, $"+{runeData.EnchantStep}"); }
            }
        }
    }

    void UpdateRepresentButton(Companion companion)
    {
        // The button is disabled when this companion's index already equals the user's typical
        // companion index.
        GetUiComponent<UIButton>(CompanionUiElement.Companion_Button_RepresentCompanion).isEnabled = (companion.Info.index != Singleton<UserData2>.Instance.typicalCompanionIndex);
    }

    void SetLevelUpPanelActive(bool active) { SetObjectActive(CompanionUiElement.Companion_Panel_LevelUp, active); }

    /// <summary>
    /// The order matters: the panel is activated, then the one-step costs are shown. The repeat
    /// count is computed last and reads selectedCompanion rather than this argument.
    /// </summary>
    void ShowLevelUp(Companion companion)
    {
        SetLevelUpPanelActive(true);
        UpdateLevelUpInfo(companion);
        CalculateRepeatLevels(isDetailView);
    }

    void UpdateLevelUpInfo(Companion companion)
    {
        // Level 50 is treated as the cap. At the cap only the base Atk and MaxHP are shown, and
        // the cost block is skipped, so CanEnchant, ingredientEnough and hasMoney keep their
        // previous values.
        bool isMax = (companion.Info.level == 50);

        SetObjectActive(CompanionUiElement.LevelUp_Object_Proceeding, !isMax); SetObjectActive(CompanionUiElement.LevelUp_Object_Max, isMax);
        if (isMax)
        {
            SetLabelText(CompanionUiElement.LevelUp_Label_AtkMax, string.Format("{0:n0}", companion.GetBaseStat(CharacterStat.Atk))); SetLabelText(CompanionUiElement.LevelUp_Label_MaxHPMax, string.Format("{0:n0}", companion.GetBaseStat(CharacterStat.MaxHP)));
        }
        else
        {
            // D2 pads to two digits, so level 7 shows LV.07 next to LV.08.
            SetLabelText(CompanionUiElement.LevelUp_Label_LevelCurrent, string.Format("LV.{0:D2}", companion.Info.level)); SetLabelText(CompanionUiElement.LevelUp_Label_LevelNext, string.Format("LV.{0:D2}", companion.Info.level + 1));
            SetLabelText(CompanionUiElement.LevelUp_Label_AtkCurrent, string.Format("{0:n0}", companion.GetBaseStat(CharacterStat.Atk))); SetLabelText(CompanionUiElement.LevelUp_Label_MaxHPCurrent, string.Format("{0:n0}", companion.GetBaseStat(CharacterStat.MaxHP)));
            // Next-level values come from the static formula with the table index and level + 1,
            // so they match the base-stat view used for the current values.
            SetLabelText(CompanionUiElement.LevelUp_Label_AtkNext, string.Format("{0:n0}", Companion.CalculateStat(CharacterStat.Atk, companion.Info.index, companion.Info.level + 1))); SetLabelText(CompanionUiElement.LevelUp_Label_MaxHPNext, string.Format("{0:n0}", Companion.CalculateStat(CharacterStat.MaxHP, companion.Info.index, companion.Info.level + 1)));
        }

        if (!isMax)
        {
            // Costs are read from the level-up group's row for the next level. If a kind appears
            // more than once, the last Ingredient and the last Money entry win, and other kinds
            // are ignored.
            LevelUpData levelUpData = Singleton<LevelUpTable>.Instance.GetLevelUpData(companion.Info.levelUpGroup, companion.Info.level + 1);
            ItemMatcher ingredient = null;
            ItemMatcher money = null;
            for (int i = 0; i < levelUpData.ConsumeList.Count; i++)
            {
                if (levelUpData.ConsumeList[i].ItemKind.Equals(RewardType.Ingredient)) { ingredient = levelUpData.ConsumeList[i]; }
                else if (levelUpData.ConsumeList[i].ItemKind.Equals(RewardType.Money)) { money = levelUpData.ConsumeList[i]; }
            }
            // SecondaryId serves as the required quantity: it is passed to HasEnough and is also
            // the number displayed.
            bool hasIngredient = Singleton<UserData2>.Instance.HasEnough(ingredient.ItemKind, ingredient.Id, ingredient.SecondaryId);
            SetSprite(CompanionUiElement.LevelUp_Icon_Ingredient, UiHelper.GetItemIconName(ingredient.ItemKind, ingredient.Id));
            SetObjectActive(CompanionUiElement.LevelUp_Label_IngredientConsumeValueAble, hasIngredient); SetObjectActive(CompanionUiElement.LevelUp_Label_IngredientConsumeValueUnable, !hasIngredient);
            if (hasIngredient)
            {
                SetLabelText(CompanionUiElement.LevelUp_Label_IngredientConsumeValueAble, string.Format("{0:n0}", ingredient.SecondaryId));
            }
            else
            {
                SetLabelText(CompanionUiElement.LevelUp_Label_IngredientConsumeValueUnable, string.Format("{0:n0}", ingredient.SecondaryId));
            }

            bool hasEnoughMoney = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
            // The level-up able and unable objects follow the ingredient check alone, while the
            // ruby objects follow the money check.
            SetObjectActive(CompanionUiElement.LevelUp_Object_LevelUpAble, hasIngredient); SetObjectActive(CompanionUiElement.LevelUp_Object_LevelUpUnable, !hasIngredient);
            SetObjectActive(CompanionUiElement.LevelUp_Object_RubyAble, hasEnoughMoney); SetObjectActive(CompanionUiElement.LevelUp_Object_RubyUnable, !hasEnoughMoney);
            if (hasEnoughMoney)
            {
                SetLabelText(CompanionUiElement.LevelUp_Label_RubyConsumeValueAble, string.Format("{0:n0}", money.SecondaryId));
            }
            else
            {
                SetLabelText(CompanionUiElement.LevelUp_Label_RubyConsumeValueUnable, string.Format("{0:n0}", money.SecondaryId));
            }

            // CanEnchant needs both costs covered, while the two separate flags keep each result
            // on its own.
            CanEnchant = (hasIngredient && hasEnoughMoney);
            ingredientEnough = hasIngredient;
            hasMoney = hasEnoughMoney;
        }
    }
    
    /// <summary>
    /// When repeat is on, this counts how many consecutive levels above the current one the user
    /// could pay for at once, and stores the count in pageIndex.
    /// </summary>
    void CalculateRepeatLevels(bool repeat)
    {
        SetObjectActive(CompanionUiElement.LevelUp_Object_RepeatAble, repeat);
        SetObjectActive(CompanionUiElement.LevelUp_Object_RepeatUnable, !repeat);
        // pageIndex stays 1 when repeat is off or the companion is at level 50.
        pageIndex = 1;

        if (repeat)
        {
            if (selectedCompanion.Info.level >= 50) { return; }

            // Starts at 0 and gains one for each level whose cumulative cost is still affordable.
            pageIndex = 0;
            LevelUpData levelUpData = null;
            ItemMatcher consumeData = null;
            List<ItemMatcher> totalList = new List<ItemMatcher>();
            ItemMatcher total = null;
            int maxLevel = Companion.GetMaxLevel(selectedCompanion.Info.grade);
            int requiredExp = 0;
            // Each level's entries are merged into totalList by kind and id, summing SecondaryId,
            // so every check tests the running total. For example, with costs of 100 and 150 of
            // one money and 200 owned, the first level passes (100) and the second fails (250),
            // returning with pageIndex 1.
            for (int i = selectedCompanion.Info.level + 1; i <= maxLevel; i++)
            {
                levelUpData = Singleton<LevelUpTable>.Instance.GetLevelUpData(selectedCompanion.Info.levelUpGroup, i);
                for (int j = 0; j < levelUpData.EntryCount; j++)
                {
                    consumeData = levelUpData.ConsumeList[j];
                    total = totalList.Find(x => x.ItemKind == consumeData.ItemKind && x.Id == consumeData.Id);
                    if (total == null)
                    {
                        // A new ItemMatcher is created instead of storing consumeData, so adding
                        // to SecondaryId never changes the table's own entry.
                        total = new ItemMatcher();
                        total.ItemKind = consumeData.ItemKind;
                        total.Id = consumeData.Id;
                        total.SecondaryId = consumeData.SecondaryId;
                        totalList.Add(total);
                    }
                    else { total.SecondaryId += consumeData.SecondaryId; }
                    // The check runs after each entry is merged, so a failing entry returns before
                    // pageIndex++, and only fully paid levels are counted.
                    if (!Singleton<UserData2>.Instance.HasEnough(total.ItemKind, total.Id, total.SecondaryId)
                        || selectedCompanion.Info.exp < requiredExp) { return; }
                }
                pageIndex++;
            }
        }        
    }

    void SetEvolutionPanelActive(bool active) { SetObjectActive(CompanionUiElement.Companion_Panel_Evolution, active); }
    /// <summary>
    /// Mirrors ShowLevelUp: it opens the panel, refreshes its contents for the companion, then sets
    /// the repeat view from isDetailView.
    /// </summary>
    void ShowEvolution2(Companion companion)
    {
        SetEvolutionPanelActive(true);
        RefreshEvolution(companion);
        SetEvolveRepeat(isDetailView);
    }
}
