/*
 * Gives an NGUI button a press animation. All UITweeners on the object play forward while it is
 * pressed and in reverse when it is released or dragged off. Awake disables the tweeners so none
 * plays on its own, makes the BoxCollider a trigger and hooks the handlers into UIEventTrigger.
 */
using UnityEngine;

namespace Ord.Client.Render.UI
{
    [RequireComponent(typeof(TweenScale))]
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(UIEventTrigger))]
    public class CNGUIButtonTweener : MonoBehaviour
    {
        UITweener[] m_Tweener;

        void Awake()
        {
            m_Tweener = this.GetComponents<UITweener>();

            foreach (var tween in m_Tweener)
            {
                // Disabled up front; PlayForward and PlayReverse enable them again when they run.
                tween.enabled = false;
            }

            BoxCollider boxCol = this.GetComponent<BoxCollider>();
            boxCol.isTrigger = true;

            UIEventTrigger eventTrigger = this.GetComponent<UIEventTrigger>();

            EventDelegate.Add(eventTrigger.onPress, On_Press);
            EventDelegate.Add(eventTrigger.onRelease, On_Release);
            // Dragging off the button counts as a release, so the button does not stay in its
            // pressed pose.
            EventDelegate.Add(eventTrigger.onDragOut, On_Release);
        }

        void Update()
        {
        }

        public void On_Press()
        {
            foreach (var tween in m_Tweener)
            {
                tween.PlayForward();
            }

        }

        public void On_Release()
        {
            foreach (var tween in m_Tweener)
            {
                tween.PlayReverse();
            }
        }
    }
}
