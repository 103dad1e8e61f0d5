/*
 * Keeps a label showing the god power amount held by CWebAPIAccess, refreshing it on enable and on
 * every frame.
 */
namespace Ord.Client.Render.UI.ShareParts
{
	using Ord.Client.Common;
	using UnityEngine;

	public class CUIGodPower : MonoBehaviour
	{
		private UILabel m_lGodPower;

		private void Awake()
		{
			m_lGodPower = transform.FindChild("GP/PointLabel").GetComponent<UILabel>();
		}

		private void Update()
		{
			Set(CWebAPIAccess.Instance.m_iPossessionGodPower);
		}

		private void OnEnable()
		{
			Set(CWebAPIAccess.Instance.m_iPossessionGodPower);
		}

		public void Set(int gp)
		{
			// Groups thousands with the culture's separator and keeps a single zero, so 1234567
			// can show as 1,234,567 and 0 as 0.
			m_lGodPower.text = string.Format("{0:#,0}", gp);
		}
	}
}
