/*
 * On click, opens the link under the last touch point in this object's UILabel, if there is one.
 */
using UnityEngine;

public class OpenURLOnClick : MonoBehaviour
{
	private void OnClick()
	{
		UILabel component = GetComponent<UILabel>();
		if (component != null)
		{
			string text = component.GetUrlAtPosition(UICamera.lastWorldPosition);
			if (!string.IsNullOrEmpty(text))
			{
				Application.OpenURL(text);
			}
		}
	}
}
