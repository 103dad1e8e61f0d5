/*
 * Replays every UITweener on this object from the beginning each time the object is enabled.
 * SetTweenEnable switches them all on or off. The tweener list is fetched once on first use, so
 * tweeners added later are not included.
 */
using UnityEngine;

namespace Ord.Client.Render
{
    public class CNGUITweenReplayer : MonoBehaviour
    {
        UITweener[] m_Tweener;

        void OnEnable()
        {
            // Tweenerが保有されていなければ取得を行う.
            if (m_Tweener == null)
            {
                m_Tweener = GetComponents<UITweener>();
            }

            foreach (var tween in m_Tweener)
            {
                // Resetting before PlayForward makes a tween that has already finished start again
                // from its first value.
                tween.ResetToBeginning();

                tween.PlayForward();
            }
        }

        public void SetTweenEnable(bool isEnable)
        {
            // Tweenerが保有されていなければ取得を行う.
            if (m_Tweener == null)
            {
                m_Tweener = GetComponents<UITweener>();
            }

            foreach (var tween in m_Tweener)
            {
                tween.enabled = isEnable;
            }
        }
    }
}
