/*
 * Shows where an item can be obtained: through a content mode (story, element or ancient god
 * stages), through a town facility, or both. ShowAcquire looks the item up and stores the entry,
 * then SetAcquireInfo counts its routes and picks the one-route or two-route layout.
 * SetModeAcquire and SetFacilityAcquire fill each slot by toggling an "able" or "unable" object
 * and setting a name label. The move buttons reuse the stored entry to switch the lobby panel,
 * open the mode at the stage FindOpenedStageIdx picks or select the facility, and then close the
 * dialog. ShowAcquire needs to run after OnShow, because OnShow hides both layouts.
 */
using UnityEngine;
using System.Collections.Generic;
using PELRINEX.Libs;
using System.Linq;

public class ItemAcquireDlg : UIForm
{
    #region Element Object

    /// <summary>
    /// BindObjects binds widgets by these names. Acquire1 is the single-route layout, and its one
    /// Type1 slot serves either a mode or a facility. Acquire2 is the two-route layout, with the
    /// mode in Type1 and the facility in Type2.
    /// </summary>
    public enum ItemAcquireWidgetId
    {
        ItemAcquire_Label_Acquire1Type1TargetName,
        ItemAcquire_Label_Acquire2Type1TargetName,
        ItemAcquire_Label_Acquire2Type2TargetName,

        ItemAcquire_Button_ItemAcquireClose,
        ItemAcquire_Button_A1T1AbleMove,
        ItemAcquire_Button_A2T1AbleMove,
        ItemAcquire_Button_A2T2AbleMove,

        ItemAcquire_Object_Acquire1,
        ItemAcquire_Object_Acquire2,

        ItemAcquire_Object_Acquire1Type1Able,
        ItemAcquire_Object_Acquire1Type1Unable,
        ItemAcquire_Object_Acquire2Type1Able,
        ItemAcquire_Object_Acquire2Type1Unable,
        ItemAcquire_Object_Acquire2Type2Able,
        ItemAcquire_Object_Acquire2Type2Unable,
    }

    #endregion // Element Object

    /// <summary>
    /// Ingredient entry stored by ShowAcquire and read by every move handler. The handlers
    /// dereference it directly, so they expect ShowAcquire to have stored a non-null entry.
    /// ReleaseSelection clears it.
    /// </summary>
    private EntryWidget              bonusItemInfo;

    #region Initialize

    public ItemAcquireDlg()
    {        
    }

    #region Reserved
    public override void BindLabels()
    {
        base.BindLabels();

        BindObjects<ItemAcquireWidgetId>();
    }

    public override void RegisterButtonEvents()
    {
        base.RegisterButtonEvents();

        SetButtonEvent<UIButton>(ItemAcquireWidgetId.ItemAcquire_Button_ItemAcquireClose, Close);
        SetButtonEvent<UIButton>(ItemAcquireWidgetId.ItemAcquire_Button_A1T1AbleMove, OnClickAcquire1Move);
        SetButtonEvent<UIButton>(ItemAcquireWidgetId.ItemAcquire_Button_A2T1AbleMove, OnClickAcquire2Type1Move);
        SetButtonEvent<UIButton>(ItemAcquireWidgetId.ItemAcquire_Button_A2T2AbleMove, OnClickAcquire2Type2Move);
    }

    public override void OnShow()
    {
        base.OnShow();

        // Both layouts start hidden; SetAcquireInfo turns on at most one of them.
        SetActive(ItemAcquireWidgetId.ItemAcquire_Object_Acquire1, false);
        SetActive(ItemAcquireWidgetId.ItemAcquire_Object_Acquire2, false);
    }

    public override void ReleaseSelection()
    {
        base.ReleaseSelection();

        bonusItemInfo = null;
    }
    #endregion // Reserved

    #endregion Initialize

    #region Events
    /// <summary>
    /// Single-route button. ModeCategory is tested first, so if both routes were set the mode would
    /// win. In this layout only one of them is nonzero. If neither is set, nothing opens and the
    /// dialog just closes.
    /// </summary>
    private void OnClickAcquire1Move()
    {
        if (bonusItemInfo.ModeCategory != 0)
        {
            // The panel is switched only when another one is open, so a battle panel that is
            // already open keeps its state.
            if (LobbyDlg.currentOpenDlgType != LobbyDlg.LobbyPanel.BattleDlg)
            {
                LobbyDlg.ChangeDlg(LobbyDlg.LobbyPanel.BattleDlg);
            }

            var dialog                  = UiHelper.GetForm<BattleDlg>();
            // FindOpenedStageIdx returns -1 when no listed stage is opened, and that value is
            // passed to OpenMode unchanged.
            dialog.OpenMode(bonusItemInfo.ModeCategory,  FindOpenedStageIdx(bonusItemInfo.ModeCategory, bonusItemInfo.StepType, bonusItemInfo.StageIds));
        }
        else if (bonusItemInfo.Facility != 0)
        {            
            if (LobbyDlg.currentOpenDlgType != LobbyDlg.LobbyPanel.TownDlg)
            {
                LobbyDlg.ChangeDlg(LobbyDlg.LobbyPanel.TownDlg);
            }

            var dialog = UiHelper.GetForm<TownDlg>();
            dialog.OnBuildingSelected(bonusItemInfo.Facility);
        }

        Close();
    }

    /// <summary>
    /// Mode slot of the two-route layout. It needs no category check because this layout only
    /// appears when ModeCategory is nonzero.
    /// </summary>
    private void OnClickAcquire2Type1Move()
    {
        if (LobbyDlg.currentOpenDlgType != LobbyDlg.LobbyPanel.BattleDlg)
        {
            LobbyDlg.ChangeDlg(LobbyDlg.LobbyPanel.BattleDlg);
        }

        var dialog = UiHelper.GetForm<BattleDlg>();
        dialog.OpenMode(bonusItemInfo.ModeCategory, FindOpenedStageIdx(bonusItemInfo.ModeCategory, bonusItemInfo.StepType, bonusItemInfo.StageIds));

        Close();
    }

    /// <summary>
    /// Facility slot of the two-route layout, shown only when Facility is nonzero.
    /// </summary>
    private void OnClickAcquire2Type2Move()
    {
        if (LobbyDlg.currentOpenDlgType != LobbyDlg.LobbyPanel.TownDlg)
        {
            LobbyDlg.ChangeDlg(LobbyDlg.LobbyPanel.TownDlg);
        }

        var dialog = UiHelper.GetForm<TownDlg>();
        dialog.OnBuildingSelected(bonusItemInfo.Facility);

        Close();
    }
    #endregion // Events

    #region Logics
    /// <summary>
    /// A route counts when its field is nonzero. For example, ModeCategory Story with a nonzero
    /// Facility gives a count of 2 and shows Acquire2. A count of 0 leaves both layouts hidden and
    /// fills nothing.
    /// </summary>
    private void SetAcquireInfo(EntryWidget info)
    {
        var acquireCount = 0;
        if (info.ModeCategory != 0)
        {
            acquireCount++;
        }
        if (info.Facility != 0)
        {
            acquireCount++;
        }

        SetActive(ItemAcquireWidgetId.ItemAcquire_Object_Acquire1, acquireCount == 1);
        SetActive(ItemAcquireWidgetId.ItemAcquire_Object_Acquire2, acquireCount == 2);

        if (acquireCount == 2)
        {
            SetModeAcquire(info.ModeCategory   , info.StepType, info.StageIds, ItemAcquireWidgetId.ItemAcquire_Object_Acquire2Type1Able, ItemAcquireWidgetId.ItemAcquire_Object_Acquire2Type1Unable, ItemAcquireWidgetId.ItemAcquire_Label_Acquire2Type1TargetName);
            SetFacilityAcquire(info.Facility                                                            , ItemAcquireWidgetId.ItemAcquire_Object_Acquire2Type2Able, ItemAcquireWidgetId.ItemAcquire_Object_Acquire2Type2Unable, ItemAcquireWidgetId.ItemAcquire_Label_Acquire2Type2TargetName);
        }
        else if (acquireCount == 1)
        {
            if (info.ModeCategory != 0)
            {                
                SetModeAcquire(info.ModeCategory, info.StepType, info.StageIds, ItemAcquireWidgetId.ItemAcquire_Object_Acquire1Type1Able, ItemAcquireWidgetId.ItemAcquire_Object_Acquire1Type1Unable, ItemAcquireWidgetId.ItemAcquire_Label_Acquire1Type1TargetName);
            }
            if (info.Facility != 0)
            {
                // The facility-only case reuses the Type1 widgets of the single layout, because
                // that layout has only one slot.
                SetFacilityAcquire(info.Facility, ItemAcquireWidgetId.ItemAcquire_Object_Acquire1Type1Able, ItemAcquireWidgetId.ItemAcquire_Object_Acquire1Type1Unable, ItemAcquireWidgetId.ItemAcquire_Label_Acquire1Type1TargetName);
            }
            
        }
    }

    /// <summary>
    /// Works out whether the route is opened for the user and a display name, then shows the able
    /// or unable object and the label. If no branch sets them, isOpened stays false and the label
    /// is empty.
    /// </summary>
    private void SetModeAcquire(ContentCategory category, int stepType, List<int> stageIds, ItemAcquireWidgetId ableObject, ItemAcquireWidgetId unableObject, ItemAcquireWidgetId nameLabel)
    {
        var isOpened = false;
        string targetName   = string.Empty;

        switch (category)
        {
            case ContentCategory.Story :
                if(stepType != 0)
                {
                    var openStageList = Singleton<StageRepository>.Instance.GetByGroup(stepType);   
                    
                    // Only the group's first stage is checked, so the group counts as opened once
                    // its first stage is. An empty group counts as not opened.
                    isOpened = (0 != openStageList.Count) && Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, openStageList[0].StageIdx);
                    // The text key is built from the enum name and the step type. For example,
                    // Story with stepType 3 gives "ModeStory_StepType_3".
                    targetName = PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}_StepType_{stepType}");
                }
                else
                {
                    // An empty stageIds list leaves the slot unopened with an empty name.
                    if (stageIds.Count != 0)
                    {                        
                        // A list holding only 0 means any story stage. The loop scans stage
                        // numbers from the repository count down to 1, so it assumes GetStage
                        // accepts 1 to count as keys. It stops at the highest opened stage. If
                        // none is opened, the name stays empty.
                        if (stageIds.Count == 1 && stageIds[0] == 0)
                        {
                            StoryStageData chapterInfo = null;
                            var repeatMax = Singleton<StageRepository>.Instance.GetAll().Values.Count;
                            for (int chIdx = repeatMax; chIdx > 0; chIdx--)
                            {
                                chapterInfo        = Singleton<StageRepository>.Instance.GetStage(chIdx);
                                isOpened = Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, chapterInfo.StageIdx);

                                if (isOpened)
                                {
                                    targetName = $"{PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}")} {chapterInfo.Chapter}-{chapterInfo.Stage}";
                                    break;
                                }
                            }
                        }
                        else
                        {
                            StoryStageData chapterInfo = null;
                            // Scans from the end of the list for the last opened stage. For
                            // example, with [101, 102, 103], where 103 is closed and 102 is
                            // opened, it shows the mode name with 102's chapter-stage and the able
                            // object.
                            for (int chIdx = stageIds.Count - 1; chIdx >= 0; chIdx--)
                            {
                                chapterInfo        = Singleton<StageRepository>.Instance.GetStage(stageIds[chIdx]);
                                isOpened = Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, chapterInfo.StageIdx);

                                if (isOpened)
                                {
                                    targetName = $"{PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}")} {chapterInfo.Chapter}-{chapterInfo.Stage}";
                                    break;
                                }
                            }       
                            
                            // When no listed stage is opened, the name comes from the first listed
                            // stage and the unable object stays shown.
                            if(isOpened == false)
                            {
                                chapterInfo = Singleton<StageRepository>.Instance.GetStage(stageIds[0]);
                                targetName    = $"{PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}")} {chapterInfo.Chapter}-{chapterInfo.Stage}";
                            }
                        }
                    }                    
                }  
                
                break;
            case ContentCategory.Element :
                // For Element, stepType is read as a SkillElement group.
                var openList = Singleton<ElementTable2>.Instance.GetRowsByGroup((SkillElement)stepType);
                isOpened = openList.Count != 0 && Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Element, openList[0].StageIdx);
                targetName    = PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}_StepType_{stepType}");
                break;
            case ContentCategory.AncientGod :
                // For AncientGod, stepType is read as a MonsterKind. Rows are matched by Id rather
                // than StageIdx.
                var chapterOpenList = Singleton<AncientGodStageTable>.Instance.GetByKind((MonsterKind)stepType);
                isOpened = chapterOpenList.Count != 0 && Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.AncientGod, chapterOpenList[0].Id);
                targetName    = PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.GetText($"Mode{category}_StepType_{stepType}");
                break;            
            // Any other category is reported as an enum-setting error. It shows as unopened with
            // an empty label.
            default:
                var ERROR_NAME = $"{category.GetType().Name}의 {category} 설정이 되어 있지않습니다";
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting,
                    ERROR_NAME, 1);
                break;
        }

        SetActive(ableObject, isOpened);
        SetActive(unableObject, !isOpened);
        SetLabelText(nameLabel, targetName);
    }

    private void SetFacilityAcquire(TownFacility facility, ItemAcquireWidgetId ableObject, ItemAcquireWidgetId unableObject, ItemAcquireWidgetId nameLabel)
    {
        // The facility counts as usable once the user owns the building.
        var findedBuilding = Singleton<UserData2>.Instance.FindBuilding(facility);
        var isUsable             = findedBuilding != null;

        SetActive(ableObject, isUsable);
        SetActive(unableObject, !isUsable);

        // The label shows the facility's enum name as it is, without a text lookup.
        SetLabelText(nameLabel, $"{facility}");
    }

    /// <summary>
    /// Picks the stage a move button should open, using the same sources as SetModeAcquire. Each
    /// branch scans from the end and returns the last opened stage. For Element and AncientGod this
    /// differs from SetModeAcquire, which checks only the first row.
    /// </summary>
    private int FindOpenedStageIdx(ContentCategory category, int stepType, List<int> stageIds)
    {
        switch (category)
        {
            case ContentCategory.Story:
                if(stepType != 0)
                {
                    var _openStageList = Singleton<StageRepository>.Instance.GetByGroup(stepType);
                                        
                    for (int l = _openStageList.Count - 1; l >= 0; l--)
                    {
                        if (Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, _openStageList[l].StageIdx))
                        {
                            return _openStageList[l].StageIdx;
                        }
                    }
                }
                else
                {
                    StoryStageData chapterInfo = null;
                    if (stageIds.Count == 1 && stageIds[0] == 0)
                    {
                        var repeatMax = Singleton<StageRepository>.Instance.GetAll().Values.Count;
                        for (int chIdx = repeatMax; chIdx > 0; chIdx--)
                        {
                            chapterInfo = Singleton<StageRepository>.Instance.GetStage(chIdx);                            
                            if(Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, chapterInfo.StageIdx))
                            {
                                return chapterInfo.StageIdx;
                            }
                        }                        
                    }
                    else
                    {                        
                        for (int chIdx = stageIds.Count - 1; chIdx >= 0; chIdx--)
                        {
                            chapterInfo = Singleton<StageRepository>.Instance.GetStage(stageIds[chIdx]);
                            if (Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Story, chapterInfo.StageIdx))
                            {
                                return chapterInfo.StageIdx;
                            }
                        }
                    }                    
                }

                break;
            case ContentCategory.Element:                
                var _openElem_list = Singleton<ElementTable2>.Instance.GetRowsByGroup((SkillElement)stepType);                
                for (int l = _openElem_list.Count - 1; l >= 0; l--)
                {
                    if (Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.Element, _openElem_list[l].StageIdx))
                    {
                        return _openElem_list[l].StageIdx;
                    }
                }
                break;
            case ContentCategory.AncientGod:
                var _openAG_list = Singleton<AncientGodStageTable>.Instance.GetByKind((MonsterKind)stepType);
                for (int l = _openAG_list.Count - 1; l >= 0; l--)
                {
                    if (Singleton<UserData2>.Instance.IsStageOpened(ContentCategory.AncientGod, _openAG_list[l].Id))
                    {
                        return _openAG_list[l].Id;
                    }
                }
                break;
            default:
                var ERROR_NAME = $"{category.GetType().Name}의 {category} 설정이 되어 있지않습니다";
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(
                    ErrorProcessManager.ErrorCategory.EnumSetting,
                    ERROR_NAME, 1);
                break;
        }        

        // Reached when no stage is opened, the list is empty or the category is unsupported.
        return -1;
    }
    #endregion // Logics

    /// <summary>
    /// Entry point for filling the dialog. An unknown item stores null and returns, so nothing is
    /// filled and the layouts stay as OnShow left them.
    /// </summary>
    public void ShowAcquire(int itemIdx)
    {
        bonusItemInfo = Singleton<IngredientDataTable>.Instance.Get(itemIdx);
        if (bonusItemInfo == null)
        {
            return;
        }

        SetAcquireInfo(bonusItemInfo);
    }
}
