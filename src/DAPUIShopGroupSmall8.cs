/*
 * Shows a shop group of up to eight products, each slot with an item icon, name, quantity and
 * cost, and opens the shop dialog on a slot's product when its button is clicked. SetDataRefreash
 * stores the ShopData in group and fills slots 1 to ProductList.Count from the product, item and
 * class tables. It then calls HideSlot for the remaining slots. Every slot element is addressed by
 * building its enum name from a prefix and the slot number. The click handlers read group, so a
 * refresh must come before any click.
 */
using UnityEngine;

public class DAPUIShopGroupSmall8 : UIForm
{
    private ShopDlg Shop_Dlg;
    private ShopData group;
    #region UI_Key
    /// <summary>
    /// Eight slots with eight element kinds each. HideSlot and SetDataRefreash rebuild these names
    /// as prefix plus slot number, so renaming an entry or its numeric suffix breaks those lookups.
    /// </summary>
    public enum SmallElement
    {
        ShopGroup_Icon_ItemIcon1,
        ShopGroup_Icon_ConsumeType1,

        ShopGroup_Icon_ItemIcon2,
        ShopGroup_Icon_ConsumeType2,

        ShopGroup_Icon_ItemIcon3,
        ShopGroup_Icon_ConsumeType3,

        ShopGroup_Icon_ItemIcon4,
        ShopGroup_Icon_ConsumeType4,

        ShopGroup_Icon_ItemIcon5,
        ShopGroup_Icon_ConsumeType5,

        ShopGroup_Icon_ItemIcon6,
        ShopGroup_Icon_ConsumeType6,

        ShopGroup_Icon_ItemIcon7,
        ShopGroup_Icon_ConsumeType7,

        ShopGroup_Icon_ItemIcon8,
        ShopGroup_Icon_ConsumeType8,

        ShopGroup_Label_ItemName1,
        ShopGroup_Label_ItemValue1,
        ShopGroup_Label_ConsumeValue1,

        ShopGroup_Label_ItemName2,
        ShopGroup_Label_ItemValue2,
        ShopGroup_Label_ConsumeValue2,

        ShopGroup_Label_ItemName3,
        ShopGroup_Label_ItemValue3,
        ShopGroup_Label_ConsumeValue3,

        ShopGroup_Label_ItemName4,
        ShopGroup_Label_ItemValue4,
        ShopGroup_Label_ConsumeValue4,

        ShopGroup_Label_ItemName5,
        ShopGroup_Label_ItemValue5,
        ShopGroup_Label_ConsumeValue5,

        ShopGroup_Label_ItemName6,
        ShopGroup_Label_ItemValue6,
        ShopGroup_Label_ConsumeValue6,

        ShopGroup_Label_ItemName7,
        ShopGroup_Label_ItemValue7,
        ShopGroup_Label_ConsumeValue7,

        ShopGroup_Label_ItemName8,
        ShopGroup_Label_ItemValue8,
        ShopGroup_Label_ConsumeValue8,


        ShopGroup_Buttton_Product1,
        ShopGroup_Buttton_Product2,
        ShopGroup_Buttton_Product3,
        ShopGroup_Buttton_Product4,
        ShopGroup_Buttton_Product5,
        ShopGroup_Buttton_Product6,
        ShopGroup_Buttton_Product7,
        ShopGroup_Buttton_Product8,

        ShopGroup_Object_BuyAble1,
        ShopGroup_Object_MoneyAble1,

        ShopGroup_Object_BuyAble2,
        ShopGroup_Object_MoneyAble2,

        ShopGroup_Object_BuyAble3,
        ShopGroup_Object_MoneyAble3,

        ShopGroup_Object_BuyAble4,
        ShopGroup_Object_MoneyAble4,

        ShopGroup_Object_BuyAble5,
        ShopGroup_Object_MoneyAble5,

        ShopGroup_Object_BuyAble6,
        ShopGroup_Object_MoneyAble6,

        ShopGroup_Object_BuyAble7,
        ShopGroup_Object_MoneyAble7,

        ShopGroup_Object_BuyAble8,
        ShopGroup_Object_MoneyAble8,
     


    }
    #endregion
    #region Override  

    public override void BindElements()
    {
        base.BindElements();
        FindChildComponent<DAPUIShopGroupSmall8.SmallElement>();

    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product1, B_ShopGroup_ItemInfo1);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product2, B_ShopGroup_ItemInfo2);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product3, B_ShopGroup_ItemInfo3);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product4, B_ShopGroup_ItemInfo4);

        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product5, B_ShopGroup_ItemInfo5);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product6, B_ShopGroup_ItemInfo6);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product7, B_ShopGroup_ItemInfo7);
        AddOnClick<UIButton>(SmallElement.ShopGroup_Buttton_Product8, B_ShopGroup_ItemInfo8);
    }

    public override void Awake()
    {
        BindElements();
        RegisterEvents();
        InitForm();
        PostInit();
    }
    #endregion




    /// <summary>
    /// Fills slots 1..ProductList.Count; more than eight products has no matching element name.
    /// Slots beyond the count are hidden.
    /// </summary>
    public void SetDataRefreash(ShopData Data)
    {
        group = Data;
        DAPUIShopGroupSmall8.SmallElement itemicon = SmallElement.ShopGroup_Icon_ItemIcon1;
        DAPUIShopGroupSmall8.SmallElement icon = SmallElement.ShopGroup_Icon_ConsumeType1;
        DAPUIShopGroupSmall8.SmallElement itemName = SmallElement.ShopGroup_Label_ItemName1;
        DAPUIShopGroupSmall8.SmallElement itemValue = SmallElement.ShopGroup_Label_ItemValue1;
        DAPUIShopGroupSmall8.SmallElement label = SmallElement.ShopGroup_Label_ConsumeValue1;
        DAPUIShopGroupSmall8.SmallElement Maxlimit = SmallElement.ShopGroup_Object_BuyAble1;
        DAPUIShopGroupSmall8.SmallElement Money = SmallElement.ShopGroup_Object_MoneyAble1;

        ProductEntry product = null;
        for (int i = 0; i < group.ProductList.Count; i++)
        {
            // ProductList holds PurchaseLimit entries. The display data comes from the
            // ProductDatabase record for each entry's ProductId, while clicks pass the entry
            // itself.
            product = Singleton<ProductDatabase>.Instance.Get(group.ProductList[i].ProductId);
            itemName = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Label_ItemName{0}", i + 1));
            itemicon = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Icon_ItemIcon{0}", i + 1));
            itemValue = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Label_ItemValue{0}", i + 1));
            icon = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Icon_ConsumeType{0}", i + 1));
            label = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Label_ConsumeValue{0}", i + 1));
            Maxlimit = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Object_BuyAble{0}", i + 1));
            Money = UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Object_MoneyAble{0}", i + 1));
            // Each used element is switched back on because a previous refresh with fewer products
            // may have hidden this slot through HideSlot.
            SetChildActive(Maxlimit, true);
            SetChildActive(UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(string.Format("ShopGroup_Buttton_Product{0}", i + 1)), true);
            SetChildActive(itemName, true);
            SetChildActive(itemicon, true);
            SetChildActive(itemValue, true);
            SetChildActive(label, true);
            // The displayed item comes from the first entry of ItemIds, so each product needs at
            // least one item id. Its catalog record's Power value is the key into ClassTable that
            // supplies the shown name.
            int itemid = product.ItemIds[0];
            ItemData2 item = Singleton<ItemCatalog>.Instance.GetRecord(itemid);
            ClassRecord ItemData = Singleton<ClassTable>.Instance.GetData(item.Power);
            SetChildValue_Text(itemName, ItemData.ItemName);
            SetChildValue_Image_Image(itemicon, item.AssetPath);
            // The quantity is the first skill's SecondaryId prefixed with X, so 5 becomes X5; the
            // record needs at least one skill.
            SetChildValue_Text(itemValue, string.Format("X{0}", item.Skills[0].SecondaryId));

            // The consume-type icon shows only for products without a store currency; those
            // products read their cost from the first reward instead of Price.
            SetChildActive(icon, product.CurrencyType == StoreKind.None);
            // Store-currency products show the formatted price and hide the affordability object,
            // since no in-game balance is checked for them.
            if (product.CurrencyType != StoreKind.None)
            {
                SetChildValue_Text(label, UiHelper.FormatPrice(product.Price));
                SetChildActive(Money, false);
            }
            else
            {
                // An empty reward list leaves the label text, icon image and Money object as an
                // earlier refresh or HideSlot left them.
                if (product.RewardList.Count > 0)
                {
                    var Reward = product.RewardList[0];
                    SetChildValue_Image_Image(icon, UiHelper.GetItemIconName(Reward.ItemKind, Reward.Id));

                    SetChildValue_Text(label, string.Format("{0:n0}", Reward.SecondaryId));
                    // The Money object is visible when UserData2 reports that the user has enough
                    // of the reward's currency for the amount in SecondaryId.
                    bool isEnough2 = Singleton<UserData2>.Instance.CheckIsEnoughMoney(Reward.ItemKind, Reward.Id, Reward.SecondaryId);
                    SetChildActive(Money, isEnough2);
                }

            }
        }
        // Starting at the product count, this hides the remaining slot numbers. With three
        // products it calls HideSlot(4) through HideSlot(8), and with none it hides all eight.
        for (int i = group.ProductList.Count; i < 8; i++)
        {
            HideSlot(i + 1);
        }

    }

    /// <summary>
    /// Deactivates all eight elements of one slot number, building each key from the prefixes
    /// below; for example, slot 5 gives ShopGroup_Object_BuyAble5. The slot must be 1 to 8 for the
    /// names to exist.
    /// </summary>
    private void HideSlot(int slot)
    {
        string[] prefixes = { "ShopGroup_Buttton_Product", "ShopGroup_Icon_ItemIcon", "ShopGroup_Icon_ConsumeType", "ShopGroup_Label_ItemName", "ShopGroup_Label_ItemValue", "ShopGroup_Label_ConsumeValue", "ShopGroup_Object_BuyAble", "ShopGroup_Object_MoneyAble" };
        foreach (string prefix in prefixes)
        {
            SetChildActive(UiHelper.String_TO_Enum<DAPUIShopGroupSmall8.SmallElement>(prefix + slot), false);
        }
    }

    /// <summary>
    /// Fetches the shop dialog on first use and caches it in Shop_Dlg, then opens it for this group
    /// and product only when CanBuy allows. Otherwise the click does nothing.
    /// </summary>
    private void B_ShopGroup_ItemInfo(int id, PurchaseLimit product)
    {
        if (Shop_Dlg == null)
        {
            Shop_Dlg = UiHelper.GetForm<ShopDlg>();
        }
        if (!product.CanBuy())
        {
            return;
        }
        Shop_Dlg.OpenShop(id, product.ProductId);
    }

    /// <summary>
    /// Button k passes ProductList[k - 1] together with the group's ShopGroupID. HideSlot
    /// deactivates the buttons of slots past the product count during a refresh.
    /// </summary>
    private void B_ShopGroup_ItemInfo1()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[0]);
    }
    private void B_ShopGroup_ItemInfo2()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[1]);
    }
    private void B_ShopGroup_ItemInfo3()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[2]);
    }
    private void B_ShopGroup_ItemInfo4()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[3]);
    }
    private void B_ShopGroup_ItemInfo5()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[4]);
    }
    private void B_ShopGroup_ItemInfo6()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[5]);
    }
    private void B_ShopGroup_ItemInfo7()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[6]);
    }
    private void B_ShopGroup_ItemInfo8()
    {
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[7]);
    }
}
