/*
 * Fills the companion-making area of TownDlg from building level rows and the player's inventory.
 * RefreshMakingPanel2 compares the current and next level rows to show stat gains, up to four
 * ingredient slots, the money cost and the upgrade button. RefreshUpgradePanel2 rebuilds a
 * scrolling grid with one entry per level row, marking the rows already reached. ShowMakingTree
 * hides the other groups, instantiates a tree prefab named after the companion, and attaches one
 * of two tree components based on an entry count. Several widgets are found at runtime by building
 * their PanelElement name from a 1-based slot index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TownDlg : UIForm
{
    private void RefreshMakingPanel2(Building building)
    {
        // The count of all level rows for this building's param is the slider's denominator; the
        // two overloads below, given a level, return a single row.
        int cMaxLevel = Singleton<BuildingTable>.Instance.GetAllCompanionLevelData(building.data.param).Count;
        BuildingLevel currentLevelData = Singleton<BuildingTable>.Instance.GetAllCompanionLevelData(building.data.param, building.data.level);
        // The next row is looked up at level + 1, so its values describe what an upgrade would
        // give.
        BuildingLevel nextLevelData = Singleton<BuildingTable>.Instance.GetAllCompanionLevelData(building.data.param, building.data.level + 1);
        
        SetLabelText(PanelElement.CompanionMaking_Label_UpgradeCurrentLevel, string.Format("{0}", currentLevelData.unit));
        SetLabelText(PanelElement.CompanionMaking_Label_UpgradeNextLevel, string.Format("{0}", nextLevelData.unit));
        
        SetActive(PanelElement.CompanionMaking_Object_NextRoleInfo, true);
        // Only the first Limit soulData entries are scanned, and only CompanionMakingStep entries
        // write the labels; if several match, the last one's values stay on screen.
        for (var i = 0; i < currentLevelData.Limit; i++)
        {
            if (currentLevelData.soulData[i].Kind == BuildingStat.CompanionMakingStep)
            {
                // The format prints a sign on nonzero differences: a value going from 5 to 8 shows
                // "+3", and an equal value shows "0".
                SetLabelText(PanelElement.CompanionMaking_Label_Role1ValueIncrease, string.Format("{0:+#;-#;0}", nextLevelData.soulData[i].value - currentLevelData.soulData[i].value));
                SetLabelText(PanelElement.CompanionMaking_Label_NextRoleInfo1ValueNext, string.Format("{0:+#;-#;0}", nextLevelData.soulData[i].value - currentLevelData.soulData[i].value));
                
                // The slider is the next row's unit over the row count, e.g. unit 3 of 10 rows
                // gives 0.3.
                SetSliderValue(PanelElement.CompanionMaking_Slider_RoleInfo1Current, (float)nextLevelData.unit/(float)cMaxLevel);
            }
        }
        
        PanelElement ingredientObject = PanelElement.CompanionMaking_Object_Ingredient1;
        PanelElement ingredientIconImg = PanelElement.CompanionMaking_Icon_Ingredient1Icon;
        PanelElement ingredientNameText = PanelElement.CompanionMaking_Label_Ingredient1Name;
        PanelElement ingredientAmountAbleText = PanelElement.CompanionMaking_Label_Ingredient1AmountAble;
        PanelElement ingredientAmountUnableText = PanelElement.CompanionMaking_Label_Ingredient1AmountUnable;
        
        // 필요 재료/재화 처리
        List<ItemMatcher> makingRequestRes = nextLevelData.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        ItemMatcher requestItem = null;
        // There are four fixed ingredient slots; with two ingredients, slots 1 and 2 are shown and
        // 3 and 4 hidden, and any ingredient past the fourth is not displayed.
        for (int i = 0; i < 4; i++)
        {
            // The enum value is resolved from its name, so the widget names must follow this exact
            // pattern with i + 1.
            ingredientObject = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Object_Ingredient{0}", i + 1));
            SetActive(ingredientObject, i < makingRequestRes.Count);
            if (i < makingRequestRes.Count)
            {
                requestItem = makingRequestRes[i];
                ingredientIconImg = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Icon_Ingredient{0}Icon", i + 1));
                ingredientNameText = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Label_Ingredient{0}Name", i + 1));
                ingredientAmountAbleText = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Label_Ingredient{0}AmountAble", i + 1));
                ingredientAmountUnableText = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Label_Ingredient{0}AmountUnable", i + 1));
                
                SetImageIcon(ingredientIconImg, UiHelper.GetRewardValue(requestItem.ItemKind, requestItem.Id));
                SetLabelText(ingredientNameText, UiHelper.GetRewardDetail(requestItem.ItemKind, requestItem.Id));
                
                int haveValue = Singleton<UserData2>.Instance.GetPersonalInvenCount(requestItem.ItemKind, requestItem.Id);
                // SecondaryId holds the required amount here; holding 7 against a need of 5 makes
                // the slot able and shows "7/5".
                bool isAble = haveValue >= requestItem.SecondaryId;
                
                // Exactly one of the two amount labels is visible, and only that one gets its text
                // set below.
                SetActive(ingredientAmountAbleText, isAble);
                SetActive(ingredientAmountUnableText, !isAble);
                
                ingredientAmountAbleText = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Label_Ingredient{0}AmountAble", i + 1));
                ingredientAmountUnableText = UiHelper.GetDlgWidgetEnum<PanelElement>(string.Format("CompanionMaking_Label_Ingredient{0}AmountUnable", i + 1));
                if (isAble)
                {
                    SetLabelText(ingredientAmountAbleText, string.Format("{0}/{1}", haveValue, requestItem.SecondaryId));
                }
                else
                {
                    SetLabelText(ingredientAmountUnableText, string.Format("{0}/{1}", haveValue, requestItem.SecondaryId));
                }
            }
        }
        
        // Find takes the first Money entry of the next row, and its SecondaryId is the cost
        // checked against the player's funds.
        ItemMatcher moneyReqData = nextLevelData.Rewards.Find(x => x.ItemKind == RewardType.Money);
        bool hasEnoughMoney = Singleton<UserData2>.Instance.IsPossibleRequestTranceeData(moneyReqData.ItemKind, moneyReqData.Id, moneyReqData.SecondaryId);
        SetActive(PanelElement.CompanionMaking_Object_RubyAble, hasEnoughMoney);
        SetActive(PanelElement.CompanionMaking_Object_RubyUnable, !hasEnoughMoney);
        if (hasEnoughMoney)
        {
            // "{0:n0}" prints the cost with group separators and no decimals, e.g. 12000 as
            // "12,000" under an English culture.
            SetLabelText(PanelElement.CompanionMaking_Label_RubyConsumeValueAble, string.Format("{0:n0}", moneyReqData.SecondaryId));
        }
        else
        {
            SetLabelText(PanelElement.CompanionMaking_Label_RubyConsumeValueUnable, string.Format("{0:n0}", moneyReqData.SecondaryId));
        }
       
        // The upgrade object's visibility is decided by CanUpgradeBuilding for the row's category;
        // isAble and hasEnoughMoney above only affect the labels.
        bool isPossibleMaking = UiHelper.CanUpgradeBuilding(currentLevelData.Category);
        SetActive(PanelElement.CompanionMaking_Object_UpgradeAble, isPossibleMaking);

        // The making group is shown while both upgrade views are hidden, so this refresh always
        // ends in the making view.
        SetActive(PanelElement.CompanionMaking_Object_CCMakingGroup, true); 
        SetActive(PanelElement.CompanionMaking_Object_CCUpgrade, false);           
        SetActive(PanelElement.CompanionMaking_Object_CCUpgradeMax, false);          
    }
    private void RefreshUpgradePanel2(Building building)
    {
        BuildingLevel allCLevelData = Singleton<BuildingTable>.Instance.GetAllCompanionLevelData(building.data.param, building.data.level);
        // The current row's Flags is the key into ItemDescTable for the description text.
        var buildUpLocalData = Singleton<ItemDescTable>.Instance.Get(allCLevelData.Flags);
        
        SetLabelText(PanelElement.CompanionMaking_Label_BUDUpgradeDesc, buildUpLocalData.Description);
        
        // The grid is emptied using the old list count before the list is cleared, so repeated
        // refreshes do not stack entries; swapping these two lines would remove nothing.
        CompanionMakingUpgradeGrid.RemoveItems(0, companionMakingUpgradeItems.Count);
        companionMakingUpgradeItems.Clear();
        
        var buffLevelValues = Singleton<BuildingTable>.Instance.GetAllCompanionLevelData(building.data.param);
        for (int i = 0; i < buffLevelValues.Count; i++)
        {
            // An entry is marked reached when the building level is at least the row's unit; at
            // level 3, rows with units 1 to 3 are reached and higher ones are not.
            CompanionMakingUpgradeInfo buildUpData = new CompanionMakingUpgradeInfo(buffLevelValues[i], building.data.level >= buffLevelValues[i].unit);
            companionMakingUpgradeItems.Add(buildUpData);
        }
        
        CompanionMakingUpgradeGrid.InsertItems(0, companionMakingUpgradeItems);
        // JumpToIndex is only called when the grid holds at least one entry.
        if (companionMakingUpgradeItems.Count>0)
        {
            CompanionMakingUpgradeGrid.JumpToIndex(0);
        }
    }
    public void ShowMakingTree(Companion2 townBuildingOwnSlot, bool isUnlocked)
    {
        // Kept for OpenCompanionMakingTreeSubWindow.
        makingTreeCompanionId = townBuildingOwnSlot.iIdxNum;
        makingTreeUnlocked = isUnlocked;
        
        // The making and upgrade groups are hidden so that only the tree container is visible.
        SetActive(PanelElement.CompanionMaking_Object_MakingGroup, false); 
        SetActive(PanelElement.CompanionMaking_Object_Upgrade, false);    
        SetActive(PanelElement.CompanionMaking_Object_MakingTree, true); 
        
        string treeResourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionMakingTree, townBuildingOwnSlot.Name);
        GameObject treeGObj = UiHelper.LoadResource<GameObject>(treeResourcePath);
        GameObject treeChildGObj = UnityEngine.Object.Instantiate(treeGObj);
        
        // Passing false keeps the prefab's local layout relative to the tree container, and the
        // scale is reset and the container's layer applied so it draws with the dialog.
        treeChildGObj.transform.SetParent(GetButtonObject(PanelElement.CompanionMaking_Object_MakingTree), false);
        treeChildGObj.transform.localScale = Vector3.one;
        TransformHelper.SetLayer(treeChildGObj.transform, GetButtonObject(PanelElement.CompanionMaking_Object_MakingTree).gameObject.layer);
        
        // The number of entries returned for this companion picks the tree component: 13 uses
        // DAPUICompanionMakingTree, 17 uses DAPUICompanionMakingTree2, and any other count leaves
        // the instance without setup and activePopup unchanged.
        int targetCount = Singleton<CompanionMakingGroupManager>.Instance.GetByLevel(townBuildingOwnSlot.Id).Count;
        
        if (targetCount == 13)
        {
            // A component already on the prefab is reused; otherwise one is added at runtime.
            DAPUICompanionMakingTree component = treeChildGObj.GetComponent<DAPUICompanionMakingTree>();
            if (component == null)
            {
                component = treeChildGObj.AddComponent<DAPUICompanionMakingTree>();
            }
            component.RefreshSlots(townBuildingOwnSlot.iIdxNum, isUnlocked);
            // activePopup holds the tree component that was set up, replacing any earlier value.
            activePopup = component;
        }
        else if (targetCount == 17)
        {
            DAPUICompanionMakingTree2 component = treeChildGObj.GetComponent<DAPUICompanionMakingTree2>();
            if (component == null)
            {
                component = treeChildGObj.AddComponent<DAPUICompanionMakingTree2>();
            }
            component.InitDetailInfo_1_Dlg(townBuildingOwnSlot.iIdxNum, isUnlocked);
            activePopup = component;
        }
    }
}
