using UnityEngine;

namespace Ord.Client.Sound {
/// <summary>
/// Routes NGUI-style button triggers to CSoundMan.Play with m_sCueName.
/// </summary>
public class CUIPlaySound : MonoBehaviour {
	public string m_sCueName;
	public UIPlaySound.Trigger trigger = UIPlaySound.Trigger.OnClick;

	/// <summary>
	/// Last hover or press state, tracked only for OnMouseOver and OnPress so repeated
	/// notifications with the same state play once.
	/// </summary>
	bool mIsOver = false;

	/// <summary> Whether the sound can be played right now. -->
	bool canPlay {
		get {
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
			// Without a UIButton the sound always plays; with one, only while the button is
			// enabled.
			return (btn == null || btn.isEnabled);
		}
	}

	/// <summary> Notification of the mouse hovering over the widget holding this script. -->
	void OnHover (bool isOver)
	{
		if (trigger == UIPlaySound.Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay && ((isOver && trigger == UIPlaySound.Trigger.OnMouseOver) ||
			(!isOver && trigger == UIPlaySound.Trigger.OnMouseOut)))
		{
			CSoundMan.Play(m_sCueName);
		}
	}

	/// <summary> Notification of the mouse pressing on the widget holding this script. -->
	void OnPress (bool isPressed)
	{
		if (trigger == UIPlaySound.Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay && ((isPressed && trigger == UIPlaySound.Trigger.OnPress) ||
			(!isPressed && trigger == UIPlaySound.Trigger.OnRelease)))
		{
			CSoundMan.Play(m_sCueName);
		}
	}

	/// <summary> Notification of this object being clicked on. -->
	void OnClick ()
	{
		if (canPlay && trigger == UIPlaySound.Trigger.OnClick)
		{
			CSoundMan.Play(m_sCueName);
		}
	}

	/// <summary> Notification of this object becoming selected. -->
	void OnSelect (bool isSelected)
	{
		if (canPlay)
		{
			// Gamepad-controlled selection should play the sound
			if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
			{
				OnHover(isSelected);
			}
		}
	}

	public void Play() {
		CSoundMan.Play( m_sCueName );
	}
}

}
