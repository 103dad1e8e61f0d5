/*
 * Shows a collection mission reward popup, either a title in the SecondName block or three energy
 * bottle gains. Three static counters hold the player's bottle stock: InitializeEnergyNum reads it
 * from the listener's item data, and OpenGetMaterial passes the old stock and the gains to the
 * material window, then adds the gains. The counters must therefore be initialized before the
 * first popup. Instance lazily creates a single window and looks up its UI root.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;

namespace Ord.Client.Menu
{
	public class CMissionRewardGetWindow
	{
		public static int s_iNormalEnergy = 0;
		public static int s_iHighEnergy = 0;
		public static int s_iGrateEnergy = 0;

		static CMissionRewardGetWindow m_cMissionRewardGetWindow = null;
		CUIMaterialGetWindow m_cUIMaterialGetWindow;
		Transform m_tUIRoot;
		public static void InitializeEnergyNum()
		{
			Ord.Client.PlayerData.CItemData data = new Ord.Client.PlayerData.CItemData();
			data.SetPacket(CCLConnect.Listener.ItemData);
			s_iNormalEnergy = data.GetItemNumber(eITEM.NORMAL_ENERGY_BOTTLE);
			s_iHighEnergy = data.GetItemNumber(eITEM.HIGH_ENERGY_BOTTLE);
			s_iGrateEnergy = data.GetItemNumber(eITEM.GOD_ENERGY_BOTTLE);

		}
		/// <summary>
		/// Created on first access and then reused; the UI lookup runs only at that point.
		/// </summary>
		public static CMissionRewardGetWindow Instance
		{
			get
			{
				if (m_cMissionRewardGetWindow == null)
				{
					m_cMissionRewardGetWindow = new CMissionRewardGetWindow();
					m_cMissionRewardGetWindow.GetUIParts();
				}
				return m_cMissionRewardGetWindow;
			}
		}
		void GetUIParts()
		{
			m_tUIRoot = CMenuMan.Instance.GetGUIParts("MenuPanel/Achievement/UI_CollectionMission/MaterialGetWindow").transform;
			m_cUIMaterialGetWindow = m_tUIRoot.GetComponent<CUIMaterialGetWindow>();
		}
		/// <summary>
		/// Shows only the SecondName block with the given text, hiding the header and the three
		/// material rows.
		/// </summary>
		public void OpenGetAnotherName(string name)
		{
			if (m_tUIRoot == null)
				return;

			m_tUIRoot.gameObject.SetActive(true);
			m_tUIRoot.FindChild("Header").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Window/Material1").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Window/Material2").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Window/Material3").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Window/SecondName").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Window/SecondName/Name").GetComponent<UILabel>().text = name;

		}
		/// <summary>
		/// Example: with stock 5/2/0 and gains 1/0/1, the window opens with old [5,2,0] and gains
		/// [1,0,1], and the stock becomes 6/2/1 for the next popup.
		/// </summary>
		public void OpenGetMaterial(int normal,int high,int grate)
		{
			if (m_tUIRoot == null)
				return;

		
			int[] oldItemnum = new int[3];
			int[] newItemnum = new int[3];

			oldItemnum[0] = s_iNormalEnergy;
			oldItemnum[1] = s_iHighEnergy;
			oldItemnum[2] = s_iGrateEnergy;
			newItemnum[0] = normal;
			newItemnum[1] = high;
			newItemnum[2] = grate;
			if (m_cUIMaterialGetWindow != null)
			{
				m_cUIMaterialGetWindow.Open(oldItemnum, newItemnum, true);

			}
			m_tUIRoot.gameObject.SetActive(true);

			m_tUIRoot.FindChild("Header").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Window/Material1").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Window/Material2").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Window/Material3").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Window/SecondName").gameObject.SetActive(false);

			s_iNormalEnergy += newItemnum[0];
			s_iHighEnergy += newItemnum[1];
			s_iGrateEnergy += newItemnum[2];
		}
	}
}
