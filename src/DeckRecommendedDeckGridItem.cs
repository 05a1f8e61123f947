/*
 * Grid cell that shows a recommended deck of five companions taken from a CompanionSlotGroup. Each
 * companion gets a thumbnail, class, grade, element and level-grade icons, a level label, and an
 * owned or not-owned marker. SetGridData takes the group from slot 1 of the data array and calls
 * Refresh, which UpdateGridItem also reruns. Refresh caches the DeckDlg and enables the select
 * button only when the user owns all five companions. Pressing the button passes the group's
 * companion ids to DeckDlg.ApplyRecommendedDeck.
 */
using UnityEngine;

public class DeckRecommendedDeckGridItem : InfinityGridItem {
    /// <summary>
    /// Each per-companion control comes in numbered variants 1 to 5. Refresh rebuilds these names
    /// as strings and parses them, so renaming a member breaks that lookup at runtime.
    /// </summary>
    public enum RecommendedDeckSlot {
        Deck_Sprite_RDFrameGrade1,
        Deck_Sprite_RDFrameGrade2,
        Deck_Sprite_RDFrameGrade3,
        Deck_Sprite_RDFrameGrade4,
        Deck_Sprite_RDFrameGrade5,
        Deck_Sprite_RDLevelGrade1,
        Deck_Sprite_RDLevelGrade2,
        Deck_Sprite_RDLevelGrade3,
        Deck_Sprite_RDLevelGrade4,
        Deck_Sprite_RDLevelGrade5,
        Deck_Sprite_RDElement1,
        Deck_Sprite_RDElement2,
        Deck_Sprite_RDElement3,
        Deck_Sprite_RDElement4,
        Deck_Sprite_RDElement5,
        Deck_Sprite_RDClass1,
        Deck_Sprite_RDClass2,
        Deck_Sprite_RDClass3,
        Deck_Sprite_RDClass4,
        Deck_Sprite_RDClass5,
        Deck_UI2DSprite_RDThumbnail1,
        Deck_UI2DSprite_RDThumbnail2,
        Deck_UI2DSprite_RDThumbnail3,
        Deck_UI2DSprite_RDThumbnail4,
        Deck_UI2DSprite_RDThumbnail5,
        Deck_Label_RDLevel1,
        Deck_Label_RDLevel2,
        Deck_Label_RDLevel3,
        Deck_Label_RDLevel4,
        Deck_Label_RDLevel5,
        Deck_Button_RecommendedDeckSelect,
        Deck_Object_RDAble1,
        Deck_Object_RDAble2,
        Deck_Object_RDAble3,
        Deck_Object_RDAble4,
        Deck_Object_RDAble5,
        Deck_Object_RDUnable1,
        Deck_Object_RDUnable2,
        Deck_Object_RDUnable3,
        Deck_Object_RDUnable4,
        Deck_Object_RDUnable5
    }

    CompanionSlotGroup slotGroup;
    DeckDlg deckDlg;

    protected override void OnInitialize() {
        base.OnInitialize();
        this.BindControls<DeckRecommendedDeckGridItem.RecommendedDeckSlot>();
    }
    protected override void OnStart() {
        base.OnStart();
        // The button handler is attached in OnStart, after the controls were bound in
        // OnInitialize.
        this.AddButtonClick<UIButton>(DeckRecommendedDeckGridItem.RecommendedDeckSlot.Deck_Button_RecommendedDeckSelect, OnRecommendedDeckSelect);
    }
    public override void SetGridData(object[] obj) {
        base.SetGridData(obj);
        // The as-cast gives null for any other type, and Refresh then leaves the controls
        // unchanged.
        slotGroup = obj[1] as CompanionSlotGroup;
        Refresh();
    }
    public override void UpdateGridItem() {
        base.UpdateGridItem();
        if (slotGroup == null) return;
        Refresh();
    }
    void Refresh() {
        if (slotGroup == null) return;
        if (deckDlg == null) { deckDlg = UiHelper.FindDialog<DeckDlg>(); }
        // These starting values are overwritten on every pass of the loop below; only the parsed
        // values are used.
        var thumbnailSlot = RecommendedDeckSlot.Deck_UI2DSprite_RDThumbnail1;
        var frameGradeSlot = RecommendedDeckSlot.Deck_Sprite_RDFrameGrade1;
        var levelGradeSlot = RecommendedDeckSlot.Deck_Sprite_RDLevelGrade1;
        var elementSlot = RecommendedDeckSlot.Deck_Sprite_RDElement1;
        var classSlot = RecommendedDeckSlot.Deck_Sprite_RDClass1;
        var levelSlot = RecommendedDeckSlot.Deck_Label_RDLevel1;
        var ableSlot = RecommendedDeckSlot.Deck_Object_RDAble1;
        var unableSlot = RecommendedDeckSlot.Deck_Object_RDUnable1;
        var ownedCount = 0;
        // The count is fixed at five, so CompanionIds needs at least five entries; index i uses
        // the controls suffixed i + 1.
        for (var i = 0; i < 5; i++) {
            // Example: i = 2 builds "Deck_UI2DSprite_RDThumbnail3".
            thumbnailSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_UI2DSprite_RDThumbnail{0}", i + 1));
            frameGradeSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Sprite_RDFrameGrade{0}", i + 1));
            levelGradeSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Sprite_RDLevelGrade{0}", i + 1));
            elementSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Sprite_RDElement{0}", i + 1));
            classSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Sprite_RDClass{0}", i + 1));
            levelSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Label_RDLevel{0}", i + 1));
            ableSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Object_RDAble{0}", i + 1));
            unableSlot = UiHelper.ParseEnum<DeckRecommendedDeckGridItem.RecommendedDeckSlot>(string.Format("Deck_Object_RDUnable{0}", i + 1));
            // Data comes from CompanionTable by id rather than from the user's own companion, so
            // icons reflect table values and the companion is used without a null check.
            var companion = Singleton<CompanionTable>.Instance.Get(slotGroup.CompanionIds[i]);
            var thumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companion.Thumbnail);
            this.GetControl<UI2DSprite>(thumbnailSlot).sprite2D = UiHelper.LoadResource<Sprite>(thumbnailPath);
            SetSprite(classSlot, Companion.GetClassIconPath(companion.ClassType));
            SetSprite(frameGradeSlot, Companion.GetGradeIconPath(companion.Grade));
            SetSprite(levelGradeSlot, Companion.GetLevelGradeIconPath(companion.Grade));
            SetSprite(elementSlot, Companion.GetElementIconPath(companion.Element));
            // The label always reads 50, whatever the companion's actual level.
            SetLabel(levelSlot, string.Format("{0}", 50));
            var isOwned = Singleton<UserData2>.Instance.HasCompanion(companion.Id);
            // Exactly one of the two markers is active for each companion.
            SetObjectActive(ableSlot, isOwned);
            SetObjectActive(unableSlot, false == isOwned);
            if (true == isOwned) ownedCount++;
        }

        // Example: four of five owned leaves ownedCount at 4, so the button stays disabled.
        this.GetControl<UIButton>(DeckRecommendedDeckGridItem.RecommendedDeckSlot.Deck_Button_RecommendedDeckSelect).isEnabled = ownedCount == 5;
    }
    /// <summary>
    /// This does nothing if no DeckDlg was found during Refresh; otherwise it passes the whole id
    /// list unchanged.
    /// </summary>
    void OnRecommendedDeckSelect() {
        if (deckDlg != null) {
            deckDlg.ApplyRecommendedDeck(slotGroup.CompanionIds);
        }
    }
}
