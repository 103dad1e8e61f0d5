/*
 * Restarts every UITweener on this object and its children, inactive ones included, whenever the
 * object is enabled or Play is called. The list is gathered once and reused after that.
 */
using UnityEngine;

namespace Ord.Client.Render
{
    public class CNGUITweenReplayerChildrenAll : MonoBehaviour
    {
        UITweener[] m_Tweener;

        void OnEnable()
        {
            Play();
        }

        public void Play()
        {
            if (m_Tweener == null)
            {
                m_Tweener = GetComponentsInChildren<UITweener>(true);
            }

            foreach (var tween in m_Tweener)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }
}
