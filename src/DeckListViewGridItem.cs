/*
 * Grid cell that shows one deck entry's companion (thumbnail, class, grade, element and
 * level-grade icons, level text and gauge) and marks whether the entry is already in the current
 * deck or shares a companion group with a deck member. SetGridData takes the entry from slot 1 of
 * the data array and calls Refresh, which UpdateGridItem also reruns. Refresh finds and caches the
 * DeckDlg and recomputes IsSelected. The click handler reads that IsSelected, so it relies on a
 * Refresh having run after the deck last changed.
 */
using UnityEngine;

public class DeckListViewGridItem : InfinityGridItem {
    /// <summary>
    /// Control keys bound by name in OnInitialize; each member is the key later passed to
    /// GetControl, SetSprite, SetLabel and SetObjectActive.
    /// </summary>
    public enum DeckListSlot {
        Deck_Sprite_LVFrameGrade,
        Deck_Sprite_LVLevelGrade,
        Deck_Sprite_LVElement,
        Deck_Sprite_LVClass,
        Deck_UI2DSprite_LVThumbnail,
        Deck_Label_LVLevel,
        Deck_Slider_LVLevelGauge,
        Deck_Object_LVOverlap,
        Deck_Object_LVSelect
    }

    /// <summary>
    /// IsSelected on this entry is written by UpdateSelectionState and read by OnItemClicked.
    /// </summary>
    public DeckSlotEntry ItemData;
    /// <summary>
    /// Looked up lazily in Refresh, so it stays null, and clicks do nothing, until a Refresh has
    /// run with non-null data.
    /// </summary>
    DeckDlg deckDlg;

    protected override void OnInitialize() {
        base.OnInitialize();
        this.BindControls<DeckListViewGridItem.DeckListSlot>();
        // Registered once per instance in OnInitialize, on the item's own GameObject.
        UIEventListener.Get(base.gameObject).onClick += OnItemClicked;
    }
    protected override void OnStart() {
        base.OnStart();
    }
    public override void SetGridData(object[] obj) {
        base.SetGridData(obj);
        // The as-cast gives null for any other type; Refresh then returns early and the controls
        // keep whatever they showed before.
        ItemData = obj[1] as DeckSlotEntry;
        Refresh();
    }
    public override void UpdateGridItem() {
        base.UpdateGridItem();
        if (ItemData == null) return;

        Refresh();
    }
    void Refresh() {
        if (ItemData == null) return;
        if (deckDlg == null) { deckDlg = UiHelper.FindDialog<DeckDlg>(); }
        // The companion is fetched by the entry's Id and used without a null check.
        var companion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, ItemData.data.Id);
        var thumbnailPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(companion.Info.index));
        this.GetControl<UI2DSprite>((System.Enum)DeckListSlot.Deck_UI2DSprite_LVThumbnail).sprite2D = UiHelper.LoadResource<Sprite>(thumbnailPath);
        SetSprite((System.Enum)DeckListSlot.Deck_Sprite_LVClass, Companion.GetClassIconPath(companion.Info.ClassType));
        SetSprite((System.Enum)DeckListSlot.Deck_Sprite_LVFrameGrade, Companion.GetGradeIconPath(companion.Info.Grade));
        SetSprite((System.Enum)DeckListSlot.Deck_Sprite_LVElement, Companion.GetElementIconPath(companion.Info.Element));
        SetSprite((System.Enum)DeckListSlot.Deck_Sprite_LVLevelGrade, Companion.GetLevelGradeIconPath(companion.Info.Grade));
        // D2 pads to at least two digits: level 7 shows "07", level 123 shows "123".
        SetLabel((System.Enum)DeckListSlot.Deck_Label_LVLevel, string.Format("{0:D2}", companion.Info.Level));
        // The gauge is level over 50: level 25 gives 0.5 and level 50 gives 1.
        SetSliderValue((System.Enum)DeckListSlot.Deck_Slider_LVLevelGauge, companion.Info.Level / 50f);
        UpdateSelectionState(ItemData.data);
    }
    /// <summary>
    /// Selected means the deck holds an entry with the same Mode and Id. Only when not selected
    /// does it check for overlap, meaning a deck entry whose companion has the same
    /// CompanionGroupIndex, so a selected item never shows the overlap marker.
    /// </summary>
    void UpdateSelectionState(ItemData data) {
        var deckList = Singleton<UserData2>.Instance.GetDeckList(Singleton<UserData2>.Instance.selectModeCommonType);
        // Reset first so a selection found on an earlier refresh does not persist once the entry
        // has left the deck.
        ItemData.IsSelected = false;
        var isOverlapped = false;
        for (var i = 0; i < deckList.Items.Count; i++) {
            if (deckList.Items[i].Mode == data.Mode && deckList.Items[i].Id == data.Id) {
                ItemData.IsSelected = true;
                break;
            }
        }
        if (false == ItemData.IsSelected) {
            CompanionData2 itemCompanion = null;
            CompanionData2 deckCompanion = null;
            // For a Rotation entry the companion comes through the rotation's CompanionIndex. Any
            // other mode leaves itemCompanion null, so no overlap can be found.
            if (data.Mode == FollowMode.Companion) {
                itemCompanion = Singleton<CompanionTable>.Instance.Get(data.Id);
            } else if (data.Mode == FollowMode.Rotation) {
                var rotation = Singleton<RotationRepository>.Instance.Get(data.Id);
                itemCompanion = Singleton<CompanionTable>.Instance.Get(rotation.CompanionIndex);
            }
            for (var i = 0; i < deckList.Items.Count; i++) {
                if (deckList.Items[i].Mode == FollowMode.Companion) {
                    deckCompanion = Singleton<CompanionTable>.Instance.Get(deckList.Items[i].Id);
                } else if (deckList.Items[i].Mode == FollowMode.Rotation) {
                    var deckRotation = Singleton<RotationRepository>.Instance.Get(deckList.Items[i].Id);
                    deckCompanion = Singleton<CompanionTable>.Instance.Get(deckRotation.CompanionIndex);
                }

                // Example: the item's companion has group 12 and a deck entry resolves to a
                // companion with group 12, so the overlap marker is shown.
                if (deckCompanion != null && itemCompanion != null && deckCompanion.CompanionGroupIndex == itemCompanion.CompanionGroupIndex) {
                    isOverlapped = true;
                    break;
                }
            }
        }

        // Both markers are set on every refresh, so each turns off again when its condition no
        // longer holds.
        SetObjectActive((System.Enum)DeckListSlot.Deck_Object_LVOverlap, isOverlapped);
        SetObjectActive((System.Enum)DeckListSlot.Deck_Object_LVSelect, ItemData.IsSelected);
    }
    /// <summary>
    /// A selected entry is handed straight to the dialog. An unselected one is handed over only if
    /// no deck entry shares its companion group, using the same lookup as UpdateSelectionState.
    /// </summary>
    void OnItemClicked(GameObject sender) {
        if (deckDlg != null) {
            if (ItemData.IsSelected) deckDlg._setValue_FindData(ItemData.data);
            else {
                var deckList = Singleton<UserData2>.Instance.GetDeckList(Singleton<UserData2>.Instance.selectModeCommonType);

                CompanionData2 itemCompanion = null;
                CompanionData2 deckCompanion = null;
                if (ItemData.data.Mode == FollowMode.Companion) {
                    itemCompanion = Singleton<CompanionTable>.Instance.Get(ItemData.data.Id);
                } else if (ItemData.data.Mode == FollowMode.Rotation) {
                    var rotation = Singleton<RotationRepository>.Instance.Get(ItemData.data.Id);
                    itemCompanion = Singleton<CompanionTable>.Instance.Get(rotation.CompanionIndex);
                }

                for (var i = 0; i < deckList.Items.Count; i++) {
                    if (deckList.Items[i].Mode == FollowMode.Companion) {
                        deckCompanion = Singleton<CompanionTable>.Instance.Get(deckList.Items[i].Id);
                    } else if (deckList.Items[i].Mode == FollowMode.Rotation) {
                        var deckRotation = Singleton<RotationRepository>.Instance.Get(deckList.Items[i].Id);
                        deckCompanion = Singleton<CompanionTable>.Instance.Get(deckRotation.CompanionIndex);
                    }

                    if (deckCompanion != null && itemCompanion != null && deckCompanion.CompanionGroupIndex == itemCompanion.CompanionGroupIndex) {
                        // Returning here makes a click on an overlapped item do nothing, with no
                        // message.
                        return;
                    }
                }

                deckDlg._setValue_FindData(ItemData.data);
            }
        }
    }
}
