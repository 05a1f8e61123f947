/*
 * Keeps the town dialog's facility panels in sync with the player's buildings. RefreshBuildingInfo
 * reads one facility's owned level, looks up that level's row in the building table and the class
 * record it points to, then sets that facility's slot skin, level label and name label.
 * RefreshLockLabels walks every facility type and shows or hides each lock overlay by whether the
 * player owns that building, filling in the unlock level from the unlock table for locked ones.
 * OnUpdateUI is a shortcut to the single-facility refresh.
 */
using PELRINEX.Libs;
using UnityEngine;
using UnityEngine.UI;

public partial class TownDlg : UIForm
{
    public void RefreshBuildingInfo(TownFacility type)
    {
        // A null result means the player does not own this building yet.
        Building building = Singleton<UserData2>.Instance.GetBuilding(type);
        // An unowned facility is shown as level 1, so its level-1 skin and name appear instead of
        // an empty panel.
        int level = building != null ? building.Data.level : 1;
        // Level 3 gives "LV.3", with no colour markup.
        string levelText = $"LV.{level}";

        // The level row supplies both the skin name and the class id used on the next line, so the
        // level must already be clamped as above.
        BuildingLevel levelData = Singleton<BuildingTable>.Instance.GetBuildingLevel(type, level);

        // The class record's Name is the text put in the facility's name label.
        ClassRecord classRecord = Singleton<ClassTable>.Instance.GetRecord(levelData.ClassId);

        // Every case does the same three steps (skin, level text, name text) against its own slot
        // and labels, so a new facility type needs its own case here.
        switch (type)
        {
            case TownFacility.RubyGain:
                RubyGainSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_RGILevel, levelText);
                SetText(PanelElement.Town_Label_RGUName, classRecord.Name);
                break;
            case TownFacility.DiamondGain:
                DiamondGainSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_DGILevel, levelText);
                SetText(PanelElement.Town_Label_DGIName, classRecord.Name);
                break;
            case TownFacility.RuneMaking:
                RuneMakingSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_RMILevel, levelText);
                SetText(PanelElement.Town_Label_RMIName, classRecord.Name);
                break;
            case TownFacility.RuneEnchant:
                RuneEnchantSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_REILevel, levelText);
                SetText(PanelElement.Town_Label_REIName, classRecord.Name);
                break;
            case TownFacility.EquipmentGain:
                EquipmentGainSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_EGILevel, levelText);
                SetText(PanelElement.Town_Label_EGIName, classRecord.Name);
                break;
            case TownFacility.CompanionMaking:
                CompanionMakingSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_CMILevel, levelText);
                SetText(PanelElement.Town_Label_CMIName, classRecord.Name);
                break;
            case TownFacility.Attraction:
                AttractionSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_ATILevel, levelText);
                SetText(PanelElement.Town_Label_ATIName, classRecord.Name);
                break;
            case TownFacility.Auction:
                AuctionSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_AUILevel, levelText);
                SetText(PanelElement.Town_Label_AUIName, classRecord.Name);
                break;
            case TownFacility.Casino:
                CasinoSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_CAILevel, levelText);
                SetText(PanelElement.Town_Label_CAIName, classRecord.Name);
                break;
            case TownFacility.CompRandomMaking:
                CompRandomMakingSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_CRMILevel, levelText);
                SetText(PanelElement.Town_Label_CRMIName, classRecord.Name);
                break;
            case TownFacility.IngredientChange:
                IngredientChangeSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_ICILevel, levelText);
                SetText(PanelElement.Town_Label_ICIName, classRecord.Name);
                break;
            case TownFacility.RequestQuest:
                RequestQuestSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_RQILevel, levelText);
                SetText(PanelElement.Town_Label_RQIName, classRecord.Name);
                break;
            case TownFacility.RotationShop:
                RotationShopSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_RSILevel, levelText);
                SetText(PanelElement.Town_Label_RSIName, classRecord.Name);
                break;
            case TownFacility.SkillEnchantMaking:
                SkillEnchantMakingSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_SEMILevel, levelText);
                SetText(PanelElement.Town_Label_SEMIName, classRecord.Name);
                break;
            case TownFacility.SoulStoneEnchant:
                SoulStoneEnchantSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_SSEILevel, levelText);
                SetText(PanelElement.Town_Label_SSEIName, classRecord.Name);
                break;
            case TownFacility.SoulStoneMaking:
                SoulStoneMakingSlot.ApplySkin(levelData.SkinName);
                SetText(PanelElement.Town_Label_SSMILevel, levelText);
                SetText(PanelElement.Town_Label_SSMIName, classRecord.Name);
                break;
            // A facility type with no case here gets neither a skin nor labels; the error is
            // reported under the EnumSetting category and the method returns.
            default:

                string errorMessage = $"{type.GetType().Name}의 {type} 설정이 되어 있지않습니다";
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorMessage, 1);
                return;
        }
    }

    /// <summary>
    /// Callers can run this after ownership changes, since every lock state is recomputed from the
    /// current buildings rather than from earlier results.
    /// </summary>
    public void RefreshLockLabels()
    {
        TownDlg.PanelElement objectEnum = TownDlg.PanelElement.Town_Object_DGSLock;
        TownDlg.PanelElement labelEnum = TownDlg.PanelElement.Town_Label_RGSLockLevel;


        ModeUnlockRow buildingData = null;

        // Enum.GetValues returns every TownFacility member, so adding a member automatically
        // brings it into this loop.
        System.Array activeAsEnums = System.Enum.GetValues(typeof(TownFacility));
        for (int i = 0; i < activeAsEnums.Length; i++)
        {
            TownFacility type = (TownFacility)activeAsEnums.GetValue(i);

            // The member whose underlying value is 0 has no lock overlay and is skipped.
            if ((int)type == 0)
                continue;

            // Locked means exactly that the player owns no building of this type.
            bool isLock = Singleton<UserData2>.Instance.GetBuilding(type) == null;

            // The panel element is found by name: a kind code K gives "Town_Object_KLock", so each
            // facility's kind code must match an existing PanelElement member.
            objectEnum = UiHelper.ParseEnum<TownDlg.PanelElement>($"Town_Object_{GetKindCode(type)}Lock");

            // Passing isLock hides the overlay again for facilities that became owned since the
            // last refresh.
            SetObjectActive(objectEnum, isLock);

            if (isLock == true)
            {
                // Same naming rule as above, giving "Town_Label_KLockLevel" for kind code K.
                labelEnum = UiHelper.ParseEnum<TownDlg.PanelElement>($"Town_Label_{GetKindCode(type)}LockLevel");
                // The unlock row is looked up by the facility's town object, not by the facility
                // enum itself.
                buildingData = Singleton<ModeUnlockTable>.Instance.GetByItemType(GetTownObject(type));
                // The label shows only the bare number, with no "LV." prefix.
                SetText((System.Enum)labelEnum, $"{buildingData.Level}");
            }
        }
    }

    private void OnUpdateUI(TownFacility type) => RefreshBuildingInfo(type);
}
