/*
 * Drives the craft menu's mode buttons and unit tree screens for CCraft. The title methods enable
 * or gray out the unit craft, disassembly and growth buttons. They decide this from the tutorial
 * state and from bits of the server's function_disable_status, and they also toggle the "New" and
 * campaign markers. SetPossessionUnit runs InitDesk and then rebuilds the desk of owned units in a
 * coroutine. The coroutine places the units on a grid and marks those that belong to a troop.
 * InitUnitCraftDisplay looks up and caches the tree UI references that InitUnitTree and
 * CleanUpTree later use, but only when the previous section was CSect_CraftSelect.
 */
namespace Ord.Client.Menu
{
	using System.Collections;
	using System.Collections.Generic;
	using Ord.Client.PlayerData;
	using Ord.Client.Render;
	using Ord.Client.Render.UI.MenuParts;
	using Ord.Client.Sound;
	using Ord.Common;
	using Ord.Common.Enum;
	using UnityEngine;

	public partial class CCraft : MonoBehaviour
	{
		/// <summary>
		/// CheckNewEpic decides the "New" marker first. A second check can then turn the marker off
		/// and gray the whole button. In that case every label and sprite under the button turns
		/// gray, including inactive ones. Otherwise they all turn white.
		/// </summary>
		public void CheckMakeUnitTitle()
		{
			Transform tUnitCraft = base.transform.FindChild("UI_CraftMode/UnitCraft");
			if (CheckNewEpic())
			{
				tUnitCraft.FindChild("New").gameObject.SetActive(true);
			}
			else
			{
				tUnitCraft.FindChild("New").gameObject.SetActive(false);
			}
			// The tutorial range includes 89 and excludes 97. A state of 90 disables the button
			// even when bit 0x4000 is clear, while 97 leaves it enabled unless the bit is set.
			if ((CCLConnect.Instance.m_iTutorialState >= 89 && CCLConnect.Instance.m_iTutorialState < 97) || ((uint)CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x4000u) != 0)
			{
				tUnitCraft.FindChild("New").gameObject.SetActive(false);
				tUnitCraft.GetComponent<UIButton>().enabled = false;
				tUnitCraft.GetComponent<UISprite>().color = Color.gray;
				UILabel[] aryLabel = tUnitCraft.GetComponentsInChildren<UILabel>(true);
				foreach (UILabel cLabel in aryLabel)
				{
					cLabel.color = Color.gray;
				}
				UISprite[] arySprite = tUnitCraft.GetComponentsInChildren<UISprite>(true);
				foreach (UISprite cSprite in arySprite)
				{
					cSprite.color = Color.gray;
				}
			}
			else
			{
				tUnitCraft.GetComponent<UIButton>().enabled = true;
				tUnitCraft.GetComponent<UISprite>().color = Color.white;
				UILabel[] aryLabel = tUnitCraft.GetComponentsInChildren<UILabel>(true);
				foreach (UILabel cLabel in aryLabel)
				{
					cLabel.color = Color.white;
				}
				UISprite[] arySprite = tUnitCraft.GetComponentsInChildren<UISprite>(true);
				foreach (UISprite cSprite in arySprite)
				{
					cSprite.color = Color.white;
				}
			}
		}

		public void SetDisassemblyTitle(bool bDisp)
		{
			// The transform is looked up once and kept in m_tDisassembly, so later calls skip
			// FindChild.
			if (m_tDisassembly == null)
			{
				m_tDisassembly = base.transform.FindChild("UI_CraftMode/UnitDisassembly");
			}
			// The button is active only when the caller passes true and bit 0x10000 of
			// function_disable_status is clear. If either condition fails, the gray branch runs.
			if (bDisp && ((uint)CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x10000u) == 0)
			{
				m_tDisassembly.GetComponent<UIButton>().enabled = true;
				m_tDisassembly.GetComponent<UISprite>().color = Color.white;
				m_tDisassembly.FindChild("Label").GetComponent<UILabel>().color = Color.white;
				m_tDisassembly.FindChild("RetryLabel").GetComponent<UILabel>().color = Color.white;
				m_tDisassembly.FindChild("Parts1").GetComponent<UISprite>().color = Color.white;
				m_tDisassembly.FindChild("Parts2").GetComponent<UISprite>().color = Color.white;
				m_tDisassembly.FindChild("NotOpenLabel").gameObject.SetActive(false);
				// The "New" marker stays visible while the COUNT_ALL_SUM score under key 94 is
				// still zero.
				if (CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 94) == 0)
				{
					m_tDisassembly.FindChild("New").gameObject.SetActive(true);
				}
				else
				{
					m_tDisassembly.FindChild("New").gameObject.SetActive(false);
				}
				// The campaign label shows whenever the rate is anything other than exactly 1. The
				// rate is passed into text 591 through string.Format, so a rate of 1.5 fills the
				// placeholder with 1.5.
				if (CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate != 1f)
				{
					m_tDisassembly.FindChild("CampaignLabel").gameObject.SetActive(true);
					m_tDisassembly.FindChild("CampaignLabel/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 591), CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate);
				}
				else
				{
					m_tDisassembly.FindChild("CampaignLabel").gameObject.SetActive(false);
				}
			}
			else
			{
				m_tDisassembly.GetComponent<UIButton>().enabled = false;
				m_tDisassembly.GetComponent<UISprite>().color = Color.gray;
				m_tDisassembly.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
				m_tDisassembly.FindChild("RetryLabel").GetComponent<UILabel>().color = Color.gray;
				m_tDisassembly.FindChild("Parts1").GetComponent<UISprite>().color = Color.gray;
				m_tDisassembly.FindChild("Parts2").GetComponent<UISprite>().color = Color.gray;
				// In the gray state, NotOpenLabel appears only when the tutorial state is at least
				// 48, is not 58, and the 0x10000 bit is set. If the button is gray only because
				// bDisp was false, the label stays hidden.
				if (CCLConnect.Instance.m_iTutorialState >= 48 && CCLConnect.Instance.m_iTutorialState != 58 && ((uint)CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x10000u) != 0)
				{
					m_tDisassembly.FindChild("NotOpenLabel").gameObject.SetActive(true);
					m_tDisassembly.FindChild("NotOpenLabel/Label").GetComponent<UILabel>().color = Color.white;
				}
				else
				{
					m_tDisassembly.FindChild("NotOpenLabel").gameObject.SetActive(false);
				}
				m_tDisassembly.FindChild("CampaignLabel").gameObject.SetActive(false);
				m_tDisassembly.FindChild("New").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Follows the disassembly pattern but uses bit 0x8000 and the cached m_tGrowth. It
		/// recolors every child label and sprite instead of naming each one.
		/// </summary>
		public void SetGrowthTitle(bool bDisp)
		{
			if (m_tGrowth == null)
			{
				m_tGrowth = base.transform.FindChild("UI_CraftMode/UnitGrowth");
			}
			if (bDisp && ((uint)CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x8000u) == 0)
			{
				m_tGrowth.GetComponent<UIButton>().enabled = true;
				m_tGrowth.GetComponent<UISprite>().color = Color.white;
				UILabel[] aryLabel = m_tGrowth.GetComponentsInChildren<UILabel>(true);
				foreach (UILabel cLabel in aryLabel)
				{
					cLabel.color = Color.white;
				}
				UISprite[] arySprite = m_tGrowth.GetComponentsInChildren<UISprite>(true);
				foreach (UISprite cSprite in arySprite)
				{
					cSprite.color = Color.white;
				}
				m_tGrowth.FindChild("NotOpenLabel").gameObject.SetActive(false);
				// The "New" marker shows while the COUNT_ALL_SUM score under key 90 is zero.
				if (CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 90) == 0)
				{
					m_tGrowth.FindChild("New").gameObject.SetActive(true);
				}
				else
				{
					m_tGrowth.FindChild("New").gameObject.SetActive(false);
				}
			}
			else
			{
				m_tGrowth.GetComponent<UIButton>().enabled = false;
				m_tGrowth.GetComponent<UISprite>().color = Color.gray;
				UILabel[] aryLabel = m_tGrowth.GetComponentsInChildren<UILabel>(true);
				foreach (UILabel cLabel in aryLabel)
				{
					cLabel.color = Color.gray;
				}
				UISprite[] arySprite = m_tGrowth.GetComponentsInChildren<UISprite>(true);
				foreach (UISprite cSprite in arySprite)
				{
					cSprite.color = Color.gray;
				}
				m_tGrowth.FindChild("New").gameObject.SetActive(false);
				// In the gray state, NotOpenLabel shows when the tutorial state is at least 48 and
				// the 0x8000 bit is clear. That is exactly the case where bDisp alone made the
				// button gray.
				if (CCLConnect.Instance.m_iTutorialState >= 48 && ((uint)CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x8000u) == 0)
				{
					m_tGrowth.FindChild("NotOpenLabel").gameObject.SetActive(true);
					m_tGrowth.FindChild("NotOpenLabel/Label").GetComponent<UILabel>().color = Color.white;
				}
				else
				{
					m_tGrowth.FindChild("NotOpenLabel").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Plays the button sound and raises m_bConnect before handing the craft request to
		/// CCLConnect.
		/// </summary>
		public void ConnectCraftUnit()
		{
			CSoundMan.Play("SE_c_0002");
			m_bConnect = true;
			CCLConnect.Instance.ConnectCraftUnit();
		}

		public void ConnectCraftDisassembly()
		{
			CSoundMan.Play("SE_c_0002");
			m_bConnect = true;
			CCLConnect.Instance.ConnectCraftDisassembly();
		}

		/// <summary>
		/// InitDesk runs synchronously. The coroutine then fills the desk over several frames.
		/// </summary>
		private void SetPossessionUnit()
		{
			InitDesk();
			StartCoroutine(coSetProssessionUnit());
		}

		private IEnumerator coSetProssessionUnit()
		{
			// Waits one frame before building anything.
			yield return 0;
			float fTime = 0f;
			Vector3 vPos = Vector3.zero;
			// A new manager is built from the listener's current packets, so the desk reflects the
			// latest troop data. The static CCraftUnit.s_iAll receives the total unit count.
			m_cTroopsData = new CTroopsOrganizedDataManager();
			m_cTroopsData.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, null);
			int[] IDAll = m_cTroopsData.GetUnitIDs();
			CCraftUnit.s_iAll = IDAll.Length;
			// The header count is refreshed here only in the DESTRUCTION base state. With 100
			// units and a maximum of 100, the label turns ParameterMaxColor.
			if (m_eCraftStateBase == eCRAFTSTATE.DESTRUCTION)
			{
				m_iPossessionUnitNum = m_cTroopsData.UnitNumber;
				m_iPossessionUnitMaxNum = m_cProfile.MaxUnitCount;
				if (m_iPossessionUnitNum == m_iPossessionUnitMaxNum)
				{
					m_lPossessionUnit.color = CRenderParam.Instance.ParameterMaxColor;
				}
				else
				{
					m_lPossessionUnit.color = Color.white;
				}
				m_lPossessionUnit.text = m_iPossessionUnitNum + " / " + m_iPossessionUnitMaxNum;
			}
			// Gathers the distinct unit IDs that appear in any troop. Duplicates across troops are
			// skipped through List.Contains.
			List<int> listTroopsNo = new List<int>();
			COneTroopData<COneUnitDataEx> ListTroops = new COneTroopData<COneUnitDataEx>();
			for (int i = 0; i < m_cTroopsData.TroopNumber; i++)
			{
				ListTroops = m_cTroopsData.GetTroop(i);
				int[] aryTroopUnitID = ListTroops.GetIDs();
				foreach (int unitID in aryTroopUnitID)
				{
					if (!listTroopsNo.Contains(unitID))
					{
						listTroopsNo.Add(unitID);
					}
				}
			}
			// The desk is sized before the empty check, so a player with no units still gets the
			// correct desk height before the coroutine ends.
			m_iUnitNum = IDAll.Length;
			SetDeskAreaSpriteSize();
			m_spDesk.height = m_iDeskHeightSize;
			if (m_iUnitNum == 0)
			{
				yield break;
			}
			List<cDeskSortData> listSortData = new List<cDeskSortData>();
			List<int> listDeskSetUnitID = new List<int>();
			// The saved sort type is used unless the tutorial is on and the state is 97 or lower.
			// In that case the order is ACQUISITION.
			if (!CDebugParam.Instance.Tutorial.TutorialOn || CCLConnect.Instance.m_iTutorialState > 97)
			{
				m_eSortType = (eDECKSORT)CLocalSaveData.m_SaveData.Troops.SortType;
			}
			else
			{
				m_eSortType = eDECKSORT.ACQUISITION;
			}
			listSortData = SortDesignation(m_eSortType, true);
			listDeskSetUnitID.Clear();
			foreach (cDeskSortData sortData in listSortData)
			{
				// Each sort entry holds the unit ID as a string in m_sUnitName. int.Parse throws
				// FormatException if the string is not numeric.
				listDeskSetUnitID.Add(int.Parse(sortData.m_sUnitName));
			}
			int IAN_ID = 0;
			// During the growth tutorial the desk order is replaced by CCraftGrowth's ordering,
			// and FindOldestIAN picks one unit. If no unit is found, IAN_ID stays 0, and every
			// unit whose ID is not 0 is grayed below.
			bool isGrowthTutorial = CCraftGrowth.IsInitGrowthTutorial(CCLConnect.Instance.m_iTutorialState) && m_eCraftStateBase == eCRAFTSTATE.GROWTH;
			if (isGrowthTutorial)
			{
				listDeskSetUnitID = CCraftGrowth.SortDeskGrowthTutorial(listDeskSetUnitID, m_cTroopsData);
				COneUnitDataEx unitIAN = CCraftGrowth.FindOldestIAN(listDeskSetUnitID, m_cTroopsData);
				if (unitIAN != null)
				{
					IAN_ID = unitIAN.ID;
				}
			}
			int TableCnt = 0;
			foreach (int id in listDeskSetUnitID)
			{
				// Column is TableCnt modulo the row length and row is TableCnt divided by it, with
				// rows stacking downward by SORTINTERVAL_Y. If the row length were 5, index 7
				// would land in column 2, row 1. The scaled-down layout uses TABLELINE_MAX and its
				// own Y bases, and GROWTH uses separate bases in both layouts.
				if (!s_bDeskScaleDown)
				{
					vPos.x = (float)(TableCnt % CDeckEdit.TABLELINE_MAX_ENLARGE) * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX;
					if (m_eCraftState == eCRAFTSTATE.GROWTH)
					{
						vPos.y = (float)(TableCnt / CDeckEdit.TABLELINE_MAX_ENLARGE) * (0f - CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_GROWTH;
					}
					else
					{
						vPos.y = (float)(TableCnt / CDeckEdit.TABLELINE_MAX_ENLARGE) * (0f - CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY;
					}
				}
				else
				{
					vPos.x = (float)(TableCnt % CDeckEdit.TABLELINE_MAX) * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX;
					if (m_eCraftState == eCRAFTSTATE.GROWTH)
					{
						vPos.y = (float)(TableCnt / CDeckEdit.TABLELINE_MAX) * (0f - CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN;
					}
					else
					{
						vPos.y = (float)(TableCnt / CDeckEdit.TABLELINE_MAX) * (0f - CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_SCALEDOWN;
					}
				}
				GameObject oNew = Object.Instantiate(m_oCraftUnitPrefabs);
				Transform tNew = oNew.transform;
				tNew.parent = m_spDesk.transform;
				tNew.localPosition = vPos;
				tNew.localScale = Vector3.one;
				CCraftUnit cCraftUnit = oNew.GetComponent<CCraftUnit>();
				cCraftUnit.UnitSet(m_cTroopsData.GetUnit(id));
				// Units in a troop are always tagged as troop members. They are also grayed only
				// in the DESTRUCTION base state.
				if (listTroopsNo.Contains(id))
				{
					if (m_eCraftStateBase == eCRAFTSTATE.DESTRUCTION)
					{
						cCraftUnit.UnitGrayOut(true);
					}
					cCraftUnit.UnitTroops(true);
				}
				// In the growth tutorial every unit except the chosen one is grayed and has its
				// growth OK object changed.
				if (isGrowthTutorial && IAN_ID != id)
				{
					cCraftUnit.UnitGrayOut(true, false);
					cCraftUnit.ChangeActiveGrowthOKObj(false, true);
				}
				// Spreads instantiation across frames by summing Time.deltaTime for each unit and
				// yielding once the total reaches 0.2. Because deltaTime is constant within a
				// frame, at 0.02 per frame this yields after every 10 units.
				fTime += Time.deltaTime;
				if (fTime >= 0.2f)
				{
					fTime = 0f;
					yield return null;
				}
				TableCnt++;
			}
		}

		/// <summary>
		/// Runs only on tree page 0. WaitTutorial starts for the DISPLAY_UNIT_TREE and
		/// DISPLAY_EPIC_MODE states. It also starts for any state up to 62 once either IAN_NO or
		/// IAN_NO2 has a nonzero create count. CheckIconCraftTree runs on every call that reaches
		/// page 0.
		/// </summary>
		public void TutorialCheckTree()
		{
			if (m_CraftTreePage != 0)
			{
				return;
			}
			switch ((eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState)
			{
			case eFIRST_LANCH_FLAG.DISPLAY_UNIT_TREE:
			case eFIRST_LANCH_FLAG.DISPLAY_EPIC_MODE:
				StartCoroutine(WaitTutorial());
				break;
			default:
				if (CCLConnect.Instance.m_iTutorialState <= 62 && (m_cCollectionData.GetCreateCount(IAN_NO) != 0 || m_cCollectionData.GetCreateCount(IAN_NO2) != 0))
				{
					StartCoroutine(WaitTutorial());
				}
				break;
			}
			CTutorial.Instance.CheckIconCraftTree(m_tIan);
		}

		/// <summary>
		/// Sends tutorial progress 63 and waits until CCLConnect is no longer online. It then waits
		/// until m_iLinePerformanceNum matches the number of entries in m_listCoLinePerformance,
		/// and only then starts TutorialFlow6.
		/// </summary>
		private IEnumerator WaitTutorial()
		{
			CCLConnect.Instance.ConnectTutorialProgressUpdate(63);
			while (CCLConnect.Instance.IsOnline)
			{
				yield return 0;
			}
			while (m_iLinePerformanceNum != m_listCoLinePerformance.Count)
			{
				yield return 0;
			}
			CTutorial.Instance.StartPlaymakerFSMTutorial("TutorialFlow6", null);
		}

		/// <summary>
		/// Always closes the material panel. The tree objects are destroyed only when the base
		/// state is TREE.
		/// </summary>
		public void CleanUpCraftTree()
		{
			if (m_cUnitStoneMain != null)
			{
				m_cUnitStoneMain.CleanUpCraftTree();
			}
			if (m_eCraftStateBase == eCRAFTSTATE.TREE)
			{
				CleanUpTree();
			}
			CUICraftMaterial.Instance.Close();
		}

		public void CleanUpTree()
		{
			// Children are first copied into an array and then destroyed. Unity's Object.Destroy
			// takes effect at the end of the frame, so the objects remain children until then.
			GameObject[] aryChild = new GameObject[m_tTreeParent.childCount];
			for (int i = 0; i < m_tTreeParent.childCount; i++)
			{
				aryChild[i] = m_tTreeParent.GetChild(i).gameObject;
			}
			for (int j = 0; j < aryChild.Length; j++)
			{
				Object.Destroy(aryChild[j]);
				aryChild[j] = null;
			}
			// Both lookup tables are cleared so they no longer point at the destroyed objects. A
			// full garbage collection is then forced.
			m_dicTreeLine.Clear();
			m_dicTreeUnit.Clear();
			System.GC.Collect();
		}

		/// <summary>
		/// Resets the previous tree page to -1 and clears the back navigation flags.
		/// </summary>
		public void InitUnitCraftDisplay()
		{
			m_iBeforeCraftTreePage = -1;
			m_bBackHome = false;
			m_bBackSelectMode = false;
			CUICraftMaterial.Instance.Close();
			// Data and UI references are reloaded only when the previous section was
			// CSect_CraftSelect. Any other path reuses the references stored by an earlier call,
			// and the SetActive calls at the end depend on them.
			if (CMenuMan.Instance.LastSect == "CSect_CraftSelect")
			{
				m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
				m_cCollectionData.SetPacket(CCLConnect.Listener.CollectionData);
				m_cProfile.SetPacket(CCLConnect.Listener.PlayerData);
				m_cTroopsData = new CTroopsOrganizedDataManager();
				m_cTroopsData.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, null);
				m_bFirstRoop = true;
				Transform tUnitCraft = base.transform.FindChild("UI_UnitCraft");
				m_oChangeTree = tUnitCraft.FindChild("Change_Tree").gameObject;
				m_cCraftTreeSelect = m_oChangeTree.GetComponent<CCraftTreeSelect>();
				m_oCraft_Header = tUnitCraft.FindChild("Craft_Header").gameObject;
				m_oTreeObj = tUnitCraft.FindChild("TreeArea").gameObject;
				m_tTreeParent = m_oTreeObj.transform.FindChild("TreeObj");
				m_TreeScrollView = m_tTreeParent.GetComponent<UIScrollView>();
				m_TreeScrollBar = m_oTreeObj.transform.FindChild("ScrollBarHeight_Base").GetComponent<UIScrollBar>();
				m_lPossessionUnit = m_oCraft_Header.transform.FindChild("UnitNum/Num").GetComponent<UILabel>();
				// Material counts are passed to the panel in fire, water, wind order. The same
				// order is used in InitUnitTree.
				CUICraftMaterial.Instance.Set(m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE), m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER), m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND));
				m_iPossessionUnitNum = m_cTroopsData.UnitNumber;
				m_iPossessionUnitMaxNum = m_cProfile.MaxUnitCount;
				m_lPossessionUnit.text = m_iPossessionUnitNum + " / " + m_iPossessionUnitMaxNum;
				if (m_iPossessionUnitNum == m_iPossessionUnitMaxNum)
				{
					m_lPossessionUnit.color = CRenderParam.Instance.ParameterMaxColor;
				}
				else
				{
					m_lPossessionUnit.color = Color.white;
				}
				m_cCraftTreeObj = m_oTreeObj.GetComponent<CCraftTreeObj>();
				Transform tUnitDetails = tUnitCraft.FindChild("UI_Unit_details2");
				Transform tDetails = tUnitDetails.FindChild("Details");
				m_cUnitStoneMain = tDetails.GetComponent<CCraftUnitStoneMain>();
				Transform tMaterial = tUnitDetails.FindChild("Material");
				m_colCraftDismantling = tMaterial.FindChild("Dismantling").GetComponent<Collider>();
				m_lCraftDismantling = tMaterial.FindChild("Dismantling/Label").GetComponent<UILabel>();
				m_oCraftDismantling = tMaterial.FindChild("Dismantling").gameObject;
				m_oCraftEnergyBottle = tMaterial.FindChild("Energy_Bottle").gameObject;
				m_cUnitStoneMain.SetInfo(tUnitDetails.gameObject.GetComponent<CUIEffectAssetBundle>());
				m_tTreeSelectView = m_oChangeTree.transform.FindChild("ScrollView");
				m_tTreeSelectButton = m_oChangeTree.transform.FindChild("Button");
			}
			// After the tree-select conditions are set, the tree-select panel is shown while the
			// header and tree area stay hidden until a tree is chosen.
			CraftTreeSelectCondition();
			m_oChangeTree.SetActive(true);
			m_oCraft_Header.SetActive(false);
			m_oTreeObj.SetActive(false);
		}

		public void DeleteCraftTreeSelect()
		{
			// The list is copied to an array before destroying each object, and the list is then
			// emptied.
			GameObject[] aryTreeSelect = m_listoCraftTreeSelect.ToArray();
			for (int i = 0; i < aryTreeSelect.Length; i++)
			{
				Object.Destroy(aryTreeSelect[i]);
			}
			m_listoCraftTreeSelect.Clear();
		}

		public string GetTreeTitleText(int pageNo)
		{
			// Text entries are offset by two, so page 0 reads entry 2 of CRAFT_TREE_NAME.
			return TextManager.Instance.GetText(eTEXT.CRAFT_TREE_NAME, pageNo + 2);
		}

		public string GetTreeTitleText(string objName)
		{
			// The object name must be purely numeric, or int.Parse throws.
			int pageNo = int.Parse(objName);
			return GetTreeTitleText(pageNo);
		}

		public string GetTreeDescriptionText(int pageNo)
		{
			return TextManager.Instance.GetText(eTEXT.CRAFT_TREE_INFO, pageNo + 2);
		}

		public void InitUnitTree()
		{
			CSoundMan.Play("SE_c_0002");
			// The page number comes from the pressed button's name, so "Tree_3" gives page 3. The
			// sound plays before the range check, and pages above m_iCraftTreeMaxNo do nothing
			// else.
			int iPageNo = int.Parse(UIButton.current.name.Replace("Tree_", string.Empty));
			if (iPageNo <= m_iCraftTreeMaxNo)
			{
				// The title is kept in the static s_sCraftHederName as well as set as the header
				// caption.
				s_sCraftHederName = GetTreeTitleText(iPageNo);
				CMenuMan.Header.Caption = s_sCraftHederName;
				InitUnitTreeSelect(iPageNo);
				CUICraftMaterial.Instance.Open(m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE), m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER), m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND));
			}
		}
	}
}
