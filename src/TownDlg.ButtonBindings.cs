/*
 * Registers click handlers for the town dialog, pairing each PanelElement button identifier with a
 * handler method through AddButtonClickListener<UIButton>. The town's top-level menu buttons and
 * its per-building entry buttons come first, followed by the controls inside each building panel:
 * ruby gain, diamond gain, rune making, rune enchant, equipment gain and companion making. Every
 * registration uses the same UIButton type argument, so the only thing that varies between lines
 * is which element is wired to which method. The handler that runs is whatever method is named on
 * that line, and handler names often do not echo the element's prefix or number. Changing a
 * button's behaviour therefore means editing its pair here.
 */
using UnityEngine;


public partial class TownDlg : UIForm
{
    /// <summary>
    /// Overrides UIForm's binding step and issues one registration call per line, 150 in all, each
    /// pairing a PanelElement value with a method group of this class or its bases. There is no
    /// loop, branching or lookup table, so the lines stay independent: reordering, adding or
    /// removing one touches only that element's binding.
    /// </summary>
    public override void BindButtonEvents()
    {
        // Calls the UIForm version first so this override adds to its behaviour instead of
        // replacing it. If this call were dropped, whatever the base step performs would no longer
        // run for the town dialog.
        base.BindButtonEvents();


        // Town menu entries, from Return through MenuSoulStoneMaking, are bound to
        // Open/Fold/Unfold/Click-prefixed handlers. MenuFold and MenuSpread are wired to the
        // separate FoldPanel and UnfoldPanel methods rather than to one toggle.
        // MenuIngredientChange is bound to OnLobbyClick, while Return is bound to OpenLobby.
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_Return, OpenLobby);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuFold, FoldPanel);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuSpread, UnfoldPanel);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuShop, OpenShop);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuRubyGain, ClickRubyGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuDiamondGain, ClickDiamondGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuRuneMaking, ClickRuneMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuRuneEnchant, ClickRuneEnchant);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuEquipmentGain, ClickEquipmentGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuCompanionMaking, ClickCompanionMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuAuction, ClickAuction);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuCasino, ClickCasino);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuCompRandomMaking, ClickCompRandomMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuIngredientChange, OnLobbyClick);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuRequestQuest, ClickRequestQuest);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuRotationShop, ClickRotationShop);
        // MenuSkillEnchantMaking runs ClickRuneMakingTab, and MenuSoulStoneEnchant on the next
        // line runs ClickDiamondTab. These two menu entries are wired to tab handlers named for
        // other buildings, not to handlers carrying their own element names.
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuSkillEnchantMaking, ClickRuneMakingTab);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuSoulStoneEnchant, ClickDiamondTab);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_MenuSoulStoneMaking, ClickSoulStoneMaking);
        // Non-menu town buttons, one per building, go mostly to Show-prefixed handlers. The
        // exception is Town_Button_EquipmentGain, which is bound to RefreshEquipmentGain.
        // Town_Button_Attraction appears only in this group and has no Menu counterpart among the
        // menu lines above.
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_RubyGain, ShowRubyGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_DiamondGain, ShowDiamondGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_RuneMaking, ShowRuneMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_RuneEnchant, ShowRuneEnchant);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_EquipmentGain, RefreshEquipmentGain);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_CompanionMaking, ShowCompanionMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_Attraction, ShowAttraction);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_Auction, ShowAuction);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_Casino, ShowCasino);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_CompRandomMaking, ShowCompRandomMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_IngredientChange, ShowIngredientChange);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_RequestQuest, ShowRequestQuest);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_RotationShop, ShowRotationShop);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_SkillEnchantMaking, ShowSkillEnchantMaking);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_SoulStoneEnchant, ShowSoulStoneEnchant);
        AddButtonClickListener<UIButton>(PanelElement.Town_Button_SoulStoneMaking, ShowSoulStoneMaking);
        // Ruby gain panel controls. Like the later building panels, it has Info, Close,
        // OperateSkill, ChangeContent, a gain action, four ingredient buttons, Upgrade and
        // BuildingInfoClose. Here the close button runs RefreshPanel, and OperateSkill runs
        // ResetUiHelper.
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Info, ShowRoleView);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_RubyGainClose, RefreshPanel);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_OperateSkill, ResetUiHelper);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_ChangeContent, ToggleRoleUpgrade);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_RubyGain, RequestBuildingGain);
        // Ingredient buttons 1 to 4 map in order to SelectTabZero, SelectTabOne, SelectTabTwo and
        // SelectTabThree. For example, RubyGain_Button_Ingredient3 runs SelectTabTwo, so handler
        // numbering is zero-based where element numbering is one-based.
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Ingredient1, SelectTabZero);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Ingredient2, SelectTabOne);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Ingredient3, SelectTabTwo);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Ingredient4, SelectTabThree);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_Upgrade, StartMaking);
        AddButtonClickListener<UIButton>(PanelElement.RubyGain_Button_BuildingInfoClose, CloseBuildingInfo);
        // Diamond gain panel controls, with the same element set as the ruby gain panel. The close
        // button runs ShowBuildingContent, and OperateSkill runs ClearUiCache.
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Info, OpenBuildingDetail);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_DiamondGainClose, ShowBuildingContent);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_OperateSkill, ClearUiCache);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_ChangeContent, ToggleDiamondGainTab);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_DiamondGain, RequestBuildingGainEssence);
        // Ingredient buttons here do not follow one naming scheme. Ingredient1 and Ingredient3 go
        // to ShowDiamondGain-prefixed methods, while Ingredient2 and Ingredient4 go to
        // BuildingTab_Role_Btn_1_Clicked and BuildingTab_Role_Btn_3_Clicked. The numeric suffix in
        // a handler name therefore does not line up with the element number.
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Ingredient1, ShowDiamondGainRoleTab);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Ingredient2, BuildingTab_Role_Btn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Ingredient3, ShowDiamondGainUpgradeTab);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Ingredient4, BuildingTab_Role_Btn_3_Clicked);
        // Upgrade and BuildingInfoClose for the diamond panel run the BuildPopupDlg accelerate and
        // accelerate-close handlers.
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_Upgrade, BuildPopupDlg_BuildingTab_Role_Accelerate_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.DiamondGain_Button_BuildingInfoClose, BuildPopupDlg_BuildingTab_Role_AccelerateClose_Clicked);
        // Rune making panel controls begin here; this is the largest group, running down to the
        // twelve MS ingredient buttons. Its Info, Close, OperateSkill and ChangeContent buttons
        // are wired, respectively, to BuildingTab_UpgradeList_Clicked,
        // BuildingTab_Role_BackBtnClicked, CloseDiamondGainTab and RuneMakingTab_CloseBtn_Clicked.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Info, BuildingTab_UpgradeList_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_RuneMakingClose, BuildingTab_Role_BackBtnClicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_OperateSkill, CloseDiamondGainTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_ChangeContent, RuneMakingTab_CloseBtn_Clicked);
        // The six making slots go, in order, to ToggleCompanionMakingTab,
        // ShowRuneMakingUpgradeTab, the Adven and Char button handlers, ShowRuneMakingSlot and
        // RuneMakingTab_Skill2Btn_Clicked. Each slot is its own binding; no slot index is passed
        // to a shared method.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot1, ToggleCompanionMakingTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot2, ShowRuneMakingUpgradeTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot3, RuneMakingTab_AdvenBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot4, RuneMakingTab_CharBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot5, ShowRuneMakingSlot);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSlot6, RuneMakingTab_Skill2Btn_Clicked);
        // Ingredient1 to Ingredient3 run RuneMakingTab_LootContent_0 through _2, again numbering
        // handlers from zero. Ingredient4 breaks that series and runs ToggleRuneEnchantTab.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Ingredient1, RuneMakingTab_LootContent_0_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Ingredient2, RuneMakingTab_LootContent_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Ingredient3, RuneMakingTab_LootContent_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Ingredient4, ToggleRuneEnchantTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_Upgrade, RuneMakingTab_MakingBtn_Clicked);
        // Popup controls for the rune making flow: count-back, close, recipe confirmation,
        // select-back and the RequestRuneMaking action.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_BuildingInfoClose, RuneMaking_PopupDlg_CountBack_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingRuneSelectClose, RuneMaking_PopupDlg_CloseBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingRecipe, RuneMaking_PopupDlg_Ok_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MakingSelectBack, ShowRuneMakingSelect);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_RuneMaking, RequestRuneMaking);
        // MS1Select runs SelectRuneMakingTab, while MS2Select to MS4Select run
        // RuneMakingTab_SlotBtn_1 to _3. As an example of the offset, MS3Select runs SlotBtn_2.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS1Select, SelectRuneMakingTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS2Select, RuneMakingTab_SlotBtn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS3Select, RuneMakingTab_SlotBtn_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS4Select, RuneMakingTab_SlotBtn_3_Clicked);
        // Twelve buttons, MS1 to MS4 each with Ingredient1 to Ingredient3, map to
        // RuneMakingTab_SelectedGroupBtn_k, where k = (MS number − 1) × 3 + (ingredient number −
        // 1). For MS3Ingredient2 that gives (3−1)×3 + (2−1) = 7, matching the SelectedGroupBtn_7
        // binding. Index 0, MS1Ingredient1, is the exception and runs SelectRuneEnchantSlot.
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS1Ingredient1, SelectRuneEnchantSlot);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS1Ingredient2, RuneMakingTab_SelectedGroupBtn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS1Ingredient3, RuneMakingTab_SelectedGroupBtn_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS2Ingredient1, RuneMakingTab_SelectedGroupBtn_3_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS2Ingredient2, RuneMakingTab_SelectedGroupBtn_4_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS2Ingredient3, RuneMakingTab_SelectedGroupBtn_5_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS3Ingredient1, RuneMakingTab_SelectedGroupBtn_6_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS3Ingredient2, RuneMakingTab_SelectedGroupBtn_7_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS3Ingredient3, RuneMakingTab_SelectedGroupBtn_8_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS4Ingredient1, RuneMakingTab_SelectedGroupBtn_9_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS4Ingredient2, RuneMakingTab_SelectedGroupBtn_10_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneMaking_Button_MS4Ingredient3, RuneMakingTab_SelectedGroupBtn_11_Clicked);
        // Rune enchant panel controls. Info runs RuneMakingTab_MakingSelectedGroupBack_Clicked, so
        // some handlers here carry the RuneMakingTab prefix even though the elements carry
        // RuneEnchant.
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Info, RuneMakingTab_MakingSelectedGroupBack_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_RuneEnchantClose, CloseRuneEnchantTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_OperateSkill, RuneMakingTab_ClosePopup_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_ChangeContent, RuneEnchantTab_CloseBtn_Clicked);
        // EnchantSlot runs ToggleRuneMakingTab, and the next line's RuneEnchant action runs
        // RequestRuneEnchant.
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_EnchantSlot, ToggleRuneMakingTab);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_RuneEnchant, RequestRuneEnchant);
        // Ingredient1 to Ingredient4 map to RuneEnchantTab_Role_Btn_0 to _3, an element number
        // minus one.
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Ingredient1, RuneEnchantTab_Role_Btn_0_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Ingredient2, RuneEnchantTab_Role_Btn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Ingredient3, RuneEnchantTab_Role_Btn_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Ingredient4, RuneEnchantTab_Role_Btn_3_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_Upgrade, RuneEnchantTab_Accelerate_Clicked);
        // BuildingInfoClose runs ShowRuneMakingGroupList. The following two lines wire the
        // rune-select close and confirm buttons.
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_BuildingInfoClose, ShowRuneMakingGroupList);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_EnchantRuneSelectClose, RuneEnchantTab_RuneSelectClose_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.RuneEnchant_Button_RuneEnchantSelect, RuneEnchantTab_RuneSelectOk_Clicked);
        // Equipment gain panel controls. Info and OperateSkill run RuneEnchantTab-prefixed
        // handlers, while Close and ChangeContent run EquipmentGain-prefixed ones.
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Info, RuneEnchantTab_UpgradeList_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_EquipmentGainClose, CloseEquipmentGainTab);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_OperateSkill, RuneEnchantTab_ClosePopup_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_ChangeContent, EquipmentGainTab_CloseBtn_Clicked);
        // Sixteen slot buttons. Slot1 runs SelectEquipmentGainTab, and SlotN for N from 2 to 16
        // runs CompanionTab_SelectedGroupBtn_BackClicked(N−1). For example, Slot7 runs
        // BackClicked6 and Slot16 runs BackClicked15.
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot1, SelectEquipmentGainTab);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot2, CompanionTab_SelectedGroupBtn_BackClicked1);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot3, CompanionTab_SelectedGroupBtn_BackClicked2);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot4, CompanionTab_SelectedGroupBtn_BackClicked3);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot5, CompanionTab_SelectedGroupBtn_BackClicked4);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot6, CompanionTab_SelectedGroupBtn_BackClicked5);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot7, CompanionTab_SelectedGroupBtn_BackClicked6);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot8, CompanionTab_SelectedGroupBtn_BackClicked7);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot9, CompanionTab_SelectedGroupBtn_BackClicked8);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot10, CompanionTab_SelectedGroupBtn_BackClicked9);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot11, CompanionTab_SelectedGroupBtn_BackClicked10);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot12, CompanionTab_SelectedGroupBtn_BackClicked11);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot13, CompanionTab_SelectedGroupBtn_BackClicked12);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot14, CompanionTab_SelectedGroupBtn_BackClicked13);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot15, CompanionTab_SelectedGroupBtn_BackClicked14);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Slot16, CompanionTab_SelectedGroupBtn_BackClicked15);
        // Ingredient1 to Ingredient4 map to EquipmentGainTab_Role_Btn_0 to _3, numbered as in the
        // rune enchant panel. The Upgrade and BuildingInfoClose buttons that follow run the
        // accelerate and accelerate-close handlers.
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Ingredient1, EquipmentGainTab_Role_Btn_0_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Ingredient2, EquipmentGainTab_Role_Btn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Ingredient3, EquipmentGainTab_Role_Btn_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Ingredient4, EquipmentGainTab_Role_Btn_3_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_Upgrade, EquipmentGainTab_Accelerate_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.EquipmentGain_Button_BuildingInfoClose, EquipmentGainTab_AccelerateClose_Clicked);
        // Companion making panel controls. Info, Close and OperateSkill run
        // EquipmentGainTab-prefixed handlers, and ChangeContent runs
        // CompanionTab_CloseBtn_Clicked.
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Info, EquipmentGainTab_UpgradeList_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_CompanionMakingClose, EquipmentGainTab_BackBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_OperateSkill, EquipmentGainTab_ClosePopup_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_ChangeContent, CompanionTab_CloseBtn_Clicked);
        // Ingredient1 runs ShowCompanionMakingGroup. Ingredients 2 to 4 run the CompanionTab Box,
        // Adven and Char button handlers.
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Ingredient1, ShowCompanionMakingGroup);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Ingredient2, CompanionTab_BoxBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Ingredient3, CompanionTab_AdvenBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Ingredient4, CompanionTab_CharBtn_Clicked);
        // Upgrade, BuildingInfoClose and Back run the three Upgrade_-prefixed handlers.
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Upgrade, Upgrade_MakingBtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_BuildingInfoClose, Upgrade_DescriptionClosebtn_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_Back, Upgrade_BackBtn_Clicked);
        // MakingIngredient1 runs SelectCompanionMakingTab, and MakingIngredient2 and 3 run
        // CompanionTab_GroupBtn_1 and _2. This is the same offset-by-one pattern as the MS select
        // buttons.
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_MakingIngredient1, SelectCompanionMakingTab);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_MakingIngredient2, CompanionTab_GroupBtn_1_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_MakingIngredient3, CompanionTab_GroupBtn_2_Clicked);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_MakingClose, HideCompanionMakingTab);
        // The final two bindings wire the companion making action to OnClickCompanionMakingBtn and
        // its OperateSkill button to OnClickInfoBtn.
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_CompanionMaking, OnClickCompanionMakingBtn);
        AddButtonClickListener<UIButton>(PanelElement.CompanionMaking_Button_CompanionMakingOperateSkill, OnClickInfoBtn);
    }
}
