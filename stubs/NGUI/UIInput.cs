// Stand-in for NGUI's UIInput: a text field. Setting value shows it in its label and runs
// onChange; it is selected through UICamera.selectedObject, which opens the on-screen keyboard until it is
// deselected; while selected, the Return key runs onSubmit (Submit) when onReturnKey is Submit. The start
// types into it through value and Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum OnReturnKey
	{
		Default,
		Submit,
	}

	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	UILabel m_cLabel;
	TouchScreenKeyboard m_cKeyboard;
	[SerializeField] string m_sValue = "";

	/// <summary>
	/// The label showing the text: on this object or below it.
	/// </summary>
	public UILabel label
	{
		get
		{
			if (m_cLabel == null)
			{
				m_cLabel = GetComponentInChildren<UILabel>();
			}
			return m_cLabel;
		}
	}

	public string value
	{
		get { return m_sValue; }
		set
		{
			value = value ?? "";
			if (m_sValue == value)
			{
				return;
			}
			m_sValue = value;
			if (label != null)
			{
				label.text = value;
			}
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value)
			{
				UICamera.selectedObject = gameObject;
				m_cKeyboard = TouchScreenKeyboard.Open(m_sValue);
			}
			else if (isSelected)
			{
				UICamera.selectedObject = null;
				if (m_cKeyboard != null)
				{
					m_cKeyboard.active = false;
				}
			}
		}
	}

	void Update()
	{
		if (isSelected && onReturnKey == OnReturnKey.Submit && Input.GetKeyDown(KeyCode.Return))
		{
			Submit();
		}
	}

	/// <summary>
	/// Submits the text: runs onSubmit.
	/// </summary>
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
