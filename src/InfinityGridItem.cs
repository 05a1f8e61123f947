/*
 * Gives every grid item one Unity lifecycle that calls each overridable hook in a fixed order, and
 * maps many method names onto the UIElementBehaviour element helpers. Awake runs the setup hooks,
 * then the event-binding hooks. Start runs OnStart, and OnDestroy runs the teardown hooks. Since
 * every base hook is empty, a subclass overrides only the names it uses, and the rest cost just a
 * call.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of a grid item. The grid sends it SetGridData (object[] { dataIndex, data }) and
/// UpdateGridItem. Its element hooks run when it first wakes, its release hooks when destroyed;
/// items override them under many names.
/// </summary>
public class InfinityGridItem : UIElementBehaviour
{
	public Vector2 Offset;
	public Transform ExtensionWindow;

	/// <summary>
	/// Unity calls only the most derived Awake, so a subclass that declares its own Awake skips all
	/// of these hooks unless it calls this one. Setup hooks all run before the three binding hooks,
	/// so a BindEvents override can use elements registered in RegisterElements.
	/// </summary>
	protected void Awake()
	{
		OnInit(); Initialize(); InitializeItem(); _Init(); InitItem(); OnInitialize(); RegisterElements(); InitWidgets(); RegisterComponents(); InitComponents(); InitializeComponents();
		BindEvents(); BindButtonEvents(); RegisterButtonEvents();
	}

	/// <summary>
	/// Runs once, at Unity's Start, which comes after this item's Awake hooks.
	/// </summary>
	protected void Start() { OnStart(); }

	/// <summary>
	/// Teardown runs in this order when the object is destroyed; Unity sends OnDestroy only to
	/// objects whose Awake has run.
	/// </summary>
	protected void OnDestroy()
	{
		OnRelease(); Release(); _UnInit(); Deinitialize(); ReleaseItem(); Cleanup(); Uninitialize(); ReleaseComponents(); ResetItem();
	}

	/// <summary>
	/// The base ignores whatever the grid passes, so showing data needs an override.
	/// </summary>
	public virtual void SetGridData(params object[] obj) { }
	public virtual void UpdateGridItem() { }
	public virtual void _SaveState() { }

	#region Hooks
	/// <summary>
	/// Every hook is empty here, so an override need not call base.
	/// </summary>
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
	/// <summary>
	/// All eight names call RegisterElements&lt;TEnum&gt; with the same type argument and do the
	/// same thing.
	/// </summary>
	public void EnableChildrenComponents<TEnum>() { RegisterElements<TEnum>(); }
	public void SetComponents<TEnum>() { RegisterElements<TEnum>(); }
	/// <summary>
	/// new hides Component.GetComponents&lt;T&gt;(), so through an InfinityGridItem reference this
	/// call registers elements and returns nothing. Through a Component reference, the Unity method
	/// runs instead.
	/// </summary>
	public new void GetComponents<TEnum>() { RegisterElements<TEnum>(); }
	public void AddItemUIDictionary<TEnum>() { RegisterElements<TEnum>(); }
	public void __InitSerializedField<TEnum>() { RegisterElements<TEnum>(); }
	public void _BindComponent<TEnum>() { RegisterElements<TEnum>(); }
	public void BindControls<TEnum>() { RegisterElements<TEnum>(); }
	public void buttonEventRegist<TEnum>() { RegisterElements<TEnum>(); }

	/// <summary>
	/// All three forward the element and callback unchanged to AddButtonEvent&lt;T&gt;.
	/// </summary>
	public void SetButton<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void AddControlFunc<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }
	public void _AddButtonListener<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component { AddButtonEvent<T>(element, callback); }

	/// <summary>
	/// Four names for SetElementActive.
	/// </summary>
	public void SetEnabled(Enum element, bool active) { SetElementActive(element, active); }
	public void SetActiveContent(Enum element, bool active) { SetElementActive(element, active); }
	public void _SetActive(Enum element, bool active) { SetElementActive(element, active); }
	public void SetEnable(Enum element, bool active) { SetElementActive(element, active); }

	/// <summary>
	/// Two names for SetElementText.
	/// </summary>
	public void SetTextContent(Enum element, string text) { SetElementText(element, text); }
	public void _SetText(Enum element, string text) { SetElementText(element, text); }

	/// <summary>
	/// Four names for SetElementSprite, each taking a sprite name.
	/// </summary>
	public void SetSpriteImage(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetUpdateUISprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void SetSpriteContent(Enum element, string spriteName) { SetElementSprite(element, spriteName); }
	public void _SetImageSprite(Enum element, string spriteName) { SetElementSprite(element, spriteName); }

	public void _SetSliderValue(Enum element, float value) { SetElementSlider(element, value); }

	/// <summary>
	/// Three names for GetElement&lt;T&gt;, each returning what it finds for the element.
	/// </summary>
	public T GetComponentInUIDictionaryBox<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetComponentAt<T>(Enum element) where T : Component { return GetElement<T>(element); }
	public T GetUIComponent<T>(Enum element) where T : Component { return GetElement<T>(element); }
	#endregion
}
