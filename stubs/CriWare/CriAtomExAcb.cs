// Stand-in for CRI ADX2 (CriWare): the cue data (ACB) of a cue sheet.
/// <summary>
/// No ACB file is read, so it holds no cues.
/// </summary>
public class CriAtomExAcb
{
	public bool Exists(string cueName)
	{
		return false;
	}

	public CriAtomEx.CueInfo[] GetCueInfoList()
	{
		return new CriAtomEx.CueInfo[0];
	}
}
