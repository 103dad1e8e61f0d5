// Stand-in for NGUI's UIPlayTween: plays every tween on its object from the start in one
// direction, and runs onFinished once all of them have stopped.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] m_cPlaying;

	public void Play(bool forward)
	{
		m_cPlaying = GetComponents<UITweener>();
		foreach (UITweener tw in m_cPlaying)
		{
			tw.Play(forward);
			tw.ResetToBeginning();
		}
	}

	void Update()
	{
		if (m_cPlaying == null)
		{
			return;
		}
		foreach (UITweener tw in m_cPlaying)
		{
			if (tw != null && tw.enabled)
			{
				return;
			}
		}
		m_cPlaying = null;
		EventDelegate.Execute(onFinished);
	}
}
