// Stand-in for CRI ADX2 (CriWare): the cue data (ACB) of a cue sheet.
using System;
using System.IO;

/// <summary>
/// The cues of a cue sheet file; the file stands in for the sound data with the names of its cues, one a line.
/// </summary>
public class CriAtomExAcb
{
	private readonly string[] m_asCue;

	/// <summary>
	/// The cues the file names; none when there is no such file.
	/// </summary>
	public CriAtomExAcb(string acbFile)
	{
		m_asCue = File.Exists(acbFile) ? File.ReadAllLines(acbFile) : new string[0];
		m_asCue = Array.FindAll(m_asCue, s => s.Trim().Length > 0);
	}

	public bool Exists(string cueName)
	{
		return Array.IndexOf(m_asCue, cueName) >= 0;
	}

	public CriAtomEx.CueInfo[] GetCueInfoList()
	{
		return Array.ConvertAll(m_asCue, s => new CriAtomEx.CueInfo { name = s.Trim() });
	}
}
