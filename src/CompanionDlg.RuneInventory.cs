/*
 * Drives the rune part of the companion dialog: it builds a filtered, sorted list of the user's
 * runes, shows it in a grid, tracks the selected rune, and fills the rune detail, filter, info and
 * enchant panels. CollectRunes is the single source of the list. RefreshRuneInventory rebuilds the
 * grid from it, while UpdateRuneInventory rewrites the existing grid items in place. The methods
 * share the selectedRune, gridItems and runeGrid fields, so selection flags and the grid stay in
 * step. Filter toggles edit a stat list, and the info panel records in hasMoney whether the next
 * enchant cost can be paid.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using RuneSortType = CompanionDlg.RuneInventoryOrder;

public partial class CompanionDlg : UIForm
{
    #region Rune

    /// <summary>
    /// Fills the inventory side panel for one rune and leaves it unchanged when the selection is
    /// null. The rune's table record is looked up by Data.index, its rarity gives the shown name,
    /// and its Price is shown as a "+n" label that is hidden when it is zero or less.
    /// </summary>
    private void ShowInventoryRuneInfo(int pSlot, Rune pSelected)
    {
        if (pSelected == null)
        {
            return;
        }

        SetElementText(CompanionUiElement.RuneInventory_Label_InfoRuneSlot, string.Format("{0}", pSlot));

        var pRune = Singleton<RuneTable>.Instance.GetRecord(pSelected.Data.index);
        SetElementSprite(CompanionUiElement.RuneInventory_Icon_InfoRune, pRune.Name);
        var rune = Singleton<ClassTable>.Instance.Get(pRune.Rarity);
        SetElementText(CompanionUiElement.RuneInventory_Label_InfoRuneName, rune.Text);
        SetElementActive(CompanionUiElement.RuneInventory_Label_InfoRuneEnchantStep, pRune.Price > 0);
        if (pRune.Price > 0)
        {
            SetElementText(CompanionUiElement.RuneInventory_Label_InfoRuneEnchantStep, string.Format("+{0}", pRune.Price));
        }

        CompanionUiElement typeLabel = CompanionUiElement.RuneInventory_Label_RuneStatType1;
        CompanionUiElement valueLabel = CompanionUiElement.RuneInventory_Label_RuneStatValue1;
        // Up to three stat rows are shown, with Effects and EffectValues read at the same
        // position. For example, a rune with two effects fills rows 1 and 2 and hides row 3.
        for (int i = 0; i < 3; i++)
        {
            typeLabel = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInventory_Label_RuneStatType{0}", i + 1));
            valueLabel = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInventory_Label_RuneStatValue{0}", i + 1));
            SetElementActive(typeLabel, (pRune.Effects.Count > i));
            SetElementActive(valueLabel, (pRune.Effects.Count > i));
            if (pRune.Effects.Count > i)
            {
                SetElementText(typeLabel, Companion.GetStatText(pRune.Effects[i]));
                SetElementText(valueLabel, string.Format("+{0}", pRune.EffectValues[i]));
            }
        }

        // The set description comes from the group stored on the owned rune's Data, not from the
        // table record.
        var group = Singleton<RuneGroupTable>.Instance.Get(pSelected.Data.group);
        var groupText = Singleton<ItemDescTable>.Instance.GetDescription(group.Stat);
        SetElementText(CompanionUiElement.RuneInventory_Label_SetDesc, groupText.Text);
    }

    /// <summary>
    /// Fully rebuilds the grid from a fresh CollectRunes result and keeps the current selection
    /// where it can.
    /// </summary>
    private void RefreshRuneInventory(int pSlot, List<CharacterStat> pStatTypes, RuneSortType pSortType)
    {
        // Each sort tab's sprite name is built from the enum name. For example,
        // "RuneInventory_Sprite_OrderEnchantSelect" is active only when pSortType is Enchant.
        var names = Enum.GetNames(typeof(RuneSortType));
        for (int i = 0; i < names.Length; i++)
        {
            var spr = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInventory_Sprite_Order{0}Select", names[i]));
            SetElementActive(spr, pSortType == UiHelper.ParseEnumOrDefault<RuneSortType>(names[i]));
        }

        List<Rune> list;
        this.CollectRunes(out list, pSlot, pStatTypes, pSortType);

        // Selection is matched by table index against the new list. If the rune was filtered out,
        // Find yields null and the next step falls back to the first entry.
        if (this.selectedRune != null)
        {
            this.selectedRune = list.Find(x => x.Data.index == this.selectedRune.Data.index);
        }

        if (this.selectedRune == null && list.Count > 0)
        {
            this.selectedRune = list[0];
        }

        SetElementActive(CompanionUiElement.RuneInventory_Object_Have, list.Count != 0);
        SetElementActive(CompanionUiElement.RuneInventory_Object_NotHave, list.Count == 0);

        // RemoveItems takes the current item count, so it has to run before Clear empties the backing
        // list.
        this.runeGrid.RemoveItems(0, this.gridItems.Count);
        this.gridItems.Clear();
        // When the list is empty, selectedRune has become null and the grid is left empty, so the
        // loop below never dereferences a null selection.
        if (list.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            var rune = new RuneGridData(list[i]);
            // Items are flagged by comparing table indices, not object references, because the
            // list holds fresh Rune objects.
            rune.selected = rune.data.Data.index == this.selectedRune.Data.index;
            this.gridItems.Add(rune);
        }

        this.runeGrid.InsertItems(0, this.gridItems);

        // Scrolls the grid so the selected rune, or the first one after a fallback, is in view.
        var index = list.FindIndex(x => x.Data.index == this.selectedRune.Data.index);
        this.runeGrid.JumpToIndex(index);
    }

    /// <summary>
    /// Refreshes the grid without re-inserting items: grid item i simply receives list[i]. This
    /// needs the new list to have at least as many entries as gridItems, and it needs selectedRune
    /// to be non-null.
    /// </summary>
    private void UpdateRuneInventory(int pSlot, List<CharacterStat> pStatTypes, RuneSortType pSortType)
    {
        var names = Enum.GetNames(typeof(RuneSortType));
        for (int i = 0; i < names.Length; i++)
        {
            var spr = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInventory_Sprite_Order{0}Select", names[i]));
            SetElementActive(spr, pSortType == UiHelper.ParseEnumOrDefault<RuneSortType>(names[i]));
        }

        List<Rune> list;
        this.CollectRunes(out list, pSlot, pStatTypes, pSortType);

        for (int i = 0; i < this.gridItems.Count; i++)
        {
            var rune = this.gridItems[i] as RuneGridData;
            rune.data = list[i];
            rune.selected = rune.data.Data.index == this.selectedRune.Data.index;
        }

        this.runeGrid.UpdateGridItem();
    }

    private void CollectRunes(out List<Rune> pRuneList, int pSlot, List<CharacterStat> pStatType, RuneSortType pSortType)
    {
        var statTypeList = pStatType;

        pRuneList = new List<Rune>();

        RuneCategory category = null;
        RuneData2 runeData = null;

        // Walks every rune group in the table and asks the user data for the owned runes of each
        // group. Before sorting, the order follows the table's enumeration.
        var e = Singleton<RuneGroupTable>.Instance.GetAll().Values.GetEnumerator();
        while (e.MoveNext())
        {
            category = (RuneCategory)e.Current;
            var slotRunes = Singleton<UserData2>.Instance.GetRuneGroup(category.Id);
            for (int i = 0; i < slotRunes.Count; i++)
            {
                runeData = Singleton<RuneTable>.Instance.GetRecord(slotRunes[i].Data.index);

                var openCheck = false;
                // A rune is kept when any of its effects equals any stat in the filter. For
                // example, with filter [A, B] and effects [B, C], the rune matches on B. An empty
                // filter keeps every rune.
                if (statTypeList.Count > 0)
                {
                    int statTypeIdx = 0;
                    while (statTypeIdx < statTypeList.Count)
                    {
                        // 해당 Type이 포함하면 종료
                        if (runeData.Effects.Exists(x => x == statTypeList[statTypeIdx]))
                        {
                            openCheck = true;
                            break;
                        }
                        statTypeIdx++;
                    }
                }
                else
                {
                    openCheck = true;
                }

                if (openCheck)
                {
                    pRuneList.Add(slotRunes[i]);
                }
            }
        }

        // 룬 통합 정렬
        if (pSortType == RuneSortType.Enchant)
        {
            // Higher enchantStep comes first, and ties go to the lower index. For example, steps 3
            // and 5 put 5 first; two runes at step 5 with indices 12 and 7 order as 7, then 12.
            pRuneList.Sort(delegate(Rune p1, Rune p2)
            {
                int compareStep = p2.Data.enchantStep.CompareTo(p1.Data.enchantStep);
                if (compareStep == 0)
                {
                    return p1.Data.index.CompareTo(p2.Data.index);
                }
                else
                {
                    return compareStep;
                }
            });
        }
        else if (pSortType == RuneSortType.HaveNum)
        {
            // Same scheme with the owned count: larger counts come first, and ties go to the lower
            // index.
            pRuneList.Sort(delegate(Rune p1, Rune p2)
            {
                int compareStep = p2.Data.count.CompareTo(p1.Data.count);
                if (compareStep == 0)
                {
                    return p1.Data.index.CompareTo(p2.Data.index);
                }
                else
                {
                    return compareStep;
                }
            });
        }
        else
        {
            // For any other sort type the list is returned unsorted and an enum-setting error is
            // reported with the type and value names.
            var errorText = string.Format("{0}의 {1} 설정이 되어 있지않습니다", pSortType.GetType().Name, pSortType);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorText, 1);
        }
    }

    /// <summary>
    /// Moves the selection to pRune, re-flags every grid item by table index, redraws the grid, and
    /// shows the details for SelectedRuneSlot.
    /// </summary>
    public void SelectRune(Rune pRune)
    {
        this.selectedRune = pRune;
        for (int i = 0; i < this.gridItems.Count; i++)
        {
            var rune = this.gridItems[i] as RuneGridData;
            rune.selected = rune.data.Data.index == pRune.Data.index;
        }

        this.runeGrid.UpdateGridItem();
        this.ShowInventoryRuneInfo(this.SelectedRuneSlot, pRune);
    }
    #endregion

    private void SetRuneFilterVisible(bool pVisible)
    {
        this.SetElementActive(CompanionUiElement.Companion_Panel_RuneFilter, pVisible);
    }

    /// <summary>
    /// Copies displayedStats into awakenList so that toggles edit the copy and leave displayedStats
    /// untouched. The highlighted sprites start from displayedStats.
    /// </summary>
    private void OpenRuneFilter()
    {
        this.awakenList.Clear();
        this.awakenList.AddRange(this.displayedStats);
        this.SetRuneFilterVisible(true);
        this.RefreshRuneFilterSelection(this.displayedStats);
    }

    private void RefreshRuneFilterSelection(List<CharacterStat> pFilterList)
    {
        CharacterStat _pFilterType;
        CompanionUiElement i = CompanionUiElement.RuneFilter_Sprite_MaxHPSelect;
        var values = Enum.GetValues(typeof(CharacterStat));
        for (int index = 0; index < values.Length; index++)
        {
            _pFilterType = (CharacterStat)values.GetValue(index);
            // CurHP has no filter toggle and is skipped. Every other stat's sprite is lit only
            // when that stat is in the list.
            if (_pFilterType == CharacterStat.CurHP) continue;
            i = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneFilter_Sprite_{0}Select", _pFilterType));
            this.SetElementActive(i, pFilterList.Exists(x => x == _pFilterType));
        }
    }

    /// <summary>
    /// Removes the first matching entry if the stat is present, otherwise appends it, and sets the
    /// stat's sprite to the new state.
    /// </summary>
    private void ToggleRuneFilter(ref List<CharacterStat> pFilterList, CharacterStat pType)
    {
        CharacterStat pStatType = pType;
        CompanionUiElement i = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneFilter_Sprite_{0}Select", pStatType));
        int index = pFilterList.FindIndex(x => x == pStatType);
        if (index != -1)
        {
            pFilterList.RemoveAt(index);
            this.SetElementActive(i, false);
        }
        else
        {
            pFilterList.Add(pStatType);
            this.SetElementActive(i, true);
        }
    }

    private void SetRuneInfoVisible(bool pVisible)
    {
        this.SetElementActive(CompanionUiElement.Companion_Panel_RuneInfo, pVisible);
    }

    private void OpenRuneInfo(int pSlot, Rune pRune)
    {
        this.SetRuneInfoVisible(true);
        this.RefreshRuneInfo(pRune, pSlot);
    }

    /// <summary>
    /// Shows the rune's table data, then checks the enchant cost. The first entry of the cost
    /// record keyed by the rune's Power is passed to HasEnoughReward, and its SecondaryId is shown
    /// as the amount.
    /// </summary>
    private void RefreshRuneInfo(Rune pRune, int pSlot)
    {
        var rune = Singleton<RuneTable>.Instance.GetRecord(pRune.Data.index);
        SetElementSprite(CompanionUiElement.RuneInfo_Icon_Rune, rune.Name);
        var runeText = Singleton<ClassTable>.Instance.Get(rune.Rarity);
        SetElementText(CompanionUiElement.RuneInfo_Label_RuneName, runeText.Text);
        SetElementActive(CompanionUiElement.RuneInfo_Label_RuneEnchantStep, rune.Price > 0);
        if (rune.Price > 0)
        {
            SetElementText(CompanionUiElement.RuneInfo_Label_RuneEnchantStep, string.Format("+{0}", rune.Price));
        }

        CompanionUiElement typeLabel = CompanionUiElement.RuneInfo_Label_RuneStatType1;
        CompanionUiElement valueLabel = CompanionUiElement.RuneInfo_Label_RuneStatValue1;
        for (int i = 0; i < 3; i++)
        {
            typeLabel = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInfo_Label_RuneStatType{0}", i + 1));
            valueLabel = UiHelper.ParseEnumOrDefault<CompanionUiElement>(string.Format("RuneInfo_Label_RuneStatValue{0}", i + 1));
            SetElementActive(typeLabel, (rune.Effects.Count > i));
            SetElementActive(valueLabel, (rune.Effects.Count > i));
            if (rune.Effects.Count > i)
            {
                SetElementText(typeLabel, Companion.GetStatText(rune.Effects[i]));
                SetElementText(valueLabel, string.Format("+{0}", rune.EffectValues[i]));
            }
        }

        var group = Singleton<RuneGroupTable>.Instance.Get(rune.RuneGroup);
        var groupText = Singleton<ItemDescTable>.Instance.GetDescription(group.Stat);
        SetElementText(CompanionUiElement.RuneInfo_Label_SetDesc, groupText.Text);

        var enchantInfo = Singleton<RuneEnchantCostTable>.Instance.Get(rune.Power);
        var enchantCost = enchantInfo.Entries[0];
        var costCheck = Singleton<UserData2>.Instance.HasEnoughReward(enchantCost.ItemKind, enchantCost.Id, enchantCost.SecondaryId);

        // Exactly one of the two cost labels is visible, chosen by whether the user has enough.
        SetElementActive(CompanionUiElement.RuneInfo_Label_ConsumeValueAble, costCheck);
        SetElementActive(CompanionUiElement.RuneInfo_Label_ConsumeValueUnable, !costCheck);
        if (costCheck)
        {
            SetElementText(CompanionUiElement.RuneInfo_Label_ConsumeValueAble, string.Format("{0:n0}", enchantCost.SecondaryId));
        }
        else
        {
            SetElementText(CompanionUiElement.RuneInfo_Label_ConsumeValueUnable, string.Format("{0:n0}", enchantCost.SecondaryId));
        }

        // The cost check result is kept in hasMoney for later use outside this method.
        this.hasMoney = costCheck;
        var runeInfoList = Singleton<RuneTable>.Instance.GetGroup(rune.RuneGroup);
        // The rune is at its top step when its Price equals the Price of the last record in its
        // group. For example, group prices 0, 1 and 2 with a rune at 2 show the max-confirm button
        // instead of the enchant button.
        var bEnchantStepMax = (runeInfoList[runeInfoList.Count - 1].Price == rune.Price);
        SetElementActive(CompanionUiElement.RuneInfo_Button_RuneEnchant, !bEnchantStepMax);
        SetElementActive(CompanionUiElement.RuneInfo_Button_MaxEnchantConfirm, bEnchantStepMax);
    }

    private void SetRuneEnchantVisible(bool pVisible)
    {
        this.SetElementActive(CompanionUiElement.Companion_Panel_RuneEnchant, pVisible);
    }

    private void OpenRuneEnchant()
    {
        // SelectedRuneSlot counts from one while Data.slot counts from zero, so slot 1 matches
        // Data.slot 0. Find yields null if the companion has no rune in that slot.
        var rune = this.selectedCompanion.Runes.Find(x => x.Data.slot == this.SelectedRuneSlot - 1);
        this.SetRuneEnchantVisible(true);
        this.RefreshRuneEnchant(rune, this.SelectedRuneSlot);
    }
}
