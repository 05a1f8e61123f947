/*
 * Debug shop dialog: the user picks a reward category, the matching table entries fill a scrolling
 * grid, and a purchase request goes to the server with the quantity typed in the input field. The
 * category buttons all go through SetTypeActive, which moves the selection highlight and rebuilds
 * the grid through UpdateGridItem. The field prefs is the list the grid is bound to, and
 * pItemValue is the quantity shared by the input handler and RequestBuy. SetupGrid and
 * UpdateGridItem use the grid field that InitializeView caches, so InitializeView must run first.
 * A successful purchase response is applied to UserData2 and ends in a result popup.
 */
#region

using System.Collections.Generic;
using System.Text.RegularExpressions;
using PELRINEX.Libs;
using ScrollGrid;
using UnityEngine;

#endregion

public class TempShopDlg : UIForm
{
    public enum TestShopElement
    {
        TestShop_Sprite_MoneySelect,
        TestShop_Sprite_CompanionSelect,
        TestShop_Sprite_AttractionToolSelect,
        TestShop_Sprite_RuneSelect,
        TestShop_Sprite_StaminaSelect,
        TestShop_Sprite_IngredientSelect,
        TestShop_Sprite_SpeedUpSelect,
        TestShop_Sprite_ChestSelect,

        TestShop_FixedLabel_InputText,

        TestShop_Button_Money,
        TestShop_Button_Companion,
        TestShop_Button_AttractionTool,
        TestShop_Button_Rune,
        TestShop_Button_Stamina,
        TestShop_Button_Ingredient,
        TestShop_Button_SpeedUp,
        TestShop_Button_Chest,
        TestShop_Button_Close,

        TestShop_Input_ItemValue,

        TestShop_UIPosition_TestShopItem,
        TestShop_Grid_TestShopItem,
        TestShop_Panel_TestShopPopup,
        TestShopPopup_Label_PopupText,
        TestShopPopup_Button_Close,
    }

    /// <summary>
    /// Cached in InitializeView; null until then.
    /// </summary>
    private InfinityGrid TestShop_Grid_TestShopItem;
    /// <summary>
    /// The grid's backing list of ItemReference entries; it is handed to SetData once and then
    /// refilled in place for each category.
    /// </summary>
    private List<object> prefs = new List<object>();
    /// <summary>
    /// Purchase quantity. It starts at 1 and is not reset on show, so the last valid entry carries
    /// over between openings.
    /// </summary>
    private int pItemValue = 1;

    public TempShopDlg()
    {
    }

    public override void InitializeView()
    {
        base.InitializeView();
        // Presumably registers the TestShopElement values so Get, Bind and SetActive can find
        // them; the Get on the next line relies on it.
        SetToBind<TestShopElement>();

        TestShop_Grid_TestShopItem = Get<InfinityGrid>(TestShopElement.TestShop_Grid_TestShopItem);
    }

    public override void BindEvents()
    {
        base.BindEvents();
        Bind<UIButton>(TestShopElement.TestShop_Button_Money, OnMoneyButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Companion, OnCompanionButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_AttractionTool, OnAttractionToolButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Rune, OnRuneButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Stamina, OnStaminaButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Ingredient, OnIngredientButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_SpeedUp, OnSpeedUpButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Chest, OnChestButton);
        Bind<UIButton>(TestShopElement.TestShop_Button_Close, OnCloseButton);

        Bind<UIButton>(TestShopElement.TestShopPopup_Button_Close, OnPopupCloseButton);

        Bind<UIInput>(TestShopElement.TestShop_Input_ItemValue, OnItemValueInput);
    }

    public override void SetupGrid()
    {
        base.SetupGrid();
        // The template row gets a TempShopGridItem component and is hidden, so only the copies the
        // grid makes from it appear.
        TestShop_Grid_TestShopItem.LayoutSettings.item.AddComponent<TempShopGridItem>();
        TestShop_Grid_TestShopItem.LayoutSettings.item.SetActive(false);
        prefs.Clear();
        // The grid starts empty; rows arrive when OnShow selects the Money category.
        TestShop_Grid_TestShopItem.SetData(prefs, TestShop_Grid_TestShopItem.LayoutSettings.item);
    }

    #region Open
    public override void OnShow()
    {
        base.OnShow();
        // Hides any popup left open from an earlier visit and shows Money as the default category.
        SetActivePopup(false);
        SetTypeActive(RewardType.Money);
        // Writes the kept quantity back into the field, so the field and pItemValue agree when the
        // dialog opens.
        Get<UIInput>(TestShopElement.TestShop_Input_ItemValue).value = string.Format("{0}", pItemValue);
    }
    #endregion

    #region Bind
    private void OnMoneyButton()
    {
        SetTypeActive(RewardType.Money);
    }

    private void OnCompanionButton()
    {
        SetTypeActive(RewardType.Companion);
    }

    private void OnAttractionToolButton()
    {
        SetTypeActive(RewardType.AttractionTool);
    }

    private void OnRuneButton()
    {
        SetTypeActive(RewardType.Rune);
    }

    private void OnStaminaButton()
    {
        SetTypeActive(RewardType.Stamina);
    }

    private void OnIngredientButton()
    {
        SetTypeActive(RewardType.Ingredient);
    }

    private void OnSpeedUpButton()
    {
        SetTypeActive(RewardType.SpeedUp);
    }

    private void OnChestButton()
    {
        SetTypeActive(RewardType.Chest);
    }

    private void OnPopupCloseButton()
    {
        SetActivePopup(false);
    }

    private void OnCloseButton()
    {
        Close();
    }

    private void ResponseShopItemBuy(params object[] param)
    {
        // param[0] is the raw response body; the parsed fields are applied in turn to user status,
        // attraction, chest slots and quest status.
        Json.JSONNode node = JsonParser.Parse(param[0] as string);
        Singleton<UserData2>.Instance.ApplyStatusSlotInfo(node["change"]);
        Json.JSONNode AttractionNode = node["attraction"];
        // Attraction status is only applied when the response contains it, while the other
        // sections are passed on without a check.
        if (AttractionNode != null)
            Singleton<UserData2>.Instance.SetAttractionStatus(AttractionNode);
        Json.JSONNode AttractionRequestNode = node["attractionRequest"];
        Singleton<UserData2>.Instance.SetReportAttractionStatus(AttractionRequestNode);

        Json.JSONNode ChestNode = node["chest"];
        Json.JSONNode Chestnodes = ChestNode.AsArray;
        for (int i = 0; i < Chestnodes.Count; i++)
            Singleton<UserData2>.Instance.SetChestStatus(Chestnodes[i]["slot"].AsInt, Chestnodes[i]["idx"].AsInt);

        Json.JSONNode QuestNode = node["quest"];
        Singleton<UserData2>.Instance.SetQuestStatus(QuestNode);

        SetActivePopup(true);
        SetPopupText("구매 성공");
    }

    /// <summary>
    /// Failure callback: the message is only logged and no popup is shown.
    /// </summary>
    private void OnShowAlert(params object[] param)
    {
        Debug.Log(param[0] as string);
    }

    private void SetTypeActive(RewardType type)
    {
        SetActive(TestShopElement.TestShop_Sprite_MoneySelect, type == RewardType.Money);
        SetActive(TestShopElement.TestShop_Sprite_CompanionSelect, type == RewardType.Companion);
        SetActive(TestShopElement.TestShop_Sprite_AttractionToolSelect, type == RewardType.AttractionTool);
        SetActive(TestShopElement.TestShop_Sprite_RuneSelect, type == RewardType.Rune);
        SetActive(TestShopElement.TestShop_Sprite_StaminaSelect, type == RewardType.Stamina);
        SetActive(TestShopElement.TestShop_Sprite_IngredientSelect, type == RewardType.Ingredient);
        SetActive(TestShopElement.TestShop_Sprite_SpeedUpSelect, type == RewardType.SpeedUp);
        SetActive(TestShopElement.TestShop_Sprite_ChestSelect, type == RewardType.Chest);
        // Chest purchases hide the quantity label and field, but RequestBuy still sends the
        // current pItemValue.
        SetActive(TestShopElement.TestShop_FixedLabel_InputText, type != RewardType.Chest);
        SetActive(TestShopElement.TestShop_Input_ItemValue, type != RewardType.Chest);

        UpdateGridItem(type);
    }

    /// <summary>
    /// Strips every non-digit from the entry and writes the cleaned text back into the field. For
    /// example "1a2" becomes "12" and the quantity becomes 12.
    /// </summary>
    private void OnItemValueInput()
    {
        string Value = Get<UIInput>(TestShopElement.TestShop_Input_ItemValue).value;

        // An empty field sets the quantity to 0, which RequestBuy then rejects.
        if (string.IsNullOrEmpty(Value))
        {
            pItemValue = 0;
            return;
        }

        string result = Regex.Replace(Value, @"[^0-9]", string.Empty);
        Get<UIInput>(TestShopElement.TestShop_Input_ItemValue).value = result;
        // int.TryParse writes 0 into pItemValue when it fails. That happens for text with no
        // digits, such as "abc", which becomes "", or for a number too big for an int, such as
        // "99999999999". Either way the quantity drops to 0.
        if (int.TryParse(result, out pItemValue))
            ApplyInput(pItemValue);
    }

    private void ApplyInput(int Value)
    {
        pItemValue = Value;
    }
    #endregion

    private void UpdateGridItem(RewardType type)
    {
        // The old row count has to be read from prefs before the list is cleared.
        TestShop_Grid_TestShopItem.RemoveItems(0, prefs.Count);
        prefs.Clear();

        switch (type)
        {
            case RewardType.Money:
                foreach (MoneyData _info in Singleton<MoneyDataTable>.Instance.GetRows().Values)
                    prefs.Add(new ItemReference(type, _info.Id));
                break;

            case RewardType.Companion:
                foreach (CompanionData2 _info in Singleton<CompanionTable>.Instance.GetAll().Values)
                    if (_info.IsEnabled)
                        prefs.Add(new ItemReference(type, _info.Id));
                break;

            case RewardType.AttractionTool:
                foreach (AttractionToolData _info in Singleton<AttractionToolDataTable>.Instance.GetAll().Values)
                    prefs.Add(new ItemReference(type, _info.currency_type));
                break;

            case RewardType.Rune:
                foreach (RuneData2 _info in Singleton<RuneTable>.Instance.GetAll().Values)
                    prefs.Add(new ItemReference(type, _info.Id));
                break;

            case RewardType.Stamina:
                // Stamina has a single fixed entry with id 1.
                prefs.Add(new ItemReference(type, 1));
                break;

            case RewardType.Ingredient:
                foreach (EntryWidget _info in Singleton<IngredientDataTable>.Instance.AllRows().Values)
                    prefs.Add(new ItemReference(type, _info.Id));
                break;

            case RewardType.SpeedUp:
                foreach (SpeedUpEntry _info in Singleton<ItemTable>.Instance.GetAll().Values)
                    prefs.Add(new ItemReference(type, _info.Index));
                break;

            case RewardType.Chest:
                foreach (ChestInfo _info in Singleton<ChestDataTable>.Instance.GetAllRows().Values)
                    prefs.Add(new ItemReference(type, _info.Id));
                break;

            // An unsupported type only logs a warning, and the grid stays empty.
            default:
                Debug.LogWarningFormat("{0}은 지원 하지 않는 타입입니다", type);
                break;
        }

        TestShop_Grid_TestShopItem.InsertItems(0, prefs);
        // Scrolls back to the first row after each category change.
        TestShop_Grid_TestShopItem.JumpToIndex(0);
    }

    /// <summary>
    /// Public entry point that takes the reward type and price. Both are sent along with the
    /// quantity, as the int value of the type, the price, then pItemValue.
    /// </summary>
    public void RequestBuy(RewardType type, int price)
    {
        // Quantities of zero or less open the popup with an error that shows the rejected value,
        // and no request is sent.
        if (pItemValue <= 0)
        {
            SetActivePopup(true);
            SetPopupText(string.Format("{0} : 구매 수량이 1 이상 이여야 합니다", pItemValue));
        }
        else
        {
            // ResponseShopItemBuy handles success and OnShowAlert handles failure.
            PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(
                PELRINEXNetworkManager_Old.RequestType.DebugShopBuyItem,
                new PELRINEXNetworkManager_Old.ResponseCallback(ResponseShopItemBuy),
                new PELRINEXNetworkManager_Old.ResponseCallback(OnShowAlert),
                new object[] { (int)type, price, pItemValue });
        }
    }

    private void SetActivePopup(bool setActive)
    {
        SetActive(TestShopElement.TestShop_Panel_TestShopPopup, setActive);
    }

    private void SetPopupText(string msg)
    {
        SetLabel(TestShopElement.TestShopPopup_Label_PopupText, msg);
    }
}
