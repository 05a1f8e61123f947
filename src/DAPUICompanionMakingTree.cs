/*
 * Runs a panel of thirteen companion-making slots. RefreshSlots fills each slot from the making
 * list for one companion record and marks it able, unable or in progress. It also records in
 * isMakings whether that slot's button may act. Widgets are found by building an enum name from a
 * group prefix and a one-based slot number, so list position i maps to names ending in i + 1.
 * Update counts down the time of the slot that RefreshSlots marked as in progress. A click on an
 * allowed slot goes through OnClickMaking to a speed-up dialog, an immediate collection request,
 * or slot selection on the town dialog.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its per-slot state lives in three fields that RefreshSlots rewrites together; the click handlers
/// and Update only read them.
/// </summary>
public class DAPUICompanionMakingTree : UIForm
{
    /// <summary>
    /// Cached on the first click by OnClickMaking and null until then.
    /// </summary>
    private TownDlg mTownDlg;
    /// <summary>
    /// Making entries from the last RefreshSlots. Position i is drawn in the widgets numbered i +
    /// 1, and its Index is what a click on that slot sends on.
    /// </summary>
    private List<CompanionMakingData> mPelrinexCompanionMakingData = new List<CompanionMakingData>();
    /// <summary>
    /// Parallel to mPelrinexCompanionMakingData: entry i is true when slot i may be clicked.
    /// </summary>
    private List<bool> isMakings = new List<bool>();
    /// <summary>
    /// Zero-based list position of the entry that matches the current Making crafting slot, or -1
    /// when none does, in which case Update does nothing. It is reset at the start of every
    /// RefreshSlots.
    /// </summary>
    private int makingingIdx = -1;

    /// <summary>
    /// Eleven groups of thirteen element ids, one group per widget kind. Code builds these names as
    /// text from a prefix plus a one-based number and parses them back, so renaming a member or
    /// numbering a group differently breaks the lookup for that slot.
    /// </summary>
    public enum MakingTreeElement
    {
        CompanionMakingTree_Icon_Class1,
        CompanionMakingTree_Icon_Class2,
        CompanionMakingTree_Icon_Class3,
        CompanionMakingTree_Icon_Class4,
        CompanionMakingTree_Icon_Class5,
        CompanionMakingTree_Icon_Class6,
        CompanionMakingTree_Icon_Class7,
        CompanionMakingTree_Icon_Class8,
        CompanionMakingTree_Icon_Class9,
        CompanionMakingTree_Icon_Class10,
        CompanionMakingTree_Icon_Class11,
        CompanionMakingTree_Icon_Class12,
        CompanionMakingTree_Icon_Class13,

        CompanionMakingTree_Sprite_Grade1,
        CompanionMakingTree_Sprite_Grade2,
        CompanionMakingTree_Sprite_Grade3,
        CompanionMakingTree_Sprite_Grade4,
        CompanionMakingTree_Sprite_Grade5,
        CompanionMakingTree_Sprite_Grade6,
        CompanionMakingTree_Sprite_Grade7,
        CompanionMakingTree_Sprite_Grade8,
        CompanionMakingTree_Sprite_Grade9,
        CompanionMakingTree_Sprite_Grade10,
        CompanionMakingTree_Sprite_Grade11,
        CompanionMakingTree_Sprite_Grade12,
        CompanionMakingTree_Sprite_Grade13,

        CompanionMakingTree_Sprite_Element1,
        CompanionMakingTree_Sprite_Element2,
        CompanionMakingTree_Sprite_Element3,
        CompanionMakingTree_Sprite_Element4,
        CompanionMakingTree_Sprite_Element5,
        CompanionMakingTree_Sprite_Element6,
        CompanionMakingTree_Sprite_Element7,
        CompanionMakingTree_Sprite_Element8,
        CompanionMakingTree_Sprite_Element9,
        CompanionMakingTree_Sprite_Element10,
        CompanionMakingTree_Sprite_Element11,
        CompanionMakingTree_Sprite_Element12,
        CompanionMakingTree_Sprite_Element13,

        CompanionMakingTree_UI2DSprite_Thumbnail1,
        CompanionMakingTree_UI2DSprite_Thumbnail2,
        CompanionMakingTree_UI2DSprite_Thumbnail3,
        CompanionMakingTree_UI2DSprite_Thumbnail4,
        CompanionMakingTree_UI2DSprite_Thumbnail5,
        CompanionMakingTree_UI2DSprite_Thumbnail6,
        CompanionMakingTree_UI2DSprite_Thumbnail7,
        CompanionMakingTree_UI2DSprite_Thumbnail8,
        CompanionMakingTree_UI2DSprite_Thumbnail9,
        CompanionMakingTree_UI2DSprite_Thumbnail10,
        CompanionMakingTree_UI2DSprite_Thumbnail11,
        CompanionMakingTree_UI2DSprite_Thumbnail12,
        CompanionMakingTree_UI2DSprite_Thumbnail13,

        CompanionMakingTree_Label_ClassName1,
        CompanionMakingTree_Label_ClassName2,
        CompanionMakingTree_Label_ClassName3,
        CompanionMakingTree_Label_ClassName4,
        CompanionMakingTree_Label_ClassName5,
        CompanionMakingTree_Label_ClassName6,
        CompanionMakingTree_Label_ClassName7,
        CompanionMakingTree_Label_ClassName8,
        CompanionMakingTree_Label_ClassName9,
        CompanionMakingTree_Label_ClassName10,
        CompanionMakingTree_Label_ClassName11,
        CompanionMakingTree_Label_ClassName12,
        CompanionMakingTree_Label_ClassName13,

        CompanionMakingTree_Label_CompanionName1,
        CompanionMakingTree_Label_CompanionName2,
        CompanionMakingTree_Label_CompanionName3,
        CompanionMakingTree_Label_CompanionName4,
        CompanionMakingTree_Label_CompanionName5,
        CompanionMakingTree_Label_CompanionName6,
        CompanionMakingTree_Label_CompanionName7,
        CompanionMakingTree_Label_CompanionName8,
        CompanionMakingTree_Label_CompanionName9,
        CompanionMakingTree_Label_CompanionName10,
        CompanionMakingTree_Label_CompanionName11,
        CompanionMakingTree_Label_CompanionName12,
        CompanionMakingTree_Label_CompanionName13,

        CompanionMakingTree_Label_MakingTime1,
        CompanionMakingTree_Label_MakingTime2,
        CompanionMakingTree_Label_MakingTime3,
        CompanionMakingTree_Label_MakingTime4,
        CompanionMakingTree_Label_MakingTime5,
        CompanionMakingTree_Label_MakingTime6,
        CompanionMakingTree_Label_MakingTime7,
        CompanionMakingTree_Label_MakingTime8,
        CompanionMakingTree_Label_MakingTime9,
        CompanionMakingTree_Label_MakingTime10,
        CompanionMakingTree_Label_MakingTime11,
        CompanionMakingTree_Label_MakingTime12,
        CompanionMakingTree_Label_MakingTime13,

        CompanionMakingTree_Button_MakingOpen1,
        CompanionMakingTree_Button_MakingOpen2,
        CompanionMakingTree_Button_MakingOpen3,
        CompanionMakingTree_Button_MakingOpen4,
        CompanionMakingTree_Button_MakingOpen5,
        CompanionMakingTree_Button_MakingOpen6,
        CompanionMakingTree_Button_MakingOpen7,
        CompanionMakingTree_Button_MakingOpen8,
        CompanionMakingTree_Button_MakingOpen9,
        CompanionMakingTree_Button_MakingOpen10,
        CompanionMakingTree_Button_MakingOpen11,
        CompanionMakingTree_Button_MakingOpen12,
        CompanionMakingTree_Button_MakingOpen13,

        CompanionMakingTree_Object_Unable1,
        CompanionMakingTree_Object_Unable2,
        CompanionMakingTree_Object_Unable3,
        CompanionMakingTree_Object_Unable4,
        CompanionMakingTree_Object_Unable5,
        CompanionMakingTree_Object_Unable6,
        CompanionMakingTree_Object_Unable7,
        CompanionMakingTree_Object_Unable8,
        CompanionMakingTree_Object_Unable9,
        CompanionMakingTree_Object_Unable10,
        CompanionMakingTree_Object_Unable11,
        CompanionMakingTree_Object_Unable12,
        CompanionMakingTree_Object_Unable13,

        CompanionMakingTree_Object_Able1,
        CompanionMakingTree_Object_Able2,
        CompanionMakingTree_Object_Able3,
        CompanionMakingTree_Object_Able4,
        CompanionMakingTree_Object_Able5,
        CompanionMakingTree_Object_Able6,
        CompanionMakingTree_Object_Able7,
        CompanionMakingTree_Object_Able8,
        CompanionMakingTree_Object_Able9,
        CompanionMakingTree_Object_Able10,
        CompanionMakingTree_Object_Able11,
        CompanionMakingTree_Object_Able12,
        CompanionMakingTree_Object_Able13,

        CompanionMakingTree_Object_Progress1,
        CompanionMakingTree_Object_Progress2,
        CompanionMakingTree_Object_Progress3,
        CompanionMakingTree_Object_Progress4,
        CompanionMakingTree_Object_Progress5,
        CompanionMakingTree_Object_Progress6,
        CompanionMakingTree_Object_Progress7,
        CompanionMakingTree_Object_Progress8,
        CompanionMakingTree_Object_Progress9,
        CompanionMakingTree_Object_Progress10,
        CompanionMakingTree_Object_Progress11,
        CompanionMakingTree_Object_Progress12,
        CompanionMakingTree_Object_Progress13
    }

    /// <summary>
    /// Registers every MakingTreeElement member with the base form so later calls can find elements
    /// by id; BindButtonEvents and every Set call depend on this having run.
    /// </summary>
    public override void InitComponents()
    {
        base.InitComponents();
        RegisterElements<MakingTreeElement>();
    }

    public override void BindButtonEvents()
    {
        base.BindButtonEvents();
        // Each button gets its own handler because the click delegate takes no argument, so the
        // handler itself fixes which list position it reads.
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen1, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen1));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen2, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen2));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen3, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen3));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen4, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen4));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen5, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen5));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen6, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen6));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen7, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen7));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen8, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen8));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen9, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen9));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen10, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen10));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen11, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen11));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen12, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen12));
        BindButton<UIButton>(MakingTreeElement.CompanionMakingTree_Button_MakingOpen13, new EventDelegate.ButtonClickDelegate(OnClickMakingOpen13));
    }

    /// <summary>
    /// Order matters: elements must be registered before buttons are bound to them, and both must
    /// happen before the grid and initial state are set up.
    /// </summary>
    public override void Awake()
    {
        InitComponents();
        BindButtonEvents();
        SetupGrid();
        ApplyInitialState();
    }

    public override void Update()
    {
        // No entry was in progress at the last refresh, so there is no countdown to show.
        if (makingingIdx == -1)
        {
            return;
        }

        var labelId = MakingTreeElement.CompanionMakingTree_Label_MakingTime1;

        // The parsed id replaces the default; with makingingIdx 4 the name built is
        // CompanionMakingTree_Label_MakingTime5.
        labelId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Label_MakingTime{0}", makingingIdx + 1));

        // The slot is read again each frame rather than kept from RefreshSlots, so the countdown
        // follows the current delivery time. If the slot is gone, the frame leaves the widgets as
        // they are.
        var binfo = Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 1, 0);
        if (binfo == null)
        {
            return;
        }
        var span = UserData2.GetRemainingTime(binfo.Data.deliverTime);
        
        // A positive remainder shows as a formatted countdown in that slot's time label. At zero
        // or below, the label keeps its last text and the progress marker is hidden. makingingIdx
        // is not reset here, so the hide repeats every frame until the next RefreshSlots.
        if (span.TotalMilliseconds > 0)
        {
            SetLabelText(labelId, UiHelper.FormatTimeSpan(span));
        }
        else
        {
            var objectId = MakingTreeElement.CompanionMakingTree_Object_Progress1;
            objectId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Object_Progress{0}", makingingIdx + 1));
            SetObjectActive(objectId, false);
        }
    }

    /// <summary>
    /// Takes the entry's Index, not its list position. If the Index matches the current Making
    /// slot, a running job opens the speed-up dialog for that slot and a finished one asks the town
    /// dialog to collect it. Any other Index is passed to the town dialog as the slot to start
    /// making.
    /// </summary>
    private void OnClickMaking(int PlayerBuildingDataId)
    {
        if (mTownDlg == null)
        {
            // Looked up once and reused; both town-dialog branches below use it, the speed-up
            // branch does not.
            mTownDlg = UiHelper.GetDialog<TownDlg>();
        }

        var binfo = Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 1, 0);

        // The null check comes first, so when no crafting slot exists every click falls to the
        // else branch and selects a slot.
        if (binfo != null && binfo.Data.index == PlayerBuildingDataId)
        {
            // A remainder of exactly zero counts as finished and goes to the immediate request.
            if (UserData2.GetRemainingTime(binfo.Data.deliverTime).TotalMilliseconds > 0)
            {
                var dlg = UiHelper.OpenDialog<SpeedUpDlg>();
                dlg.SetTimerSlot(binfo);
            }
            else
            {
                mTownDlg.RequestImmediateMaking(binfo);
            }
        }
        else
        {
            mTownDlg.SetCompanionMakingSlot(PlayerBuildingDataId);
        }
    }

    /// <summary>
    /// customId picks a companion record whose Id selects the making list. When isOpen is false,
    /// every slot is forced to unable and the in-progress check is skipped, which leaves
    /// makingingIdx at -1. The crafting slot and the enabled companion list are read once before
    /// the loop and shared by all entries.
    /// </summary>
    public void RefreshSlots(int customId, bool isOpen)
    {
        // Starting values only; each id is replaced inside the loop by the one for slot i + 1.
        var iconClass = MakingTreeElement.CompanionMakingTree_Icon_Class1;
        var spriteGradeId = MakingTreeElement.CompanionMakingTree_Sprite_Grade1;
        var spriteElementId = MakingTreeElement.CompanionMakingTree_Sprite_Element1;
        var UI2DSpriteId = MakingTreeElement.CompanionMakingTree_UI2DSprite_Thumbnail1;
        var labelClassNameId = MakingTreeElement.CompanionMakingTree_Label_ClassName1;
        var labelCompanionNameId = MakingTreeElement.CompanionMakingTree_Label_CompanionName1;
        var objectCanMakingId = MakingTreeElement.CompanionMakingTree_Object_Able1;
        var objectCantMakingId = MakingTreeElement.CompanionMakingTree_Object_Unable1;
        var objectProgress = MakingTreeElement.CompanionMakingTree_Object_Progress1;

        var tdata = Singleton<CompanionDatabase>.Instance.Get(customId);
        // Replaces the list the click handlers read, so isMakings has to be rebuilt in the same
        // call, as the loop does.
        mPelrinexCompanionMakingData = Singleton<CompanionMakingGroupManager>.Instance.GetByLevel(tdata.Id);

        var tinfo = Singleton<UserData2>.Instance.GetCraftingSlot(CooldownSource.Making, 1, 0);

        var companionList = Singleton<UserData2>.Instance.GetCompanions(ToggleState.Enable);

        // Cleared together with makingingIdx so stale flags or a stale countdown from an earlier
        // list cannot carry over. If the new list is shorter, the later buttons fail their Count
        // check and do nothing.
        isMakings.Clear();
        makingingIdx = -1;

        CompanionMakingData makingData = null;
        CompanionData2 companionData = null;
        ClassRecord rProperty = null;

        // Only the first Count slots are written; widgets for slots past the end of the list keep
        // whatever they showed before.
        for (int i = 0; i < mPelrinexCompanionMakingData.Count; i++)
        {
            makingData = mPelrinexCompanionMakingData[i];

            companionData = Singleton<CompanionTable>.Instance.Get(makingData.CompanionIndex);
            labelCompanionNameId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Label_CompanionName{0}", i + 1));
            // The companion-name label shows the Name of the class table row picked by the
            // companion's Category, not a field of the companion data itself.
            rProperty = Singleton<ClassTable>.Instance.Get(companionData.Category);
            SetLabelText(labelCompanionNameId, rProperty.Name);
            spriteGradeId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Sprite_Grade{0}", i + 1));
            SetSpriteName(spriteGradeId, Companion.GetGradeIconPath(companionData.Grade));
            spriteElementId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Sprite_Element{0}", i + 1));
            SetSpriteName(spriteElementId, Companion.GetElementIconPath(companionData.Element));
            iconClass = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Icon_Class{0}", i + 1));
            labelClassNameId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Label_ClassName{0}", i + 1));
            SetSpriteName(iconClass, Companion.GetClassIconPath(companionData.ClassType));
            SetLabelText(labelClassNameId, Companion.GetClassText(companionData.ClassType));
            UI2DSpriteId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_UI2DSprite_Thumbnail{0}", i + 1));
            var _path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companionData.Thumbnail);
            var sprite2D = GetElement<UI2DSprite>(UI2DSpriteId);
            // The thumbnail is loaded from the resolved resource path and assigned straight to the
            // UI2DSprite element.
            sprite2D.sprite2D = UiHelper.LoadResource<UnityEngine.Sprite>(_path);
            objectCanMakingId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Object_Able{0}", i + 1));
            objectCantMakingId = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Object_Unable{0}", i + 1));
            objectProgress = UiHelper.ParseEnum<MakingTreeElement>(string.Format("CompanionMakingTree_Object_Progress{0}", i + 1));
            // Starts true and ends as this entry's clickable value; each branch below may clear or
            // set it.
            var flag = true;

            if (!isOpen)
            {
                SetObjectActive(objectCanMakingId, false);
                SetObjectActive(objectCantMakingId, true);
                SetObjectActive(objectProgress, false);
                flag = false;
            }
            else
            {
                // An entry whose EntryCount is zero or less needs no companions and is marked able
                // without looking at Entries.
                if (makingData.EntryCount <= 0)
                {
                    SetObjectActive(objectCanMakingId, true);
                    SetObjectActive(objectCantMakingId, false);
                    SetObjectActive(objectProgress, false);
                }
                else
                {
                    var needIdx = 0;

                    // Each required id must match the Info.index of some enabled companion; the
                    // first miss sets flag false and stops the scan. Example: Entries 7 and 9 with
                    // only 7 owned finds 7, misses 9, and ends with flag false.
                    while (needIdx < makingData.Entries.Count)
                    {
                        var id = makingData.Entries[needIdx];
                        var needCompanion = companionList.Find((Companion x) => { return x.Info.index == id; });

                        if (needCompanion == null)
                        {
                            flag = false;
                            break;
                        }

                        needIdx++;
                    }

                    // The progress marker is not set on this path, so with no crafting slot it
                    // keeps its previous state.
                    SetObjectActive(objectCanMakingId, flag);
                    SetObjectActive(objectCantMakingId, !flag);
                }

                // While a job occupies the Making slot, the list becomes single-choice: only the
                // matching entry stays clickable, and every other entry is forced to unable
                // whatever its ownership check found.
                if (tinfo != null)
                {
                    // The in-progress entry hides both the able and unable markers and is always
                    // clickable. Its clicks for speed-up or collection do not depend on the
                    // ownership check.
                    if (tinfo.Data.index == makingData.Index)
                    {
                        SetObjectActive(objectCanMakingId, false);
                        SetObjectActive(objectCantMakingId, false);
                        // Remembered so Update can count down this entry's time label.
                        makingingIdx = i;
                        flag = true;

                        // The marker shows only while time remains; a finished job stays clickable
                        // so a click reaches the immediate-making request.
                        if (UserData2.GetRemainingTime(tinfo.Data.deliverTime).TotalMilliseconds > 0)
                        {
                            SetObjectActive(objectProgress, true);
                        }
                        else
                        {
                            SetObjectActive(objectProgress, false);
                        }
                    }
                    else
                    {
                        SetObjectActive(objectCanMakingId, false);
                        SetObjectActive(objectCantMakingId, true);
                        SetObjectActive(objectProgress, false);
                        flag = false;
                    }
                }
            }

            // Exactly one flag is added per listed entry, which keeps isMakings aligned
            // index-for-index with mPelrinexCompanionMakingData.
            isMakings.Add(flag);
        }
    }

    /// <summary>
    /// Slot 1 handler: the flag at position 0 must exist and be true, and the data entry at
    /// position 0 must exist, before that entry's Index is passed on. The handlers below repeat
    /// this for position n - 1 of button n.
    /// </summary>
    private void OnClickMakingOpen1()
    {
        // Before the first RefreshSlots both lists are empty, so every button returns here.
        if (isMakings.Count <= 0 || !isMakings[0]) return;
        if (mPelrinexCompanionMakingData.Count > 0) OnClickMaking(mPelrinexCompanionMakingData[0].Index);
    }

    private void OnClickMakingOpen2()
    {
        if (isMakings.Count <= 1 || !isMakings[1]) return;
        // Example: with a two-entry list where isMakings is false then true, only this handler and
        // not the first reaches OnClickMaking.
        if (mPelrinexCompanionMakingData.Count > 1) OnClickMaking(mPelrinexCompanionMakingData[1].Index);
    }

    private void OnClickMakingOpen3()
    {
        if (isMakings.Count <= 2 || !isMakings[2]) return;
        if (mPelrinexCompanionMakingData.Count > 2) OnClickMaking(mPelrinexCompanionMakingData[2].Index);
    }

    private void OnClickMakingOpen4()
    {
        if (isMakings.Count <= 3 || !isMakings[3]) return;
        if (mPelrinexCompanionMakingData.Count > 3) OnClickMaking(mPelrinexCompanionMakingData[3].Index);
    }

    private void OnClickMakingOpen5()
    {
        if (isMakings.Count <= 4 || !isMakings[4]) return;
        if (mPelrinexCompanionMakingData.Count > 4) OnClickMaking(mPelrinexCompanionMakingData[4].Index);
    }

    private void OnClickMakingOpen6()
    {
        if (isMakings.Count <= 5 || !isMakings[5]) return;
        if (mPelrinexCompanionMakingData.Count > 5) OnClickMaking(mPelrinexCompanionMakingData[5].Index);
    }

    private void OnClickMakingOpen7()
    {
        if (isMakings.Count <= 6 || !isMakings[6]) return;
        if (mPelrinexCompanionMakingData.Count > 6) OnClickMaking(mPelrinexCompanionMakingData[6].Index);
    }

    private void OnClickMakingOpen8()
    {
        if (isMakings.Count <= 7 || !isMakings[7]) return;
        if (mPelrinexCompanionMakingData.Count > 7) OnClickMaking(mPelrinexCompanionMakingData[7].Index);
    }

    private void OnClickMakingOpen9()
    {
        if (isMakings.Count <= 8 || !isMakings[8]) return;
        if (mPelrinexCompanionMakingData.Count > 8) OnClickMaking(mPelrinexCompanionMakingData[8].Index);
    }

    private void OnClickMakingOpen10()
    {
        if (isMakings.Count <= 9 || !isMakings[9]) return;
        if (mPelrinexCompanionMakingData.Count > 9) OnClickMaking(mPelrinexCompanionMakingData[9].Index);
    }

    private void OnClickMakingOpen11()
    {
        if (isMakings.Count <= 10 || !isMakings[10]) return;
        if (mPelrinexCompanionMakingData.Count > 10) OnClickMaking(mPelrinexCompanionMakingData[10].Index);
    }

    private void OnClickMakingOpen12()
    {
        if (isMakings.Count <= 11 || !isMakings[11]) return;
        if (mPelrinexCompanionMakingData.Count > 11) OnClickMaking(mPelrinexCompanionMakingData[11].Index);
    }

    private void OnClickMakingOpen13()
    {
        if (isMakings.Count <= 12 || !isMakings[12]) return;
        // The thirteenth entry, at position 12, is the highest one the widgets can show.
        if (mPelrinexCompanionMakingData.Count > 12) OnClickMaking(mPelrinexCompanionMakingData[12].Index);
    }
}
