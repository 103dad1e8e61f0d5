/*
 * Animates a sprite's fill from 0 up to a target each time TargetFill is set, restarting any
 * animation already running. The coroutine waits m_StartDelay seconds and plays a cue when the
 * target is above zero. It then raises the fill by a fixed fraction each frame and finishes in
 * EndAction, which snaps the fill to the goal, runs the callback and stops the cue.
 */
namespace Ord.Client.Render.UI
{
	using Sound;
	using System;
	using System.Collections;
	using UnityEngine;

	public class CUIGuageBarFillController : MonoBehaviour
	{
		private Action m_EndCallBack;

		public UISprite m_ControllFillSprite;
		public float m_StartDelay = 0.5f;
        public float m_GuageUpTime = 0.5f;
		public bool m_Minus;

        private float m_TargetFill;
        private float m_GuageDownDelayNow;
        private float m_GuageNow;
        private float m_GoalGuageValue;
        private CriAtomExPlayback m_GuageUpSound;

		public Action CallBack { set { m_EndCallBack = value; } }

        public float TargetFill
        {
            set
            {
                m_TargetFill = value;
                // StopCoroutine with a name only stops coroutines started by name, so both calls
                // use the method name.
                StopCoroutine("StartGuageAction");
                StartCoroutine("StartGuageAction");
            }
        }
		private void Awake()
		{
			if (m_ControllFillSprite == null)
			{
                m_ControllFillSprite = this.GetComponent<UISprite>();
			}
		}

		private IEnumerator StartGuageAction()
		{
			if (m_ControllFillSprite == null)
			{
				yield break;
			}

            m_GoalGuageValue = m_TargetFill;

            yield return new WaitForSeconds(m_StartDelay);

            if (m_TargetFill > 0)
            {
                m_GuageUpSound = CSoundMan.Play("SE_b_0074");
            }
            else
            {
                // Gives EndAction a playback to hand to CSoundMan.Stop when no cue was played.
                m_GuageUpSound = new CriAtomExPlayback(0);
            }

			m_GuageNow = 0;
            // The step assumes 30 frames per second. With m_GuageUpTime at 0.5 the step is 1/15,
            // so the loop runs for about 15 frames.
            float plusTime = 1.0f / (30f * m_GuageUpTime);

			while (m_GuageNow < 1)
			{
				m_ControllFillSprite.fillAmount = Mathf.Lerp(0f, m_GoalGuageValue, m_GuageNow);
				m_GuageNow += plusTime;
				yield return new WaitForEndOfFrame();
			}

			EndAction();
		}

		public void EndAction()
		{
			// EndAction can also be called directly to skip the animation, and stopping the
			// coroutine first keeps it from writing the fill again.
			StopCoroutine("StartGuageAction");
            m_ControllFillSprite.fillAmount = m_GoalGuageValue;
			if (m_EndCallBack != null)
			{
				m_EndCallBack();
			}

			CSoundMan.Stop(m_GuageUpSound, false);
		}
	}
}
