// Stand-in for FingerGestures: the base of a gesture recognizer.
/// <summary>
/// Without touches a recognizer stays Ready.
/// </summary>
public class GestureRecognizer
{
	public enum GestureState
	{
		Ready,
		Started,
	}

	public GestureState State { get; }
}
