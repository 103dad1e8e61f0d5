/*
 * CBradelinTest1 steps a hand-driven coroutine (CCotTest) once per frame, writes a frame counter
 * and string.Format samples to the debug text, and forwards presses that hit no UI to the input
 * manager. CCotTest writes "1" to "4" to the console on successive Z presses, then "end.".
 */
namespace Ord.Client.Bradelin
{
	using UnityEngine;
	using System.Collections;
	using Ord.Client.Menu;

	public struct _CTestClass
	{
		public int m_No;
		public float m_HPNow;
		public void Init()
		{
			m_HPNow = 1.0f;
		}
	}

	public class CCotTest
	{
		public CCotTest()
		{
		}

		public System.Collections.IEnumerator m_Enumerator = null;
		

		public void Start()
		{
			this.m_Enumerator = this.CoLoop();
		}
		/// <summary>
		/// Each MoveNext runs the iterator to its next yield. When it returns false, the enumerator
		/// is dropped and later calls do nothing.
		/// </summary>
		public void Update()
		{
			if (this.m_Enumerator != null)
			{
				bool hasNext = this.m_Enumerator.MoveNext();
				if (hasNext == false)
					this.m_Enumerator = null;
			}

		}

		/// <summary>
		/// GetKeyDown stays true for the whole frame. The plain yield after each AddText moves to
		/// the next frame, so a single Z press cannot also satisfy the next wait loop in the same
		/// MoveNext call.
		/// </summary>
		private IEnumerator CoLoop()
		{
			while (!Input.GetKeyDown(KeyCode.Z))
			{
				yield return null;
			}
			ConsoleInput.AddText("1");
			yield return null;
			while (!Input.GetKeyDown(KeyCode.Z))
			{
				yield return null;
			}
			ConsoleInput.AddText("2");
			yield return null;
			while (!Input.GetKeyDown(KeyCode.Z))
			{
				yield return null;
			}
			ConsoleInput.AddText("3");
			yield return null;
			while (!Input.GetKeyDown(KeyCode.Z))
			{
				yield return null;
			}
			ConsoleInput.AddText("4");
			yield return null;

			ConsoleInput.AddText("end.");
		}
	}

	public class CBradelinTest1 : CWrapBehaviour
	{
		public CCotTest m_cCot = null;

		private int m_iCount = -1;
		public void Awake()
		{
		}

		/// <summary>
		/// Truncates toward zero at five decimals. For example, 1.234567 becomes 123456.7, which
		/// floors to 123456 and gives 1.23456; -1.234567 uses Ceil instead and gives -1.23456.
		/// </summary>
		static float	s_fCoef5	= Mathf.Pow(10, 5);	// 100000.0f
		static public double ToRoundDown1(float fValue)
		{
			return fValue > 0 ? Mathf.Floor(fValue * s_fCoef5) / s_fCoef5 : Mathf.Ceil(fValue * s_fCoef5) / s_fCoef5;
		}
		static public double ToRoundDown2(float fValue)
		{
			// The int cast truncates toward zero to a multiple of 1/128. For example, 0.3 becomes
			// 38.4, which truncates to 38, giving 0.296875.
			return (int)(fValue * 128f) / 128d;
		}
		static public double ToRoundDown3(double fValue)
		{
			return fValue;
		}
		static public double ToRoundDown4(double fValue)
		{
			return (int)(fValue * 128d) / 128d;
		}



		private float FloatTest(float min, float max, float key)
		{
			// Linear interpolation: key 0 gives min and key 1 gives max. For example, min 2, max 6
			// and key 0.25 give 3.
			return min + (max - min) * key;
		}

		public void Start()
		{
			m_cCot = new CCotTest();
			m_cCot.Start();
		}
		public void OnEnable()
		{
			// Makes this object receive NGUI events that hit no widget; OnPress below relays them.
			UICamera.fallThrough = this.gameObject;
		}

		public void OnDisable()
		{
			// The fall-through target is cleared only when BootSection() returns true; otherwise
			// it keeps pointing at this object.
			if (CMenuMan.BootSection() == false)
				return;

			UICamera.fallThrough = null;
		}

		public void Update()
		{
			m_cCot.Update();



			if (Input.GetKeyDown (KeyCode.X))
			{
			}



			CDebugText.AddText(string.Format("count {0}", m_iCount));

			int a2 = 10;
			int b2 = 20;
			int c2 = 30;

			CDebugText.AddText(string.Format("- {0}", a2));
			CDebugText.AddText(string.Format("- {0} {1} {2}", a2, b2, c2));
			// Unused format arguments are ignored: this line prints "- 10", and the {1} {1} {1}
			// line prints "- 20 20 20".
			CDebugText.AddText(string.Format("- {0}", a2, b2, c2));
			CDebugText.AddText(string.Format("- {1}", a2, b2, c2));
			CDebugText.AddText(string.Format("- {2}", a2, b2, c2));
			CDebugText.AddText(string.Format("- {0} {2}", a2, b2, c2));
			CDebugText.AddText(string.Format("- {1} {1} {1}", a2, b2, c2));

			m_iCount++;
		}

		// 呼び出し
		public void OnPress(bool pressed)	//ボタンを押したときに呼ばれる
		{
			CInputMan.Instance.OnPressFallThrough(pressed);
		}

		private System.Collections.IEnumerator CoWaitFixed()
		{
			yield return new WaitForFixedCount(15);
		}

		private System.Collections.IEnumerator CoCustumTest2()
		{
			while (true)
			{
				this.m_iCount++;
				// Increments the counter, then waits 15 fixed-step counts before repeating,
				// forever.
				yield return StartCoroutine(CoWaitFixed());
			}
		}

		// テスト(待ち時間)
		class WaitForFixedCount : CustomYieldInstruction
		{
			private int m_iWaitTime;

			public WaitForFixedCount(int iWait)
			{
				// Stores an absolute target count. For example, if FixedCount is 100 and iWait is
				// 15, waiting ends once FixedCount reaches 115.
				m_iWaitTime = CDebugParam.Instance.FixedCount + iWait;
			}

			public override bool keepWaiting
			{
				get
				{
					if (m_iWaitTime <= CDebugParam.Instance.FixedCount)
					{
						return false;
					}
					return true;
				}
			}
		}

		class StartCoroutineFixed : CustomYieldInstruction
		{
			public StartCoroutineFixed(string methodName, object value = null)
			{
			}

			public override bool keepWaiting
			{
				get
				{
					return true;
				}
			}
		}
	}
}
