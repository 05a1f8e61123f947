/*
 * Localizes the text of a TextMesh, UI Text or GUIText on the same object. Start uses the
 * component's current text as a lookup key, registers for language changes and applies the
 * translation at once. OnDestroy unregisters.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevXUnityLocalizeGameObject : MonoBehaviour 
{
	/// <summary>
	/// Comes from the first component tried, even when that component's text turns out to be empty.
	/// </summary>
	private int							localizationKey;
	private UnityEngine.TextMesh	textMesh;
	private Text						uiText;
	private GUIText					guiText;
	private void Start () 
	{
		textMesh				= GetComponent<TextMesh>();
		if(textMesh != null)
		{
			localizationKey		= LocalizationManager.GetLocalizationKey(textMesh.text);
			// Empty text leaves this component unregistered, and Start moves on to the next
			// component type.
			if(string.IsNullOrEmpty(textMesh.text) == false)
			{
				LocalizationManager.AddToChangeLang( OnLanguageChanged );
				OnLanguageChanged();
				return;
			}
		}

		uiText			= GetComponent<Text>();
		if( uiText != null )
		{
			localizationKey		= LocalizationManager.GetLocalizationKey(uiText.text);
			if(string.IsNullOrEmpty(uiText.text) == false)
			{
				LocalizationManager.AddToChangeLang( OnLanguageChanged );
				OnLanguageChanged();
				return;
			}
		}

		guiText			= GetComponent<GUIText>();
		if( guiText != null )
		{
			localizationKey		= LocalizationManager.GetLocalizationKey(guiText.text);
			if(string.IsNullOrEmpty(guiText.text) == false)
			{
				LocalizationManager.AddToChangeLang( OnLanguageChanged );
				OnLanguageChanged();
				return;
			}
		}
	}

	private void OnDestroy()
	{
		LocalizationManager.RemoveFromChangeLang( OnLanguageChanged );
	}

	private void OnLanguageChanged()
	{
		string localizedText = LocalizationManager.GetLocalizedText(localizationKey);
		// A null translation leaves the current text unchanged.
		if( localizedText != null)
		{
			// Every non-null field is written, so a TextMesh skipped for empty text still receives
			// the translation keyed from a later component.
			if(textMesh != null)
			{
				textMesh.text = localizedText;
			}
			if(uiText != null)
			{
				uiText.text = localizedText;
			}
			if(guiText != null)
			{
				guiText.text = localizedText;
			}
		}
	}
}
