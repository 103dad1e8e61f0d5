// Stands in for Unity's UnityEngine.Application: platform facts, data folders, quit, URLs.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>The running application.</summary>
	public static class Application
	{
		static string s_sPersistentDataPath = Path.Combine(Path.GetTempPath(), "OrdHost", "persistent");
		static string s_sTemporaryCachePath = Path.Combine(Path.GetTempPath(), "OrdHost", "cache");

		/// <summary>The save folder; the start sets it. It is created when read.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_sPersistentDataPath); return s_sPersistentDataPath; }
			set { s_sPersistentDataPath = value; }
		}

		public static string temporaryCachePath { get { Directory.CreateDirectory(s_sTemporaryCachePath); return s_sTemporaryCachePath; } }

		/// <summary>Runs as in the editor on a PC.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The app's version; the start sets it.</summary>
		public static string version { get; set; } = "1.0";

		/// <summary>Opens nothing here; the URL is logged.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>OnApplicationQuit goes out at the end of the frame; FrameLoop.HasQuit then tells the start.</summary>
		public static void Quit() { FrameLoop.s_bQuitRequested = true; }

		public static void LoadLevel(string name) { FrameLoop.LoadScene(name, false); }
		public static void LoadLevelAdditive(string name) { FrameLoop.LoadScene(name, true); }
	}
}
