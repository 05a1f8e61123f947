using System;
using UnityEngine;

/// <summary>
/// Base of a grid item. The grid sends it SetGridData (object[] { dataIndex, data }) and
/// UpdateGridItem. Its element hooks run when it first wakes, its release hooks when destroyed;
/// items override them under many names.
/// </summary>
public class InfinityGridItem : MonoBehaviour
{
	public Vector2 Offset;
	public Transform ExtensionWindow;

	private UIElementMap elements;

	private UIElementMap Elements
	{
		get
		{
			if (elements == null)
			{
				elements = new UIElementMap(transform);
			}
			return elements;
		}
	}

	protected void Awake()
	{
		OnInit(); Initialize(); InitializeItem(); _Init(); InitItem(); OnInitialize(); RegisterElements(); InitWidgets(); RegisterComponents(); InitComponents(); InitializeComponents();
		BindEvents(); BindButtonEvents(); RegisterButtonEvents();
	}

	protected void Start() { OnStart(); }

	protected void OnDestroy()
	{
		OnRelease(); Release(); _UnInit(); Deinitialize(); ReleaseItem(); Cleanup(); Uninitialize(); ReleaseComponents(); ResetItem();
	}

	public virtual void SetGridData(params object[] obj) { }
	public virtual void UpdateGridItem() { }
	public virtual void _SaveState() { }

	#region Hooks
	protected virtual void OnInit() { }
	protected virtual void Initialize() { }
	protected virtual void InitializeItem() { }
	protected virtual void _Init() { }
	protected virtual void InitItem() { }
	protected virtual void OnInitialize() { }
	protected virtual void RegisterElements() { }
	protected virtual void InitWidgets() { }
	protected virtual void RegisterComponents() { }
	protected virtual void InitComponents() { }
	protected virtual void InitializeComponents() { }
	protected virtual void BindEvents() { }
	protected virtual void BindButtonEvents() { }
	protected virtual void RegisterButtonEvents() { }
	protected virtual void OnStart() { }
	protected virtual void OnRelease() { }
	protected virtual void Release() { }
	protected virtual void _UnInit() { }
	protected virtual void Deinitialize() { }
	protected virtual void ReleaseItem() { }
	protected virtual void Cleanup() { }
	protected virtual void Uninitialize() { }
	protected virtual void ReleaseComponents() { }
	protected virtual void ResetItem() { }
	#endregion

	#region Elements
	public void RegisterElements<TEnum>() { Elements.Register<TEnum>(); }
	public void RegisterWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void BindWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void BindElements<TEnum>() { RegisterElements<TEnum>(); }
	public void EnableChildrenComponents<TEnum>() { RegisterElements<TEnum>(); }
	public void RegisterControls<TEnum>() { RegisterElements<TEnum>(); }
	public void SetComponents<TEnum>() { RegisterElements<TEnum>(); }
	public new void GetComponents<TEnum>() { RegisterElements<TEnum>(); }
	public void AddItemUIDictionary<TEnum>() { RegisterElements<TEnum>(); }
	public void LoadTemplate<TEnum>() { RegisterElements<TEnum>(); }
	public void AAAAAAAAAAAAAAAAAAAAdu<TEnum>() { RegisterElements<TEnum>(); }
	public void InitControls<TEnum>() { RegisterElements<TEnum>(); }
	public void __InitSerializedField<TEnum>() { RegisterElements<TEnum>(); }
	public void _BindComponent<TEnum>() { RegisterElements<TEnum>(); }
	public void BindControls<TEnum>() { RegisterElements<TEnum>(); }
	public void buttonEventRegist<TEnum>() { RegisterElements<TEnum>(); }

	public void AddButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { Elements.AddButtonEvent<T>(element, callback); }
	public void AddButtonClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void SetButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void SetButton<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddControlFunc<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void _AddButtonListener<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }

	public void SetElementActive(Enum element, bool active) { Elements.SetActive(element, active); }
	public void SetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetObjectActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetWidgetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetObject(Enum element, bool active) { SetElementActive(element, active); }
	public void SetControlActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetEnabled(Enum element, bool active) { SetElementActive(element, active); }
	public void SetActiveContent(Enum element, bool active) { SetElementActive(element, active); }
	public void _SetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetEnable(Enum element, bool active) { SetElementActive(element, active); }

	public void SetElementText(Enum element, string text) { Elements.SetText(element, text); }
	public void SetLabel(Enum element, string text) { SetElementText(element, text); }
	public void SetText(Enum element, string text) { SetElementText(element, text); }
	public void SetLabelText(Enum element, string text) { SetElementText(element, text); }
	public void AAAAAAAAAAAAAAAAAAAAcl(Enum element, string text) { SetElementText(element, text); }
	public void SetTextContent(Enum element, string text) { SetElementText(element, text); }
	public void _SetText(Enum element, string text) { SetElementText(element, text); }

	public void SetElementSprite(Enum element, string spriteName) { Elements.SetSprite(element, spriteName); }
	public void SetSprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetIcon(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void AAAAAAAAAAAAAAAAdr(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetSpriteImage(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetUpdateUISprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetSpriteContent(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void _SetImageSprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }

	public void SetElementSlider(Enum element, float value) { Elements.SetSlider(element, value); }
	public void SetSliderValue(Enum element, float value) { SetElementSlider(element, value); }
	public void _SetSliderValue(Enum element, float value) { SetElementSlider(element, value); }

	public T GetElement<T>(Enum element) where T : Component { return Elements.Get<T>(element); }
	public T GetControl<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetComponentInUIDictionaryBox<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetComponentAt<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetUIComponent<T>(Enum element) where T : Component { return GetElement<T>(element); }
	#endregion
}
