/*
 * Displays one shop entry in a scrolling grid and forwards its buy button to the shop dialog.
 * SetGridData takes the entry's ItemReference and redraws, and UpdateGridItem redraws from the
 * stored entry. UpdateUIData picks one of three layouts by reward type: companions, runes, or any
 * other item. The dialog reference is looked up on the first redraw and reused by the click
 * handler.
 */
using UnityEngine;

public class TempShopGridItem : InfinityGridItem
{
    public enum ShopWidgetSlot
    {
        TestShop_Sprite_RuneSlot,
        TestShop_Sprite_ItemIcon,
        TestShop_Sprite_ElementBack,
        TestShop_Sprite_Grade,
        TestShop_Sprite_Element,
        
        TestShop_UI2DSprite_Companion,

        TestShop_Label_ItemName,
        TestShop_Label_RuneEnchant,

        TestShop_Button_ItemGain,

        TestShop_Object_ItemCompanion,
    }

    /// <summary>
    /// Null until SetGridData supplies an entry; while null, both redraw paths return without
    /// touching the widgets.
    /// </summary>
    private ItemReference m_itemData = null;
    /// <summary>
    /// Stays null until the first UpdateUIData run with item data, so a click before any data has
    /// been shown does nothing.
    /// </summary>
    private TempShopDlg m_dlgTempShop = null;

    public TempShopGridItem() { }

    protected override void RegisterComponents()
    {
        base.RegisterComponents();
        // Registers every ShopWidgetSlot value as a lookup key, which the SetEnabled, SetText and
        // sprite calls below depend on.
        AddItemUIDictionary<ShopWidgetSlot>();
    }

    protected override void BindEvents()
    {
        base.BindEvents();

        AddControlFunc<UIButton>(
            ShopWidgetSlot.TestShop_Button_ItemGain,
            new EventDelegate.ButtonClickDelegate(OnButton_Gain));
    }

    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // The entry is expected at index 1; if that element is not an ItemReference, `as` yields
        // null and the redraw is skipped.
        m_itemData = obj[1] as ItemReference;

        UpdateUIData();
    }

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if (m_itemData == null)
            return;

        UpdateUIData();
    }

    private void UpdateUIData()
    {
        if (m_itemData == null)
            return;

        if (m_dlgTempShop == null)
            m_dlgTempShop = UiHelper.FindDlg<TempShopDlg>();

        SetEnabled(ShopWidgetSlot.TestShop_Sprite_RuneSlot, m_itemData.itemType == RewardType.Rune);

        // The enchant label is hidden first and shown again only in the rune branch when an
        // enchant step exists.
        SetEnabled(ShopWidgetSlot.TestShop_Label_RuneEnchant, false);
        SetEnabled(ShopWidgetSlot.TestShop_Sprite_ItemIcon, m_itemData.itemType != RewardType.Companion);
        SetEnabled(ShopWidgetSlot.TestShop_Object_ItemCompanion, m_itemData.itemType == RewardType.Companion);

        if (m_itemData.itemType == RewardType.Companion)
        {
            CompanionData2 companionGroup = Singleton<CompanionTable>.Instance.Get(m_itemData.Id);
            // The companion's Category picks the ClassTable record whose displayName forms the
            // label text.
            ClassRecord companion = Singleton<ClassTable>.Instance.Get(companionGroup.Category);

            SetUpdateUISprite(ShopWidgetSlot.TestShop_Sprite_Grade, Companion.GetGradeIconPath(companionGroup.Grade));
            SetUpdateUISprite(ShopWidgetSlot.TestShop_Sprite_Element, Companion.GetElementIconPath(companionGroup.Element));

            string companionIconName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionGroup.Thumbnail);
            UI2DSprite spriteCompanion = GetComponentInUIDictionaryBox<UI2DSprite>(ShopWidgetSlot.TestShop_UI2DSprite_Companion);
            spriteCompanion.sprite2D = UiHelper.LoadResource<Sprite>(companionIconName);

            // The label is group index, a dot, then the name; for example, group index 3 shows
            // "3." followed by the name.
            SetText(ShopWidgetSlot.TestShop_Label_ItemName, string.Format("{0}.{1}", companionGroup.CompanionGroupIndex, companion.displayName));
        }
        else if (m_itemData.itemType == RewardType.Rune)
        {
            RuneData2 runeData = Singleton<RuneTable>.Instance.Get(m_itemData.Id);
            ClassRecord rune = Singleton<ClassTable>.Instance.Get(runeData.Rarity);

            SetUpdateUISprite(ShopWidgetSlot.TestShop_Sprite_ItemIcon, UiHelper.GetSpriteName(m_itemData.itemType, m_itemData.Id));

            // An EnchantStep of 2 shows "+2", while 0 leaves the label hidden.
            SetEnabled(ShopWidgetSlot.TestShop_Label_RuneEnchant, 0 < runeData.EnchantStep);
            if (0 < runeData.EnchantStep)
                SetText(ShopWidgetSlot.TestShop_Label_RuneEnchant, string.Format("+{0}", runeData.EnchantStep));

            SetText(ShopWidgetSlot.TestShop_Label_ItemName, string.Format("{0}.{1}", m_itemData.Id, rune.displayName));
        }
        else
        {
            SetUpdateUISprite(ShopWidgetSlot.TestShop_Sprite_ItemIcon, UiHelper.GetSpriteName(m_itemData.itemType, m_itemData.Id));
            SetText(ShopWidgetSlot.TestShop_Label_ItemName, string.Format("{0}.{1}", m_itemData.Id, UiHelper.GetItemName(m_itemData.itemType, m_itemData.Id)));
        }
    }

    private void OnButton_Gain()
    {
        // Unity's object test fails both for null and for a destroyed dialog, so the request is
        // sent only while the dialog is alive.
        if (m_dlgTempShop)
            m_dlgTempShop.RequestBuy(m_itemData.itemType, m_itemData.Id);
    }
}
