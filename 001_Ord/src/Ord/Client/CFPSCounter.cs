/*
 * Measures frame timing with a stopwatch that Unity's per-frame callbacks share, and shows it as
 * debug text or on-screen bars. Update, LateUpdate, OnPostRender and an end-of-frame coroutine
 * each stamp the stopwatch into shared fields. The coroutine turns those stamps into millisecond
 * totals. Update also counts frames for an averaged frame rate and builds the static s_sFPS text.
 * OnRenderObject draws stacked bars from the same totals and, when enabled, a battery temperature
 * bar.
 */
using System;
using System.Collections;
using System.Diagnostics;

using Ord.Client;

using UnityEngine;

namespace Ord.Client
{
	public class CFPSCounter : MonoBehaviour {
		public string m_sText {
			get;
			set;
		}
		public float m_fOldTime {
			get;
			set;
		}
		public int m_iFrameCount {
			get;
			set;
		}
		public float m_fFrameRate {
			get;
			set;
		}
		// 期間
		public float m_fInterval = 0.5f;
		private float[] m_pfDT;
		private Stopwatch m_StopWatch;
		
		// Use this for initialization
		
		private void Reset() {
			// Slot 0 holds the span from Update to the end of the previous frame, which the
			// coroutine leaves in m_fTempDT. Slot 1 holds the span from Update to LateUpdate, and
			// slot 2 the span from LateUpdate to OnPostRender.
			m_pfDT           = new float[3];
			m_StopWatch      = new Stopwatch();
			m_StopWatch.Start();
			
			m_fTotalTimeMS   = 0;
			m_fTotalGPUTime  = 0;
			m_fTotalCPUTime  = 0;
			m_fTotalOtherTime= 0;
			m_fTotalFixedTime = 0;
			
			m_fOldTime = Time.realtimeSinceStartup;
		}

		public void Start () {
			Reset();
		}

		public void OnEnable() {
			StartCoroutine(Co_PerfCount());
		}

		float m_fTotalTimeMS ;
		float m_fTotalGPUTime;
		float m_fTotalCPUTime;
		float m_fTotalOtherTime;
		float m_fTotalFixedTime;
		public IEnumerator Co_PerfCount() {
			while (true) {
				yield return new WaitForEndOfFrame();
				
				// The coroutine runs after rendering, so this span from the Update stamp covers
				// the whole frame, and the next Update copies it into slot 0. GPU is slot 0 minus
				// slot 1 and CPU is slot 1 minus slot 2, both in milliseconds.
				m_fTotalSeconds  = (float)(m_StopWatch.Elapsed.TotalSeconds);
				m_fTempDT = m_fTotalSeconds - m_fLastElapsed;
				
				m_fTotalTimeMS   = m_fTempDT * 1000;
				m_fTotalGPUTime  = ((m_pfDT[0]) - (m_pfDT[1])) * 1000;
				m_fTotalCPUTime  = ((m_pfDT[1]) - (m_pfDT[2])) * 1000;
				m_fTotalFixedTime  = CFPSCountLast.DeltaTime() * 1000;
				
				m_fTotalOtherTime= m_fTotalTimeMS - m_fTotalGPUTime - m_fTotalCPUTime;
				// Clamped so that the ETC figure and its bar segment never go negative when the
				// CPU and GPU spans add up to more than the total.
				if (m_fTotalOtherTime < 0) {
					m_fTotalOtherTime = 0;
				}
			}
			
		}

		
		float m_fLastElapsed = 0;
		float m_fTempDT;
		float m_fActualFPS;
		float m_fTotalSeconds = 0;
		
		public static string s_sFPS = string.Empty;
		
		public void Update () {
			// たいむ
			m_fLastElapsed      = (float)(m_StopWatch.Elapsed.TotalSeconds);
			m_pfDT[0] = m_fTempDT;
			m_fActualFPS     = m_fTempDT;
			// Keeps the generation-0 collection count for the GC line of the text.
			if( m_iLastCollectionCount != System.GC.CollectionCount(0) ) {
				m_iLastCollectionCount = System.GC.CollectionCount(0);
			}
			m_fBeforeRender = (float)(m_StopWatch.Elapsed.TotalSeconds);
			
			// 期間が経過していなければ、Update()の回数を数える
			m_iFrameCount++;
			float fTime = Time.realtimeSinceStartup - m_fOldTime;
			// 期間が経過したら算出する
			if( fTime >= m_fInterval ) {
				m_fFrameRate = m_iFrameCount / fTime;
				m_fOldTime = Time.realtimeSinceStartup;
				m_iFrameCount = 0;
			}
			
			// s_sFPS changes only while a display flag is on, so turning both flags off leaves the
			// last text in place.
			if(CDebugParam.Instance.DispPerfText) {
				s_sFPS = string.Format("TOTAL {0:00.00}\nCPU {1:00.00}\nGPU {2:00.00}\nFIX {3:00.00}\nETC {4:00.00}\nGC  {5}\nFPS {6:00.00}",(m_fTotalTimeMS + m_fTotalFixedTime), m_fTotalCPUTime, m_fTotalGPUTime,  m_fTotalFixedTime, m_fTotalOtherTime,m_iLastCollectionCount, m_fFrameRate);
			}else if(CDebugParam.Instance.DispFPS) {
				s_sFPS = string.Format("FPS {0:00.00}", m_fFrameRate);
			}
		}
		int m_iLastCollectionCount = 1;
		
		public void LateUpdate() {
			m_fTotalSeconds  = (float)(m_StopWatch.Elapsed.TotalSeconds);
			m_fTempDT = m_fTotalSeconds - m_fBeforeRender;
			m_pfDT[1] = m_fTempDT;
			
			// レンダリング開始時とLateUpdate()終了時の経過時間を比較してそのフレーム内で行ったScriptの処理時間を取得する
			m_fBeforeRender = m_fTotalSeconds;
		}
		
		
		float m_fBeforeRender;
		
		// fixedして終わったら
		public void FixedUpdate() {
			CFPSCountLast.CountStart();
		}
		public void OnPostRender() {
			// レンダリング終了時と前回開始時の経過時間を比較してGPUの処理時間を取得する
			m_fTempDT = (float)(m_StopWatch.Elapsed.TotalSeconds) - m_fBeforeRender;
			m_pfDT[2] = m_fTempDT;
			
			m_fTotalSeconds  = (float)(m_StopWatch.Elapsed.TotalSeconds);
			m_fTempDT = m_fTotalSeconds - m_fLastElapsed;
		}

		float[] s_pfPerf = new float[4];
		Color[] s_pcPerf = new Color[] { Color.green, Color.blue, Color.cyan, Color.yellow };
		public void OnRenderObject() {
			// Draws only for a current camera that is not tagged MainCamera and is named exactly
			// Camera.
			if(Camera.current == null) {
				return;
			}
			if(Camera.current.tag == "MainCamera") {
				return;
			}
			if(Camera.current.name != "Camera") {
				return;
			}
			var fUI = 0.0f;
			if(CDebugParam.Instance.DispPerfMeter) {
				float fScale = CDebugParam.Instance.PerfMeterScale;
				
				// The same divisor turns each total into a fraction of full scale. Example: 10 ms
				// of CPU gives 0.3, and 5 ms of GPU raises the running sum to 0.45.
				var fCPU = m_fTotalCPUTime   / 33.333336f;
				var fGPU = m_fTotalGPUTime   / 33.333336f;
				var fFixd= m_fTotalFixedTime / 33.333336f;
				var fOTR = m_fTotalOtherTime / 33.333336f;
				
				if(CDebugParam.Instance.NoPerfCPU) fCPU = 0;
				if(CDebugParam.Instance.NoPerfGPU) fGPU = 0;
				if(CDebugParam.Instance.NoPerfFIX) fFixd = 0;
				if(CDebugParam.Instance.NoPerfOTR) fOTR = 0;
				
				s_pfPerf[0] = fCPU;
				s_pfPerf[1] = fCPU + fGPU;
				s_pfPerf[2] = fCPU + fGPU + fFixd;
				s_pfPerf[3] = fCPU + fGPU + fFixd + fOTR;
				
				GL.PushMatrix();
					GL.LoadOrtho();
					{
						Material mat = CTool.SimpleColorMatNoZ();
						{
							// Each pass draws one segment, from the previous running sum to the
							// current one. The segment is scaled by PerfMeterScale, clamped to
							// 0..1 and drawn as a 0.02-wide quad hanging from the top edge in
							// orthographic units.
							for(int i = 0; i < 4; i++) {
								var y0 = 0.0f;
								var y1 = 0.0f;
								if(i == 0) {
									y0 = 0;
									y1 = s_pfPerf[0] * fScale;
								}else{
									y0 = s_pfPerf[0+(i-1)] * fScale;
									y1 = s_pfPerf[1+(i-1)] * fScale;
								}
								y0 = Mathf.Clamp01(y0);
								y1 = Mathf.Clamp01(y1);
								mat.color = s_pcPerf[i];
								mat.SetPass(0);
								
								GL.Begin(GL.QUADS);
								GL.Vertex3(0.0f + fUI, 1-y0, 0);
								GL.Vertex3(0.0f + 0.02f + fUI, 1-y0, 0);
								GL.Vertex3(0.0f + 0.02f + fUI, 1-y1, 0);
								GL.Vertex3(0.0f + fUI, 1-y1, 0);
								GL.End();
							}
							// The tick at 1 - fScale marks full scale, and it turns red once the
							// summed fraction reaches 1.0.
							if(s_pfPerf[3] < 1.0f) {
								mat.color = Color.white;
							}else {
								mat.color = Color.red;
							}
							mat.SetPass(0);
							
							GL.Begin(GL.LINES);
							GL.Vertex3(0.0f + fUI, 1-fScale, 0);
							GL.Vertex3(0.0f + 0.02f + fUI, 1-fScale, 0);
							GL.End();
							
							GL.Begin(GL.LINES);
							GL.Vertex3(0.0f + 0.02f + fUI, 1, 0);
							GL.Vertex3(0.0f + 0.02f + fUI, 1-fScale, 0);
							GL.End();
							
							
						}
					}
				GL.PopMatrix();
				fUI += 0.02f;
			}	
			if(CDebugParam.Instance.DispThermoMeter) {
				var fTemp = 30.5f;
				AndroidJavaClass unityPlayer      = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				AndroidJavaObject intentFilter    = new AndroidJavaObject("android.content.IntentFilter", "android.intent.action.BATTERY_CHANGED");
				AndroidJavaObject intent          = currentActivity.Call<AndroidJavaObject>("registerReceiver", null, intentFilter);

				// The battery extra comes in tenths of a degree, and the -1 default becomes -0.1,
				// which the check skips. Example: 355 gives 35.5, a bar 0.355 × scale tall
				// coloured (0.355, 0.645, 0).
				fTemp     = intent.Call<int>("getIntExtra", "temperature", -1) / 10.0f;
				if( fTemp > 0 ) {
					GL.PushMatrix();
						GL.LoadOrtho();
						{
							Material mat = CTool.SimpleColorMatNoZ();
							{
								var y0 = 0.0f;
								var y1 = fTemp/100 * CDebugParam.Instance.PerfMeterScale;
								
								var cl = (float)(CMath.RemapValClamped(fTemp, 0,100, 0,1));
								mat.color = new Color(cl, 1-cl, 0.0f, 1.0f);
								mat.SetPass(0);
								
								GL.Begin(GL.QUADS);
								GL.Vertex3(0.0f + fUI, 1-y0, 0);
								GL.Vertex3(0.0f + 0.02f + fUI, 1-y0, 0);
								GL.Vertex3(0.0f + 0.02f + fUI, 1-y1, 0);
								GL.Vertex3(0.0f + fUI, 1-y1, 0);
								GL.End();
							}
						}
					GL.PopMatrix();
				}
			}
		}
	}
}
