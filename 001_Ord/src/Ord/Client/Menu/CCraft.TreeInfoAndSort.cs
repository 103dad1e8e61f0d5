/*
 * Downloads the serialized craft tree, builds the tree selection list, decides which trees are
 * unlocked or new, and orders the unit desk by sorting on several keys. coGetCraftTreeInfo fetches
 * the tree into the temporary cache and deserializes it into m_cCraftTree. It then creates a
 * button and a placeholder for each master tree it keeps, and ends with CraftTreeSelectCondition,
 * which reads the m_cCraftTree and m_listoCraftTreeSelect set up there. Score entry 114 is a
 * bitmask of trees already opened: TreeAtFirstCheck sets bits in it, and CheckNewEpic and
 * CraftTreeSelectCondition read them. Sort and SortDesignation pick a chain of keys, which
 * SortDesk applies through SortType and MakeSameValueList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Sound;
using Ord.Client.PlayerData;
using Ord.Common.CraftTree;
using Enum = System.Enum;

namespace Ord.Client.Menu
{
	public partial class CCraft : MonoBehaviour
	{
		public IEnumerator coGetCraftTreeInfo()
		{
			// Waits one frame before starting the download.
			yield return 0;

			// sCHAR is removed from the host string before the craft tree path is appended.
			string serializeDataURL = CAssetBundleManager.sHOSTURL.Replace(CAssetBundleManager.sCHAR, string.Empty) + "crafttree/" + SCRAFTTREEPATH;
			// A timestamp query parameter is joined with "?" or "&", depending on whether the URL
			// already has a query, so each request URL differs from the last.
			serializeDataURL += (serializeDataURL.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
			
			using (WWW www = new WWW(serializeDataURL))
			{
				// Polls once per frame until the download finishes or reports an error.
				while(!www.isDone && www.error == null)
				{
					yield return null;
				}

				// On a download error, m_bInitFalse is set and the coroutine ends before any file
				// is written or any tree state is changed.
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.Log(www.error);
					m_bInitFalse = true;
					yield break;
				}

				// File.Create overwrites any earlier copy in the temporary cache. The tree is
				// deserialized from this file below, not from the downloaded bytes directly.
				System.IO.FileStream filestream = System.IO.File.Create(Application.temporaryCachePath + "/" + SCRAFTTREEPATH);
				filestream.Write(www.bytes, 0, www.bytes.Length);
				filestream.Close();
			}

			string TreePath = Application.temporaryCachePath + "/" + SCRAFTTREEPATH;

			System.IO.FileStream fs = null;
			try
			{
				fs = new System.IO.FileStream(TreePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// The binder is built with just the three craft tree types, the ones the
				// deserialized graph is cast and iterated as.
				formatter.Binder = new CSerializeBinder(typeof(CCraftTree), typeof(CCraftTreeUnitNode), typeof(CCraftTreeOBJNode));
				m_cCraftTree = (CCraftTree)formatter.Deserialize(fs);
				fs.Close();
			}
			catch(System.Exception e)
			{
				// On any failure to open or deserialize, the stream is closed, the message goes to
				// the log and the console, m_bInitFalse is set, and none of the state or UI below
				// is touched.
				if(fs != null) fs.Close();
				Debug.Log(e.Message);
				m_bInitFalse = true;
				ConsoleInput.AddText(e.Message);
				yield break;
			}

			m_tTreeSelectView.GetComponent<UIScrollView>().UpdatePosition();
			m_tTreeSelectButton.localPosition = m_tTreeSelectView.localPosition;

			// The coroutine fades in over 0.2 s and waits the same 0.2 s, so the state change and
			// the BGM start come after the fade.
			CFadeManager.FadeIn(0.2f);
			
			yield return new WaitForSeconds(0.2f);


			m_eCraftState = eCRAFTSTATE.TREESELECT;
			m_eCraftStateBase = eCRAFTSTATE.TREE;
			PlayBGM();

			//節点の最大番号を保持する
			m_iCraftTreeMaxNo = 0;
			// The maximum starts at 0, so if every page number is 0 or negative it stays 0.
			// InitUnitTree ignores pages above this value.
			foreach(CCraftTreeUnitNode unitNode in m_cCraftTree.m_dicUnitNode.Values)
			{
				if(m_iCraftTreeMaxNo < unitNode.m_PageNo)
				{
					m_iCraftTreeMaxNo = unitNode.m_PageNo;
				}
			}

			// Old select objects are destroyed first, so rebuilding does not duplicate buttons.
			DeleteCraftTreeSelect();
			// Every button shares this one delegate, and InitUnitTree reads the page from the name
			// of the pressed button.
			EventDelegate TreeSelectButton = new EventDelegate(this,"InitUnitTree");
			Dictionary<int,List<GameObject>> dicTreeSelect = new Dictionary<int, List<GameObject>>(); 
			List<GameObject> listDummyObj = new List<GameObject>();
			Vector3 vSet = Vector3.zero;
			int iCnt = 0;
			int iTreeSelectNum = 0;
			int iSpecialFlgMax = 0;
			foreach(int no in Ord.Common.MCraftTreeMaster.Instance.GetIDs())
			{
				MCraftTreeMasterData mCraftTree;
				MCraftTreeMaster.Instance.TryGetMasterData(no,out mCraftTree);
				// Master ID 1 and trees whose Flag_lock_tree is 0 get no entry.
				if(no == 1 || mCraftTree.Flag_lock_tree == 0)continue;

				// Each kept tree gets a placeholder under the scroll view, 200 units below the
				// previous one, so the third sits at y = -400.
				GameObject oNew = Instantiate(m_cCraftTreeSelect.m_oDummy) as GameObject;
				oNew.SetActive(true);
				Transform tNew = oNew.transform;
				tNew.parent = m_tTreeSelectView;
				tNew.localScale = Vector3.one;
				vSet.y = (iCnt * -200);
				tNew.localPosition = vSet;
				listDummyObj.Add(oNew);
				++iCnt;

				oNew = Instantiate(m_cCraftTreeSelect.m_oSelectTemplate) as GameObject;
				// The name is the master ID minus 2. ID 5 gives "3", and GetTreeTitleText(3) adds
				// 2 back to read text entry 5. CraftTreeSelectCondition and InitUnitTree both
				// parse this name.
				oNew.name = (mCraftTree.ID - 2).ToString();
				oNew.SetActive(true);
				tNew = oNew.transform;
				tNew.parent = m_tTreeSelectButton;
				tNew.localScale = Vector3.one;
				tNew.FindChild("TitleLabel").GetComponent<UILabel>().text = GetTreeTitleText(mCraftTree.ID - 2);
				tNew.FindChild("Label").GetComponent<UILabel>().text = GetTreeDescriptionText(mCraftTree.ID - 2);
				tNew.FindChild("Label").gameObject.SetActive(false);
				oNew.GetComponent<CCrafttreeSelectObj>().SettingTexture(mCraftTree.Tree_button_id + "_L",m_cCraftTreeSelect.GetMaterial( mCraftTree.Mask_button_image));
				UIButton oButton = tNew.GetComponent<UIButton>();
				// The Contains check keeps the delegate from being added twice if the template
				// already carries it.
				if(oButton.onClick.Contains(TreeSelectButton) == false)
				{
					oButton.onClick.Add(TreeSelectButton);
				}

				// Buttons are grouped by Flag_special_tree, and the largest flag is tracked for
				// the ordering pass below.
				if(dicTreeSelect.ContainsKey(mCraftTree.Flag_special_tree) == false)
				{
					dicTreeSelect[mCraftTree.Flag_special_tree] = new List<GameObject>();
				}
				dicTreeSelect[mCraftTree.Flag_special_tree].Add(oNew);
				++iTreeSelectNum;

				if(iSpecialFlgMax < mCraftTree.Flag_special_tree)
				{
					iSpecialFlgMax = mCraftTree.Flag_special_tree;
				}
			}

			// Walks flags downward from the largest and appends whole groups until every button is
			// placed. With groups 2: A and 0: B, C, flag 2 adds A, flag 1 adds nothing and flag 0
			// adds B and C, giving A, B, C. Within a group, master ID order is kept.
			int iWork = iSpecialFlgMax;
			List<GameObject>.Enumerator it;
			iCnt = 0;
			while(iCnt != iTreeSelectNum)
			{
				if(dicTreeSelect.ContainsKey(iWork) == true)
				{
					it = dicTreeSelect[iWork].GetEnumerator();
					while(it.MoveNext())
					{
						m_listoCraftTreeSelect.Add(it.Current);
						++iCnt;
					}
				}
				--iWork;
			}
		
			UIScrollView scrollView = m_tTreeSelectView.GetComponent<UIScrollView>();
			// With three or fewer trees the scroll view is frozen and its bar hidden. With more,
			// scrolling is enabled.
			if(m_listoCraftTreeSelect.Count <= 3)
			{
				scrollView.UpdatePosition();
				scrollView.verticalScrollBar.alpha = 0.0f;
				scrollView.enabled = false;
			}
			else
			{
				scrollView.enabled = true;
			}
			


			// Buttons are repositioned in their new order at the same 200-unit spacing, so the
			// fourth sits at y = -600.
			iCnt = 0;
			it = m_listoCraftTreeSelect.GetEnumerator();
			while(it.MoveNext())
			{
				vSet.y = (iCnt * -200);
				it.Current.transform.localPosition = vSet;
				++iCnt;
			}

			// Placeholders are appended after the buttons, so DeleteCraftTreeSelect destroys them
			// too, while the positioning loop above moved only buttons.
			it = listDummyObj.GetEnumerator();
			while(it.MoveNext())
			{
				m_listoCraftTreeSelect.Add(it.Current);
			}

			scrollView.ResetPosition();

			CraftTreeSelectCondition();
		}

		/// <summary>
		/// Sets each tree button's lock state, condition text and New badge from the master data,
		/// the scores and the created units.
		/// </summary>
		private void CraftTreeSelectCondition()
		{
			CTutorial.Instance.CheckIconCraftTreeSelect();

			// Gathers the adjacent unit IDs of each link object, keyed by its ID, and the distinct
			// page numbers of lock objects.
			Dictionary<int,List<int>> dicConnectInfo = new Dictionary<int, List<int>>();
			List<int> listChildPageNo = new List<int>();
			foreach(CCraftTreeOBJNode item in m_cCraftTree.m_listObjNode)
			{
				if(item.m_Type == eCRAFTTREETYPE.CT_LINK_OBJ)
				{
					foreach(int iAdjaID in item.m_AdjacentUnitID)
					{
						if(dicConnectInfo.ContainsKey(item.m_ID) == true)
						{
							dicConnectInfo[item.m_ID].Add(iAdjaID);
						}
						else
						{
							List<int> listAdjaID = new List<int>();
							listAdjaID.Add(iAdjaID);
							dicConnectInfo.Add(item.m_ID, listAdjaID);
						}
					}
				}
				else if(item.m_Type == eCRAFTTREETYPE.CT_LOCK_OBJ)
				{
					if(listChildPageNo.Contains(item.m_PageNo) == false)
					{
						listChildPageNo.Add(item.m_PageNo);
					}
				}
			}


			int iCraftTreeNo;

			// Score 114 is a bitmask of opened trees, tested at the bit for the master ID.
			int iFirstNo = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 114);
			foreach(GameObject item in m_listoCraftTreeSelect)
			{
				// Names containing "dummy" are skipped. Every other entry must have a numeric
				// name, or int.Parse throws.
				if(item.name.Contains("dummy"))continue;
				iCraftTreeNo = int.Parse(item.name);
				Transform tNew = item.transform;
				bool bUnLock			= false;
				bool bSetCondition		= false;


				MCraftTreeMasterData NodeInfo;
				// Adding 2 to the button number recovers the master ID.
				Ord.Common.MCraftTreeMaster.Instance.TryGetMasterData(iCraftTreeNo + 2,out NodeInfo);
				if(NodeInfo == null)
				{
					Debug.Log("No = " + (iCraftTreeNo + 2));
				}

				// A tree unlocks when the tutorial is off and the access point is not LOCAL, or
				// when the IAN_NO score has reached Unlock_victory_count_num.
				if((CDebugParam.Instance.Tutorial.TutorialOn == false && CDebugParam.Instance.AccessPoint != eACCESSPOINT.LOCAL)
					|| NodeInfo.Unlock_victory_count_num <= CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, IAN_NO))
				{
					bUnLock = true;
					tNew.FindChild("OpenCondition").gameObject.SetActive(false);
					tNew.FindChild("Label").gameObject.SetActive(false);
				}
				// This second, independent test unlocks the tree once the created unit count
				// reaches Unlock_unit_num. Either test alone is enough.
				if(NodeInfo.Unlock_unit_num <= m_cCollectionData.GetCreatedUnitList().Length)
				{
					bUnLock = true;
					tNew.FindChild("OpenCondition").gameObject.SetActive(false);
					tNew.FindChild("Label").gameObject.SetActive(false);
				}

				if(bUnLock == true)
				{
					// Button "3" tests bit 5, value 32. The New badge shows while that bit is
					// clear.
					int iFirstFlg = (1 << (iCraftTreeNo + 2));
					if((iFirstNo & iFirstFlg) == 0)
					{
						tNew.FindChild("New").gameObject.SetActive(true);
					}
					else
					{
						tNew.FindChild("New").gameObject.SetActive(false);
					}
				}
				else
				{
					if(bSetCondition == false)
					{
						// Both remainders are at least 1 here, because neither test passed.
						// Needing 10 victories with 4 gives 6. The two remainders fill the two
						// placeholders of text entry 451.
						string open_condition_1 = "[00FF80FF]" + (NodeInfo.Unlock_victory_count_num - CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, IAN_NO)).ToString() + "[-]";
						string open_condition_2 = "[00FF80FF]" + (NodeInfo.Unlock_unit_num - m_cCollectionData.GetCreatedUnitList().Length).ToString() + "[-]";
						tNew.FindChild("OpenCondition").gameObject.SetActive(true);
						tNew.FindChild("Label").gameObject.SetActive(false);
						tNew.FindChild("OpenCondition/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText((eTEXT)16470,451),open_condition_1,open_condition_2);
						tNew.FindChild("New").gameObject.SetActive(false);
					}
			
				}
				
			}
		
		}

		/// <summary>
		/// Returns true as soon as a master tree above ID 1 has its bit in score 114 clear and
		/// meets either unlock test. Unlike CraftTreeSelectCondition, it has no tutorial or
		/// access-point clause, does not skip trees with Flag_lock_tree 0, and reloads the
		/// collection data from the listener rather than using m_cCollectionData.
		/// </summary>
		static public bool CheckNewEpic()
		{
			//編成データの再更新チェック
			CCollectionData collectionData = new CCollectionData();
			collectionData.SetPacket(CCLConnect.Listener.CollectionData);

			int iFirstNo = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 114);
			foreach(int no in Ord.Common.MCraftTreeMaster.Instance.GetIDs())
			{
				if(no <= 1)continue;
				MCraftTreeMasterData NodeInfo;
				int iFirstFlg = (1 << no);
				if((iFirstNo & iFirstFlg) == 0)
				{
					Ord.Common.MCraftTreeMaster.Instance.TryGetMasterData(no, out NodeInfo);

					if(NodeInfo.Unlock_victory_count_num <= CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, IAN_NO))
					{
						return true;
					}
					if(NodeInfo.Unlock_unit_num <= collectionData.GetCreatedUnitList().Length)
					{
						return true;
					}
				}
			}

			return false;
		}

		public void TreeAtFirstCheck(int MasterNo)
		{
			// The bit is added only while it is clear, so the addition acts as a bitwise OR and
			// repeated calls change nothing. A score of 4 with MasterNo 3 gives flag 8 and a new
			// score of 12.
			int iFirstNo = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 114);
			int iFirstFlg = (1 << MasterNo);
			if((iFirstNo & iFirstFlg) == 0)
			{
				iFirstNo += iFirstFlg;
				CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 114 ,iFirstNo);
			}
		}


		//! ソート
		public void Sort()
		{
			// ReturnFromSort runs before the button check, so it also runs for Return, for unknown
			// buttons and when no button is current.
			ReturnFromSort();

			// With no current button, no sort type is chosen or saved.
			if(UIButton.current == null)
			{
				return;
			}

			switch( UIButton.current.name )
			{
			case "Acquisition_button":
				m_eSortType = eDECKSORT.ACQUISITION;	// 取得順
				break;
			case "Attack_point_button":
				m_eSortType = eDECKSORT.ATTACK;	// 攻撃力
				break;
			case "High_cost_button":
				m_eSortType = eDECKSORT.HIGH_COST;	// コスト(高い順)
				break;
			case "HP_button":
				m_eSortType = eDECKSORT.HP;	// HP
				break;
			case "Low_cost_button":
				m_eSortType = eDECKSORT.LOW_COST;	// コスト(安い順)
				break;
			case "Rare_button":
				m_eSortType = eDECKSORT.RARE;	// レア度
				break;
			case "Type_button":
				m_eSortType = eDECKSORT.TYPE;	// タイプ
				break;
			case "Upbringing_button":
				m_eSortType = eDECKSORT.UPBRINGING;	// 育成度
				break;
			case "Return_button":
			// Return and any unknown name play the cancel sound and leave both the sort type and
			// the saved setting unchanged.
			default:
				CSoundMan.Play("SE_c_0003");//決定キャンセル音
				return;
			}

			//LocalSaveData		
			CLocalSaveData.m_SaveData.Troops.SortType = (byte)m_eSortType;
			CSoundMan.Play("SE_m_0010");

			// ソート結果保持用
			List<cDeskSortData> listSortResult = new List<cDeskSortData>();
			// Sorts the units in CCraftUnit.s_dicNoSelect, since bSortTargetFirst stays false
			// here.
			listSortResult = SortDesignation(m_eSortType);

			// 並び替え結果の反映
			SetUnitDeskArea(listSortResult);
		}

		//! ソート指定
		private List<cDeskSortData> SortDesignation(eDECKSORT eSortType, bool bSortTargetFirst=false)
		{
			// Each chain starts with the chosen key, followed by its tie-breakers in order. Types
			// not listed, such as TRIBE, fall back to TYPE alone, and NONE starts at TYPE.
			List<cDeskSortData> listSortResult = new List<cDeskSortData>();
			eDECKSORT [] eArySortType = { eDECKSORT.TYPE };
			switch(eSortType)
			{
			case eDECKSORT.ACQUISITION:
				eArySortType = new eDECKSORT[]{ eDECKSORT.ACQUISITION, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO};
				break;
			case eDECKSORT.ATTACK:
				eArySortType = new eDECKSORT[]{ eDECKSORT.ATTACK, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.HIGH_COST:
				eArySortType = new eDECKSORT[]{ eDECKSORT.HIGH_COST, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.HP:
				eArySortType = new eDECKSORT[]{ eDECKSORT.HP, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.LOW_COST:
				eArySortType = new eDECKSORT[]{ eDECKSORT.LOW_COST, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.RARE:
				eArySortType = new eDECKSORT[]{ eDECKSORT.RARE, eDECKSORT.TYPE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.TYPE:
				eArySortType = new eDECKSORT[]{ eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.UNITNO:
				eArySortType = new eDECKSORT[]{ eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.UPBRINGING:
				eArySortType = new eDECKSORT[]{ eDECKSORT.UPBRINGING, eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.ACQUISITION};
				break;
			case eDECKSORT.NONE:
				eArySortType = new eDECKSORT[]{ eDECKSORT.TYPE, eDECKSORT.RARE, eDECKSORT.HIGH_COST, eDECKSORT.UNITNO, eDECKSORT.UPBRINGING, eDECKSORT.ACQUISITION};
				break;
			}

			// The result is null when there are no entries to sort.
			listSortResult = SortDesk(eArySortType,bSortTargetFirst);

			return listSortResult;
		}

		//! 同じ値でまとめたリストを作成する
		private List<List<cDeskSortData>> MakeSameValueList(List<cDeskSortData> targetList)
		{
			// Returns null for an empty list. Only neighbouring items are compared, so the input
			// must already be sorted by m_Value: the values 5,5,3,3,3,1 give the groups [5,5],
			// [3,3,3] and [1].
			if(targetList.Count == 0)
				return null;

			List<List<cDeskSortData>> listResult = new List<List<cDeskSortData>>();
			List<cDeskSortData> listUpdate = new List<cDeskSortData>();

			long iValue = targetList[0].m_Value;
			foreach(cDeskSortData decksortdata in targetList)
			{
				// 値が同じならどんどん追加する
				if(decksortdata.m_Value == iValue)
				{
					listUpdate.Add(decksortdata);
				}
				else
				{
					// 値が違うなら新規でリストを作成し、内部に格納していく
					iValue = decksortdata.m_Value;
					listResult.Add(listUpdate);
					listUpdate = new List<cDeskSortData>();
					listUpdate.Add(decksortdata);
				}
			}
			// ついでに最後のもの
			// 同じ物しかなかったら一つだけになる
			listResult.Add(listUpdate);

			return listResult;
		}

		//! デスクの情報ソートをする。
		private List<cDeskSortData> SortDesk(eDECKSORT [] eArySortType,bool bSortTargetFirst=false)
		{
			// With bSortTargetFirst, entries are built from every owned unit ID as a string.
			// Otherwise they come from each unit in s_dicNoSelect, using the object name and
			// transform.
			List<cDeskSortData> listSortUpdate = new List<cDeskSortData>();

			// 名前を取得してソート用データ作成
			if(bSortTargetFirst == true)
			{
				//編成ユニットのソート
				int[] unitIDs = m_cTroopsData.GetUnitIDs();
				for(int iCnt = 0;iCnt < unitIDs.Length;++iCnt)
				{
					cDeskSortData Sortdata = new cDeskSortData();
					Sortdata.m_sUnitName = unitIDs[iCnt].ToString();

					listSortUpdate.Add(Sortdata);

				}
			}
			else
			{
				//候補ユニットのソート
				foreach (CCraftUnit item in CCraftUnit.s_dicNoSelect.Values)
				{
					cDeskSortData Sortdata = new cDeskSortData();
					Sortdata.m_sUnitName = item.name;
					Sortdata.m_Trans	 = item.m_Trans;
					
					listSortUpdate.Add(Sortdata);
					
				}
			}

			// 同じ値の集合リストを作成
			List<List<cDeskSortData>>	listSortNow = new List<List<cDeskSortData>>();		// 現在ソートしている用
			List<List<cDeskSortData>>	listSortlimbo = new List<List<cDeskSortData>>();	// 作成途中のもの
			List<List<cDeskSortData>>	listSortResult = new List<List<cDeskSortData>>();
			List<cDeskSortData>			listSort = new List<cDeskSortData>();

			// ソートの仕方をデスクの中身に反映
			listSortUpdate = SortType(eArySortType[0], listSortUpdate,bSortTargetFirst);

			// 同じ値の集合リストを作成
			listSortNow = MakeSameValueList(listSortUpdate);
			// Returns null when there are no entries, before the later keys are applied.
			if(listSortNow == null)
				{
					return null;
			}


			// 選ばれた入れ替え方法を処理する
			for(int iType = 1; iType < eArySortType.Length; ++iType)
			{
				listSortlimbo.Clear();
				listSortResult.Clear();

				// 前の処理のリスト
				foreach(List<cDeskSortData> listSortPre in listSortNow)
				{
					// ソートの仕方をデスクの中身に反映
					listSort = SortType(eArySortType[iType], listSortPre,bSortTargetFirst);
					
					// 同じでまとめたリストを作成
					listSortlimbo = MakeSameValueList(listSort);
					
					// 新規でリストに繋げておく
					foreach(List<cDeskSortData> item in listSortlimbo)
					{
						listSortResult.Add(item);
					}
				}
				// 作り直し
				listSortNow.Clear();
				// Groups are copied into fresh lists before the next key is applied.
				foreach(List<cDeskSortData> limbosort in listSortResult)
				{
					listSort = new List<cDeskSortData>();
					
					foreach (cDeskSortData item in limbosort)
					{
						listSort.Add(item);
					}
					listSortNow.Add(listSort);
				}
			}

			// The final groups are flattened in order into the returned list.
			listSortUpdate.Clear();
			foreach(List<cDeskSortData> updateData in listSortNow)
			{
				foreach(cDeskSortData updateData2 in updateData)
				{
					listSortUpdate.Add(updateData2);
				}
			}

			return listSortUpdate;
		}


		//! ソート情報の付与
		private List<cDeskSortData> SortType(eDECKSORT eSortType ,List<cDeskSortData> listSortData,bool bSortTargetFirst=false)
		{
			// Lists of 0 or 1 entries are returned unchanged and keep their old m_Value. List.Sort
			// is not stable, so entries with equal values may come back in any order, and only
			// later keys decide among them.
			int iSize = listSortData.Count;
			// ソートに使う情報をユニットデータから取得、入力する
			if( 1 < iSize)
			{
				switch( eSortType )	// 情報によって分岐
				{
				// ACQUISITION sorts by creation ticks ascending, oldest first. The troop path
				// parses the name as a unit ID, and the other path needs the name to be a key in
				// s_dicNoSelect.
				case eDECKSORT.ACQUISITION:
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).CreateDate.Ticks;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.CreateDate.Ticks;
						}
					}

					listSortData.Sort(SortByValueSmall);
					break;
				case eDECKSORT.ATTACK: // 攻撃力
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Attack;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Attack;
						}
					}
					listSortData.Sort(SortByValueBig);
					break;

				// HIGH_COST and LOW_COST both read Cost, sorting it descending here and ascending
				// in the LOW_COST case.
				case eDECKSORT.HIGH_COST: // コスト(高い順)
					
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Cost;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Cost;
						}
					}
					listSortData.Sort(SortByValueBig);
					break;
					
				case eDECKSORT.HP: // HP
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Hp;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Hp;
						}
					}
					listSortData.Sort(SortByValueBig);
					break;
					
				case eDECKSORT.LOW_COST: // コスト(安い順)
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Cost;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Cost;
						}
					}
					listSortData.Sort(SortByValueSmall);
					break;
					
				case eDECKSORT.RARE: // レア度
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Rarity;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Rarity;
						}
					}
					listSortData.Sort(SortByValueBig);
					break;
					
				case eDECKSORT.TYPE: // タイプ
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Type;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Type;
						}
					}
					listSortData.Sort(SortByValueSmall);
					break;
				// TRIBE sorts ascending by the master tribe value.
				case eDECKSORT.TRIBE: // 部族
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.Tribe;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.Tribe;
						}
					}
					listSortData.Sort(SortByValueSmall);
					break;
					
				// UPBRINGING sorts by unit Level, highest first.
				case eDECKSORT.UPBRINGING: // 育成度
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).Level;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.Level;
						}
					}
					listSortData.Sort(SortByValueBig);
					break;
					
				case eDECKSORT.UNITNO: // ユニット番号
					if(bSortTargetFirst == true)
					{
						for(int i = 0; i < iSize; ++i)
						{
							listSortData[i].m_Value = m_cTroopsData.GetUnit(int.Parse(listSortData[i].m_sUnitName)).masterdata.ID;
						}
					}
					else
					{
						for( int i = 0; i < iSize; ++ i )
						{
							listSortData[i].m_Value = CCraftUnit.s_dicNoSelect[listSortData[i].m_sUnitName].m_cUnitData.masterdata.ID;
						}
					}
					listSortData.Sort(SortByValueSmall);
					break;
				}
			}

			return listSortData;
		}

		/// <summary>
		/// Orders tree unit nodes by m_Y ascending.
		/// </summary>
		private static int SortByYPos(CCraftTreeUnitNode a,CCraftTreeUnitNode b)
		{
			if (a.m_Y > b.m_Y)
				return 1;
			if (a.m_Y < b.m_Y)
				return -1;
			else
				return 0;
		}
		
		
		/// <summary>
		/// Descending order: with a = 3 and b = 7 it returns 1, so 7 comes first.
		/// </summary>
		private static int SortByValueBig(cDeskSortData a, cDeskSortData b)
		{
			if (a.m_Value < b.m_Value)
				return 1;
			if (a.m_Value > b.m_Value)
				return -1;
			else
				return 0;
		}
		/// <summary>
		/// Ascending order: with a = 7 and b = 3 it returns 1, so 3 comes first.
		/// </summary>
		private static int SortByValueSmall(cDeskSortData a, cDeskSortData b)
		{
			if (a.m_Value > b.m_Value)
				return 1;
			if (a.m_Value < b.m_Value)
				return -1;
			else
				return 0;
		}

		/// <summary>
		/// Holds a tree line object with its cached action and sprite, the two node numbers it
		/// connects and two flags.
		/// </summary>
		private class CCraftTreeLineInfo
		{
			public GameObject m_Obj;
			public CCraftLineAction m_cLineAction;
			public UISprite m_Sprite;
			public int m_ConnectNo1 = 0;
			public int m_ConnectNo2 = 0;
			public bool m_bSide			= false;
			public bool m_bWarpPlus = false;

			public CCraftTreeLineInfo()
			{
			}
			
			//----   線の接続情報を変更するには以下を必ず通すこと ------
			public void SetObj(GameObject obj)
			{
				m_Obj			= obj;										// オブジェクトのセットアップ
				m_cLineAction	= obj.GetComponent<CCraftLineAction> ();	// アクションを取得
				m_Sprite		= obj.GetComponent<UISprite> ();			// Sprite取得
			}
			
			//コネクト情報を登録
			public void SetConnectNo(int no1, int no2)
			{
				m_ConnectNo1 = no1;
				m_ConnectNo2 = no2;
			}
		}

		/// <summary>
		/// m_Value holds the key currently being sorted on and is overwritten for each key.
		/// m_sUnitName is a unit ID string or an object name, used to look the unit up.
		/// </summary>
		private class cDeskSortData
		{
			public long m_Value;
			public string m_sUnitName;
			public Transform m_Trans;
		}



	}
}
