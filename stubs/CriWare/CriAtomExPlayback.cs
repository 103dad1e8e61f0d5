// Stand-in for CRI ADX2 (CriWare): the handle of one started sound.
using System.Collections.Generic;

/// <summary>
/// A playback (a value, as in the library) from a player reports Playing until it is stopped, then
/// Removed; the empty playback (id 0, the default value) reports Removed.
/// </summary>
public struct CriAtomExPlayback
{
	public enum Status
	{
		Prep,
		Playing,
		PlayEnd,
		Removed,
	}

	/// <summary>The ids of the playbacks stopped (a player's finalizer stops its playbacks on the finalizer's thread).</summary>
	private static readonly HashSet<uint> s_hsStopped = new HashSet<uint>();

	public uint id { get; }

	public Status status
	{
		get { return GetStatus(); }
	}

	public CriAtomExPlayback(uint id)
	{
		this.id = id;
	}

	public Status GetStatus()
	{
		lock (s_hsStopped)
		{
			return (id == 0 || s_hsStopped.Contains(id)) ? Status.Removed : Status.Playing;
		}
	}

	/// <summary>Plays nothing, so there is nothing to hold.</summary>
	public void Pause()
	{
	}

	public void Resume(CriAtomEx.ResumeMode mode)
	{
	}

	public void Stop(bool ignoresReleaseTime = false)
	{
		lock (s_hsStopped)
		{
			s_hsStopped.Add(id);
		}
	}
}
