/*
 * Copies the inspector alpha onto a UIWidget and a UIPanel on the same object, when present, in
 * every LateUpdate, edit mode included.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
	[Range(0f, 1f)]
	public float alpha = 1f;

	UIWidget widget;
	UIPanel panel;

	void OnEnable() { widget = GetComponent<UIWidget>(); panel = GetComponent<UIPanel>(); LateUpdate(); }
	void LateUpdate() { if (widget != null) widget.alpha = alpha; if (panel != null) panel.alpha = alpha; }
}
