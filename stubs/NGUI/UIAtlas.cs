// Stand-in for NGUI's UIAtlas (a sprite sheet) and UISpriteData (one sprite's size in it). The
// callers only pass atlases between sprites and read sprite sizes.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UISpriteData
{
	public int width;
	public int height;
}
