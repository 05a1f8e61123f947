/*
 * Shows one rune group in the rune-making grid from a RuneMakingItem. The icon comes from the
 * category's Label, the name from the class record keyed by BaseValue, and the highlight from
 * IsChoice. SetData caches the town dialog, and clicks pass the group to it.
 */
using UnityEngine;

public class TownRuneMakingRuneGroupGridItem : InfinityGridItem {

	#region Enum
	public enum RuneMakingElement {
		RuneMaking_Sprite_RGVSelect,
		RuneMaking_Sprite_RGVSelectFrame,
		RuneMaking_Sprite_RGVRuneIcon,
		RuneMaking_Label_RGVRuneName,
	}

	#endregion

	#region Value
	private RuneMakingItem mRuneInfo = null;
	private TownDlg m_TownDlg = null;
	#endregion

	#region Function

	protected override void Initialize( ) {
		base.Initialize( );

		EnableChildrenComponents<RuneMakingElement>( );


		UIEventListener.Get( gameObject ).onClick += OnClickGem;
	}

	protected override void Cleanup( ) {
		base.Cleanup( );

	}

	public override void SetGridData( object[] obj ) {
		base.SetGridData( obj );

		// The item is read from the second array slot. A mismatched type gives null, and SetData
		// then does nothing.
		this.mRuneInfo = obj[1] as RuneMakingItem;

		SetData( );
	}

	public override void UpdateGridItem( ) {
		base.UpdateGridItem( );

		if( this.mRuneInfo == null )
			return;

		// Only the highlight is refreshed here; the icon and name stay as the last SetData left
		// them.
		SetSelect( mRuneInfo.IsChoice );
	}

	private void SetData( ) {
		if( this.mRuneInfo == null )
			return;

		if( this.m_TownDlg == null ) {
			this.m_TownDlg = UiHelper.GetDlgInstance<TownDlg>( );
		}

		RuneCategory mData = this.mRuneInfo.data;

		SetSelect( this.mRuneInfo.IsChoice );
		
		SetSprite( RuneMakingElement.RuneMaking_Sprite_RGVRuneIcon, mData.Label );

		//Rune Name
		ClassRecord _mInfo = Singleton<ClassTable>.Instance.GetData( mData.BaseValue );
		// The name shown is the class record selected by the category's BaseValue.
		SetText( RuneMakingElement.RuneMaking_Label_RGVRuneName, _mInfo.name );
	}

	private void SetSelect( bool _select ) {
		SetActive( RuneMakingElement.RuneMaking_Sprite_RGVSelectFrame, _select );
		SetActive( RuneMakingElement.RuneMaking_Sprite_RGVSelect, _select );
	}
	void OnClickGem( GameObject _go ) {
		// Clicks are ignored until SetData has cached the dialog, and clicking the already chosen
		// group does nothing. Otherwise its RuneGroup is passed on.
		if( this.m_TownDlg ) {
			if( this.mRuneInfo.IsChoice )
				return;
			this.m_TownDlg.SelectRuneItem( this.mRuneInfo.data.RuneGroup );
		}
	}
	#endregion
}
