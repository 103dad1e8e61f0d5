// Stand-in for NGUI's UIButton: on a click (the OnClick message) it runs its onClick list with
// UIButton.current set to itself. isEnabled follows its collider and shows the disabled colour.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// The button whose onClick list is running; null otherwise.
	/// </summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string m_sNormalSprite;

	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				enabled = value;
			}
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	/// <summary>
	/// The sprite shown on the button's own UISprite.
	/// </summary>
	public string normalSprite
	{
		get
		{
			if (m_sNormalSprite == null)
			{
				UISprite sp = GetComponent<UISprite>();
				m_sNormalSprite = sp != null ? sp.spriteName : null;
			}
			return m_sNormalSprite;
		}
		set
		{
			m_sNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null)
			{
				sp.spriteName = value;
			}
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}
