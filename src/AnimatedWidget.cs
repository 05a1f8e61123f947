/*
 * Copies the float width and height onto the UIWidget, rounded to whole pixels, in every
 * LateUpdate; for example, 2.6 becomes 3.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;

	UIWidget widget;

	void OnEnable() { widget = GetComponent<UIWidget>(); LateUpdate(); }

	void LateUpdate()
	{
		if (widget != null)
		{
			widget.width = Mathf.RoundToInt(width);
			widget.height = Mathf.RoundToInt(height);
		}
	}
}
