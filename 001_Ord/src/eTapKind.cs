/// <summary>
/// Kinds of unit tap event; MAX is 5, the count of the members before it.
/// </summary>
public enum eTapKind
{
	TAP_UNIT,
	PRESS_UNIT,
	RELEASE_UNIT,
	CANCEL_PRESS,
	CANCEL_RELEASE,
	MAX,
}
