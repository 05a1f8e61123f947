// Stand-in for NGUI's UI2DSprite: holds its Unity sprite; nothing is drawn.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
