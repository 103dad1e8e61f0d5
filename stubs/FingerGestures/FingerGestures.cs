// Stand-in for FingerGestures: finger events and the default gesture recognizers.
using System;
using UnityEngine;

/// <summary>
/// Gesture input stand-in: there are no touches, so no event is raised (handlers are not kept) and
/// no gesture starts.
/// </summary>
public class FingerGestures
{
	public enum SwipeDirection
	{
		None,
	}

	/// <summary>
	/// The recognizers every scene gets.
	/// </summary>
	public class DefaultRecognizers
	{
		public DragRecognizer Drag { get; } = new DragRecognizer();

		public PinchRecognizer Pinch { get; } = new PinchRecognizer();
	}

	public static DefaultRecognizers Defaults { get; } = new DefaultRecognizers();

	/// <summary>
	/// Finger index and position.
	/// </summary>
	public static event Action<int, Vector2> OnFingerDown
	{
		add { }
		remove { }
	}

	/// <summary>
	/// Finger index, position and time held down.
	/// </summary>
	public static event Action<int, Vector2, float> OnFingerUp
	{
		add { }
		remove { }
	}

	/// <summary>
	/// Finger index and position.
	/// </summary>
	public static event Action<int, Vector2> OnFingerTap
	{
		add { }
		remove { }
	}

	/// <summary>
	/// Finger index, start position, direction and velocity.
	/// </summary>
	public static event Action<int, Vector2, SwipeDirection, float> OnFingerSwipe
	{
		add { }
		remove { }
	}
}
