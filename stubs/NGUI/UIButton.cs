// Stand-in for NGUI's UIButton: runs its onClick delegates when its object gets OnClick, while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;

	public bool isEnabled { get { return enabled && mEnabled; } set { mEnabled = value; } }

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}
