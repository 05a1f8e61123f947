/*
 * Runs the navigation quest dialog, which switches between a quest tree for one group and a
 * scrollable list of all groups, and shows a detail panel for one quest. On open, ShowDefaultView
 * hides the detail panel and loads the tree of the player's current group. The group button swaps
 * to the list, and a list item calls SelectGroup back to load that group's tree.
 * selectedGroupIndex is shared by both views, and the instantiated tree is held in questTreeForm
 * until the next load or OnHide destroys it. OpenQuestInfo fills the detail panel from the quest
 * tables and the player's progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavigationQuestDlg : UIForm {
    public enum NavigationQuestControl : int {
        NavigationQuestDlg,
        NavigationQuest_Button_Close,
        NavigationQuest_Button_QuestGroup,
        NavigationQuest_Label_QTGroupIndex,
        NavigationQuest_Label_QTGroupName,
        NavigationQuest_Grid_QuestGroup,
        NavigationQuest_Object_QuestTree,
        NavigationQuest_Object_QuestGroup,
        NavigationQuest_Scroll_QuestTree,
        NavigationQuest_Panel_QuestInfo,
        NavigationQuest_Icon_QIR1Gain1,
        NavigationQuest_Icon_QIR2Gain1,
        NavigationQuest_Icon_QIR2Gain2,
        NavigationQuest_Label_QIQuestName,
        NavigationQuest_Label_QIQuestDesc,
        NavigationQuest_Label_QIR1GainValue1,
        NavigationQuest_Label_QIR2GainValue1,
        NavigationQuest_Label_QIR2GainValue2,
        NavigationQuest_Label_QuestProgress,
        NavigationQuest_Button_NOConfirm,
        NavigationQuest_Button_QPMove,
        NavigationQuest_Button_QPConfirm,
        NavigationQuest_Button_CompleteConfirm,
        NavigationQuest_Slider_QuestProgress,
        NavigationQuest_Object_QIReward1,
        NavigationQuest_Object_QIReward2,
        NavigationQuest_Object_NotOpen,
        NavigationQuest_Object_QuestProgress,
        NavigationQuest_Object_Complete,
    }

    private enum ViewType : int {
        Tree,
        Group,
    }

    private ScrollGrid.InfinityGrid questGroupGrid;
    private NavigationQuestDlg.ViewType currentViewType;
    /// <summary>
    /// Group shown in tree view; the group list also scrolls to it when rebuilt.
    /// </summary>
    private int selectedGroupIndex;
    /// <summary>
    /// Component on the instantiated tree prefab; its GameObject is destroyed before another tree
    /// is loaded and when the dialog hides.
    /// </summary>
    private UIForm questTreeForm;
    /// <summary>
    /// Backing list for the grid, holding QuestGroupItemData wrappers; its current count tells
    /// RefreshGroupList how many grid rows to remove.
    /// </summary>
    private System.Collections.Generic.List<object> groupItemList = new System.Collections.Generic.List<object>();

    public override void InitializeControls() {
        base.InitializeControls();

        this.RegisterControls<NavigationQuestControl>();

        questGroupGrid = this.GetControl<ScrollGrid.InfinityGrid>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Grid_QuestGroup);
    }

    public override void BindButtons() {
        base.BindButtons();

        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_Close, new EventDelegate.ButtonClickDelegate(Close));
        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_QuestGroup, new EventDelegate.ButtonClickDelegate(OnClickQuestGroup));
        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_NOConfirm, new EventDelegate.ButtonClickDelegate(OnClickNotOpenConfirm));
        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_QPMove, new EventDelegate.ButtonClickDelegate(OnClickMove));
        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_QPConfirm, new EventDelegate.ButtonClickDelegate(OnClickProgressConfirm));
        this.AddClickHandler<UIButton>(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Button_CompleteConfirm, new EventDelegate.ButtonClickDelegate(OnClickCompleteConfirm));
    }

    public override void RefreshGrid() {
        base.RefreshGrid();

        // The template row gets the item script and is hidden, and the grid is bound to the empty
        // list, which RefreshGroupList fills when the group view opens.
        questGroupGrid.LayoutSettings.item.AddComponent<NavigationQuestGroupGridItem>();
        questGroupGrid.LayoutSettings.item.SetActive(false);

        groupItemList.Clear();
        questGroupGrid.SetData(groupItemList, questGroupGrid.LayoutSettings.item);
    }

    public override void ShowDefaultView() {
        base.ShowDefaultView();

        // Hides the detail panel first so a reopened dialog does not start with a previous quest's
        // details showing.
        ShowQuestInfo(false);

        InitializeView();
    }

    public override void OnHide() {
        base.OnHide();

        // Destroys the instantiated tree on hide; the next ShowDefaultView loads a new copy.
        DestroyQuestTree();
    }

    private void OnClickQuestGroup() {
        ChangeView(ViewType.Group);
    }

    private void OnClickNotOpenConfirm() {
        ShowQuestInfo(false);
    }

    private void OnClickMove() {
        UiHelper.MoveToQuest();
    }

    private void OnClickProgressConfirm() {
        ShowQuestInfo(false);
    }

    private void OnClickCompleteConfirm() {
        ShowQuestInfo(false);
        // A finished quest whose reward is still unclaimed is claimed through the complete dialog.
        if (Singleton<UserData2>.Instance.GetNavigationQuests().Exists(x => x.AreConditionsMet() && !x.IsRewarded()))
            UiHelper.OpenForm<NavigationQuestCompleteDlg>();
    }

    private void InitializeView() {
        // Starts from the player's current group, so the tree and a later list jump both begin
        // there.
        selectedGroupIndex = Singleton<UserData2>.Instance.GetCurrentQuestGroup();

        ChangeView(ViewType.Tree);
    }

    /// <summary>
    /// Activates one of the tree and group-list objects and hides the other, then fills the one
    /// shown: the tree reloads its prefab and title, the list rebuilds from the group table. A
    /// value with no case is reported as an enum setting error and no content is loaded.
    /// </summary>
    private void ChangeView(NavigationQuestDlg.ViewType viewType) {
        currentViewType = viewType;

        SetControlActive(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Object_QuestTree, viewType == ViewType.Tree);
        SetControlActive(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Object_QuestGroup, viewType == ViewType.Group);

        switch (viewType) {
        case ViewType.Tree:
            LoadQuestTree(selectedGroupIndex);
            RefreshGroupTitle(selectedGroupIndex);
            break;
        case ViewType.Group:
            RefreshGroupList();
            break;
        default:
            string msg = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", viewType.GetType().Name, viewType);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, msg, 1);
            break;
        }
    }

    private void RefreshGroupTitle(int groupIndex) {
        // The title pairs the numeric group index with name text looked up in ClassTable by the
        // group's Category.
        QuestGroupData ngData = Singleton<QuestGroupTable>.Instance.Get(groupIndex);

        SetLabelText(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Label_QTGroupIndex, string.Format("{0}", groupIndex));
        ClassRecord questData = Singleton<ClassTable>.Instance.Get(ngData.Category);
        SetLabelText(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Label_QTGroupName, questData.Text);
    }

    private void RefreshGroupList() {
        // InfinityGrid 갯수 재설정
        questGroupGrid.RemoveItems(0, groupItemList.Count);

        // resfresh list
        groupItemList.Clear();
        // Every entry of the group table becomes one list row, in the table's enumeration order;
        // the as cast yields null for any value that is not QuestGroupData.
        var itNQG = Singleton<QuestGroupTable>.Instance.GetAll().Values.GetEnumerator();
        while (itNQG.MoveNext()) {
            var tmpNQG = itNQG.Current as QuestGroupData;

            groupItemList.Add(new NavigationQuestGroupGridItem.QuestGroupItemData(tmpNQG));
        }

        questGroupGrid.InsertItems(0, groupItemList);

        // Treats group indexes as starting at 1, so group 3 scrolls to row 2; an index of 0 or
        // less jumps to the first row.
        if (selectedGroupIndex > 0) {
            questGroupGrid.JumpToIndex(selectedGroupIndex - 1);
        }
        else {
            questGroupGrid.JumpToIndex(0);
        }

    }

    public void OpenQuestInfo(int questId) {
        // Shows the panel before filling it; RefreshQuestInfo only sets its contents.
        ShowQuestInfo(true);

        RefreshQuestInfo(questId);
    }

    /// <summary>
    /// Called by a group list item's click; storing the index first makes ChangeView load that
    /// group's tree and title.
    /// </summary>
    public void SelectGroup(int groupIndex) {
        selectedGroupIndex = groupIndex;

        ChangeView(ViewType.Tree);
    }

    private void LoadQuestTree(int groupIndex) {
        // Destroys any previous tree first, so only one tree copy is ever under the scroll view.
        DestroyQuestTree();

        QuestGroupData ngData = Singleton<QuestGroupTable>.Instance.Get(groupIndex);

        // The prefab path comes from the group's Label.
        string assetName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.NavigationQuestTree, ngData.Label);
        GameObject referenceObj = UiHelper.LoadAsset<GameObject>(assetName);
        GameObject questTreeObject = UnityEngine.Object.Instantiate<GameObject>(referenceObj);

        UIScrollView ngScroll = this.GetControl<UIScrollView>(NavigationQuestControl.NavigationQuest_Scroll_QuestTree);
        // Passing false keeps the clone's local transform values instead of preserving its world
        // position.
        questTreeObject.transform.SetParent(ngScroll.transform, false);
        questTreeObject.transform.localScale = Vector3.one;

        // Gives the whole cloned hierarchy the scroll view's layer, not just its root.
        TransformHelper.SetLayerRecursively(questTreeObject.transform, FindControl(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Scroll_QuestTree).gameObject.layer);

        // 위치 조정
        BoxCollider ngCollider = questTreeObject.GetComponent<BoxCollider>();
        var ngScrollViewSize = ngScroll.panel.GetViewSize();

        UnityEngine.Vector3 bag = questTreeObject.transform.localPosition;
        // Shifts the tree by half the difference between its collider width and the view width;
        // e.g. a 2000-wide collider in a 1000-wide view gives x = 500, and a narrower tree gives a
        // negative x.
        bag.x = (ngCollider.size.x - ngScrollViewSize.x) * 0.5f;
        questTreeObject.transform.localPosition = bag;

        // Reset after the content is moved so scrolling starts from the scroll view's reset
        // position.
        ngScroll.ResetPosition();

        // DAPUI 클래스 attach
        DAPUINavigationQuestTree ngAttach = questTreeObject.GetComponent<DAPUINavigationQuestTree>();
        // Uses the tree script the prefab already carries and adds one only when it is missing,
        // then fills it with this group's quests.
        if (ngAttach == null) {
            ngAttach = questTreeObject.AddComponent<DAPUINavigationQuestTree>();
        }
        ngAttach.RefreshQuests(ngData.GroupIndex);

        // Kept so DestroyQuestTree can remove this clone later.
        questTreeForm = ngAttach;

    }

    private void DestroyQuestTree() {
        // Checking both the reference and its GameObject makes a second call, or a call after
        // Unity destroyed the object, do nothing.
        if (questTreeForm != null && questTreeForm.gameObject != null) {
            GameObject.Destroy(questTreeForm.gameObject);
            questTreeForm = null;
        }
    }

    private void ShowQuestInfo(bool show) {
        SetControlActive(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Panel_QuestInfo, show);
    }

    private void RefreshQuestInfo(int questId) {
        // The quest name is looked up in ClassTable by the quest's Tier, and the description in
        // ItemDescTable by its Duration field.
        QuestData ngNQT = Singleton<QuestTable>.Instance.FindEntry(questId);
        ClassRecord questData = Singleton<ClassTable>.Instance.Get(ngNQT.Tier);

        SetLabelText(NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Label_QIQuestName, questData.Text);

        UpgradeDescription ngText = Singleton<ItemDescTable>.Instance.Get(ngNQT.Duration);
        SetLabelText(NavigationQuestControl.NavigationQuest_Label_QIQuestDesc, ngText.Text);

        NavigationQuestControl obj_rewardContainer = NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Object_QIReward1;
        NavigationQuestControl iconGain = NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Icon_QIR1Gain1;
        NavigationQuestControl labelGainValue = NavigationQuestDlg.NavigationQuestControl.NavigationQuest_Label_QIR1GainValue1;
        ItemMatcher ngAssetData = null;
        bool isActive = false;

        // Two reward layouts exist, and only the one matching RewardCount is shown; e.g.
        // RewardCount 2 with two rewards shows QIReward2 and fills QIR2Gain1 and QIR2Gain2, while
        // QIReward1 is hidden.
        for (int i = 0; i < 2; i++) {
            obj_rewardContainer = UiHelper.ParseEnum<NavigationQuestDlg.NavigationQuestControl>(string.Format("NavigationQuest_Object_QIReward{0}", i + 1));
            isActive = (i + 1) == ngNQT.RewardCount;
            SetControlActive(obj_rewardContainer, isActive);
            if (isActive) {
                for (int j = 0; j < ngNQT.Rewards.Count; j++) {
                    ngAssetData = ngNQT.Rewards[j];

                    // Control ids are built as names from the layout and reward positions and
                    // parsed into the enum.
                    iconGain = UiHelper.ParseEnum<NavigationQuestDlg.NavigationQuestControl>(string.Format("NavigationQuest_Icon_QIR{0}Gain{1}", i + 1, j + 1));
                    labelGainValue = UiHelper.ParseEnum<NavigationQuestDlg.NavigationQuestControl>(string.Format("NavigationQuest_Label_QIR{0}GainValue{1}", i + 1, j + 1));
                    SetSpriteName(iconGain, UiHelper.GetItemIconName(ngAssetData.ItemKind, ngAssetData.Id));
                    // SecondaryId is shown as the amount, e.g. 5 becomes "x5".
                    SetLabelText(labelGainValue, string.Format("x{0}", ngAssetData.SecondaryId));
                }
            }
        }

        // 퀘스트
        var ngProgress = Singleton<UserData2>.Instance.GetNavigationQuest(questId);
        int currentGroup = Singleton<UserData2>.Instance.GetCurrentQuestGroup();
        bool isProgress = ngProgress != null;
        // A quest of a stage below the current group counts as complete even without a progress
        // entry; e.g. stage 2 with current group 3 is complete. Otherwise an entry means in
        // progress unless it reports complete, and no entry means not open.
        bool isComplete = ngNQT.Stage < currentGroup || ngProgress != null && ngProgress.IsComplete();

        // The three flags make exactly one state object active.
        SetControlActive(NavigationQuestControl.NavigationQuest_Object_NotOpen, !isProgress && !isComplete);
        SetControlActive(NavigationQuestControl.NavigationQuest_Object_QuestProgress, isProgress && !isComplete);
        SetControlActive(NavigationQuestControl.NavigationQuest_Object_Complete, isComplete);

        if (isProgress && !isComplete) {
            // Only the first condition drives the bar; its maxValue is the target, e.g. 3 of 10
            // shows "3/10" and fills the slider to 0.3. A zero target gives a non-finite slider
            // value.
            int curValue = ngProgress.Conditions[0].curValue;
            int maxValue = ngProgress.Conditions[0].maxValue;
            SetLabelText(NavigationQuestControl.NavigationQuest_Label_QuestProgress, string.Format("{0}/{1}", curValue, maxValue));
            SetSliderValue(NavigationQuestControl.NavigationQuest_Slider_QuestProgress, (float)curValue / (float)maxValue);
        }
    }
}
