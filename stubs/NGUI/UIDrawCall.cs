// Stand-in for NGUI's UIDrawCall: only its clipping enum is used; nothing is drawn.
public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}
