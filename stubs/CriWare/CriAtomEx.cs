// Stand-in for CRI ADX2 (CriWare): the CriAtomEx library functions and its cue information.
public static class CriAtomEx
{
	public enum ResumeMode
	{
		PausedPlayback,
	}

	public struct CueInfo
	{
		public string name;
	}

	/// <summary>
	/// Reads nothing: no sound is played.
	/// </summary>
	public static void RegisterAcf(object binder, string acfPath)
	{
	}
}
