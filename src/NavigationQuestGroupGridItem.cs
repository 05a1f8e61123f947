/*
 * Renders one row of the quest group list: the group image, a completed-of-total count, and one of
 * three state panels, and passes a click on to the dialog. SetGridData takes the row's
 * QuestGroupItemData from the grid's data array and redraws. The first redraw finds the open
 * NavigationQuestDlg, and a click calls its SelectGroup, which switches it to that group's tree.
 */
using UnityEngine;

public partial class NavigationQuestGroupGridItem : InfinityGridItem {
    public enum GroupItemControl : int {
        NavigationQuest_UI2DSprite_QGImage,
        NavigationQuest_Label_QGCompleteNum,
        NavigationQuest_Object_QuestGroupProgress,
        NavigationQuest_Label_QGPGroupIndex,
        NavigationQuest_Label_QGPGroupName,
        NavigationQuest_Object_QuestGroupComplete,
        NavigationQuest_Label_QGCGroupIndex,
        NavigationQuest_Label_QGCGroupName,
        NavigationQuest_Object_QuestGroupLock,
        NavigationQuest_Label_QGLGroupIndex,
        NavigationQuest_Label_QGLGroupName,
    }

    private QuestGroupItemData itemData;
    /// <summary>
    /// Cached dialog, looked up on the first RefreshItem; clicks before that find nothing to call.
    /// </summary>
    private NavigationQuestDlg navigationQuestDlg;

    protected override void InitializeItem() {
        base.InitializeItem();

        this.RegisterControls<NavigationQuestGroupGridItem.GroupItemControl>();

        #region click event regist
        // Listens on the row's own GameObject, so a tap anywhere on the row selects the group.
        UIEventListener.Get(this.gameObject).onClick += OnClickItem;
        #endregion
    }

    protected override void ReleaseItem() {
        base.ReleaseItem();
    }

    public override void SetGridData(object[] obj) {
        base.SetGridData(obj);

        // Element 1 holds the row data; any other type gives null, and RefreshItem then draws
        // nothing.
        itemData = obj[1] as QuestGroupItemData;

        RefreshItem();
    }

    public override void UpdateGridItem() {
        base.UpdateGridItem();

        if (itemData == null) return;
    }

    private void RefreshItem() {
        if (itemData == null) return;
        if (navigationQuestDlg == null) {
            navigationQuestDlg = UiHelper.FindDialog<NavigationQuestDlg>();
        }

        QuestGroupData ngData = itemData.data;
        ClassRecord questData = Singleton<ClassTable>.Instance.Get(ngData.Category);

        // The total number of quests in the group, used as the denominator.
        int totalQuestCount = Singleton<QuestTable>.Instance.GetByGroup(ngData.GroupIndex).Count;
        int curQGCurrentNum = 0;
        // For the current group, every complete entry in the player's navigation quest list is
        // counted; e.g. 4 complete of 6 shows "4/6". A group below the current one shows its full
        // total, e.g. "6/6".
        if (Singleton<UserData2>.Instance.GetCurrentQuestGroup() == ngData.GroupIndex) {
            var allQuestRow = Singleton<UserData2>.Instance.GetNavigationQuests();

            for (int i = 0; i < allQuestRow.Count; i++) {
                if (allQuestRow[i].IsComplete())
                    curQGCurrentNum++;
            }
        }
        else if (Singleton<UserData2>.Instance.GetCurrentQuestGroup() > ngData.GroupIndex) {
            curQGCurrentNum = totalQuestCount;
        }

        // Locked means a group index above the current group; in progress means the current group
        // with its count short of the total. With current group 3, group 5 is locked, group 3 at
        // 4/6 is in progress, and group 2 is complete.
        bool bIsLock = ngData.GroupIndex > Singleton<UserData2>.Instance.GetCurrentQuestGroup();
        bool bIsProgress = ngData.GroupIndex == Singleton<UserData2>.Instance.GetCurrentQuestGroup()
            && curQGCurrentNum != totalQuestCount ? true : false;

        string assetName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.NavigationQuestGroupImageName, ngData.Path);
        GetControl<UI2DSprite>(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_UI2DSprite_QGImage).sprite2D = UiHelper.LoadAsset<UnityEngine.Sprite>(assetName);

        SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGCompleteNum, string.Format("{0}/{1}", curQGCurrentNum, totalQuestCount));

        SetControlActive(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Object_QuestGroupProgress, bIsProgress);
        // Complete covers both earlier groups and a current group whose count has reached the
        // total.
        SetControlActive(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Object_QuestGroupComplete, bIsLock == false && bIsProgress == false);
        SetControlActive(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Object_QuestGroupLock, bIsLock);

        // Index and name are written only into the labels of the state panel that is active.
        if (bIsLock) {
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGLGroupIndex, string.Format("{0}", ngData.GroupIndex));
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGLGroupName, questData.Text);
        }
        else if (bIsProgress) {
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGPGroupIndex, string.Format("{0}", ngData.GroupIndex));
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGPGroupName, questData.Text);
        }
        else {
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGCGroupIndex, string.Format("{0}", ngData.GroupIndex));
            SetLabelText(NavigationQuestGroupGridItem.GroupItemControl.NavigationQuest_Label_QGCGroupName, questData.Text);
        }
    }

    private void OnClickItem(GameObject go) {
        // 마우스 클릭시 퀘스트 리스트 이동...
        if (navigationQuestDlg) {
            navigationQuestDlg.SelectGroup(itemData.data.GroupIndex);
        }
    }
}
