/*
 * Shows a shop group of up to three products in numbered slots, and opens the shop dialog for a
 * slot's product when its button is clicked. SetDataRefreash stores the ShopData in group and
 * fills each slot from the product database. A slot shows either a formatted price or a
 * reward-based cost, plus a flag for whether the user can afford it. The click handlers read group
 * later, so SetDataRefreash must run before any button is used.
 */
using UnityEngine;

public class DAPUIShopGroupPackage1 : UIForm
{
    private ShopDlg Shop_Dlg;
    private ShopData group;
    #region UI_Key
    /// <summary>
    /// Element keys whose names SetDataRefreash rebuilds from strings, so each must keep its prefix
    /// followed by a slot number from 1 to 3.
    /// </summary>
    public enum PackageElement
    {
        ShopGroup_Icon_ConsumeType1,
        ShopGroup_Icon_ConsumeType2,
        ShopGroup_Icon_ConsumeType3,
        ShopGroup_UI2DSprite_ShopGroupImage1,
        ShopGroup_Label_ConsumeValue1,
        ShopGroup_Label_ConsumeValue2,
        ShopGroup_Label_ConsumeValue3,
        ShopGroup_Buttton_Product1,
        ShopGroup_Buttton_Product2,
        ShopGroup_Buttton_Product3,
        ShopGroup_Object_BuyAble1,
        ShopGroup_Object_MoneyAble1,
        ShopGroup_Object_BuyAble2,
        ShopGroup_Object_MoneyAble2,
        ShopGroup_Object_BuyAble3,
        ShopGroup_Object_MoneyAble3

    }
    #endregion
    #region Override

    public override void BindElements()
    {
        base.BindElements();
        FindChildComponent<DAPUIShopGroupPackage1.PackageElement>();

    }
    public override void RegisterEvents()
    {
        base.RegisterEvents();
        AddOnClick<UIButton>(PackageElement.ShopGroup_Buttton_Product1, B_ShopGroup_ItemInfo1);
        AddOnClick<UIButton>(PackageElement.ShopGroup_Buttton_Product2, B_ShopGroup_ItemInfo2);
        AddOnClick<UIButton>(PackageElement.ShopGroup_Buttton_Product3, B_ShopGroup_ItemInfo3);
    }
    public override void Awake()
    {
        BindElements();
        RegisterEvents();
        InitForm();
        PostInit();
    }
    #endregion



    public void SetDataRefreash(ShopData Data)
    {
        group = Data;
        DAPUIShopGroupPackage1.PackageElement icon = PackageElement.ShopGroup_Icon_ConsumeType1;
        DAPUIShopGroupPackage1.PackageElement label = PackageElement.ShopGroup_Label_ConsumeValue1;
        DAPUIShopGroupPackage1.PackageElement Maxlimit = PackageElement.ShopGroup_Object_BuyAble1;
        DAPUIShopGroupPackage1.PackageElement Money = PackageElement.ShopGroup_Object_MoneyAble1;
        // Product index i fills slot i + 1. For i = 2 the names become
        // ShopGroup_Icon_ConsumeType3, ShopGroup_Label_ConsumeValue3 and so on, and String_TO_Enum
        // turns them back into keys.
        for (int i = 0; i < group.ProductList.Count; i++)
        {
            var Product = Singleton<ProductDatabase>.Instance.Get(group.ProductList[i].ProductId);
            icon = UiHelper.String_TO_Enum<DAPUIShopGroupPackage1.PackageElement>(string.Format("ShopGroup_Icon_ConsumeType{0}", i + 1));
            label = UiHelper.String_TO_Enum<DAPUIShopGroupPackage1.PackageElement>(string.Format("ShopGroup_Label_ConsumeValue{0}", i + 1));
            Maxlimit = UiHelper.String_TO_Enum<DAPUIShopGroupPackage1.PackageElement>(string.Format("ShopGroup_Object_BuyAble{0}", i + 1));
            Money = UiHelper.String_TO_Enum<DAPUIShopGroupPackage1.PackageElement>(string.Format("ShopGroup_Object_MoneyAble{0}", i + 1));
            SetChildActive(Maxlimit, true);
            // The consume-type icon is visible only for products with no store currency; their
            // cost is shown from the first reward entry instead of a price.
            SetChildActive(icon, Product.CurrencyType == StoreKind.None);
            if (Product.CurrencyType != StoreKind.None)
            {
                SetChildValue_Text(label, UiHelper.FormatPrice(Product.Price));
                SetChildActive(Money, false);
            }
            else
            {
                // With no reward entries, the label text, icon image and affordability object keep
                // whatever an earlier refresh left in them.
                if (Product.RewardList.Count > 0)
                {
                    var item = Product.RewardList[0];
                    SetChildValue_Image_Image(icon, UiHelper.GetItemIconName(item.ItemKind, item.Id));
                    // The n0 format adds group separators and no decimals, so 12000 shows as
                    // 12,000 under a culture that uses commas.
                    SetChildValue_Text(label, string.Format("{0:n0}", item.SecondaryId));
                    bool isEnough2 = Singleton<UserData2>.Instance.CheckIsEnoughMoney(item.ItemKind, item.Id, item.SecondaryId);
                    SetChildActive(Money, isEnough2);
                }

            }
        }



    }

    /// <summary>
    /// Shared by the slot handlers. It fetches the shop dialog once and caches it, then opens it on
    /// this group and product only if the purchase limit still allows buying.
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
    /// Each slot handler indexes ProductList directly; a click on a slot with no product does nothing.
    /// </summary>
    private void B_ShopGroup_ItemInfo1()
    {
        if (group.ProductList.Count < 1) return;
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[0]);
    }
    private void B_ShopGroup_ItemInfo2()
    {
        if (group.ProductList.Count < 2) return;
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[1]);
    }
    private void B_ShopGroup_ItemInfo3()
    {
        if (group.ProductList.Count < 3) return;
        B_ShopGroup_ItemInfo(group.GroupInfo.ShopGroupID, group.ProductList[2]);
    }
}
