/*
 * Renders one owned rune in the rune-enchant inventory grid and passes clicks to the town dialog.
 * SetData fills the icon, name, enchant step and count from the rune and class tables. It then
 * compares the rune's next enchant step with the MaxRuneEnchant stat of the user's rune-enchant
 * building at its current level. When the building is too low, a limit marker appears with the
 * first level that allows the step. UpdateGridItem refreshes only the selection highlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownRuneEnchantInventoryGridItem : InfinityGridItem {

	#region Enum
	public enum RuneEnchantElement {

		RuneEnchant_Sprite_ERVRuneIcon,
		RuneEnchant_Sprite_ERVSelectFrame,
		RuneEnchant_Sprite_ERVSelect,
		RuneEnchant_Label_ERVRuneName,
		RuneEnchant_Label_ERVRuneEnchantStep,
		RuneEnchant_Label_ERVRuneNum,
		RuneEnchant_Label_ERVNeedBuildingLevel,
		RuneEnchant_Object_ERVEnchantLimit,
	}

	#endregion

	#region Value
	private RuneEnchantItem mHaveRuneInfo = null;
	private TownDlg m_TownDlg = null;
	#endregion

	#region Function

	protected override void Initialize( ) {
		base.Initialize( );

		EnableChildrenComponents<RuneEnchantElement>( );

		// Clicks anywhere on this item's object are routed to OnClickGem.
		UIEventListener.Get( gameObject ).onClick += OnClickGem;
	}

	protected override void Cleanup( ) {
		base.Cleanup( );

	}

	public override void SetGridData( object[] obj ) {
		base.SetGridData( obj );

		// The rune is read from the second slot of the array. A different type gives null, and
		// SetData then leaves the row unchanged.
		this.mHaveRuneInfo = obj[1] as RuneEnchantItem;
		SetData( );
	}

	public override void UpdateGridItem( ) {
		base.UpdateGridItem( );

		if( this.mHaveRuneInfo == null )
			return;

		SetSelect( mHaveRuneInfo.IsChoice );
	}

	private void SetData( ) {
		if( this.mHaveRuneInfo == null )
			return;

		if( this.m_TownDlg == null ) {
			this.m_TownDlg = UiHelper.GetDlgInstance<TownDlg>( );
		}

		// Static rune record looked up by the owned rune's index. The icon name, rarity and
		// enchant step come from this record, while the count comes from the owned data.
		RuneData2 _rInfo = Singleton<RuneTable>.Instance.GetRecord( this.mHaveRuneInfo.data.Data.index );

		SetSelect( this.mHaveRuneInfo.IsChoice );
		
		SetSprite( RuneEnchantElement.RuneEnchant_Sprite_ERVRuneIcon, _rInfo.Name );
		

		//Rune Name
		ClassRecord _mInfo = Singleton<ClassTable>.Instance.GetData( _rInfo.Rarity );
		// The displayed name is the class record selected by the rune's Rarity.
		SetText( RuneEnchantElement.RuneEnchant_Label_ERVRuneName, _mInfo.name );

		// Enchant Step
		SetActive( RuneEnchantElement.RuneEnchant_Label_ERVRuneEnchantStep, _rInfo.enchantStep > 0 );
		// The step label is hidden at step 0; otherwise it reads, for example, "+3".
		if( _rInfo.enchantStep > 0 ) {
			SetText( RuneEnchantElement.RuneEnchant_Label_ERVRuneEnchantStep, string.Format( "+{0}", _rInfo.enchantStep ) );
		}
		//Rune Count
		SetText( RuneEnchantElement.RuneEnchant_Label_ERVRuneNum, string.Format( "{0}", this.mHaveRuneInfo.data.Data.count ) );

		//Limit
		Building rruneBuilding = Singleton<UserData2>.Instance.GetBulidingData( TownFacility.RuneEnchant );
		// Stats of the user's rune-enchant building at its current level.
		BuildingLevel rInfo = Singleton<BuildingTable>.Instance.GetLevel( rruneBuilding.data.id, rruneBuilding.data.level );
		LevelEffect maxRuneEnchant = rInfo.elements.Find( x => x.value_type == BuildingStat.MaxRuneEnchant );

		// The marker shows when the next step exceeds the cap. For step 4 with a cap of 4, 5 > 4
		// shows it; with a cap of 5 it stays hidden.
		SetActive( RuneEnchantElement.RuneEnchant_Object_ERVEnchantLimit, (_rInfo.enchantStep + 1) > maxRuneEnchant.value );

		if( (_rInfo.enchantStep + 1) > maxRuneEnchant.value ) {

			// Walks the building's levels in list order and prints the first level whose cap
			// reaches the next step. If no level does, the label keeps its earlier text.
			List<BuildingLevel> list = Singleton<BuildingTable>.Instance.GetLevels( rruneBuilding.data.id );
			for( int n = 0; n < list.Count; n++ ) {

				maxRuneEnchant = list[n].elements.Find( x => x.value_type == BuildingStat.MaxRuneEnchant );
				if( maxRuneEnchant.value >= (_rInfo.enchantStep + 1) ) {

					SetText( RuneEnchantElement.RuneEnchant_Label_ERVNeedBuildingLevel, string.Format( "LV.{0}", list[n].level ) );

					break;
				}
			}
		}
	}

	/// <summary>
	/// The frame and the select sprite are toggled together.
	/// </summary>
	private void SetSelect( bool _select ) {
		SetActive( RuneEnchantElement.RuneEnchant_Sprite_ERVSelectFrame, _select );
		SetActive( RuneEnchantElement.RuneEnchant_Sprite_ERVSelect, _select );
	}

	void OnClickGem( GameObject _go ) {
		// Clicks do nothing until SetData has cached the dialog, and a rune that is already chosen
		// is not selected again.
		if( this.m_TownDlg ) {
			if( this.mHaveRuneInfo.IsChoice )
				return;
			this.m_TownDlg.SelectRune( this.mHaveRuneInfo.data );
		}
	}

	#endregion
}
