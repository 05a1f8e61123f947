/// <summary>
/// Grid row for one upgrade level of the rune-making building. SetGridData reads the
/// UpgradeListItem from array slot 1 and calls UpdateInfo. UpdateInfo uses IsOpen to show either
/// the Able or the Unable object group and to pick the matching labels by building enum names from
/// strings. It then writes the level and fills the two description labels from the matching stat
/// entries. UpdateGridItem only checks that the item is set.
/// </summary>
public class TownRuneMakingUpgradeInfoGridItem : InfinityGridItem
{
    /// <summary>
    /// Label names must follow the pattern that UpdateInfo builds, "RuneMaking_Label_BUS" plus Able
    /// or Unable plus a suffix, or the string lookup no longer finds them.
    /// </summary>
    public enum RuneMakingElement
    {
        RuneMaking_Label_BUSAbleLevel,
        RuneMaking_Label_BUSUnableLevel,
        RuneMaking_Label_BUSAble1DescText,
        RuneMaking_Label_BUSAble2DescText,
        RuneMaking_Label_BUSUnable1DescText,
        RuneMaking_Label_BUSUnable2DescText,
        RuneMaking_Object_BUSAble,
        RuneMaking_Object_BUSUnable,
    }

    private UpgradeListItem _runeUpgradeInfo;
    private TownDlg         _townDlg;

    protected override void InitComponents()
    {
        base.InitComponents();

        this.buttonEventRegist<RuneMakingElement>();
    }

    protected override void ReleaseComponents()
    {
        base.ReleaseComponents();
    }
    /// <summary>
    /// 그리드 데이터 설정.
    /// </summary>
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);

        // obj needs at least two entries; if slot 1 is not an UpgradeListItem the cast yields null
        // and UpdateInfo leaves the row unchanged.
        this._runeUpgradeInfo = obj[ 1 ] as UpgradeListItem;

        UpdateInfo();
    }

    /// <summary>
    /// 그리드 업데이트.
    /// </summary>
    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if ( this._runeUpgradeInfo == null ) return;
    }

    private void UpdateInfo()
    {
        if ( this._runeUpgradeInfo == null ) return;

        // The dialog is fetched once and cached, so later updates reuse it.
        if ( this._townDlg == null )
        {
            this._townDlg = UiHelper.ShowUIForm<TownDlg>();
        }

        // Exactly one of the two groups is enabled at a time.
        this.SetEnable( RuneMakingElement.RuneMaking_Object_BUSAble, this._runeUpgradeInfo.IsOpen );
        this.SetEnable( RuneMakingElement.RuneMaking_Object_BUSUnable, !this._runeUpgradeInfo.IsOpen );

        RuneMakingElement nLevelObj = RuneMakingElement.RuneMaking_Label_BUSAbleLevel;
        RuneMakingElement nDesc1Obj = RuneMakingElement.RuneMaking_Label_BUSAble1DescText;
        RuneMakingElement nDesc2Obj = RuneMakingElement.RuneMaking_Label_BUSAble2DescText;

        // For example, IsOpen true gives "RuneMaking_Label_BUSAbleLevel" and false gives
        // "RuneMaking_Label_BUSUnableLevel", so the defaults set above are replaced.
        nLevelObj = UiHelper.ParseEnumOrDefault<RuneMakingElement>( string.Format( "RuneMaking_Label_BUS{0}Level", ( this._runeUpgradeInfo.IsOpen ? "Able" : "Unable" ) ) );
        nDesc1Obj = UiHelper.ParseEnumOrDefault<RuneMakingElement>( string.Format( "RuneMaking_Label_BUS{0}1DescText", ( this._runeUpgradeInfo.IsOpen ? "Able" : "Unable" ) ) );
        nDesc2Obj = UiHelper.ParseEnumOrDefault<RuneMakingElement>( string.Format( "RuneMaking_Label_BUS{0}2DescText", ( this._runeUpgradeInfo.IsOpen ? "Able" : "Unable" ) ) );

        this.SetText( nLevelObj, string.Format( "LV.{0}", this._runeUpgradeInfo.data.Level ) );

        // Only the first Limit entries are scanned, so Limit must not exceed the length of Items;
        // if two entries share a kind, the later one wins.
        for ( int i = 0; i < this._runeUpgradeInfo.data.Limit; i++ )
        {
            if ( this._runeUpgradeInfo.data.Items[ i ].Kind == BuildingStat.MakingSlotNum )
            {
                this.SetText( nDesc1Obj, string.Format( "{0}", this._runeUpgradeInfo.data.Items[ i ].value ) );
            }
            else if( this._runeUpgradeInfo.data.Items[ i ].Kind == BuildingStat.RoleOpenStep )
            {
                this.SetText( nDesc2Obj, string.Format( "{0}", this._runeUpgradeInfo.data.Items[ i ].value ) );
            }
        }
    }
}
