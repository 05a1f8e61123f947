/*
 * Holds the state of a companion dialog built on UIForm: companion and stat lists, the current
 * selection, step counters and view modes. On initialization it binds its UI elements, resolves
 * two scrolling grids and attaches press and hover listeners to five skill buttons. Fields start
 * at their defaults here, and the grid references stay null until OnInit has run, so code that
 * uses them must run after initialization.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class CompanionDlg : UIForm
{
    private SpineCharacterView sortState = new SpineCharacterView();
    private List<object> pendingItems = new List<object>();
    private List<object> gridItems = new List<object>();
    private List<CompanionClass> companionList = new List<CompanionClass>();
    private List<CompanionClass> filteredCompanions = new List<CompanionClass>();
    private List<CharacterStat> displayedStats = new List<CharacterStat>();
    private List<CharacterStat> awakenList = new List<CharacterStat>();
    /// <summary>
    /// The page index and the three step selectors start at 1, not 0.
    /// </summary>
    private int pageIndex = 1;
    private int SelectedEvolutionStep = 1;
    private int SelectedEquipmentStep = 1;
    private int SelectedSkillEnchantStep = 1;
    /// <summary>
    /// Both grids stay null until OnInit looks them up by their element keys.
    /// </summary>
    private ScrollGrid.InfinityGrid companionGrid = null;
    private ScrollGrid.InfinityGrid runeGrid = null;
    private CompanionDlg.CompanionViewMode objectView;
    private CompanionDlg.CompanionOrder sortOrder;
    private CompanionDlg.CompanionTab currentTab;
    private CompanionDlg.RuneInventoryOrder enchantMode;
    /// <summary>
    /// Null until a sequence of steps is assigned.
    /// </summary>
    private IEnumerator pendingSteps = null;
    private Companion selectedCompanion = null;
    private ConsumeItemType companionModel;
    private AwakenSkillSlot SelectedSkill;
    private int SelectedRuneSlot = 0;
    private Rune selectedRune = null;
    private bool CanEnchant = false;
    private bool ingredientEnough = false;
    private bool hasMoney = false;
    private bool isDetailView = false;

    public CompanionDlg() : base()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        // The element table is set up before any of the GetUiComponent or GetUiObject lookups
        // below, which all take their keys from the same enum.
        this.InitUiElements<CompanionDlg.CompanionUiElement>();
        this.companionGrid = this.GetUiComponent<ScrollGrid.InfinityGrid>(CompanionDlg.CompanionUiElement.Companion_Grid_ListView);
        this.runeGrid = this.GetUiComponent<ScrollGrid.InfinityGrid>(CompanionDlg.CompanionUiElement.RuneInventory_Grid_Rune);
        // Each skill button gets its own press handler, which receives the press state as a bool.
        // Because these are += subscriptions, calling OnInit a second time would attach every
        // handler twice.
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_NormalSkill)).onPress += new UIEventListener.BoolDelegate(this.SetSlotVisibility);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_UltimateSkill)).onPress += new UIEventListener.BoolDelegate(this.SetStatIconVisible);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill1)).onPress += new UIEventListener.BoolDelegate(this.SetBadgeVisible);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill2)).onPress += new UIEventListener.BoolDelegate(this.SetButtonActive);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill3)).onPress += new UIEventListener.BoolDelegate(this.SetPanelActive);
        // All five buttons share one hover handler, so a new skill button needs both a press
        // subscription and a hover subscription.
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_NormalSkill)).onHover += new UIEventListener.BoolDelegate(this.SetIconActive);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_UltimateSkill)).onHover += new UIEventListener.BoolDelegate(this.SetIconActive);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill1)).onHover += new UIEventListener.BoolDelegate(this.SetIconActive);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill2)).onHover += new UIEventListener.BoolDelegate(this.SetIconActive);
        UIEventListener.Get(this.GetUiObject(CompanionDlg.CompanionUiElement.Information_Button_AwakenSkill3)).onHover += new UIEventListener.BoolDelegate(this.SetIconActive);
    }
}
