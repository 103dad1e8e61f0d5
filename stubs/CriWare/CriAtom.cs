// Stand-in for CRI ADX2 (CriWare): the CriAtom component that holds the registered cue sheets.
using UnityEngine;

/// <summary>
/// Plays no sound; it only keeps the cue sheets added to it (and says so on the console). Awake makes it the instance.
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
	/// Adds a cue sheet with the cues of its ACB file to the instance.
	/// </summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile, object binder)
	{
		if (instance == null)
		{
			return;
		}
		CriAtomCueSheet[] pcSheets = instance.cueSheets;
		System.Array.Resize(ref pcSheets, pcSheets.Length + 1);
		pcSheets[pcSheets.Length - 1] = new CriAtomCueSheet(name, new CriAtomExAcb(acbFile));
		instance.cueSheets = pcSheets;
		Debug.Log("CRI: cue sheet " + name + " (" + System.IO.Path.GetFileName(acbFile) + ")");
	}
}
