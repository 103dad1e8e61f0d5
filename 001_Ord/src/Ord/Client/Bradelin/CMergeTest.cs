/*
 * Keeps a static handle to the most recently awakened instance and preserves it across scene
 * loads; its click handlers do nothing.
 */
using UnityEngine;

namespace Ord.Client.Bradelin
{
	public class CMergeTest : MonoBehaviour
	{
		private static CMergeTest s_instance;

		public static CMergeTest Instance
		{
			get { return s_instance; }
		}

		public void Awake()
		{
			s_instance = this;
		}

		public void Start()
		{
			Object.DontDestroyOnLoad(this);
		}

		public void OnClickLoad1()
		{
		}

		public void OnClickLoad2()
		{
		}
	}
}
