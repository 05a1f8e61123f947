/*
 * Holds the town dialog's state as part of a partial UIForm class: scrolling grids, per-building
 * character views, item lists and selection values. Initialization runs the base form setup, loads
 * the panel template, then fills each grid field by looking up its child element. The lookups
 * depend on the template already being loaded, so OnInit must keep that order.
 */
using System.Collections.Generic;
using ScrollGrid;

public partial class TownDlg : UIForm
{
    /// <summary>
    /// Every grid field starts null and is assigned only in OnInit, so code that reads a grid
    /// before OnInit has run sees null.
    /// </summary>
    private InfinityGrid RuneGroupGrid;

    private InfinityGrid runeGrid;

    private InfinityGrid MakingGroupGrid;

    private InfinityGrid RubyGainUpgradeGrid;

    private InfinityGrid DiamondGainUpgradeGrid;

    private InfinityGrid RuneMakingUpgradeGrid;

    private InfinityGrid RuneEnchantUpgradeGrid;

    private InfinityGrid EquipmentGainUpgradeGrid;

    private InfinityGrid CompanionMakingUpgradeGrid;

    private Building selectedBuilding;
    private Rune selectedRune;
    private Rune PendingRune;
    private UIForm activePopup;
    private int ReservationSlot;
    private int SelectedIndex;
    private int SelectedGroup;
    private int ProductionId;
    private int makingTreeCompanionId;
    private bool makingTreeUnlocked;
    /// <summary>
    /// Each slot view is created when the dialog object is constructed, so these fields are set
    /// before OnInit runs and do not depend on the template.
    /// </summary>
    private SpineCharacterView RubyGainSlot = new SpineCharacterView();
    private SpineCharacterView DiamondGainSlot = new SpineCharacterView();
    private SpineCharacterView RuneMakingSlot = new SpineCharacterView();
    private SpineCharacterView RuneEnchantSlot = new SpineCharacterView();
    private SpineCharacterView EquipmentGainSlot = new SpineCharacterView();
    private SpineCharacterView CompanionMakingSlot = new SpineCharacterView();
    private SpineCharacterView AttractionSlot = new SpineCharacterView();
    private SpineCharacterView AuctionSlot = new SpineCharacterView();
    private SpineCharacterView CasinoSlot = new SpineCharacterView();
    private SpineCharacterView CompRandomMakingSlot = new SpineCharacterView();
    private SpineCharacterView IngredientChangeSlot = new SpineCharacterView();
    private SpineCharacterView RequestQuestSlot = new SpineCharacterView();
    private SpineCharacterView RotationShopSlot = new SpineCharacterView();
    private SpineCharacterView SkillEnchantMakingSlot = new SpineCharacterView();
    private SpineCharacterView SoulStoneEnchantSlot = new SpineCharacterView();
    private SpineCharacterView SoulStoneMakingSlot = new SpineCharacterView();
    /// <summary>
    /// These lists start empty rather than null, so they can be added to or iterated before
    /// anything fills them.
    /// </summary>
    private List<object> gridItems = new List<object>();
    private List<object> listItems = new List<object>();
    private List<object> companionMakingItems = new List<object>();
    private List<object> gridEntries = new List<object>();
    private List<object> diamondGainUpgradeItems = new List<object>();
    private List<object> runeMakingUpgradeItems = new List<object>();
    private List<object> entries = new List<object>();
    private List<object> equipmentGainUpgradeItems = new List<object>();
    private List<object> companionMakingUpgradeItems = new List<object>();
    private TabType panelMode;
    private float RubyGainEndTime;
    private float DiamondGainEndTime;
    /// <summary>
    /// Readonly, so the delay stays at 5 seconds for the lifetime of each dialog instance.
    /// </summary>
    private readonly float DelaySeconds = 5f;

    public TownDlg()
    {
    }

    /// <summary>
    /// Binds the nine grid fields to elements of the loaded template, after the base form setup has
    /// run.
    /// </summary>
    public override void OnInit()
    {
        // Runs the UIForm setup before any template work.
        base.OnInit();
        // Loads the layout described by PanelElement; the FindChild calls below look up elements
        // from it, so this call must come first.
        this.LoadTemplate<TownDlg.PanelElement>();
        // Each lookup uses the PanelElement entry named for its building panel and grid.
        RuneGroupGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.RuneMaking_Grid_RuneGroupView);
        runeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.RuneEnchant_Grid_EnchantRuneView);
        MakingGroupGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.CompanionMaking_Grid_MakingGroup);
        RubyGainUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.RubyGain_Grid_BuildingUpgradeScroll);
        DiamondGainUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.DiamondGain_Grid_BuildingUpgradeScroll);
        RuneMakingUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.RuneMaking_Grid_BuildingUpgradeScroll);
        RuneEnchantUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.RuneEnchant_Grid_BuildingUpgradeScroll);
        EquipmentGainUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.EquipmentGain_Grid_BuildingUpgradeScroll);
        CompanionMakingUpgradeGrid = this.FindChild<InfinityGrid>(TownDlg.PanelElement.CompanionMaking_Grid_BuildingUpgradeScroll);
    }
}
