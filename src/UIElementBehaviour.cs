using System;
using UnityEngine;

/// <summary>
/// Base of forms and grid items: the element map of the object's children and the helpers, under
/// the names both call them, that look elements up, set them and bind their buttons.
/// </summary>
public class UIElementBehaviour : MonoBehaviour
{
	private UIElementMap elements;

	protected UIElementMap Elements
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

	public void RegisterElements<TEnum>() { Elements.Register<TEnum>(); }
	public void RegisterWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void BindWidgets<TEnum>() { RegisterElements<TEnum>(); }
	public void BindElements<TEnum>() { RegisterElements<TEnum>(); }
	public void RegisterControls<TEnum>() { RegisterElements<TEnum>(); }
	public void LoadTemplate<TEnum>() { RegisterElements<TEnum>(); }
	public void InitControls<TEnum>() { RegisterElements<TEnum>(); }

	public void AddButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { Elements.AddButtonEvent<T>(element, callback); }
	public void AddButtonClick<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void SetButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }

	public void SetElementActive(Enum element, bool active) { Elements.SetActive(element, active); }
	public void SetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetObjectActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetWidgetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetObject(Enum element, bool active) { SetElementActive(element, active); }
	public void SetControlActive(Enum element, bool active) { SetElementActive(element, active); }

	public void SetElementText(Enum element, string text) { Elements.SetText(element, text); }
	public void SetLabel(Enum element, string text) { SetElementText(element, text); }
	public void SetText(Enum element, string text) { SetElementText(element, text); }
	public void SetLabelText(Enum element, string text) { SetElementText(element, text); }

	public void SetElementSprite(Enum element, string spriteName) { Elements.SetSprite(element, spriteName); }
	public void SetSprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetIcon(Enum element, string spriteName) { SetElementSprite(element, spriteName); }

	public void SetElementSlider(Enum element, float value) { Elements.SetSlider(element, value); }
	public void SetSliderValue(Enum element, float value) { SetElementSlider(element, value); }

	public T GetElement<T>(Enum element) where T : Component { return Elements.Get<T>(element); }
	public T GetControl<T>(Enum element) where T : Component { return GetElement<T>(element); }
}
