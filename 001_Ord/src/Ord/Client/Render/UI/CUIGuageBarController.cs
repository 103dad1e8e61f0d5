/*
 * Makes a back bar trail its front bar. Once the delay set by SetDelayTime has counted down, each
 * frame moves the back fill 0.006 toward the front fill and clamps it there.
 */
namespace Ord.Client.Render.UI
{
	using UnityEngine;

	public class CUIGuageBarController : MonoBehaviour
	{
		private float m_NowHpValue;

		public UISprite m_BackBarSprite;
		public UISprite m_FrontBarSprite;

		private float m_GuageDownDelayNow;

		public float m_GuageDownDelay = 0.5f;
		public bool m_Minus;

		private void Awake()
		{
			// When no front sprite is assigned, the parent's sprite becomes the front bar and this
			// object's own sprite the back bar.
			if (m_FrontBarSprite == null)
			{
				m_FrontBarSprite = this.transform.parent.GetComponent<UISprite>();
				m_BackBarSprite = this.GetComponent<UISprite>();
			}
		}

		// Use this for initialization
		private void Start()
		{

		}

		// Update is called once per frame
		private void Update()
		{
			if (m_GuageDownDelayNow <= 0)
			{
				if (m_Minus)
				{
					// Steps are per frame, not per second, so a gap of 0.3 closes in 50 frames.
					m_BackBarSprite.fillAmount -= 0.006f;

					if (m_FrontBarSprite.fillAmount > m_BackBarSprite.fillAmount)
					{
						m_BackBarSprite.fillAmount = m_FrontBarSprite.fillAmount;
					}
				}
				else
				{
					m_BackBarSprite.fillAmount += 0.006f;

					if (m_FrontBarSprite.fillAmount < m_BackBarSprite.fillAmount)
					{
						m_BackBarSprite.fillAmount = m_FrontBarSprite.fillAmount;
					}
				}
			}
			else
			{
				m_GuageDownDelayNow -= Time.deltaTime;
			}
		}

		public void SetDelayTime(float time)
		{
			// Restarts the wait, which Update counts down by frame time.
			m_GuageDownDelayNow = time;
		}
	}
}
