/*
 * Fills one cell of a scrolling grid with an element stage: a stage number label, element and
 * class icons, class text, and an open or locked state. The cell's buttons enter that stage
 * through the battle dialog. SetGridData stores the cell data from its second argument and draws
 * it, and UpdateGridItem redraws from the stored data.
 */
using UnityEngine;

public class BattleModeElementStageGridItem : InfinityGridItem
{
    private ElementCellData blockData;

    private BattleDlg dlg;

    /// <summary>
    /// 그리드에서 조작할 컴포넌트들을 이름으로 관리.
    /// </summary>
    public enum ModeElementPart
    {
        ModeElement_Sprite_Element,
        ModeElement_Icon_Class,
        ModeElement_Label_ElementStageNum,
        ModeElement_Label_ClassTerm,
        ModeElement_Button_ElementStageOpen,
        ModeElement_Button_ElementStageLock,
        ModeElement_Object_ElementStageOpen,
        ModeElement_Object_ElementStageLock,
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        // Looks up the parts named by ModeElementPart so the Set calls below can address them by
        // enum.
        GetComponents<ModeElementPart>();
    }

    protected override void BindButtonEvents()
    {
        base.BindButtonEvents();

        SetButton<UIButton>(ModeElementPart.ModeElement_Button_ElementStageOpen, OnClickElementStageOpen);
        SetButton<UIButton>(ModeElementPart.ModeElement_Button_ElementStageLock, OnClickElementStageLock);
    }

    public override void SetGridData(params object[] obj)
    {
        base.SetGridData(obj);

        // The cell data is read from index 1. If that element is another type, the cast gives null
        // and SetComponent draws nothing.
        blockData = obj[1] as ElementCellData;

        SetComponent();
    }

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if (blockData == null)
        {
            return;
        }

        SetComponent();
    }

    /// <summary>
    /// 그리드 셋업
    /// 데이터를 넘겨주면 데이터에 해당하는 체련에 맞는 데이터 표기.
    /// </summary>
    void SetComponent()
    {
        if (blockData == null)
        {
            return;
        }

        if (dlg == null)
        {
            // The dialog is looked up once and cached. Until this has run, both button handlers do
            // nothing.
            dlg = UiHelper.GetDlg<BattleDlg>();
        }

        var itemData = blockData.data;
        SetLabel(ModeElementPart.ModeElement_Label_ElementStageNum, string.Format("{0}", itemData.Power));

        // Speed keys the element table. The last of its entries gives the companion whose element
        // and class are shown.
        ClassLevelTable stageModeClassData = ElementTable.Instance.Get(itemData.Speed);
        var stageModeClass = stageModeClassData.Entries[stageModeClassData.EntryCount - 1];
        var stageModeSheetData = CompanionTable.Instance.GetById(stageModeClass.index);
        SetSprite(ModeElementPart.ModeElement_Sprite_Element, Companion.GetElementIconPath(stageModeSheetData.Element));
        SetSprite(ModeElementPart.ModeElement_Icon_Class, Companion.GetClassIconPath(stageModeSheetData.ClassType));
        SetLabel(ModeElementPart.ModeElement_Label_ClassTerm, Companion.GetClassText(stageModeSheetData.ClassType));

        // Exactly one of the open and lock objects is shown, depending on this flag.
        bool isOpen = UserData2.Instance.isOpen(ContentCategory.Element, itemData.Id);
        SetObject(ModeElementPart.ModeElement_Object_ElementStageOpen, isOpen);
        SetObject(ModeElementPart.ModeElement_Object_ElementStageLock, !isOpen);
    }

    void OnClickElementStageOpen()
    {
        // Unity's bool check treats a destroyed dialog as absent too.
        if (dlg)
        {
            dlg.EnterMode(ContentCategory.Element, blockData.data.Id);
        }
    }

    void OnClickElementStageLock()
    {
        if (dlg)
        {
            // The locked button calls EnterMode with the same arguments as the open one.
            dlg.EnterMode(ContentCategory.Element, blockData.data.Id);
        }
    }

}
