// Stand-in for 2D Toolkit: the tk2dSprite component.
using UnityEngine;

/// <summary>
/// Draws nothing; holds the scale and colour set.
/// </summary>
public class tk2dSprite : MonoBehaviour
{
	public Vector3 scale { get; set; } = Vector3.one;

	public Color color { get; set; } = Color.white;

	public void SetSprite(string spriteName)
	{
	}
}
