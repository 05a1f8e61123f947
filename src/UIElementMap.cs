using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The elements of a form or grid item: the objects below its root named after the members of an
/// element enum, looked up by those members.
/// </summary>
public class UIElementMap
{
	private Dictionary<Enum, GameObject> elements = new Dictionary<Enum, GameObject>();

	private HashSet<(Enum, Delegate)> buttonEvents = new HashSet<(Enum, Delegate)>();
	private Transform root;

	public UIElementMap(Transform root)
	{
		this.root = root;
	}

	public void Register<TEnum>()
	{
		foreach (string name in Enum.GetNames(typeof(TEnum)))
		{
			Transform child = root.FindChildByName(name);
			if (child != null)
			{
				elements[(Enum)Enum.Parse(typeof(TEnum), name)] = child.gameObject;
			}
		}
	}

	public GameObject GetObject(Enum element)
	{
		GameObject go = null;
		elements.TryGetValue(element, out go);
		return go;
	}

	public T Get<T>(Enum element) where T : Component
	{
		GameObject go = GetObject(element);
		return go != null ? go.GetComponent<T>() : null;
	}

	public void AddButtonEvent<T>(Enum element, EventDelegate.ButtonClickDelegate callback) where T : Component
	{
		// A hook that runs on every open adds its events again; each is kept once, as NGUI's EventDelegate.Add does.
		if (!buttonEvents.Add((element, callback)))
		{
			return;
		}
		T widget = Get<T>(element);
		if (widget is UIButton)
		{
			(widget as UIButton).onClick.Add(new EventDelegate(callback));
		}
		else if (widget is UIInput)
		{
			(widget as UIInput).onChange.Add(new EventDelegate(callback));
		}
	}

	public void SetActive(Enum element, bool active)
	{
		GameObject go = GetObject(element);
		if (go != null)
		{
			go.SetActive(active);
		}
	}

	public void SetText(Enum element, string text)
	{
		UILabel label = Get<UILabel>(element);
		if (label != null)
		{
			label.text = text;
		}
	}

	public void SetSprite(Enum element, string spriteName)
	{
		UISprite sprite = Get<UISprite>(element);
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}

	public void SetSlider(Enum element, float value)
	{
		UISlider slider = Get<UISlider>(element);
		if (slider != null)
		{
			slider.value = value;
		}
	}
}
