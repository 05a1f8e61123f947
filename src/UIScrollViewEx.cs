/// <summary>
/// The scroll view that an InfinityGrid's parent carries: knows whether it is held down and whether
/// its grid snaps after a drag.
/// </summary>
public class UIScrollViewEx : UIScrollView
{
	public bool Snap;

	public bool _Pressed { get; private set; }

	void OnPress(bool pressed)
	{
		_Pressed = pressed;
	}
}
