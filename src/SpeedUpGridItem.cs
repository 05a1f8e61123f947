/*
 * Drives one row of the speed-up grid. Each row shows an entry's icon, name and description, plus
 * either the owned count or, for money-only entries, the money cost. Its buttons forward to the
 * open SpeedUpDlg, which is found on first refresh and then cached.
 */
using UnityEngine;
public class SpeedUpGridItem : InfinityGridItem
{
	private SpeedUpGridData gridData;
	private SpeedUpDlg speedUpDlg;
	public enum SpeedUpGridItemWidget
	{
		SpeedUp_Icon_SpeedUp,
		SpeedUp_Label_SpeedUpName,
		SpeedUp_Label_SpeedUpDesc,
		SpeedUp_Label_SpeedUpHaveNum,
		SpeedUp_Label_MOConsumeValue,
		SpeedUp_Button_Use,
		SpeedUp_Button_MaxUse,
		SpeedUp_Button_MOUse,
		SpeedUp_Object_SpeedUpItem,
		SpeedUp_Object_MoneyOnly,
	}

	protected override void InitWidgets()
	{
		base.InitWidgets();
		RegisterWidgets<SpeedUpGridItemWidget>();
	}

	protected override void RegisterButtonEvents()
	{
		base.RegisterButtonEvents();
		SetButtonEvent<UIButton>(SpeedUpGridItemWidget.SpeedUp_Button_Use, delegate() { OnUseClicked(); });
		SetButtonEvent<UIButton>(SpeedUpGridItemWidget.SpeedUp_Button_MaxUse, delegate() { OnMaxUseClicked(); });
		SetButtonEvent<UIButton>(SpeedUpGridItemWidget.SpeedUp_Button_MOUse, delegate() { OnMoneyOnlyUseClicked(); });
	}

	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		// Row data is read from the second array element. Anything else casts to null, and
		// RefreshItem then leaves the row unchanged.
		gridData = obj[1] as SpeedUpGridData;
		RefreshItem();
	}

	public override void UpdateGridItem()
	{
		base.UpdateGridItem();
	}

	private void RefreshItem()
	{
		if (gridData == null)
		{
			return;
		}
		if (speedUpDlg == null)
		{
			speedUpDlg = UiHelper.FindDialog<SpeedUpDlg>();
		}
		SpeedUpEntry entry = gridData.data;
		SetIcon(SpeedUpGridItemWidget.SpeedUp_Icon_SpeedUp, entry.Description);
		ClassRecord nameRecord = Singleton<ClassTable>.Instance.GetData(entry.Grade);
		SetLabel(SpeedUpGridItemWidget.SpeedUp_Label_SpeedUpName, nameRecord.Text);
		UpgradeDescription descRecord = Singleton<ItemDescTable>.Instance.GetData(entry.GroupId);
		SetLabel(SpeedUpGridItemWidget.SpeedUp_Label_SpeedUpDesc, descRecord.Text);
		// Exactly one of the two objects is active: the item block for normal entries, the money
		// block for MoneyOnly.
		SetWidgetActive(SpeedUpGridItemWidget.SpeedUp_Object_SpeedUpItem, entry.Category != CostSource.MoneyOnly);
		SetWidgetActive(SpeedUpGridItemWidget.SpeedUp_Object_MoneyOnly, entry.Category == CostSource.MoneyOnly);
		if (entry.Category != CostSource.MoneyOnly)
		{
			SetLabel(SpeedUpGridItemWidget.SpeedUp_Label_SpeedUpHaveNum, string.Format("{0}", Singleton<UserData2>.Instance.GetOwnedCount(RewardType.SpeedUp, entry.ItemId)));
		}
		else
		{
			// The cost is the first reward's SecondaryId, shown with group separators, e.g. 12500
			// as "12,500".
			ItemMatcher cost = entry.Rewards[0];
			SetLabel(SpeedUpGridItemWidget.SpeedUp_Label_MOConsumeValue, string.Format("{0:n0}", cost.SecondaryId));
		}
	}

	private void OnUseClicked()
	{
		speedUpDlg.RequestItemUse(gridData.data, false, 1);
	}

	private void OnMaxUseClicked()
	{
		// The 0 is ignored because useMax makes the dialog compute the count itself.
		speedUpDlg.RequestItemUse(gridData.data, true, 0);
	}

	private void OnMoneyOnlyUseClicked()
	{
		// The money-only button only shows a popup and spends nothing.
		UiHelper.ShowDevelopingPopup();
	}
}
