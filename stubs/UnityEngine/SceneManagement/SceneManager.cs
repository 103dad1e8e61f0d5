// Stands in for Unity's UnityEngine.SceneManagement: no scene files exist, a load completes next frame and adds no objects.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Additive = 1 }

	/// <summary>A loaded scene (its name only).</summary>
	public struct Scene
	{
		internal string m_sName;

		public string name { get { return m_sName; } }
	}

	/// <summary>Loads scenes through FrameLoop.</summary>
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { m_sName = FrameLoop.s_sScene }; }

		/// <summary>Completes at the next frame: a single load destroys the objects not kept by DontDestroyOnLoad; FrameLoop.SceneLoaded is raised.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return FrameLoop.LoadScene(sceneName, false); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return FrameLoop.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
	}
}
