// Stand-in for NGUI's UIDrawCall: only its Clipping modes are used (by UIPanel.clipping).

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip = 2,
	}
}
