/*
 * Drives a shop dialog: it registers the ShopElement widgets, wires button clicks, and on each
 * category choice destroys the previous shop group objects and builds new ones from prefabs,
 * stacking them down a scroll view by their box colliders. OpenShop records a group and product id
 * and fills the buy popup, and OnClickBuy then either shows a notice or sends a purchase request
 * carrying those ids. A successful response updates user data, rebuilds the current category and
 * hands the reward list to a coroutine that reveals result slots one by one. State shared across
 * calls includes currentCategory, productId, hasEnoughMoney, the spawned group list and the
 * running result coroutine.
 */
using UnityEngine;

public class ShopDlg : UIForm
{
/// <summary>
/// Names of the widgets the form registers. Code builds names such as Shop_Object_CategorySelect3
/// or Result_Label_ItemName12 with string.Format and parses them back, so the numbered entries must
/// keep this exact spelling and numbering: 5 category pairs and 12 result slots.
/// </summary>
public enum ShopElement
{

	ShopDlg,



	Shop_Label_RubyValue,


	Shop_Label_DiamondValue,


	Shop_Label_ChatMessage,



	Shop_Button_ShopClose,


	Shop_Button_DiamondBuy,


	Shop_Button_Chatting,


	Shop_Button_Category1,


	Shop_Button_Category2,


	Shop_Button_Category3,


	Shop_Button_Category4,


	Shop_Button_Category5,



	Shop_Object_CategorySelect1,


	Shop_Object_CategorySelect2,


	Shop_Object_CategorySelect3,


	Shop_Object_CategorySelect4,


	Shop_Object_CategorySelect5,


	Shop_Object_CategoryNotSelect1,


	Shop_Object_CategoryNotSelect2,


	Shop_Object_CategoryNotSelect3,


	Shop_Object_CategoryNotSelect4,


	Shop_Object_CategoryNotSelect5,



	Shop_Scroll_ShopGroup,



	Shop_Panel_Result,



	Result_Sprite_FrameGrade1,


	Result_Sprite_Element1,


	Result_Sprite_Class1,



	Result_Sprite_FrameGrade2,


	Result_Sprite_Element2,


	Result_Sprite_Class2,



	Result_Sprite_FrameGrade3,


	Result_Sprite_Element3,


	Result_Sprite_Class3,



	Result_Sprite_FrameGrade4,


	Result_Sprite_Element4,


	Result_Sprite_Class4,



	Result_Sprite_FrameGrade5,


	Result_Sprite_Element5,


	Result_Sprite_Class5,



	Result_Sprite_FrameGrade6,


	Result_Sprite_Element6,


	Result_Sprite_Class6,



	Result_Sprite_FrameGrade7,


	Result_Sprite_Element7,


	Result_Sprite_Class7,



	Result_Sprite_FrameGrade8,


	Result_Sprite_Element8,


	Result_Sprite_Class8,



	Result_Sprite_FrameGrade9,


	Result_Sprite_Element9,


	Result_Sprite_Class9,



	Result_Sprite_FrameGrade10,


	Result_Sprite_Element10,


	Result_Sprite_Class10,



	Result_Sprite_FrameGrade11,


	Result_Sprite_Element11,


	Result_Sprite_Class11,



	Result_Sprite_FrameGrade12,


	Result_Sprite_Element12,


	Result_Sprite_Class12,



	Result_Icon_ItemIcon1,


	Result_Icon_ItemIcon2,


	Result_Icon_ItemIcon3,


	Result_Icon_ItemIcon4,


	Result_Icon_ItemIcon5,


	Result_Icon_ItemIcon6,


	Result_Icon_ItemIcon7,


	Result_Icon_ItemIcon8,


	Result_Icon_ItemIcon9,


	Result_Icon_ItemIcon10,


	Result_Icon_ItemIcon11,


	Result_Icon_ItemIcon12,



	Result_UI2DSprite_Thumbnail1,


	Result_UI2DSprite_Thumbnail2,


	Result_UI2DSprite_Thumbnail3,


	Result_UI2DSprite_Thumbnail4,


	Result_UI2DSprite_Thumbnail5,


	Result_UI2DSprite_Thumbnail6,


	Result_UI2DSprite_Thumbnail7,


	Result_UI2DSprite_Thumbnail8,


	Result_UI2DSprite_Thumbnail9,


	Result_UI2DSprite_Thumbnail10,


	Result_UI2DSprite_Thumbnail11,


	Result_UI2DSprite_Thumbnail12,



	Result_Label_ItemName1,


	Result_Label_ItemValue1,


	Result_Label_EnchantStep1,


	Result_Label_ItemName2,


	Result_Label_ItemValue2,


	Result_Label_EnchantStep2,


	Result_Label_ItemName3,


	Result_Label_ItemValue3,


	Result_Label_EnchantStep3,


	Result_Label_ItemName4,


	Result_Label_ItemValue4,


	Result_Label_EnchantStep4,


	Result_Label_ItemName5,


	Result_Label_ItemValue5,


	Result_Label_EnchantStep5,


	Result_Label_ItemName6,


	Result_Label_ItemValue6,


	Result_Label_EnchantStep6,


	Result_Label_ItemName7,


	Result_Label_ItemValue7,


	Result_Label_EnchantStep7,


	Result_Label_ItemName8,


	Result_Label_ItemValue8,


	Result_Label_EnchantStep8,


	Result_Label_ItemName9,


	Result_Label_ItemValue9,


	Result_Label_EnchantStep9,


	Result_Label_ItemName10,


	Result_Label_ItemValue10,


	Result_Label_EnchantStep10,


	Result_Label_ItemName11,


	Result_Label_ItemValue11,


	Result_Label_EnchantStep11,


	Result_Label_ItemName12,


	Result_Label_ItemValue12,


	Result_Label_EnchantStep12,



	Result_Label_CompanionName1,


	Result_Label_CompanionValue1,


	Result_Label_CompanionName2,


	Result_Label_CompanionValue2,


	Result_Label_CompanionName3,


	Result_Label_CompanionValue3,


	Result_Label_CompanionName4,


	Result_Label_CompanionValue4,


	Result_Label_CompanionName5,


	Result_Label_CompanionValue5,


	Result_Label_CompanionName6,


	Result_Label_CompanionValue6,


	Result_Label_CompanionName7,


	Result_Label_CompanionValue7,


	Result_Label_CompanionName8,


	Result_Label_CompanionValue8,


	Result_Label_CompanionName9,


	Result_Label_CompanionValue9,


	Result_Label_CompanionName10,


	Result_Label_CompanionValue10,


	Result_Label_CompanionName11,


	Result_Label_CompanionValue11,


	Result_Label_CompanionName12,


	Result_Label_CompanionValue12,



	Result_Button_Confirm,



	Result_Object_ItemInfo1,


	Result_Object_ItemInfo2,


	Result_Object_ItemInfo3,


	Result_Object_ItemInfo4,


	Result_Object_ItemInfo5,


	Result_Object_ItemInfo6,


	Result_Object_ItemInfo7,


	Result_Object_ItemInfo8,


	Result_Object_ItemInfo9,


	Result_Object_ItemInfo10,


	Result_Object_ItemInfo11,


	Result_Object_ItemInfo12,



	Result_Object_CompanionInfo1,


	Result_Object_CompanionInfo2,


	Result_Object_CompanionInfo3,


	Result_Object_CompanionInfo4,


	Result_Object_CompanionInfo5,


	Result_Object_CompanionInfo6,


	Result_Object_CompanionInfo7,


	Result_Object_CompanionInfo8,


	Result_Object_CompanionInfo9,


	Result_Object_CompanionInfo10,


	Result_Object_CompanionInfo11,


	Result_Object_CompanionInfo12,



	Shop_Panel_ShopBuyPopup,



	ShopBuyPopup_Icon_Money,


	ShopBuyPopup_Label_MoneyProductName,


	ShopBuyPopup_Label_MoneyPrice,


	ShopBuyPopup_Label_SKUProductName,


	ShopBuyPopup_Label_SKUPrice,



	ShopBuyPopup_Button_Buy,


	ShopBuyPopup_Button_Cancel,



	ShopBuyPopup_Object_Money,


	ShopBuyPopup_Object_SKU,
}

/// <summary>
/// Category currently built, 1 to 5. The value 0 means none and forces the next SelectCategory call
/// to rebuild, because that method returns early when asked for the category it already shows.
/// </summary>
private int currentCategory = 0;

/// <summary>
/// Group id passed to OpenShop and sent with the purchase request.
/// </summary>
private int shopGroupId = 0;


/// <summary>
/// Product id from OpenShop. OnClickBuy looks it up again and sends it with the request.
/// </summary>
private int productId = 0;

/// <summary>
/// Running result coroutine, kept so it can be stopped when a new reward arrives or the form hides.
/// The coroutine sets it back to null itself when it finishes.
/// </summary>
private System.Collections.IEnumerator resultCoroutine;

/// <summary>
/// True while PlayResultSequence is still revealing slots. It decides what the confirm button does.
/// </summary>
private bool isShowingResult = false;

/// <summary>
/// When set, the remaining result slots are filled without the per-slot wait.
/// </summary>
private bool skipResult = false;


/// <summary>
/// Written only by SetBuyPopup, for money-priced products whose companion count is above zero, from
/// UserData2.HasEnough. OnClickBuy reads it.
/// </summary>
private bool hasEnoughMoney = false;

/// <summary>
/// Group objects spawned under the scroll view, in build order. The stacking step reads the
/// previous one by index, and ClearShopGroupObjects destroys them.
/// </summary>
private System.Collections.Generic.List<UnityEngine.GameObject> shopGroupObjects = new System.Collections.Generic.List<UnityEngine.GameObject>();


/// <summary>
/// Rewards parsed from the last purchase. This same list instance is handed to the coroutine, so
/// clearing it also shortens a sequence that is still running.
/// </summary>
private System.Collections.Generic.List<ItemMatcher> rewardItems = new System.Collections.Generic.List<ItemMatcher>();

public override void InitializeComponents()
{
base.InitializeComponents();

// Registers every ShopElement value so GetElement, SetLabel and SetElementActive can resolve it.
this.RegisterElements<ShopDlg.ShopElement>();
}

public override void BindEvents()
{
base.BindEvents();


this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_ShopClose, new EventDelegate.ButtonClickDelegate(OnClickClose));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_DiamondBuy, new EventDelegate.ButtonClickDelegate(OnClickDiamondBuy));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Chatting, new EventDelegate.ButtonClickDelegate(OnClickChatting));


// Each category button passes a fixed number from 1 to 5 to SelectCategory.
this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Category1, new EventDelegate.ButtonClickDelegate(OnClickCategory1));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Category2, new EventDelegate.ButtonClickDelegate(OnClickCategory2));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Category3, new EventDelegate.ButtonClickDelegate(OnClickCategory3));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Category4, new EventDelegate.ButtonClickDelegate(OnClickCategory4));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Shop_Button_Category5, new EventDelegate.ButtonClickDelegate(OnClickCategory5));


// The confirm button either skips the reveal delay or closes the result panel, depending on
// isShowingResult.
this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.Result_Button_Confirm, new EventDelegate.ButtonClickDelegate(OnClickResultConfirm));


this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.ShopBuyPopup_Button_Buy, new EventDelegate.ButtonClickDelegate(OnClickBuy));

this.AddButtonEvent<UIButton>(ShopDlg.ShopElement.ShopBuyPopup_Button_Cancel, new EventDelegate.ButtonClickDelegate(OnClickBuyCancel));
}

public override void ResetView()
{
base.ResetView();


// Both overlays start hidden, and the currency labels are read fresh from user data.
ShowResultPanel(false);

ShowBuyPopup(false);

SetRubyValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));

SetDiamondValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond));

SetChatMessage(string.Empty);


// Clearing the category first makes SelectCategory(1) rebuild even when category 1 was the last
// one shown.
currentCategory = 0;

SelectCategory(1);
}

public override void OnHide()
{
base.OnHide();


// Drops parsed rewards and stops any reveal in progress before the spawned groups are destroyed.
if (rewardItems.Count != 0) {
rewardItems.Clear();
}

if (resultCoroutine != null) {
base.StopCoroutine(resultCoroutine);
resultCoroutine = null;
}


ClearShopGroupObjects();
}

private void OnClickClose()
{

// Returns to whichever dialog the lobby recorded as previously open.
LobbyDlg.OpenDlg(LobbyDlg.previousOpenDlgType);
}

private void OnClickDiamondBuy()
{

// Diamond purchase and chat both only show the coming-soon notice.
UiHelper.ShowComingSoon();
}

private void OnClickChatting()
{

UiHelper.ShowComingSoon();
}

private void OnClickCategory1()
{

SelectCategory(1);
}

private void OnClickCategory2()
{

SelectCategory(2);
}

private void OnClickCategory3()
{

SelectCategory(3);
}

private void OnClickCategory4()
{

SelectCategory(4);
}

private void OnClickCategory5()
{

SelectCategory(5);
}

private void OnClickResultConfirm()
{
// During the reveal the first press only sets skipResult, so the remaining slots appear at once
// and the panel stays open. A press after the sequence ends hides the panel.
if (isShowingResult) {
skipResult = true;
} else {

ShowResultPanel(false);
}
}

private void OnClickBuy()
{

// Reads the product for the id stored by OpenShop. Store-backed products show the coming-soon
// notice on every platform, and only money-priced ones reach the balance check and the request.
ProductEntry a = Singleton<ProductDatabase>.Instance.Get(productId);


if (a.Store != StoreKind.None) {
UnityEngine.RuntimePlatform platform = UnityEngine.Application.platform;

if (platform == UnityEngine.RuntimePlatform.Android) {
UiHelper.ShowComingSoon();
} else {
UiHelper.ShowComingSoon();
}
} else if (hasEnoughMoney.Equals(false)) {

// An insufficient balance shows the lack-of-money popup and sends nothing.
PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Lack_Money, null);
} else {

// Sends the group and product ids, with OnBuySuccess and OnBuyFailed as the callbacks.
PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ShopBuyItem, OnBuySuccess, OnBuyFailed, shopGroupId, productId);
}
}

private void OnClickBuyCancel()
{

ShowBuyPopup(false);
}

private void OnBuySuccess(params object[] responseArgs)
{

// The first response argument is a JSON string whose shop, change and reward nodes are used below.
Json.JSONNode node = JsonParser.Parse(responseArgs[0] as string);

ShopData shopItem = new ShopData(node["shop"]);

// Balance changes are applied before the currency labels are refreshed, so the labels show
// post-purchase values.
Singleton<UserData2>.Instance.ApplyChanges(node["change"]);

Singleton<UserData2>.Instance.UpdateShopData(shopItem);

SetRubyValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));

SetDiamondValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond));


// Saving the category, zeroing currentCategory and reselecting it rebuilds that category's groups
// from the updated shop data instead of hitting SelectCategory's early return. For example, 3 is
// saved, the field is cleared to 0, and category 3 is rebuilt.
int tempPackageIndex = currentCategory;

currentCategory = 0;

SelectCategory(tempPackageIndex);

ShowBuyPopup(false);

// The reward sequence starts only after the popup is hidden and the groups are rebuilt.
Json.JSONNode rewardNode = node["reward"];

ShowReward(rewardNode);
}

private void OnBuyFailed(params object[] responseArgs)
{

// Failure only logs the first argument, and the buy popup stays as it is.
UnityEngine.Debug.Log(responseArgs[0] as string);
}

private void SelectCategory(int category)
{
// Asking for the shown category does nothing, so callers that need a rebuild must zero
// currentCategory first.
if (currentCategory == category) {
return;
}

currentCategory = category;

ShopDlg.ShopElement categoryObjectID = ShopDlg.ShopElement.Shop_Object_CategorySelect1;

ShopDlg.ShopElement categoryObjectID2 = ShopDlg.ShopElement.Shop_Object_CategoryNotSelect1;

// For each of the five tabs, the Select object is shown and the NotSelect object hidden only for
// the chosen one. For example, category 2 shows CategorySelect2 and every NotSelect object except
// NotSelect2.
for (int i = 0; i < 5; ++i)
{

categoryObjectID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Shop_Object_CategorySelect{0}", i + 1));

categoryObjectID2 = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Shop_Object_CategoryNotSelect{0}", i + 1));


SetElementActive(categoryObjectID, category == (i + 1) ? true : false);


SetElementActive(categoryObjectID2, category == (i + 1) ? false : true);
}


UIScrollView uiScrollView = this.GetElement<UIScrollView>(ShopDlg.ShopElement.Shop_Scroll_ShopGroup);


// Old groups are destroyed before the new list is fetched.
ClearShopGroupObjects();

string shopGroupUIPrefabResourceFullPath = string.Empty;


ShopGroupEntry shopGroupUIPrefabTableScriptable = null;


// Groups come from user data for StageKind.Normal and the chosen category, and the loop below
// keeps their order.
System.Collections.Generic.List<ShopData> shopGroupList = Singleton<UserData2>.Instance.GetShopGroups(StageKind.Normal, category);

ShopData shopGroupDataTable = null;

for (int i = 0; i < shopGroupList.Count; ++i)
{

shopGroupDataTable = shopGroupList[i];


// Each group's table entry gives the prefab name, which picks both the resource path and the
// component added below.
shopGroupUIPrefabTableScriptable = Singleton<ShopGroupTable>.Instance.GetEntry(shopGroupDataTable.Info.GroupId);


shopGroupUIPrefabResourceFullPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.ShopUIPrefab, shopGroupUIPrefabTableScriptable.PrefabName);


GameObject originPrefab = UiHelper.LoadResource<UnityEngine.GameObject>(shopGroupUIPrefabResourceFullPath);


GameObject newObject = UnityEngine.Object.Instantiate(originPrefab);


// Each object is parented to the scroll view with zero position and unit scale. The first group
// stays at the origin, and later ones are moved by the stacking step.
newObject.transform.SetParent(uiScrollView.transform);


newObject.transform.localPosition = UnityEngine.Vector3.zero;


newObject.transform.localScale = UnityEngine.Vector3.one;

// Known prefab names get their matching component, are filled with the group data, and are tracked
// only after they are populated.
switch (shopGroupUIPrefabTableScriptable.PrefabName)
{
case "ShopGroup_Half1Small4":
DAPUIShopGroupHalf1Small4 halfSmallUIShopGroup4 = newObject.AddComponent<DAPUIShopGroupHalf1Small4>();


halfSmallUIShopGroup4.Populate(shopGroupDataTable);


AddShopGroupObject(newObject);

break;
case "ShopGroup_Small8":
DAPUIShopGroupSmall8 smallUIShopGroup8 = newObject.AddComponent<DAPUIShopGroupSmall8>();


smallUIShopGroup8.SetDataRefreash(shopGroupDataTable);


AddShopGroupObject(newObject);

break;
case "ShopGroup_Mid4":
DAPUIShopGroupMid4 midUIShopGroup4 = newObject.AddComponent<DAPUIShopGroupMid4>();


midUIShopGroup4.Populate(shopGroupDataTable);


AddShopGroupObject(newObject);

break;
case "ShopGroup_Package1":
DAPUIShopGroupPackage1 packageUIShopGroup1 = newObject.AddComponent<DAPUIShopGroupPackage1>();


packageUIShopGroup1.SetDataRefreash(shopGroupDataTable);


AddShopGroupObject(newObject);

break;
// An unknown prefab name reports an error naming this type and the prefab, then returns from
// SelectCategory. Later groups are not built and ResetPosition is not reached.
default:
string logString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", this.GetType().Name, shopGroupUIPrefabTableScriptable.PrefabName);


PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.Report(ErrorProcessManager.ErrorCategory.EnumSetting, logString, 1);

return;
}


// With more than one tracked group, the new one is at index count - 1 and the previous one at
// count - 2. For example, a count of 3 stacks index 2 under index 1.
int currentShopUIGroupCount = GetShopGroupObjectCount();

if (currentShopUIGroupCount > 1)
{

GameObject previousObject = GetSpawnedItem(currentShopUIGroupCount - 2).gameObject;


// Both prefabs are expected to carry a BoxCollider, whose center and size give the vertical
// extents used here.
BoxCollider previousBoxCollider = previousObject.GetComponent<BoxCollider>();


BoxCollider currentBoxCollider = newObject.GetComponent<BoxCollider>();


UnityEngine.Vector3 newPosition = newObject.transform.localPosition;


// This stacks the new group's top edge (center.y + size.y / 2) on the previous group's bottom edge
// (center.y - size.y / 2). For example, a previous group at y = -300 with collider center 0 and size 200 gives
// -300 - (100 - 0) = -400. A new group with center 0 and size 160 then ends at -400 - (0 + 80) =
// -480.
newPosition.y = previousObject.transform.localPosition.y - ((previousBoxCollider.size.y * 0.5f) - previousBoxCollider.center.y);

newPosition.y = newPosition.y - (currentBoxCollider.center.y + (currentBoxCollider.size.y * 0.5f));


newObject.transform.localPosition = newPosition;
}
}


// Resets the scroll view once all groups are placed.
uiScrollView.ResetPosition();
}

private void AddShopGroupObject(GameObject shopGroupObject)
{
shopGroupObjects.Add(shopGroupObject);
}

private void ClearShopGroupObjects()
{
// Assets are unloaded only when there was something to destroy.
if (shopGroupObjects.Count > 0) {
for (int i = 0; i < shopGroupObjects.Count; i++) {
if (shopGroupObjects[i] != null) {
UnityEngine.Object.Destroy(shopGroupObjects[i]);

shopGroupObjects[i] = null;
}
}

shopGroupObjects.Clear();


UnityEngine.Resources.UnloadUnusedAssets();
}
}

public GameObject GetSpawnedItem(int index)
{
// The caller passes count - 2 only when count is above 1, so the index stays inside the list.
return shopGroupObjects[index];
}

private int GetShopGroupObjectCount()
{
return shopGroupObjects.Count;
}

private void ShowResultPanel(bool isShow)
{

SetElementActive(ShopDlg.ShopElement.Shop_Panel_Result, isShow);
}

private void ShowReward(Json.JSONNode rewardNode)
{
if (rewardItems.Count > 0) {
rewardItems.Clear();
}

ItemMatcher pGameItemData = null;

// Each gains entry maps type to ItemKind, idx to Id and value to SecondaryId. SecondaryId is what
// the result slot shows as the value.
JsonArray gainsArray = rewardNode["gains"].AsArray;

for (int i = 0; i < gainsArray.Count; ++i)
{
pGameItemData = new ItemMatcher();

rewardItems.Add(pGameItemData);


pGameItemData.ItemKind = (RewardType)gainsArray[i]["type"].AsInt;


pGameItemData.Id = gainsArray[i]["idx"].AsInt;


pGameItemData.SecondaryId = gainsArray[i]["value"].AsInt;
}

// A reveal still running is stopped so two sequences never write the same slots. A new one starts
// only when at least one gain was parsed.
if (resultCoroutine != null) {
base.StopCoroutine(resultCoroutine);

resultCoroutine = null;
}

if (rewardItems.Count != 0)
{

resultCoroutine = PlayResultSequence(rewardItems);

base.StartCoroutine(resultCoroutine);
}
}

private System.Collections.IEnumerator PlayResultSequence(System.Collections.Generic.List<ItemMatcher> pGameItemDataList)
{
// The flags are set before the first yield, so a confirm press during that frame already skips the
// delays.
isShowingResult = true;

skipResult = false;

// Waits one frame before touching the panel.
yield return null;


DlgScriptable temporaryDlgScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();


ShowResultPanel(true);

ShopDlg.ShopElement objectID = ShopDlg.ShopElement.Result_Object_ItemInfo1;

ShopDlg.ShopElement itemIconImageID = ShopDlg.ShopElement.Result_Icon_ItemIcon1;

ShopDlg.ShopElement itemNameLabelID = ShopDlg.ShopElement.Result_Label_ItemName1;

ShopDlg.ShopElement itemValueLabelID = ShopDlg.ShopElement.Result_Label_ItemValue1;

ShopDlg.ShopElement enchantStepLabelID = ShopDlg.ShopElement.Result_Label_EnchantStep1;

ShopDlg.ShopElement companionThumbnailImageID = ShopDlg.ShopElement.Result_UI2DSprite_Thumbnail1;

ShopDlg.ShopElement companionGradeFrameSpriteID = ShopDlg.ShopElement.Result_Sprite_FrameGrade1;

ShopDlg.ShopElement companionElementSpriteID = ShopDlg.ShopElement.Result_Sprite_Element1;

ShopDlg.ShopElement companionClassSpriteID = ShopDlg.ShopElement.Result_Sprite_Class1;


ItemMatcher pGameItemData = null;

// All 12 item and companion slots are hidden first, so entries from an earlier purchase do not
// remain.
for (int i = 0; i < 12; ++i)
{

objectID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Object_ItemInfo{0}", i + 1));


SetElementActive(objectID, false);


objectID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Object_CompanionInfo{0}", i + 1));


SetElementActive(objectID, false);
}


// One WaitForSeconds, built from the dialog settings' ResultDelay, is reused for every slot.
WaitForSeconds resultDelay = new WaitForSeconds(temporaryDlgScriptable.ResultDelay);

for (int i = 0; i < pGameItemDataList.Count; ++i)
{

// Each entry waits the delay unless confirm was pressed. After a skip, the rest are filled in the
// same frame.
if (skipResult.Equals(false)) {
yield return resultDelay;
}

pGameItemData = pGameItemDataList[i];


// Reward i goes to slot i + 1, and only slots 1 to 12 exist in ShopElement.
if (pGameItemData.ItemKind == RewardType.Companion)
{
int companionID = pGameItemData.Id;


CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(companionID);



objectID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Object_CompanionInfo{0}", i + 1));


SetElementActive(objectID, true);



itemNameLabelID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Label_CompanionName{0}", i + 1));



companionThumbnailImageID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_UI2DSprite_Thumbnail{0}", i + 1));


companionGradeFrameSpriteID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Sprite_FrameGrade{0}", i + 1));


companionElementSpriteID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Sprite_Element{0}", i + 1));


companionClassSpriteID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Sprite_Class{0}", i + 1));


itemValueLabelID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Label_CompanionValue{0}", i + 1));



// The name label text comes from ClassTable, looked up by the companion's Category.
ClassRecord companionBasicScriptableDataScriptable = Singleton<ClassTable>.Instance.Get(companionData.Category);


SetLabel(itemNameLabelID, companionBasicScriptableDataScriptable.Text);



string thumbnailResouceFullPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionData.Thumbnail);



UI2DSprite uiSpriteComponent = GetElement<UI2DSprite>(companionThumbnailImageID);

// The thumbnail is loaded as a Sprite and assigned directly to the UI2DSprite.
uiSpriteComponent.sprite2D = UiHelper.LoadResource<UnityEngine.Sprite>(thumbnailResouceFullPath);


SetSprite(companionGradeFrameSpriteID, Companion.GetGradeIconPath(companionData.Grade));


SetSprite(companionElementSpriteID, Companion.GetElementFramePath(companionData.Element));


SetSprite(companionClassSpriteID, Companion.GetClassIconPath(companionData.ClassType));


SetLabel(itemValueLabelID, string.Format("{0}", pGameItemData.SecondaryId));
}
else
{

objectID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Object_ItemInfo{0}", i + 1));


SetElementActive(objectID, true);



itemIconImageID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Icon_ItemIcon{0}", i + 1));


itemNameLabelID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Label_ItemName{0}", i + 1));


itemValueLabelID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Label_ItemValue{0}", i + 1));


enchantStepLabelID = UiHelper.ParseEnum<ShopDlg.ShopElement>(string.Format("Result_Label_EnchantStep{0}", i + 1));



SetSprite(itemIconImageID, UiHelper.GetItemIconName(pGameItemData.ItemKind, pGameItemData.Id));


SetLabel(itemNameLabelID, UiHelper.GetItemName(pGameItemData.ItemKind, pGameItemData.Id));


SetLabel(itemValueLabelID, string.Format("{0}", pGameItemData.SecondaryId));


// The enchant step label is always blanked for shop rewards.
SetLabel(enchantStepLabelID, string.Empty);
}
}


// Reached only after every entry is shown. From here on, confirm closes the panel.
isShowingResult = false;

resultCoroutine = null;

yield break;
}

private void ShowBuyPopup(bool isShow)
{

SetElementActive(ShopDlg.ShopElement.Shop_Panel_ShopBuyPopup, isShow);
}

private void SetBuyPopup(int productIndex)
{

ProductEntry shopScriptable = Singleton<ProductDatabase>.Instance.Get(productIndex);


// Exactly one of the money and SKU blocks is active, chosen by whether the product has a store.
SetElementActive(ShopDlg.ShopElement.ShopBuyPopup_Object_Money, shopScriptable.Store == StoreKind.None);

SetElementActive(ShopDlg.ShopElement.ShopBuyPopup_Object_SKU, shopScriptable.Store != StoreKind.None);


if (shopScriptable.Store != StoreKind.None)
{

// Store products take their name from ClassTable by TextId and their price from
// UiHelper.FormatPrice.
ClassRecord skuScriptable = Singleton<ClassTable>.Instance.Get(shopScriptable.TextId);


SetLabel(ShopDlg.ShopElement.ShopBuyPopup_Label_SKUProductName, skuScriptable.Text);


SetLabel(ShopDlg.ShopElement.ShopBuyPopup_Label_SKUPrice, UiHelper.FormatPrice(shopScriptable.Price));
}
else if (shopScriptable.CompanionCount > 0)
{

// Money products use the first cost entry: ItemKind and Id give the icon, and SecondaryId gives
// the price. For example, 12000 formatted with n0 shows 12,000 in an English culture.
ItemMatcher pGameItemData = shopScriptable.Costs[0];


ClassRecord materialScriptable = Singleton<ClassTable>.Instance.Get(shopScriptable.TextId);


SetLabel(ShopDlg.ShopElement.ShopBuyPopup_Label_MoneyProductName, materialScriptable.Text);


SetLabel(ShopDlg.ShopElement.ShopBuyPopup_Label_MoneyPrice, string.Format("{0:n0}", pGameItemData.SecondaryId));


SetSprite(ShopDlg.ShopElement.ShopBuyPopup_Icon_Money, UiHelper.GetItemIconName(pGameItemData.ItemKind, pGameItemData.Id));


// The balance check runs here, when the popup opens, and OnClickBuy reads the stored result.
hasEnoughMoney = Singleton<UserData2>.Instance.HasEnough(pGameItemData.ItemKind, pGameItemData.Id, pGameItemData.SecondaryId);
}
}

public void SetRubyValue(int rubyValue)
{

// The n0 format adds group separators with no decimals; for example, 1234567 shows as 1,234,567 in
// an English culture.
SetLabel(ShopDlg.ShopElement.Shop_Label_RubyValue, string.Format("{0:n0}", rubyValue));
}

public void SetDiamondValue(int diamondValue)
{

SetLabel(ShopDlg.ShopElement.Shop_Label_DiamondValue, string.Format("{0:n0}", diamondValue));
}

public void SetChatMessage(string message)
{

SetLabel(ShopDlg.ShopElement.Shop_Label_ChatMessage, message);
}

public void OpenShop(int groupId, int productIndex)
{

// The ids are stored for OnClickBuy before the popup is filled.
shopGroupId = groupId;

productId = productIndex;


ShowBuyPopup(true);


SetBuyPopup(productIndex);
}
}
