// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 that runs onChange when it changes,
// with a fill direction and an alpha applied to the widgets of the bar. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		TopToBottom = 3,
	}

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float m_fValue = 1f;
	[SerializeField] float m_fAlpha = 1f;

	public float value
	{
		get { return m_fValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (m_fValue != v)
			{
				m_fValue = v;
				EventDelegate.Execute(onChange);
			}
		}
	}

	public float alpha
	{
		get { return m_fAlpha; }
		set
		{
			m_fAlpha = value;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				w.alpha = value;
			}
		}
	}

	/// <summary>
	/// Redraws the bar for its value; nothing is drawn here.
	/// </summary>
	public void ForceUpdate()
	{
	}
}
