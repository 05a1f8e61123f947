// Stand-in for NGUI's EventDelegate: a callback kept in a button's or tween's list and run from there.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void ButtonClickDelegate();

	ButtonClickDelegate mCallback;

	public EventDelegate(ButtonClickDelegate callback) { mCallback = callback; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}
