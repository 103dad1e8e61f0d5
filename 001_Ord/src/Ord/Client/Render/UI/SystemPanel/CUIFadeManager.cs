/*
 * Fades a full-screen sprite's alpha with a TweenAlpha to cover or uncover the screen, and reports
 * when the fade is done. FadeOut and FadeIn each reset any fade in progress, record a message
 * target and a callback, and play the tween. Awake hooks FadeEnd to the tween's finish, so the
 * target receives a SendMessage and the callback runs once. m_isScreenOut tracks whether the
 * screen is covered: FadeIn needs it set and FadeOut needs it clear. In debug fade mode the cover
 * alpha is 0.9, and Update removes the cover after five seconds.
 */
namespace Ord.Client.Render.UI.SystemPanel
{
	using System;
	using Data;
	using Menu;
	using UnityEngine;

	public class CUIFadeManager : MonoBehaviour
	{
		private static CUIFadeManager instance;

		private bool m_isFadeOut;
		private bool m_isFadeIn;
		private bool m_isScreenOut;

		private GameObject m_ToMessageObject;
		private string m_MethodName;

		private UISprite m_FadeSprite;
		private TweenAlpha m_twAlpha;

		private float m_FadeOutTime = 0;
        private System.Action OnFadeCompleteFunc;

        // -------------------------------
        // Public methods

        public static CUIFadeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = CMenuMan.Instance.GetGUIParts("SystemPanel/FadeManager").GetComponent<CUIFadeManager>();
                }
                return instance;
            }
        }

		public void FadeIn(float time, GameObject toMessageObj = null, string name = null, System.Action compFunc=null)
		{
			// Ignored when the screen is not covered or a fade in is already running.
			if (!m_isScreenOut || m_isFadeIn)
				return;

			// FadeReset sees m_isScreenOut still true, so it ends the covered state and fires any
			// pending completion before the new fade starts.
			FadeReset();

			m_isFadeIn = true;
			m_isScreenOut = false;

            SetFadeCompleteSendObject(toMessageObj, name, compFunc);

            m_twAlpha.duration	= time;
			m_twAlpha.ResetToBeginning();
			m_twAlpha.to		= 0.0f;
			// Starts from the same cover alpha that FadeOut ends on.
			m_twAlpha.from		= CRenderSetting.Instance.FadeDebugMode ? 0.9f : 1.0f;
			m_twAlpha.PlayForward();
		}
		
		public void FadeOut(float time, GameObject toMessageObj = null, string name = null, System.Action compFunc=null)
		{
			// Ignored when the screen is already covered or a fade out is already running.
			if (m_isScreenOut || m_isFadeOut)
				return;

			FadeReset();

			m_isFadeOut = true;
			m_isScreenOut = true;

			// Restarts the debug-mode timer that Update counts up.
			m_FadeOutTime = 0;
            SetFadeCompleteSendObject(toMessageObj, name, compFunc); 

			m_twAlpha.duration	= time;
			m_twAlpha.ResetToBeginning();
			m_twAlpha.to		= CRenderSetting.Instance.FadeDebugMode ? 0.9f : 1.0f;
			m_twAlpha.from		= 0.0f;
			m_twAlpha.PlayForward();

		}

		public void FadeReset()
		{
			// Does nothing when no fade has happened, so a pending target and callback are kept.
			if (m_isScreenOut || m_isFadeIn || m_isFadeOut)
			{
				// Pending completions fire here even though the fade was cut short.
				FadeEnd();

				m_isScreenOut	= false;
				m_isFadeIn		= false;				
				m_isFadeOut		= false;
				m_twAlpha.to		= 0f;
				// Moves the tween to its end with alpha 0, so the screen is uncovered at once.
				m_twAlpha.tweenFactor	= 1f;
				m_FadeSprite.alpha  = 0f;
			}
		}

        private void SetFadeCompleteSendObject(GameObject toMessageObj, string name, System.Action compFunc=null)
        {
            // A null object or callback leaves any earlier pending one in place, and the method
            // name defaults to OnFadeComplete.
            if (toMessageObj != null)
            {
                m_ToMessageObject = toMessageObj;
                if (name != null)
                {
                    m_MethodName = name;
                }
                else
                {
                    m_MethodName = "OnFadeComplete";
                }
            }
            if (compFunc != null)
            {
                OnFadeCompleteFunc = compFunc;
            }
        }

		// -------------------------------
		// Private methods

		private void Awake()
		{
			instance = this;

			m_FadeSprite = transform.FindChild("UI_FadeManager/FadeSprite").GetComponent<UISprite>();
			m_twAlpha = m_FadeSprite.GetComponent<TweenAlpha>();
			// FadeEnd runs each time the tween finishes.
			EventDelegate.Add(m_twAlpha.onFinished, FadeEnd);
		}

	    private void Update()
		{
			if(CRenderSetting.Instance.FadeDebugMode && m_isScreenOut)
			{
				m_FadeOutTime += Time.deltaTime;
				// Counts five seconds of covered screen in debug mode by adding up frame times.
				if(m_FadeOutTime >= 5)
				{
					FadeReset();		
				}
			}
        }

		public void FadeEnd()
		{
			m_isFadeOut = false;
			m_isFadeIn = false;

			if (m_ToMessageObject != null)
			{
				GameObject temp = m_ToMessageObject;
				string str = m_MethodName;

				// The fields are cleared before sending, so a handler that starts another fade is
				// not sent this message again and the target it registers is kept.
				m_ToMessageObject = null;
				m_MethodName = null;

				temp.SendMessage(str, SendMessageOptions.DontRequireReceiver);
			}

			if (OnFadeCompleteFunc != null)
			{
				// The callback is cleared before it is invoked for the same reason, so a callback
				// that starts a new fade keeps its own completion.
				var temp = OnFadeCompleteFunc;
				OnFadeCompleteFunc = null;
				temp();
			}
		}
	}
}
