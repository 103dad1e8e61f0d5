// Stand-in for 2D Toolkit: a sprite animation clip.
public class tk2dSpriteAnimationClip
{
	public float fps;
}
