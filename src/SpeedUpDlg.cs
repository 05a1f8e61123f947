/*
 * Runs a dialog where the player spends speed-up items against one running chest or making timer.
 * SetTimerSlot stores the slot in currentSlot, fills the header and builds the grid of matching
 * items. Update, RequestItemUse, the confirm handler and ApplySpeedUp all read that field, so
 * SetTimerSlot must be called first. A grid row calls RequestItemUse, which sets selectedItemId
 * and useCount and opens the item-use panel. Confirm then checks for overshoot and hands the
 * request to ChestDlg or TownDlg.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;
public class SpeedUpDlg : UIForm
{
	private ScrollGrid.InfinityGrid grid;
	/// <summary>
	/// Set by RequestItemUse and read by the confirm handler and ApplySpeedUp, so together with
	/// useCount it describes the request last shown in the item-use panel.
	/// </summary>
	private int selectedItemId;
	private int useCount;
	private CraftingSlotData currentSlot;
	/// <summary>
	/// The same list instance is handed to grid.SetData, and RefreshGrid clears and refills it.
	/// </summary>
	private List<object> gridDataList = new List<object>();
	public enum SpeedUpDlgWidget
	{
		SpeedUpDlg,
		SpeedUp_Icon_TimerType,
		SpeedUp_Label_TimerNameString,
		SpeedUp_Label_TimerTimeLeft,
		SpeedUp_Button_Close,
		SpeedUp_Slider_TimerTimeLeft,
		SpeedUp_Grid_SpeedUp,
		SpeedUpDlg_Panel_SpeedUpItemUse,
		SpeedUpItemUse_Icon_SpeedUp,
		SpeedUpItemUse_Label_SpeedUpHaveNum,
		SpeedUpItemUse_Label_SpeedUpName,
		SpeedUpItemUse_Label_SpeedUpDesc,
		SpeedUpItemUse_Label_ItemUseNum,
		SpeedUpItemUse_Label_ReduceTime,
		SpeedUpItemUse_Button_Close,
		SpeedUpItemUse_Button_Cancel,
		SpeedUpItemUse_Button_Confirm,
	}

	public override void BindWidgets()
	{
		base.BindWidgets();
		RegisterWidgets<SpeedUpDlgWidget>();
		grid = GetWidget<ScrollGrid.InfinityGrid>(SpeedUpDlgWidget.SpeedUp_Grid_SpeedUp);
	}

	public override void RegisterButtonEvents()
	{
		base.RegisterButtonEvents();
		SetButtonEvent<UIButton>(SpeedUpDlgWidget.SpeedUp_Button_Close, delegate { Close(); });
		SetButtonEvent<UIButton>(SpeedUpDlgWidget.SpeedUpItemUse_Button_Close, delegate { OnItemUseCloseClicked(); });
		SetButtonEvent<UIButton>(SpeedUpDlgWidget.SpeedUpItemUse_Button_Cancel, delegate { OnItemUseCancelClicked(); });
		SetButtonEvent<UIButton>(SpeedUpDlgWidget.SpeedUpItemUse_Button_Confirm, delegate { OnItemUseConfirmClicked(); });
	}

	public override void SetupGrid()
	{
		base.SetupGrid();
		// Rows built from this template carry a SpeedUpGridItem, which receives its
		// SpeedUpGridData through SetGridData.
		grid.LayoutSettings.item.AddComponent<SpeedUpGridItem>();
		grid.LayoutSettings.item.SetActive(false);
		gridDataList.Clear();
		grid.SetData(gridDataList, grid.LayoutSettings.item);
	}

	/// <summary>
	/// Replays the scale tween if present and closes the item-use panel, so the next opening starts
	/// without the panel.
	/// </summary>
	public override void OnHide()
	{
		base.OnHide();
		TweenScale tween = base.GetComponent<TweenScale>();
		if (tween)
		{
			tween.ResetTween();
			tween.PlayTween();
		}
		ShowItemUsePanel(false);
	}

	/// <summary>
	/// Only the time label and slider are refreshed each frame, and only while a slot is set and
	/// its timer runs; the grid is not rebuilt here.
	/// </summary>
	public override void Update()
	{
		if (currentSlot == null)
		{
			return;
		}
		bool isRunning = Singleton<UserData2>.Instance.IsTimerRunning(currentSlot.Data.Source, currentSlot.Data.TargetType, currentSlot.Data.slot);
		if (!isRunning)
		{
			return;
		}
		UpdateTimerDisplay(currentSlot);
	}

	private void OnItemUseCloseClicked()
	{
		ShowItemUsePanel(false);
	}

	private void OnItemUseCancelClicked()
	{
		ShowItemUsePanel(false);
	}

	private void OnItemUseConfirmClicked()
	{
		// A timer that has already finished makes Confirm do nothing.
		System.TimeSpan remaining = UserData2.GetRemainingTime(currentSlot.Data.EndTime);
		if (remaining.TotalSeconds <= 0d)
		{
			return;
		}
		SpeedUpEntry entry = Singleton<ItemTable>.Instance.Get(selectedItemId);
		// Asks before wasting time. For example, with 3000 s left, ReduceMinutes 10 and useCount
		// 6, 10*60*6 = 3600 exceeds 3000, so a choice popup runs ApplySpeedUp only if accepted.
		if (remaining.TotalSeconds < entry.ReduceMinutes * 60f * useCount)
		{
			PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowChoice(PELRINEXPopupMessageManager.MessageType.SpeedUp_ExcessSpeedUp, delegate { ApplySpeedUp(); }, null);
			return;
		}
		ApplySpeedUp();
	}

	private void RefreshGrid(CraftingSlotData slotData)
	{
		// Rows are removed using the old list count before the list is cleared, so grid and list
		// stay in step.
		grid.RemoveItems(0, gridDataList.Count);
		gridDataList.Clear();
		// When the timer is not running, the list stays empty and the grid shows no rows.
		bool isRunning = Singleton<UserData2>.Instance.IsTimerRunning(slotData.Data.Source, slotData.Data.TargetType, slotData.Data.slot);
		if (isRunning)
		{
			SpeedUpEntry entry = null;
			var enumerator = Singleton<ItemTable>.Instance.GetAll().Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				entry = enumerator.Current as SpeedUpEntry;
				// Chest timers list only Chest-category entries and making timers list only
				// Making-category entries; any other source lists nothing.
				switch (slotData.Data.Source)
				{
				case CooldownSource.Chest:
					if (entry.Category != CostSource.Chest)
					{
						continue;
					}
					break;
				case CooldownSource.Making:
					if (entry.Category != CostSource.Making)
					{
						continue;
					}
					break;
				default:
					continue;
				}
				gridDataList.Add(new SpeedUpGridData(entry));
			}

		}
		grid.InsertItems(0, gridDataList);
		// The grid jumps to the first row only when there is at least one row.
		if (gridDataList.Count > 0)
		{
			grid.JumpToIndex(0);
		}
	}

	/// <summary>
	/// Chest slots refresh only while their timer runs. Other sources always update the display,
	/// and RefreshGrid then empties the grid itself if the timer has stopped.
	/// </summary>
	private void RefreshTimer(CraftingSlotData slotData)
	{
		CooldownSource source = slotData.Data.Source;
		if (source == CooldownSource.Chest)
		{
			RefreshChestTimer(slotData);
		}
		else
		{
			UpdateTimerDisplay(slotData);
			RefreshGrid(slotData);
		}
	}

	private void RefreshChestTimer(CraftingSlotData slotData)
	{
		bool isRunning = Singleton<UserData2>.Instance.IsTimerRunning(slotData.Data.Source, slotData.Data.TargetType, slotData.Data.slot);
		if (isRunning)
		{
			UpdateTimerDisplay(slotData);
			RefreshGrid(slotData);
		}
	}

	private void UpdateTimerDisplay(CraftingSlotData slotData)
	{
		System.TimeSpan remaining = UserData2.GetRemainingTime(slotData.Data.EndTime);
		// Fraction elapsed. For example, TotalMinutes 60 with 900 s left gives 1 - 900/3600 =
		// 0.75.
		float progress = 1f - (float)remaining.TotalSeconds / (slotData.Data.TotalMinutes * 60f);
		SetLabel(SpeedUpDlgWidget.SpeedUp_Label_TimerTimeLeft, UiHelper.FormatTime(remaining));
		SetSlider(SpeedUpDlgWidget.SpeedUp_Slider_TimerTimeLeft, progress);
	}

	private void ShowItemUsePanel(bool show)
	{
		SetWidgetActive(SpeedUpDlgWidget.SpeedUpDlg_Panel_SpeedUpItemUse, show);
	}

	/// <summary>
	/// Fills the confirm panel: name from ClassTable by Grade, description from ItemDescTable by
	/// GroupId, and total reduction as ReduceMinutes*count, e.g. 10*3 = 30 minutes.
	/// </summary>
	private void SetItemUseInfo(SpeedUpEntry entry, int count)
	{
		ClassRecord nameRecord = Singleton<ClassTable>.Instance.GetData(entry.Grade);
		UpgradeDescription descRecord = Singleton<ItemDescTable>.Instance.GetData(entry.GroupId);
		SetIcon(SpeedUpDlgWidget.SpeedUpItemUse_Icon_SpeedUp, entry.Description);
		SetLabel(SpeedUpDlgWidget.SpeedUpItemUse_Label_SpeedUpName, nameRecord.Text);
		SetLabel(SpeedUpDlgWidget.SpeedUpItemUse_Label_SpeedUpDesc, descRecord.Text);
		SetLabel(SpeedUpDlgWidget.SpeedUpItemUse_Label_SpeedUpHaveNum, string.Format("{0}", Singleton<UserData2>.Instance.GetItemCount(entry.ItemId)));
		SetLabel(SpeedUpDlgWidget.SpeedUpItemUse_Label_ItemUseNum, string.Format("{0}", count));
		SetLabel(SpeedUpDlgWidget.SpeedUpItemUse_Label_ReduceTime, UiHelper.FormatMinutesAsTime(entry.ReduceMinutes * count));
	}

	/// <summary>
	/// count is used only when useMax is false; with useMax the count is derived from the remaining
	/// time and capped by ownership.
	/// </summary>
	public void RequestItemUse(SpeedUpEntry entry, bool useMax, int count)
	{
		selectedItemId = entry.ItemId;
		if (useMax)
		{
			System.TimeSpan remaining = UserData2.GetRemainingTime(currentSlot.Data.EndTime);
			// Items needed to cover the rest, rounded up. For example, 3001 s left with
			// ReduceMinutes 10 gives ceil(5.0017) = 6.
			useCount = UnityEngine.Mathf.CeilToInt((float)remaining.TotalSeconds / (entry.ReduceMinutes * 60f));
			int ownedCount = Singleton<UserData2>.Instance.GetOwnedCount(RewardType.SpeedUp, entry.ItemId);
			if (remaining.TotalSeconds <= 0d || useCount == 0)
			{
				UiHelper.ShowToast("[Test Message]\n남은 시간은 차감 할 수 없습니다", null);
				return;
			}
			if (ownedCount == 0)
			{
				PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Lack_SpeedUp, null);
				return;
			}
			// Owning fewer than needed caps the count, e.g. 6 needed and 3 owned gives 3.
			useCount = UnityEngine.Mathf.Min(useCount, ownedCount);
		}
		else
		{
			System.TimeSpan remaining = UserData2.GetRemainingTime(currentSlot.Data.EndTime);
			int ownedCount = Singleton<UserData2>.Instance.GetOwnedCount(RewardType.SpeedUp, entry.ItemId);
			if (remaining.TotalSeconds <= 0d)
			{
				UiHelper.ShowToast("[Test Message]\n남은 시간은 차감 할 수 없습니다", null);
				return;
			}
			if (ownedCount == 0)
			{
				PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Lack_SpeedUp, null);
				return;
			}
			// The count is taken as passed; the grid's Use button passes 1.
			useCount = count;
		}
		ShowItemUsePanel(true);
		SetItemUseInfo(entry, useCount);
	}

	/// <summary>
	/// Entry point for showing a timer; it must run before any other method that reads currentSlot.
	/// </summary>
	public void SetTimerSlot(CraftingSlotData slotData)
	{
		currentSlot = slotData;
		// The header icon comes from timerInfo.Name, and the name text comes from ClassTable
		// looked up by timerInfo.Delay.
		TimerInfo timerInfo = UiHelper.GetContentTrigger(slotData);
		ClassRecord nameRecord = Singleton<ClassTable>.Instance.GetData(timerInfo.Delay);
		SetIcon(SpeedUpDlgWidget.SpeedUp_Icon_TimerType, timerInfo.Name);
		SetLabel(SpeedUpDlgWidget.SpeedUp_Label_TimerNameString, nameRecord.Text);
		RefreshTimer(slotData);
		ShowItemUsePanel(false);
	}

	/// <summary>
	/// Routes the request by source: chest timers go to ChestDlg, and making timers with Rune or
	/// Companion targets both go to TownDlg.RequestMakingSpeedUp. Any unmapped source or target is
	/// reported to ErrorProcessManager under EnumSetting and nothing is applied.
	/// </summary>
	private void ApplySpeedUp()
	{
		int targetType = currentSlot.Data.TargetType;
		switch (currentSlot.Data.Source)
		{
		case CooldownSource.Chest:
			ChestDlg chestDlg = UiHelper.FindDialog<ChestDlg>();
			chestDlg.RequestSpeedUp(currentSlot, selectedItemId, useCount);
			break;
		case CooldownSource.Making:
			ConversionTarget target = (ConversionTarget)targetType;
			switch (target)
			{
			case ConversionTarget.Rune:
				TownDlg runeTownDlg = UiHelper.FindDialog<TownDlg>();
				runeTownDlg.RequestMakingSpeedUp(currentSlot, selectedItemId, useCount);
				break;
			case ConversionTarget.Companion:
				TownDlg companionTownDlg = UiHelper.FindDialog<TownDlg>();
				companionTownDlg.RequestMakingSpeedUp(currentSlot, selectedItemId, useCount);
				break;
			default:
				string message = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", target.GetType().Name, target);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				break;
			}
			break;
		default:
			string errorMessage = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", currentSlot.Data.Source.GetType().Name, currentSlot.Data.Source);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorMessage, 1);
			break;
		}
	}
}
