// Stand-in for NGUI's UITweener: the base of the Tween* components. Each frame (its Update, run
// by the frame loop) it moves its factor by Time.deltaTime / duration after the delay, applies
// the value through Sample, and when a one-shot play ends it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool m_bStarted;
	float m_fStartTime;
	float m_fFactor;
	float m_fDirection = 1f;

	/// <summary>
	/// Progress from 0 (from) to 1 (to).
	/// </summary>
	public float tweenFactor
	{
		get { return m_fFactor; }
		set { m_fFactor = Mathf.Clamp01(value); }
	}

	float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * m_fDirection; }
	}

	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!m_bStarted)
		{
			delta = 0f;
			m_bStarted = true;
			m_fStartTime = Time.time + delay;
		}
		if (Time.time < m_fStartTime)
		{
			return;
		}
		m_fFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (m_fFactor > 1f)
			{
				m_fFactor -= Mathf.Floor(m_fFactor);
			}
			else if (m_fFactor < 0f)
			{
				m_fFactor += Mathf.Ceil(-m_fFactor);
			}
		}
		else if (style == Style.PingPong && (m_fFactor > 1f || m_fFactor < 0f))
		{
			m_fFactor = m_fFactor > 1f ? 2f - m_fFactor : -m_fFactor;
			m_fFactor = Mathf.Clamp01(m_fFactor);
			m_fDirection = -m_fDirection;
		}

		if (style == Style.Once && (duration == 0f || (m_fDirection > 0f ? m_fFactor >= 1f : m_fFactor <= 0f)))
		{
			m_fFactor = m_fDirection > 0f ? 1f : 0f;
			Sample(m_fFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(m_fFactor, false);
		}
	}

	/// <summary>
	/// Applies the value at the factor (linear) to the object.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		m_fDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Back to the start of the current direction, with the delay waited again.
	/// </summary>
	public void ResetToBeginning()
	{
		m_bStarted = false;
		m_fFactor = m_fDirection < 0f ? 1f : 0f;
		Sample(m_fFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	/// <summary>
	/// Makes the object's current value the end value.
	/// </summary>
	public abstract void SetEndToCurrentValue();
}
