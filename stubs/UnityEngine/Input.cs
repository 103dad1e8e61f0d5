// Stands in for Unity's input (Input, Touch, TouchScreenKeyboard) and the debug GUI (GUI, GUIUtility):
// no keys, buttons or touches are ever down; the GUI draws nothing.
namespace UnityEngine
{
	/// <summary>Input: nothing is pressed, no touches.</summary>
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static Touch GetTouch(int index) { return default(Touch); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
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

	public static class TouchScreenKeyboard
	{
		public static bool visible { get { return false; } }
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
