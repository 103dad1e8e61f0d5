// Stand-in for FingerGestures: the drag recognizer.
using UnityEngine;

public class DragRecognizer : GestureRecognizer
{
	/// <summary>
	/// Movement since the last frame.
	/// </summary>
	public Vector2 MoveDelta { get; }
}
