/*
 * Fills and positions a purchase banner child for menus, reached through a singleton that is
 * looked up the first time it is needed. Open first closes everything, clears the banner list,
 * adds the web banners unless in the tutorial, and adds one fixed banner when Japanese is
 * selected. The panel is shown only if the banner count is above zero. Its position comes from one
 * of three inspector vectors chosen by the menu flags, with home town taking priority over
 * rematch.
 */
namespace Ord.Client.Render.UI.MenuParts
{
	using Common;
	using Sound;
	using Menu;
	using UnityEngine;

	public class CUIInformationBanner : MonoBehaviour
	{
		private static CUIInformationBanner s_instance;
		/// <summary>
		/// The child is looked up on every access, so Open keeps it in a local variable.
		/// </summary>
		private CUIPurchaseBannerController cBanner { get { return transform.FindChild("Banner").gameObject.GetComponent<CUIPurchaseBannerController>(); } }

		public Vector3 m_vHomeTownPos = Vector3.zero;
		public Vector3 m_vRematchMenuPos = Vector3.zero;
		public Vector3 m_vPurchaseMenuPos = Vector3.zero;

		public static CUIInformationBanner Instance
		{
			get
			{
				if (s_instance == null)
				{
					// Found by its path under the menu manager the first time Instance is read.
					s_instance = CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/InformationBanner").GetComponent<CUIInformationBanner>();
					s_instance.Awake();
				}
				return s_instance;
			}
		}

		private void Awake()
		{
			
		}

		private void Update()
		{

		}

		public void Open(System.Collections.Generic.List<CWebAPIAccess.CBannerData> webData, bool isTutorial, bool isHomeTown = false, bool isBattleRematch = false)
		{
			Close();

			CUIPurchaseBannerController cBanner = this.cBanner;

			if (cBanner == null)
			{
				return;
			}

			cBanner.BannerDataReset();

			//バナー情報設定
			if (!isTutorial && webData != null && webData.Count > 0)
			{
				for (int i = 0; i < webData.Count; i++)
				{
					cBanner.AddBannerData(webData[i].productID, webData[i].bGacha, webData[i].image);
				}
			}

			// This banner is added even in the tutorial and even when the web data is empty.
			if (CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.JAPANESE)
			{
				cBanner.AddBannerData(-1, false, "Banner0025_JP");
			}

			// With nothing to show, the panel stays closed from the Close call above.
			if (cBanner.BannerNum == 0)
			{
				return;
			}

			if (isHomeTown)
			{
				cBanner.transform.localPosition = m_vHomeTownPos;
			}
			else if (isBattleRematch)
			{
                cBanner.transform.localPosition = m_vRematchMenuPos;
			}
			else
			{
                cBanner.transform.localPosition = m_vPurchaseMenuPos;
			}

            cBanner.gameObject.SetActive(true);
			gameObject.SetActive(true);
		}

		public void Close()
		{
			// Deactivates both the panel and the banner child, so Open has to reactivate both.
			gameObject.SetActive(false);
            cBanner.gameObject.SetActive(false);
		}
	}
}
