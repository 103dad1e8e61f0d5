/*
 * Measures real time between a marked point and the next physics step, using one static stopwatch
 * shared by all callers. OnEnable restarts it, CountStart records the current reading, and each
 * FixedUpdate stores the time since that reading for DeltaTime to return.
 */
using UnityEngine;

//＜＜ class CFPSCountLast >>
/// <summary>
/// フレーム間での処理時間計測用。細かいフレームカウントに使います
/// </summary>
namespace Ord.Client {
public class CFPSCountLast : MonoBehaviour {
	static float s_fLastElapsed;
	static float s_fDeltaTime;
	static System.Diagnostics.Stopwatch s_StopWatch;
	
	public void Start () {

	}
	
	public void OnEnable() {
		s_fLastElapsed = 0.0f;
		s_fDeltaTime = 0.0f;
		s_StopWatch = new System.Diagnostics.Stopwatch();
		s_StopWatch.Start();
	}
	
	/// <summary>
	/// Fixed間隔で差を取りたいなら、s_fDeltaTimeの使用前（Update内のStart）でこれを呼ぶのよ
	/// </summary>
	public void FixedUpdate () {
		// Example: CountStart at 2.00 s and FixedUpdate at 2.02 s leave 0.02 in s_fDeltaTime.
		s_fDeltaTime = (float)s_StopWatch.Elapsed.TotalSeconds - s_fLastElapsed;
	}
	
	public static void CountStart() {
		s_fLastElapsed = (float)s_StopWatch.Elapsed.TotalSeconds;
	}
	
	public static float DeltaTime() {
		return s_fDeltaTime;
	}
}

}
//＞＞ class CFPSCountLast <<
