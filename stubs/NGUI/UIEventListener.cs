// Stand-in for NGUI's UIEventListener: passes the touch messages its object gets on to its callbacks.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onHover;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }

	public static UIEventListener Get(GameObject go)
	{
		return ActivationHelper.GetOrAdd<UIEventListener>(go);
	}
}
