/*
 * Binds the companion dialog's buttons to click handlers each time the dialog opens. OnOpen first
 * runs the base form's open logic, then calls RegisterButtonEvent once per button, passing an
 * element id from the nested CompanionUiElement enum and a ButtonClickDelegate built from a method
 * of this partial class. The element ids are grouped by prefix into the main companion view, the
 * job filter, the information, level-up, evolution, equipment and skill-enchant panels, and the
 * rune slot, inventory, filter, info and enchant views. The handlers are defined elsewhere in
 * CompanionDlg, and which method a button calls is set only by the pairing written here.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CompanionDlg : UIForm
{
	/// <summary>
	/// This runs on every open of the form, not once at construction, so the bindings are made
	/// again each time the dialog is shown. Whether a repeated registration for the same element
	/// replaces or adds to an earlier one is decided by RegisterButtonEvent, not here.
	/// </summary>
	public override void OnOpen()
	{
		// The base form's open logic runs before any button is bound, so whatever UIForm prepares
		// on open is in place by the time the first RegisterButtonEvent call is made.
		base.OnOpen();
		// Every binding passes UIButton as the component type and wraps a method group in a
		// ButtonClickDelegate, so each handler must match that delegate's signature or this file
		// will not compile. A button fires exactly the method named in its line, whatever the
		// element and method names suggest, so trace behaviour through this list rather than by
		// matching names.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Close, new EventDelegate.ButtonClickDelegate(OpenLobby));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Chatting, new EventDelegate.ButtonClickDelegate(OnCloseClicked));
		// Ordering by level and ordering by grade are two separate buttons with separate handlers,
		// so each sort key is selected through its own method rather than through one shared
		// toggle.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_OrderLevel, new EventDelegate.ButtonClickDelegate(SelectLevelSort));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_OrderGrade, new EventDelegate.ButtonClickDelegate(SelectGradeSort));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Filter, new EventDelegate.ButtonClickDelegate(OnSortButtonClicked));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_View, new EventDelegate.ButtonClickDelegate(CycleObjectView));
		// Previous and next are bound to separate handlers, so stepping back and stepping forward
		// through the companions are kept in two methods, and any change to how the ends of the
		// list are handled must be made in both.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Previous, new EventDelegate.ButtonClickDelegate(SelectPreviousCompanion));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Next, new EventDelegate.ButtonClickDelegate(SelectNextCompanion));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Talk, new EventDelegate.ButtonClickDelegate(RefreshSpineOverlay));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_AttractionTool, new EventDelegate.ButtonClickDelegate(OnEquipClicked));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_RepresentCompanion, new EventDelegate.ButtonClickDelegate(OnGrowthClicked));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_SkinChange, new EventDelegate.ButtonClickDelegate(OnEvolutionClicked));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_OperateSkill, new EventDelegate.ButtonClickDelegate(OnSkillClicked));
		// The six tab buttons for information, level up, evolution, equipment, skill enchant and
		// rune each call their own Show...Tab handler. Adding a tab therefore needs a new enum
		// element, a new handler and a new line in this group.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Information, new EventDelegate.ButtonClickDelegate(ShowInformationTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_LevelUp, new EventDelegate.ButtonClickDelegate(ShowLevelUpTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Evolution, new EventDelegate.ButtonClickDelegate(ShowEvolutionTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Equipment, new EventDelegate.ButtonClickDelegate(ShowEquipmentTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_SkillEnchant, new EventDelegate.ButtonClickDelegate(ShowSkillEnchantTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_Rune, new EventDelegate.ButtonClickDelegate(ShowRuneTab));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_SoulStone, new EventDelegate.ButtonClickDelegate(OnRuneClicked));
		// The filter panel's close, reset and confirm buttons come first, and the per-job buttons
		// follow; reset and confirm are the two handlers that work on the job filter as a whole.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterClose, new EventDelegate.ButtonClickDelegate(OnFilterClosed));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterReset, new EventDelegate.ButtonClickDelegate(ClearJobFilter));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterConfirm, new EventDelegate.ButtonClickDelegate(ApplyJobFilter));
		// Each of the twenty-three job buttons from here to FilterGambler has its own
		// parameterless handler, with no shared handler that takes the job as an argument. A new
		// job needs an enum element, a handler method and one more line in this run.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterAssassin, new EventDelegate.ButtonClickDelegate(FilterAssassin));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterDevil, new EventDelegate.ButtonClickDelegate(FilterDevil));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterBerserker, new EventDelegate.ButtonClickDelegate(FilterBerserker));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterKnight, new EventDelegate.ButtonClickDelegate(FilterKnight));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterFairy, new EventDelegate.ButtonClickDelegate(FilterFairy));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterSorcerer, new EventDelegate.ButtonClickDelegate(FilterSorcerer));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterHousekeeper, new EventDelegate.ButtonClickDelegate(FilterHousekeeper));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterMystic, new EventDelegate.ButtonClickDelegate(FilterMystic));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterWitch, new EventDelegate.ButtonClickDelegate(FilterWitch));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterPriests, new EventDelegate.ButtonClickDelegate(FilterPriests));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterWizard, new EventDelegate.ButtonClickDelegate(FilterWizard));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterSpiritualBeast, new EventDelegate.ButtonClickDelegate(FilterSpiritualBeast));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterProphet, new EventDelegate.ButtonClickDelegate(FilterProphet));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterNobility, new EventDelegate.ButtonClickDelegate(FilterNobility));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterGuardian, new EventDelegate.ButtonClickDelegate(FilterGuardian));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterWise, new EventDelegate.ButtonClickDelegate(FilterWise));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterMusician, new EventDelegate.ButtonClickDelegate(FilterMusician));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterWarlock, new EventDelegate.ButtonClickDelegate(FilterWarlock));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterPythoness, new EventDelegate.ButtonClickDelegate(FilterPythoness));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterSoldier, new EventDelegate.ButtonClickDelegate(FilterSoldier));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterEpicure, new EventDelegate.ButtonClickDelegate(FilterEpicure));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterMercenary, new EventDelegate.ButtonClickDelegate(FilterMercenary));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Filter_Button_FilterGambler, new EventDelegate.ButtonClickDelegate(FilterGambler));
		// The information panel's five skill buttons (normal, ultimate and three awaken skills)
		// each get a distinct handler, so clicking one skill never reaches another skill's method.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_NormalSkill, new EventDelegate.ButtonClickDelegate(OnFilterApplied));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_UltimateSkill, new EventDelegate.ButtonClickDelegate(OnSortApplied));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill1, new EventDelegate.ButtonClickDelegate(OnListRefreshed));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill2, new EventDelegate.ButtonClickDelegate(OnRuneSortApplied));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill3, new EventDelegate.ButtonClickDelegate(OnRuneFilterApplied));
		// The six rune-slot buttons of the information panel are bound one to one, slot 1 through
		// slot 6 in order. Each goes to a different handler, so changing what a slot does means
		// editing that slot's own method.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot1, new EventDelegate.ButtonClickDelegate(UpdateSlot1Overlay));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot2, new EventDelegate.ButtonClickDelegate(UpdateSlot1Highlight));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot3, new EventDelegate.ButtonClickDelegate(UpdateSlot2Highlight));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot4, new EventDelegate.ButtonClickDelegate(UpdateSlot3Highlight));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot5, new EventDelegate.ButtonClickDelegate(UpdateSlot4Highlight));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Information_Button_RuneSlot6, new EventDelegate.ButtonClickDelegate(UpdateSlot5Highlight));
		// The level-up, evolution and equipment panels are bound in the same three-button pattern:
		// an item-acquire button, a repeat toggle and the main action button, always in that
		// order. This group is the level-up panel.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.LevelUp_Button_ItemAcquire, new EventDelegate.ButtonClickDelegate(AcquireIngredientFromRecipe));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.LevelUp_Button_LevelUpRepeat, new EventDelegate.ButtonClickDelegate(ToggleLevelUpRepeat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.LevelUp_Button_LevelUp, new EventDelegate.ButtonClickDelegate(OnGrowthButtonClicked));
		// The evolution panel follows the same acquire, repeat and action pattern as the level-up
		// group above, with its own three handlers.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Evolution_Button_ItemAcquire, new EventDelegate.ButtonClickDelegate(AcquireMaterialFromList));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Evolution_Button_EvolutionRepeat, new EventDelegate.ButtonClickDelegate(ToggleSortPanel));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Evolution_Button_Evolution, new EventDelegate.ButtonClickDelegate(OnGradeButtonClicked));
		// The equipment panel repeats the acquire, repeat and action pattern a third time; none of
		// its three handlers is shared with the level-up or evolution groups.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Equipment_Button_ItemAcquire, new EventDelegate.ButtonClickDelegate(ShowIngredientAcquire));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Equipment_Button_EquipmentRepeat, new EventDelegate.ButtonClickDelegate(ToggleDetailView));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Equipment_Button_Equip, new EventDelegate.ButtonClickDelegate(TryGrowCompanion));
		// The skill-enchant tab has five skill selectors: the normal skill, the ultimate skill and
		// three awaken passives.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_NormalSkill, new EventDelegate.ButtonClickDelegate(OnClickNomalSkillType));
		// The ultimate and the three awaken passive selectors each have a separate handler,
		// alongside the normal-skill binding above, so the five skill choices stay independent of
		// one another.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_UltimateSkill, new EventDelegate.ButtonClickDelegate(SetUltimateAwaken));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_AwakenPassiveSkill1, new EventDelegate.ButtonClickDelegate(SetAwakenPassive1));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_AwakenPassiveSkill2, new EventDelegate.ButtonClickDelegate(SetAwakenPassive2));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_AwakenPassiveSkill3, new EventDelegate.ButtonClickDelegate(SetAwakenPassive3));
		// After the skill selectors, the skill-enchant panel uses the same acquire, repeat-toggle
		// and action trio as the level-up, evolution and equipment panels.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_ItemAcquire, new EventDelegate.ButtonClickDelegate(ShowUseIngredientAcquire));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_SkillEnchantRepeat, new EventDelegate.ButtonClickDelegate(OnClickUpgradeToggle));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.SkillEnchant_Button_SkillEnchant, new EventDelegate.ButtonClickDelegate(OnClickPlayUpgrade));
		// The rune panel's six slot buttons, slot 1 through slot 6, are each bound to a different
		// handler in order, so no single method receives the slot index.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot1, new EventDelegate.ButtonClickDelegate(OnClickUpgradeDefaultInfoPriceInfo));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot2, new EventDelegate.ButtonClickDelegate(OnClickUpgradeMaxHPInfoPriceInfo));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot3, new EventDelegate.ButtonClickDelegate(SelectTabThree));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot4, new EventDelegate.ButtonClickDelegate(SelectTabFour));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot5, new EventDelegate.ButtonClickDelegate(SelectTabFive));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Rune_Button_RuneSlot6, new EventDelegate.ButtonClickDelegate(SelectTabSix));
		// In the rune inventory, close and the two ordering buttons (by enchant level and by owned
		// count) come first, followed by the filter and equip buttons.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInventory_Button_Close, new EventDelegate.ButtonClickDelegate(ClearRuneSelection));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInventory_Button_OrderEnchant, new EventDelegate.ButtonClickDelegate(SetEnchantMode));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInventory_Button_OrderHaveNum, new EventDelegate.ButtonClickDelegate(SetHaveNumMode));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInventory_Button_Filter, new EventDelegate.ButtonClickDelegate(RefreshCompanionView));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInventory_Button_Equip, new EventDelegate.ButtonClickDelegate(RebuildCompanionPanel));
		// The rune filter panel binds close, confirm and reset first, then one button per stat.
		// The eight stat buttons from MaxHP to Resist each feed their own Add...Stat handler.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Close, new EventDelegate.ButtonClickDelegate(HideStatPanel));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Confirm, new EventDelegate.ButtonClickDelegate(ApplyStatFilter));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Reset, new EventDelegate.ButtonClickDelegate(ResetStatPool));
		// Each stat has its own handler, so adding a stat to the rune filter needs an enum
		// element, a handler and a line here, in the same way as a new job in the companion
		// filter.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_MaxHP, new EventDelegate.ButtonClickDelegate(AddMaxHPStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Atk, new EventDelegate.ButtonClickDelegate(AddAttackStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Critical, new EventDelegate.ButtonClickDelegate(AddCriticalStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_CriticalDamage, new EventDelegate.ButtonClickDelegate(AddCriticalDamageStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Defence, new EventDelegate.ButtonClickDelegate(AddDefenceStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_DamageReduce, new EventDelegate.ButtonClickDelegate(AddDamageReduceStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Infect, new EventDelegate.ButtonClickDelegate(AddInfectStat));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneFilter_Button_Resist, new EventDelegate.ButtonClickDelegate(AddResistStat));
		// The rune info popup has four buttons: close, unequip, enchant, and the confirm button
		// used at maximum enchant. Each is bound to its own handler.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInfo_Button_Close, new EventDelegate.ButtonClickDelegate(HideRuneInfo));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInfo_Button_Unequip, new EventDelegate.ButtonClickDelegate(TryConfirmPurchase));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInfo_Button_RuneEnchant, new EventDelegate.ButtonClickDelegate(ResetSkillPreview));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneInfo_Button_MaxEnchantConfirm, new EventDelegate.ButtonClickDelegate(HideSkillInfo));
		// The rune enchant popup binds only its close button and the enchant action.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneEnchant_Button_Close, new EventDelegate.ButtonClickDelegate(HideEvolutionInfo));
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.RuneEnchant_Button_RuneEnchant, new EventDelegate.ButtonClickDelegate(TryConfirmGrowth));
		// The close button of the high-detail companion view is bound last, and to a different
		// handler from the main Companion_Button_Close binding at the top of this method.
		this.RegisterButtonEvent<UIButton>(CompanionDlg.CompanionUiElement.Companion_Button_CompanionHighClose, new EventDelegate.ButtonClickDelegate(HideCompanionDetail));
	}
}
