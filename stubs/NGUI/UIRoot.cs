// Stand-in for NGUI's UIRoot: the enabled roots and the scale of a pixel.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list { get { return ActivationHelper.FindEnabled<UIRoot>(); } }
	public static List<UIRoot> Instances { get { return list; } }

	public int manualHeight = 720;

	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }
}
