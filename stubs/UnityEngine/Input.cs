// Stands in for Unity's input (Input, Touch, TouchScreenKeyboard) and the debug GUI (GUI, GUIUtility):
// no keys or buttons are ever down; the only touches are those the start feeds (AddTouch); the GUI draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Input: nothing is pressed; touches are the start's.</summary>
	public static class Input
	{
		static readonly List<Touch> s_lTouches = new List<Touch>();
		static readonly Queue<Vector2> s_qWaiting = new Queue<Vector2>();

		public static int touchCount { get { return s_lTouches.Count; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static Touch GetTouch(int index) { return ( index < s_lTouches.Count ) ? s_lTouches[index] : default(Touch); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>For the start: one touch at the screen position, down for a frame and up in the next, after any touch before it.</summary>
		public static void AddTouch(Vector2 position)
		{
			s_qWaiting.Enqueue(position);
		}

		/// <summary>At the start of a frame: an ended touch goes, a begun one ends, and a waiting one begins when none is down.</summary>
		internal static void NextFrame()
		{
			s_lTouches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < s_lTouches.Count; i++)
			{
				Touch t = s_lTouches[i];
				t.phase = TouchPhase.Ended;
				t.deltaTime = Time.deltaTime;
				s_lTouches[i] = t;
			}
			if (s_lTouches.Count == 0 && s_qWaiting.Count > 0)
			{
				s_lTouches.Add(new Touch { position = s_qWaiting.Dequeue(), tapCount = 1, phase = TouchPhase.Began });
			}
		}

		/// <summary>For tests: no touches, none waiting.</summary>
		internal static void Reset()
		{
			s_lTouches.Clear();
			s_qWaiting.Clear();
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>The on-screen keyboard: shown from Open until closed (active false) or another opens; draws nothing.</summary>
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_cShown;

		public bool active
		{
			get { return s_cShown == this; }
			set { if (value) s_cShown = this; else if (s_cShown == this) s_cShown = null; }
		}

		public static bool visible { get { return s_cShown != null; } }

		public static TouchScreenKeyboard Open(string text) { s_cShown = new TouchScreenKeyboard(); return s_cShown; }
	}

	/// <summary>Immediate-mode GUI: draws nothing.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
	}

	public static class GUIUtility
	{
		/// <summary>A clipboard held in memory.</summary>
		public static string systemCopyBuffer { get; set; } = "";
	}
}
