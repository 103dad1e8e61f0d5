using UnityEngine;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// A message scrolled from right to left through its label (the UILabel in the children), starting
	/// again from the right once it has gone by.
	/// </summary>
	public class CScrollMessage : MonoBehaviour
	{
		/// <summary>Scroll speed in pixels per second.</summary>
		public float m_fSpeed = 60f;

		/// <summary>Width of the window the message passes through.</summary>
		public float m_fViewWidth = 400f;

		/// <summary>Width of one character of the message.</summary>
		public float m_fCharWidth = 24f;

		private UILabel m_cLabel;
		private float m_fStartX;
		private float m_fTextWidth;

		private void Awake()
		{
			m_cLabel = GetComponentInChildren<UILabel>();
			if (m_cLabel != null)
			{
				m_fStartX = m_cLabel.transform.localPosition.x;
			}
		}

		/// <summary>
		/// Shows sText and starts scrolling it from the right edge.
		/// </summary>
		public void Setup(string sText)
		{
			if (m_cLabel == null)
			{
				return;
			}
			m_cLabel.text = sText;
			m_fTextWidth = sText.Length * m_fCharWidth;
			SetX(m_fStartX + m_fViewWidth);
		}

		private void Update()
		{
			if (m_cLabel == null)
			{
				return;
			}
			float fX = m_cLabel.transform.localPosition.x - m_fSpeed * Time.deltaTime;
			if (fX < m_fStartX - m_fTextWidth)
			{
				fX = m_fStartX + m_fViewWidth;
			}
			SetX(fX);
		}

		private void SetX(float fX)
		{
			Vector3 vPos = m_cLabel.transform.localPosition;
			vPos.x = fX;
			m_cLabel.transform.localPosition = vPos;
		}
	}
}
