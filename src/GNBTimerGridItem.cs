/*
 * Shows one countdown timer as a row in an infinitely scrolling grid, with its icon, name,
 * remaining time, progress slider and the one action button that fits its state. SetGridData takes
 * the timer from slot 1 of the row's data array and draws it through _refreshUI, and
 * UpdateGridItem redraws it when the grid asks. Update then recomputes the time text, slider and
 * buttons every frame, so the countdown moves without a redraw. Speed-up and Complete both lead to
 * a dialog chosen by the timer's source.
 */
using System;
using UnityEngine;

public class GNBTimerGridItem : InfinityGridItem
{
    /// <summary>
    /// Ids of the row's UI parts, bound in RegisterElements and used as keys by the _Set* and
    /// _AddButtonListener helpers.
    /// </summary>
    public enum TimerGridElement
    {
        GNB_Icon_TimerType = 0,
        GNB_Label_TimerNameString,
        GNB_Label_TimeLeft,
        GNB_Button_SpeedUp,
        GNB_Button_Information,
        GNB_Button_Complete,
        GNB_Slider_TimeLeft
    }

    GNBDlg mGNBDlg;
    /// <summary>
    /// Set only by SetGridData; while it or its data is null, Update and _refreshUI leave the row
    /// unchanged.
    /// </summary>
    TimerItem mEachTimerData = null;

    public GNBTimerGridItem()
    {
    }

    protected override void RegisterElements()
    {
        base.RegisterElements();
        this._BindComponent<TimerGridElement>();
    }

    protected override void BindButtonEvents()
    {
        base.BindButtonEvents();
        this._AddButtonListener<UIButton>(TimerGridElement.GNB_Button_SpeedUp, new EventDelegate.ButtonClickDelegate(this.OnClickGNB_Button_SpeedUp));
        this._AddButtonListener<UIButton>(TimerGridElement.GNB_Button_Information, new EventDelegate.ButtonClickDelegate(this.OnClickGNB_Button_Information));
        this._AddButtonListener<UIButton>(TimerGridElement.GNB_Button_Complete, new EventDelegate.ButtonClickDelegate(this.OnClickGNB_Button_Complete));
    }

    /// <summary>
    /// Runs every frame. It repeats the time, slider and button part of _refreshUI but not the icon
    /// and name.
    /// </summary>
    void Update()
    {
        if (mEachTimerData == null || mEachTimerData.data == null)
        {
            return;
        }

        if (mEachTimerData.data != null)
        {
            var remainTimeSpan = UserData2.GetRemainTimeSpan(mEachTimerData.data.Data.CompleteTime);

            float sliderValue = 1.0f;

            // Progress is the share of the base duration already spent: with BaseTimeCostMin 10
            // (600 s) and 150 s left, the slider shows 1 - 150/600 = 0.75. Once time runs out it
            // stays at 1.
            if (remainTimeSpan.TotalSeconds > 0.0f)
            {
                sliderValue = 1.0f - (float)remainTimeSpan.TotalSeconds / (mEachTimerData.data.Data.BaseTimeCostMin * 60f);
            }

            // While time remains only Speed-up shows, and afterwards only Complete. The
            // Information button is hidden in both cases.
            if (remainTimeSpan.TotalSeconds > 0.0f)
            {
                this._SetActive(TimerGridElement.GNB_Button_SpeedUp, true);
                this._SetActive(TimerGridElement.GNB_Button_Complete, false);
                this._SetActive(TimerGridElement.GNB_Button_Information, false);
            }
            else
            {
                this._SetActive(TimerGridElement.GNB_Button_SpeedUp, false);
                this._SetActive(TimerGridElement.GNB_Button_Complete, true);
                this._SetActive(TimerGridElement.GNB_Button_Information, false);
            }

            this._SetText(TimerGridElement.GNB_Label_TimeLeft, UiHelper.FormatTimeSpan(remainTimeSpan));
            this._SetSliderValue(TimerGridElement.GNB_Slider_TimeLeft, sliderValue);
        }
    }

    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // The "as" cast gives null when slot 1 holds something other than a TimerItem, so the row
        // then stays blank.
        mEachTimerData = obj[1] as TimerItem;

        this._refreshUI();
    }

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if (mEachTimerData == null)
        {
            return;
        }

        this._refreshUI();
    }

    void _refreshUI()
    {
        if (mEachTimerData == null)
        {
            return;
        }

        if (mGNBDlg == null)
        {
            mGNBDlg = UiHelper.GetDialog<GNBDlg>();
        }

        // Looks up the display entry for this timer. Without one the row keeps its previous icon,
        // name and time until the next redraw, though Update still refreshes the time part.
        TimerInfo spedupData = UiHelper.GetContentTrigger(mEachTimerData.data);

        if (spedupData == null)
        {
            return;
        }

        this._SetImageSprite(TimerGridElement.GNB_Icon_TimerType,
                             spedupData.Name);

        // The entry's Delay value is the key into ClassTable for the timer's type name.
        ClassRecord dataTimerType = Singleton<ClassTable>.Instance.GetData(
                                              spedupData.Delay);

        this._SetText(TimerGridElement.GNB_Label_TimerNameString,
                      dataTimerType.TimerTypeName);

        var remainTimeSpan = UserData2.GetRemainTimeSpan(mEachTimerData.data.Data.CompleteTime);

        if (remainTimeSpan.TotalSeconds > 0.0f)
        {
            this._SetActive(TimerGridElement.GNB_Button_SpeedUp, true);
            this._SetActive(TimerGridElement.GNB_Button_Complete, false);
            this._SetActive(TimerGridElement.GNB_Button_Information, false);
        }
        else
        {
            this._SetActive(TimerGridElement.GNB_Button_SpeedUp, false);
            this._SetActive(TimerGridElement.GNB_Button_Complete, true);
            this._SetActive(TimerGridElement.GNB_Button_Information, false);
        }

        float sliderValue = 1.0f;

        if (remainTimeSpan.TotalSeconds > 0.0f)
        {
            sliderValue = 1.0f - (float)remainTimeSpan.TotalSeconds / (mEachTimerData.data.Data.BaseTimeCostMin * 60f);
        }

        this._SetText(TimerGridElement.GNB_Label_TimeLeft,
                      UiHelper.FormatTimeSpan(remainTimeSpan));

        this._SetSliderValue(TimerGridElement.GNB_Slider_TimeLeft,
                             sliderValue);
    }

    void OnClickGNB_Button_SpeedUp()
    {
        // Chooses the action by the timer's source. GainCoolTime and unknown sources only show the
        // network error modal.
        switch (mEachTimerData.data.Data.TimerTypeRIdx)
        {
            case CooldownSource.Chest:
                {
                    UiHelper.OpenUIForm<ChestDlg>();
                }
                break;
            case CooldownSource.Making:
                {
                    TownDlg townDlg = UiHelper.GetDialog<TownDlg>();
                    // Opens the town panel through the lobby first if it is hidden, so the
                    // facility selection below happens in a visible dialog.
                    if (townDlg.Visible.Equals(false))
                    {
                        LobbyDlg.OpenDlg(LobbyDlg.LobbyPanel.TownDlg);
                    }

                    // MakingType is read as a ConversionTarget. Only Rune and Companion have a
                    // facility to select.
                    switch ((ConversionTarget)mEachTimerData.data.Data.MakingType)
                    {
                        case ConversionTarget.Rune:
                            {
                                townDlg.OnBuildingSelected(TownFacility.RuneMaking);
                            }
                            break;
                        case ConversionTarget.Companion:
                            {
                                townDlg.OnBuildingSelected(TownFacility.CompanionMaking);

                                CompanionMakingData shopItemData = Singleton<CompanionMakingGroupManager>.Instance.Get(mEachTimerData.data.Data.MakingItemRIdx);

                                // Scans every companion and opens the making tree for the first
                                // one whose Group matches the making entry's CompanionIndex. If
                                // none matches, the facility is selected but no tree is shown.
                                foreach (Companion2 materialData in Singleton<CompanionDatabase>.Instance.GetAllData().Values)
                                {
                                    if (shopItemData.CompanionIndex == materialData.Group)
                                    {
                                        townDlg.ShowMakingTree(materialData, true);
                                        break;
                                    }
                                }
                            }
                            break;
                        default:
                            {
                                UiHelper.OpenNetworkErrorModal();
                            }
                            break;
                    }
                }
                break;
            case CooldownSource.GainCoolTime:
                {
                    UiHelper.OpenNetworkErrorModal();
                }
                break;
            default:
                {
                    UiHelper.OpenNetworkErrorModal();
                }
                break;
        }
    }

    void OnClickGNB_Button_Information()
    {
        UiHelper.OpenNetworkErrorModal();
    }

    void OnClickGNB_Button_Complete()
    {
        // Complete uses the same routing as Speed-up, so a finished timer opens the same dialog
        // for its source.
        OnClickGNB_Button_SpeedUp();
    }
}
