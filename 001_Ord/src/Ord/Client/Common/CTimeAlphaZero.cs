/*
 * Flashes a sprite fully visible for a limited time, then hides it. AlphaOneInform activates the
 * object, sets alpha to 1, starts the countdown and restarts every tween. Update subtracts frame
 * time and, at zero, sets alpha to 0 and deactivates the object.
 */
using UnityEngine;

namespace Ord.Client.Common
{
    public class CTimeAlphaZero : MonoBehaviour {
        public bool m_UseFlg;
        private UISprite m_Sprite;
        private float m_LimitTime;
        public UITweener[] m_aryTweener = null;

        // Update is called once per frame
        void Update()
        {
            if (m_UseFlg)
            {
                // For example, a limit of 2 seconds at 60 frames per second runs out after about
                // 120 frames; a limit of 0 or less runs out on the first Update.
                m_LimitTime -= Time.deltaTime;
                if (m_LimitTime <= 0.0f)
                {
                    m_UseFlg = false;
                    m_Sprite.alpha = 0.0f;
                    this.gameObject.SetActive(false);
                }
            }
        }

        public void AlphaOneInform(float limitTime)
        {
            this.gameObject.SetActive(true);
            if(m_Sprite == null)
            {
                m_UseFlg = false;
                m_Sprite = this.GetComponent<UISprite>();
                m_LimitTime = 0.0f;
            }
            m_Sprite.alpha = 1.0f;
            m_LimitTime = limitTime;
            m_UseFlg = true;
            foreach(UITweener tween in m_aryTweener)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }

        // タイマー再挑戦ボタン繰り返し
        public void Redraw()
        {
            // Restarts the flash without resetting the countdown, and needs m_Sprite already
            // cached by an earlier AlphaOneInform call.
            m_Sprite.alpha = 1.0f;
            foreach( UITweener tween in m_aryTweener )
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
	}
}
