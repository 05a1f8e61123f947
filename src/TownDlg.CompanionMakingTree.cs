/*
 * Fills and drives the companion-making parts of the town dialog. SetCompanionMakingSlot records
 * the chosen making entry in ProductionId and fills the detail panel from the static tables and
 * the player's data. OnClick_CMIngredientIcon later reads ProductionId back, so a slot has to be
 * set before an ingredient icon is clicked. Other methods open the making-tree popup, place a
 * building's Spine rig beside a window anchor, toggle the folded or spread menu, and reset the
 * making-slot status markers. Two expression-bodied wrappers at the end forward to the click
 * handlers.
 */
using eToggleState = TownDlg.FoldState;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using PELRINEX.Libs;


public partial class TownDlg : UIForm
{
	#region CompanionMakingSlot
	/// <summary>
	/// Builds the whole detail view for one making entry. It reads the table data for the
	/// companion, the skills of the player's owned copy and the recipe costs, showing each cost as
	/// affordable or not.
	/// </summary>
	public void SetCompanionMakingSlot( int inCompanionMakingDataGID )
	{
		SetMakingPanelShown( true );
		// Stored so that OnClick_CMIngredientIcon can look up the same recipe later.
		ProductionId = inCompanionMakingDataGID;

		// 데이터
		CompanionMakingData makingData = Singleton<CompanionMakingGroupManager>.Instance.Get( inCompanionMakingDataGID );
		CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get( makingData.CompanionIndex );
		ClassRecord nameRecord = Singleton<ClassTable>.Instance.Get( companionData.Category );
		SetLabelText( PanelElement.CompanionMaking_Label_MakingCompanionName , nameRecord.Text );
		SetSprite( PanelElement.CompanionMaking_Sprite_MakingCompanionGrade , Companion.GetGradeIconPath( companionData.Grade ) );
		SetSprite( PanelElement.CompanionMaking_Sprite_MakingCompanionElement , Companion.GetElementIconPath( companionData.Element ) );
		SetSprite( PanelElement.CompanionMaking_Icon_MakingCompanionClass , Companion.GetClassIconPath( companionData.ClassType ) );
		SetLabelText( PanelElement.CompanionMaking_Label_MakingCompanionClassName , Companion.GetClassText( companionData.ClassType ) );

		// The thumbnail is set as a sprite loaded from a resolved resource path, not through
		// SetSprite like the other icons.
		string thumbnailPath = ResourcePathResolver.GetResourcePath( ResourcePathResolver.ResourceKind.CompanionThumbnail , companionData.Thumbnail );
		UI2DSprite thumbnailSprite = this.FindChild<UI2DSprite>( PanelElement.CompanionMaking_UI2DSprite_MakingCompanionThumbnail );
		thumbnailSprite.sprite2D = UiHelper.Load<Sprite>( thumbnailPath );

		Companion ownedCompanion = Singleton<UserData2>.Instance.GetOwned( makingData.CompanionIndex );

		// Skill data is looked up in SkillTable3 with the owned skill's Level as the key, for the
		// normal and the ultimate skill alike.
		UpgradeStateData skillState = ownedCompanion.Skills.Find( x => x.Definition == SkillFilter.NormalSkill );
		SkillData skillData = Singleton<SkillTable3>.Instance.Get( skillState.Level );
		SetSprite( PanelElement.CompanionMaking_Icon_NormalSkill , skillData.IconName );
		AwakenNameData skillName = Singleton<SkillNameTable>.Instance.Get( skillData.NameId );
		SetLabelText( PanelElement.CompanionMaking_Label_NormalSkillName , skillName.Text );

		skillState = ownedCompanion.Skills.Find( x => x.Definition == SkillFilter.UltimateSkill );
		skillData = Singleton<SkillTable3>.Instance.Get( skillState.Level );
		SetSprite( PanelElement.CompanionMaking_Icon_UltimateSkill , skillData.IconName );
		skillName = Singleton<SkillNameTable>.Instance.Get( skillData.NameId );
		SetLabelText( PanelElement.CompanionMaking_Label_UltimateSkillName , skillName.Text );

		// Awaken passive skills fill numbered slots starting at 1. With two such skills,
		// AwakenPassiveSkill1 and AwakenPassiveSkill2 are filled, and any higher-numbered slot
		// keeps whatever it showed before.
		List<UpgradeStateData> awakenSkills = ownedCompanion.Skills.FindAll( x => x.Definition == SkillFilter.AwakenPassiveSkill );
		for ( int i = 0; i < awakenSkills.Count; i++ )
		{
			skillState = awakenSkills[ i ];
			skillData = Singleton<SkillTable3>.Instance.Get( skillState.Level );
			var awakenIconEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Icon_AwakenPassiveSkill{0}" , i + 1 ) );
			var awakenNameEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_AwakenPassiveSkill{0}Name" , i + 1 ) );
			SetSprite( awakenIconEnabled , skillData.IconName );
			skillName = Singleton<SkillNameTable>.Instance.Get( skillData.NameId );
			SetLabelText( awakenNameEnabled , skillName.Text );
		}

		// The operate skill comes from the companion group's Rank. Its Name is used as the sprite
		// name, and its Id is used as a key into ClassTable for the label text.
		CompanionGroup companionGroup = Singleton<CompanionGroupTable>.Instance.Get( companionData.CompanionGroupIndex );
		OperateSkill operateSkill = Singleton<OperateSkillTable>.Instance.Get( companionGroup.Rank );
		SetSprite( PanelElement.CompanionMaking_Icon_OperateSkill , operateSkill.Name );
		nameRecord = Singleton<ClassTable>.Instance.Get( operateSkill.Id );
		SetLabelText( PanelElement.CompanionMaking_Label_CompanionMakingOperateSkillName , nameRecord.Text );

		MakingRecipe makingRecipe = Singleton<MakingRecipeTable>.Instance.Get( makingData.Cost );
		// Only Ingredient costs go into the three ingredient rows. The money cost is handled
		// separately below.
		List<ItemMatcher> makingCost = makingRecipe.Costs.FindAll( x => x.ItemKind == RewardType.Ingredient );
		ItemMatcher intendingRubyItemData = null;
		// There are always three ingredient rows. Each row is shown only if the recipe has an
		// ingredient for it, so a recipe with two ingredients hides row 3.
		for ( int i = 0; i < 3; i++ )
		{
			var outerContainerObjectEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Object_MakingIngredient{0}" , i + 1 ) );
			SetActive( outerContainerObjectEnabled , i < makingCost.Count );
			if ( i < makingCost.Count )
			{
				intendingRubyItemData = makingCost[ i ];
				var makingIngredientSpriteIconEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Icon_MakingIngredient{0}Icon" , i + 1 ) );
				SetSprite( makingIngredientSpriteIconEnabled , UiHelper.GetItemIcon( intendingRubyItemData.ItemKind , intendingRubyItemData.Id ) );

				var makingIngredientLabelNameEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_MakingIngredient{0}Name" , i + 1 ) );
				SetLabelText( makingIngredientLabelNameEnabled , UiHelper.GetItemName( intendingRubyItemData.ItemKind , intendingRubyItemData.Id ) );

				int currentItemAmount = Singleton<UserData2>.Instance.GetOwned( intendingRubyItemData.ItemKind , intendingRubyItemData.Id );
				// SecondaryId is the required amount. For example, owning 5 of an ingredient that
				// needs 8 makes this false, so the Unable label shows "5/8" and the Able label is
				// hidden.
				var isEnableEnoughRubyItemData = currentItemAmount >= intendingRubyItemData.SecondaryId;
				var makingIngredientLabelAmountAbleEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_MakingIngredient{0}AmountAble" , i + 1 ) );
				var makingIngredientLabelAmountUnableEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_MakingIngredient{0}AmountUnable" , i + 1 ) );
				SetActive( makingIngredientLabelAmountAbleEnabled , isEnableEnoughRubyItemData );
				SetActive( makingIngredientLabelAmountUnableEnabled , !isEnableEnoughRubyItemData );

				makingIngredientLabelAmountAbleEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_MakingIngredient{0}AmountAble" , i + 1 ) );
				makingIngredientLabelAmountUnableEnabled = UiHelper.ParseEnum<PanelElement>( string.Format( "CompanionMaking_Label_MakingIngredient{0}AmountUnable" , i + 1 ) );
				if ( isEnableEnoughRubyItemData )
					SetLabelText( makingIngredientLabelAmountAbleEnabled , string.Format( "{0}/{1}" , currentItemAmount , intendingRubyItemData.SecondaryId ) );
				else
					SetLabelText( makingIngredientLabelAmountUnableEnabled , string.Format( "{0}/{1}" , currentItemAmount , intendingRubyItemData.SecondaryId ) );
			}
		}

		// SecondaryId here is the money amount, and HasEnough decides which of the two cost
		// objects is visible. The "{0:n0}" format adds group separators and no decimals, so 12500
		// shows as "12,500" in cultures that use commas.
		ItemMatcher makingCostMoney = makingRecipe.Costs.Find( x => x.ItemKind == RewardType.Money );
		var isEnabledEnoughMoney = Singleton<UserData2>.Instance.HasEnough( makingCostMoney.ItemKind , makingCostMoney.Id , makingCostMoney.SecondaryId );
		SetActive( PanelElement.CompanionMaking_Object_CompanionMakingRubyAble , isEnabledEnoughMoney );
		SetActive( PanelElement.CompanionMaking_Object_CompanionMakingRubyUnable , !isEnabledEnoughMoney );
		if ( isEnabledEnoughMoney )
		{
			SetLabelText( PanelElement.CompanionMaking_Label_CMRubyConsumeValueAble , string.Format( "{0:n0}" , makingCostMoney.SecondaryId ) );
		}
		else
		{
			SetLabelText( PanelElement.CompanionMaking_Label_CMRubyConsumeValueUnable , string.Format( "{0:n0}" , makingCostMoney.SecondaryId ) );
		}

		// Weight is passed to FormatTime as the making duration shown in the panel.
		SetLabelText( PanelElement.CompanionMaking_Label_CompanionMakingTime , UiHelper.FormatTime( makingData.Weight ) );
	}

	/// <summary>
	/// Hides every sub-panel the town dialog can show, so no making or gain window stays open
	/// behind another.
	/// </summary>
	private void CloseCompanionMakingTreeSlot()
	{
		// 모든 하위 창 비활성
		SetRubyPanelVisible( false );
		SetDiamondGainVisible( false );
		SetRuneMakingPanelVisible( false );
		SetEnchantPanelVisible( false );
		SetCompanionMakingShown( false );
		SetEquipmentGainVisible( false );
		SetCompanionMakingShown( false );
	}
	#endregion

	#region CompanionMakingMenu
	/// <summary>
	/// Exactly one of the two menu objects is active for Fold or Unfold. Any other state value
	/// would hide both.
	/// </summary>
	private void CompanionMakingTreeMenuState(eToggleState inEToggleState)
	{
		SetActive(PanelElement.Town_Object_MenuSpread, inEToggleState == eToggleState.Unfold);

		SetActive(PanelElement.Town_Object_MenuFold, inEToggleState == eToggleState.Fold);
	}
	#endregion

	#region NextCompanionMakingTreeSubWindow
	/// <summary>
	/// Creates the Spine rig for the building tied to a facility and places it at a window anchor.
	/// If the player has no such building, the level 1 table row is used.
	/// </summary>
	private void OnClick_CompanionMaking( ref SpineCharacterView dapuiCompanionMaking_CharacterRig , TownFacility buildingType , UIPanel parentPanel , PanelElement Object_NextMakingWindow )
	{
		Building tempBuildingData = Singleton<UserData2>.Instance.GetBuilding( buildingType );
		BuildingLevel tableTempBuilding;
		// 해당 건물을 짓지 않았을 경우 LvDB_1
		if ( tempBuildingData != null )
			tableTempBuilding = Singleton<BuildingTable>.Instance.GetBuilding( buildingType , tempBuildingData.Info.level );
		else
			tableTempBuilding = Singleton<BuildingTable>.Instance.GetBuilding( buildingType , 1 );  // 해당 건물을 짓지 않았을 경우 LvDB_1

		// The building's Title is used both as the resource key for the skeleton asset and as the
		// skin name applied below.
		string pathCharacterAsset = ResourcePathResolver.GetResourcePath( ResourcePathResolver.ResourceKind.Building , tableTempBuilding.Title );
		// The rig is placed at the anchor's world position, shifted by 0.001 along z.
		Vector3 makingObjectPosition = GetTransform( Object_NextMakingWindow ).position + new Vector3(0f , 0f , 0.001f);

		dapuiCompanionMaking_CharacterRig.Create( pathCharacterAsset , parentPanel , parentPanel.gameObject );
		dapuiCompanionMaking_CharacterRig.SetPosition( makingObjectPosition );
		dapuiCompanionMaking_CharacterRig.ApplySkin( tableTempBuilding.Title );
		// Starts the Idle animation on a loop after create, position and skin are done.
		dapuiCompanionMaking_CharacterRig.PlayAnimation( EffectNames.Idle , true );
	}

	/// <summary>
	/// Checks the player's buildings and resets the status markers for the rune-making and
	/// companion-making slots. In each branch shown, all three markers for each building are turned
	/// off.
	/// </summary>
	private void UpdateMakingSlotStatus()
	{
		Building runeMakingBuilding = Singleton<UserData2>.Instance.GetBuilding( TownFacility.RuneMaking );
		if ( runeMakingBuilding != null )
		{
			BuildingLevel runeMakingLevel = Singleton<BuildingTable>.Instance.GetBuilding( runeMakingBuilding.Info.Facility , runeMakingBuilding.Info.level );
			LevelEffect slotEffect = runeMakingLevel.Effects.Find( x => x.Stat == BuildingStat.MakingSlotNum );
			bool isMaking = false;
			// Checks up to MakingSlotNum slots and stops at the first one that is cooling down.
			// With a value of 3 where slot 1 is busy, slots 0 and 1 are checked. A value of 0
			// leaves isMaking false.
			for ( int i = 0; i < slotEffect.value; i++ )
			{
				isMaking = Singleton<UserData2>.Instance.IsCoolingDown( CooldownSource.Making , 0 , i );
				if ( isMaking )
					break;
			}

			if ( isMaking )
			{
				SetActive( PanelElement.Town_Object_RMSMakingTime , false );
				SetActive( PanelElement.Town_Object_RMSMakingTimeFree , false );
				SetActive( PanelElement.Town_Object_RMSMakingCompleteAble , false );
			}
			else
			{
				SetActive( PanelElement.Town_Object_RMSMakingTime , false );
				SetActive( PanelElement.Town_Object_RMSMakingTimeFree , false );
				SetActive( PanelElement.Town_Object_RMSMakingCompleteAble , false );
			}
		}
		else
		{
			SetActive( PanelElement.Town_Object_RMSMakingTime , false );
			SetActive( PanelElement.Town_Object_RMSMakingTimeFree , false );
			SetActive( PanelElement.Town_Object_RMSMakingCompleteAble , false );
		}

		Building companionMakingBuilding = Singleton<UserData2>.Instance.GetBuilding( TownFacility.CompanionMaking );
		if ( companionMakingBuilding != null )
		{
			SetActive( PanelElement.Town_Object_CMSMakingTime , false );
			SetActive( PanelElement.Town_Object_CMSMakingTimeFree , false );
			SetActive( PanelElement.Town_Object_CMSMakingCompleteAble , false );
		}
		else
		{
			SetActive( PanelElement.Town_Object_CMSMakingTime , false );
			SetActive( PanelElement.Town_Object_CMSMakingTimeFree , false );
			SetActive( PanelElement.Town_Object_CMSMakingCompleteAble , false );
		}
	}

	/// <summary>
	/// Opens the item-acquire window for the ingredient in the given row. The row is taken from the
	/// recipe of the entry stored in ProductionId.
	/// </summary>
	private void OnClick_CMIngredientIcon( int inCMIndex )
	{
		CompanionMakingData tempMakingData = Singleton<CompanionMakingGroupManager>.Instance.Get( ProductionId );
		MakingRecipe tempMakingRecipe = Singleton<MakingRecipeTable>.Instance.Get( tempMakingData.Cost );
		List<ItemMatcher> makingCost = tempMakingRecipe.Costs.FindAll( x=>x.ItemKind == RewardType.Ingredient );

		// Ignores indexes past the ingredient list. With two ingredients, index 2 returns without
		// opening anything.
		if ( makingCost.Count <= inCMIndex )
			return;

		ItemAcquireDlg tempItemAcquireDlg = UiHelper.OpenUIForm<ItemAcquireDlg>();
		tempItemAcquireDlg.ShowAcquire( makingCost[ inCMIndex ].Id );
	}
	#endregion

	/// <summary>
	/// Replaces any open popup with the making-tree prefab for makingTreeCompanionId. It then
	/// attaches a tree controller chosen by how many making entries that companion has.
	/// </summary>
	public void OpenCompanionMakingTreeSubWindow()
	{
		DestroyPopup();

		Companion2 tableTemp = Singleton<CompanionDatabase>.Instance.Get( makingTreeCompanionId );
		string treePath = ResourcePathResolver.GetResourcePath( ResourcePathResolver.ResourceKind.CompanionMakingTree , tableTemp.Name );
		GameObject tb_treeAsset = UiHelper.Load<GameObject>( treePath );
		GameObject instTb_tree = GameObject.Instantiate( tb_treeAsset );
		// Parenting with worldPositionStays false keeps the prefab's local layout under the tree
		// anchor. The scale is then reset, and the layer is copied so the tree matches the
		// anchor's layer.
		instTb_tree.transform.SetParent( GetTransform( PanelElement.CompanionMaking_Object_MakingTree ) , false );
		instTb_tree.transform.localScale = Vector3.one;
		TransformHelper.SetLayer( instTb_tree.transform , GetObject( PanelElement.CompanionMaking_Object_MakingTree ).gameObject.layer );

		int companionNodeCount = Singleton<CompanionMakingGroupManager>.Instance.GetByLevel( tableTemp.Id ).Count;
		// A count of 13 uses DAPUICompanionMakingTree and a count of 17 uses
		// DAPUICompanionMakingTree2. Each is added if the prefab lacks it. Any other count leaves
		// the tree without a controller, and activePopup is not assigned here.
		if ( companionNodeCount == 13 )
		{
			var treeFourUI = instTb_tree.GetComponent<DAPUICompanionMakingTree>();
			if ( treeFourUI == null )
			{
				treeFourUI = instTb_tree.AddComponent<DAPUICompanionMakingTree>();
			}
			treeFourUI.RefreshSlots( tableTemp.Id , makingTreeUnlocked );

			activePopup = treeFourUI;
		}
		else if ( companionNodeCount == 17 )
		{
			var treeFiveUI = instTb_tree.GetComponent<DAPUICompanionMakingTree2>();
			if ( treeFiveUI == null )
			{
				treeFiveUI = instTb_tree.AddComponent<DAPUICompanionMakingTree2>();
			}
			treeFiveUI.InitDetailInfo_1_Dlg( tableTemp.Id , makingTreeUnlocked );

			activePopup = treeFiveUI;
		}
	}

	/// <summary>
	/// Forwards to OnClick_CompanionMaking with the same arguments, passing the rig by ref.
	/// </summary>
	private void SetSpineCounterPosition(ref SpineCharacterView rig, TownFacility type, UIPanel panel, PanelElement position) => OnClick_CompanionMaking(ref rig, type, panel, position);
	/// <summary>
	/// Forwards the row index to OnClick_CMIngredientIcon.
	/// </summary>
	private void ShowCompanionGroup(int index) => OnClick_CMIngredientIcon(index);
}
