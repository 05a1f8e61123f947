/*
 * Fills one upgrade-info row for a ruby-gain building from a GridEntry. SetGridData stores the
 * entry and calls SetData. SetData uses the entry's IsUnlockBuilding flag to pick which of two
 * label groups, Able or Unable, is shown. It then writes the level, the hourly output and the
 * storage cap into the visible group.
 */
using UnityEngine;

public class TownRubyGainUpgradeInfoGridItem : InfinityGridItem {

	#region Enum
	public enum RubyGainElement {
		RubyGain_Label_BUSAbleLevel,
		RubyGain_Label_BUSUnableLevel,
		RubyGain_Label_BUSAble1DescText,
		RubyGain_Label_BUSAble2DescText,
		RubyGain_Label_BUSUnable1DescText,
		RubyGain_Label_BUSUnable2DescText,
		RubyGain_Object_BUSAble,
		RubyGain_Object_BUSUnable,
	}

	#endregion

	#region Value
	private GridEntry mUpgradeInfo = null;
	private TownDlg m_TownDlg = null;
	#endregion

	#region Function

	protected override void Initialize( ) {
		base.Initialize( );

		EnableChildrenComponents<RubyGainElement>( );
	}

	public override void SetGridData( object[] obj ) {
		base.SetGridData( obj );

		// The entry is read from the second slot of the array. If that slot holds another type,
		// the cast gives null and SetData returns without touching the row.
		this.mUpgradeInfo = obj[1] as GridEntry;

		SetData( );
	}

	public override void UpdateGridItem( ) {
		base.UpdateGridItem( );

		if( this.mUpgradeInfo == null )
			return;
	}

	private void SetData( ) {
		if( this.mUpgradeInfo == null )
			return;

		// The dialog is looked up on the first bind only and reused on later binds of this item.
		if( this.m_TownDlg == null ) {
			this.m_TownDlg = UiHelper.GetDlgInstance<TownDlg>( );
		}
		

		// Exactly one of the two groups is active, since both are driven by the same flag.
		SetActive( RubyGainElement.RubyGain_Object_BUSAble, this.mUpgradeInfo.IsUnlockBuilding );
		SetActive( RubyGainElement.RubyGain_Object_BUSUnable, !this.mUpgradeInfo.IsUnlockBuilding );
		

		RubyGainElement levelText = RubyGainElement.RubyGain_Label_BUSAbleLevel;
		RubyGainElement desc1Text = RubyGainElement.RubyGain_Label_BUSAble1DescText;
		RubyGainElement desc2Text = RubyGainElement.RubyGain_Label_BUSAble2DescText;

		// Builds the enum name from the flag, so labels are written inside the group that is
		// active. For example, true gives "RubyGain_Label_BUSAbleLevel" and false gives
		// "RubyGain_Label_BUSUnableLevel".
		levelText = UiHelper.GetSafeEnum<RubyGainElement>( string.Format( "RubyGain_Label_BUS{0}Level", this.mUpgradeInfo.IsUnlockBuilding ? "Able" : "Unable" ) );
		desc1Text = UiHelper.GetSafeEnum<RubyGainElement>( string.Format( "RubyGain_Label_BUS{0}1DescText", this.mUpgradeInfo.IsUnlockBuilding ? "Able" : "Unable" ) );
		desc2Text = UiHelper.GetSafeEnum<RubyGainElement>( string.Format( "RubyGain_Label_BUS{0}2DescText", this.mUpgradeInfo.IsUnlockBuilding ? "Able" : "Unable" ) );

		// Building 레벨
		SetText( levelText, string.Format( "LV.{0}", this.mUpgradeInfo.data.level ) );

		// Only the first Limit elements are scanned. An OutputPerHour stat goes to the first
		// description and a MaxStorage stat to the second. If a type appears twice, the later
		// value overwrites the earlier one.
		for( int n = 0; n < this.mUpgradeInfo.data.Limit; n++ ) {

			if( this.mUpgradeInfo.data.elements[n].value_type == BuildingStat.OutputPerHour ) {

				// OutputPerHour
				SetText( desc1Text, string.Format( "{0}", this.mUpgradeInfo.data.elements[n].value ) );

			} else if( this.mUpgradeInfo.data.elements[n].value_type == BuildingStat.MaxStorage ) {

				// MaxStorage
				SetText( desc2Text, string.Format( "{0}", this.mUpgradeInfo.data.elements[n].value ) );
			}
			
		}
	}
	#endregion
}
