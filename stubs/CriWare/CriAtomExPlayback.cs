// Stand-in for CRI ADX2 (CriWare): the handle of one started sound.
/// <summary>
/// A playback from a player reports Playing until it is stopped, then Removed; the empty playback
/// (id 0) reports Removed.
/// </summary>
public class CriAtomExPlayback
{
	public enum Status
	{
		Prep,
		Playing,
		PlayEnd,
		Removed,
	}

	private bool m_bStopped;

	public uint id { get; }

	public Status status
	{
		get { return GetStatus(); }
	}

	public CriAtomExPlayback(uint id = 0)
	{
		this.id = id;
	}

	public Status GetStatus()
	{
		return (id == 0 || m_bStopped) ? Status.Removed : Status.Playing;
	}

	public void Stop(bool ignoresReleaseTime = false)
	{
		m_bStopped = true;
	}
}
