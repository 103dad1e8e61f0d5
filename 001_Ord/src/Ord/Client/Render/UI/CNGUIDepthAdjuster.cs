/*
 * Once, at Start, adds m_PlusDepth to the depth of every UIWidget under this object, including
 * inactive ones. For example, a depth of 5 becomes 105.
 */
using UnityEngine;

namespace Ord.Client.Render.UI
{
	public class CNGUIDepthAdjuster : MonoBehaviour
	{
		[SerializeField]
		private int m_PlusDepth = 100;

		void Start()
		{
			UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);

			for(int i=0; i<widgets.Length; i++)
			{
				widgets[i].depth += m_PlusDepth;
			}
			return;
		}
	}
}
