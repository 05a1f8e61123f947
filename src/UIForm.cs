using System;
using UnityEngine;

/// <summary>
/// Base of every dialog. UIFormManager runs the hooks in the order OnInit (elements), OnDisplay
/// (button events), EnterUIHook (grids), OnRefresh (open; only while Visible, so a form that is only
/// loaded is not opened); ExitUIHook closes. Dialogs override the hooks under many names; each hook
/// below runs the names of its step.
/// </summary>
public class UIForm : UIElementBehaviour
{
	public enum UIFormType
	{
		UI_NORMAL,
		UI_POPUP,
	}

	public UIFormType UIType;
	public UIFormManager m_Manager;

	public GameObject UIObject { get { return gameObject; } }
	public bool Visible { get; set; }

	public virtual void Awake() { }
	public virtual void Update() { }

	#region Manager entry points
	public virtual void OnInit()
	{
		Initialize(); InitializeComponents(); InitializeControls(); InitializeDialog(); InitializeTabs(); InitializeUi(); InitializeView();
		InitComponents(); OnInitialize(); BindWidgets(); BindElements(); BindLabels(); FindGrids(); _awake(); BindSlotElements();
	}

	public virtual void OnDisplay()
	{
		RegisterButtonEvents(); BindButtonEvents(); RegisterEvents(); OnBindEvents(); BindButtons(); BindEvents();
		BindComponents(); OnBindComponents(); CachePositions();
	}

	public virtual void EnterUIHook()
	{
		SetupElementGrid(); SetupGridItems(); InitializeGridItems(); RefreshGrid(); SetupGrid(); InitGridItems(); RefreshList(); SetupItemGrids(); ResetItemTypeList();
	}

	public virtual void OnRefresh()
	{
		if (!Visible) return;
		OnOpen(); OnShow(); OnReset(); ResetDialog(); ResetPanels(); ResetState(); ResetView(); RefreshLabels(); RefreshBattleView();
		SelectDefaultTab(); ShowDefaultView(); HideAllPanels(); PlayConnectingAnimation();
	}

	public virtual void ExitUIHook()
	{
		OnClose(); OnHide(); OnHidden(); OnDelete(); OnActivate(); Deinitialize(); ClearResults(); ReleaseSelection(); ReleaseBattleView(); ReleaseResources();
	}

	public virtual void OnRelease() { ExitUIHook(); }

	public virtual void Close() { m_Manager.__uiForm_close(this); }

	public void __Init()
	{
		if (Visible == false)
		{
			m_Manager.__uiForm_open(this);
			OnRefresh();
		}
	}

	public void Activate() { __Init(); }
	public void Refresh() { OnRefresh(); }
	public void DestorySelfForm() { m_Manager.__uiForm_Delete(this); }
	#endregion

	#region Steps under the names sub-views call them
	public void InitForm() { EnterUIHook(); }
	public void InitializeForm() { OnRefresh(); }
	public void PostInit() { OnRefresh(); }
	public void FinishInitialize() { OnRefresh(); }
	public void ApplyInitialState() { OnRefresh(); }
	public void OpenForm() { OnRefresh(); }
	public void RefreshView() { OnRefresh(); }
	#endregion

	#region Hooks: elements
	public virtual void Initialize() { }
	public virtual void InitializeComponents() { }
	public virtual void InitializeControls() { }
	public virtual void InitializeDialog() { }
	public virtual void InitializeTabs() { }
	public virtual void InitializeUi() { }
	public virtual void InitializeView() { }
	public virtual void InitComponents() { }
	public virtual void OnInitialize() { }
	public virtual void BindWidgets() { }
	public virtual void BindElements() { }
	public virtual void BindLabels() { }
	public virtual void FindGrids() { }
	public virtual void _awake() { }
	public virtual void BindSlotElements() { }
	#endregion

	#region Hooks: button events
	public virtual void RegisterButtonEvents() { }
	public virtual void BindButtonEvents() { }
	public virtual void RegisterEvents() { }
	public virtual void OnBindEvents() { }
	public virtual void BindButtons() { }
	public virtual void BindEvents() { }
	public virtual void BindComponents() { }
	public virtual void OnBindComponents() { }
	public virtual void CachePositions() { }
	#endregion

	#region Hooks: grids
	public virtual void SetupElementGrid() { }
	public virtual void SetupGridItems() { }
	public virtual void InitializeGridItems() { }
	public virtual void RefreshGrid() { }
	public virtual void SetupGrid() { }
	public virtual void InitGridItems() { }
	public virtual void RefreshList() { }
	public virtual void SetupItemGrids() { }
	public virtual void ResetItemTypeList() { }
	#endregion

	#region Hooks: open
	public virtual void OnOpen() { }
	public virtual void OnShow() { }
	public virtual void OnReset() { }
	public virtual void ResetDialog() { }
	public virtual void ResetPanels() { }
	public virtual void ResetState() { }
	public virtual void ResetView() { }
	public virtual void RefreshLabels() { }
	public virtual void RefreshBattleView() { }
	public virtual void SelectDefaultTab() { }
	public virtual void ShowDefaultView() { }
	public virtual void HideAllPanels() { }
	public virtual void PlayConnectingAnimation() { }
	#endregion

	#region Hooks: close
	public virtual void OnClose() { }
	public virtual void OnHide() { }
	public virtual void OnHidden() { }
	public virtual void OnDelete() { }
	public virtual void OnActivate() { }
	public virtual void Deinitialize() { }
	public virtual void ClearResults() { }
	public virtual void ReleaseSelection() { }
	public virtual void ReleaseBattleView() { }
	public virtual void ReleaseResources() { }
	#endregion

	#region Elements
	public void InitializeWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void SetToBind<TEnum>() { RegisterElements<TEnum>(); }
	public void _AddEventHandler<TEnum>() { RegisterElements<TEnum>(); }
	public void FindChildComponent<TEnum>() { RegisterElements<TEnum>(); }
	public void RegisterEnum<TEnum>() { RegisterElements<TEnum>(); }
	public void BindUIEvent<TEnum>() { RegisterElements<TEnum>(); }
	public void BindUiElements<TEnum>() { RegisterElements<TEnum>(); }
	public void CacheObject<TEnum>() { RegisterElements<TEnum>(); }
	public void BindObjects<TEnum>() { RegisterElements<TEnum>(); }
	public void InitUiElements<TEnum>() { RegisterElements<TEnum>(); }
	public void InitWidgetInfo<TEnum>() { RegisterElements<TEnum>(); }
	public void InitWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void Init_Objects<TEnum>() { RegisterElements<TEnum>(); }
	public void _getComponentsInChildren<TEnum>() { RegisterElements<TEnum>(); }
	public void BindComponents<TEnum>() { RegisterElements<TEnum>(); }

	public void AddButtonClickListener<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void RegisterButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void RegisterAction<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void _setButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void RegisterWidgetEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddEventTrigger<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void BindButton<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddClickHandler<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void BindToggle<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void Register_EventHandler<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void Bind<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddOnClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void RegistButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void SetButtonClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void SetOnClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddEventBy<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }

	public void SetVisible(Enum element, bool active) { SetElementActive(element, active); }
	public void SetActiveObject(Enum element, bool active) { SetElementActive(element, active); }
	public void _setEnabledObject(Enum element, bool active) { SetElementActive(element, active); }
	public void SetObjEnable(Enum element, bool active) { SetElementActive(element, active); }
	public void SetForm(Enum element, bool active) { SetElementActive(element, active); }
	public void OnShowActiveAlarm(Enum element, bool active) { SetElementActive(element, active); }
	public void SetChildActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetComponentActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetSelected(Enum element, bool active) { SetElementActive(element, active); }

	public void _setLabel(Enum element, string text) { SetElementText(element, text); }
	public void SetLabelValue(Enum element, string text) { SetElementText(element, text); }
	public void _SetLabel(Enum element, string text) { SetElementText(element, text); }
	public void SetChildValue_Text(Enum element, string text) { SetElementText(element, text); }

	public void _setSprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetSpriteName(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetImage(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetSpirte(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetImageIcon(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetChildValue_Image_Image(Enum element, string spriteName) { SetElementSprite(element, spriteName); }

	public void SetSlider(Enum element, float value) { SetElementSlider(element, value); }

	public T GetWidget<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetComponent<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T FindChild<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetUiComponent<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetComponentBy<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T Get<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T _get<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T FindControl<T>(Enum element) where T : Component { return GetElement<T>(element); }

	public Transform GetTransform(Enum element) { GameObject go = GetObject(element); return go != null ? go.transform : null; }
	public Transform FindSpinePosition(Enum element) { return GetTransform(element); }
	public Transform GetWidget(Enum element) { return GetTransform(element); }
	public Transform GetButtonObject(Enum element) { return GetTransform(element); }

	public GameObject GetObject(Enum element) { return Elements.GetObject(element); }
	public GameObject GetGameObject(Enum element) { return GetObject(element); }
	public GameObject GetElement(Enum element) { return GetObject(element); }
	public GameObject GetUiObject(Enum element) { return GetObject(element); }
	public GameObject FindControl(Enum element) { return GetObject(element); }
	#endregion
}
