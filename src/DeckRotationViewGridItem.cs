/*
 * Shows one rotation entry as a grid cell and decides whether it can be chosen for the deck.
 * SetGridData stores the entry, then RefreshItem draws its thumbnail, icons and level, and
 * UpdateState sorts it into one of four states. The state switches on one overlay object and gates
 * OnItemClick, which hands selectable entries to the deck dialog. While the entry's slot is still
 * counting down, Update rewrites the countdown each frame and runs UpdateState again once the time
 * runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class DeckRotationViewGridItem : InfinityGridItem
{
	/// <summary>
	/// Keys for the child controls registered in InitializeItem and addressed through GetControl,
	/// SetSpriteImage, SetLabel and SetObjectActive.
	/// </summary>
	public enum DeckRotationViewControl : int {
		Deck_Sprite_RVFrameGrade,
		Deck_Sprite_RVLevelGrade,
		Deck_Sprite_RVElement,
		Deck_Sprite_RVClass,
		Deck_UI2DSprite_RVThumbnail,
		Deck_Label_RVLevel,
		Deck_Label_AbleTimeLeft,
		Deck_Object_UseRotation,
		Deck_Object_RVOverlap,
		Deck_Object_RVSelect,
	}

	/// <summary>
	/// Null until SetGridData supplies a DeckRotationSet2; RefreshItem and UpdateGridItem do
	/// nothing while it is null.
	/// </summary>
	private DeckRotationSet2	rotationSet	= null;
	/// <summary>
	/// Found lazily on the first refresh; clicks are ignored while it is still null.
	/// </summary>
	private DeckDlg							deckDlg	= null;

	/// <summary>
	/// Wait is selectable; NextTime means the slot's end time has not passed; Select means this
	/// exact entry is already in the mode data; PartyGroup means a companion of the same group is
	/// already there.
	/// </summary>
	private enum ItemState : int
	{
		Wait,
		NextTime,
		PartyGroup,
		Select
	}
	private ItemState itemState = ItemState.Wait;

	#region Unity_CallFunc
	protected override void InitializeItem ()
	{
		base.InitializeItem ();

		RegisterControls<DeckRotationViewControl>();

		UIEventListener.Get( gameObject ).onClick += OnItemClick;
	}

	protected override void ReleaseItem ()
	{
		base.ReleaseItem ();
	}

	/// <summary>
	/// Only NextTime cells do work per frame: the slot is looked up again so the label keeps
	/// counting down, and expiry re-runs UpdateState, which may move the cell to Wait, Select or
	/// PartyGroup.
	/// </summary>
	void Update ()
	{
		if( itemState == ItemState.NextTime )
		{
			DeckRotationSet currentSet = Singleton<UserData2>.Instance.GetCurrentRotationSet();
			IndexTime slot = currentSet.Slots.Find(x => { return x.index == rotationSet.data.Index; } );
			TimeSpan remainTime = UserData2.GetRemainingTime(slot.EndTime);

			if(remainTime.TotalSeconds > 0)
			{
				SetLabel(DeckRotationViewControl.Deck_Label_AbleTimeLeft, UiHelper.FormatTimeSpan(remainTime) );
			}
			else
			{
				UpdateState(rotationSet.data);
			}
		}
	}
	#endregion
	public override void SetGridData (object[] obj)
	{
		base.SetGridData (obj);

		// The entry is the second array element; a value of another type becomes null through
		// 'as', leaving the cell unrefreshed.
		rotationSet			= obj[1] as DeckRotationSet2;

		RefreshItem();
	}
	public override void UpdateGridItem ()
	{
		base.UpdateGridItem ();
		if( rotationSet == null )
			return;

		RefreshItem();
	}
	private void RefreshItem()
	{
		if(rotationSet == null)
			return;

		if( deckDlg == null )
		{
			deckDlg = UiHelper.FindDialog<DeckDlg>();
		}

		var	rotationEntry	= Singleton<RotationRepository>.Instance.Get(rotationSet.data.Index);
		var	companionData	= Singleton<CompanionTable>.Instance.Get(rotationEntry.CompanionIndex);

		string			thumbnailPath	= ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(companionData.Index));

		GetControl<UI2DSprite>(DeckRotationViewControl.Deck_UI2DSprite_RVThumbnail).sprite2D			= UiHelper.LoadResource<Sprite>(thumbnailPath);
		SetSpriteImage(DeckRotationViewControl.Deck_Sprite_RVClass,			      Companion.GetClassIconPath(companionData.Class));
		SetSpriteImage(DeckRotationViewControl.Deck_Sprite_RVFrameGrade,				Companion.GetGradeIconPath(rotationEntry.Grade));
		SetSpriteImage(DeckRotationViewControl.Deck_Sprite_RVElement,				Companion.GetElementIconPath(companionData.Element));
		SetSpriteImage(DeckRotationViewControl.Deck_Sprite_RVLevelGrade,			Companion.GetLevelGradeIconPath(rotationEntry.Grade));

		// D2 pads to two digits, so level 5 shows as "05" while 123 stays "123".
		SetLabel(DeckRotationViewControl.Deck_Label_RVLevel,								string.Format("{0:D2}", rotationEntry.Level));

		// The state is worked out after the visuals so the overlay matches the entry just drawn.
		UpdateState(rotationSet.data);
	}
	private void UpdateState(ItemData data)
	{
		//////////////////////////////////////////////////////////////////////
		// 如果目前不在操作狀態則是WaitMode
		// 此時檢查是否有其他DeckRotation認系在使用中
		// 如果剩餘時間不為0表示有在使用中
		// 如果為0則繼續檢查是否有同隊伍的認系在表演中
		// 是的話設定為不能更新狀態
		DataList		modeData	= Singleton<UserData2>.Instance.GetModeData(Singleton<UserData2>.Instance.selectModeCommonType);

		////////////////////////////////////////////////////////////////////////////////////
		// InfinityGridCell狀態先重設成Wait
		itemState = ItemState.Wait;

		////////////////////////////////////////////////////////////////////////////////////
		// 取得目前角色操作模式角色認系DB
		DeckRotationSet		currentSet	= Singleton<UserData2>.Instance.GetCurrentRotationSet();

		///////////////////////////////////////////////////////////////////////////////////
		// 取得InfinityGridCell認系DB
		ItemData	cellData		= data;

		// The slot is matched on index alone, not on mode.
		IndexTime			slot		= currentSet.Slots.Find(x => { return x.index == rotationSet.data.Index; } );
		System.TimeSpan	remainTime		= UserData2.GetRemainingTime(slot.EndTime);

		// A zero or negative remaining time counts as not in use, and the label keeps its old
		// text.
		if(remainTime.TotalSeconds > 0)
		{
			SetLabel(DeckRotationViewControl.Deck_Label_AbleTimeLeft, UiHelper.FormatTimeSpan(remainTime) );
			itemState = ItemState.NextTime;
		}

		// The checks run in priority order: an active countdown beats Select, and Select beats
		// PartyGroup, since each later check runs only while the state is still Wait.
		if(itemState == ItemState.Wait)
		{
			///////////////////////////////////////////////////////////////////////////////
			// 如果InfinityGridCell認系DB中找到目前角色操作模式的角色認系DB資料
			// 則表示InfinityGridCell認系DB是CommonType
			// 如果找不到則InfinityGridCell認系DB是RotationType
			var		matched	= modeData.Items.Where( item => item.Mode == cellData.Mode && item.Index == cellData.Index );
			// A mode item with the same Mode and Index as the cell means the entry itself is
			// already chosen.
			if(matched.ToList().Count > 0)
			{
				itemState = ItemState.Select;
			}
		}
		if(itemState == ItemState.Wait)
		{
			//////////////////////////////////////////////////////////////////////////////////////
			// 找出目前角色操作模式的選擇角色DB
			CompanionData2		cellCompanion		= null;
			CompanionData2		otherCompanion		= null;
			// The cell's companion is read directly for Companion mode or through its rotation
			// entry for Rotation mode; any other mode leaves it null, so no clash can be found.
			if(cellData.Mode == FollowMode.Companion)
			{
				cellCompanion						= Singleton<CompanionTable>.Instance.Get( cellData.Index );
			}
			else if(cellData.Mode == FollowMode.Rotation)
			{
				var		cellRotation									= Singleton<RotationRepository>.Instance.Get(cellData.Index);
				cellCompanion						= Singleton<CompanionTable>.Instance.Get( cellRotation.CompanionIndex );
			}

			// The loop stops at the first mode item whose companion shares the cell's
			// CompanionGroupIndex.
			for(int i = 0; i < modeData.Items.Count; i++)
			{
				if(modeData.Items[i].Mode == FollowMode.Companion)
				{
					otherCompanion					= Singleton<CompanionTable>.Instance.Get( modeData.Items[i].Index );
				}
				else if(modeData.Items[i].Mode == FollowMode.Rotation)
				{
					var		otherRotation								= Singleton<RotationRepository>.Instance.Get(modeData.Items[i].Index);
					otherCompanion					= Singleton<CompanionTable>.Instance.Get( otherRotation.CompanionIndex );
				}

				// A mode item whose Mode is neither Companion nor Rotation reuses the companion
				// from the previous pass; with none yet, no clash is counted.
				if(otherCompanion != null && cellCompanion != null && otherCompanion.CompanionGroupIndex == cellCompanion.CompanionGroupIndex)
				{
					itemState			= ItemState.PartyGroup;
					break;
				}
			}
		}

		// At most one overlay is active, and Wait shows none.
		SetObjectActive(DeckRotationViewControl.Deck_Object_UseRotation,	itemState == ItemState.NextTime);
		SetObjectActive(DeckRotationViewControl.Deck_Object_RVOverlap,		itemState == ItemState.PartyGroup);
		SetObjectActive(DeckRotationViewControl.Deck_Object_RVSelect,			itemState == ItemState.Select);
	}

	private void OnItemClick (GameObject go)
	{
		if( deckDlg != null )
		{
			//////////////////////////////////////////////////////////////////////////////
			// 如果剩餘時間大於0時辨識為Rotation認系
			// 正在使用中
			if(itemState == ItemState.NextTime) return;

			if(itemState == ItemState.PartyGroup) return;

			// For Wait, the group check is repeated against the mode data as read at click time
			// and the click is dropped on a clash; Select skips this and goes straight to the
			// dialog.
			if(itemState == ItemState.Wait)
			{
				DataList							modeData	= Singleton<UserData2>.Instance.GetModeData(Singleton<UserData2>.Instance.selectModeCommonType);

				///////////////////////////////////////////////////////////////////////////////////////
				// 找出InfinityGridCell認系DB
				CompanionData2		cellCompanion		= null;
				CompanionData2		otherCompanion		= null;
				if(rotationSet.data.Mode == FollowMode.Companion)
				{
					cellCompanion							= Singleton<CompanionTable>.Instance.Get( rotationSet.data.Index );
				}
				else if(rotationSet.data.Mode == FollowMode.Rotation)
				{
					var		cellRotation							= Singleton<RotationRepository>.Instance.Get(rotationSet.data.Index);
					cellCompanion							= Singleton<CompanionTable>.Instance.Get( cellRotation.CompanionIndex );
				}

				for(int i = 0; i < modeData.Items.Count; i++)
				{
					if(modeData.Items[i].Mode == FollowMode.Companion)
					{
						otherCompanion							= Singleton<CompanionTable>.Instance.Get( modeData.Items[i].Index );
					}
					else if(modeData.Items[i].Mode == FollowMode.Rotation)
					{
						var		otherRotation							= Singleton<RotationRepository>.Instance.Get(modeData.Items[i].Index);
						otherCompanion							= Singleton<CompanionTable>.Instance.Get( otherRotation.CompanionIndex );
					}

					if(otherCompanion != null && cellCompanion != null && otherCompanion.CompanionGroupIndex == cellCompanion.CompanionGroupIndex)
					{
						return;
					}
				}
			}

			// The dialog receives the entry's ItemData; what it does with it is up to DeckDlg.
			deckDlg.SelectRotationSlot(rotationSet.data);
		}		
	}
}
