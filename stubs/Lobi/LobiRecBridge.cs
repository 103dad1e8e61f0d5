// Stand-in for the Kayac Lobi REC SDK (Kayac.Lobi.SDK): the video capture bridge.
namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// Capture is not supported here: nothing is recorded, shown or posted.
	/// </summary>
	public static class LobiRecBridge
	{
		public static bool IsSupported()
		{
			return false;
		}

		public static void PresentLobiPlay()
		{
		}

		public static void PresentLobiPlay(string userExid, string category, bool letsPlay, string metaJson)
		{
		}

		public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory, string postMetaJson)
		{
		}

		public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string callbackMethodName)
		{
		}

		public static void SetCapturePerFrame(int frames)
		{
		}

		public static void SetGameSoundVolume(float volume)
		{
		}

		public static void SetMicVolume(float volume)
		{
		}

		public static void SetMicEnable(bool enabled)
		{
		}

		public static void StartCapturing()
		{
		}

		public static void StopCapturing()
		{
		}
	}
}
