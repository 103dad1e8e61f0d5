// Stand-in for NGUI's UIPlaySound: only its Trigger kinds are used (by the client's own sound
// components).

public class UIPlaySound
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}
}
