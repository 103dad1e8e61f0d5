/*
 * Static shortcuts to the CUIFadeManager singleton. Each overload forwards to the instance method
 * of the same name and fills the parameters it does not take (message object, message name or
 * completion callback) with null.
 */
using UnityEngine;
using Ord.Client.Render.UI.SystemPanel;

namespace Ord.Client
{
    public class CFadeManager
    {
        public static void FadeIn(float time = 0.2f, GameObject toMessageObj = null, string name = null)
        {
            CUIFadeManager.Instance.FadeIn(time, toMessageObj, name,null);
        }

        /// <summary>
        /// Use this overload to be called back when the fade completes, instead of notifying a
        /// GameObject by message name.
        /// </summary>
        public static void FadeIn(float time, System.Action FadeCompFanc)
        {
            CUIFadeManager.Instance.FadeIn(time, null, null, FadeCompFanc);
        }


        public static void FadeOut(float time = 0.2f, GameObject toMessageObj = null, string name = null)
        {
            CUIFadeManager.Instance.FadeOut(time, toMessageObj, name, null);
        }

        public static void FadeOut(float time, System.Action FadeCompFanc)
        {
            CUIFadeManager.Instance.FadeOut(time, null, null, FadeCompFanc);
        }

        public static void FadeReset()
        {
            CUIFadeManager.Instance.FadeReset();
        }

    }
}
