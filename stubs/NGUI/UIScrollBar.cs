// Stand-in for NGUI's UIScrollBar: a slider whose thumb covers barSize of the track; a scroll
// view sets both from its content and follows value when it is changed.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] float m_fBarSize = 1f;

	public float barSize
	{
		get { return m_fBarSize; }
		set { m_fBarSize = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// The same as value.
	/// </summary>
	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
