// Stand-in for CRI ADX2 (CriWare): a cue sheet registered with CriAtom.
public class CriAtomCueSheet
{
	public string name;

	public CriAtomExAcb acb;

	public CriAtomCueSheet(string name, CriAtomExAcb acb)
	{
		this.name = name;
		this.acb = acb;
	}
}
