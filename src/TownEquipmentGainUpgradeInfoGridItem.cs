/*
 * Fills one grid row with an equipment-gain tier. SetGridData takes the row's data from obj[1] and
 * renders it at once, showing either the able or the unable object. It then writes the level and
 * two stat values into the labels of that variant. Labels are chosen by building enum names from
 * "Able" or "Unable", so GainLabelKind member names must match those format strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TownEquipmentGainUpgradeInfoGridItem : InfinityGridItem
{
	public enum GainLabelKind
	{
		EquipmentGain_Label_BUSAbleLevel,
		EquipmentGain_Label_BUSUnableLevel,
		EquipmentGain_Label_BUSAble1DescText,
		EquipmentGain_Label_BUSAble2DescText,
		EquipmentGain_Label_BUSUnable1DescText,
		EquipmentGain_Label_BUSUnable2DescText,
		EquipmentGain_Object_BUSAble,
		EquipmentGain_Object_BUSUnable
	}

	protected override void Initialize()
	{
		base.Initialize();

		LoadTemplate<GainLabelKind>();
	}

	protected override void Uninitialize()
	{
		base.Uninitialize();
	}

	EquipmentGainInfo gainGridData;
	public override void SetGridData(object[] obj)
	{
		base.SetGridData(obj);
		// A non-EquipmentGainInfo entry casts to null, and GainUpgradeInfo then returns without
		// touching the labels.
		gainGridData = obj[1] as EquipmentGainInfo;

		GainUpgradeInfo();
	}

	public override void UpdateGridItem()
	{
		base.UpdateGridItem();
		if (gainGridData == null)
		{ return; }

	}
	TownDlg townDlg;
	private void GainUpgradeInfo()
	{
		if (gainGridData == null) { return; }
		if (townDlg == null) { townDlg = UiHelper.GetForm<TownDlg>(); }

		SetActive(GainLabelKind.EquipmentGain_Object_BUSAble, gainGridData.IsAble);
		SetActive(GainLabelKind.EquipmentGain_Object_BUSUnable, !gainGridData.IsAble);

		GainLabelKind
			level = GainLabelKind.EquipmentGain_Label_BUSAbleLevel,
			descText1 = GainLabelKind.EquipmentGain_Label_BUSAble1DescText,
			descText2 = GainLabelKind.EquipmentGain_Label_BUSAble2DescText;
		// For example, IsAble false gives "EquipmentGain_Label_BUSUnableLevel", the label under
		// the unable object.
		level = UiHelper.ParseEnum<GainLabelKind>(String.Format("EquipmentGain_Label_BUS{0}Level", (gainGridData.IsAble ? "Able" : "Unable")));
		descText1 = UiHelper.ParseEnum<GainLabelKind>(String.Format("EquipmentGain_Label_BUS{0}1DescText", (gainGridData.IsAble ? "Able" : "Unable")));
		descText2 = UiHelper.ParseEnum<GainLabelKind>(String.Format("EquipmentGain_Label_BUS{0}2DescText", (gainGridData.IsAble ? "Able" : "Unable")));

		SetText(level, String.Format("LV.{0}", gainGridData.data.Level));
		// Scans the first Limit stats. If several stats share a kind, the last one wins; if none
		// match, that label is not set here.
		for (int i = 0; i < gainGridData.data.Limit; i++)
		{
			if (gainGridData.data.Stats[i].Kind == BuildingStat.RoleStep)
			{
				SetText(descText1, String.Format("{0}", gainGridData.data.Stats[i].value));
			}
			else if (gainGridData.data.Stats[i].Kind == BuildingStat.EquipmentGainSlotNum)
			{
				SetText(descText2, String.Format("{0}", gainGridData.data.Stats[i].value));
			}
		}
	}
}
