/*
 * Shows one companion entry in a collection list: its name, grade frame, element and class icons,
 * class text and thumbnail, plus a cover that is shown when the user's storage check for the card
 * fails. SetGridData takes the entry from slot 1 of the array and fills the UI, and UpdateGridItem
 * refills it. Clicking the cell hands the entry's data to the collection dialog, which is looked
 * up during the first fill.
 */
using UnityEngine;
public class CollectionListViewGridItem : InfinityGridItem
{
    /// <summary>
    /// Each member names a UI part that SetComponents binds and that the content setters below
    /// address.
    /// </summary>
    public enum ItemElement
    {
        Collection_Sprite_LVCoverDisable,
        Collection_Sprite_LVFrameGrade,
        Collection_Sprite_LVElement,
        Collection_Sprite_LVClass,
        Collection_UI2DSprite_LVThumbnail,

        Collection_Label_LVName,
        Collection_Label_LVClass,
    }

    //==========================================================//
    private CollectionGridItem mInfo;
    /// <summary>
    /// Filled on the first SetDataUI; if no dialog is found it stays null and clicks do nothing.
    /// </summary>
    private CollectionDlg mCollectionDlg = null;
    //==========================================================//
    public CollectionListViewGridItem() { }
    protected override void Initialize()
    {
        base.Initialize();
        SetComponents<ItemElement>();

        UIEventListener.Get(gameObject).onClick += OnClickListViewGridItem;
    }
    
    protected override void Release()
    {
        base.Release();
    }
    //==========================================================//
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // If slot 1 is not a CollectionGridItem, the cast yields null and SetDataUI returns before
        // touching the UI.
        mInfo = obj[1] as CollectionGridItem;
       
        SetDataUI();
    }
    public override void UpdateGridItem()
    {
        base.UpdateGridItem();
        if (mInfo == null) return;

        SetDataUI();
    }
    //==========================================================//
    void SetDataUI()
    {
        if(mInfo == null)
            return;

        if(mCollectionDlg == null)
            mCollectionDlg = UiHelper.FindDlg<CollectionDlg>();

        CompanionData2 data = mInfo.data;

        // The cover is active when the storage check returns false for this card id.
        SetActiveContent(ItemElement.Collection_Sprite_LVCoverDisable, !Singleton<UserData2>.Instance.IsCardDataStorageInYn(data.Id));

        ClassRecord cardData = Singleton<ClassTable>.Instance.GetCardData(data.Category);
        SetTextContent(ItemElement.Collection_Label_LVName, cardData.CardName);


        SetSpriteContent(ItemElement.Collection_Sprite_LVFrameGrade, Companion.GetGradeIconPath(data.Grade));
        SetSpriteContent(ItemElement.Collection_Sprite_LVElement, Companion.GetElementIconPath(data.Element));
        SetSpriteContent(ItemElement.Collection_Sprite_LVClass, Companion.GetClassIconPath(data.Class));
        SetTextContent(ItemElement.Collection_Label_LVClass, Companion.GetClassText(data.Class));

        string KeyValue = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, data.Thumbnail);

        UI2DSprite sprite_thumbnail =  GetComponentAt<UI2DSprite>(ItemElement.Collection_UI2DSprite_LVThumbnail);
        // The thumbnail key is first turned into a resource path, then loaded as a Sprite.
        sprite_thumbnail.sprite2D = UiHelper.LoadResource<Sprite>(KeyValue);
    }
    //==========================================================//
    void OnClickListViewGridItem(GameObject btnObj)
    {
        // Unity's object truth test, so a destroyed or missing dialog skips the selection.
        if (mCollectionDlg)
            mCollectionDlg.SetSelectedListViewItem(mInfo.data);
    }
}
