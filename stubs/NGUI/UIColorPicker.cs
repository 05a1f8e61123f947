// Stand-in for NGUI's UIColorPicker: the current picker and its color.
using UnityEngine;

public class UIColorPicker : MonoBehaviour
{
	public static UIColorPicker current;

	public Color value = Color.white;
}
