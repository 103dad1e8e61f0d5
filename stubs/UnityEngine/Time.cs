// Stands in for Unity's UnityEngine.Time: game time as advanced by FrameLoop.
namespace UnityEngine
{
	/// <summary>Game time; FrameLoop advances it by FrameLoop.DeltaTime each frame.</summary>
	public static class Time
	{
		/// <summary>The frame's length; inside FixedUpdate, fixedDeltaTime.</summary>
		public static float deltaTime { get { return FrameLoop.s_bInFixed ? FrameLoop.s_fFixedDeltaTime : FrameLoop.DeltaTime; } }
		public static float time { get { return FrameLoop.s_fTime; } }
		/// <summary>The same game clock (frames are not tied to the wall clock).</summary>
		public static float realtimeSinceStartup { get { return FrameLoop.s_fTime; } }
		public static int frameCount { get { return FrameLoop.s_iFrame; } }
		public static float fixedDeltaTime { get { return FrameLoop.s_fFixedDeltaTime; } set { FrameLoop.s_fFixedDeltaTime = value; } }
	}
}
