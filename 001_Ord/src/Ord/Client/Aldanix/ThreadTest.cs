/*
 * Runs an endless background thread that increments A and logs every 200 ms. OnGUI shows the
 * current value each frame, and OnDestroy aborts the thread.
 */
using System.Threading;
using UnityEngine;

namespace Ord.Client.Aldanix
{
	public class ThreadTest : MonoBehaviour
	{
		private Thread th;
		private int A;

		void Start()
		{
			th = new Thread(new ThreadStart(update));
			th.Start();
		}

		void Update()
		{
		}

		void OnGUI()
		{
			GUI.Label(new Rect(10f, 10f, 200f, 100f), "A = " + A);
		}

		void update()
		{
			while (true)
			{
				A++;
				Debug.Log("AAA", null);
				Thread.Sleep(200);
			}
		}

		void OnDestroy()
		{
			th.Abort();
		}
	}
}
