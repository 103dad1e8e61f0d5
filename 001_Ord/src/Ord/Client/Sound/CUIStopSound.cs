using UnityEngine;

namespace Ord.Client.Sound {
/// <summary>
/// Same triggers as CUIPlaySound, but each one stops the cue's whole sheet through CSoundMan.Stop.
/// </summary>
public class CUIStopSound : MonoBehaviour {
	public string m_sCueName;
	public UIPlaySound.Trigger trigger = UIPlaySound.Trigger.OnClick;

	/// <summary>
	/// Shared by hover and press so that a repeated notification with the same state stops only
	/// once.
	/// </summary>
	bool mIsOver = false;

	/// <summary> Whether the sound can be played right now. -->
	bool canPlay {
		get {
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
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
			CSoundMan.Stop(m_sCueName);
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
			CSoundMan.Stop(m_sCueName);
		}
	}

	/// <summary> Notification of this object being clicked on. -->
	void OnClick ()
	{
		if (canPlay && trigger == UIPlaySound.Trigger.OnClick)
		{
			CSoundMan.Stop(m_sCueName);
		}
	}

	/// <summary> Notification of this object becoming selected. -->
	void OnSelect (bool isSelected)
	{
		if (canPlay)
		{
			// Gamepad-controlled selection should stop the sound
			if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
			{
				OnHover(isSelected);
			}
		}
	}

	/// <summary>
	/// Despite the name, this stops the sheet of m_sCueName.
	/// </summary>
	public void Play() {
		CSoundMan.Stop( m_sCueName );
	}
}

}
