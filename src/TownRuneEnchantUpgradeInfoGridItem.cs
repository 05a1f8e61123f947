/*
 * Fills one upgrade-info row for the rune-enchant building from a BuildingSkillEntry. The entry's
 * IsUnlockBuilding flag picks whether the Able or the Unable label group is visible. The row shows
 * that level and its MaxRuneEnchant cap. SetGridData stores the entry and calls SetData.
 */
using UnityEngine;

public class TownRuneEnchantUpgradeInfoGridItem : InfinityGridItem {

	#region Enum
	public enum RuneEnchantUpgradeElement {
		RuneEnchant_Label_BUSAbleLevel,
		RuneEnchant_Label_BUSUnableLevel,
		RuneEnchant_Label_BUSAble1DescText,
		RuneEnchant_Label_BUSUnable1DescText,
		RuneEnchant_Object_BUSAble,
		RuneEnchant_Object_BUSUnable,
	}

	#endregion

	#region Value
	private BuildingSkillEntry mUpgradeInfo = null;
	private TownDlg m_TownDlg = null;
	#endregion

	#region Function

	protected override void Initialize( ) {
		base.Initialize( );

		EnableChildrenComponents<RuneEnchantUpgradeElement>( );
	}

	protected override void Cleanup( ) {
		base.Cleanup( );

	}

	public override void SetGridData( object[] obj ) {
		base.SetGridData( obj );

		// The entry comes from the second slot of the array. Any other type becomes null, and
		// SetData then returns early.
		this.mUpgradeInfo = obj[1] as BuildingSkillEntry;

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

		// The dialog is fetched on the first bind and kept for later binds.
		if( this.m_TownDlg == null ) {
			this.m_TownDlg = UiHelper.GetDlgInstance<TownDlg>( );
		}
		

		// The two groups are always opposite, so exactly one is visible.
		SetActive( RuneEnchantUpgradeElement.RuneEnchant_Object_BUSAble, this.mUpgradeInfo.IsUnlockBuilding );
		SetActive( RuneEnchantUpgradeElement.RuneEnchant_Object_BUSUnable, !this.mUpgradeInfo.IsUnlockBuilding );

		RuneEnchantUpgradeElement levelText = RuneEnchantUpgradeElement.RuneEnchant_Label_BUSAbleLevel;
		RuneEnchantUpgradeElement desc1Text = RuneEnchantUpgradeElement.RuneEnchant_Label_BUSAble1DescText;
			
		// The label names follow the flag, so text lands in the visible group. For example, false
		// yields "RuneEnchant_Label_BUSUnable1DescText".
		levelText = UiHelper.GetSafeEnum<RuneEnchantUpgradeElement>( string.Format( "RuneEnchant_Label_BUS{0}Level", this.mUpgradeInfo.IsUnlockBuilding ? "Able" : "Unable" ) );
		desc1Text = UiHelper.GetSafeEnum<RuneEnchantUpgradeElement>( string.Format( "RuneEnchant_Label_BUS{0}1DescText", this.mUpgradeInfo.IsUnlockBuilding ? "Able" : "Unable" ) );
		
		// Building 레벨
		SetText( levelText, string.Format( "LV.{0}", this.mUpgradeInfo.data.level ) );

		// Only the first Limit elements are checked. Each MaxRuneEnchant stat writes its value, so
		// the last match wins, and with no match the label keeps its previous text.
		for( int n = 0; n < this.mUpgradeInfo.data.Limit; n++ ) {

			if( this.mUpgradeInfo.data.elements[n].value_type == BuildingStat.MaxRuneEnchant ) {

				SetText( desc1Text, string.Format( "{0}", this.mUpgradeInfo.data.elements[n].value ) );
			}
		}
	}
	#endregion
}
