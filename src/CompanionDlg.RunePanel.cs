/*
 * Fills two parts of the companion dialog: the skill enchant view and the rune panel with its
 * inventory. For the chosen skill slot, ShowSkillEnchantInfo finds the skill record and resolves
 * its name, description and three step effects from the tables. It then picks a consume mode and
 * checks whether the user has enough of each cost, storing the result in fields for other handlers
 * to read. RefreshRunePanel lists each stat, up to three completed rune sets and six equip slots.
 * SelectRuneSlot opens either the rune's details or the inventory. Many UI elements are found by
 * building their enum member names from a pattern and a one-based index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanionDlg : UIForm
{
    /// <summary>
    /// Stores the slot in SelectedSkill, then resolves the matching skill record and fills labels,
    /// step markers, selection highlights and cost widgets. Cost widgets are filled only while the
    /// skill is below step 3. The three passive slots index the list of awaken-passive skills in
    /// order, so the companion must own at least that many for the chosen slot.
    /// </summary>
    private void ShowSkillEnchantInfo(Companion pCompanion, AwakenSkillSlot currentSelectSlot)
    {
        this.SelectedSkill = currentSelectSlot;

        UpgradeStateData pSkillData = null;
        // Normal and Ultimate take the first skill whose Definition matches. Passive 1 to 3 take
        // list positions 0, 1 and 2 of every awaken-passive match.
        switch (this.SelectedSkill)
        {
           case AwakenSkillSlot.Normal:
               pSkillData = pCompanion.Skills.Find(x => x.Definition == SkillFilter.NormalSkill);
               break;
           case AwakenSkillSlot.Ultimate:
               pSkillData = pCompanion.Skills.Find(x => x.Definition == SkillFilter.UltimateSkill);
               break;
           case AwakenSkillSlot.AwakenPassive1:
               var pPassiveSkills = pCompanion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
               pSkillData = pPassiveSkills[0];
               break;
           case AwakenSkillSlot.AwakenPassive2:
               var pPassiveSkills2 = pCompanion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
               pSkillData = pPassiveSkills2[1];
               break;
           case AwakenSkillSlot.AwakenPassive3:
               var pPassiveSkills3 = pCompanion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
               pSkillData = pPassiveSkills3[2];
               break;
           default:
               // Unknown slot values are reported through ErrorProcessManager with the enum type
               // name and value, in the EnumSetting category.
               string pErrMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", currentSelectSlot.GetType().Name, currentSelectSlot);
               PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, pErrMsg, 1);
               break;
        }

        // The enchant row is keyed by the skill record's Level. Its NameId, Index, Tags and Keys
        // drive every label filled below.
        SkillData pSkillEnchantTable = Singleton<SkillTable3>.Instance.Get(pSkillData.Level);
        AwakenNameData pSkillNameData = Singleton<SkillNameTable>.Instance.Get(pSkillEnchantTable.NameId);
        SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_SelectName, pSkillNameData.Text);
        SkillDescriptionRecord pSkillDescData = Singleton<SkillDescriptionTable>.Instance.GetRow(pSkillEnchantTable.Index);
        SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_SelectDesc, pSkillDescData.Text);

        CompanionDlg.CompanionUiElement pNotEnchantObject = CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectStep1NotEnchant;
        CompanionDlg.CompanionUiElement pEnchantObject = CompanionDlg.CompanionUiElement.SkillEnchant_Object_SSStep1Enchant;
        CompanionDlg.CompanionUiElement pEffectLabel = CompanionDlg.CompanionUiElement.SkillEnchant_Object_SSStep1Enchant;

        EnchantStepRecord pEnchantStep = null;

        // Each of the three steps shows either its enchanted or its not-enchanted object. With
        // upgradeStep 1, step 1 shows SSStep1Enchant and writes ESelectStep1Eff, while steps 2 and
        // 3 show SelectStep2/3NotEnchant and write NESelectStep2/3Eff. Tags[i] and Keys[i] must
        // exist for i up to 2.
        for (var i = 0; i < 3; ++i)
        {
            pNotEnchantObject = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("SkillEnchant_Object_SelectStep{0}NotEnchant", (i + 1)));
            pEnchantObject = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("SkillEnchant_Object_SSStep{0}Enchant", (i + 1)));

            SetVisible(pNotEnchantObject, i >= pSkillData.upgradeStep);

            SetVisible(pEnchantObject, i < pSkillData.upgradeStep);

            pEnchantStep = Singleton<SkillEnchantEntry>.Instance.Get(pSkillEnchantTable.Tags[i]);

            // Both branches write the same "description key" text; only the target label differs
            // by enchanted state.
            if (i < pSkillData.upgradeStep)
            {
                pEffectLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("SkillEnchant_Label_ESelectStep{0}Eff", (i + 1)));
                SetLabel(pEffectLabel, string.Format("{0} {1}", pEnchantStep.Description, (pSkillEnchantTable.Keys[i])));
            }
            else
            {
                pEffectLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("SkillEnchant_Label_NESelectStep{0}Eff", (i + 1)));
                SetLabel(pEffectLabel, string.Format("{0} {1}", pEnchantStep.Description, (pSkillEnchantTable.Keys[i])));
            }
        }

        // Exactly one Select object is shown for the current slot, and the NotSelect object of
        // every other slot is shown in its place.
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectNormal, this.SelectedSkill == AwakenSkillSlot.Normal);
        
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectUltimate, this.SelectedSkill == AwakenSkillSlot.Ultimate);
        
        
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectAwaken1, this.SelectedSkill == AwakenSkillSlot.AwakenPassive1);
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectAwaken2, this.SelectedSkill == AwakenSkillSlot.AwakenPassive2);
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SelectAwaken3, this.SelectedSkill == AwakenSkillSlot.AwakenPassive3);

        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_NotSelectNormal, this.SelectedSkill != AwakenSkillSlot.Normal);

        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_NotSelectUltimate, this.SelectedSkill != AwakenSkillSlot.Ultimate);
        
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_NotSelectAwaken1, this.SelectedSkill != AwakenSkillSlot.AwakenPassive1);
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_NotSelectAwaken2, this.SelectedSkill != AwakenSkillSlot.AwakenPassive2);
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_NotSelectAwaken3, this.SelectedSkill != AwakenSkillSlot.AwakenPassive3);

        // Step 3 counts as the cap. It swaps the Proceeding object for Max and skips all cost
        // logic, which also leaves CanEnchant, ingredientEnough and hasMoney unchanged.
        var pSkillMax = pSkillData.upgradeStep == 3;

        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_Proceeding, !pSkillMax);
        SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_Max, pSkillMax);

        if (!pSkillMax)
        {
            // The card-stack cost for the companion's grade sets the threshold. If Info.exp is at
            // least that row's DungeonLevel, card stacking is used; otherwise ingredients are. The
            // cost row is then fetched again for the chosen mode, so the amounts below match it.
            var pSEGStep = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseCardStack, pCompanion.Info.Grade);
            this.companionModel = pCompanion.Info.exp >= pSEGStep.DungeonLevel ? ConsumeItemType.UseCardStack : ConsumeItemType.UseIngredient;

            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_UseCardStack, this.companionModel == ConsumeItemType.UseCardStack);
            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_UseIngredient, this.companionModel == ConsumeItemType.UseIngredient);

            pSEGStep = Singleton<CardStackCostManager>.Instance.GetCost(this.companionModel, pCompanion.Info.Grade);

            var pResult = false;

            switch (this.companionModel)
            {
                case ConsumeItemType.UseCardStack:
                    // Card-stack mode always counts as affordable. It shows the companion's
                    // thumbnail, the DungeonLevel value as the card count and the grade icon.
                    string pSpritePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(pCompanion.Info.index));
                    UI2DSprite pUI2DSprite = this.FindControl<UI2DSprite>(CompanionDlg.CompanionUiElement.SkillEnchant_UI2DSprite_CardThumbnail);
                    pUI2DSprite.sprite2D = UiHelper.LoadResource<Sprite>(pSpritePath);
                    SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_UseCardNum, string.Format("{0}", pSEGStep.DungeonLevel));
                    SetIcon(CompanionDlg.CompanionUiElement.SkillEnchant_Sprite_OriginGrade, Companion.GetGradeIconPath(pCompanion.Info.Grade));

                    pResult = true;
                    break;
                case ConsumeItemType.UseIngredient:
                    // Ingredient mode takes the first Ingredient entry in the cost row. HasEnough
                    // checks the user's holding against its SecondaryId, which is also shown as
                    // the amount, formatted with thousands separators.
                    ItemMatcher pSEGProvideHad = pSEGStep.Objs.Find(x => x.ItemKind == RewardType.Ingredient);
                    SetIcon(CompanionDlg.CompanionUiElement.SkillEnchant_Icon_Ingredient, UiHelper.GetItemIcon(pSEGProvideHad.ItemKind, pSEGProvideHad.Id));
                    pResult = Singleton<UserData2>.Instance.HasEnough(pSEGProvideHad.ItemKind, pSEGProvideHad.Id, pSEGProvideHad.SecondaryId);

                    SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Label_IngredientConsumeValueAble, pResult);
                    SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Label_IngredientConsumeValueUnable, !pResult);

                    if (pResult)
                    {
                        SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_IngredientConsumeValueAble, string.Format("{0:n0}", pSEGProvideHad.SecondaryId));
                    }
                    else
                    {
                        SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_IngredientConsumeValueUnable, string.Format("{0:n0}", pSEGProvideHad.SecondaryId));
                    }

                    break;
                default:
                    string pErrMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", this.companionModel.GetType().Name, this.companionModel);
                    PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, pErrMsg, 1);
                    break;
            }
            
            // The money entry is looked up in the cost row for either mode, and its check is kept
            // apart from the ingredient one.
            ItemMatcher pSEGProvideGold = pSEGStep.Objs.Find(x => x.ItemKind == RewardType.Money);
            bool pMoneyResult = Singleton<UserData2>.Instance.HasEnough(pSEGProvideGold.ItemKind, pSEGProvideGold.Id, pSEGProvideGold.SecondaryId);

            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SkillEnchantAble, pResult);
            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_SkillEnchantUnable, !pResult);

            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_RubyAble, pMoneyResult);
            SetVisible(CompanionDlg.CompanionUiElement.SkillEnchant_Object_RubyUnable, !pMoneyResult);

            if (pMoneyResult)
            {
                SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_RubyConsumeValueAble, string.Format("{0:n0}", pSEGProvideGold.SecondaryId));
            }
            else
            {
                SetLabel(CompanionDlg.CompanionUiElement.SkillEnchant_Label_RubyConsumeValueUnable, string.Format("{0:n0}", pSEGProvideGold.SecondaryId));
            }

            // Enchanting needs both checks to pass. Each result is also stored alone so other
            // handlers can tell which requirement failed.
            CanEnchant = pResult && pMoneyResult;
            ingredientEnough = pResult;
            hasMoney = pMoneyResult;
        }
    }
    
    /// <summary>
    /// Only toggles the rune panel root; its contents are filled by RefreshRunePanel.
    /// </summary>
    private void ShowRunePanel(bool pOn)
    {
        SetVisible(CompanionDlg.CompanionUiElement.Companion_Panel_Rune, pOn);
    }

    private void OpenRunePanel(Companion pCompanion)
    {
        ShowRunePanel(true);
        RefreshRunePanel(pCompanion);
    }

    /// <summary>
    /// Fills three sections in order: per-stat totals, completed rune sets and equipped rune slots.
    /// It reads only the companion and the tables, so it can be called again to redraw after a
    /// change.
    /// </summary>
    private void RefreshRunePanel(Companion pCompanion)
    {
        var pRuneStatTypeLabel = CompanionDlg.CompanionUiElement.Rune_Label_MaxHP;
        var pRuneStatTypeLabelAdd = CompanionDlg.CompanionUiElement.Rune_Label_MaxHPIncrease;
        var pRuneStatTypeValue = 0;
        var pRuneStatTypeValueAdd = 0;
        CharacterStat pStat;
        // Walks every CharacterStat value and skips the one whose integer is 0. Each stat maps by
        // name to a pair of labels, for example MaxHP to Rune_Label_MaxHP and
        // Rune_Label_MaxHPIncrease.
        Array pStatValues = Enum.GetValues(typeof(CharacterStat));

        for (int j = 0; j < pStatValues.Length; j++)
        {
            pStat = (CharacterStat)pStatValues.GetValue(j);

            if ((int)(pStat) == 0)
                continue;

            pRuneStatTypeLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_{0}", pStat));
            pRuneStatTypeLabelAdd = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_{0}Increase", pStat));
            pRuneStatTypeValue = pCompanion.GetTotalStat(pStat);
            pRuneStatTypeValueAdd = pCompanion.GetRuneStat(pStat);

            SetLabel(pRuneStatTypeLabel, string.Format("{0:n0}", pRuneStatTypeValue));

            // The increase label appears only for a positive rune bonus. A bonus of 12 reads
            // "+12", and zero or negative bonuses hide it.
            SetVisible(pRuneStatTypeLabelAdd, pRuneStatTypeValueAdd > 0);
            if (pRuneStatTypeValueAdd > 0)
            {
                SetLabel(pRuneStatTypeLabelAdd, string.Format("+{0}", pRuneStatTypeValueAdd));
            }
        }

        CompanionDlg.CompanionUiElement pRuneSetGroupObject = CompanionDlg.CompanionUiElement.Rune_Object_RuneSet1;
        CompanionDlg.CompanionUiElement pRuneSetGroupNameLabel = CompanionDlg.CompanionUiElement.Rune_Label_RuneGroupName1;
        CompanionDlg.CompanionUiElement pRuneSetGroupEffectLabel = CompanionDlg.CompanionUiElement.Rune_Label_RuneSetDesc1;

        var pRuneSets = pCompanion.CompletedGroups;

        RuneCategory pRuneSetTable;
        
        ClassRecord pRuneSetGroupTable;
        UpgradeDescription pRuneSetGroupEffectTable;

        // True when no rune set is complete; it selects the empty-set view.
        var pRuneSetEmpty = pRuneSets.Count == 0;

        SetVisible(CompanionDlg.CompanionUiElement.Rune_Object_RuneSet, !pRuneSetEmpty);
        SetVisible(CompanionDlg.CompanionUiElement.Rune_Object_RuneSetEmpty, pRuneSetEmpty);
        
        if (!pRuneSetEmpty)
        {
            // Three set slots are available, so any completed groups beyond the third are not
            // shown. With two groups, slots 1 and 2 are filled and slot 3 is hidden.
            for (var i = 0; i < 3; ++i)
            {
                pRuneSetGroupObject = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Object_RuneSet{0}", i + 1));
                SetVisible(pRuneSetGroupObject, i < pRuneSets.Count);

                if (i < pRuneSets.Count)
                {
                    // The group row gives Grade, which names the set through ClassTable, and Stat,
                    // which gives the effect text through ItemDescTable.
                    pRuneSetTable = Singleton<RuneGroupTable>.Instance.Get(pRuneSets[i]);
                    pRuneSetGroupTable = Singleton<ClassTable>.Instance.Get(pRuneSetTable.Grade);
                    pRuneSetGroupNameLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_RuneGroupName{0}", i + 1));
                    SetLabel(pRuneSetGroupNameLabel, pRuneSetGroupTable.Text);

                    pRuneSetGroupEffectTable = Singleton<ItemDescTable>.Instance.Get(pRuneSetTable.Stat);

                    pRuneSetGroupEffectLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_RuneSetDesc{0}", i + 1));

                    SetLabel(pRuneSetGroupEffectLabel, pRuneSetGroupEffectTable.Text);
                }
            }
        }

        RuneData2 pRune;

        CompanionDlg.CompanionUiElement pRuneSlotObject;
        CompanionDlg.CompanionUiElement pRuneIconThumbnail;
        CompanionDlg.CompanionUiElement pRunenameLabel;
        CompanionDlg.CompanionUiElement pRuneEnchantStepLabel;
        
        ClassRecord pRuneTypeTable;

        Rune pEquipRune;

        // Equip slots are zero-based in the rune data but one-based in element names, so data slot
        // 0 fills EquipRuneSlot1. Slots with no rune are hidden. If several runes share a slot,
        // only the first found is shown.
        for (var i = 0; i < 6; ++i)
        {
            pEquipRune = pCompanion.Runes.Find(x => x.Data.slot == i);
            
            pRuneSlotObject = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Object_EquipRuneSlot{0}", i + 1));
            SetVisible(pRuneSlotObject, pEquipRune != null);

            if (pEquipRune != null)
            {
                pRune = Singleton<RuneTable>.Instance.Get(pEquipRune.Data.index);
                pRuneIconThumbnail = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Icon_Rune{0}", i + 1));
                pRunenameLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_RuneName{0}", i + 1));
                pRuneEnchantStepLabel = UiHelper.ParseEnum<CompanionDlg.CompanionUiElement>(string.Format("Rune_Label_RuneEnchantStep{0}", i + 1));

                SetIcon(pRuneIconThumbnail, pRune.IconName);

                pRuneTypeTable = Singleton<ClassTable>.Instance.Get(pRune.Rarity);

                SetLabel(pRunenameLabel, pRuneTypeTable.Text);

                // The enchant step label is hidden at step 0 and shows, for example, "+3" at step
                // 3.
                SetVisible(pRuneEnchantStepLabel, pRune.EnchantStep > 0);
                if (pRune.EnchantStep > 0)
                {
                    SetLabel(pRuneEnchantStepLabel, string.Format("+{0}", pRune.EnchantStep));
                }
            }
        }
    }

    /// <summary>
    /// pUISlotNumber is one-based, so UI slot 1 matches runes with data slot 0. An occupied slot
    /// opens that rune's details. An empty slot opens the inventory using the stored stat filter
    /// and order mode.
    /// </summary>
    private void SelectRuneSlot(int pUISlotNumber, Companion pCompanion)
    {
        SelectedRuneSlot = pUISlotNumber;

        Rune pMatchingRune = pCompanion.Runes.Find(x => x.Data.slot == pUISlotNumber - 1);

        if (pMatchingRune != null)
        {
            OpenRuneInfo(pUISlotNumber, pMatchingRune);
        }
        else
        {
            OpenRuneInventory(pUISlotNumber, displayedStats, enchantMode);
        }
    }

    private void ShowRuneInventoryPanel(bool pOn)
    {
        SetVisible(CompanionDlg.CompanionUiElement.Companion_Panel_RuneInventory, pOn);
    }
    
    /// <summary>
    /// selectedRune is cleared before the grid is rebuilt. The info pane is then given whatever
    /// selectedRune holds after the refresh, so no earlier choice carries over between openings.
    /// </summary>
    private void OpenRuneInventory(int pUISlotNumber, List<CharacterStat> pAbilityLists, CompanionDlg.RuneInventoryOrder pMode)
    {
        ShowRuneInventoryPanel(true);

        selectedRune = null;

        RefreshRuneGrid(pUISlotNumber, pAbilityLists, pMode);
        ShowRuneInventoryInfo(pUISlotNumber, selectedRune);
    }

    /// <summary>
    /// Thin forwarding members that map these names onto the methods that do the work; each passes
    /// its arguments through unchanged.
    /// </summary>
    private void execute_upgrade(int pUISlotNumber, Companion pCompanion) => SelectRuneSlot(pUISlotNumber, pCompanion);
    private void SelectSkillType(Companion pCompanion, AwakenSkillSlot pSlot) => ShowSkillEnchantInfo(pCompanion, pSlot);
    private void ReloadSkillInfo(bool pRepeat) => SetRepeat(pRepeat);
    /// <summary>
    /// The filter list is passed by ref, so the callee may replace the caller's list rather than
    /// only change its contents.
    /// </summary>
    private void ToggleStatFilter(ref List<CharacterStat> pFilterList, CharacterStat pType) => ToggleRuneFilter(ref pFilterList, pType);
    private void RefreshRuneGrid(int pSlot, List<CharacterStat> pStatTypes, RuneInventoryOrder pSortType) => RefreshRuneInventory(pSlot, pStatTypes, pSortType);
    private void ShowRuneInventoryInfo(int pSlot, Rune pSelected) => ShowInventoryRuneInfo(pSlot, pSelected);
    private void RefreshRuneInfo(Companion pCompanion) => RefreshRunePanel(pCompanion);
};
