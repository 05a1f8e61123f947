/*
 * Turns a battle result JSON into local state and UI. ApplyResult clears the previous result,
 * records the chosen mode and index, parses the reward lists from the "data" object, and hands
 * experience, unlocks, chests and other sections to the UserData2 singleton. It then reads
 * "winner" to pick the victory or defeat panel. The public reward lists and the victory flag keep
 * the last result until the next ApplyResult, ResetRewards or singleton destruction, so code
 * reading them sees the most recent result.
 */
using System;
using System.Collections.Generic;
using Json;
using PELRINEX.Libs;

public class BattleRewardManager : PELRINEXMonoSingleton<BattleRewardManager>
{
    /// <summary>
    /// Mode category of the last applied result; ShowVictory and ShowDefeat switch on it, and
    /// ResetRewards returns it to None.
    /// </summary>
    public ContentCategory selectModeCommonType { get; private set; }
    public int selectIndex { get; private set; } = 0;

    /// <summary>
    /// Filled by ParseGains with one entry per element of the matching "gains" array, in array
    /// order.
    /// </summary>
    public List<RewardEntry> Rewards = new List<BattleRewardManager.RewardEntry>();
    public List<RewardEntry> FirstClearRewards = new List<BattleRewardManager.RewardEntry>();
    public List<RewardEntry> RandomRewards = new List<BattleRewardManager.RewardEntry>();

    public bool isVictory { get; private set; } = false;
    /// <summary>
    /// Set only when a result carries isDayOfWeekReward; ResetRewards does not touch it, so a
    /// result without that key keeps the earlier value.
    /// </summary>
    public bool isDayOfWeekReward { get; private set; }

    protected override void OnSingletonDestroy()
    {
        ResetRewards();
    }

    /// <summary>
    /// One granted item: Type, Index and Value come from the gain's "type", "idx" and "value"
    /// fields, all read as integers.
    /// </summary>
    public class RewardEntry
    {
        public RewardType Type;
        public int Index;
        public int Value;
    }

    /// <summary>
    /// Runs at the start of each ApplyResult and on singleton destruction, so the lists never mix
    /// entries from two results.
    /// </summary>
    public void ResetRewards()
    {
        Rewards.Clear();
        FirstClearRewards.Clear();
        RandomRewards.Clear();
        selectModeCommonType = ContentCategory.None;
        selectIndex = 0;

        isVictory = false;
    }

    /// <summary>
    /// The reset and the mode fields come first because ShowVictory and ShowDefeat, called last,
    /// read selectModeCommonType. Victory is decided only by winner's value being the string "1",
    /// so "0", "2" or "true" all count as defeat.
    /// </summary>
    public void ApplyResult(JSONNode resultData, ContentCategory modeType, int index)
    {
        ResetRewards();
        selectModeCommonType = modeType;
        selectIndex = index;
        // Every section is looked up first and then applied only when present, so a result missing
        // a section leaves that part of the user data unchanged.
        JSONNode data = resultData["data"];
        JSONNode playerExp = data["PlayerExp"];
        JSONNode reward = data["Reward"];
        JSONNode firstClear = data["FistClear"];
        JSONNode randomReward = data["RandomReward"];
        JSONNode chest = data["Chest"];
        JSONNode modeOpen = data["ModeOpen"];
        JSONNode attraction = data["Attraction"];
        JSONNode openContents = data["OpenContents"];
        JSONNode adventure = data["Adventure"];
        JSONNode building = data["Building"];
        JSONNode dayOfWeekReward = data["isDayOfWeekReward"];

        if (playerExp != null)
        {
            ApplyPlayerExp(playerExp);
        }
        // A ModeOpen whose info holds the literal text "null" is skipped; otherwise info is read
        // as an array of {type, idx} pairs, and each pair goes to UnlockContent.
        if (modeOpen != null && !modeOpen["info"].Value.Equals("null"))
        {
            ContentCategory type;
            int idx;

            JSONNode lockList = modeOpen["info"].AsArray;
            for (int i = 0; i < lockList.Count; i++)
            {
                type = (ContentCategory)lockList[i]["type"].AsInt;
                idx = lockList[i]["idx"].AsInt;

                Singleton<UserData2>.Instance.UnlockContent(type, idx);
            }
        }
        if (reward != null)
        {
            ParseGains(ref Rewards, reward["gains"].AsArray);
        }
        if (firstClear != null)
        {
            ParseGains(ref FirstClearRewards, firstClear["gains"].AsArray);
        }
        // As with ModeOpen, a RandomReward whose value is the text "null" adds no entries.
        if (randomReward != null && !randomReward.Value.Equals("null"))
        {
            ParseGains(ref RandomRewards, randomReward["gains"].AsArray);
        }
        if (chest != null)
        {
            ApplyChests(chest.AsArray);
        }
        if (attraction != null)
        {
            Singleton<UserData2>.Instance.ApplyAttraction(attraction);
        }
        if (openContents != null)
        {
            Singleton<UserData2>.Instance.ApplyOpenContents(openContents);
        }
        if (adventure != null)
        {
            Singleton<UserData2>.Instance.ApplyAdventure(adventure);
        }
        if (building != null)
        {
            Singleton<UserData2>.Instance.ApplyBuilding(building);
        }
        if (dayOfWeekReward != null)
        {
            isDayOfWeekReward = dayOfWeekReward.AsBool;
        }
        // change and winner sit at the top level of resultData, not inside data.
        JSONNode change = resultData["change"];
        JSONNode winner = resultData["winner"];
        if (change != null)
        {
            Singleton<UserData2>.Instance.ApplyChange(change);
        }
        isVictory = winner.Value.Equals("1");
        if (isVictory)
        {
            Singleton<UserData2>.Instance.SetModeCleared(modeType, index);
            ShowVictory();
        }
        else
        {
            ShowDefeat();
        }
    }

    private void ApplyPlayerExp(JSONNode playerExp)
    {
        Singleton<UserData2>.Instance.ApplyPlayerExp(playerExp);
    }

    /// <summary>
    /// Appends rather than replaces, so the list holds only this result's gains because ApplyResult
    /// resets first. An empty gains array adds nothing.
    /// </summary>
    private void ParseGains(ref List<RewardEntry> rewardList, JsonArray gains)
    {
        RewardEntry entry = null;
        for (int i = 0; i < gains.Count; i++)
        {
            entry = new RewardEntry();
            entry.Type = (RewardType)gains[i]["type"].AsInt;
            entry.Index = gains[i]["idx"].AsInt;
            entry.Value = gains[i]["value"].AsInt;
            rewardList.Add(entry);
        }
    }

    /// <summary>
    /// Each element maps a chest slot to a chest idx; for example, {slot: 2, idx: 15} calls
    /// SetChest(2, 15).
    /// </summary>
    private void ApplyChests(JsonArray chests)
    {
        for (int i = 0; i < chests.Count; i++)
        {
            int index = chests[i]["slot"].AsInt;
            int chestIndex = chests[i]["idx"].AsInt;
            Singleton<UserData2>.Instance.SetChest(index, chestIndex);
        }
    }

    /// <summary>
    /// Story, Element, AncientGod, Event and SubStory all open the same story victory panel. Any
    /// other category, including None, shows no panel and is reported to ErrorProcessManager as an
    /// EnumSetting error naming the enum type and value.
    /// </summary>
    private void ShowVictory()
    {
        BattlePlayDlg battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();

        switch (selectModeCommonType)
        {
            case ContentCategory.Story:
                battlePlayDlg.SetStoryVictoryPanelActive(true);
                break;
            case ContentCategory.Element:
                battlePlayDlg.SetStoryVictoryPanelActive(true);
                break;
            case ContentCategory.AncientGod:
                battlePlayDlg.SetStoryVictoryPanelActive(true);
                break;
            case ContentCategory.Event:
                battlePlayDlg.SetStoryVictoryPanelActive(true);
                break;
            case ContentCategory.SubStory:
                battlePlayDlg.SetStoryVictoryPanelActive(true);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", selectModeCommonType.GetType().Name, selectModeCommonType);
                ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }

    /// <summary>
    /// Mirrors ShowVictory with the defeat panel and the same error path for unlisted categories.
    /// </summary>
    private void ShowDefeat()
    {
        BattlePlayDlg battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();

        switch (selectModeCommonType)
        {
            case ContentCategory.Story:
                battlePlayDlg.SetStoryDefeatPanelActive(true);
                break;
            case ContentCategory.Element:
                battlePlayDlg.SetStoryDefeatPanelActive(true);
                break;
            case ContentCategory.AncientGod:
                battlePlayDlg.SetStoryDefeatPanelActive(true);
                break;
            case ContentCategory.Event:
                battlePlayDlg.SetStoryDefeatPanelActive(true);
                break;
            case ContentCategory.SubStory:
                battlePlayDlg.SetStoryDefeatPanelActive(true);
                break;
            default:
                string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", selectModeCommonType.GetType().Name, selectModeCommonType);
                ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                break;
        }
    }
}
