// Stand-in for CRI ADX2 (CriWare): the CriAtom component that holds the registered cue sheets.
using UnityEngine;

/// <summary>
/// Plays no sound; it only keeps the cue sheets added to it. Awake makes it the instance.
/// </summary>
public class CriAtom : MonoBehaviour
{
	public static CriAtom instance { get; private set; }

	public CriAtomCueSheet[] cueSheets = new CriAtomCueSheet[0];

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Adds a cue sheet with an empty ACB to the instance; no file is read.
	/// </summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile, object binder)
	{
		if (instance == null)
		{
			return;
		}
		CriAtomCueSheet[] pcSheets = instance.cueSheets;
		System.Array.Resize(ref pcSheets, pcSheets.Length + 1);
		pcSheets[pcSheets.Length - 1] = new CriAtomCueSheet(name, new CriAtomExAcb());
		instance.cueSheets = pcSheets;
	}
}
