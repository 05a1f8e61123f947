/*
 * Shows the completion popup for a navigation quest. On open it picks the first quest that meets
 * its conditions but has no reward yet, and fills the name, description and reward widgets from
 * the quest, class and item description tables. Confirming sends that quest index to the server.
 * On success the dialog closes, the returned changes and chest slots are applied to UserData2, and
 * the chest and GNB dialogs are refreshed, while a failed request is only logged.
 */
using Json;
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public class NavigationQuestCompleteDlg : UIForm
{
    public enum UiElement
    {  
        NavigationQuestComplete_Icon_R1Gain1,
        NavigationQuestComplete_Icon_R2Gain1,
        NavigationQuestComplete_Icon_R2Gain2,
        NavigationQuestComplete_Label_QuestName,
        NavigationQuestComplete_Label_QuestDesc,
        NavigationQuestComplete_Label_R1GainValue1,
        NavigationQuestComplete_Label_R2GainValue1,
        NavigationQuestComplete_Label_R2GainValue2,
        NavigationQuestComplete_Button_CompleteConfirm,
        NavigationQuestComplete_Object_Reward1,
        NavigationQuestComplete_Object_Reward2,
    }

    private int m_questIndex;

    public override void OnInit()
    {
        base.OnInit();

        // Binding by the UiElement names is what lets ShowQuestInfo address widgets by building
        // those names as strings.
        this.BindComponents<UiElement>();
    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();

        this.AddClickHandler<UIButton>(UiElement.NavigationQuestComplete_Button_CompleteConfirm,
            OnConfirmClicked);
    }

    public override void OnOpen()
    {
        base.OnOpen();

        TweenScale l_tweenScale_Start = GetComponent<TweenScale>();
        if (l_tweenScale_Start)
        {
            // Resetting before PlayForward replays the opening scale animation each time the form
            // opens.
            l_tweenScale_Start.ResetToBeginning();
            l_tweenScale_Start.PlayForward();
        }

        // If no quest qualifies, the index stays 0 and ShowQuestInfo is still called with it.
        m_questIndex = 0;
        List<NavigationQuest> lslist = Singleton<UserData2>.Instance.GetNavigationQuests();
        for (int i = 0; i < lslist.Count; i++)
        {
            if (lslist[i].AreConditionsMet() && !lslist[i].IsRewarded())
            {
                m_questIndex = lslist[i].Info.index;
                break;
            }
        }

        ShowQuestInfo(m_questIndex);
    }

    private void OnConfirmClicked()
    {
        // The index chosen in OnOpen is the request argument, so the server completes the quest
        // shown on screen.
        PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(
            PELRINEXNetworkManager_Old.RequestType.NavigationQuestComplete,
           OnCompleteSucceeded,
            OnCompleteFailed,
            new object[] { m_questIndex });
    }

    private void OnCompleteSucceeded(params object[] args)
    {
        Close();

        // args[0] is read as the response JSON text, and its change node is applied before any
        // chest slots are set.
        JSONNode l_jsonData = JsonParser.Parse(args[0] as string);

        Singleton<UserData2>.Instance.ApplyChanges(l_jsonData["change"]);

        // 첫번째 정보 전달. - 아이템 보상 루트박스 오픈 파싱.
        JSONNode l_jsonNodearray_reward = l_jsonData["reward"];
        JSONNode l_jsonChest = l_jsonData["Chest"].AsArray;

        // Each Chest entry writes its idx into the given slot. The chest dialog is shown and
        // refreshed only when at least one entry arrived.
        if(l_jsonChest.Count > 0)
        {
            for (int i = 0; i < l_jsonChest.Count; i++)
            {
                int li_slot = l_jsonChest[i]["slot"].AsInt;
                int li_chestidx = l_jsonChest[i]["idx"].AsInt;

                Singleton<UserData2>.Instance.SetChestSlot(li_slot, li_chestidx);
            }

            ChestDlg l_chestDlg = UiHelper.ShowUIForm<ChestDlg>();
            if (l_chestDlg.Visible)
                l_chestDlg.RefreshView();
        }

        GNBDlg l_gnbDlg = UiHelper.ShowUIForm<GNBDlg>();
        if (l_gnbDlg.Visible)
            l_gnbDlg.RefreshNavigationQuest();
    }

    private void OnCompleteFailed(params object[] args)
    {
        Debug.Log(args[0] as string);
    }

    // 정보 전달.
    private void ShowQuestInfo(int pi_nNavigationQuestIdx)
    {
        QuestData l_naviknowQuest = Singleton<QuestTable>.Instance.FindEntry(pi_nNavigationQuestIdx);
        // The quest's Tier keys the class table for the title, and its Duration keys the
        // description table.
        ClassRecord l_naviknow = Singleton<ClassTable>.Instance.FindEntry(l_naviknowQuest.Tier);
        SetLabelText(UiElement.NavigationQuestComplete_Label_QuestName, l_naviknow.Name);

        UpgradeDescription l_description = Singleton<ItemDescTable>.Instance.Get(l_naviknowQuest.Duration);
        SetLabelText(UiElement.NavigationQuestComplete_Label_QuestDesc, l_description.Name);

        // 보상 노출.
        UiElement l_OrbitComponent_Reward = UiElement.NavigationQuestComplete_Object_Reward1;
        UiElement l_OrbitComponent_RewardType = UiElement.NavigationQuestComplete_Icon_R1Gain1;
        UiElement l_OrbitComponent_RewardTypeValue = UiElement.NavigationQuestComplete_Label_R1GainValue1;
        ItemMatcher l_missionRewardContent = null;
        bool lb_reward = false;
        for (int i = 0; i < 2; i++)
        {
            l_OrbitComponent_Reward = UiHelper.ParseEnumOrDefault<UiElement>(string.Format("NavigationQuestComplete_Object_Reward{0}", i + 1));
            // Only the reward group whose number equals RewardCount is shown. With RewardCount 2,
            // Reward1 is hidden and Reward2 is filled from Rewards[0] and Rewards[1].
            lb_reward = i + 1 == l_naviknowQuest.RewardCount;
            SetComponentActive(l_OrbitComponent_Reward, lb_reward);

            if (lb_reward)
            {
                for (int j = 0; j < l_naviknowQuest.Rewards.Count; j++)
                {
                    // The enum declares only R1Gain1, R2Gain1 and R2Gain2. For the built icon and
                    // label names to exist, the reward count must not exceed the active group
                    // number.
                    l_missionRewardContent = l_naviknowQuest.Rewards[j];

                    // 아이콘.
                    l_OrbitComponent_RewardType = UiHelper.ParseEnumOrDefault<UiElement>(string.Format("NavigationQuestComplete_Icon_R{0}Gain{1}", i + 1, j + 1));
                    var l_uiSprite_Image = UiHelper.GetRewardValue(l_missionRewardContent.ItemKind, l_missionRewardContent.Id);
                    SetSprite(l_OrbitComponent_RewardType, l_uiSprite_Image);

                    // 숫자.
                    l_OrbitComponent_RewardTypeValue = UiHelper.ParseEnumOrDefault<UiElement>(string.Format("NavigationQuestComplete_Label_R{0}GainValue{1}", i + 1, j + 1));
                    // A SecondaryId of 5 shows as x5.
                    SetLabelText(l_OrbitComponent_RewardTypeValue, string.Format("x{0}", l_missionRewardContent.SecondaryId));
                }
            }
        }
    }
}
