// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIRect (widget or panel) on its object
// or below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float m_fAlpha = 1f;

	float value
	{
		get
		{
			UIRect rect = GetComponentInChildren<UIRect>();
			return rect != null ? rect.alpha : m_fAlpha;
		}
		set
		{
			m_fAlpha = value;
			UIRect rect = GetComponentInChildren<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public override void SetEndToCurrentValue()
	{
		to = value;
	}
}
