// Stand-in for CRI ADX2 (CriWare): a sound player.
using System;
using System.Collections.Generic;

/// <summary>
/// Plays nothing; each Start gives a new playback that reports Playing until this player or the
/// playback is stopped. It says on the console which cue starts, and at which volume.
/// </summary>
public class CriAtomExPlayer : IDisposable
{
	private static uint s_uiLastId;

	private readonly List<CriAtomExPlayback> m_lsPlaybacks = new List<CriAtomExPlayback>();

	private string m_sCue;

	/// <summary>The volume set, which the next Start and UpdateAll apply.</summary>
	private float m_fVolume = 1.0f;

	public void SetCue(CriAtomExAcb acb, string name)
	{
		m_sCue = name;
	}

	public CriAtomExPlayback Start()
	{
		CriAtomExPlayback cPlayback = new CriAtomExPlayback(++s_uiLastId);
		m_lsPlaybacks.Add(cPlayback);
		UnityEngine.Debug.Log("CRI: " + m_sCue + " starts at volume " + m_fVolume);
		return cPlayback;
	}

	public void Stop(bool ignoresReleaseTime)
	{
		foreach (CriAtomExPlayback cPlayback in m_lsPlaybacks)
		{
			cPlayback.Stop(ignoresReleaseTime);
		}
		m_lsPlaybacks.Clear();
	}

	public void AttachFader()
	{
	}

	public void ResetFaderParameters()
	{
	}

	public void SetFadeOutTime(int ms)
	{
	}

	public void SetStartTime(long startTimeMs)
	{
	}

	public void SetVolume(float volume)
	{
		m_fVolume = volume;
	}

	/// <summary>
	/// Applies the volume to the playbacks still playing.
	/// </summary>
	public void UpdateAll()
	{
		m_lsPlaybacks.RemoveAll(p => p.GetStatus() != CriAtomExPlayback.Status.Playing);
		if (m_lsPlaybacks.Count > 0)
		{
			UnityEngine.Debug.Log("CRI: " + m_sCue + " volume " + m_fVolume);
		}
	}

	public void Dispose()
	{
		Stop(true);
	}
}
