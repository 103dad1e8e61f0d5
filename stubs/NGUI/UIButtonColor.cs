// Stand-in for NGUI's UIButtonColor: the colours a button's widget takes when normal or disabled,
// applied to the widget on its object as the state changes. The hover and pressed colours are held,
// not applied: a press (UICamera's OnPress) does not change the state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	protected enum State
	{
		Normal,
		Disabled = 3,
	}

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;

	[SerializeField] bool m_bDefaultSet;
	[SerializeField] Color m_cDefaultColor = Color.white;
	protected State m_eState = State.Normal;

	/// <summary>
	/// The normal colour: the widget's own colour until one is set.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!m_bDefaultSet)
			{
				UIWidget w = GetComponent<UIWidget>();
				m_cDefaultColor = w != null ? w.color : Color.white;
				m_bDefaultSet = true;
			}
			return m_cDefaultColor;
		}
		set
		{
			m_cDefaultColor = value;
			m_bDefaultSet = true;
			if (m_eState == State.Normal)
			{
				SetState(State.Normal);
			}
		}
	}

	protected virtual void SetState(State state)
	{
		Color c = defaultColor;
		m_eState = state;
		switch (state)
		{
			case State.Disabled: c = disabledColor; break;
		}
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.color = c;
		}
	}
}
