// Stand-ins for NGUI's TweenWidth and TweenHeight: tween the width or height of the widget on
// their object.
using UnityEngine;

/// <summary>
/// Width and height tween to rounded blends of from and to; without a UIWidget nothing changes.
/// </summary>
public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
		}
	}

	public override void SetEndToCurrentValue()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			to = w.width;
		}
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
		}
	}

	public override void SetEndToCurrentValue()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			to = w.height;
		}
	}
}
