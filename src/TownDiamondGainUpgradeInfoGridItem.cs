using UnityEngine;

/// <summary>
/// @brief 보석 수집 업그레이드 레벨 정보 그리드 아이템.
/// </summary>
public class TownDiamondGainUpgradeInfoGridItem : InfinityGridItem
{
    /// <summary>
    /// @brief 보석 수집 업그레이드 레벨 정보 그리드 아이템 오브젝트 열거형.
    /// </summary>
    public enum DiamondGainUpgradeSlot
    {
        DiamondGain_Label_BUSAbleLevel, /// @brief 보석 수집 업그레이드 레벨.
        DiamondGain_Label_BUSUnableLevel, /// @brief 비활성 보석 수집 업그레이드 레벨.
        DiamondGain_Label_BUSAble1DescText, /// @brief 보석 수집 업그레이드 내용1.
        DiamondGain_Label_BUSAble2DescText, /// @brief 보석 수집 업그레이드 내용2.
        DiamondGain_Label_BUSUnable1DescText, /// @brief 비활성 보석 수집 업그레이드 내용1.
        DiamondGain_Label_BUSUnable2DescText, /// @brief 비활성 보석 수집 업그레이드 내용2.
        DiamondGain_Object_BUSAble, /// @brief 보석 수집 업그레이드.
        DiamondGain_Object_BUSUnable, /// @brief 비활성 보석 수집 업그레이드.
    }

    /// 컴페니온 보석 수집 업그레이드 정보
    private BuildingListItem info = null;

    /// 마을씬
    private TownDlg       townDlg = null;

    /// <summary>
    /// @brief 게임 오브젝트 초기화 함수 (GetComponent 등).
    /// </summary>
    protected override void InitItem()
    {
        base.InitItem();

        // 읽은 후에 초기화가 필요한 것들
        this.__InitSerializedField<DiamondGainUpgradeSlot>();
    }
    /// <summary>
    /// @brief 아이템 초기화.
    /// </summary>
    protected override void ResetItem()
    {
        base.ResetItem();
    }

    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // A payload that is not a BuildingListItem leaves info null and the row is left untouched.
        info = obj[1] as BuildingListItem;

        UpdateTextObject();
    }
    /// <summary>
    /// @brief UI갱신.
    /// </summary>
    public override void UpdateGridItem()
    {
        base.UpdateGridItem();
        // This refresh does not redraw the texts; only SetGridData fills them.
        if(info == null)
        {
            return;
        }
    }

    #region UI갱신

    /// <summary>
    /// @brief 문자열 오브젝트 갱신.
    /// </summary>
    private void UpdateTextObject()
    {
        if(info == null)
        {
            return;
        }

        if(townDlg == null)
        {
            townDlg = UiHelper.GetLowerDlg<TownDlg>();
        }

        // 트루/폴스 활성화
        this.SetActive   (DiamondGainUpgradeSlot.DiamondGain_Object_BUSAble, info.IsAble);
        this.SetActive   (DiamondGainUpgradeSlot.DiamondGain_Object_BUSUnable, info.IsAble == false);

        // 보석 수집 업그레이드 단계
        DiamondGainUpgradeSlot levelText    = DiamondGainUpgradeSlot.DiamondGain_Label_BUSAbleLevel;
        DiamondGainUpgradeSlot descText     = DiamondGainUpgradeSlot.DiamondGain_Label_BUSAble1DescText;
        DiamondGainUpgradeSlot desc2Text    = DiamondGainUpgradeSlot.DiamondGain_Label_BUSAble2DescText;
        // The three slots are found by enum name, so members must keep the
        // DiamondGain_Label_BUS{Able|Unable}{Level|1DescText|2DescText} pattern.
        levelText = UiHelper.GetEnum<DiamondGainUpgradeSlot>(string.Format("DiamondGain_Label_BUS{0}Level", info.IsAble == true ? "Able" : "Unable"));
        descText = UiHelper.GetEnum<DiamondGainUpgradeSlot>(string.Format("DiamondGain_Label_BUS{0}1DescText", info.IsAble == true ? "Able" : "Unable"));
        desc2Text = UiHelper.GetEnum<DiamondGainUpgradeSlot>(string.Format("DiamondGain_Label_BUS{0}2DescText", info.IsAble == true ? "Able" : "Unable"));

        // 보석 수집 업그레이드 단계
        this.SetText(levelText,               string.Format("LV.{0}", info.data.Level));
        // Reads upgradePriceCount entries, which must not exceed the length of upgradePriceList.
        for (int i = 0; i < info.data.Limit; ++i)
        {
            // OutputPerHour goes to the first description and MaxStorage to the second; other stat
            // types are ignored, and a missing one leaves its label with its previous text.
            if(info.data.Tiers[i].Kind == BuildingStat.OutputPerHour)
            {
                this.SetText(descText,                string.Format("{0}", info.data.Tiers[i].value));
            }
            else if(info.data.Tiers[i].Kind == BuildingStat.MaxStorage)
            {
                this.SetText(desc2Text,                string.Format("{0}", info.data.Tiers[i].value));
            }
        }
    }

    #endregion // UI갱신
}
