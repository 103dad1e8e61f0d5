// Stand-in for FingerGestures: the pinch recognizer.
public class PinchRecognizer : GestureRecognizer
{
	/// <summary>
	/// Change of the finger gap since the last frame.
	/// </summary>
	public float Delta { get; }
}
