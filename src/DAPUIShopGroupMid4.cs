using System;
using UnityEngine;

/// <summary>
/// 每日商品(4x2)
/// </summary>
public class DAPUIShopGroupMid4 : UIForm
{
    /// <summary>
    /// 商品交换相关的模块
    /// </summary>
    private ShopDlg _shopDlg;
    /// <summary>
    /// 当前模块的属性
    /// </summary>
    private ShopData _shopData;
    public enum ShopMidWidget
    {
        /// <summary>
        /// 商品1物品图片1
        /// </summary>
        ShopGroup_Icon_P1ItemIcon1 = 0,
        /// <summary>
        /// 商品1物品图片2
        /// </summary>
        ShopGroup_Icon_P1ItemIcon2 = 1,
        /// <summary>
        /// 商品1物品图片3
        /// </summary>
        ShopGroup_Icon_P1ItemIcon3 = 2,
        /// <summary>
        /// 商品1消耗类型图片
        /// </summary>
        ShopGroup_Icon_ConsumeType1 = 3,
        /// <summary>
        /// 商品2物品图片1
        /// </summary>
        ShopGroup_Icon_P2ItemIcon1 = 4,
        /// <summary>
        /// 商品2物品图片2
        /// </summary>
        ShopGroup_Icon_P2ItemIcon2 = 5,
        /// <summary>
        /// 商品2物品图片3
        /// </summary>
        ShopGroup_Icon_P2ItemIcon3 = 6,
        /// <summary>
        /// 商品2消耗类型图片
        /// </summary>
        ShopGroup_Icon_ConsumeType2 = 7,
        /// <summary>
        /// 商品3物品图片1
        /// </summary>
        ShopGroup_Icon_P3ItemIcon1 = 8,
        /// <summary>
        /// 商品3物品图片2
        /// </summary>
        ShopGroup_Icon_P3ItemIcon2 = 9,
        /// <summary>
        /// 商品3物品图片3
        /// </summary>
        ShopGroup_Icon_P3ItemIcon3 = 10,
        /// <summary>
        /// 商品3消耗类型图片
        /// </summary>
        ShopGroup_Icon_ConsumeType3 = 11,
        /// <summary>
        /// 商品4物品图片1
        /// </summary>
        ShopGroup_Icon_P4ItemIcon1 = 12,
        /// <summary>
        /// 商品4物品图片2
        /// </summary>
        ShopGroup_Icon_P4ItemIcon2 = 13,
        /// <summary>
        /// 商品4物品图片3
        /// </summary>
        ShopGroup_Icon_P4ItemIcon3 = 14,
        /// <summary>
        /// 商品4消耗类型图片
        /// </summary>
        ShopGroup_Icon_ConsumeType4 = 15,
        /// <summary>
        /// 商品1名称描述
        /// </summary>
        ShopGroup_Label_ProductName1 = 16,
        /// <summary>
        /// 商品1物品数量描述1
        /// </summary>
        ShopGroup_Label_P1ItemValue1 = 17,
        /// <summary>
        /// 商品1物品数量描述2
        /// </summary>
        ShopGroup_Label_P1ItemValue2 = 18,
        /// <summary>
        /// 商品1物品数量描述3
        /// </summary>
        ShopGroup_Label_P1ItemValue3 = 19,
        /// <summary>
        /// 商品1消耗值描述
        /// </summary>
        ShopGroup_Label_ConsumeValue1 = 20,
        /// <summary>
        /// 商品2名称描述
        /// </summary>
        ShopGroup_Label_ProductName2 = 21,
        /// <summary>
        /// 商品2物品数量描述1
        /// </summary>
        ShopGroup_Label_P2ItemValue1 = 22,
        /// <summary>
        /// 商品2物品数量描述2
        /// </summary>
        ShopGroup_Label_P2ItemValue2 = 23,
        /// <summary>
        /// 商品2物品数量描述3
        /// </summary>
        ShopGroup_Label_P2ItemValue3 = 24,
        /// <summary>
        /// 商品2消耗值描述
        /// </summary>
        ShopGroup_Label_ConsumeValue2 = 25,
        /// <summary>
        /// 商品3名称描述
        /// </summary>
        ShopGroup_Label_ProductName3 = 26,
        /// <summary>
        /// 商品3物品数量描述1
        /// </summary>
        ShopGroup_Label_P3ItemValue1 = 27,
        /// <summary>
        /// 商品3物品数量描述2
        /// </summary>
        ShopGroup_Label_P3ItemValue2 = 28,
        /// <summary>
        /// 商品3物品数量描述3
        /// </summary>
        ShopGroup_Label_P3ItemValue3 = 29,
        /// <summary>
        /// 商品3消耗值描述
        /// </summary>
        ShopGroup_Label_ConsumeValue3 = 30,
        /// <summary>
        /// 商品4名称描述
        /// </summary>
        ShopGroup_Label_ProductName4 = 31,
        /// <summary>
        /// 商品4物品数量描述1
        /// </summary>
        ShopGroup_Label_P4ItemValue1 = 32,
        /// <summary>
        /// 商品4物品数量描述2
        /// </summary>
        ShopGroup_Label_P4ItemValue2 = 33,
        /// <summary>
        /// 商品4物品数量描述3
        /// </summary>
        ShopGroup_Label_P4ItemValue3 = 34,
        /// <summary>
        /// 商品4消耗值描述
        /// </summary>
        ShopGroup_Label_ConsumeValue4 = 35,
        /// <summary>
        /// 购买商品1按钮
        /// </summary>
        ShopGroup_Buttton_Product1 = 36,
        /// <summary>
        /// 购买商品2按钮
        /// </summary>
        ShopGroup_Buttton_Product2 = 37,
        /// <summary>
        /// 购买商品3按钮
        /// </summary>
        ShopGroup_Buttton_Product3 = 38,
        /// <summary>
        /// 购买商品4按钮
        /// </summary>
        ShopGroup_Buttton_Product4 = 39,
        /// <summary>
        /// 商品1购买可用图标
        /// </summary>
        ShopGroup_Object_BuyAble1 = 40,
        /// <summary>
        /// 商品1购买货币足够图标
        /// </summary>
        ShopGroup_Object_MoneyAble1 = 41,
        /// <summary>
        /// 商品2购买可用图标
        /// </summary>
        ShopGroup_Object_BuyAble2 = 42,
        /// <summary>
        /// 商品2购买货币足够图标
        /// </summary>
        ShopGroup_Object_MoneyAble2 = 43,
        /// <summary>
        /// 商品3购买可用图标
        /// </summary>
        ShopGroup_Object_BuyAble3 = 44,
        /// <summary>
        /// 商品3购买货币足够图标
        /// </summary>
        ShopGroup_Object_MoneyAble3 = 45,
        /// <summary>
        /// 商品4购买可用图标
        /// </summary>
        ShopGroup_Object_BuyAble4 = 46,
        /// <summary>
        /// 商品4购买货币足够图标
        /// </summary>
        ShopGroup_Object_MoneyAble4 = 47
    }


    #region EventHandler
    /// <summary>
    /// 商品交换相关事件 
    /// </summary>
    public override void BindWidgets()
    {
        base.BindWidgets();
        // Registers every ShopMidWidget value. Populate builds names with product suffixes 1 to 4
        // and item suffixes 1 to 3, which must all exist in the enum.
        RegisterWidgets<ShopMidWidget>();
    }
    /// <summary>
    /// 命令相关事件
    /// </summary>
    public override void RegisterEvents()
    {
        base.RegisterEvents();
        // Four buttons are bound to Products[0] to [3]. There is no fifth slot in this layout.
        AddClick<UIButton>(ShopMidWidget.ShopGroup_Buttton_Product1, new EventDelegate.ButtonClickDelegate(OnClickProduct1));
        AddClick<UIButton>(ShopMidWidget.ShopGroup_Buttton_Product2, new EventDelegate.ButtonClickDelegate(OnClickProduct2));
        AddClick<UIButton>(ShopMidWidget.ShopGroup_Buttton_Product3, new EventDelegate.ButtonClickDelegate(OnClickProduct3));
        AddClick<UIButton>(ShopMidWidget.ShopGroup_Buttton_Product4, new EventDelegate.ButtonClickDelegate(OnClickProduct4));
    }
    #endregion



    #region Unity Function
    /// <summary>
    /// 调用事件，初始化更新公用
    /// </summary>
    public override void Awake()
    {
        // Widgets are bound before events because AddClick looks up the button nodes that
        // RegisterWidgets created.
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
        // The model is kept for the click handlers. Populate must run before any button is
        // pressed.
        _shopData = model;
        ProductEntry o = null;
        ShopMidWidget productName1Lable = ShopMidWidget.ShopGroup_Label_ProductName1;
        ShopMidWidget P1ItemSprte = ShopMidWidget.ShopGroup_Icon_P1ItemIcon1;
        ShopMidWidget P1ItemValue1Label = ShopMidWidget.ShopGroup_Label_P1ItemValue1;
        ShopMidWidget consumeType = ShopMidWidget.ShopGroup_Icon_ConsumeType1;
        ShopMidWidget consumeValueLabel = ShopMidWidget.ShopGroup_Label_ConsumeValue1;
        ShopMidWidget buyAbleObj = ShopMidWidget.ShopGroup_Object_BuyAble1;
        ShopMidWidget moneyAbleObj = ShopMidWidget.ShopGroup_Object_MoneyAble1;
        // More than four products builds names like "ShopGroup_Label_ProductName5", which are not
        // in ShopMidWidget.
        for (int i = 0; i < _shopData.Products.Count; i++)//把购物组的Model数据分解，赋值到ui上
        {
            o = Singleton<ProductDatabase>.Instance.Get(_shopData.Products[i].ProductId);
            productName1Lable = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Label_ProductName{0}", i + 1));
            consumeType = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Icon_ConsumeType{0}", i + 1));
            consumeValueLabel = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Label_ConsumeValue{0}", i + 1));
            buyAbleObj = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Object_BuyAble{0}", i + 1));
            moneyAbleObj = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Object_MoneyAble{0}", i + 1));
            // The buy hint is turned on for every populated slot, whatever the price and balance
            // turn out to be.
            SetWidgetActive(buyAbleObj, true); //购买可以提示
            // Unlike the 2x2 layout, every slot here shows a name, looked up from the product's
            // own ClassId rather than from an item's.
            ClassRecord record = Singleton<ClassTable>.Instance.Get(o.TextId);
            SetLabel(productName1Lable, record.Name);

            // Each product can show up to three items. Item j of product i maps to names such as
            // "ShopGroup_Icon_P2ItemIcon3" when i = 1 and j = 2, which is enum value 6. A fourth
            // item has no matching member.
            for (int j = 0; j < o.ItemIds.Count; j++)
            {
                // Item slots past ItemIds.Count are not cleared, so they keep the prefab's or an
                // earlier Populate's content.
                P1ItemSprte = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Icon_P{0}ItemIcon{1}", i + 1, j + 1));
                P1ItemValue1Label = UiHelper.ParseEnum<ShopMidWidget>(string.Format("ShopGroup_Label_P{0}ItemValue{1}", i + 1, j + 1));
                ItemData2 n = Singleton<ItemCatalog>.Instance.GetRecord(o.ItemIds[j]);
                SetSpriteName(P1ItemSprte, n.AssetPath);
                // The quantity text is "X" followed by the first reward's SecondaryId of each
                // item. Every item needs at least one entry in Rewards.
                SetLabel(P1ItemValue1Label, string.Format("X{0}", n.Skills[0].SecondaryId));
            }
            // The currency icon is shown only for cost-based products, those whose PriceKind is
            // None.
            SetWidgetActive(consumeType, o.PriceKind == StoreKind.None);
            if (o.PriceKind != StoreKind.None)
            {
                // The MoneyAble hint is not touched on this branch and keeps its prior state.
                SetLabel(consumeValueLabel, UiHelper.FormatPrice(o.Price));
            }
            else if (o.Costs.Count > 0)//只有在定价系列表时来确定余额是否足够
            {
                ItemMatcher pg = o.Costs[0];
                SetSpriteName(consumeType, UiHelper.GetItemIconName(pg.ItemKind, pg.Id));
                // The "n0" format shows whole numbers with group separators. A cost of 3000 shows
                // as "3,000" under an invariant-style culture.
                SetLabel(consumeValueLabel, string.Format("{0:n0}", pg.SecondaryId));
                // Only Costs[0] is shown and checked for affordability.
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
        // The dialog is looked up on the first click and then cached for this form's lifetime.
        if (_shopDlg == null)
        {
            _shopDlg = UiHelper.FindDialog<ShopDlg>();
        }
        // Products that fail CanBuy are ignored without any feedback.
        if (!product.CanBuy())
        {
            return;
        }
        // The shop index comes from the group, and the product is identified by ProductId.
        _shopDlg.OpenShop(productIndex, product.ProductId);
    }


    /// <summary>
    /// 命令方法
    /// 第一个商品的购买命令
    /// </summary>
    private void OnClickProduct1()
    {
        // Pressing a slot past the end of the list does nothing.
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
    #endregion
}
