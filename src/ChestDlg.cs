/*
 * Drives a chest screen of slots (the UI has six): each slot is redrawn from the user's level, the
 * chest it holds and the chest reservations into one of six display states, a detail panel lets
 * the player reserve a chest for opening, and finished or sped-up chests turn into a reward panel
 * revealed entry by entry. UpdateSlot and UpdateSelectChest compute each slot's state and record
 * it in dicSlotState, which Update scans on every call to refresh countdown labels and to trigger
 * a full redraw when a timer runs out. Button handlers send reservation, immediate-open and
 * speed-up requests; their success callbacks write the JSON response into UserData2, redraw the
 * slots, and for rewards call ShowResultChest8. That method picks an 8-row or 24-row panel and
 * runs a coroutine that holds isProcessing, which blocks closing and slot selection and makes
 * Confirm skip the remaining reveal delays instead of hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;

/// <summary>
/// ChestDlg 프리팹에 부착되는 스크립트
/// </summary>
public class ChestDlg : UIForm
{
    /// <summary>
    /// UI 오브젝트 유형.
    /// </summary>
    public enum ChestViewElement
    {
        /// <summary>
        /// Members are resolved at runtime by building their names with string.Format and
        /// UiHelper.StringToEnum, using a 1-based suffix equal to the 0-based slot or entry index
        /// plus one, so renaming a member or changing its suffix breaks those lookups without any
        /// compile error.
        /// </summary>
        ChestDlg,

        /// <summary>
        /// Per-slot widgets come in families of six, suffixes 1 to 6 matching slot indices 0 to 5;
        /// UpdateSelectChest fills the icon and labels of the family matching the slot's current
        /// state.
        /// </summary>
        Chest_Icon_OpenAbleChest1,
        Chest_Icon_OpenAbleChest2,
        Chest_Icon_OpenAbleChest3,
        Chest_Icon_OpenAbleChest4,
        Chest_Icon_OpenAbleChest5,
        Chest_Icon_OpenAbleChest6,
        Chest_Icon_OpeningChest1,
        Chest_Icon_OpeningChest2,
        Chest_Icon_OpeningChest3,
        Chest_Icon_OpeningChest4,
        Chest_Icon_OpeningChest5,
        Chest_Icon_OpeningChest6,
        Chest_Icon_OpenAnotherChest1,
        Chest_Icon_OpenAnotherChest2,
        Chest_Icon_OpenAnotherChest3,
        Chest_Icon_OpenAnotherChest4,
        Chest_Icon_OpenAnotherChest5,
        Chest_Icon_OpenAnotherChest6,
        Chest_Icon_OpenCompleteChest1,
        Chest_Icon_OpenCompleteChest2,
        Chest_Icon_OpenCompleteChest3,
        Chest_Icon_OpenCompleteChest4,
        Chest_Icon_OpenCompleteChest5,
        Chest_Icon_OpenCompleteChest6,
        /// <summary>
        /// Shows, for a locked slot, the Id of the first higher level whose slot count reaches past
        /// that slot; UpdateSelectChest(int) writes it.
        /// </summary>
        Chest_Label_NeedMasterLevel1,
        Chest_Label_NeedMasterLevel2,
        Chest_Label_NeedMasterLevel3,
        Chest_Label_NeedMasterLevel4,
        Chest_Label_NeedMasterLevel5,
        Chest_Label_NeedMasterLevel6,
        Chest_Label_OpenAbleChestName1,
        Chest_Label_OpenAbleChestName2,
        Chest_Label_OpenAbleChestName3,
        Chest_Label_OpenAbleChestName4,
        Chest_Label_OpenAbleChestName5,
        Chest_Label_OpenAbleChestName6,
        Chest_Label_OpenAbleChestNeedTime1,
        Chest_Label_OpenAbleChestNeedTime2,
        Chest_Label_OpenAbleChestNeedTime3,
        Chest_Label_OpenAbleChestNeedTime4,
        Chest_Label_OpenAbleChestNeedTime5,
        Chest_Label_OpenAbleChestNeedTime6,
        Chest_Label_OpeningNeedTime1,
        Chest_Label_OpeningNeedTime2,
        Chest_Label_OpeningNeedTime3,
        Chest_Label_OpeningNeedTime4,
        Chest_Label_OpeningNeedTime5,
        Chest_Label_OpeningNeedTime6,
        Chest_Label_OpenAnotherChestName1,
        Chest_Label_OpenAnotherChestName2,
        Chest_Label_OpenAnotherChestName3,
        Chest_Label_OpenAnotherChestName4,
        Chest_Label_OpenAnotherChestName5,
        Chest_Label_OpenAnotherChestName6,
        Chest_Label_OpenAnotherChestNeedTime1,
        Chest_Label_OpenAnotherChestNeedTime2,
        Chest_Label_OpenAnotherChestNeedTime3,
        Chest_Label_OpenAnotherChestNeedTime4,
        Chest_Label_OpenAnotherChestNeedTime5,
        Chest_Label_OpenAnotherChestNeedTime6,

        Chest_Button_Close,
        Chest_Button_OpenAbleBG1,
        Chest_Button_OpenAbleBG2,
        Chest_Button_OpenAbleBG3,
        Chest_Button_OpenAbleBG4,
        Chest_Button_OpenAbleBG5,
        Chest_Button_OpenAbleBG6,
        Chest_Button_OpeningBG1,
        Chest_Button_OpeningBG2,
        Chest_Button_OpeningBG3,
        Chest_Button_OpeningBG4,
        Chest_Button_OpeningBG5,
        Chest_Button_OpeningBG6,
        Chest_Button_OpenAnotherBG1,
        Chest_Button_OpenAnotherBG2,
        Chest_Button_OpenAnotherBG3,
        Chest_Button_OpenAnotherBG4,
        Chest_Button_OpenAnotherBG5,
        Chest_Button_OpenAnotherBG6,
        Chest_Button_OpenCompleteBG1,
        Chest_Button_OpenCompleteBG2,
        Chest_Button_OpenCompleteBG3,
        Chest_Button_OpenCompleteBG4,
        Chest_Button_OpenCompleteBG5,
        Chest_Button_OpenCompleteBG6,

        /// <summary>
        /// Six state objects per slot, one per SlotState value; UpdateSelectChest(int, SlotState)
        /// activates exactly one of them and deactivates the other five.
        /// </summary>
        Chest_Object_SlotLock1,
        Chest_Object_SlotLock2,
        Chest_Object_SlotLock3,
        Chest_Object_SlotLock4,
        Chest_Object_SlotLock5,
        Chest_Object_SlotLock6,
        Chest_Object_ChestEmpty1,
        Chest_Object_ChestEmpty2,
        Chest_Object_ChestEmpty3,
        Chest_Object_ChestEmpty4,
        Chest_Object_ChestEmpty5,
        Chest_Object_ChestEmpty6,
        Chest_Object_ChestOpenAble1,
        Chest_Object_ChestOpenAble2,
        Chest_Object_ChestOpenAble3,
        Chest_Object_ChestOpenAble4,
        Chest_Object_ChestOpenAble5,
        Chest_Object_ChestOpenAble6,
        Chest_Object_ChestOpening1,
        Chest_Object_ChestOpening2,
        Chest_Object_ChestOpening3,
        Chest_Object_ChestOpening4,
        Chest_Object_ChestOpening5,
        Chest_Object_ChestOpening6,
        Chest_Object_OpenAnotherChest1,
        Chest_Object_OpenAnotherChest2,
        Chest_Object_OpenAnotherChest3,
        Chest_Object_OpenAnotherChest4,
        Chest_Object_OpenAnotherChest5,
        Chest_Object_OpenAnotherChest6,
        Chest_Object_OpenComplete1,
        Chest_Object_OpenComplete2,
        Chest_Object_OpenComplete3,
        Chest_Object_OpenComplete4,
        Chest_Object_OpenComplete5,
        Chest_Object_OpenComplete6,

        Chest_Floor_ChestResult,
        Chest_SpinePosition_ChestResult,

        /// <summary>
        /// Detail panel opened by tapping an openable slot; UpdateChestOpen fills the chest header
        /// and up to four extra-reward rows, and toggles ChestOpenAble against OpenAnotherChest.
        /// </summary>
        Chest_Panel_ChestOpen,
        ChestOpen_Icon_Chest,
        ChestOpen_Icon_ChestInfoIcon1,
        ChestOpen_Icon_ChestInfoIcon2,
        ChestOpen_Icon_ChestInfoIcon3,
        ChestOpen_Icon_ChestInfoIcon4,
        ChestOpen_Label_ChestName,
        ChestOpen_Label_ChestNeedTime,
        ChestOpen_Label_ChestInfoName1,
        ChestOpen_Label_ChestInfoName2,
        ChestOpen_Label_ChestInfoName3,
        ChestOpen_Label_ChestInfoName4,
        ChestOpen_Label_ChestInfoValue1,
        ChestOpen_Label_ChestInfoValue2,
        ChestOpen_Label_ChestInfoValue3,
        ChestOpen_Label_ChestInfoValue4,
        ChestOpen_Button_Close,
        ChestOpen_Button_OpenStart,
        ChestOpen_Button_UseSpeedUp,
        ChestOpen_Object_ChestInfo1,
        ChestOpen_Object_ChestInfo2,
        ChestOpen_Object_ChestInfo3,
        ChestOpen_Object_ChestInfo4,
        ChestOpen_Object_ChestOpenAble,
        ChestOpen_Object_OpenAnotherChest,

        /// <summary>
        /// Reward panel used when a reward has at most eight gains; each entry index has both a
        /// companion row and an item row, and the reveal coroutine shows only the one matching the
        /// gain's type.
        /// </summary>
        Chest_Panel_ChestResult8,

        ChestResult8_Sprite_CICFrameGrade1,
        ChestResult8_Sprite_CICFrameGrade2,
        ChestResult8_Sprite_CICFrameGrade3,
        ChestResult8_Sprite_CICFrameGrade4,
        ChestResult8_Sprite_CICFrameGrade5,
        ChestResult8_Sprite_CICFrameGrade6,
        ChestResult8_Sprite_CICFrameGrade7,
        ChestResult8_Sprite_CICFrameGrade8,

        ChestResult8_Sprite_CICElement1,
        ChestResult8_Sprite_CICElement2,
        ChestResult8_Sprite_CICElement3,
        ChestResult8_Sprite_CICElement4,
        ChestResult8_Sprite_CICElement5,
        ChestResult8_Sprite_CICElement6,
        ChestResult8_Sprite_CICElement7,
        ChestResult8_Sprite_CICElement8,

        ChestResult8_Sprite_CICClass1,
        ChestResult8_Sprite_CICClass2,
        ChestResult8_Sprite_CICClass3,
        ChestResult8_Sprite_CICClass4,
        ChestResult8_Sprite_CICClass5,
        ChestResult8_Sprite_CICClass6,
        ChestResult8_Sprite_CICClass7,
        ChestResult8_Sprite_CICClass8,

        ChestResult8_Icon_Chest,
        ChestResult8_Icon_ChestInfoIcon1,
        ChestResult8_Icon_ChestInfoIcon2,
        ChestResult8_Icon_ChestInfoIcon3,
        ChestResult8_Icon_ChestInfoIcon4,
        ChestResult8_Icon_ChestInfoIcon5,
        ChestResult8_Icon_ChestInfoIcon6,
        ChestResult8_Icon_ChestInfoIcon7,
        ChestResult8_Icon_ChestInfoIcon8,

        ChestResult8_UI2DSprite_CICThumbnail1,
        ChestResult8_UI2DSprite_CICThumbnail2,
        ChestResult8_UI2DSprite_CICThumbnail3,
        ChestResult8_UI2DSprite_CICThumbnail4,
        ChestResult8_UI2DSprite_CICThumbnail5,
        ChestResult8_UI2DSprite_CICThumbnail6,
        ChestResult8_UI2DSprite_CICThumbnail7,
        ChestResult8_UI2DSprite_CICThumbnail8,
        ChestResult8_Label_ChestName,
        ChestResult8_Label_ChestInfoName1,
        ChestResult8_Label_ChestInfoName2,
        ChestResult8_Label_ChestInfoName3,
        ChestResult8_Label_ChestInfoName4,
        ChestResult8_Label_ChestInfoName5,
        ChestResult8_Label_ChestInfoName6,
        ChestResult8_Label_ChestInfoName7,
        ChestResult8_Label_ChestInfoName8,
        ChestResult8_Label_ChestInfoValue1,
        ChestResult8_Label_ChestInfoValue2,
        ChestResult8_Label_ChestInfoValue3,
        ChestResult8_Label_ChestInfoValue4,
        ChestResult8_Label_ChestInfoValue5,
        ChestResult8_Label_ChestInfoValue6,
        ChestResult8_Label_ChestInfoValue7,
        ChestResult8_Label_ChestInfoValue8,
        ChestResult8_Label_CICName1,
        ChestResult8_Label_CICName2,
        ChestResult8_Label_CICName3,
        ChestResult8_Label_CICName4,
        ChestResult8_Label_CICName5,
        ChestResult8_Label_CICName6,
        ChestResult8_Label_CICName7,
        ChestResult8_Label_CICName8,
        ChestResult8_Button_Confirm,
        ChestResult8_Object_ChestInfo1,
        ChestResult8_Object_ChestInfo2,
        ChestResult8_Object_ChestInfo3,
        ChestResult8_Object_ChestInfo4,
        ChestResult8_Object_ChestInfo5,
        ChestResult8_Object_ChestInfo6,
        ChestResult8_Object_ChestInfo7,
        ChestResult8_Object_ChestInfo8,
        ChestResult8_Object_ChestInfoCompanion1,
        ChestResult8_Object_ChestInfoCompanion2,
        ChestResult8_Object_ChestInfoCompanion3,
        ChestResult8_Object_ChestInfoCompanion4,
        ChestResult8_Object_ChestInfoCompanion5,
        ChestResult8_Object_ChestInfoCompanion6,
        ChestResult8_Object_ChestInfoCompanion7,
        ChestResult8_Object_ChestInfoCompanion8,

        /// <summary>
        /// Reward panel used when a reward has more than eight gains, with 24 rows of each kind.
        /// </summary>
        Chest_Panel_ChestResultMore8,

        ChestResultMore8_Sprite_CICFrameGrade1,
        ChestResultMore8_Sprite_CICFrameGrade2,
        ChestResultMore8_Sprite_CICFrameGrade3,
        ChestResultMore8_Sprite_CICFrameGrade4,
        ChestResultMore8_Sprite_CICFrameGrade5,
        ChestResultMore8_Sprite_CICFrameGrade6,
        ChestResultMore8_Sprite_CICFrameGrade7,
        ChestResultMore8_Sprite_CICFrameGrade8,
        ChestResultMore8_Sprite_CICFrameGrade9,
        ChestResultMore8_Sprite_CICFrameGrade10,
        ChestResultMore8_Sprite_CICFrameGrade11,
        ChestResultMore8_Sprite_CICFrameGrade12,
        ChestResultMore8_Sprite_CICFrameGrade13,
        ChestResultMore8_Sprite_CICFrameGrade14,
        ChestResultMore8_Sprite_CICFrameGrade15,
        ChestResultMore8_Sprite_CICFrameGrade16,
        ChestResultMore8_Sprite_CICFrameGrade17,
        ChestResultMore8_Sprite_CICFrameGrade18,
        ChestResultMore8_Sprite_CICFrameGrade19,
        ChestResultMore8_Sprite_CICFrameGrade20,
        ChestResultMore8_Sprite_CICFrameGrade21,
        ChestResultMore8_Sprite_CICFrameGrade22,
        ChestResultMore8_Sprite_CICFrameGrade23,
        ChestResultMore8_Sprite_CICFrameGrade24,

        ChestResultMore8_Sprite_CICElement1,
        ChestResultMore8_Sprite_CICElement2,
        ChestResultMore8_Sprite_CICElement3,
        ChestResultMore8_Sprite_CICElement4,
        ChestResultMore8_Sprite_CICElement5,
        ChestResultMore8_Sprite_CICElement6,
        ChestResultMore8_Sprite_CICElement7,
        ChestResultMore8_Sprite_CICElement8,
        ChestResultMore8_Sprite_CICElement9,
        ChestResultMore8_Sprite_CICElement10,
        ChestResultMore8_Sprite_CICElement11,
        ChestResultMore8_Sprite_CICElement12,
        ChestResultMore8_Sprite_CICElement13,
        ChestResultMore8_Sprite_CICElement14,
        ChestResultMore8_Sprite_CICElement15,
        ChestResultMore8_Sprite_CICElement16,
        ChestResultMore8_Sprite_CICElement17,
        ChestResultMore8_Sprite_CICElement18,
        ChestResultMore8_Sprite_CICElement19,
        ChestResultMore8_Sprite_CICElement20,
        ChestResultMore8_Sprite_CICElement21,
        ChestResultMore8_Sprite_CICElement22,
        ChestResultMore8_Sprite_CICElement23,
        ChestResultMore8_Sprite_CICElement24,

        ChestResultMore8_Sprite_CICClass1,
        ChestResultMore8_Sprite_CICClass2,
        ChestResultMore8_Sprite_CICClass3,
        ChestResultMore8_Sprite_CICClass4,
        ChestResultMore8_Sprite_CICClass5,
        ChestResultMore8_Sprite_CICClass6,
        ChestResultMore8_Sprite_CICClass7,
        ChestResultMore8_Sprite_CICClass8,
        ChestResultMore8_Sprite_CICClass9,
        ChestResultMore8_Sprite_CICClass10,
        ChestResultMore8_Sprite_CICClass11,
        ChestResultMore8_Sprite_CICClass12,
        ChestResultMore8_Sprite_CICClass13,
        ChestResultMore8_Sprite_CICClass14,
        ChestResultMore8_Sprite_CICClass15,
        ChestResultMore8_Sprite_CICClass16,
        ChestResultMore8_Sprite_CICClass17,
        ChestResultMore8_Sprite_CICClass18,
        ChestResultMore8_Sprite_CICClass19,
        ChestResultMore8_Sprite_CICClass20,
        ChestResultMore8_Sprite_CICClass21,
        ChestResultMore8_Sprite_CICClass22,
        ChestResultMore8_Sprite_CICClass23,
        ChestResultMore8_Sprite_CICClass24,

        ChestResultMore8_Icon_Chest,
        ChestResultMore8_Icon_ChestInfoIcon1,
        ChestResultMore8_Icon_ChestInfoIcon2,
        ChestResultMore8_Icon_ChestInfoIcon3,
        ChestResultMore8_Icon_ChestInfoIcon4,
        ChestResultMore8_Icon_ChestInfoIcon5,
        ChestResultMore8_Icon_ChestInfoIcon6,
        ChestResultMore8_Icon_ChestInfoIcon7,
        ChestResultMore8_Icon_ChestInfoIcon8,
        ChestResultMore8_Icon_ChestInfoIcon9,
        ChestResultMore8_Icon_ChestInfoIcon10,
        ChestResultMore8_Icon_ChestInfoIcon11,
        ChestResultMore8_Icon_ChestInfoIcon12,
        ChestResultMore8_Icon_ChestInfoIcon13,
        ChestResultMore8_Icon_ChestInfoIcon14,
        ChestResultMore8_Icon_ChestInfoIcon15,
        ChestResultMore8_Icon_ChestInfoIcon16,
        ChestResultMore8_Icon_ChestInfoIcon17,
        ChestResultMore8_Icon_ChestInfoIcon18,
        ChestResultMore8_Icon_ChestInfoIcon19,
        ChestResultMore8_Icon_ChestInfoIcon20,
        ChestResultMore8_Icon_ChestInfoIcon21,
        ChestResultMore8_Icon_ChestInfoIcon22,
        ChestResultMore8_Icon_ChestInfoIcon23,
        ChestResultMore8_Icon_ChestInfoIcon24,

        ChestResultMore8_UI2DSprite_CICThumbnail1,
        ChestResultMore8_UI2DSprite_CICThumbnail2,
        ChestResultMore8_UI2DSprite_CICThumbnail3,
        ChestResultMore8_UI2DSprite_CICThumbnail4,
        ChestResultMore8_UI2DSprite_CICThumbnail5,
        ChestResultMore8_UI2DSprite_CICThumbnail6,
        ChestResultMore8_UI2DSprite_CICThumbnail7,
        ChestResultMore8_UI2DSprite_CICThumbnail8,
        ChestResultMore8_UI2DSprite_CICThumbnail9,
        ChestResultMore8_UI2DSprite_CICThumbnail10,
        ChestResultMore8_UI2DSprite_CICThumbnail11,
        ChestResultMore8_UI2DSprite_CICThumbnail12,
        ChestResultMore8_UI2DSprite_CICThumbnail13,
        ChestResultMore8_UI2DSprite_CICThumbnail14,
        ChestResultMore8_UI2DSprite_CICThumbnail15,
        ChestResultMore8_UI2DSprite_CICThumbnail16,
        ChestResultMore8_UI2DSprite_CICThumbnail17,
        ChestResultMore8_UI2DSprite_CICThumbnail18,
        ChestResultMore8_UI2DSprite_CICThumbnail19,
        ChestResultMore8_UI2DSprite_CICThumbnail20,
        ChestResultMore8_UI2DSprite_CICThumbnail21,
        ChestResultMore8_UI2DSprite_CICThumbnail22,
        ChestResultMore8_UI2DSprite_CICThumbnail23,
        ChestResultMore8_UI2DSprite_CICThumbnail24,
        ChestResultMore8_Label_ChestName,
        ChestResultMore8_Label_ChestInfoName1,
        ChestResultMore8_Label_ChestInfoName2,
        ChestResultMore8_Label_ChestInfoName3,
        ChestResultMore8_Label_ChestInfoName4,
        ChestResultMore8_Label_ChestInfoName5,
        ChestResultMore8_Label_ChestInfoName6,
        ChestResultMore8_Label_ChestInfoName7,
        ChestResultMore8_Label_ChestInfoName8,
        ChestResultMore8_Label_ChestInfoName9,
        ChestResultMore8_Label_ChestInfoName10,
        ChestResultMore8_Label_ChestInfoName11,
        ChestResultMore8_Label_ChestInfoName12,
        ChestResultMore8_Label_ChestInfoName13,
        ChestResultMore8_Label_ChestInfoName14,
        ChestResultMore8_Label_ChestInfoName15,
        ChestResultMore8_Label_ChestInfoName16,
        ChestResultMore8_Label_ChestInfoName17,
        ChestResultMore8_Label_ChestInfoName18,
        ChestResultMore8_Label_ChestInfoName19,
        ChestResultMore8_Label_ChestInfoName20,
        ChestResultMore8_Label_ChestInfoName21,
        ChestResultMore8_Label_ChestInfoName22,
        ChestResultMore8_Label_ChestInfoName23,
        ChestResultMore8_Label_ChestInfoName24,
        ChestResultMore8_Label_CICName1,
        ChestResultMore8_Label_CICName2,
        ChestResultMore8_Label_CICName3,
        ChestResultMore8_Label_CICName4,
        ChestResultMore8_Label_CICName5,
        ChestResultMore8_Label_CICName6,
        ChestResultMore8_Label_CICName7,
        ChestResultMore8_Label_CICName8,
        ChestResultMore8_Label_CICName9,
        ChestResultMore8_Label_CICName10,
        ChestResultMore8_Label_CICName11,
        ChestResultMore8_Label_CICName12,
        ChestResultMore8_Label_CICName13,
        ChestResultMore8_Label_CICName14,
        ChestResultMore8_Label_CICName15,
        ChestResultMore8_Label_CICName16,
        ChestResultMore8_Label_CICName17,
        ChestResultMore8_Label_CICName18,
        ChestResultMore8_Label_CICName19,
        ChestResultMore8_Label_CICName20,
        ChestResultMore8_Label_CICName21,
        ChestResultMore8_Label_CICName22,
        ChestResultMore8_Label_CICName23,
        ChestResultMore8_Label_CICName24,
        ChestResultMore8_Label_ChestInfoValue1,
        ChestResultMore8_Label_ChestInfoValue2,
        ChestResultMore8_Label_ChestInfoValue3,
        ChestResultMore8_Label_ChestInfoValue4,
        ChestResultMore8_Label_ChestInfoValue5,
        ChestResultMore8_Label_ChestInfoValue6,
        ChestResultMore8_Label_ChestInfoValue7,
        ChestResultMore8_Label_ChestInfoValue8,
        ChestResultMore8_Label_ChestInfoValue9,
        ChestResultMore8_Label_ChestInfoValue10,
        ChestResultMore8_Label_ChestInfoValue11,
        ChestResultMore8_Label_ChestInfoValue12,
        ChestResultMore8_Label_ChestInfoValue13,
        ChestResultMore8_Label_ChestInfoValue14,
        ChestResultMore8_Label_ChestInfoValue15,
        ChestResultMore8_Label_ChestInfoValue16,
        ChestResultMore8_Label_ChestInfoValue17,
        ChestResultMore8_Label_ChestInfoValue18,
        ChestResultMore8_Label_ChestInfoValue19,
        ChestResultMore8_Label_ChestInfoValue20,
        ChestResultMore8_Label_ChestInfoValue21,
        ChestResultMore8_Label_ChestInfoValue22,
        ChestResultMore8_Label_ChestInfoValue23,
        ChestResultMore8_Label_ChestInfoValue24,
        ChestResultMore8_Button_Confirm,
        ChestResultMore8_Object_ChestInfo1,
        ChestResultMore8_Object_ChestInfo2,
        ChestResultMore8_Object_ChestInfo3,
        ChestResultMore8_Object_ChestInfo4,
        ChestResultMore8_Object_ChestInfo5,
        ChestResultMore8_Object_ChestInfo6,
        ChestResultMore8_Object_ChestInfo7,
        ChestResultMore8_Object_ChestInfo8,
        ChestResultMore8_Object_ChestInfo9,
        ChestResultMore8_Object_ChestInfo10,
        ChestResultMore8_Object_ChestInfo11,
        ChestResultMore8_Object_ChestInfo12,
        ChestResultMore8_Object_ChestInfo13,
        ChestResultMore8_Object_ChestInfo14,
        ChestResultMore8_Object_ChestInfo15,
        ChestResultMore8_Object_ChestInfo16,
        ChestResultMore8_Object_ChestInfo17,
        ChestResultMore8_Object_ChestInfo18,
        ChestResultMore8_Object_ChestInfo19,
        ChestResultMore8_Object_ChestInfo20,
        ChestResultMore8_Object_ChestInfo21,
        ChestResultMore8_Object_ChestInfo22,
        ChestResultMore8_Object_ChestInfo23,
        ChestResultMore8_Object_ChestInfo24,
        ChestResultMore8_Object_ChestInfoCompanion1,
        ChestResultMore8_Object_ChestInfoCompanion2,
        ChestResultMore8_Object_ChestInfoCompanion3,
        ChestResultMore8_Object_ChestInfoCompanion4,
        ChestResultMore8_Object_ChestInfoCompanion5,
        ChestResultMore8_Object_ChestInfoCompanion6,
        ChestResultMore8_Object_ChestInfoCompanion7,
        ChestResultMore8_Object_ChestInfoCompanion8,
        ChestResultMore8_Object_ChestInfoCompanion9,
        ChestResultMore8_Object_ChestInfoCompanion10,
        ChestResultMore8_Object_ChestInfoCompanion11,
        ChestResultMore8_Object_ChestInfoCompanion12,
        ChestResultMore8_Object_ChestInfoCompanion13,
        ChestResultMore8_Object_ChestInfoCompanion14,
        ChestResultMore8_Object_ChestInfoCompanion15,
        ChestResultMore8_Object_ChestInfoCompanion16,
        ChestResultMore8_Object_ChestInfoCompanion17,
        ChestResultMore8_Object_ChestInfoCompanion18,
        ChestResultMore8_Object_ChestInfoCompanion19,
        ChestResultMore8_Object_ChestInfoCompanion20,
        ChestResultMore8_Object_ChestInfoCompanion21,
        ChestResultMore8_Object_ChestInfoCompanion22,
        ChestResultMore8_Object_ChestInfoCompanion23,
        ChestResultMore8_Object_ChestInfoCompanion24,
    }

    /// <summary>
    /// Display state of one slot, derived by UpdateSelectChest(int) from the user's level, the
    /// slot's chest and the chest reservations, and stored per slot in dicSlotState.
    /// </summary>
    private enum SlotState
    {
        /// <summary>
        /// Lock applies when the slot index is at or beyond the slot count of the user's current
        /// level, Empty when the slot holds no chest; OpenAble, Opening, Another and Opened depend
        /// on the reservation timers.
        /// </summary>
        Lock = 0,
        Empty,
        OpenAble,
        Opening,
        Another,
        Opened,
    }

    /// <summary>
    /// Spine view released in OnHidden through ReleaseChestSpineUnit.
    /// </summary>
    private SpineCharacterView chestSpineView = new SpineCharacterView();
    /// <summary>
    /// Last state each slot was drawn in, keyed by 0-based slot index; Update reads it to find
    /// slots whose countdown must be refreshed, and UpdateSelectChest(int, SlotState) is the only
    /// writer.
    /// </summary>
    private Dictionary<int, SlotState> dicSlotState = new Dictionary<int, SlotState>();
    /// <summary>
    /// Gains parsed from the most recent reward response; ShowResultChest8 rebuilds it and hands
    /// the same list to the reveal coroutine, and OnHidden clears it.
    /// </summary>
    private List<ItemMatcher> chestGainItemDataList = new List<ItemMatcher>();

    /// <summary>
    /// Distinct reward types among the latest gains, in first-seen order. It is null until
    /// ResetItemTypeList runs, while OnHidden and ShowResultChest8 call Clear on it, so
    /// ResetItemTypeList must run before either.
    /// </summary>
    public List<RewardType> gameItemTypeList { get; private set; }
    /// <summary>
    /// 0-based slot last chosen through TouchSelectChest; the detail panel's start and speed-up
    /// buttons act on this slot. It starts at 0 and is not reset when the panel closes.
    /// </summary>
    private int pSelectNeedMasterLevelChestIndex = 0;
    /// <summary>
    /// Reveal coroutine currently running, or null; kept so a new reward or OnHidden can stop it,
    /// and set back to null by the coroutine itself when it finishes.
    /// </summary>
    private IEnumerator cShowGainItemCoroutine = null;
    /// <summary>
    /// True while a reward reveal runs: the main close button and slot selection are ignored, and
    /// the result Confirm buttons speed up the reveal instead of hiding the panel.
    /// </summary>
    private bool isProcessing = false;
    /// <summary>
    /// Set by a Confirm tap during a reveal; once true, the coroutine skips its per-entry waits.
    /// Each reveal resets it to false when it starts.
    /// </summary>
    private bool isConfirmGainItem = false;

    /// <summary>
    /// Binds ChestViewElement after the base setup; SetActive, SetLabelText, SetSprite and
    /// GetWidget in this class are all keyed by its members.
    /// </summary>
    public override void InitializeComponents()
    {
        base.InitializeComponents();

        BindUIEvent<ChestViewElement>();
    }

    /// <summary>
    /// Attaches every button handler; each key must name a ChestViewElement member, and the slot
    /// handlers turn the 1-based widget suffix into a 0-based slot index.
    /// </summary>
    public override void BindButtonEvents()
    {
        base.BindButtonEvents();

        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_Close, TouchChestButtonClose);

        // Openable-slot buttons open the detail panel for that slot.
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG1, TouchSelectChest0);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG2, TouchSelectChest1);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG3, TouchSelectChest2);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG4, TouchSelectChest3);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG5, TouchSelectChest4);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAbleBG6, TouchSelectChest5);
        // Opening-slot buttons open the speed-up dialog when the slot has a reservation.
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG1, TouchOpeningChest0);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG2, TouchOpeningChest1);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG3, TouchOpeningChest2);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG4, TouchOpeningChest3);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG5, TouchOpeningChest4);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpeningBG6, TouchOpeningChest5);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG1, TouchOpenAnotherChest0);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG2, TouchOpenAnotherChest1);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG3, TouchOpenAnotherChest2);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG4, TouchOpenAnotherChest3);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG5, TouchOpenAnotherChest4);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenAnotherBG6, TouchOpenAnotherChest5);

        // Finished-slot buttons request that slot's reward at once.
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG1, TouchOpenCompleteChest0);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG2, TouchOpenCompleteChest1);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG3, TouchOpenCompleteChest2);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG4, TouchOpenCompleteChest3);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG5, TouchOpenCompleteChest4);
        AddEventTrigger<UIButton>(ChestViewElement.Chest_Button_OpenCompleteBG6, TouchOpenCompleteChest5);

        AddEventTrigger<UIButton>(ChestViewElement.ChestOpen_Button_Close, TouchChestOpenButtonClose);
        AddEventTrigger<UIButton>(ChestViewElement.ChestOpen_Button_OpenStart, TouchChestOpenStartButton);
        AddEventTrigger<UIButton>(ChestViewElement.ChestOpen_Button_UseSpeedUp, TouchChestOpenSpeedUpButton);

        // Both result panels share one confirm rule: speed up a running reveal, otherwise hide.
        AddEventTrigger<UIButton>(ChestViewElement.ChestResult8_Button_Confirm, TouchChestResult8ConfirmButton);
        AddEventTrigger<UIButton>(ChestViewElement.ChestResultMore8_Button_Confirm, TouchChestResult8MoreConfirmButton);
    }

    /// <summary>
    /// Refreshes the countdown label of every slot drawn as Opening on each call, and hands control
    /// to UpdateSlot when one of those timers runs out. Does no work while the form is hidden.
    /// </summary>
    public override void Update()
    {
        if (Visible == false)
        {
            return;
        }

        // Iterates the states recorded by the last redraw, not the live data, so a slot gets a
        // countdown only after UpdateSelectChest(int) has marked it Opening.
        var etr = dicSlotState.GetEnumerator();

        while (etr.MoveNext())
        {
            // A slot can still be recorded as Opening after its chest was removed from user data;
            // such slots are skipped until the next redraw.
            if (Singleton<UserData2>.Instance.isUserChestSlot(etr.Current.Key) == false)
            {
                continue;
            }

            if (dicSlotState[etr.Current.Key] != SlotState.Opening)
            {
                continue;
            }

            // Re-reads the reservation from UserData2 on each call, so a new end time stored by a
            // speed-up response reaches the label without a redraw.
            CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, etr.Current.Key);

            if (uChestSlotData == null)
            {
                continue;
            }

            // A positive remaining time means the chest is still opening; zero or negative means
            // the end time has passed.
            System.TimeSpan remainTimeSpan = UserData.getRemainTime(uChestSlotData.Data.endDateTime);

            if (remainTimeSpan.TotalMilliseconds > 0)
            {
                // Slot index k writes label Chest_Label_OpeningNeedTime(k+1); for example slot 2
                // updates Chest_Label_OpeningNeedTime3.
                SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpeningNeedTime{0}", etr.Current.Key + 1)), UiHelper.FormatRemainTime(remainTimeSpan));
            }
            else
            {
                // 채스트 오픈 완료.
                UpdateSlot();
                // UpdateSlot redraws every slot and writes new states into dicSlotState, so the
                // loop stops rather than keep enumerating the dictionary it has just changed; the
                // remaining slots were redrawn by that same call.
                break;
            }
        }
    }

    /// <summary>
    /// Creates the list that ShowResultChest8 and OnHidden later clear; any earlier list object is
    /// replaced, not cleared.
    /// </summary>
    public override void ResetItemTypeList()
    {
        base.ResetItemTypeList();

        gameItemTypeList = new List<RewardType>();
    }

    /// <summary>
    /// Returns the form to its slot grid: replays the scale tween, hides the detail and both result
    /// panels, redraws all slots and clears isProcessing.
    /// </summary>
    public override void HideAllPanels()
    {
        base.HideAllPanels();

        // The TweenScale is optional; when present it is rewound and played forward so the
        // scale-in animation runs again on each call.
        TweenScale tween = GetComponent<TweenScale>();

        if (tween)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        ChestOpenSetActive(false);
        ChestResult8SetActive(false);
        ChestResultMore8SetActive(false);

        // Redraws the slots from current user data, which also refills dicSlotState for Update.
        UpdateSlot();
        UpdateSelectChest();

        // Cleared here because OnHidden can stop a reveal before it reaches the end where
        // isProcessing is normally set back to false.
        isProcessing = false;
    }

    /// <summary>
    /// Drops the last reward's data, stops any reveal in progress and releases the spine view. A
    /// stopped reveal leaves isProcessing as it was; HideAllPanels resets it.
    /// </summary>
    public override void OnHidden()
    {
        base.OnHidden();

        if (chestGainItemDataList.Count != 0)
        {
            chestGainItemDataList.Clear();
        }

        if (gameItemTypeList.Count != 0)
        {
            gameItemTypeList.Clear();
        }

        // Stopping by the stored IEnumerator ends the exact coroutine started in ShowResultChest8.
        if (cShowGainItemCoroutine != null)
        {
            StopCoroutine(cShowGainItemCoroutine);
            cShowGainItemCoroutine = null;
        }

        ReleaseChestSpineUnit();
    }

    /// <summary>
    /// Closing is refused while a reward reveal is running.
    /// </summary>
    private void TouchChestButtonClose() // Chest_Button_Close
    {
        if (!isProcessing)
        {
            Close();
        }
    }

    /// <summary>
    /// One handler per openable-slot button, fixed to a 0-based slot: BG1 is slot 0 and BG6 is slot
    /// 5.
    /// </summary>
    private void TouchSelectChest0() // Chest_Button_OpenAbleBG1
    {
        TouchSelectChest(0);
    }

    private void TouchSelectChest1() // Chest_Button_OpenAbleBG2
    {
        TouchSelectChest(1);
    }

    private void TouchSelectChest2() // Chest_Button_OpenAbleBG3
    {
        TouchSelectChest(2);
    }

    private void TouchSelectChest3() // Chest_Button_OpenAbleBG4
    {
        TouchSelectChest(3);
    }

    private void TouchSelectChest4() // Chest_Button_OpenAbleBG5
    {
        TouchSelectChest(4);
    }

    private void TouchSelectChest5() // Chest_Button_OpenAbleBG6
    {
        TouchSelectChest(5);
    }

    /// <summary>
    /// One handler per opening-slot button; each forwards its 0-based slot to TouchOpeningChest.
    /// </summary>
    private void TouchOpeningChest0() // Chest_Button_OpeningBG1
    {
        TouchOpeningChest(0);
    }

    private void TouchOpeningChest1() // Chest_Button_OpeningBG2
    {
        TouchOpeningChest(1);
    }

    private void TouchOpeningChest2() // Chest_Button_OpeningBG3
    {
        TouchOpeningChest(2);
    }

    private void TouchOpeningChest3() // Chest_Button_OpeningBG4
    {
        TouchOpeningChest(3);
    }

    private void TouchOpeningChest4() // Chest_Button_OpeningBG5
    {
        TouchOpeningChest(4);
    }

    private void TouchOpeningChest5() // Chest_Button_OpeningBG6
    {
        TouchOpeningChest(5);
    }

    private void TouchOpenAnotherChest0() // Chest_Button_OpenAnotherBG1
    {

    }

    private void TouchOpenAnotherChest1() // Chest_Button_OpenAnotherBG2
    {

    }

    private void TouchOpenAnotherChest2() // Chest_Button_OpenAnotherBG3
    {

    }

    private void TouchOpenAnotherChest3() // Chest_Button_OpenAnotherBG4
    {

    }

    private void TouchOpenAnotherChest4() // Chest_Button_OpenAnotherBG5
    {

    }

    private void TouchOpenAnotherChest5() // Chest_Button_OpenAnotherBG6
    {

    }

    /// <summary>
    /// Looks up the reservation of slot 0 and requests the reward immediately; RequestImmediateOpen
    /// does nothing if the lookup returns null. The five handlers that follow differ only in the
    /// slot index.
    /// </summary>
    private void TouchOpenCompleteChest0() // Chest_Button_OpenCompleteBG1
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 0);
        RequestImmediateOpen(uChestSlotData);
    }

    private void TouchOpenCompleteChest1() // Chest_Button_OpenCompleteBG2
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 1);
        RequestImmediateOpen(uChestSlotData);
    }

    private void TouchOpenCompleteChest2() // Chest_Button_OpenCompleteBG3
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 2);
        RequestImmediateOpen(uChestSlotData);
    }

    private void TouchOpenCompleteChest3() // Chest_Button_OpenCompleteBG4
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 3);
        RequestImmediateOpen(uChestSlotData);
    }

    private void TouchOpenCompleteChest4() // Chest_Button_OpenCompleteBG5
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 4);
        RequestImmediateOpen(uChestSlotData);
    }

    private void TouchOpenCompleteChest5() // Chest_Button_OpenCompleteBG6
    {
        CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, 5);
        RequestImmediateOpen(uChestSlotData);
    }

    /// <summary>
    /// Hides only the detail panel; the slot grid and pSelectNeedMasterLevelChestIndex stay as they
    /// are.
    /// </summary>
    private void TouchChestOpenButtonClose() // ChestOpen_Button_Close
    {
        ChestOpenSetActive(false);
    }

    /// <summary>
    /// Starts opening the chest in the slot last chosen through TouchSelectChest by sending a
    /// reservation request with that 0-based slot; OnSuccessChestReservation stores the returned
    /// reservation and redraws.
    /// </summary>
    private void TouchChestOpenStartButton() // ChestOpen_Button_OpenStart
    {
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ChestReservation, OnSuccessChestReservation, OnFailedChestReservation, new object[] { pSelectNeedMasterLevelChestIndex });
    }

    /// <summary>
    /// Reuses the opening-slot path for the chosen slot: the speed-up dialog opens only if that
    /// slot already has a reservation, otherwise the developing popup shows.
    /// </summary>
    private void TouchChestOpenSpeedUpButton() // ChestOpen_Button_UseSpeedUp
    {
        TouchOpeningChest(pSelectNeedMasterLevelChestIndex);
    }

    /// <summary>
    /// During a reveal the first tap only sets isConfirmGainItem so the rest appears without
    /// delays; a tap after the reveal hides the panel.
    /// </summary>
    private void TouchChestResult8ConfirmButton() // ChestResult8_Button_Confirm
    {
        if (isProcessing)
        {
            isConfirmGainItem = true;
        }
        else
        {
            ChestResult8SetActive(false);
        }
    }

    private void TouchChestResult8MoreConfirmButton() // ChestResultMore8_Button_Confirm
    {
        if (isProcessing)
        {
            isConfirmGainItem = true;
        }
        else
        {
            ChestResultMore8SetActive(false);
        }
    }

    /// <summary>
    /// Handles a successful reservation: _arg[0] is the response body as a JSON string, whose
    /// reservation node becomes a CraftingSlotData stored in UserData2.
    /// </summary>
    private void OnSuccessChestReservation(params object[] _arg)
    {
        string responseData = _arg[0] as string;
        Json.JSONNode data = JsonParser.Parse(responseData);

        Singleton<UserData2>.Instance.setChestSlotReservation(new CraftingSlotData(data["reservation"]));

        // The detail panel is hidden before the redraw so UpdateSlot can draw the new reservation:
        // with time left, the chosen slot becomes Opening and other slots holding chests become
        // Another.
        ChestOpenSetActive(false);
        UpdateSlot();
    }

    /// <summary>
    /// Failures only log the first argument as a string; the panel stays open and nothing is
    /// redrawn.
    /// </summary>
    private void OnFailedChestReservation(params object[] _arg)
    {
        UnityEngine.Debug.Log(_arg[0] as string);
    }

    /// <summary>
    /// Handles a chest opened at once: applies the user data changes, refreshes the reservation
    /// when one is sent, empties the slot, then shows the rewards and redraws the grid.
    /// </summary>
    private void OnSuccessGetChestReward(params object[] _arg)
    {
        Json.JSONNode data = JsonParser.Parse(_arg[0] as string);

        // User data changes are applied first so later lookups and the redraw see the new values.
        Singleton<UserData2>.Instance.ChangeUserData(data["change"]);

        Json.JSONNode chestReservation = data["reservation"];

        // The reservation node is optional; when it is absent the stored reservation is left
        // untouched.
        if(chestReservation != null)
        {
            Singleton<UserData2>.Instance.updateChestSlotReservation(new CraftingSlotData(chestReservation));
        }

        Json.JSONNode chest = data["chest"];
        // The slot is emptied before UpdateSlot, so it is drawn as Empty afterwards.
        Singleton<UserData2>.Instance.removeUserChestSlot(chest["slot"].AsInt);
        Singleton<UserData2>.Instance.attractionEvent(data["attraction"]);

        ChestOpenSetActive(false);

        Json.JSONNode reward = data["reward"];
        // The chest id comes from the response because the slot no longer holds it.
        // ShowResultChest8 starts the reveal, whose first synchronous step sets isProcessing
        // before UpdateSlot runs.
        ShowResultChest8(chest["idx"].AsInt, reward);

        UpdateSlot();
    }

    private void OnFailedGetChestReward(params object[] _arg)
    {
        UnityEngine.Debug.Log(_arg[0] as string);
    }

    /// <summary>
    /// Handles a speed-up: applies user data changes, shows the reduced minutes, then either
    /// finishes the chest like an immediate open or stores the shortened reservation and updates
    /// the open speed-up dialog.
    /// </summary>
    private void OnSuccessSpeedUpChestReward(params object[] _arg)
    {
        Json.JSONNode data = JsonParser.Parse(_arg[0] as string);

        Singleton<UserData2>.Instance.ChangeUserData(data["change"]);
        Json.JSONNode jsonNode = data["speedUp"];

        SpeedUpResultDlg dlg = UiHelper.OpenDlg<SpeedUpResultDlg>();
        SpeedUpEntry speedUp = Singleton<ItemTable>.Instance.Get(jsonNode["idx"].AsInt);
        // Shows the total minutes removed, the item's ReduceMinutes times the count used; for
        // example 30 minutes with a count of 3 shows 90.
        dlg.ShowResult(speedUp.ReduceMinutes * jsonNode["count"].AsInt);

        Json.JSONNode reservation = data["reservation"];
        // complete selects the branch below; chest, attraction and reward are read only on the
        // complete path.
        bool isComplete = data["complete"].AsBool;

        // Finished chest: much like OnSuccessGetChestReward, except the reservation is updated
        // unconditionally, the detail panel is not hidden, and the speed-up dialog is closed at
        // the end if it is showing.
        if (isComplete)
        {
            Singleton<UserData2>.Instance.updateChestSlotReservation(new CraftingSlotData(reservation));

            Json.JSONNode chest = data["chest"];
            Singleton<UserData2>.Instance.removeUserChestSlot(chest["slot"].AsInt);
            Singleton<UserData2>.Instance.attractionEvent(data["attraction"]);
            
            Json.JSONNode reward = data["reward"];
            ShowResultChest8(chest["idx"].AsInt, reward);

            UpdateSlot();

            SpeedUpDlg speedUpDlg = UiHelper.GetDlg<SpeedUpDlg>();
            
            if (speedUpDlg.Visible)
                speedUpDlg.Close();
        }
        else
        {
            // Unfinished chest: the new reservation is stored and handed to the visible speed-up
            // dialog. Slots are not redrawn here; Update re-reads the reservation from UserData2
            // on each call for the countdown label.
            CraftingSlotData chestSlot = new CraftingSlotData(reservation);
            Singleton<UserData2>.Instance.setChestSlotReservation(chestSlot);
            
            SpeedUpDlg speedUpDlg = UiHelper.GetDlg<SpeedUpDlg>();
            
            if (speedUpDlg.Visible)
                speedUpDlg.SetTimerSlot(chestSlot);
        }
    }

    /// <summary>
    /// Logs only; user data and the view stay unchanged.
    /// </summary>
    private void OnFailedSpeedUpChestReward(params object[] _arg)
    {
        UnityEngine.Debug.Log(_arg[0] as string);
    }

    private void UpdateSelectChest()
    {
    }

    /// <summary>
    /// Redraws slot indices from 0 up to the slot count of the level whose id equals the number of
    /// level entries; for example with 30 entries and level 30 having 6 slots, slots 0 to 5 are
    /// redrawn, including those still locked for the user.
    /// </summary>
    private void UpdateSlot()
    {
        LevelData chestSlotBase = Singleton<LevelTable>.Instance.FindById(Singleton<LevelTable>.Instance.GetAll().Count);
        for (int count = chestSlotBase.slot, i = 0; i < count; ++i)
        {
            UpdateSelectChest(i);
        }
    }

    /// <summary>
    /// Decides one slot's state and fills the widgets of that state. Checks run in order: locked by
    /// level, empty, then the reservation-based states.
    /// </summary>
    private void UpdateSelectChest(int _selectSlot)
    {
        // The user's current level row gives how many slots are unlocked; indices below its slot
        // value are usable.
        LevelData chestSlotBase = Singleton<LevelTable>.Instance.FindById(Singleton<UserData2>.Instance.userLevel);

        // Example: at a level whose slot is 3, indices 0 to 2 are usable and index 3 is locked.
        if (_selectSlot >= chestSlotBase.slot)
        {
            // Scans level ids from the current level's Id + 1 while below the table's entry count
            // and stops at the first whose slot value exceeds this index. For example, from a
            // level with 3 slots, index 3 shows the Id of the first later level with at least 4
            // slots. When none matches, the label keeps its previous text.
            LevelData nextChestSlotBase = null;

            // 현재 계정을 건너 띄는 레벨 테이블을 조회하여 제한
            for (int i = Singleton<LevelTable>.Instance.GetAll().Count, nextIndex = chestSlotBase.Id + 1; nextIndex < i; ++nextIndex)
            {
                nextChestSlotBase = Singleton<LevelTable>.Instance.FindById(nextIndex);

                if (_selectSlot < nextChestSlotBase.slot)
                {
                    SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_NeedMasterLevel{0}", _selectSlot + 1)), string.Format("{0}", nextChestSlotBase.Id));
                    break;
                }
            }

            UpdateSelectChest(_selectSlot, SlotState.Lock);

            return;
        }

        // A usable slot without a chest is drawn as Empty and needs no reservation data.
        if (Singleton<UserData2>.Instance.isUserChestSlot(_selectSlot) == false)
        {
            UpdateSelectChest(_selectSlot, SlotState.Empty);
            return;
        }

        // isOpenAble starts true and turns false as soon as any chest reservation, for any slot,
        // still has time left; isOpening turns true when a reservation exists for this slot,
        // finished or not.
        bool isOpenAble = true;
        bool isOpening = false;

        List<CraftingSlotData> uChestSlotDatas = Singleton<UserData2>.Instance.getUserChestSlots(CooldownSource.Chest);

        // With no reservations at all, both flags keep their initial values and the slot is drawn
        // as OpenAble.
        if (uChestSlotDatas != null && uChestSlotDatas.Count > 0)
        {
            // 다른 슬롯에 채스트가 돌고있는지 체크
            for (int i = 0; i < uChestSlotDatas.Count; ++i)
            {
                if (UserData.getRemainTime(uChestSlotDatas[i].Data.endDateTime).TotalMilliseconds > 0)
                {
                    isOpenAble = false;
                    break;
                }
            }

            // 해당 슬롯에 대한 채스트가 돌고있는지 체크
            for (int i = 0; i < uChestSlotDatas.Count; ++i)
            {
                if (uChestSlotDatas[i].Data.slot != _selectSlot)
                {
                    continue;
                }

                isOpening = true;
                break;
            }
        }

        // Example: slot 0's reservation has 5 minutes left and slot 1 holds a chest with none.
        // Slot 0 gets isOpenAble false and isOpening true, so Opening; slot 1 gets both false, so
        // Another.
        if (isOpenAble && isOpening == false)
        {
            // 열 수 있는 상태
            UpdateSelectChest(_selectSlot, SlotState.OpenAble);

            // getSlotChestIndex gives the ChestDataTable id held in the slot; the chest's group id
            // then picks the ClassTable name shown as the chest name.
            ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(Singleton<UserData2>.Instance.getSlotChestIndex(_selectSlot));
            ClassRecord chestGroupData = Singleton<ClassTable>.Instance.FindById(chestData.group);

            SetSprite(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Icon_OpenAbleChest{0}", _selectSlot + 1)), chestData.thumbnail);
            SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpenAbleChestNeedTime{0}", _selectSlot + 1)), UiHelper.FormatTime(chestData.requireTime));
            SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpenAbleChestName{0}", _selectSlot + 1)), chestGroupData.name);
        }
        else if (isOpening)
        {
            // If no reservation comes back for this slot, the method returns without changing the
            // slot's objects or its entry in dicSlotState.
            CraftingSlotData uChestSlotData = Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, _selectSlot);

            if (uChestSlotData == null)
            {
                return;
            }

            ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(Singleton<UserData2>.Instance.getSlotChestIndex(_selectSlot));

            System.TimeSpan remainTimeSpan = UserData.getRemainTime(uChestSlotData.Data.endDateTime);

            // Same remaining-time test as Update: positive means still opening.
            if (remainTimeSpan.TotalMilliseconds > 0)
            {
                // 열고있는 상태
                UpdateSelectChest(_selectSlot, SlotState.Opening);

                SetSprite(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Icon_OpeningChest{0}", _selectSlot + 1)), chestData.thumbnail);
                SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpeningNeedTime{0}", _selectSlot + 1)), UiHelper.FormatRemainTime(remainTimeSpan));
            }
            else
            {
                // 열기완료 상태
                UpdateSelectChest(_selectSlot, SlotState.Opened);

                // A finished reservation only swaps the icon; the finished-slot button then
                // requests the reward through RequestImmediateOpen.
                SetSprite(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Icon_OpenCompleteChest{0}", _selectSlot + 1)), chestData.thumbnail);
            }
        }
        else
        {
            // 다른 체스트가 열린상태
            UpdateSelectChest(_selectSlot, SlotState.Another);

            // Another shows the chest's full required time, not a countdown, because this slot's
            // timer has not started.
            ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(Singleton<UserData2>.Instance.getSlotChestIndex(_selectSlot));
            ClassRecord chestGroupData = Singleton<ClassTable>.Instance.FindById(chestData.group);
            
            SetSprite(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Icon_OpenAnotherChest{0}", _selectSlot + 1)), chestData.thumbnail);
            SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpenAnotherChestNeedTime{0}", _selectSlot + 1)), UiHelper.FormatTime(chestData.requireTime));
            SetLabelText(UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Label_OpenAnotherChestName{0}", _selectSlot + 1)), chestGroupData.name);
        }
    }

    /// <summary>
    /// Shows exactly one of the slot's six state objects and records the state for Update; all six
    /// names are built from the same 1-based suffix.
    /// </summary>
    private void UpdateSelectChest(int _selectSlot, SlotState _slotState)
    {
        ChestViewElement slotLock = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_SlotLock{0}", _selectSlot + 1));
        ChestViewElement chestEmpty = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_ChestEmpty{0}", _selectSlot + 1));

        ChestViewElement chestOpenAble = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_ChestOpenAble{0}", _selectSlot + 1));
        ChestViewElement chestOpening = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_ChestOpening{0}", _selectSlot + 1));
        ChestViewElement openAnotherChest = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_OpenAnotherChest{0}", _selectSlot + 1));
        ChestViewElement openComplete = UiHelper.StringToEnum<ChestViewElement>(string.Format("Chest_Object_OpenComplete{0}", _selectSlot + 1));

        SetActive(slotLock, _slotState == SlotState.Lock);
        SetActive(chestEmpty, _slotState == SlotState.Empty);
        SetActive(chestOpenAble, _slotState == SlotState.OpenAble);
        SetActive(chestOpening, _slotState == SlotState.Opening);
        SetActive(openAnotherChest, _slotState == SlotState.Another);
        SetActive(openComplete, _slotState == SlotState.Opened);

        // Updates or inserts, so the dictionary holds one entry per slot index ever drawn.
        if (dicSlotState.ContainsKey(_selectSlot))
        {
            dicSlotState[_selectSlot] = _slotState;
        }
        else
        {
            dicSlotState.Add(_selectSlot, _slotState);
        }
    }

    /// <summary>
    /// Opens the detail panel for an openable slot; ignored while a reward reveal is running.
    /// </summary>
    private void TouchSelectChest(int _chestIndex)
    {
        if (isProcessing)
        {
            return;
        }

        ChestOpenSetActive(true);
        UpdateChestOpen(_chestIndex);

        // Remembered after filling the panel; the start and speed-up buttons read it later.
        pSelectNeedMasterLevelChestIndex = _chestIndex;
    }

    private void ShowChestSoundEffect(List<RewardType> _gameItemTypeList)
    {
    }

    /// <summary>
    /// Requests the reward of a slot's chest at once. Nothing is sent for a null reservation or
    /// when the slot no longer holds a chest; the reply goes to OnSuccessGetChestReward or
    /// OnFailedGetChestReward.
    /// </summary>
    public void RequestImmediateOpen(CraftingSlotData _uChestSlotData)
    {
        if (_uChestSlotData == null)
        {
            return;        
        }

        if (Singleton<UserData2>.Instance.isUserChestSlot(_uChestSlotData.Data.slot))
        {
            // The request carries only the 0-based slot index taken from the reservation.
            PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ChestImmediately, OnSuccessGetChestReward, OnFailedGetChestReward, new object[] { _uChestSlotData.Data.slot });
        }
    }

    /// <summary>
    /// Requests a speed-up of a slot's reservation, sending the slot, then the speed-up index, then
    /// the count; guarded like RequestImmediateOpen, with the reply handled by
    /// OnSuccessSpeedUpChestReward.
    /// </summary>
    public void RequestSpeedUp(CraftingSlotData _uChestSlotData, int _speedUpIndex, int _speedUpCount)
    {
        if (_uChestSlotData == null)
        {
            return;
        }

        if (Singleton<UserData2>.Instance.isUserChestSlot(_uChestSlotData.Data.slot))
        {
            PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ChestSpeedUp, OnSuccessSpeedUpChestReward, OnFailedSpeedUpChestReward, new object[] { _uChestSlotData.Data.slot, _speedUpIndex, _speedUpCount });
        }
    }

    /// <summary>
    /// Public entry for a full slot redraw from current user data.
    /// </summary>
    public void RefreshView()
    {
        UpdateSlot();
    }

    /// <summary>
    /// Opens the speed-up dialog bound to the slot's reservation when the slot holds a chest and
    /// has a reservation; otherwise shows the developing popup.
    /// </summary>
    private void TouchOpeningChest(int _chestIndex)
    {
        if (Singleton<UserData2>.Instance.isUserChestSlot(_chestIndex) && Singleton<UserData2>.Instance.hasChestSlotReservation(CooldownSource.Chest, 0, _chestIndex))
        {
            // 스피드업 팝업.
            SpeedUpDlg dlg = UiHelper.OpenDlg<SpeedUpDlg>();
            dlg.SetTimerSlot(Singleton<UserData2>.Instance.getUserChestSlot(CooldownSource.Chest, 0, _chestIndex));
        }
        else
        {
            UiHelper.ShowDevelopingPopup();

            return;
        }
    }

    /// <summary>
    /// Only toggles the panel; its contents come from UpdateChestOpen.
    /// </summary>
    private void ChestOpenSetActive(bool _state)
    {
        SetActive(ChestViewElement.Chest_Panel_ChestOpen, _state);
    }

    /// <summary>
    /// Fills the detail panel for the chest in a 0-based slot: header, up to four extra-reward
    /// rows, and which action area is shown.
    /// </summary>
    private void UpdateChestOpen(int _chestIndex)
    {
        // The value is the ChestDataTable id held in that slot, not a slot number.
        int chestSlot = Singleton<UserData2>.Instance.getSlotChestIndex(_chestIndex);
        ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(chestSlot);
        ClassRecord chestGroupData = Singleton<ClassTable>.Instance.FindById(chestData.group);

        SetSprite(ChestViewElement.ChestOpen_Icon_Chest, chestData.thumbnail);
        SetLabelText(ChestViewElement.ChestOpen_Label_ChestName, chestGroupData.name);
        SetLabelText(ChestViewElement.ChestOpen_Label_ChestNeedTime, UiHelper.FormatTime(chestData.requireTime));

        ChestViewElement objUi = ChestViewElement.ChestOpen_Object_ChestInfo1;
        ChestViewElement iconUi = ChestViewElement.ChestOpen_Icon_ChestInfoIcon1;
        ChestViewElement nameUi = ChestViewElement.ChestOpen_Label_ChestInfoName1;
        ChestViewElement valueUi = ChestViewElement.ChestOpen_Label_ChestInfoValue1;

        RewardInfo rewardInfo = null;
        ClassRecord gameItemGroupData = null;

        // Rows 1 to 4 map to Extras 0 to 3; with ExtraCount 2, rows 1 and 2 are filled and rows 3
        // and 4 hidden. Extras past the fourth are not shown.
        for (int i = 0; i < 4; ++i)
        {
            objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestOpen_Object_ChestInfo{0}", i + 1));

            if (i < chestData.ExtraCount)
            {
                rewardInfo = chestData.Extras[i];

                iconUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestOpen_Icon_ChestInfoIcon{0}", i + 1));
                nameUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestOpen_Label_ChestInfoName{0}", i + 1));
                valueUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestOpen_Label_ChestInfoValue{0}", i + 1));

                // The reward's Rank picks the ClassTable row whose name labels the row, and its
                // Label is used as the sprite name.
                gameItemGroupData = Singleton<ClassTable>.Instance.FindById(rewardInfo.Rank);
                SetActive(objUi, true);
                SetSprite(iconUi, rewardInfo.Label);
                SetLabelText(nameUi, gameItemGroupData.name);
                // Score is shown with a trailing plus sign; for example 120 is shown as 120+.
                SetLabelText(valueUi, string.Format("{0}+", rewardInfo.Score));
            }
            else
            {
                SetActive(objUi, false);
                continue;
            }
        }

        // Same rule as UpdateSelectChest(int): any reservation with time left means the chest
        // cannot start now, and the OpenAnotherChest area is shown instead.
        List<CraftingSlotData> uChestSlotDatas = Singleton<UserData2>.Instance.getUserChestSlots(CooldownSource.Chest);

        bool isOpenAble = true;

        if (uChestSlotDatas != null)
        {
            for (int i = 0; i < uChestSlotDatas.Count; ++i)
            {
                if (UserData.getRemainTime(uChestSlotDatas[i].Data.endDateTime).TotalMilliseconds > 0)
                {
                    isOpenAble = false;
                    break;
                }
            }
        }
        
        // Exactly one of the two areas is active.
        SetActive(ChestViewElement.ChestOpen_Object_ChestOpenAble, isOpenAble);
        SetActive(ChestViewElement.ChestOpen_Object_OpenAnotherChest, !isOpenAble);
    }

    private void ChestResult8SetActive(bool _state)
    {
        SetActive(ChestViewElement.Chest_Panel_ChestResult8, _state);
    }

    /// <summary>
    /// Turns a reward JSON node into the gain list and the distinct type list, stops any reveal in
    /// progress, and starts the 8-row or 24-row reveal for the given chest id.
    /// </summary>
    private void ShowResultChest8(int _chestIndex, Json.JSONNode _reward)
    {
        // Both lists are reused, so the previous reward's entries are cleared first;
        // gameItemTypeList must already exist, see ResetItemTypeList.
        gameItemTypeList.Clear();
        chestGainItemDataList.Clear();

        ItemMatcher gainItemData = null;

        // reward.gains is read as an array; each element supplies type, idx and value.
        JsonArray gains = _reward["gains"].AsArray;

        for (int i = 0; i < gains.Count; ++i)
        {
            gainItemData = new ItemMatcher();
            chestGainItemDataList.Add(gainItemData);

            // type is cast to RewardType, idx becomes Id and value becomes SecondaryId, which the
            // reveal prints as the entry's value text.
            gainItemData.ItemKind = (RewardType)gains[i]["type"].AsInt;
            gainItemData.Id = gains[i]["idx"].AsInt;
            gainItemData.SecondaryId = gains[i]["value"].AsInt;

            // Each reward type is recorded once, in first-seen order; three gains of one type and
            // one of another give two entries.
            if (!gameItemTypeList.Exists(x => x == gainItemData.ItemKind))
            {
                gameItemTypeList.Add(gainItemData.ItemKind);
            }
        }

        // The sound hook is called only when at least one gain was parsed.
        if (gameItemTypeList.Count != 0)
        {
            ShowChestSoundEffect(gameItemTypeList);
        }

        // A reveal still running from an earlier reward is stopped so two coroutines never fill
        // the panels at once.
        if (cShowGainItemCoroutine != null)
        {
            StopCoroutine(cShowGainItemCoroutine);
            cShowGainItemCoroutine = null;
        }

        // More than eight gains use the 24-row panel; exactly eight still use the 8-row one. For
        // example 9 gains go to ShowResultChest8MoreCoroutine.
        if (chestGainItemDataList.Count > 8)
        {
            cShowGainItemCoroutine = ShowResultChest8MoreCoroutine(_chestIndex, chestGainItemDataList);
        }
        else
        {
            cShowGainItemCoroutine = ShowResultChest8Coroutine(_chestIndex, chestGainItemDataList);
        }

        // Unity runs the coroutine up to its first yield inside this call, so isProcessing is
        // already true when this method returns.
        StartCoroutine(cShowGainItemCoroutine);
    }

    /// <summary>
    /// Reveals up to eight gains one by one: waits a frame and 1.2 seconds, opens the panel with
    /// the chest header, hides every row, then shows each gain in row i+1 after a closeEnableTime
    /// wait unless Confirm was tapped.
    /// </summary>
    private IEnumerator ShowResultChest8Coroutine(int _chestIndex, List<ItemMatcher> _gameItemDataList)
    {
        // Set before the first yield so close and slot taps are blocked from the moment the reveal
        // starts.
        isProcessing = true;
        isConfirmGainItem = false;

        yield return null;

        float delayConfirm = 1.2f;

        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();

        // The panel opens only after this fixed delay; for example with closeEnableTime 0.5 and 4
        // gains the last entry appears about 1.2 + 4 × 0.5 = 3.2 seconds after the start.
        yield return new WaitForSeconds(delayConfirm);

        ChestResult8SetActive(true);

        ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(_chestIndex);
        ClassRecord chestGroupData = Singleton<ClassTable>.Instance.FindById(chestData.group);

        SetSprite(ChestViewElement.ChestResult8_Icon_Chest, chestData.thumbnail);
        SetLabelText(ChestViewElement.ChestResult8_Label_ChestName, chestGroupData.name);

        ChestViewElement objUi = ChestViewElement.ChestResult8_Object_ChestInfo1;
        ChestViewElement iconUi = ChestViewElement.ChestResult8_Icon_ChestInfoIcon1;
        ChestViewElement nameUi = ChestViewElement.ChestResult8_Label_ChestInfoName1;
        ChestViewElement valueUi = ChestViewElement.ChestResult8_Label_ChestInfoValue1;
        ChestViewElement thumbnailUi = ChestViewElement.ChestResult8_UI2DSprite_CICThumbnail1;
        ChestViewElement frameGradeUi = ChestViewElement.ChestResult8_Sprite_CICFrameGrade1;
        ChestViewElement cicElementUi = ChestViewElement.ChestResult8_Sprite_CICElement1;
        ChestViewElement cicClassUi = ChestViewElement.ChestResult8_Sprite_CICClass1;

        // The companion row and the item row of every index are hidden first, so only rows filled
        // below end up visible and rows from an earlier reward do not linger.
        for (int i = 0; i < 8; ++i)
        {
            objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Object_ChestInfoCompanion{0}", i + 1));
            SetActive(objUi, false);

            objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Object_ChestInfo{0}", i + 1));
            SetActive(objUi, false);
        }

        // One WaitForSeconds instance is built from the dialog settings and reused for each entry.
        var waitForCloseEnableTime = new WaitForSeconds(dlgScriptable.closeEnableTime);

        for (int i = 0; i < _gameItemDataList.Count; ++i)
        {
            // Once Confirm sets isConfirmGainItem, the wait already under way still finishes, then
            // all remaining entries are filled in the same frame.
            if (isConfirmGainItem.Equals(false))
            {
                yield return waitForCloseEnableTime;
            }

            ItemMatcher gainItemData = _gameItemDataList[i];

            // Companion gains use the companion row of the same index; every other type uses the
            // item row.
            if (gainItemData.ItemKind == RewardType.Companion)
            {
                CompanionData2 companion = Singleton<CompanionTable>.Instance.Get(gainItemData.Id);

                objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Object_ChestInfoCompanion{0}", i + 1));
                SetActive(objUi, true);

                nameUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Label_CICName{0}", i + 1));
                thumbnailUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_UI2DSprite_CICThumbnail{0}", i + 1));
                frameGradeUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Sprite_CICFrameGrade{0}", i + 1));
                cicElementUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Sprite_CICElement{0}", i + 1));
                cicClassUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Sprite_CICClass{0}", i + 1));

                // The companion's Category picks the ClassTable row whose name is shown; grade,
                // element and class sprites come from Companion's path helpers.
                ClassRecord companionRecord = Singleton<ClassTable>.Instance.FindById(companion.Category);
                SetLabelText(nameUi, companionRecord.name);
                // The thumbnail is a Sprite asset loaded by path and assigned straight to the
                // UI2DSprite widget rather than through SetSprite.
                string texturePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companion.Thumbnail);
                UI2DSprite thumbnail = GetWidget<UI2DSprite>(thumbnailUi);
                thumbnail.sprite2D = UiHelper.LoadAsset<Sprite>(texturePath);
                SetSprite(frameGradeUi, Companion.GetGradeIconPath(companion.Grade));
                SetSprite(cicElementUi, Companion.GetElementFramePath(companion.Element));
                SetSprite(cicClassUi, Companion.GetClassIconPath(companion.ClassType));
            }
            else
            {
                // Item rows get their icon and name from UiHelper by type and id, and show
                // SecondaryId as plain text.
                objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Object_ChestInfo{0}", i + 1));
                SetActive(objUi, true);

                iconUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Icon_ChestInfoIcon{0}", i + 1));
                nameUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Label_ChestInfoName{0}", i + 1));
                valueUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResult8_Label_ChestInfoValue{0}", i + 1));

                SetSprite(iconUi, UiHelper.GetItemIconName(gainItemData.ItemKind, gainItemData.Id));
                SetLabelText(nameUi, UiHelper.GetItemName(gainItemData.ItemKind, gainItemData.Id));
                SetLabelText(valueUi, string.Format("{0}", gainItemData.SecondaryId));
            }
        }

        // Reached only when the reveal runs to the end; afterwards Confirm hides the panel and
        // closing works again. A stopped coroutine never gets here.
        isProcessing = false;

        cShowGainItemCoroutine = null;
    }

    /// <summary>
    /// Same sequence as ShowResultChest8Coroutine on the ChestResultMore8 panel, which has 24 rows
    /// of each kind.
    /// </summary>
    private IEnumerator ShowResultChest8MoreCoroutine(int _chestIndex, List<ItemMatcher> _gameItemDataList)
    {
        isProcessing = true;
        isConfirmGainItem = false;

        yield return null;

        float delayConfirm = 1.2f;

        DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();

        yield return new WaitForSeconds(delayConfirm);

        ChestResultMore8SetActive(true);

        ChestInfo chestData = Singleton<ChestDataTable>.Instance.FindById(_chestIndex);
        ClassRecord chestGroupData = Singleton<ClassTable>.Instance.FindById(chestData.group);

        SetSprite(ChestViewElement.ChestResultMore8_Icon_Chest, chestData.thumbnail);
        SetLabelText(ChestViewElement.ChestResultMore8_Label_ChestName, chestGroupData.name);

        ChestViewElement objUi = ChestViewElement.ChestResultMore8_Object_ChestInfo1;
        ChestViewElement iconUi = ChestViewElement.ChestResultMore8_Icon_ChestInfoIcon1;
        ChestViewElement nameUi = ChestViewElement.ChestResultMore8_Label_ChestInfoName1;
        ChestViewElement valueUi = ChestViewElement.ChestResultMore8_Label_ChestInfoValue1;
        ChestViewElement thumbnailUi = ChestViewElement.ChestResultMore8_UI2DSprite_CICThumbnail1;
        ChestViewElement frameGradeUi = ChestViewElement.ChestResultMore8_Sprite_CICFrameGrade1;
        ChestViewElement cicElementUi = ChestViewElement.ChestResultMore8_Sprite_CICElement1;
        ChestViewElement cicClassUi = ChestViewElement.ChestResultMore8_Sprite_CICClass1;

        // All 24 row pairs are hidden before the reveal; entry i still maps to row i+1.
        for (int i = 0; i < 24; ++i)
        {
            objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Object_ChestInfoCompanion{0}", i + 1));
            SetActive(objUi, false);

            objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Object_ChestInfo{0}", i + 1));
            SetActive(objUi, false);
        }

        var waitForCloseEnableTime = new WaitForSeconds(dlgScriptable.closeEnableTime);

        // Same wait and confirm rule as the 8-row reveal.
        for (int i = 0; i < _gameItemDataList.Count; ++i)
        {
            if (isConfirmGainItem.Equals(false))
            {
                yield return waitForCloseEnableTime;
            }

            ItemMatcher gainItemData = _gameItemDataList[i];

            if (gainItemData.ItemKind == RewardType.Companion)
            {
                CompanionData2 companion = Singleton<CompanionTable>.Instance.Get(gainItemData.Id);

                objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Object_ChestInfoCompanion{0}", i + 1));
                SetActive(objUi, true);

                nameUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Label_CICName{0}", i + 1));
                thumbnailUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_UI2DSprite_CICThumbnail{0}", i + 1));
                frameGradeUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Sprite_CICFrameGrade{0}", i + 1));
                cicElementUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Sprite_CICElement{0}", i + 1));
                cicClassUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Sprite_CICClass{0}", i + 1));

                ClassRecord companionRecord = Singleton<ClassTable>.Instance.FindById(companion.Category);
                SetLabelText(nameUi, companionRecord.name);
                string texturePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, companion.Thumbnail);
                UI2DSprite thumbnail = GetWidget<UI2DSprite>(thumbnailUi);
                thumbnail.sprite2D = UiHelper.LoadAsset<Sprite>(texturePath);
                SetSprite(frameGradeUi, Companion.GetGradeIconPath(companion.Grade));
                SetSprite(cicElementUi, Companion.GetElementFramePath(companion.Element));
                SetSprite(cicClassUi, Companion.GetClassIconPath(companion.ClassType));
            }
            else
            {
                objUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Object_ChestInfo{0}", i + 1));
                SetActive(objUi, true);

                iconUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Icon_ChestInfoIcon{0}", i + 1));
                nameUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Label_ChestInfoName{0}", i + 1));
                valueUi = UiHelper.StringToEnum<ChestViewElement>(string.Format("ChestResultMore8_Label_ChestInfoValue{0}", i + 1));

                SetSprite(iconUi, UiHelper.GetItemIconName(gainItemData.ItemKind, gainItemData.Id));
                SetLabelText(nameUi, UiHelper.GetItemName(gainItemData.ItemKind, gainItemData.Id));
                SetLabelText(valueUi, string.Format("{0}", gainItemData.SecondaryId));
            }
        }

        // Cleared only at the normal end, as in the 8-row reveal.
        isProcessing = false;

        cShowGainItemCoroutine = null;
    }

    private void ChestResultMore8SetActive(bool _state)
    {
        SetActive(ChestViewElement.Chest_Panel_ChestResultMore8, _state);
    }

    /// <summary>
    /// Called from OnHidden after any running reveal has been stopped.
    /// </summary>
    private void ReleaseChestSpineUnit()
    {
        chestSpineView.Release();
    }
}
