// Stand-in for NGUI's UISprite: holds its sprite name; nothing is drawn.
public class UISprite : UIWidget
{
	public string spriteName;
}
