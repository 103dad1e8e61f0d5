// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color m_cColor = Color.white;

	Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : m_cColor;
		}
		set
		{
			m_cColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
			{
				w.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public override void SetEndToCurrentValue()
	{
		to = value;
	}
}
