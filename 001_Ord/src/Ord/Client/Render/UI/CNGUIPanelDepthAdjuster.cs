/*
 * Once, at Start, shifts the depth of every UIPanel in this hierarchy by m_PlusDepth. Passing true
 * also includes panels on inactive children, so a panel at depth 3 ends at 103 with the default
 * value.
 */
using UnityEngine;

namespace Ord.Client.Render.UI
{
    public class CNGUIPanelDepthAdjuster : MonoBehaviour
    {
        [SerializeField]
        private int m_PlusDepth = 100;

        void Start()
        {
            UIPanel[] uiPanels = this.GetComponentsInChildren<UIPanel>(true);

            for (int i = 0; i < uiPanels.Length; i++)
            {
                uiPanels[i].depth += m_PlusDepth;
            }
            return;
        }
    }
}
