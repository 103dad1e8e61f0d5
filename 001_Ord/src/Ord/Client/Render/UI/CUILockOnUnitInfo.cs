/*
 * Shows up to four locked-on units, each as an icon texture with an HP bar, plus a party name
 * label. Awake binds the slots to children Unit_0 to Unit_3. SetLockOnUnit either hides a slot or
 * shows it with a texture from CRenderDef.GetABTexture and passes the HP value to that slot's bar.
 */
namespace Ord.Client.Render.UI
{
	using Ord.Common;
	using UnityEngine;

	public class CUILockOnUnitInfo : MonoBehaviour
	{
		private lCLockOnUnitData[] m_cLockOnUnitData;
		private UILabel m_LockOnPartyName;

		public bool Render
		{
			set
			{
				gameObject.SetActive(value);
			}
		}

		public string PartyName
		{
			set
			{
				m_LockOnPartyName.text = value;
			}
		}

		private void Awake()
		{
			// There are four slots, so the lockNo passed to SetLockOnUnit must be 0 to 3 or the
			// array index throws.
			m_cLockOnUnitData = new lCLockOnUnitData[4];

			for (int i = 0; i < m_cLockOnUnitData.Length; i++)
			{
				lCLockOnUnitData data = new lCLockOnUnitData();
				data.m_texUnit =
					transform.FindChild(string.Format("Unit_{0}", i))
							.GetComponent<UITexture>();
				data.m_HpBarController =
					transform.FindChild(string.Format("Unit_{0}", i))
					.FindChild("HPBar")
					.GetComponent<CUICardHPBarController>();

				m_cLockOnUnitData[i] = data;
			}

			m_LockOnPartyName = transform.FindChild("EnemyName").GetComponent<UILabel>();
		}

		private void Update()
		{
		}

		public void SetLockOnUnit(int lockNo, string iconName, float hp, bool isRender)
		{
			// Deactivating the Unit object also hides its HPBar child, whose value is left
			// unchanged.
			if (!isRender)
			{
				m_cLockOnUnitData[lockNo].m_texUnit.gameObject.SetActive(false);
				return;
			}
			m_cLockOnUnitData[lockNo].m_texUnit.gameObject.SetActive(true);

			m_cLockOnUnitData[lockNo].m_texUnit.mainTexture = (Texture)CRenderDef.GetABTexture(iconName, GetABUnitIllust);

			// The hp value is passed unchanged to the slot's CUICardHPBarController.
			m_cLockOnUnitData[lockNo].m_HpBarController.SetHpBarValueAndGuageSet(hp);
		}

		private void GetABUnitIllust(Object obj)
		{
		}

		private class lCLockOnUnitData
		{
			public UITexture m_texUnit;
			public CUICardHPBarController m_HpBarController;
		}
	}
}
