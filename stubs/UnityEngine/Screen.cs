// Stands in for Unity's UnityEngine.Screen: a fixed landscape screen.
namespace UnityEngine
{
	/// <summary>The screen (none is shown; the size is fixed).</summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}
}
