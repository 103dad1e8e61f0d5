// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas. Holds the name;
// nothing is drawn.

public class UISprite : UIBasicSprite
{
	public string spriteName;
	public UIAtlas atlas;

	/// <summary>
	/// The sprite's source size; with no atlas images here it is the widget's size.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		return new UISpriteData { width = width, height = height };
	}
}
