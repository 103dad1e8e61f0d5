// Stands in for the SmartBeat crash-report SDK's static class SmartBeat.SmartBeat: nothing is recorded or sent.
namespace SmartBeat
{
	/// <summary>Crash reporting (a plain stand-in).</summary>
	public static class SmartBeat
	{
		public static void init(string appKey, bool enabled) { }
		public static void enableScreenshot() { }
		public static void enableLog() { }
		public static void onPause(bool pause) { }
	}
}
