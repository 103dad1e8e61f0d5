/// <summary>
/// Web view orientation and transition edges; None is 0, and the other edges are 1 to 4.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait,
	LandScape,
}

public enum UniWebViewTransitionEdge
{
	None = 0,
	Top,
	Left,
	Bottom,
	Right,
}
