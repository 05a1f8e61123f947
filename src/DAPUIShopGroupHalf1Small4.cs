/*
 * A shop-group panel with up to five product slots, filled from a ShopData model. Populate walks
 * the model's products and finds each slot's widgets by building enum member names from the slot
 * number. Slot 1 shows a large shop image; the other slots show an item icon, a name and a
 * quantity. Each slot then shows its price as a formatted price or as an item cost with an
 * affordability indicator. The click handlers read the same stored model and pass the chosen
 * product to the shop dialog through Buy, so Populate must run before any button is pressed.
 */
using System;
using UnityEngine;

/// <summary>
/// 商店类型2(2x2)-小图
/// </summary>
public class DAPUIShopGroupHalf1Small4 : UIForm
{
    /// <summary>
    /// 商品交换相关的模块
    /// </summary>
    private ShopDlg _shopDlg;
    /// <summary>
    /// 当前模块的属性
    /// </summary>
    private ShopData _shopData;
    /// <summary>
    /// UI节点类型
    /// </summary>
    public enum ShopHalfWidget
    {
        /// <summary>
        /// 消耗类型图片1
        /// </summary>
        ShopGroup_Icon_ConsumeType1 = 0,
        /// <summary>
        /// 物品图片2
        /// </summary>
        ShopGroup_Icon_ItemIcon2 = 1,
        /// <summary>
        /// 消耗类型图片2
        /// </summary>
        ShopGroup_Icon_ConsumeType2 = 2,
        /// <summary>
        /// 物品图片3
        /// </summary>
        ShopGroup_Icon_ItemIcon3 = 3,
        /// <summary>
        /// 消耗类型图片3
        /// </summary>
        ShopGroup_Icon_ConsumeType3 = 4,
        /// <summary>
        /// 物品图片4
        /// </summary>
        ShopGroup_Icon_ItemIcon4 = 5,
        /// <summary>
        /// 消耗类型图片4
        /// </summary>
        ShopGroup_Icon_ConsumeType4 = 6,
        /// <summary>
        /// 物品图片5
        /// </summary>
        ShopGroup_Icon_ItemIcon5 = 7,
        /// <summary>
        /// 消耗类型图片5
        /// </summary>
        ShopGroup_Icon_ConsumeType5 = 8,
        /// <summary>
        /// 商品图片
        /// </summary>
        ShopGroup_UI2DSprite_ShopGroupImage1 = 9,
        /// <summary>
        /// 消耗值描述1
        /// </summary>
        ShopGroup_Label_ConsumeValue1 = 10,
        /// <summary>
        /// 物品名称描述2
        /// </summary>
        ShopGroup_Label_ItemName2 = 11,
        /// <summary>
        /// 购买量描述2
        /// </summary>
        ShopGroup_Label_ItemValue2 = 12,
        /// <summary>
        /// 消耗值描述2
        /// </summary>
        ShopGroup_Label_ConsumeValue2 = 13,
        /// <summary>
        /// 物品名称描述3
        /// </summary>
        ShopGroup_Label_ItemName3 = 14,
        /// <summary>
        /// 购买量描述3
        /// </summary>
        ShopGroup_Label_ItemValue3 = 15,
        /// <summary>
        /// 消耗值描述3
        /// </summary>
        ShopGroup_Label_ConsumeValue3 = 16,
        /// <summary>
        /// 物品名称描述4
        /// </summary>
        ShopGroup_Label_ItemName4 = 17,
        /// <summary>
        /// 购买量描述4
        /// </summary>
        ShopGroup_Label_ItemValue4 = 18,
        /// <summary>
        /// 消耗值描述4
        /// </summary>
        ShopGroup_Label_ConsumeValue4 = 19,
        /// <summary>
        /// 物品名称描述5
        /// </summary>
        ShopGroup_Label_ItemName5 = 20,
        /// <summary>
        /// 购买量描述5
        /// </summary>
        ShopGroup_Label_ItemValue5 = 21,
        /// <summary>
        /// 消耗值描述5
        /// </summary>
        ShopGroup_Label_ConsumeValue5 = 22,
        /// <summary>
        /// 购买商品按钮1
        /// </summary>
        ShopGroup_Buttton_Product1 = 23,
        /// <summary>
        /// 购买商品按钮2
        /// </summary>
        ShopGroup_Buttton_Product2 = 24,
        /// <summary>
        /// 购买商品按钮3
        /// </summary>
        ShopGroup_Buttton_Product3 = 25,
        /// <summary>
        /// 购买商品按钮4
        /// </summary>
        ShopGroup_Buttton_Product4 = 26,
        /// <summary>
        /// 购买商品按钮5
        /// </summary>
        ShopGroup_Buttton_Product5 = 27,
        /// <summary>
        /// 购买可以提示1
        /// </summary>
        ShopGroup_Object_BuyAble1 = 28,
        /// <summary>
        /// 购买货币足够提示1
        /// </summary>
        ShopGroup_Object_MoneyAble1 = 29,
        /// <summary>
        /// 购买可以提示2
        /// </summary>
        ShopGroup_Object_BuyAble2 = 30,
        /// <summary>
        /// 购买货币足够提示2
        /// </summary>
        ShopGroup_Object_MoneyAble2 = 31,
        /// <summary>
        /// 购买可以提示3
        /// </summary>
        ShopGroup_Object_BuyAble3 = 32,
        /// <summary>
        /// 购买货币足够提示3
        /// </summary>
        ShopGroup_Object_MoneyAble3 = 33,
        /// <summary>
        /// 购买可以提示4
        /// </summary>
        ShopGroup_Object_BuyAble4 = 34,
        /// <summary>
        /// 购买货币足够提示4
        /// </summary>
        ShopGroup_Object_MoneyAble4 = 35,
        /// <summary>
        /// 购买可以提示5
        /// </summary>
        ShopGroup_Object_BuyAble5 = 36,
        /// <summary>
        /// 购买货币足够提示5
        /// </summary>
        ShopGroup_Object_MoneyAble5 = 37


    }


    #region EventHandler
    /// <summary>
    /// 商品交换相关事件 
    /// </summary>
    public override void BindWidgets()
    {
        base.BindWidgets();
        // Every ShopHalfWidget member is registered here. Populate later rebuilds these member
        // names from strings, so renaming a member also breaks the lookups there.
        RegisterWidgets<ShopHalfWidget>();
    }
    /// <summary>
    /// 命令相关事件
    /// </summary>
    public override void RegisterEvents()
    {
        base.RegisterEvents();
        // Each button is wired to a fixed slot handler. Button N always buys product N-1 of the
        // current model, whatever Populate has drawn.
        AddClick<UIButton>(ShopHalfWidget.ShopGroup_Buttton_Product1, new EventDelegate.ButtonClickDelegate(OnClickProduct1));
        AddClick<UIButton>(ShopHalfWidget.ShopGroup_Buttton_Product2, new EventDelegate.ButtonClickDelegate(OnClickProduct2));
        AddClick<UIButton>(ShopHalfWidget.ShopGroup_Buttton_Product3, new EventDelegate.ButtonClickDelegate(OnClickProduct3));
        AddClick<UIButton>(ShopHalfWidget.ShopGroup_Buttton_Product4, new EventDelegate.ButtonClickDelegate(OnClickProduct4));
        AddClick<UIButton>(ShopHalfWidget.ShopGroup_Buttton_Product5, new EventDelegate.ButtonClickDelegate(OnClickProduct5));
    }
    #endregion



    #region Unity Function
    /// <summary>
    /// 调用事件，初始化更新公用
    /// </summary>
    public override void Awake()
    {
        // Widgets are bound before events are registered because AddClick refers to the buttons by
        // the enum members that BindWidgets registers.
        BindWidgets();//事件相关
        RegisterEvents();// 命令相关
        InitializeForm();
        RefreshView();//更新数据

    }

    /// <summary>
    /// 商品组的刷新
    /// </summary>
    /// <param name="model">购物车组根据ID拿到的属性值 shopmodel，购买商品的key值最小为1 </param>
    public void Populate(ShopData model)
    {
        // This is kept for the click handlers, which index into the same Products list that is
        // drawn below.
        _shopData = model;
        ProductEntry o = null;
        // These starting values are placeholders. Every one that is used gets reassigned for the
        // current slot inside the loop.
        ShopHalfWidget consumeType = ShopHalfWidget.ShopGroup_Icon_ConsumeType1;
        ShopHalfWidget consumeValueLabel = ShopHalfWidget.ShopGroup_Label_ConsumeValue1;
        ShopHalfWidget productName2Lable = ShopHalfWidget.ShopGroup_Label_ItemName2;
        ShopHalfWidget productValue2Lable = ShopHalfWidget.ShopGroup_Label_ItemValue2;
        ShopHalfWidget P2ItemSprte = ShopHalfWidget.ShopGroup_Icon_ItemIcon2;
        ShopHalfWidget buyAbleObj = ShopHalfWidget.ShopGroup_Object_BuyAble1;
        ShopHalfWidget moneyAbleObj = ShopHalfWidget.ShopGroup_Object_MoneyAble1;
        // Slot i uses widgets with suffix i+1, because the enum numbers its members from 1. The
        // suffixes defined go from 1 to 5 only.
        for (int i = 0; i < _shopData.Products.Count; i++)//把购物组的Model数据分解，赋值到ui上
        {
            o = Singleton<ProductDatabase>.Instance.Get(_shopData.Products[i].ProductId);
            // For example, i = 2 builds "ShopGroup_Icon_ConsumeType3", which parses to the member
            // with value 4.
            consumeType = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Icon_ConsumeType{0}", i + 1));
            consumeValueLabel = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Label_ConsumeValue{0}", i + 1));
            buyAbleObj = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Object_BuyAble{0}", i + 1));
            moneyAbleObj = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Object_MoneyAble{0}", i + 1));
            // The buy-able marker is switched on for every product in the list, whether or not it
            // can be afforded.
            SetWidgetActive(buyAbleObj, true); //购买可以提示   
            // The enum has no ItemName1, ItemValue1 or ItemIcon1 members. Slot 1 therefore takes
            // the other branch and shows a large shop image.
            if (i > 0)
            {
                productName2Lable = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Label_ItemName{0}", i + 1));
                productValue2Lable = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Label_ItemValue{0}", i + 1));
                P2ItemSprte = UiHelper.ParseEnum<ShopHalfWidget>(string.Format("ShopGroup_Icon_ItemIcon{0}", i + 1));
                // Only the product's first item is shown in the slot, even if ItemIds holds more.
                int itemId = o.ItemIds[0];
                ItemData2 n = Singleton<ItemCatalog>.Instance.GetRecord(itemId);
                // The label text comes from ClassTable, keyed by the item record's Power value,
                // not from the item record itself.
                ClassRecord e = Singleton<ClassTable>.Instance.Get(n.Power);
                SetLabel(productName2Lable, e.Name);
                SetSpriteName(P2ItemSprte, n.AssetPath);
                // The quantity is the first skill's SecondaryId with an "X" prefix, so a value of
                // 10 shows as "X10".
                SetLabel(productValue2Lable, string.Format("X{0}", n.Skills[0].SecondaryId));
            }
            else
            {
                //第一个商品购物图
                string spritePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ShopImage, o.IconName);
                // The sprite path is resolved from the product's IconName under the ShopImage
                // resource kind, then loaded straight into this sprite widget.
                UI2DSprite shopImage = GetWidget<UI2DSprite>(ShopHalfWidget.ShopGroup_UI2DSprite_ShopGroupImage1);
                shopImage.sprite2D = UiHelper.LoadResource<Sprite>(spritePath);
            }
            // The cost-type icon is shown only when PriceKind is None, that is, when the price is
            // paid in items. A priced product shows the label alone.
            SetWidgetActive(consumeType, o.PriceKind == StoreKind.None);
            if (o.PriceKind != StoreKind.None)
            {
                // Priced products never touch the money-able marker. Only the item-cost branch
                // below sets it.
                SetLabel(consumeValueLabel, UiHelper.FormatPrice(o.Price));
            }
            else if (o.Costs.Count > 0)//只有在定价系列表时来确定余额是否足够
            {
                // Only the first cost entry is shown and checked for affordability, even if Costs
                // holds several.
                ItemMatcher pg = o.Costs[0];
                SetSpriteName(consumeType, UiHelper.GetItemIconName(pg.ItemKind, pg.Id));
                // The n0 format adds group separators and drops decimals. In an English culture,
                // 12500 shows as "12,500".
                SetLabel(consumeValueLabel, string.Format("{0:n0}", pg.SecondaryId));
                // This checks the player's holdings of that item kind and id against the cost
                // amount. The result turns the money-able marker on or off.
                bool a = Singleton<UserData2>.Instance.HasEnough(pg.ItemKind, pg.Id, pg.SecondaryId);
                SetWidgetActive(moneyAbleObj, a);//余额是否足够
            }
        }
    }
    #endregion



    #region OnClick
    /// <summary>
    /// 命令方法
    /// 购物请求
    /// </summary>
    /// <param name="productIndex">参数</param>
    private void Buy(int productIndex, PurchaseLimit product)
    {
        // The dialog is looked up on the first purchase and then cached in the field for later
        // clicks.
        if (_shopDlg == null)
        {
            _shopDlg = UiHelper.FindDialog<ShopDlg>();
        }
        // The dialog lookup happens before this check, so it runs even when the product cannot be
        // bought.
        if (!product.CanBuy())
        {
            return;
        }
        // This passes the group's ShopIndex, not the slot position. The dialog is told which
        // product to sell by its ProductId.
        _shopDlg.OpenShop(productIndex, product.ProductId);
    }


    /// <summary>
    /// 命令方法
    /// 第一个商品的购买命令
    /// </summary>
    private void OnClickProduct1()
    {
        // Clicking a slot past the end of the list does nothing.
        if (_shopData.Products.Count < 1) return;
        Buy(_shopData.Group.ShopIndex, _shopData.Products[0]);
    }
    /// <summary>
    /// 命令方法
    /// 第二个商品的购买命令
    /// </summary>
    private void OnClickProduct2()
    {
        if (_shopData.Products.Count < 2) return;
        // The count guard comes before indexing. For example, with two products this passes and
        // Products[1] is read, while with one product the handler returns.
        Buy(_shopData.Group.ShopIndex, _shopData.Products[1]);
    }
    /// <summary>
    /// 命令方法
    /// 第三个商品的购买命令
    /// </summary>
    private void OnClickProduct3()
    {
        if (_shopData.Products.Count < 3) return;
        Buy(_shopData.Group.ShopIndex, _shopData.Products[2]);
    }
    /// <summary>
    /// 命令方法
    /// 第四个商品的购买命令
    /// </summary>
    private void OnClickProduct4()
    {
        if (_shopData.Products.Count < 4) return;
        Buy(_shopData.Group.ShopIndex, _shopData.Products[3]);
    }
    /// <summary>
    /// 命令方法
    /// 第五个商品的购买命令
    /// </summary>
    private void OnClickProduct5()
    {
        if (_shopData.Products.Count < 5) return;
        Buy(_shopData.Group.ShopIndex, _shopData.Products[4]);
    }
    #endregion
}
