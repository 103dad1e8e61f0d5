// Stands in for Unity's UnityEngine.Debug: logs go to the console.
using System;

namespace UnityEngine
{
	/// <summary>Writes the game's log to the console.</summary>
	public static class Debug
	{
		/// <summary>The start runs as a release player, not a development build.</summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}
