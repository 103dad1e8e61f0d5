// Stand-in for FingerGestures: finger events and the default gesture recognizers.
using System;
using UnityEngine;

/// <summary>
/// Gesture input stand-in, on the object its initializer prefab holds: each frame it reports Unity's
/// touches as finger events (down when a touch begins; up, and a tap, when it ends). No gesture starts.
/// </summary>
public class FingerGestures : MonoBehaviour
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
	public static event Action<int, Vector2> OnFingerDown;

	/// <summary>
	/// Finger index, position and time held down.
	/// </summary>
	public static event Action<int, Vector2, float> OnFingerUp;

	/// <summary>
	/// Finger index and position.
	/// </summary>
	public static event Action<int, Vector2> OnFingerTap;

	/// <summary>
	/// Finger index, start position, direction and velocity (no swipe is recognized).
	/// </summary>
	public static event Action<int, Vector2, SwipeDirection, float> OnFingerSwipe
	{
		add { }
		remove { }
	}

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Began)
			{
				OnFingerDown?.Invoke(t.fingerId, t.position);
			}
			else if (t.phase == TouchPhase.Ended)
			{
				OnFingerUp?.Invoke(t.fingerId, t.position, t.deltaTime);
				if (t.tapCount > 0)
				{
					OnFingerTap?.Invoke(t.fingerId, t.position);
				}
			}
		}
	}
}
