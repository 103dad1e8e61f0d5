/*
 * Two-layer HP bar. The front bar is set from m_NowHpValue every frame, and the back bar trails
 * it. When HP rises, the back bar jumps up to match. When HP falls, the back bar waits out the
 * delay and then shrinks. The front turns green above 0.5, yellow at 0.5 or below and red at 0.25
 * or below. SetHpBarValueAndGuageSet snaps both layers at once, with no trailing.
 */
using UnityEngine;


namespace Ord.Client.Render.UI {
	public class CUICardHPBarController : MonoBehaviour {
		private float m_NowHpValue = 0.0f;				// ゲージの長さ

		public UISprite m_BackBarSprite;
		public UISprite m_FrontBarSprite;

		public float m_GuageDownDelay = 0.5f;			// ゲージ下がる前の待ち時間
		public float m_GuageDownSpeed = 0.006f;			// ゲージ下がる速さ


		/// <summary>
		/// Awake
		/// </summary>
		void Awake() {
			if (m_FrontBarSprite == null) {
				m_FrontBarSprite = transform.FindChild("UnitCard_Bar/UnitCard_BarFront").GetComponent<UISprite>();
				m_BackBarSprite = transform.FindChild("UnitCard_Bar/UnitCard_BarBack").GetComponent<UISprite>();
			}
		}
	
	
		void Start() {	

		
		}
	
		/// <summary>
		/// Update
		/// </summary>
		void Update() {	


			m_FrontBarSprite.fillAmount = m_NowHpValue;

			// フロントよりバックが少ない場合
			if (m_FrontBarSprite.fillAmount > m_BackBarSprite.fillAmount) {
				m_BackBarSprite.fillAmount = m_FrontBarSprite.fillAmount;
				// The delay is reset to a fixed 0.5 s only when the back bar catches up from
				// below. After a fall, the delay stays at or below 0, so the next fall shrinks the
				// back bar without waiting.
				m_GuageDownDelay = 0.5f;
			}

			// バックよりフロントが少ない場合
			if (m_FrontBarSprite.fillAmount < m_BackBarSprite.fillAmount) {
				m_GuageDownDelay -= Time.deltaTime;
				if (m_GuageDownDelay <= 0) {
					// The step is per frame, not per second. For example, a drop from 1.0 to 0.4
					// takes 100 frames after the delay.
					m_BackBarSprite.fillAmount -= m_GuageDownSpeed;
				}
			}


			if (m_FrontBarSprite.fillAmount > 0.5f) {
				m_FrontBarSprite.color = Color.green;
			}
			else if (m_FrontBarSprite.fillAmount <= 0.5f) {
				m_FrontBarSprite.color = Color.yellow;

				if (m_FrontBarSprite.fillAmount <= 0.25f) {
					m_FrontBarSprite.color = Color.red;
				}
			}
		}

		/// <summary>
		/// HPバーセット
		/// </summary>
		public void SetHpBarValue(float value) {
			m_NowHpValue = value;
		}

		public void SetHpBarValueAndGuageSet(float value) {
			m_NowHpValue = value;

			m_FrontBarSprite.fillAmount = m_NowHpValue;
			m_BackBarSprite.fillAmount = m_NowHpValue;

		}

	}
}
