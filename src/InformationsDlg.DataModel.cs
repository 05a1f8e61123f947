/*
 * A grid item in the rune inventory that shows one rune's icon, name, enchant step, owned count
 * and selection highlight. SetGridData takes the rune data from slot 1 of its argument array and
 * refreshes, and UpdateGridItem refreshes again whenever data is present. Refresh reads the rune
 * table row by index, and a click passes the rune to the companion dialog cached during Refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
public class CompanionRuneInventoryGridItem : InfinityGridItem
{

    public enum RuneInventoryElement
    {

        RuneInventory_Sprite_Select,

        RuneInventory_Icon_Rune,

        RuneInventory_Label_RuneName,

        RuneInventory_Label_EnchantStep,

        RuneInventory_Label_HaveNum,
    }

    private RuneGridData runeGridData;
    private CompanionDlg companionDlg;
    protected override void Initialize()
    {
        base.Initialize();
        this.BindElements<RuneInventoryElement>();
        UIEventListener.Get(this.gameObject).onClick += OnClickItem;
    }
    protected override void Deinitialize()
    {
        base.Deinitialize();

    }

    // Callback when grid data set

    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);

        // If obj[1] is not a RuneGridData, "as" yields null and Refresh draws nothing; obj must
        // have at least two entries.
        runeGridData = obj[1] as RuneGridData;

        Refresh();
    }

    // Callback when the item is updated

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if (runeGridData == null)
        {
            return;
        }

        Refresh();
    }

    private void Refresh()
    {
        if (runeGridData == null)
        {
            return;
        }

        // The dialog is found once and cached; OnClickItem does nothing until a Refresh has found
        // it.
        if (companionDlg == null)
        {
            companionDlg = UiHelper.FindForm<CompanionDlg>();
        }

        var dbCompanionRuneData =
            Singleton<RuneTable>.Instance.Get(runeGridData.data.info.index);

        SetSelected(runeGridData.selected);

        SetSprite(RuneInventoryElement.RuneInventory_Icon_Rune,dbCompanionRuneData.IconName);

        // The rune's Rarity is the key into ClassTable, and that row's name becomes the rune-name
        // label.
        var dbMonsterData = Singleton<ClassTable>.Instance.Get(dbCompanionRuneData.Rarity);

        SetText(RuneInventoryElement.RuneInventory_Label_RuneName, dbMonsterData.name);

        // The step label is shown only above zero: step 3 shows "+3", and step 0 hides the label.
        SetElementActive(RuneInventoryElement.RuneInventory_Label_EnchantStep,
            dbCompanionRuneData.enchantStep > 0);

        if (dbCompanionRuneData.enchantStep > 0)
        {
            SetText(RuneInventoryElement.RuneInventory_Label_EnchantStep,
                string.Format("+{0}", dbCompanionRuneData.enchantStep));
        }

        SetText(RuneInventoryElement.RuneInventory_Label_HaveNum,
            string.Format("{0}", runeGridData.data.info.count));
    }

    private void SetSelected(bool selected)
    {
        // Writes the flag back to the grid data as well as toggling the highlight.
        runeGridData.selected = selected;
        SetElementActive(RuneInventoryElement.RuneInventory_Sprite_Select, selected);
    }

    private void OnClickItem(GameObject go)
    {
        if (companionDlg != null && runeGridData != null)
        {
            companionDlg.SelectRune(runeGridData.data);
        }
    }

    public CompanionRuneInventoryGridItem()
    {
    }
}
