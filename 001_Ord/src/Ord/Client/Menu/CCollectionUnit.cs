/*
 * Runs a unit collection screen. Initialize reads the collection and unit masters. Entries with a
 * nonzero Id_skin are grouped into the static s_DicSpecialArt map under the unit they derive from,
 * and the rest are counted and listed per country in BaseUnitListDict; Initialize then wires each
 * 3D location marker. OnFinishGetFaceIcon later fills those markers with owned unit IDs from
 * CCLConnect face icon data and swaps the "?/total" achievement text for real counts. Navigation
 * is a stack in m_lState: OpenAll_Number, OpenLocation and OpenUnitDetail push a state,
 * CloseLocation and CloseUnitDetail pop one, and GetState reads the top. OnCollectionUnitSect has
 * to run before Initialize, because it caches the scene objects and sets up the dictionaries that
 * Initialize fills.
 */
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Render;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI;
using Ord.Client.Sound;

using System;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Holds a location's display name with its current and maximum counts; note the constructor
	/// takes the current count before the maximum, the reverse of the field order.
	/// </summary>
	public class LocationData
	{
		public string name;
		public int maxNum;
		public int nowNum;
		public LocationData(string inName, int inNow, int inMax)
		{
			name = inName;
			maxNum = inMax;
			nowNum = inNow;
		}
	}
	/// <summary>
	/// Collects the alternate-art unit IDs under the unit ID they derive from, built in Initialize
	/// from each skin entry's Id_from_unit_status.
	/// </summary>
	public class SpecialArtInfo
	{
		public int originalID;
		public List<int> specialArtIDList;
	}
	
	public class CCollectionUnit : MonoBehaviour
	{
		/// <summary>
		/// Static, so it is shared by every instance; OnCollectionUnitSect replaces it with a fresh
		/// map, and ConvertCollectionUnitIDtoSpecialIDList reads it.
		/// </summary>
		public static Dictionary<int, SpecialArtInfo> s_DicSpecialArt; //複数の特殊絵柄のIDを収める辞書　元となるunit_id,対象の全collect_id

		/// <summary>
		/// Mirrors the top of m_lState; Update only handles map taps while this is WORLDMAP.
		/// </summary>
		eCollectionUnitState m_eState = eCollectionUnitState.ERROR;
		eAGE m_eSelectAge = eAGE.MAX - 1; //初期時代は生命の時代
		/// <summary>
		/// Counts book entries with nonzero Collect_no and zero Id_skin; it is the denominator of
		/// the world achievement text.
		/// </summary>
		int BaseUnitNum;
		public List<int> BaseUnitIDList;  //全ユニットIDリスト
        public List<int> BaseUnitIDList_Get;  //取得済みユニットIDリスト
        public List<int> SpecialUnitIDList_Get;
        /// <summary>
        /// Base unit IDs keyed by colData.Country; Initialize creates lists for country values 2
        /// through 13 only, so every base entry's Country must fall in that range.
        /// </summary>
        public Dictionary<eCOUNTRY, List<int> > BaseUnitListDict;

		CSect_CollectionUnit sectCollectionUnit;
		/// <summary>
		/// Navigation stack whose bottom entry after Initialize is WORLDMAP; the close methods pop
		/// and then read the new top, so that bottom entry must stay.
		/// </summary>
		List<eCollectionUnitState> m_lState;
        /// <summary>
        /// Set once OnFinishGetFaceIcon has run, even when the face icon data is missing, so later
        /// calls return at once; Initialize clears it.
        /// </summary>
        bool m_bStoneChecked;
		string WorldAchieveText = string.Empty;//世界地図画面の達成度
		string LocationAchieveText = string.Empty;//国・場所地図画面の達成度
		string SelectedLocationName = string.Empty;
        /// <summary>
        /// Makes the first Update after Initialize swap the hometown BGM for this screen's BGM.
        /// </summary>
        bool m_bFirstRoop = true;
        /// <summary>
        /// Set by CBBackHomeFadeOutComp when the fade back home finishes; Initialize clears it.
        /// </summary>
        public bool m_bFadeComp = false;

		GameObject Locations;
		GameObject UI_CollectionUnit;
		GameObject UI_CollectionUnit_List;
		GameObject UI3D;
		GameObject UIUnitStoneTable;
        Transform tStones;

		CLabelSprite m_cAchievementLS;//達成度表示
		CLabelSprite m_cLocationGuideLS;//場所の説明

		CCollectionUnitDetail UnitDetail;

        /// <summary>
        /// Static so that the static WorldMapBGMOff can stop the playback that WorldMapBGMOn
        /// started.
        /// </summary>
        static CriAtomExPlayback s_cPlayback;//BGM格納先
		#region Button
		GameObject m_gFullSort;
		GameObject m_gSearch;
		GameObject m_gBGPanel;
		GameObject m_gBGBlack;
		GameObject m_gSortMenu;
		#endregion

		int LocationMaxNum;

		Camera m_3dCamera;


		public void SetSect(CSect_CollectionUnit inSect)
		{
			sectCollectionUnit = inSect;
		}
		/// <summary>
		/// Needs m_lState, which Initialize creates; an empty stack yields ERROR instead of
		/// throwing.
		/// </summary>
		public eCollectionUnitState GetState()
		{
			if (m_lState.Count <= 0)
			{
				return eCollectionUnitState.ERROR;
			}
			return m_lState[m_lState.Count - 1];
		}
		public void StoreLocationAchieve(string inText)
		{
			LocationAchieveText = inText;
		}
		public void SetSelectedLocationName(string name)
		{
			SelectedLocationName = name;
		}
		/// <summary>
		/// Only the location list uses the chosen location name; every other state, LISTALLNUMBER
		/// included, gets the generic collection word.
		/// </summary>
		public string GetHeaderName()
		{
			string ret = string.Empty;
			switch (GetState())
			{
				case eCollectionUnitState.WORLDMAP://世界
					ret = TextManager.Instance.GetText(eTEXT.AC_CAT, (int)eACHIEVEMENT_TEXT_RULE.COLLECTION_UNIT_WORD);
					break;
				case eCollectionUnitState.LISTLOCATION://国
					ret = SelectedLocationName;
					break;
				default:
					ret = TextManager.Instance.GetText(eTEXT.AC_CAT, (int)eACHIEVEMENT_TEXT_RULE.COLLECTION_UNIT_WORD);
					break;
			}
			return ret;
		}
		/// <summary>
		/// Caches scene references and resets the shared dictionaries before the section builds its
		/// location icons; Initialize adds to BaseUnitListDict, so it must exist by then.
		/// </summary>
		public void OnCollectionUnitSect()
		{
			GetGameObject();
			if (BaseUnitIDList != null)
			{
				BaseUnitListDict = new Dictionary<eCOUNTRY, List<int> >();
            }
			else
			{
				BaseUnitListDict.Clear();
			}
			s_DicSpecialArt = new Dictionary<int, SpecialArtInfo>();
			sectCollectionUnit.InitializeLocationsIcon();
		}
        /// <summary>
        /// Resolves each child by hierarchy path; if a child is renamed in the scene, FindChild
        /// returns null and the following GetComponent or gameObject access fails.
        /// </summary>
        private void GetGameObject()
        {
            UnitDetail = transform.FindChild("UI_CollectionUnit_Detail").GetComponent<CCollectionUnitDetail>();
            UI3D = CMenuMan.Instance.WorldMapUI.transform.FindChild("3DUI_Collection_Unit").gameObject;
            Locations = UI3D.transform.Find("Locations").gameObject;
            UI_CollectionUnit = transform.FindChild("UI_CollectionUnit").gameObject;
            UI_CollectionUnit_List = transform.FindChild("UI_CollectionUnit_List").gameObject;
            UIUnitStoneTable = transform.FindChild("UI_CollectionUnit_List/Table/Base").gameObject;
            tStones = UIUnitStoneTable.transform.FindChild("Stones");
            m_cAchievementLS = UI_CollectionUnit.transform.FindChild("Achievement").GetComponent<CLabelSprite>();

            m_cLocationGuideLS = UI_CollectionUnit_List.transform.FindChild("Location_Guide").GetComponent<CLabelSprite>();

            m_gFullSort = UI_CollectionUnit.transform.FindChild("FullSort").gameObject;
            m_gSearch = UI_CollectionUnit.transform.FindChild("Search").gameObject;
            m_gBGPanel = UI_CollectionUnit.transform.FindChild("BGPanel").gameObject;
            m_gBGBlack = UI_CollectionUnit.transform.FindChild("BGBlack").gameObject;
            m_gSortMenu = UI_CollectionUnit.transform.FindChild("SortMenu").gameObject;
        }
		/// <summary>
		/// Rebuilds the collection lists from the masters, resets the navigation stack to WORLDMAP
		/// and shows "?/total" counts until OnFinishGetFaceIcon supplies the owned counts.
		/// </summary>
		public void Initialize()
		{
            m_bStoneChecked = false;
            m_bFadeComp = false;

			m_eState = eCollectionUnitState.WORLDMAP;
			m_lState = new List<eCollectionUnitState>();
			m_lState.Add(eCollectionUnitState.WORLDMAP);
			if (UI_CollectionUnit == null)
			{
				UI_CollectionUnit = transform.FindChild("UI_CollectionUnit").gameObject;
			}
			UI_CollectionUnit.SetActive(true);
			if (UI3D != null)
			{
				UI3D.SetActive(true);
			}
			sectCollectionUnit.EraButton.Open();
			sectCollectionUnit.EraButton.SetText(TextManager.Instance.GetText(eTEXT.TIME, (int)m_eSelectAge));
			sectCollectionUnit.EraButton.SetEnable(false);

			// Dictionary.Add throws on an existing key, so BaseUnitListDict must be fresh or
			// cleared by OnCollectionUnitSect before each Initialize.
			for (int c = 2; c < 14; ++c)
			{
				BaseUnitListDict.Add((eCOUNTRY)c, new List<int>());
			}
			MUnitListMaster unitMst = MUnitListMaster.Instance;
			BaseUnitIDList = new List<int>();
			BaseUnitIDList_Get = new List<int>();
            SpecialUnitIDList_Get = new List<int>();
			MCollectionUnitMaster collectMst = MCollectionUnitMaster.Instance;
			BaseUnitNum = 0;

			// Example: an entry with Collect_no 0 is skipped; one with Id_skin 3 and
			// Id_from_unit_status 100 is appended to s_DicSpecialArt[100]; one with Id_skin 0 and
			// Country 5 raises BaseUnitNum and goes into BaseUnitIDList and BaseUnitListDict[5].
			foreach (int Uid in collectMst.GetIDs())
			{
				MCollectionUnitMasterData colData;
				collectMst.TryGetMasterData(Uid, out colData);
				if (colData == null)
				{
					CLogMan.Log(Uid + "のコレクションユニットマスターデータがありません");
					continue;
				}
				// Collect_no 0 marks entries left out of the book, matching the same check in
				// OnFinishGetFaceIcon.
				if (colData.Collect_no == 0)
				{
					continue;
				}
				MUnitListMasterData unitdata;
				unitMst.TryGetMasterData(Uid, out unitdata);
				if (unitdata == null)
				{
					continue;
				}
				// Skin variants are grouped under their source unit and are not counted toward
				// BaseUnitNum.
				if (unitdata.Id_skin != 0)
				{
					if (!s_DicSpecialArt.ContainsKey(unitdata.Id_from_unit_status))
					{
						SpecialArtInfo artinfo = new SpecialArtInfo();
						artinfo.originalID = unitdata.Id_from_unit_status;
						artinfo.specialArtIDList = new List<int>();
						artinfo.specialArtIDList.Add(unitdata.ID);
						s_DicSpecialArt.Add(unitdata.Id_from_unit_status, artinfo);
					}
					else
					{
						s_DicSpecialArt[unitdata.Id_from_unit_status].specialArtIDList.Add(unitdata.ID);
					}

				}
				else
				{
					BaseUnitNum++;
					BaseUnitIDList.Add(Uid);
					BaseUnitListDict[(eCOUNTRY)(int)colData.Country].Add(Uid);

				}
			}

			// The owned count shows as "?" until OnFinishGetFaceIcon rewrites this text.
			WorldAchieveText = "?/" + BaseUnitNum;
			m_cAchievementLS.SetText(WorldAchieveText);

			// EventDelegate.Set replaces the click list instead of appending, so repeated
			// Initialize calls still leave one OpenAll_Number handler.
			EventDelegate.Set(m_gFullSort.transform.FindChild("Base").GetComponent<UIButton>().onClick, OpenAll_Number);

			m_gSortMenu.transform.FindChild("NumberSort").GetComponent<CLabelSprite>().SetText(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 86));
			m_gSortMenu.transform.FindChild("GetSort").GetComponent<CLabelSprite>().SetText(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 18));
			m_gSortMenu.transform.FindChild("NameSort").GetComponent<CLabelSprite>().SetText(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 87));

			m_gFullSort.GetComponent<CLabelSprite>().SetText(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 85));
			m_gSearch.GetComponent<CLabelSprite>().SetText(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 84));

			BuildLocationsIcon();
					
			// Each country marker is found by the name of its eCOUNTRY value; it gets the shared
			// stone table, an empty UnitIDList for OnFinishGetFaceIcon to fill, its maximum from
			// BaseUnitListDict, and a billboard aimed at WorldMapCamera.
			for (int c = 2; c < 14; ++c)
			{
				string colname = ((eCOUNTRY)c).ToString();
				Transform childtr = Locations.transform.FindChild(colname);
				CCollectionUnitLocation cunit = childtr.GetComponent<CCollectionUnitLocation>();
				cunit.table = UIUnitStoneTable.GetComponent<CCollectionUnitTable>();
				cunit.UnitIDList = new List<int>();

				cunit.LocationName = TextManager.Instance.GetText(eTEXT.UNIT_COUNTRY_COLLECTION, c);
				cunit.Country = (eCOUNTRY)c;
				cunit.maxNum = BaseUnitListDict[(eCOUNTRY)c].Count;

				cunit.LocationName = TextManager.Instance.GetText(eTEXT.UNIT_COUNTRY_COLLECTION, c);
					
				//名前表示
				childtr.FindChild("namelabel").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.UNIT_COUNTRY_COLLECTION, c);
				//達成度表示
				childtr.FindChild("achievelabel").GetComponent<UILabel>().text = "?/" + childtr.GetComponent<CCollectionUnitLocation>().maxNum.ToString();
				//ビルボード処理
				childtr.GetComponent<CBillboard>().m_TargetCamera = GameObject.Find("WorldMapCamera").GetComponent<Camera>();
			}
			EraLocationCheck();
            m_bFirstRoop = true;

			// Taps that no NGUI widget handles fall through to this object, where OnPress forwards
			// them to CInputMan.
			UICamera.fallThrough = this.gameObject;
            // With the startup loader present, the screen starts fully black and swaps the
            // hometown prefabs for the unit book prefabs; without it, it fades in directly.
            if (CStartUpLoad.Instance != null)
            {
				CFadeManager.FadeOut(0f);//真っ暗スタート

                CStartUpLoad.Instance.SetUnitBookPrefabs();

                CStartUpLoad.Instance.DeleteHometownPrefabs();
            }
			else
			{
				CFadeManager.FadeIn();
			}
		}


		public void OnEnable()
		{
		}
		/// <summary>
		/// The BGM swap runs once even while the download is pending; map taps are ignored until
		/// CStartUpLoad reports the unit book download complete, or when no loader exists.
		/// </summary>
		void Update()
		{
			if (m_bFirstRoop)
			{
                CHomeTown.HometownBGMOff();
				WorldMapBGMOn();
                m_bFirstRoop = false;
			}
            if (CStartUpLoad.Instance != null && !CStartUpLoad.Instance.m_bDownloadCompUnitBook)
            {
                return;
            }

			if (m_eState == eCollectionUnitState.WORLDMAP )//世界地図のステージのみ表示
			{
				if (CInputMan.Instance != null && CInputMan.Instance.IsTap(0))
				{
					// The ray starts 10 pixels below the cursor, and only colliders carrying
					// CCollectionUnitLocation respond.
					Ray ray = Camera.main.ScreenPointToRay(CInputMan.Instance.CursorPosition() - new Vector3(0, 10, 0));
					RaycastHit rayhit = new RaycastHit();
					if (Physics.Raycast(ray, out rayhit))// True = 照射線が当たった False = 外れた.
					{
						GameObject hitobj = rayhit.collider.transform.gameObject;
						CCollectionUnitLocation cLoc = hitobj.GetComponent<CCollectionUnitLocation>();
						if (cLoc != null)
						{
							cLoc.ButtonFunction();
						}
					}
				}

			}

		}


		/// <summary>
		/// Turns the owned unit IDs from the server into per-location UnitIDList entries and
		/// unviewed flags, redraws the markers and sets the real achievement count.
		/// </summary>
		public void OnFinishGetFaceIcon()
		{
			if (m_bStoneChecked)
			{
				return;
			}

			// Clears every marker's unviewed flag first, so only units missing from the saved
			// Viewed list set it again below.
			for (int c = 2; c < 14; ++c)
			{
				string colname = ((eCOUNTRY)c).ToString();
				Transform childtr = Locations.transform.FindChild(colname);
				childtr.GetComponent<CCollectionUnitLocation>().no_viewed = false;
			}
			int n = 0;
			MCollectionUnitMaster collectMst = MCollectionUnitMaster.Instance;
			Locations = UI3D.transform.Find("Locations").gameObject;
			// Loads the local save so the Viewed list checked below is current.
			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.COLLECTION_UNIT);
			//フェイスアイコンデータnullならば終了
			if (CCLConnect.Instance.FaceIconData == null)
			{
				CLogMan.Log("ConnectError");
				m_bStoneChecked = true;
				return;
			}
			int size = CCLConnect.Instance.FaceIconData.Length;
			// Example: owned ID 120 with Collect_no 4, Country 7 and Id_skin 0 goes into location
			// 7's UnitIDList, raises n, and marks location 7 unviewed if 120 is not in Viewed; an
			// owned skin ID only goes to SpecialUnitIDList_Get.
			for (int i = 0; i < size; ++i)
			{
				int ID = CCLConnect.Instance.FaceIconData[i];
				MUnitListMaster uListMst = MUnitListMaster.Instance;
				MUnitListMasterData udata;
				uListMst.TryGetMasterData(ID, out udata);

				MCollectionUnitMasterData data;
				collectMst.TryGetMasterData(ID, out data);
				if (data != null && data.Collect_no != 0)//図鑑に登場しない場合は飛ばす
				{
					if (udata.Id_skin == 0)
					{

						Locations.transform.FindChild(((eCOUNTRY)data.Country).ToString()).GetComponent<CCollectionUnitLocation>().UnitIDList.Add(data.ID);

						if (!CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Contains(data.ID))
						{
							Locations.transform.FindChild(((eCOUNTRY)data.Country).ToString()).GetComponent<CCollectionUnitLocation>().no_viewed = true;
						}
					}
				}
				if (udata.Id_skin != 0)
				{
					SpecialUnitIDList_Get.Add(ID);
				}
				else
				{
					if (data != null && data.Collect_no != 0)
					{
						n++;
					}
					// Owned non-skin IDs outside the book are added here too, so this list can
					// hold more entries than n.
					BaseUnitIDList_Get.Add(ID);
				}
			}
			// Markers are redrawn only after all UnitIDLists and flags are filled.
			for (int c = 2; c < 14; ++c)
			{
				string colname = ((eCOUNTRY)c).ToString();
				Transform childtr = Locations.transform.FindChild(colname);
				childtr.GetComponent<CCollectionUnitLocation>().ViewIcon();
			}

			// n counts owned base units in the book, the same set that BaseUnitNum counts in
			// total.
			WorldAchieveText = n + "/" + BaseUnitNum;
			m_cAchievementLS.SetText(WorldAchieveText);

            m_bStoneChecked = true;
		}
		public static void WorldMapBGMOn()
		{
            s_cPlayback = CSoundMan.Play("BGM_collection_01");
		}
		public static void WorldMapBGMOff()
		{
            CSoundMan.Stop(s_cPlayback, false);
		}
        /// <summary>
        /// Callback for the fade-out that leads back home; it only raises m_bFadeComp.
        /// </summary>
        public void CBBackHomeFadeOutComp()
        {
            m_bFadeComp = true;
        }

        #region 図鑑表示関連
        void OpenSortMenu()
		{
			if (GetState() != eCollectionUnitState.WORLDMAP)
			{
				return;
			}
			m_gSortMenu.SetActive(true);
		}
		void CloseSortMenu()
		{
			m_gSortMenu.SetActive(false);
		}

		/// <summary>
		/// Cycles the age upward and wraps from MAX to ANCIENT, so from the initial MAX - 1 the
		/// first call yields ANCIENT; the era markers are then refreshed for the new age.
		/// </summary>
		void ChangeAgeNext()
		{
			m_eSelectAge++;
			if (m_eSelectAge == eAGE.MAX)
			{
				m_eSelectAge = eAGE.ANCIENT;
			}
			sectCollectionUnit.EraButton.SetText(TextManager.Instance.GetText(eTEXT.TIME, (int)m_eSelectAge));
			EraLocationCheck();
		}

		/// <summary>
		/// Returns at once while either online flag is set; otherwise it adjusts the backdrop, sort
		/// menu and stone panel, and only from WORLDMAP pushes LISTALLNUMBER, hides the 3D map and
		/// era button, and builds stones for every unit.
		/// </summary>
		void OpenAll_Number()
		{
			if (CCLConnect.Instance.IsOnline)
			{
				return;
			}
			if (CCLConnect.Instance.IsOnline2)
			{
				return;
			}
			m_gBGBlack.SetActive(true);
			CMenuMan.Header.HelpButton.SetActive(false);
			m_gSortMenu.SetActive(false);
			tStones.GetComponent<UIPanel>().SetRect(0, 80, 400, 650);
			if (GetState() != eCollectionUnitState.WORLDMAP)
			{
				return;
			}
			

			CSoundMan.Play("SE_c_0002");
			Camera.main.GetComponent<CViewerCameraCore>().SetCameraCanMoveFlag(false);


			if (UI_CollectionUnit_List != null)
			{
				UI_CollectionUnit_List.SetActive(true);
				m_cLocationGuideLS.gameObject.SetActive(false);
			}
			else
			{
				CLogMan.Log("UI_CollectionUnit_Listが見つかりません:OpoenLocation", eLOGCOLOR.g);
			}
			m_gFullSort.SetActive(false);
			m_gSearch.SetActive(false);
			m_3dCamera = UnityEngine.Camera.main;
			if (UI3D != null)
			{
				UI3D.SetActive(false);
			}
			else
			{
				CLogMan.Log("UI3Dが見つかりません", eLOGCOLOR.g);
			}

			//メニューセクト系のウィジットオフ
			sectCollectionUnit.EraButton.Close();

			m_eState = eCollectionUnitState.LISTALLNUMBER;
			m_lState.Add(m_eState);

			sectCollectionUnit.SetHeaderName();
			SelectedLocationName = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 85);

			UIUnitStoneTable.GetComponent<CCollectionUnitTable>().CreateStone_AllNumber();
		}
		/// <summary>
		/// Shows LocationAchieveText, so StoreLocationAchieve must have stored it first, and
		/// disables the main camera until CloseLocation re-enables it.
		/// </summary>
		public void OpenLocation(int LocationID)
		{
			m_gBGPanel.SetActive(true);
			CMenuMan.Header.HelpButton.SetActive(false);
			tStones.GetComponent<UIPanel>().SetRect(0, 0, 400, 490);
			if (GetState() != eCollectionUnitState.WORLDMAP)
			{
				return;
			}

			CSoundMan.Play("SE_c_0002");
			Camera.main.GetComponent<CViewerCameraCore>().SetCameraCanMoveFlag(false);


			if (UI_CollectionUnit_List != null)
			{

				UI_CollectionUnit_List.SetActive(true);
				m_cLocationGuideLS.gameObject.SetActive(true);
				m_cLocationGuideLS.SetText(TextManager.Instance.GetText(eTEXT.UNIT_AREA_EPISODE_COLLECTION, LocationID));
			}
			else
			{
				CLogMan.Log("UI_CollectionUnit_Listが見つかりません:OpoenLocation", eLOGCOLOR.g);
			}
			m_gFullSort.SetActive(false);
			m_gSearch.SetActive(false);
			m_3dCamera = UnityEngine.Camera.main;
			m_3dCamera.enabled = false;

			m_cAchievementLS.SetText(LocationAchieveText);
			if (UI3D != null)
			{
				UI3D.SetActive(false);

			}
			else
			{
				CLogMan.Log("UI3Dが見つかりません", eLOGCOLOR.g);
			}
			sectCollectionUnit.EraButton.Close();

			m_eState = eCollectionUnitState.LISTLOCATION;
			m_lState.Add(m_eState);

			sectCollectionUnit.SetHeaderName();

		}
		/// <summary>
		/// Undoes either list view: removes the stones, restores the world achievement text,
		/// camera, 3D map and era button, and pops the stack back to the state below.
		/// </summary>
		public void CloseLocation()
		{
			m_gBGPanel.SetActive(false);
			m_gBGBlack.SetActive(false);
			CMenuMan.Header.HelpButton.SetActive(true);
			if (
				(GetState() != eCollectionUnitState.LISTLOCATION) &&
				(GetState() != eCollectionUnitState.LISTALLNUMBER)
				)
			{
				CLogMan.Log("不正な遷移です:CloseLocation", eLOGCOLOR.g);
				return;
			}
			UIUnitStoneTable.GetComponent<CCollectionUnitTable>().RemoveStone();
			UI_CollectionUnit_List.SetActive(false);

			m_cAchievementLS.SetText(WorldAchieveText);

			m_gFullSort.SetActive(true);
			m_gSearch.SetActive(false);
			if (m_3dCamera != null)
			{
				m_3dCamera.enabled = true;
			}

			m_lState.RemoveAt(m_lState.Count - 1);
			m_eState = m_lState[m_lState.Count - 1];
			if (UI3D != null)
			{
				UI3D.SetActive(true);

			}
			else
			{
				CLogMan.Log("UI3Dが見つかりません", eLOGCOLOR.g);
			}
			sectCollectionUnit.EraButton.Open();
			Camera.main.GetComponent<CViewerCameraCore>().SetCameraCanMoveFlag(true);
		}

		#endregion 図鑑表示関連

		#region 図鑑アクション関連
		/// <summary>
		/// Ignored while already in DETAIL, so a repeated tap cannot push a second DETAIL entry;
		/// the unit's skin variants are handed to the detail view before it is built.
		/// </summary>
		public void OpenUnitDetail(int ID)
		{
			if (GetState() != eCollectionUnitState.DETAIL)
			{
				m_eState = eCollectionUnitState.DETAIL;
				m_lState.Add(m_eState);
				CMenuMan.Header.RootObj.SetActive(false);
				m_cAchievementLS.gameObject.SetActive(false);
				//ベースUnitListを葬る
				UI_CollectionUnit_List.SetActive(false);
				UnitDetail.SetOriginalID(ID);
				UnitDetail.SetSpecialIDList(ConvertCollectionUnitIDtoSpecialIDList(ID));
				UnitDetail.SetID(ID);
				UnitDetail.BuildUI_Detail();
				CSoundMan.Play("SE_c_0002");
			}
		}
		/// <summary>
		/// Maps the unit to its source via Id_from_unit_status and returns the list stored in
		/// s_DicSpecialArt itself; units without variants get a new empty list. Example: ID 120
		/// from source 100 with variants 301 and 302 yields [301, 302].
		/// </summary>
		public List<int> ConvertCollectionUnitIDtoSpecialIDList(int CollectionUnitID)
		{
			MUnitListMasterData masterdata;
			MUnitListMaster.Instance.TryGetMasterData(CollectionUnitID, out masterdata);
			int originID = masterdata.Id_from_unit_status;
			if (s_DicSpecialArt.ContainsKey(originID))
			{
				return s_DicSpecialArt[originID].specialArtIDList;
			}
			else
			{
				List<int> ret =new List<int>();
				return ret;
			}
		}
		/// <summary>
		/// Pops DETAIL to return to the list that opened it, and refreshes the table's new-unit
		/// markers.
		/// </summary>
		public void CloseUnitDetail()
		{
			if (GetState() == eCollectionUnitState.DETAIL)
			{
				UI_CollectionUnit_List.SetActive(true);
				UnitDetail.gameObject.SetActive(false);
				//テーブルに新規を表示しに行く
				UIUnitStoneTable.GetComponent<CCollectionUnitTable>().ViewNewIcon();
				m_cAchievementLS.gameObject.SetActive(true);
				CMenuMan.Header.RootObj.SetActive(true);
				m_lState.RemoveAt(m_lState.Count - 1);
				m_eState = m_lState[m_lState.Count - 1];
				CSoundMan.Play("SE_c_0003");
			}
		}

		void OnPress(bool pressed)
		{
			CInputMan.Instance.OnPressFallThrough(pressed);
		}
		#endregion
		/// <summary>
		/// Releases the unit book prefabs through the loader and hides the 3D markers and 2D UI;
		/// the null checks cover a disable before GetGameObject has run.
		/// </summary>
		public void OnDisable()
		{
			if (CStartUpLoad.Instance != null)
			{
				CStartUpLoad.Instance.DeleteUnitBookPrefabs();
			}

			if (UI3D != null)
			{
				UI3D.SetActive(false);
			}
			if (UI_CollectionUnit != null)
			{
				UI_CollectionUnit.SetActive(false);
			}
		}
		#region Private関数
		void BuildLocationsIcon()
		{
			sectCollectionUnit.BuildLocationsIcon();
		}


		/// <summary>
		/// Refreshes the location markers for the currently selected age.
		/// </summary>
		void EraLocationCheck()
		{
			sectCollectionUnit.EraLocationCheck(m_eSelectAge);
		}
		#endregion


	}
}
