/// <summary>
/// Shows one page of up to ten navigation quests, each in a fixed slot of controls, and opens a
/// quest's details when its slot's button is clicked. Awake registers the controls named by
/// QuestTreeElement and wires the ten slot buttons. RefreshQuests(page) then loads that page's
/// quest group into questList and sets each slot's name, status objects and icon from the player's
/// navigation quest progress. The click handlers read the same questList, so slot n opens the quest
/// at list position n-1 from the latest refresh, through a NavigationQuestDlg that is looked up
/// once and then reused.
/// </summary>
public class DAPUINavigationQuestTree : UIForm
{
    /// <summary>
    /// Keys for every control, in nine groups of ten slots with implicit values counting up from 0.
    /// Code reaches slot i of a group by adding i to the value of the group's first member, so
    /// members must keep this order, with no gaps and no explicit values. For example,
    /// Icon_QuestOpen1 is 0, Icon_QuestComplete1 is 20, Label_QuestName1 is 30 and Object_Complete1
    /// is 80.
    /// </summary>
    public enum QuestTreeElement
    {
        NavigationQuestTree_Icon_QuestOpen1,
        NavigationQuestTree_Icon_QuestOpen2,
        NavigationQuestTree_Icon_QuestOpen3,
        NavigationQuestTree_Icon_QuestOpen4,
        NavigationQuestTree_Icon_QuestOpen5,
        NavigationQuestTree_Icon_QuestOpen6,
        NavigationQuestTree_Icon_QuestOpen7,
        NavigationQuestTree_Icon_QuestOpen8,
        NavigationQuestTree_Icon_QuestOpen9,
        NavigationQuestTree_Icon_QuestOpen10,

        NavigationQuestTree_Icon_QuestNotOpen1,
        NavigationQuestTree_Icon_QuestNotOpen2,
        NavigationQuestTree_Icon_QuestNotOpen3,
        NavigationQuestTree_Icon_QuestNotOpen4,
        NavigationQuestTree_Icon_QuestNotOpen5,
        NavigationQuestTree_Icon_QuestNotOpen6,
        NavigationQuestTree_Icon_QuestNotOpen7,
        NavigationQuestTree_Icon_QuestNotOpen8,
        NavigationQuestTree_Icon_QuestNotOpen9,
        NavigationQuestTree_Icon_QuestNotOpen10,

        NavigationQuestTree_Icon_QuestComplete1,
        NavigationQuestTree_Icon_QuestComplete2,
        NavigationQuestTree_Icon_QuestComplete3,
        NavigationQuestTree_Icon_QuestComplete4,
        NavigationQuestTree_Icon_QuestComplete5,
        NavigationQuestTree_Icon_QuestComplete6,
        NavigationQuestTree_Icon_QuestComplete7,
        NavigationQuestTree_Icon_QuestComplete8,
        NavigationQuestTree_Icon_QuestComplete9,
        NavigationQuestTree_Icon_QuestComplete10,

        NavigationQuestTree_Label_QuestName1,
        NavigationQuestTree_Label_QuestName2,
        NavigationQuestTree_Label_QuestName3,
        NavigationQuestTree_Label_QuestName4,
        NavigationQuestTree_Label_QuestName5,
        NavigationQuestTree_Label_QuestName6,
        NavigationQuestTree_Label_QuestName7,
        NavigationQuestTree_Label_QuestName8,
        NavigationQuestTree_Label_QuestName9,
        NavigationQuestTree_Label_QuestName10,

        NavigationQuestTree_Button_Quest1,
        NavigationQuestTree_Button_Quest2,
        NavigationQuestTree_Button_Quest3,
        NavigationQuestTree_Button_Quest4,
        NavigationQuestTree_Button_Quest5,
        NavigationQuestTree_Button_Quest6,
        NavigationQuestTree_Button_Quest7,
        NavigationQuestTree_Button_Quest8,
        NavigationQuestTree_Button_Quest9,
        NavigationQuestTree_Button_Quest10,

        NavigationQuestTree_Object_NewQuest1,
        NavigationQuestTree_Object_NewQuest2,
        NavigationQuestTree_Object_NewQuest3,
        NavigationQuestTree_Object_NewQuest4,
        NavigationQuestTree_Object_NewQuest5,
        NavigationQuestTree_Object_NewQuest6,
        NavigationQuestTree_Object_NewQuest7,
        NavigationQuestTree_Object_NewQuest8,
        NavigationQuestTree_Object_NewQuest9,
        NavigationQuestTree_Object_NewQuest10,

        NavigationQuestTree_Object_Open1,
        NavigationQuestTree_Object_Open2,
        NavigationQuestTree_Object_Open3,
        NavigationQuestTree_Object_Open4,
        NavigationQuestTree_Object_Open5,
        NavigationQuestTree_Object_Open6,
        NavigationQuestTree_Object_Open7,
        NavigationQuestTree_Object_Open8,
        NavigationQuestTree_Object_Open9,
        NavigationQuestTree_Object_Open10,

        NavigationQuestTree_Object_NotOpen1,
        NavigationQuestTree_Object_NotOpen2,
        NavigationQuestTree_Object_NotOpen3,
        NavigationQuestTree_Object_NotOpen4,
        NavigationQuestTree_Object_NotOpen5,
        NavigationQuestTree_Object_NotOpen6,
        NavigationQuestTree_Object_NotOpen7,
        NavigationQuestTree_Object_NotOpen8,
        NavigationQuestTree_Object_NotOpen9,
        NavigationQuestTree_Object_NotOpen10,

        NavigationQuestTree_Object_Complete1,
        NavigationQuestTree_Object_Complete2,
        NavigationQuestTree_Object_Complete3,
        NavigationQuestTree_Object_Complete4,
        NavigationQuestTree_Object_Complete5,
        NavigationQuestTree_Object_Complete6,
        NavigationQuestTree_Object_Complete7,
        NavigationQuestTree_Object_Complete8,
        NavigationQuestTree_Object_Complete9,
        NavigationQuestTree_Object_Complete10,
    }
    /// <summary>
    /// Quest details dialog, found on the first click and reused after that.
    /// </summary>
    private NavigationQuestDlg questDlg = null;
    /// <summary>
    /// True when the page shown comes before the player's current navigation quest step, so every
    /// slot is drawn as complete whatever the player's per-quest records say.
    /// </summary>
    private bool isAllComplete = false;
    /// <summary>
    /// Quests of the page last passed to RefreshQuests, in slot order. It stays empty until the
    /// first refresh, so until then every click handler's count check fails and clicks do nothing.
    /// </summary>
    private System.Collections.Generic.List<QuestData> questList = new System.Collections.Generic.List<QuestData>();
        
    public override void BindComponents()
    {
        base.BindComponents();
            
        // Registers the controls for the QuestTreeElement members, the same keys later passed to
        // the label, sprite, object and button calls.
        this.RegisterControls<QuestTreeElement>();
    }
        
    public override void BindButtonEvents()
    {
        base.BindButtonEvents();
            
        // Button n is bound to OnClickQuestn, which opens the quest at list position n-1.
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest1, new EventDelegate.ButtonClickDelegate(this.OnClickQuest1));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest2, new EventDelegate.ButtonClickDelegate(this.OnClickQuest2));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest3, new EventDelegate.ButtonClickDelegate(this.OnClickQuest3));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest4, new EventDelegate.ButtonClickDelegate(this.OnClickQuest4));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest5, new EventDelegate.ButtonClickDelegate(this.OnClickQuest5));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest6, new EventDelegate.ButtonClickDelegate(this.OnClickQuest6));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest7, new EventDelegate.ButtonClickDelegate(this.OnClickQuest7));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest8, new EventDelegate.ButtonClickDelegate(this.OnClickQuest8));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest9, new EventDelegate.ButtonClickDelegate(this.OnClickQuest9));
        this.AddClickHandler<UIButton>(QuestTreeElement.NavigationQuestTree_Button_Quest10, new EventDelegate.ButtonClickDelegate(this.OnClickQuest10));
    }
        
    public override void Awake()
    {
        // Controls are registered and buttons wired before the grid refresh and the form
        // initialization run.
        BindComponents();
            
        BindButtonEvents();
            
        RefreshGrid();
            
        InitializeForm();
    }
        
    /// <summary>
    /// Fills all ten slots for the quest group numbered page. For each slot it sets the name label,
    /// shows exactly one of the Complete, Open or NotOpen objects, and puts the quest's icon sprite
    /// on the icon of that state's group.
    /// </summary>
    public void RefreshQuests(int page)
    {
        // Start values only; the loop reassigns each key for every slot.
        QuestTreeElement tempImageKey = QuestTreeElement.NavigationQuestTree_Icon_QuestOpen1;
        QuestTreeElement tempLabelKey = QuestTreeElement.NavigationQuestTree_Label_QuestName1;
        QuestTreeElement tempNewQuestKey = QuestTreeElement.NavigationQuestTree_Object_NewQuest1;
        QuestTreeElement tempOpenKey = QuestTreeElement.NavigationQuestTree_Object_Open1;
        QuestTreeElement tempNotOpenKey = QuestTreeElement.NavigationQuestTree_Object_NotOpen1;
        QuestTreeElement tempCompleteKey = QuestTreeElement.NavigationQuestTree_Object_Complete1;

        questList = Singleton<QuestTable>.Instance.GetByGroup(page);
        System.Collections.Generic.List<NavigationQuest> tempNavigationQuestList = Singleton<UserData2>.Instance.GetNavigationQuests();
        QuestData questData = null;
        NavigationQuest navigationQuest = null;
        // Pages earlier than the player's step count as finished. With a step of 3, pages 0, 1 and
        // 2 are drawn all complete, while page 3 and later pages use the per-quest records.
        isAllComplete = page < Singleton<UserData2>.Instance.GetNavigationQuestStep();
        for (int i = 0; i < 10; ++i)
        {
            // Enum.GetValues returns the members sorted by value, and the values run from 0 to 89
            // without gaps, so position group-start + i is the member for slot i+1. For example, i
            // = 4 gives position 34, which is Label_QuestName5.
            tempLabelKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Label_QuestName1 + i);
            tempNewQuestKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Object_NewQuest1 + i);
            tempOpenKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Object_Open1 + i);
            tempNotOpenKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Object_NotOpen1 + i);
            tempCompleteKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Object_Complete1 + i);
            
            // Slot i shows list item i. The displayed name comes from the ClassTable record keyed
            // by the quest's Tier, not from the quest data itself.
            questData = questList[i];
            ClassRecord tempNavigationQuestExcel = Singleton<ClassTable>.Instance.GetRecord(questData.Tier);
            
            this.SetLabelText(tempLabelKey, tempNavigationQuestExcel.Name);

            // Pages before the current step skip the progress lookup. Only the Complete object is
            // shown, and only the Complete-group icon gets the quest's sprite.
            if (isAllComplete)
            {
                this.SetObjectActive(tempNewQuestKey, false);
                this.SetObjectActive(tempOpenKey, false);
                this.SetObjectActive(tempNotOpenKey, false);
                this.SetObjectActive(tempCompleteKey, true);
                
                tempImageKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Icon_QuestComplete1 + i);
                this.SetSprite(tempImageKey, questData.IconName);
            }
            else
            {
                // Matches the player's navigation quests by index. List.Find returns null when no
                // record matches, and that case is drawn as not yet open.
                navigationQuest = tempNavigationQuestList.Find((quest) => quest.QuestInfo.index == questData.QuestIndex);
                bool hasQuest = navigationQuest != null;
                // The new-quest marker is hidden in every case. Of the other three objects exactly
                // one becomes active, and the hasQuest checks short-circuit so that IsComplete is
                // never called on a null record.
                this.SetObjectActive(tempNewQuestKey, false);
                this.SetObjectActive(tempOpenKey, hasQuest && !navigationQuest.IsComplete());
                this.SetObjectActive(tempNotOpenKey, !hasQuest);
                this.SetObjectActive(tempCompleteKey, hasQuest && navigationQuest.IsComplete());


                // The sprite goes only to the icon of the active state's group. The other two
                // icons for this slot keep whatever sprite they already had.
                if (hasQuest)
                {
                    if (navigationQuest.IsComplete())
                    {
                        tempImageKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Icon_QuestComplete1 + i);
                        this.SetSprite(tempImageKey, questData.IconName);
                    }
                    else
                    {
                        tempImageKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Icon_QuestOpen1 + i);
                        this.SetSprite(tempImageKey, questData.IconName);
                    }
                }
                else
                {
                    tempImageKey = (QuestTreeElement)System.Enum.GetValues(typeof(QuestTreeElement)).GetValue((int)QuestTreeElement.NavigationQuestTree_Icon_QuestNotOpen1 + i);
                    this.SetSprite(tempImageKey, questData.IconName);
                }
            }
        }
    }
        
    /// <summary>
    /// Passes a quest index to the details dialog. The dialog is found through UiHelper on the
    /// first call and kept in questDlg for later calls.
    /// </summary>
    private void OpenQuest(int index)
    {
        if (null == questDlg)
        {
            questDlg = UiHelper.FindForm<NavigationQuestDlg>();
        }
            
        questDlg.OpenQuestInfo(index);
    }

    /// <summary>
    /// Opens the first slot's quest. The count check ignores the click when the list has no item
    /// for this slot, including before any refresh.
    /// </summary>
    private void OnClickQuest1()
    {
        if (questList.Count > 0)
        {
            this.OpenQuest(questList[0].QuestIndex);
        }
    }
    
    /// <summary>
    /// Same pattern for slot 2, which needs at least two quests in the list.
    /// </summary>
    private void OnClickQuest2()
    {
        if (questList.Count > 1)
        {
            this.OpenQuest(questList[1].QuestIndex);
        }
    }
    
    private void OnClickQuest3()
    {
        if (questList.Count > 2)
        {
            this.OpenQuest(questList[2].QuestIndex);
        }
    }
    
    private void OnClickQuest4()
    {
        if (questList.Count > 3)
        {
            this.OpenQuest(questList[3].QuestIndex);
        }
    }
    
    private void OnClickQuest5()
    {
        if (questList.Count > 4)
        {
            this.OpenQuest(questList[4].QuestIndex);
        }
    }
    
    /// <summary>
    /// Slot 6 reads list position 5 and needs at least six quests.
    /// </summary>
    private void OnClickQuest6()
    {
        if (questList.Count > 5)
        {
            this.OpenQuest(questList[5].QuestIndex);
        }
    }

    private void OnClickQuest7()
    {
        if (questList.Count > 6)
        {
            this.OpenQuest(questList[6].QuestIndex);
        }
    }

    private void OnClickQuest8()
    {
        if (questList.Count > 7)
        {
            this.OpenQuest(questList[7].QuestIndex);
        }
    }

    private void OnClickQuest9()
    {
        if (questList.Count > 8)
        {
            this.OpenQuest(questList[8].QuestIndex);
        }
    }

    /// <summary>
    /// Last slot: it reads list position 9, so it needs at least ten quests in the list.
    /// </summary>
    private void OnClickQuest10()
    {
        if (questList.Count > 9)
        {
            this.OpenQuest(questList[9].QuestIndex);
        }
    }
}
