// Stand-in for CRI ADX2 (CriWare): a sound player.
using System;
using System.Collections.Generic;

/// <summary>
/// Plays nothing; each Start gives a new playback that reports Playing until this player or the
/// playback is stopped.
/// </summary>
public class CriAtomExPlayer : IDisposable
{
	private static uint s_uiLastId;

	private readonly List<CriAtomExPlayback> m_lsPlaybacks = new List<CriAtomExPlayback>();

	public void SetCue(CriAtomExAcb acb, string name)
	{
	}

	public CriAtomExPlayback Start()
	{
		CriAtomExPlayback cPlayback = new CriAtomExPlayback(++s_uiLastId);
		m_lsPlaybacks.Add(cPlayback);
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
	}

	public void UpdateAll()
	{
	}

	public void Dispose()
	{
		Stop(true);
	}
}
