using UnityEngine;
using System.Collections.Generic;
using System;

public class DAPUICompanionMakingTree2 : UIForm
{
	public enum CompanionMakingTreeWidget
	{
		CompanionMakingTree_Icon_Class1,		//!<컴페니언 제작 가능 아이콘1.
		CompanionMakingTree_Icon_Class2,		//!<컴페니언 제작 가능 아이콘2.
		CompanionMakingTree_Icon_Class3,		//!<컴페니언 제작 가능 아이콘3.
		CompanionMakingTree_Icon_Class4,		//!<컴페니언 제작 가능 아이콘4.
		CompanionMakingTree_Icon_Class5,		//!<컴페니언 제작 가능 아이콘5.
		CompanionMakingTree_Icon_Class6,		//!<컴페니언 제작 가능 아이콘6.
		CompanionMakingTree_Icon_Class7,		//!<컴페니언 제작 가능 아이콘7.
		CompanionMakingTree_Icon_Class8,		//!<컴페니언 제작 가능 아이콘8.
		CompanionMakingTree_Icon_Class9,		//!<컴페니언 제작 가능 아이콘9.
		CompanionMakingTree_Icon_Class10,		//!<컴페니언 제작 가능 아이콘10.
		CompanionMakingTree_Icon_Class11,		//!<컴페니언 제작 가능 아이콘11.
		CompanionMakingTree_Icon_Class12,		//!<컴페니언 제작 가능 아이콘12.
		CompanionMakingTree_Icon_Class13,		//!<컴페니언 제작 가능 아이콘13.
		CompanionMakingTree_Icon_Class14,		//!<컴페니언 제작 가능 아이콘14.
		CompanionMakingTree_Icon_Class15,		//!<컴페니언 제작 가능 아이콘15.
		CompanionMakingTree_Icon_Class16,		//!<컴페니언 제작 가능 아이콘16.
		CompanionMakingTree_Icon_Class17,		//!<컴페니언 제작 가능 아이콘17.
		CompanionMakingTree_Sprite_Grade1,		//!<컴페니언 등급 스프라이트1.
		CompanionMakingTree_Sprite_Grade2,		//!<컴페니언 등급 스프라이트2.
		CompanionMakingTree_Sprite_Grade3,		//!<컴페니언 등급 스프라이트3.
		CompanionMakingTree_Sprite_Grade4,		//!<컴페니언 등급 스프라이트4.
		CompanionMakingTree_Sprite_Grade5,		//!<컴페니언 등급 스프라이트5.
		CompanionMakingTree_Sprite_Grade6,		//!<컴페니언 등급 스프라이트6.
		CompanionMakingTree_Sprite_Grade7,		//!<컴페니언 등급 스프라이트7.
		CompanionMakingTree_Sprite_Grade8,		//!<컴페니언 등급 스프라이트8.
		CompanionMakingTree_Sprite_Grade9,		//!<컴페니언 등급 스프라이트9.
		CompanionMakingTree_Sprite_Grade10,		//!<컴페니언 등급 스프라이트10.
		CompanionMakingTree_Sprite_Grade11,		//!<컴페니언 등급 스프라이트11.
		CompanionMakingTree_Sprite_Grade12,		//!<컴페니언 등급 스프라이트12.
		CompanionMakingTree_Sprite_Grade13,		//!<컴페니언 등급 스프라이트13.
		CompanionMakingTree_Sprite_Grade14,		//!<컴페니언 등급 스프라이트14.
		CompanionMakingTree_Sprite_Grade15,		//!<컴페니언 등급 스프라이트15.
		CompanionMakingTree_Sprite_Grade16,		//!<컴페니언 등급 스프라이트16.
		CompanionMakingTree_Sprite_Grade17,		//!<컴페니언 등급 스프라이트17.
		CompanionMakingTree_Sprite_Element1,	//!<컴페니언 속성 스프라이트1.
		CompanionMakingTree_Sprite_Element2,	//!<컴페니언 속성 스프라이트2.
		CompanionMakingTree_Sprite_Element3,	//!<컴페니언 속성 스프라이트3.
		CompanionMakingTree_Sprite_Element4,	//!<컴페니언 속성 스프라이트4.
		CompanionMakingTree_Sprite_Element5,	//!<컴페니언 속성 스프라이트5.
		CompanionMakingTree_Sprite_Element6,	//!<컴페니언 속성 스프라이트6.
		CompanionMakingTree_Sprite_Element7,	//!<컴페니언 속성 스프라이트7.
		CompanionMakingTree_Sprite_Element8,	//!<컴페니언 속성 스프라이트8.
		CompanionMakingTree_Sprite_Element9,	//!<컴페니언 속성 스프라이트9.
		CompanionMakingTree_Sprite_Element10,	//!<컴페니언 속성 스프라이트10.
		CompanionMakingTree_Sprite_Element11,	//!<컴페니언 속성 스프라이트11.
		CompanionMakingTree_Sprite_Element12,	//!<컴페니언 속성 스프라이트12.
		CompanionMakingTree_Sprite_Element13,	//!<컴페니언 속성 스프라이트13.
		CompanionMakingTree_Sprite_Element14,	//!<컴페니언 속성 스프라이트14.
		CompanionMakingTree_Sprite_Element15,	//!<컴페니언 속성 스프라이트15.
		CompanionMakingTree_Sprite_Element16,	//!<컴페니언 속성 스프라이트16.
		CompanionMakingTree_Sprite_Element17,	//!<컴페니언 속성 스프라이트17.
		CompanionMakingTree_UI2DSprite_Thumbnail1,	//!<컴페니언 이미지1.
		CompanionMakingTree_UI2DSprite_Thumbnail2,	//!<컴페니언 이미지2.
		CompanionMakingTree_UI2DSprite_Thumbnail3,	//!<컴페니언 이미지3.
		CompanionMakingTree_UI2DSprite_Thumbnail4,	//!<컴페니언 이미지4.
		CompanionMakingTree_UI2DSprite_Thumbnail5,	//!<컴페니언 이미지5.
		CompanionMakingTree_UI2DSprite_Thumbnail6,	//!<컴페니언 이미지6.
		CompanionMakingTree_UI2DSprite_Thumbnail7,	//!<컴페니언 이미지7.
		CompanionMakingTree_UI2DSprite_Thumbnail8,	//!<컴페니언 이미지8.
		CompanionMakingTree_UI2DSprite_Thumbnail9,	//!<컴페니언 이미지9.
		CompanionMakingTree_UI2DSprite_Thumbnail10,	//!<컴페니언 이미지10.
		CompanionMakingTree_UI2DSprite_Thumbnail11,	//!<컴페니언 이미지11.
		CompanionMakingTree_UI2DSprite_Thumbnail12,	//!<컴페니언 이미지12.
		CompanionMakingTree_UI2DSprite_Thumbnail13,	//!<컴페니언 이미지13.
		CompanionMakingTree_UI2DSprite_Thumbnail14,	//!<컴페니언 이미지14.
		CompanionMakingTree_UI2DSprite_Thumbnail15,	//!<컴페니언 이미지15.
		CompanionMakingTree_UI2DSprite_Thumbnail16,	//!<컴페니언 이미지16.
		CompanionMakingTree_UI2DSprite_Thumbnail17,	//!<컴페니언 이미지17.
		CompanionMakingTree_Label_ClassName1,	//!<컴페니언 직업 명1.
		CompanionMakingTree_Label_ClassName2,	//!<컴페니언 직업 명2.
		CompanionMakingTree_Label_ClassName3,	//!<컴페니언 직업 명3.
		CompanionMakingTree_Label_ClassName4,	//!<컴페니언 직업 명4.
		CompanionMakingTree_Label_ClassName5,	//!<컴페니언 직업 명5.
		CompanionMakingTree_Label_ClassName6,	//!<컴페니언 직업 명6.
		CompanionMakingTree_Label_ClassName7,	//!<컴페니언 직업 명7.
		CompanionMakingTree_Label_ClassName8,	//!<컴페니언 직업 명8.
		CompanionMakingTree_Label_ClassName9,	//!<컴페니언 직업 명9.
		CompanionMakingTree_Label_ClassName10,	//!<컴페니언 직업 명10.
		CompanionMakingTree_Label_ClassName11,	//!<컴페니언 직업 명11.
		CompanionMakingTree_Label_ClassName12,	//!<컴페니언 직업 명12.
		CompanionMakingTree_Label_ClassName13,	//!<컴페니언 직업 명13.
		CompanionMakingTree_Label_ClassName14,	//!<컴페니언 직업 명14.
		CompanionMakingTree_Label_ClassName15,	//!<컴페니언 직업 명15.
		CompanionMakingTree_Label_ClassName16,	//!<컴페니언 직업 명16.
		CompanionMakingTree_Label_ClassName17,	//!<컴페니언 직업 명17.
		CompanionMakingTree_Label_CompanionName1,	//!<컴페니언 이름1.
		CompanionMakingTree_Label_CompanionName2,	//!<컴페니언 이름2.
		CompanionMakingTree_Label_CompanionName3,	//!<컴페니언 이름3.
		CompanionMakingTree_Label_CompanionName4,	//!<컴페니언 이름4.
		CompanionMakingTree_Label_CompanionName5,	//!<컴페니언 이름5.
		CompanionMakingTree_Label_CompanionName6,	//!<컴페니언 이름6.
		CompanionMakingTree_Label_CompanionName7,	//!<컴페니언 이름7.
		CompanionMakingTree_Label_CompanionName8,	//!<컴페니언 이름8.
		CompanionMakingTree_Label_CompanionName9,	//!<컴페니언 이름9.
		CompanionMakingTree_Label_CompanionName10,	//!<컴페니언 이름10.
		CompanionMakingTree_Label_CompanionName11,	//!<컴페니언 이름11.
		CompanionMakingTree_Label_CompanionName12,	//!<컴페니언 이름12.
		CompanionMakingTree_Label_CompanionName13,	//!<컴페니언 이름13.
		CompanionMakingTree_Label_CompanionName14,	//!<컴페니언 이름14.
		CompanionMakingTree_Label_CompanionName15,	//!<컴페니언 이름15.
		CompanionMakingTree_Label_CompanionName16,	//!<컴페니언 이름16.
		CompanionMakingTree_Label_CompanionName17,	//!<컴페니언 이름17.
		CompanionMakingTree_Label_MakingTime1,	//!<제작 남은 시간1.
		CompanionMakingTree_Label_MakingTime2,	//!<제작 남은 시간2.
		CompanionMakingTree_Label_MakingTime3,	//!<제작 남은 시간3.
		CompanionMakingTree_Label_MakingTime4,	//!<제작 남은 시간4.
		CompanionMakingTree_Label_MakingTime5,	//!<제작 남은 시간5.
		CompanionMakingTree_Label_MakingTime6,	//!<제작 남은 시간6.
		CompanionMakingTree_Label_MakingTime7,	//!<제작 남은 시간7.
		CompanionMakingTree_Label_MakingTime8,	//!<제작 남은 시간8.
		CompanionMakingTree_Label_MakingTime9,	//!<제작 남은 시간9.
		CompanionMakingTree_Label_MakingTime10,	//!<제작 남은 시간10.
		CompanionMakingTree_Label_MakingTime11,	//!<제작 남은 시간11.
		CompanionMakingTree_Label_MakingTime12,	//!<제작 남은 시간12.
		CompanionMakingTree_Label_MakingTime13,	//!<제작 남은 시간13.
		CompanionMakingTree_Label_MakingTime14,	//!<제작 남은 시간14.
		CompanionMakingTree_Label_MakingTime15,	//!<제작 남은 시간15.
		CompanionMakingTree_Label_MakingTime16,	//!<제작 남은 시간16.
		CompanionMakingTree_Label_MakingTime17,	//!<제작 남은 시간17.
		CompanionMakingTree_Button_MakingOpen1,	//!<제작 버튼1.
		CompanionMakingTree_Button_MakingOpen2,	//!<제작 버튼2.
		CompanionMakingTree_Button_MakingOpen3,	//!<제작 버튼3.
		CompanionMakingTree_Button_MakingOpen4,	//!<제작 버튼4.
		CompanionMakingTree_Button_MakingOpen5,	//!<제작 버튼5.
		CompanionMakingTree_Button_MakingOpen6,	//!<제작 버튼6.
		CompanionMakingTree_Button_MakingOpen7,	//!<제작 버튼7.
		CompanionMakingTree_Button_MakingOpen8,	//!<제작 버튼8.
		CompanionMakingTree_Button_MakingOpen9,		//!<제작 버튼9.
		CompanionMakingTree_Button_MakingOpen10,	//!<제작 버튼10.
		CompanionMakingTree_Button_MakingOpen11,	//!<제작 버튼11.
		CompanionMakingTree_Button_MakingOpen12,	//!<제작 버튼12.
		CompanionMakingTree_Button_MakingOpen13,	//!<제작 버튼13.
		CompanionMakingTree_Button_MakingOpen14,	//!<제작 버튼14.
		CompanionMakingTree_Button_MakingOpen15,	//!<제작 버튼15.
		CompanionMakingTree_Button_MakingOpen16,	//!<제작 버튼16.
		CompanionMakingTree_Button_MakingOpen17,	//!<제작 버튼17.
		CompanionMakingTree_Object_Unable1, 	//!<제작 불가 오브젝트1.
		CompanionMakingTree_Object_Unable2, 	//!<제작 불가 오브젝트2.
		CompanionMakingTree_Object_Unable3, 	//!<제작 불가 오브젝트3.
		CompanionMakingTree_Object_Unable4, 	//!<제작 불가 오브젝트4.
		CompanionMakingTree_Object_Unable5, 	//!<제작 불가 오브젝트5.
		CompanionMakingTree_Object_Unable6, 	//!<제작 불가 오브젝트6.
		CompanionMakingTree_Object_Unable7, 	//!<제작 불가 오브젝트7.
		CompanionMakingTree_Object_Unable8, 	//!<제작 불가 오브젝트8.
		CompanionMakingTree_Object_Unable9, 	//!<제작 불가 오브젝트9.
		CompanionMakingTree_Object_Unable10, 	//!<제작 불가 오브젝트10.
		CompanionMakingTree_Object_Unable11, 	//!<제작 불가 오브젝트11.
		CompanionMakingTree_Object_Unable12, 	//!<제작 불가 오브젝트12.
		CompanionMakingTree_Object_Unable13, 	//!<제작 불가 오브젝트13.
		CompanionMakingTree_Object_Unable14, 	//!<제작 불가 오브젝트14.
		CompanionMakingTree_Object_Unable15, 	//!<제작 불가 오브젝트15.
		CompanionMakingTree_Object_Unable16, 	//!<제작 불가 오브젝트16.
		CompanionMakingTree_Object_Unable17, 	//!<제작 불가 오브젝트17.
		CompanionMakingTree_Object_Able1,		//!<제작 가능 오브젝트1.
		CompanionMakingTree_Object_Able2,		//!<제작 가능 오브젝트2.
		CompanionMakingTree_Object_Able3,		//!<제작 가능 오브젝트3.
		CompanionMakingTree_Object_Able4,		//!<제작 가능 오브젝트4.
		CompanionMakingTree_Object_Able5,		//!<제작 가능 오브젝트5.
		CompanionMakingTree_Object_Able6,		//!<제작 가능 오브젝트6.
		CompanionMakingTree_Object_Able7,		//!<제작 가능 오브젝트7.
		CompanionMakingTree_Object_Able8,		//!<제작 가능 오브젝트8.
		CompanionMakingTree_Object_Able9,		//!<제작 가능 오브젝트9.
		CompanionMakingTree_Object_Able10,		//!<제작 가능 오브젝트10.
		CompanionMakingTree_Object_Able11,		//!<제작 가능 오브젝트11.
		CompanionMakingTree_Object_Able12,		//!<제작 가능 오브젝트12.
		CompanionMakingTree_Object_Able13,		//!<제작 가능 오브젝트13.
		CompanionMakingTree_Object_Able14,		//!<제작 가능 오브젝트14.
		CompanionMakingTree_Object_Able15,		//!<제작 가능 오브젝트15.
		CompanionMakingTree_Object_Able16,		//!<제작 가능 오브젝트16.
		CompanionMakingTree_Object_Able17,		//!<제작 가능 오브젝트17.
		CompanionMakingTree_Object_Progress1,	//!<제작 진행 오브젝트1.
		CompanionMakingTree_Object_Progress2,	//!<제작 진행 오브젝트2.
		CompanionMakingTree_Object_Progress3,	//!<제작 진행 오브젝트3.
		CompanionMakingTree_Object_Progress4,	//!<제작 진행 오브젝트4.
		CompanionMakingTree_Object_Progress5,	//!<제작 진행 오브젝트5.
		CompanionMakingTree_Object_Progress6,	//!<제작 진행 오브젝트6.
		CompanionMakingTree_Object_Progress7,	//!<제작 진행 오브젝트7.
		CompanionMakingTree_Object_Progress8,	//!<제작 진행 오브젝트8.
		CompanionMakingTree_Object_Progress9,	//!<제작 진행 오브젝트9.
		CompanionMakingTree_Object_Progress10,	//!<제작 진행 오브젝트10.
		CompanionMakingTree_Object_Progress11,	//!<제작 진행 오브젝트11.
		CompanionMakingTree_Object_Progress12,	//!<제작 진행 오브젝트12.
		CompanionMakingTree_Object_Progress13,	//!<제작 진행 오브젝트13.
		CompanionMakingTree_Object_Progress14,	//!<제작 진행 오브젝트14.
		CompanionMakingTree_Object_Progress15,	//!<제작 진행 오브젝트15.
		CompanionMakingTree_Object_Progress16,	//!<제작 진행 오브젝트16.
		CompanionMakingTree_Object_Progress17,	//!<제작 진행 오브젝트17.
	};

	private TownDlg m_TownDlg = null;
	private List<CompanionMakingData> m_CompanionMakingData = new List<CompanionMakingData>();
	private List<bool> m_UseQuick = new List<bool>();
	private int m_ImmediateCompleteIndex = -1;

	public override void BindWidgets()
	{
		base.BindWidgets();
		
		Init_Objects<CompanionMakingTreeWidget>();
	}

	public override void RegisterButtonEvents()
	{
		base.RegisterButtonEvents();
		
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen1, OnClicked_Open1);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen2, OnClicked_Open2);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen3, OnClicked_Open3);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen4, OnClicked_Open4);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen5, OnClicked_Open5);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen6, OnClicked_Open6);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen7, OnClicked_Open7);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen8, OnClicked_Open8);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen9, OnClicked_Open9);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen10, OnClicked_Open10);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen11, OnClicked_Open11);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen12, OnClicked_Open12);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen13, OnClicked_Open13);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen14, OnClicked_Open14);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen15, OnClicked_Open15);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen16, OnClicked_Open16);
		Register_EventHandler<UIButton>(CompanionMakingTreeWidget.CompanionMakingTree_Button_MakingOpen17, OnClicked_Open17);
	}

	public override void Awake ()
	{
		BindWidgets();
		RegisterButtonEvents();

		SetupGrid();
		OpenForm();
	}

	/// <summary>
	/// Runs every frame, but does work only while a row is marked as in progress.
	/// m_ImmediateCompleteIndex is 0-based and widget names are 1-based, so index 2 drives
	/// CompanionMakingTree_Label_MakingTime3.
	/// </summary>
	public override void Update ()
	{
		if ( m_ImmediateCompleteIndex == -1 )
			return;

		CompanionMakingTreeWidget PELRINEXObj = CompanionMakingTreeWidget.CompanionMakingTree_Label_MakingTime1;
		// The widget is looked up by its enum name, so each group in CompanionMakingTreeWidget
		// must keep the exact "Name1".."Name17" pattern or the lookup fails.
		PELRINEXObj = UiHelper.GetEnum<CompanionMakingTreeWidget>( string.Format("CompanionMakingTree_Label_MakingTime{0}", m_ImmediateCompleteIndex + 1) );

		UserData2 mng = Singleton<UserData2>.Instance;
		// Each frame re-reads the current crafting slot, so the countdown follows speed-ups made
		// elsewhere without the tree being rebuilt.
		CraftingSlotData data = mng.GetImmediateCompleteData( CooldownSource.Making, 1, 0 );
		if ( data == null )
			return;
		TimeSpan t = UserData2.GetDestEndTime( data.Data.EventTime );
		// While time remains the label shows it. Once it reaches zero, only the progress object is
		// hidden. The index is not cleared, so this check keeps running each frame.
		if ( t.TotalMilliseconds > 0 )
		{
			SetText( PELRINEXObj, UiHelper.FormatTimeSpan(t) );
		}
		else
		{
			CompanionMakingTreeWidget PELRINEXObj_Prog = CompanionMakingTreeWidget.CompanionMakingTree_Object_Progress1;
			PELRINEXObj_Prog = UiHelper.GetEnum<CompanionMakingTreeWidget>( string.Format("CompanionMakingTree_Object_Progress{0}", m_ImmediateCompleteIndex + 1) );

			SetActive(PELRINEXObj_Prog, false);
		}
	}

	/// <summary>
	/// Routes a tap on a row by slot index. If the slot is the one being crafted and time remains,
	/// the speed-up dialog opens. If its time has run out, completion is requested. Any other slot
	/// opens the crafting dialog for that slot.
	/// </summary>
	private void Callback_OnClicked_OpenCompanionSpeedUpDlg(int nItemIndex)
	{
		// TownDlg is looked up on the first tap and cached, so later taps skip the search.
		if (m_TownDlg == null)
		{
			m_TownDlg = UiHelper.GetDialog<TownDlg>();
		}

		UserData2 mng = Singleton<UserData2>.Instance;
		CraftingSlotData data = mng.GetImmediateCompleteData( CooldownSource.Making, 1, 0 );
		// A slot matches only when a crafting entry exists and its UseSlotIndex equals the tapped
		// slot. With no crafting entry, every tap goes to the crafting dialog.
		if (data != null && data.Data.UseSlotIndex == nItemIndex)
		{
			if (UserData2.GetDestEndTime(data.Data.EventTime).TotalMilliseconds > 0)
			{
				SpeedUpDlg speedUpDlg = UiHelper.OpenUIForm<SpeedUpDlg>();
				speedUpDlg.SetTimerSlot(data);
			}
			else
			{
				m_TownDlg.RequestImmediateMaking(data);
			}			
		}
		else
		{
			m_TownDlg.SetCompanionMakingSlot(nItemIndex);
		}
	}

	/// <summary>
	/// Rebuilds every row of the tree from m_CompanionMakingData. Row i fills widgets with suffix i
	/// + 1, so the list must hold at most 17 entries, one for each widget group in the enum. It
	/// also rebuilds m_UseQuick in the same order, one flag per row, which the click handlers read
	/// by row index.
	/// </summary>
	public void InitDetailInfo_1_Dlg( int index, bool bEnable )
	{
		CompanionMakingTreeWidget obj_Icon_Class = CompanionMakingTreeWidget.CompanionMakingTree_Icon_Class1;
		CompanionMakingTreeWidget obj_Sprite_Grade = CompanionMakingTreeWidget.CompanionMakingTree_Sprite_Grade1;
		CompanionMakingTreeWidget obj_Sprite_Element = CompanionMakingTreeWidget.CompanionMakingTree_Sprite_Element1;
		CompanionMakingTreeWidget obj_UI2DSprite_Thumbnail = CompanionMakingTreeWidget.CompanionMakingTree_UI2DSprite_Thumbnail1;
		CompanionMakingTreeWidget obj_Label_ClassName = CompanionMakingTreeWidget.CompanionMakingTree_Label_ClassName1;
		CompanionMakingTreeWidget obj_Label_CompanionName = CompanionMakingTreeWidget.CompanionMakingTree_Label_CompanionName1;
		CompanionMakingTreeWidget obj_Able = CompanionMakingTreeWidget.CompanionMakingTree_Object_Able1;
		CompanionMakingTreeWidget obj_Unable = CompanionMakingTreeWidget.CompanionMakingTree_Object_Unable1;
		CompanionMakingTreeWidget obj_Progress = CompanionMakingTreeWidget.CompanionMakingTree_Object_Progress1;

		Companion2 companion = Singleton<CompanionDatabase>.Instance.GetData(index);
		m_CompanionMakingData = Singleton<CompanionMakingGroupManager>.Instance.GetByLevel(companion.Id);

		UserData2 mng = Singleton<UserData2>.Instance;
		// A single crafting entry is read once for the whole pass. While it exists, every row
		// except the one it names is shown as unavailable.
		CraftingSlotData makeData = mng.GetImmediateCompleteData( CooldownSource.Making, 1, 0 );

		// Only companions in the Enable state count as owned when checking requirements.
		List<Companion> cList = mng.GetCompanionList(ToggleState.Enable);

		// m_UseQuick is cleared and refilled in row order, so a click handler's index lines up
		// with the same row of m_CompanionMakingData.
		m_UseQuick.Clear();
		m_ImmediateCompleteIndex = -1;

		CompanionMakingData data = null;
		CompanionData2 table = null;
		ClassRecord classTable = null;
		// Per row: set the name, grade, element, class and thumbnail, then pick exactly one of the
		// Able, Unable and Progress objects. The crafting check runs last, so it overrides the
		// requirement result.
		for (int i = 0; i < m_CompanionMakingData.Count; i++)
		{
			data = m_CompanionMakingData[i];
			table = Singleton<CompanionTable>.Instance.GetData(data.CompanionIndex);

			obj_Label_CompanionName = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Label_CompanionName{0}", (i + 1)));
			classTable = Singleton<ClassTable>.Instance.GetData(table.Category);
			SetText(obj_Label_CompanionName, classTable.CompanionClassName);

			obj_Sprite_Grade = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Sprite_Grade{0}", (i + 1)));
			SetSpriteName(obj_Sprite_Grade, Companion.GetGradeIconPath( table.Target ));

			obj_Sprite_Element = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Sprite_Element{0}", (i + 1)));
			SetSpriteName(obj_Sprite_Element, Companion.GetElementIconPath( table.Element ));

			obj_Icon_Class = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Icon_Class{0}", (i + 1)));
			
			obj_Label_ClassName = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Label_ClassName{0}", (i + 1)));
			SetSpriteName(obj_Icon_Class, Companion.GetClassIconPath( table.Cost ));
			SetText(obj_Label_ClassName, Companion.GetClassText( table.Cost ));
			
			obj_UI2DSprite_Thumbnail = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_UI2DSprite_Thumbnail{0}", (i + 1)));
			string path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, table.Thumbnail);
			UI2DSprite thumbnail = this.GetComponent<UI2DSprite>(obj_UI2DSprite_Thumbnail);
			thumbnail.sprite2D = UiHelper.LoadResource<Sprite>(path);

			obj_Able = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Object_Able{0}", (i + 1)));
			obj_Unable = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Object_Unable{0}", (i + 1)));
			obj_Progress = UiHelper.GetEnum<CompanionMakingTreeWidget>(
				string.Format("CompanionMakingTree_Object_Progress{0}", (i + 1)));

			bool bUse = true;
			// When the whole tree is disabled, every row shows Unable and cannot be tapped,
			// whatever its requirements are.
			if (!bEnable)
			{
				SetActive(obj_Able, false);
				SetActive(obj_Unable, true);
				SetActive(obj_Progress, false);
				bUse = false;
			}
			else
			{
				// A zero or negative NeedCompanionCount means there are no prerequisites. Such a
				// row is available without looking at ListNeedCompanions.
				if (data.EntryCount <= 0)
				{
					SetActive(obj_Able, true);
					SetActive(obj_Unable, false);
					SetActive(obj_Progress, false);
				}
				else
				{
					int needIdx = 0;

					// Every listed companion index must appear in the enabled list, and the loop
					// stops at the first one that is missing. A duplicate index is satisfied by
					// the same single companion. For example, a list of {5, 5} passes if one
					// companion with index 5 is owned.
					while (needIdx < data.Entries.Count)
					{
						int companionIdx = data.Entries[needIdx];
						Companion findComp = cList.Find(
							delegate(Companion x)
						{
							return (x.Info.index == companionIdx);
						});

						if (findComp == null)
						{
							bUse = false;
							break;
						}
						else
						{
							++needIdx;
						}
					}

					// The Progress object is left untouched here, so it keeps the state an earlier
					// pass gave it until the crafting check below sets it.
					SetActive(obj_Able, bUse);
					SetActive(obj_Unable, !bUse);
				}				

				// While anything is being crafted, only one row stays tappable: the row whose
				// SlotIndex matches the crafting slot.
				if ( makeData != null )
				{
					if (makeData.Data.UseSlotIndex == data.SlotIndex)
					{
						SetActive(obj_Able, false);
						SetActive(obj_Unable, false);
						// Records which row the per-frame countdown in Update should refresh.
						m_ImmediateCompleteIndex = i;
						bUse = true;

						// Progress is shown only while time remains. At zero both Able and Unable
						// stay hidden, and a tap on this row requests completion.
						if ( UserData2.GetDestEndTime( makeData.Data.EventTime ).TotalMilliseconds > 0 )
							SetActive(obj_Progress, true);
						else
							SetActive(obj_Progress, false);
					}
					else
					{
						// Another slot is busy crafting, so this row is blocked until that
						// crafting ends.
						SetActive(obj_Able, false);
						SetActive(obj_Unable, true);
						SetActive(obj_Progress, false);

						bUse = false;
					}
				}
			}

			// Adds one flag per row, even for rows that were marked unavailable, so the list
			// length always equals the row count.
			m_UseQuick.Add(bUse);
		}
	}

	//!<제작 버튼1 클릭.
	protected void OnClicked_Open1()
	{
		// The flag must exist before any tap, and only InitDetailInfo_1_Dlg fills it. A false flag
		// ignores the tap, which covers rows that are disabled, missing companions, or blocked by
		// another crafting.
		if (!m_UseQuick[0])
		{
			return;
		}
		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[0].SlotIndex);
		}
	}

	//!<제작 버튼2 클릭.
	protected void OnClicked_Open2()
	{
		if (!m_UseQuick[1])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[1].SlotIndex);
		}
	}

	//!<제작 버튼3 클릭.
	protected void OnClicked_Open3()
	{
		if (!m_UseQuick[2])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[2].SlotIndex);
		}
	}

	//!<제작 버튼4 클릭.
	protected void OnClicked_Open4()
	{
		if (!m_UseQuick[3])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[3].SlotIndex);
		}
	}

	//!<제작 버튼5 클릭.
	protected void OnClicked_Open5()
	{
		if (!m_UseQuick[4])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[4].SlotIndex);
		}
	}

	//!<제작 버튼6 클릭.
	protected void OnClicked_Open6()
	{
		if (!m_UseQuick[5])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[5].SlotIndex);
		}
	}

	//!<제작 버튼7 클릭.
	protected void OnClicked_Open7()
	{
		if (!m_UseQuick[6])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[6].SlotIndex);
		}
	}

	//!<제작 버튼8 클릭.
	protected void OnClicked_Open8()
	{
		if (!m_UseQuick[7])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[7].SlotIndex);
		}
	}

	//!<제작 버튼9 클릭.
	protected void OnClicked_Open9()
	{
		if (!m_UseQuick[8])
		{
			return;
		}

		if (m_CompanionMakingData.Count > 0)
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[8].SlotIndex);
		}
	}

	//!<제작 버튼10 클릭.
	protected void OnClicked_Open10()
	{
		if (!m_UseQuick[9])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[9].SlotIndex);
		}
	}

	//!<제작 버튼11 클릭.
	protected void OnClicked_Open11()
	{
		if (!m_UseQuick[10])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[10].SlotIndex);
		}
	}

	//!<제작 버튼12 클릭.
	protected void OnClicked_Open12()
	{
		if (!m_UseQuick[11])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[11].SlotIndex);
		}
	}

	//!<제작 버튼13 클릭.
	protected void OnClicked_Open13()
	{
		if (!m_UseQuick[12])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[12].SlotIndex);
		}
	}

	//!<제작 버튼14 클릭.
	protected void OnClicked_Open14()
	{
		if (!m_UseQuick[13])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[13].SlotIndex);
		}
	}

	//!<제작 버튼15 클릭.
	protected void OnClicked_Open15()
	{
		if (!m_UseQuick[14])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[14].SlotIndex);
		}
	}
	//!<제작 버튼16 클릭.
	protected void OnClicked_Open16()
	{
		if (!m_UseQuick[15])
		{
			return;
		}

		if (m_CompanionMakingData.Count > 0)
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[15].SlotIndex);
		}
	}

	//!<제작 버튼17 클릭.
	protected void OnClicked_Open17()
	{
		if (!m_UseQuick[16])
		{
			return;
		}

		if ( m_CompanionMakingData.Count > 0 )
		{
			Callback_OnClicked_OpenCompanionSpeedUpDlg(m_CompanionMakingData[16].SlotIndex);
		}
	}
}
