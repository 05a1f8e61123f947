/*
 * Drives a top bar form: it registers the GnbElement widgets, binds their buttons and, on each
 * frame while visible, refreshes the chest badge and stamina countdown from the UserData2
 * singleton. Other code pushes currency, level, stamina, icon and quest values in through the
 * public setters and refresh methods. A timer panel lists the cooldown slots of every
 * CooldownSource in an InfinityGrid. SetupGrid binds the shared timerItems list as the grid's
 * data. timerPanelState records whether that panel is open, so RefreshTimerCount rebuilds the list
 * only while it is shown.
 */
using System;
using System.Collections.Generic;
using ScrollGrid;
using UnityEngine;

public class GNBDlg : UIForm
{
	/// <summary>
	/// Keys passed to RegisterElements, GetElement and the SetElement helpers; each member is used
	/// to look up one widget of the form.
	/// </summary>
	public enum GnbElement
	{
		GNBDlg = 0,
		GNB_Icon_MasterIcon = 1,
		GNB_Icon_Chest = 2,
		GNB_Label_MasterLevel = 3,
		GNB_Label_UserName = 4,
		GNB_Label_StaminaTime = 5,
		GNB_Label_Stamina = 6,
		GNB_Label_RubyValue = 7,
		GNB_Label_DiamondValue = 8,
		GNB_Label_ChatMessage = 9,
		GNB_Label_ChestOpenTimeLeft = 10,
		GNB_Label_NavigationQuestName = 11,
		GNB_Label_NewNavigationQuestName = 12,
		GNB_Label_TimerNum = 13,
		GNB_Button_Setting = 14,
		GNB_Button_Chest = 15,
		GNB_Button_Timer = 16,
		GNB_Button_Chatting = 17,
		GNB_Button_NavigationQuest = 18,
		GNB_Slider_PlayerExp = 19,
		GNB_Object_ChestNotOpen = 20,
		GNB_Object_ChestOpening = 21,
		GNB_Object_ChestComplete = 22,
		GNB_Object_NavigationQuest = 23,
		GNB_Object_NavigationQuestNew = 24,
		GNB_Object_NavigationQuestComplete = 25,
		GNB_Panel_Timer = 26,
		GNB_Button_TimerClose = 27,
		GNB_Grid_Timer = 28,
		GNB_Object_ShowTimer = 29,
		GNB_Object_NoTimer = 30,
	}

	/// <summary>
	/// Unfold means the timer panel is shown; only OpenTimerPanel and CloseTimerPanel change it.
	/// </summary>
	private enum PanelState
	{
		Unfold = 0,
		Fold = 1
	}

	private InfinityGrid timerGrid;

	/// <summary>
	/// Holds TimerItem objects; the same list is handed to the grid in SetupGrid and is cleared and
	/// refilled by RefreshTimerList.
	/// </summary>
	private List<object> timerItems = new List<object>();

	private PanelState timerPanelState = PanelState.Fold;

	public override void OnInit()
	{
		base.OnInit();
		RegisterElements<GnbElement>();
		// The grid is looked up only after RegisterElements has registered the GnbElement keys.
		timerGrid = GetElement<InfinityGrid>(GnbElement.GNB_Grid_Timer);
	}

	public override void OnBindEvents()
	{
		base.OnBindEvents();
		BindButton<UIButton>(GnbElement.GNB_Button_Setting, new EventDelegate.ButtonClickDelegate(OnSettingClick));
		BindButton<UIButton>(GnbElement.GNB_Button_Chest, new EventDelegate.ButtonClickDelegate(OnChestClick));
		BindButton<UIButton>(GnbElement.GNB_Button_Timer, new EventDelegate.ButtonClickDelegate(OnTimerClick));
		BindButton<UIButton>(GnbElement.GNB_Button_Chatting, new EventDelegate.ButtonClickDelegate(OnChattingClick));
		BindButton<UIButton>(GnbElement.GNB_Button_NavigationQuest, new EventDelegate.ButtonClickDelegate(OnNavigationQuestClick));
		BindButton<UIButton>(GnbElement.GNB_Button_TimerClose, new EventDelegate.ButtonClickDelegate(OnTimerCloseClick));
	}

	public override void Update()
	{
		// A hidden form skips all per-frame work.
		if (!Visible)
		{
			return;
		}
		RefreshChest();
		// A zero staminaLastFillTime skips the countdown entirely, so the label keeps whatever
		// state it last had.
		if (Singleton<UserData2>.Instance.staminaLastFillTime != 0L)
		{
			Singleton<UserData2>.Instance.UpdateStamina();
			TimeSpan timeSpan = UserData2.GetRemainingTime(Singleton<UserData2>.Instance.staminaLastFillTime);
			SetElementActive(GnbElement.GNB_Label_StaminaTime, timeSpan.TotalMilliseconds > 0.0);
			if (timeSpan.TotalMilliseconds > 0.0)
			{
				// Only the Minutes and Seconds parts are printed, so 125 seconds shows "02:05" and
				// 1 h 2 min 5 s also shows "02:05".
				SetElementText(GnbElement.GNB_Label_StaminaTime, $"{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}");
			}
		}
	}

	public override void SetupGrid()
	{
		base.SetupGrid();
		// A GNBTimerGridItem is added to the template item once, and the template is hidden
		// because the grid builds items from it.
		if (timerGrid.LayoutSettings.item.GetComponent<GNBTimerGridItem>() == null)
		{
			timerGrid.LayoutSettings.item.AddComponent<GNBTimerGridItem>();
		}
		timerGrid.LayoutSettings.item.SetActive(value: false);
		timerItems.Clear();
		timerGrid.SetData(timerItems, timerGrid.LayoutSettings.item);
	}

	/// <summary>
	/// The panel is closed first, so RefreshTimerCount then sees Fold and updates only the count
	/// label.
	/// </summary>
	public override void OnRefresh()
	{
		base.OnRefresh();
		CloseTimerPanel();
		RefreshTimerCount();
		SetRubyValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Ruby));
		SetDiamondValue(Singleton<UserData2>.Instance.GetCurrency(CurrencyKind.Diamond));
		SetChatMessage(string.Empty);
	}

	private void OnSettingClick()
	{
		UiHelper.OpenForm<SettingDlg>();
	}

	private void OnChestClick()
	{
		UiHelper.OpenForm<ChestDlg>();
	}

	private void OnTimerClick()
	{
		OpenTimerPanel();
	}

	private void OnChattingClick()
	{
		UiHelper.ShowDevelopingPopup();
	}

	private void OnNavigationQuestClick()
	{
		UiHelper.OpenForm<NavigationQuestDlg>();
	}

	private void OnTimerCloseClick()
	{
		CloseTimerPanel();
	}

	private void ShowTimerPanel(bool show)
	{
		SetElementActive(GnbElement.GNB_Panel_Timer, show);
	}

	private void OpenTimerPanel()
	{
		ShowTimerPanel(show: true);
		RefreshTimerList();
		timerPanelState = PanelState.Unfold;
	}

	private void CloseTimerPanel()
	{
		ShowTimerPanel(show: false);
		timerPanelState = PanelState.Fold;
	}

	/// <summary>
	/// Rebuilds the grid from scratch: it collects one TimerItem per cooldown slot across all
	/// CooldownSource values, in enum order.
	/// </summary>
	private void RefreshTimerList()
	{
		// The old items are removed from the grid using the old count, before the list is cleared
		// and that count drops to zero.
		timerGrid.RemoveItems(0, timerItems.Count);
		timerItems.Clear();
		Array values = Enum.GetValues(typeof(CooldownSource));
		List<CraftingSlotData> list = null;
		for (int i = 0; i < values.Length; i++)
		{
			list = Singleton<UserData2>.Instance.GetCooldownSlots((CooldownSource)values.GetValue(i));
			// A source with a null or empty slot list adds nothing.
			if (list != null && list.Count != 0)
			{
				for (int j = 0; j < list.Count; j++)
				{
					timerItems.Add(new TimerItem(list[j]));
				}
			}
		}
		// Exactly one of ShowTimer and NoTimer is shown, based on whether any slot was found.
		SetElementActive(GnbElement.GNB_Object_ShowTimer, timerItems.Count != 0);
		SetElementActive(GnbElement.GNB_Object_NoTimer, timerItems.Count == 0);
		if (timerItems.Count != 0)
		{
			timerGrid.InsertItems(0, timerItems);
			timerGrid.JumpToIndex(0);
		}
	}

	public void RefreshTimerCount()
	{
		if (timerPanelState == PanelState.Unfold)
		{
			RefreshTimerList();
		}
		int num = 0;
		// The number comes from GetTimerCount, not from timerItems, so it is set even while the
		// panel is folded.
		num += Singleton<UserData2>.Instance.GetTimerCount();
		SetElementText(GnbElement.GNB_Label_TimerNum, $"{num}");
	}

	/// <summary>
	/// Shows one chest state, by priority: a finished cooldown chest, else the first opening chest
	/// with its time left, else an unopened chest held in a slot. All three state objects are
	/// hidden first, so at most one ends up active.
	/// </summary>
	private void RefreshChest()
	{
		List<CraftingSlotData> list = Singleton<UserData2>.Instance.GetCooldownSlots(CooldownSource.Chest);
		SetElementActive(GnbElement.GNB_Icon_Chest, list != null && list.Count != 0);
		SetElementActive(GnbElement.GNB_Object_ChestNotOpen, false);
		SetElementActive(GnbElement.GNB_Object_ChestOpening, false);
		SetElementActive(GnbElement.GNB_Object_ChestComplete, false);
		if (list != null && list.Count != 0)
		{
			ChestInfo chestInfo = null;
			for (int i = 0; i < list.Count; i++)
			{
				TimeSpan timeSpan = UserData2.GetRemainingTime(list[i].Data.EndTime);
				// A slot counts as finished only when its remaining time is below zero: -1 ms is
				// complete, while exactly 0 ms is still opening.
				if (!(timeSpan.TotalMilliseconds < 0.0))
				{
					continue;
				}
				chestInfo = Singleton<ChestDataTable>.Instance.Get(list[i].Data.ChestId);
				SetElementActive(GnbElement.GNB_Object_ChestComplete, true);
				SetElementSprite(GnbElement.GNB_Icon_Chest, chestInfo.IconName);
				return;
			}
			// No slot has finished, so list[0] is shown as opening, even if another slot ends
			// sooner.
			chestInfo = Singleton<ChestDataTable>.Instance.Get(list[0].Data.ChestId);
			TimeSpan timeSpan2 = UserData2.GetRemainingTime(list[0].Data.EndTime);
			SetElementActive(GnbElement.GNB_Object_ChestOpening, true);
			SetElementSprite(GnbElement.GNB_Icon_Chest, chestInfo.IconName);
			SetElementText(GnbElement.GNB_Label_ChestOpenTimeLeft, UiHelper.FormatTimeSpan(timeSpan2));
		}
		else
		{
			LevelData levelData = Singleton<LevelTable>.Instance.Get(Singleton<UserData2>.Instance.userLevel);
			// Scans slots 0 to levelData.Gold - 1 and shows the first chest found. If none is
			// found, the icon stays hidden from the step above.
			for (int j = 0; j < levelData.Gold; j++)
			{
				if (Singleton<UserData2>.Instance.HasChestInSlot(j))
				{
					ChestInfo chestInfo2 = Singleton<ChestDataTable>.Instance.Get(Singleton<UserData2>.Instance.GetChestIdInSlot(j));
					SetElementActive(GnbElement.GNB_Object_ChestNotOpen, true);
					SetElementActive(GnbElement.GNB_Icon_Chest, true);
					SetElementSprite(GnbElement.GNB_Icon_Chest, chestInfo2.IconName);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Counts completed quests up to the first incomplete one, which becomes the quest to display.
	/// For example, with 3 quests in the chapter and the first two completed, num is 2 against a
	/// count of 3, so the third quest's class name is shown.
	/// </summary>
	public void RefreshNavigationQuest()
	{
		List<NavigationQuest> list = Singleton<UserData2>.Instance.GetNavigationQuests();
		NavigationQuest navigationQuest = null;
		int num = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsCompleted())
			{
				num++;
				continue;
			}
			navigationQuest = list[i];
			break;
		}
		int count = Singleton<QuestTable>.Instance.GetByGroup(Singleton<UserData2>.Instance.GetCurrentChapter()).Count;
		bool flag = num == count;
		// show is always false here, so the New object stays hidden and only
		// GNB_Label_NavigationQuestName is written.
		bool show = false;
		SetElementActive(GnbElement.GNB_Object_NavigationQuest, !show && !flag);
		SetElementActive(GnbElement.GNB_Object_NavigationQuestNew, show);
		SetElementActive(GnbElement.GNB_Object_NavigationQuestComplete, !show && flag);
		if (!flag)
		{
			// The label text comes from the ClassTable record for the quest's Tier, not from the
			// quest itself.
			QuestData questData = Singleton<QuestTable>.Instance.FindEntry(navigationQuest.Data.index);
			ClassRecord classRecord = Singleton<ClassTable>.Instance.Get(questData.Tier);
			if (show)
			{
				SetElementText(GnbElement.GNB_Label_NewNavigationQuestName, classRecord.Text);
			}
			else
			{
				SetElementText(GnbElement.GNB_Label_NavigationQuestName, classRecord.Text);
			}
		}
	}

	public void SetStamina(int stamina, int maxStamina)
	{
		SetElementText(GnbElement.GNB_Label_Stamina, $"{stamina}/{maxStamina}");
		// The countdown label is visible only while stamina is below the maximum.
		SetElementActive(GnbElement.GNB_Label_StaminaTime, stamina < maxStamina);
	}

	public void SetRubyValue(int ruby)
	{
		// n0 groups thousands in the current culture, e.g. 12345 becomes "12,345" in en-US.
		SetElementText(GnbElement.GNB_Label_RubyValue, $"{ruby:n0}");
	}

	public void SetDiamondValue(int diamond)
	{
		SetElementText(GnbElement.GNB_Label_DiamondValue, $"{diamond:n0}");
	}

	public void RefreshMasterLevel(int level, int exp)
	{
		UISlider uISlider = GetElement<UISlider>(GnbElement.GNB_Slider_PlayerExp);
		SetElementText(GnbElement.GNB_Label_MasterLevel, $"{level}");
		int count = Singleton<LevelTable>.Instance.GetAll().Count;
		// When level equals the number of level entries, the bar is shown full and no next-level
		// row is read.
		if (level == count)
		{
			uISlider.value = 1f;
			return;
		}
		LevelData levelData = Singleton<LevelTable>.Instance.Get(level + 1);
		// The fill is exp over the next level's PlayerExp, e.g. 50 / 200 gives 0.25.
		uISlider.value = (float)exp / (float)levelData.PlayerExp;
	}

	public void SetMasterIcon(int masterId)
	{
		MasterInfo masterInfo = Singleton<MasterTable>.Instance.Find(masterId);
		// The sprite name is taken from MasterInfo.Name.
		SetElementSprite(GnbElement.GNB_Icon_MasterIcon, masterInfo.Name);
	}

	public void SetChatMessage(string message)
	{
		SetElementText(GnbElement.GNB_Label_ChatMessage, message);
	}

	public void SetNavigationQuestButtonVisible(bool visible)
	{
		// Toggles the whole navigation quest button, independent of RefreshNavigationQuest's state
		// objects.
		SetElementActive(GnbElement.GNB_Button_NavigationQuest, visible);
	}
}
