// Stand-in for 2D Toolkit: the tk2dSpriteAnimator component.
using UnityEngine;

/// <summary>
/// Animates nothing; holds the clip and frame rate set.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip CurrentClip { get; set; }

	public float ClipFps { get; set; }
}
