// Stands in for Unity's enums the game names (only the members it uses, plus what the stand-in returns).
namespace UnityEngine
{
	/// <summary>
	/// These enums are numbered from 0 in the order listed, not with Unity's values (Unity's
	/// KeyCode.A is 97), so int casts and stored numbers differ.
	/// </summary>
	public enum SystemLanguage
	{
		Afrikaans, Belarusian, Catalan, Chinese, ChineseSimplified, ChineseTraditional, English, Estonian, French, German,
		Japanese, Korean, Latvian, Lithuanian, Portuguese, Romanian, Russian, Slovenian, Spanish, Thai, Ukrainian,
	}

	public enum KeyCode
	{
		A, B, C, M, N, O, S, V, X, Z, Alpha1, Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, RightControl, RightShift,
	}

	public enum RuntimePlatform
	{
		WindowsEditor, WindowsPlayer, OSXEditor, Android, IPhonePlayer, OSXWebPlayer, WindowsWebPlayer, WebGLPlayer,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum PrimitiveType { Cube }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum CameraClearFlags { SolidColor }

	public enum MeshTopology { Triangles, Lines }

	public enum AnimatorControllerParameterType { Trigger }

	public enum ObstacleAvoidanceType { NoObstacleAvoidance }

	public enum RenderTextureFormat { ARGB32 }

	public enum RenderTextureReadWrite { Default }

	public enum FogMode { }

	public enum FontStyle { Normal }

	/// <summary>Screen.sleepTimeout values.</summary>
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off }
}
