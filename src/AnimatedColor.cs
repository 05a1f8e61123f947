/*
 * Copies the inspector color onto the required UIWidget in every LateUpdate, edit mode included.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;
	UIWidget widget;

	void OnEnable() { widget = GetComponent<UIWidget>(); LateUpdate(); }
	void LateUpdate() { widget.color = color; }
}
