/*
 * Runs the craft menu's unit-making flow and the dialogs around it. MakeUnit either sends a full
 * unit box to CoPurchaseExtwnsionInventory (confirm, buy extra slots, reload the cap) or works out
 * each material's need, with a discount on a first craft. When every material is on hand it calls
 * ConnectMakeUnit, and coWaitMakeConnect then waits for the server, records score counters and
 * drives coMakePerformance. MakeUnit leaves the used amounts and the new-unit flag in fields,
 * which coWaitMakeConnect reads after the reply. Helpers below set up the EX potential slots, draw
 * one EX effect by percentage rates and set the result frame's textures.
 */
#define RELEASE

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Ord.Common;
using Ord.Common.CraftTree;
using Ord.Common.Enum;
using Ord.Client.Common;
using Ord.Client.PlayerData;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Sound;
using Ord.Client.Render.UI.ShareParts;


namespace Ord.Client.Menu
{
	public partial class CCraft : MonoBehaviour
	{
		/// <summary>
		/// Waits one frame, and requests the product list only while inventoryStack is still 0. It
		/// then waits for that request and checks whether one more purchase stays under the server
		/// cap. For example, with a cap of 100, a stack of 5 and a max of 200, 105 &lt; 200 opens
		/// the yes/no offer. With a cap of 195, 200 is not below 200, so only the OK message
		/// appears.
		/// </summary>
		IEnumerator CoPurchaseExtwnsionInventory()
		{
			yield return null;

			if (CWebAPIAccess.Instance.m_SingleItem.inventoryStack == 0){
				CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);
			}
			//製品一覧取得の接続中
			while(CWebAPIAccess.Instance.bConnecting)
			{
				// Yields one frame per pass until the product-list connection ends, so
				// inventoryStack is read after the reply.
				yield return 0;
			}
			//拡張場合わけ
			if(CWebAPIAccess.Instance.m_SingleItem.inventoryStack + m_iPossessionUnitMaxNum < CCLConnect.Listener.ShopInfo.max_unit_cap)
			{
				MetapsAnalyticsScript.TrackEvent("UnitExtension", "Open");
				// Brings the dialog forward (z -600, sortingOrder 2) so it draws over the craft
				// menu; the close handlers below put it back to zero and 0.
				CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
				CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
				CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 22), UnitBoxYesNo);
			}
			else
			{
				CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
				CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
				CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 46));
			}
		}

		/// <summary>
		/// Also serves as the callback of the possession-limit failure in coWaitMakeConnect. Yes
		/// opens a spend confirmation priced at inventoryPrice whose answer goes to
		/// OnClickExtensionInventoryYesNo; no only puts the dialog back.
		/// </summary>
		public void UnitBoxYesNo(bool bYes)
		{
			if(bYes)
			{
				CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(
					TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 416),
					TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 422),
					CWebAPIAccess.Instance.m_SingleItem.inventoryPrice,
					OnClickExtensionInventoryYesNo, 
					TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433));
			}
			else
			{
				CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
				CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
			}
		}

		/// <summary>
		/// Both answers put the dialog back. Only yes sends the purchase request, whose result
		/// arrives in CBPurchaseInventory.
		/// </summary>
		private void OnClickExtensionInventoryYesNo(bool yes)
		{
			if (yes)
			{
				CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
				CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
				CWebAPIAccess.Instance.PurchaseUnitExtension(CBPurchaseInventory);
			}
			if(!yes)
			{
				CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
				CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
			}
		}

		private void OnClcikClosePurchaseResult(bool ok)
		{
			CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
			CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
		}

		/// <summary>
		/// Raises the dialog again because OnClickExtensionInventoryYesNo lowered it before the
		/// request. OVER_LIMIT and any unlisted result share the default failure message.
		/// </summary>
		private void CBPurchaseInventory(CWebAPIAccess.ePURCHASERESULT result)
		{
			CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
			CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;

			switch (result)
			{
				case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
					// The new cap shown is old cap plus inventoryStack, computed here (100 → 105
					// for a stack of 5). The stored cap is refreshed from player data in
					// CoAfterPurchase.
					CUIYesNoOkWindow.Instance.OpenValueUpOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 416),
						TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 423), m_iPossessionUnitMaxNum, m_iPossessionUnitMaxNum + CWebAPIAccess.Instance.m_SingleItem.inventoryStack, OnClcikClosePurchaseResult);
					StartCoroutine(CoAfterPurchase());
					break;
				case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
					// This path passes no close callback, so the dialog's raised position is not
					// reset here.
					CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
					break;
				case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
				default:
					CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 416),
						TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428), OnClcikClosePurchaseResult);
					break;
			}
		}

		/// <summary>
		/// Requests craft-unit data, then waits in fixed-update steps while the connection is
		/// online. It reloads the profile from the received player data, then rewrites the "count /
		/// max" label from the new cap.
		/// </summary>
		private IEnumerator CoAfterPurchase()
		{
			CCLConnect.Instance.ConnectCraftUnit();

			while(CCLConnect.Instance.IsOnline)
			{
				yield return new WaitForFixedUpdate();
			}


			m_cProfile.SetPacket(CCLConnect.Listener.PlayerData);

			m_iPossessionUnitMaxNum = m_cProfile.MaxUnitCount;

			m_lPossessionUnit.text = m_iPossessionUnitNum + " / " + m_iPossessionUnitMaxNum;
			
			// Only an exact match counts as full: 105 / 105 takes the max color, 104 / 105 stays
			// white.
			if(m_iPossessionUnitNum == m_iPossessionUnitMaxNum)
			{
				m_lPossessionUnit.color = CRenderParam.Instance.ParameterMaxColor;
			}
			else
			{
				m_lPossessionUnit.color = Color.white;
			}
		}

        /// <summary>
        /// Puts the dialog back first, then on yes sends the craft request with the m_MakeUnitNo
        /// already stored.
        /// </summary>
        public void GPMaterialYesNo(bool bYes)
        {
			CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
			CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
			if (bYes == true)
            {
				ConnectMakeUnit();
            }
        }
	
        /// <summary>
        /// Puts the dialog back in both cases; the answer changes nothing else here.
        /// </summary>
        public void GPBuyYesNo(bool bYes)
        {
			CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
			CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
			if (bYes == true)
			{
			}
        }

		//ユニット作製合成ボタンを統合可否などで変える
		public void ChangeMakeUnitButton()
		{
			//作成中のユニットNO取得
			m_MakeUnitNo = m_cUnitStoneMain.GetMakeUnitNo();
			//作成するユニットのデータを取得
			MCraftMaterialMasterData CraftMaterialMasterData;
			// The master record holds the three base material counts. MakeUnit repeats this same
			// lookup and the discount step, so the two must change together.
			MCraftMaterialMaster.Instance.TryGetMasterData(m_MakeUnitNo, out CraftMaterialMasterData);

			//アイテム所持数取得
			int iPosessionNum1 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.JEWEL);
			int iPosessionNum2 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.CRYSTAL);
			int iPosessionNum3 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.HARDNESS);


			//初回作成ならディスカウントした額取得
			int NeedMaterial1 = CraftMaterialMasterData.Craft_material_num_1;
			int NeedMaterial2 = CraftMaterialMasterData.Craft_material_num_2;
			int NeedMaterial3 = CraftMaterialMasterData.Craft_material_num_3;

			//作成数0の場合
			if (m_cCollectionData.GetCreateCount(m_MakeUnitNo) == 0)
			{
				// m_bNewUnit is read by coWaitMakeConnect to decide whether the collection and
				// recipe counters are rewritten. The latest call of this method or MakeUnit sets
				// it.
				m_bNewUnit = true;

				//ディスカウントがあれば
				NeedMaterial1 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial1);
				NeedMaterial2 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial2);
				NeedMaterial3 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial3);
			}
			else
			{
				m_bNewUnit = false;
			}

			//持っている数が必要数より少ない場合
			bool bMaterial1Short = false;
			bool bMaterial2Short = false;
			bool bMaterial3Short = false;

			// Strict less-than: holding exactly the needed amount is not a shortage. Each flag
			// colors its own label.
			if (iPosessionNum1 < NeedMaterial1)
			{
				bMaterial1Short = true;
			}
			if (iPosessionNum2 < NeedMaterial2)
			{
				bMaterial2Short = true;
			}
			if (iPosessionNum3 < NeedMaterial3)
			{
				bMaterial3Short = true;
			}

			m_cUnitStoneMain.SetMaterialLabelColor(bMaterial1Short, bMaterial2Short, bMaterial3Short);

			//３種素材が足りているなら素材受け取る
			//足りないならGPで購入
			//プレビューのようなことをしたいときはdebugフラグを立てて以下に条件を追加してください
            if ((CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState < (int)eSTATE_TUTORIAL.END)
                || (iPosessionNum1 >= NeedMaterial1
				&& iPosessionNum2 >= NeedMaterial2
				&& iPosessionNum3 >= NeedMaterial3))
			{
				// During an unfinished tutorial the material check is bypassed. The dismantling
				// object then shows even when materials are short; otherwise the energy bottle
				// shows when any material is short.
				m_oCraftEnergyBottle.SetActive(false);
				m_oCraftDismantling.SetActive(true);
			}
			else
			{
				m_oCraftEnergyBottle.SetActive(true);
				m_oCraftDismantling.SetActive(false);
			}
		}		
		//決定ボタン		
		public void MakeUnit()
		{
			// Only equality with the cap stops crafting. In that case the purchase offer is
			// started instead and nothing is sent.
			if(m_cTroopsData.UnitNumber == m_iPossessionUnitMaxNum)
			{
				CSoundMan.Play("SE_b_0082");
				StartCoroutine(CoPurchaseExtwnsionInventory());
				return;
			}

			//作成中のユニットNO取得
			m_MakeUnitNo = m_cUnitStoneMain.GetMakeUnitNo();

			//作成するユニットのデータを取得
			MCraftMaterialMasterData CraftMaterialMasterData;
			MCraftMaterialMaster.Instance.TryGetMasterData(m_MakeUnitNo, out CraftMaterialMasterData);

			//ユニットデータ取得
			MUnitListMasterData UnitListMaster;
			MUnitListMaster.Instance.TryGetMasterData(m_MakeUnitNo, out UnitListMaster);

			//アイテム所持数取得
			int iPosessionNum1 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.JEWEL);
			int iPosessionNum2 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.CRYSTAL);
			int iPosessionNum3 = m_cItemData.GetItemNumber((eITEM)eMATERIAL_LIST.HARDNESS);

			//初回作成ならディスカウントした額取得
			int NeedMaterial1 = CraftMaterialMasterData.Craft_material_num_1;
			int NeedMaterial2 = CraftMaterialMasterData.Craft_material_num_2;
			int NeedMaterial3 = CraftMaterialMasterData.Craft_material_num_3;

			//作成数0の場合
			if (m_cCollectionData.GetCreateCount(m_MakeUnitNo) == 0)
			{
				m_bNewUnit = true;

				//ディスカウントがあれば
				NeedMaterial1 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial1);
				NeedMaterial2 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial2);
				NeedMaterial3 = MasterDataUtility.DiscountFirstUnit(CraftMaterialMasterData, NeedMaterial3);
			}
			else
			{
				m_bNewUnit = false;
			}
			
			//足りない素材が存在する場合は必要なGPを算出する。
			if (iPosessionNum1 < NeedMaterial1
				|| iPosessionNum2 < NeedMaterial2
				|| iPosessionNum3 < NeedMaterial3)
			{
				// gpMaster is reused for each short material; needGp sums the GP price of all
				// shortfalls.
				MItemMasterData gpMaster;
				int needGp = 0;

				if (iPosessionNum1 < NeedMaterial1)
				{
					MItemMaster.Instance.TryGetMasterData((int)eMATERIAL_LIST.JEWEL, out gpMaster);
					// Shortfall times the material's GP price, passed through Math.Ceiling. For
					// example, need 10, have 4, price 3 gives 6 × 3 = 18 GP added.
					needGp += (int)Math.Ceiling((double)((NeedMaterial1 - iPosessionNum1) * gpMaster.Matz_gp_price));
					// When short, the whole stock counts as used and nothing remains. The
					// m_iUseMaterial fields later feed the usage score counters.
					m_iAfterMaterial1 = 0;
					m_iUseMaterial1 = iPosessionNum1;
				}
				else
				{
					// When enough is held, the use equals the need and the rest is what stays,
					// e.g. 12 held, 10 needed leaves 2.
					m_iAfterMaterial1 = iPosessionNum1 - NeedMaterial1;
					m_iUseMaterial1 = NeedMaterial1;
				}

				if (iPosessionNum2 < NeedMaterial2)
				{
					MItemMaster.Instance.TryGetMasterData((int)eMATERIAL_LIST.CRYSTAL, out gpMaster);
					needGp += (int)Math.Ceiling((double)((NeedMaterial2 - iPosessionNum2) * gpMaster.Matz_gp_price));
					m_iAfterMaterial2 = 0;
					m_iUseMaterial2 = iPosessionNum2;
				}
				else
				{
					m_iAfterMaterial2 = iPosessionNum2 - NeedMaterial2;
					m_iUseMaterial2 = NeedMaterial2;
				}
				if (iPosessionNum3 < NeedMaterial3)
				{
					MItemMaster.Instance.TryGetMasterData((int)eMATERIAL_LIST.HARDNESS, out gpMaster);
					needGp += (int)Math.Ceiling((double)((NeedMaterial3 - iPosessionNum3) * gpMaster.Matz_gp_price));
					m_iAfterMaterial3 = 0;
					m_iUseMaterial3 = iPosessionNum3;
				}
				else
				{
					m_iAfterMaterial3 = iPosessionNum3 - NeedMaterial3;
					m_iUseMaterial3 = NeedMaterial3;
				}

				//次に必要な分のみを消費GPとして保持する
				if (m_cProfile.GodPower > needGp)
				{
					CSoundMan.Play("SE_b_0082");
					CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
					CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
					CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 47));
					m_iAfterGodPower = m_cProfile.GodPower - needGp;
				}
				else
				{
					CSoundMan.Play("SE_b_0082");
					CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
					CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
					CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 47));
				}
			}
			else
			{
				// All three materials are sufficient, so GP is unchanged and the craft request
				// goes out at once.
				m_iAfterGodPower = m_cProfile.GodPower;
				m_iAfterMaterial1 = iPosessionNum1 - NeedMaterial1;
				m_iAfterMaterial2 = iPosessionNum2 - NeedMaterial2;
				m_iAfterMaterial3 = iPosessionNum3 - NeedMaterial3;
				m_iUseMaterial1 = NeedMaterial1;
				m_iUseMaterial2 = NeedMaterial2;
				m_iUseMaterial3 = NeedMaterial3;
				ConnectMakeUnit();
			}
		}
		//ユニット作成に接続
		public void ConnectMakeUnit()
		{
			// m_bConnect stays true until coWaitMakeConnect clears it on each of its exits:
			// connection error, failed result, or after the performance.
			CSoundMan.Play("SE_c_0002");
			m_bConnect = true;
			CCLConnect.Instance.ConnectCraftUnitMake(m_MakeUnitNo);
			StartCoroutine(coWaitMakeConnect());
		}
		//ユニット作製接続待ち
		private IEnumerator coWaitMakeConnect()
		{
			// These flags are cleared before the wait so values from an earlier craft do not carry
			// into this result.
			m_bExPotential = false;
			m_bNewRareUnit = false;
			
			//ユニット作成中の接続待ち
			while (CCLConnect.Instance.IsOnline)
			{
				yield return 0;
			}

			//タイムアウトProtcol10未回答だった場合
			if( CCLConnect.Instance.m_bConnectError)
			{
				// On a connection error the stone display is hidden and the header is shown again.
				// No result data is read after that.
				m_bConnectError = true;
				m_cUnitStoneMain.StoneDisp(false);
				CMenuMan.Header.RootObj.SetActive(true);
				m_bConnect = false;
				yield break;
			}


			//生成結果が正常でない場合
			eRESULT_CRAFT_UNIT result = CCLConnect.Listener.ResultOfCraftUnit.craft_result;
			// Only the two listed failures open a dialog; any other non-success result is just
			// logged. The possession-limit case reuses UnitBoxYesNo, so yes leads into the slot
			// purchase.
			if (result != eRESULT_CRAFT_UNIT.SUCCEEDED)
			{
				Debug.Log(result);
				switch (result)
				{
					//ゴッドパワー不足の場合
					case eRESULT_CRAFT_UNIT.FAILED_LACK_OF_MATERIAL_AND_GP:
						CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
						CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
						CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 47));
						CSoundMan.Play("SE_b_0082");
						break;
					//素材不足の場合
					case eRESULT_CRAFT_UNIT.FAILED_POSSESSION_LIMIT:
						CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600);
						CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
						CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 22), UnitBoxYesNo);
						CSoundMan.Play("SE_b_0082");
						break;
				}

				m_bConnect = false;
				yield break;
			}

			//チュートリアルでIAN作成
			if( m_MakeUnitNo == IAN_NO || m_MakeUnitNo == IAN_NO2)
            {
				// Crafting either IAN unit also sends a tutorial progress update; the loop below
				// waits for that request, or for any still pending.
				CCLConnect.Instance.ConnectTutorialProgressUpdate((int)eTUTORIAL_PROGRESS.ACTIVE_112);
			}

			//ユニット作製プロパティ更新の待ち
			while (CCLConnect.Instance.IsOnline)
			{
				yield return 0;
			}

			MUnitListMasterData mSkinData;
			MUnitListMaster.Instance.TryGetMasterData(m_MakeUnitNo, out mSkinData);

			// Each success adds one execution and the sum of the three used amounts. The lines
			// below add each material's amount to its own counter.
			CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_CRAFT.EXEC_COUNT, 1);	// 実行回数をインクリメントする
			CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_CRAFT.USE_ITEM_COUNT, m_iUseMaterial1 + m_iUseMaterial2 + m_iUseMaterial3);// 使用個数

			// 使用個数
            CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_SPEND_ITEMS, (int)eREFER_ITEM.CRFT_1, m_iUseMaterial1);// 翠玉核　使用個数をインクリメントする
            CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_SPEND_ITEMS, (int)eREFER_ITEM.CRFT_2, m_iUseMaterial2);// 水晶体　使用個数をインクリメントする
			CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_SPEND_ITEMS, (int)eREFER_ITEM.CRFT_3, m_iUseMaterial3);// 金剛核　使用個数をインクリメントする

			// ユニット新規作成
			if (m_bNewUnit)
			{
				// The loop counts the collected units with a skin; mSkinData keeps the unit just
				// made, which the branch below tests.
				int[] aryCreatedUnit = m_cCollectionData.UnitCollection;
				int SPArtNum = 0;
				for(int i=0; i<aryCreatedUnit.Length; i++)
				{
					MUnitListMasterData mCreatedData;
					MUnitListMaster.Instance.TryGetMasterData(aryCreatedUnit[i], out mCreatedData);
					if(mCreatedData.Id_skin != 0)SPArtNum++;
				}

				// For example, with 20 collected units of which 3 have a skin, the count is 17 if
				// the new unit has a skin and 18 if it has none.
				int SetCnt = 0;
				if(mSkinData.Id_skin != 0)
				{
					// Units with a skin ID are left out of the completed count; the +1 adds the
					// new unit when it has no skin.
					SetCnt = aryCreatedUnit.Length - SPArtNum;
				}
				else
				{
					SetCnt = aryCreatedUnit.Length - SPArtNum+1;
				}
				CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_CRAFT.CRAFTED_COMPLETE_2, SetCnt);// ユニット作製完了数を更新( 分岐装飾品を除く )

				//制作レシピ発見数更新　一つでも作った回数があったらOK
				int iReleaceCnt = 0;

				// Counts craft tree nodes that are discovered. A node counts if it was made
				// itself, or if any adjacent ID was made or equals -999. The result replaces the
				// stored discovery score.
				foreach(CCraftTreeUnitNode data in m_cCraftTree.m_dicUnitNode.Values )
				{
					if(CheckMakedUnit(data.m_ID, m_MakeUnitNo))
					{
						iReleaceCnt++;
					}
					else
					{
						foreach(int ID in data.m_AdjacentUnitID)
						{
							if( ID == -999 || CheckMakedUnit(ID, m_MakeUnitNo))
							{
								iReleaceCnt++;
								// Stops at the first match so a node is counted at most once,
								// however many neighbors qualify.
								break;
							}
						}
					}
				}

				CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_CRAFT.CRAFT_DISCORED_COUNT, iReleaceCnt);// ユニット作製完了数を更新する
			}

			//素材受け取り削除
			CUICraftMaterial.Instance.Close();
			//ボタン音消し
			StopSound();
			// Moves to the performance state and hides the tree and stone controls before the
			// animation starts.
			m_eCraftState = eCRAFTSTATE.MAKEPERFORMANCE;
			m_bEndPerformance = false;
			//ツリー削除
			m_oTreeObj.SetActive(false);
			//石操作なしに
			m_cUnitStoneMain.StoneDisp(false);

			// Steps coMakePerformance by hand, waiting one frame per step. Anything the inner
			// coroutine yields, such as a wait object, is dropped. m_bConnect is cleared only once
			// it finishes.
			IEnumerator coInitMakeUnitPerf = coMakePerformance(CCLConnect.Listener.ResultOfCraftUnit.unit_list_id, null, null);
			while(coInitMakeUnitPerf.MoveNext())
			{
				yield return null;
			}

			m_bConnect = false;
		}

		/// <summary>
		/// Disables every slot first. Each received ID then fills the slot at the same index, as
		/// far as slots exist. An obtained potential enables its slot, and otherwise the unit's own
		/// EX potential for that index is shown disabled. The effect draw then uses the count of
		/// obtained entries.
		/// </summary>
		private void InitMakeUnitExPotential(int unitListID, short[] exPoteIDAry)
		{
			//初期化
			m_bExPotential = false;
			m_sGetEXPotential = string.Empty;
			CCraftMakeUnitExPoteItem[] exPoteItemAry = GetExPoteItemAry(m_oCraftPotencial.transform);
			for(int i=0;i<exPoteItemAry.Length;++i)
			{
				exPoteItemAry[i].ChangeEnableContent(false);
			}

			//ユニットのマスタデータからEXポテのIDを取得
			int enablePoteNum = 0;
			MExtraPotentialMasterData exPoteMasData = CPurchaseItemStorePackUtil.GetExPotentialMasterData(unitListID);
			int[] exPoteIDList = CPurchaseItemStorePackUtil.GetExPoteIDAryFromExPoteMaster(exPoteMasData);
			for(int i=0; i<exPoteIDAry.Length; ++i)
			{
				MPotentialMasterData poteMasData;
				MPotentialMaster.Instance.TryGetMasterData(exPoteIDAry[i], out poteMasData);
				if( i < exPoteItemAry.Length)
				{
					// Entries with no master record or with ID 1 do not count as obtained.
					if( poteMasData != null && poteMasData.ID != 1)
					{
						exPoteItemAry[i].Setup(unitListID, poteMasData, true);
						m_bExPotential = true;

						// 一度でも起用が発動していたら名前を設定しておく
						if(m_sGetEXPotential == string.Empty)
						{
							m_sGetEXPotential = string.Format(TextManager.Instance.GetText(eTEXT.POTE, poteMasData.Potential_name), poteMasData.Potential_number_ability, poteMasData.Targe_numeric_value_max_p, poteMasData.Targe_numeric_value_min_p);
						}

						++enablePoteNum;
					}
					else
					{
						if( i < exPoteIDList.Length)
						{
							MPotentialMaster.Instance.TryGetMasterData(exPoteIDList[i], out poteMasData);
							exPoteItemAry[i].Setup(unitListID, poteMasData, false);
						}
					}
				}
			}

			if(m_bExPotential)
			{
				// Adds one use per craft with any EX potential, not one per potential.
				CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_CRAFT.USE_EX_ITEM_COUNT, 1);// 使用個数をインクリメントする
			}

			SetExMakeUnitPerformanceEffect(m_oCraftPerformance, m_bExPotential, enablePoteNum, makeUnitExPerformanceRateAry);
		}

		/// <summary>
		/// Returns the server list reversed. A missing list becomes an empty array so callers can
		/// loop without a null check.
		/// </summary>
		private short[] GetExPoteIDAry()
		{
			short[] arrayEx = null;
			arrayEx = CCLConnect.Listener.ResultOfCraftUnit.ex_potential_list;
			if(arrayEx != null)
			{
				arrayEx = ReverseAry(arrayEx);
			}
			if(arrayEx == null)
			{
				//Exで戻り値が無い場合
				arrayEx = new short[0];
			}
			return arrayEx;
		}

		//演出参照の配列を作る
		static T[] ReverseAry<T>(T[] _orgAry)
		{
			// Writes into a new array, so the input keeps its order: {3, 5, 7} gives {7, 5, 3}.
			T[] newAry = new T[_orgAry.Length];
			
			for(int i=0; i<_orgAry.Length; ++i)
			{
				newAry[newAry.Length-1-i] = _orgAry[i];
			}
			
			return newAry;
		}
		
		//表示中のExItem取得
		static CCraftMakeUnitExPoteItem[] GetExPoteItemAry(Transform root)
		{
			// Needs a child named "BG 2" under the root; inactive items are included, so hidden
			// slots are found too.
			CCraftMakeUnitExPoteItem[] exItemAry = root.FindChild("BG 2").GetComponentsInChildren<CCraftMakeUnitExPoteItem>(true);
			if(exItemAry == null)
			{
				exItemAry = new CCraftMakeUnitExPoteItem[0];
			}
			return exItemAry;
		}

		//ex演出用のオブジェクトを全表示から目的の物だけ表示する
		private static void SetExMakeUnitPerformanceEffect(GameObject craftPerformanceRoot, bool isExPotential, int exPoteNum, int[] exRateAry)
		{
			//演出演出用のオブジェクトが大量にあるので名前からリストを作る
			GameObject[] effectArray = null;
			// Reverses by name: with 3 children the array is [Potential_3, Potential_2,
			// Potential_1], which lines its order up with the rate array used for the draw.
			Transform exEffectObjTransform = craftPerformanceRoot.transform.FindChild("EX_Effect");
			if( exEffectObjTransform != null )
			{
				effectArray = new GameObject[exEffectObjTransform.childCount];
				for(int i=0; i < effectArray.Length; ++i)
				{
					int effectIdx = effectArray.Length - i;	//index反転
					effectArray[i] = exEffectObjTransform.FindChild(string.Format("Potential_{0}", effectIdx)).gameObject;
				}
			}
			
			//演出用のオブジェクトを初期化
			for(int i=0; i<effectArray.Length; ++i)
			{
				// Hides every effect so that at most one, the drawn one, is active afterwards.
				effectArray[i].SetActive(false);
			}
			
			//表示必要なオブジェクトがexの場合は演出抽選する
			if(isExPotential)
			{
				GameObject exEffectObj = GetExMakeUnitPerformanceEffectObject(exPoteNum, exRateAry, effectArray);
				if( exEffectObj != null )
				{
					CLogMan.Log("ExEffect:" + exEffectObj.name);
					exEffectObj.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Exに当たった場合の演出オブジェクトを取得
		/// </summary>
		/// <param name="exPoteNum">現在のＥＸポテンシャルの数</param>
		/// <param name="exRateAry">個別演出用の配列</param>
		private static GameObject GetExMakeUnitPerformanceEffectObject(int exPoteNum, int[] exRateAry, GameObject[] objAry)
		{
			CLogMan.Log("Ex演出を選択");
			
			int index = -1;

			// More obtained potentials start the draw earlier. If MAKE_UNIT_EXPOTENTIAL_MAX were 3
			// and 2 were obtained, drawing would start at index 1. The chosen index selects from
			// objAry.
			index = GetExMakeUnitPerfEffectIdx(MAKE_UNIT_EXPOTENTIAL_MAX - exPoteNum, exRateAry);

			if( index != -1 )
			{
				return objAry[index];
			}
			return null;
		}
		/// <summary>
		/// 指定された配列の先頭から確率判定を行い直近のIndexを返す
		/// </summary>
		/// <returns>フアタリのIndex -1でハズレ</returns>
		/// <param name="startIdx">Start index.</param>
		/// <param name="exRateAry">Ex rate ary.</param>
		private static int GetExMakeUnitPerfEffectIdx(int startIdx, int[] exRateAry)
		{
			CLogMan.Log("Ex煽り演出抽選 StartIdx:" + startIdx);
			
			// Seeds from whole seconds of play time, so draws within the same second repeat the
			// same rolls.
			UnityEngine.Random.seed = (int)Time.time ;

			// Each index gets its own roll of 0–99 and hits when the roll is below its rate, which
			// acts as a percentage. With rates [10, 30, 60] from index 1, rolls 45 then 20 miss
			// index 1 and hit index 2. With no hit it returns -1 and no effect shows.
			for(int i=startIdx; i<exRateAry.Length; ++i )
			{
				int randNum = UnityEngine.Random.Range(0, 100);
				if( i < exRateAry.Length )
				{
					if(randNum < exRateAry[i])
					{
						CLogMan.Log(string.Format("アタリ_{0}:/{1}/{2}",i, randNum, exRateAry[i]));
						return i;
					}
					else
					{
						CLogMan.Log(string.Format("ハズレ_{0}:/{1}/{2}",i, randNum, exRateAry[i]));
					}
				}
			}
			return -1;
		}

		//演出用テクスチャ取得
		private void GetDetailsTex(UnityEngine.Object obj)
		{
			// Keeps the loaded object as the performance texture and sets the flag that it has
			// arrived, then asks the bundle manager to unload by the object's name.
			m_bGetPerformancetex = true;
			m_texPerformance = (Texture)obj;
			CAssetBundleManager.Instance.Unload(obj.name, false);
		}

		//レアリティ取得
		string GetRarityString(eRARITY rarity)
		{
			// Returns the suffix for frame texture keys; any rarity not listed also maps to "SR".
			string rar = string.Empty;
			switch (rarity)
			{
				case eRARITY.COMMON:
					rar = "C";
					break;
				case eRARITY.UNCOMMON:
					rar = "UC";
					break;
				case eRARITY.RARE:
					rar = "R";
					break;
				case eRARITY.SUPER_RARE:
					rar = "SR";
					break;
				default:
					rar = "SR";
					break;
			}
			return rar;
		}
		//ポップアップでレア説明していいかをチェック
		bool IsNewRareUnit(eRARITY rarity, bool bNewUnit)
		{
			// True only for a super rare unit crafted for the first time.
			return (bNewUnit && rarity == eRARITY.SUPER_RARE);
		}
		//フレーム変える
		void ChangeFrameMakeUnit(Transform tDetail,Transform tFlush,eUNIT_TYPE type,string strRarity,UITexture uiTex)
		{
			// 演出枠色画像変更（ﾚｱﾘﾃｨ、属性判定）
			string sProperty = string.Empty;
			
			// Shows only the frame for the unit type and loads its texture from s_dicTexFrame
			// under a key such as "Attack_Frame_R". That key must exist in the dictionary. A type
			// not in the switch changes no frame and leaves sProperty empty.
			Transform tDetailAttack = tDetail.FindChild("AttackFrame");
			Transform tDetailSpt = tDetail.FindChild("SupportFrame");
			Transform tDetailRange = tDetail.FindChild("RangeFrame");
			Transform tf = tFlush.FindChild("Sprite 1");
			Transform tf1 = tFlush.FindChild("Sprite 2");
			Transform tf2 = tFlush.FindChild("Sprite 3");
			Transform tf3 = tFlush.FindChild("Sprite 4");
			
			// ﾕﾆｯﾄ属性では攻撃ﾕﾆｯﾄを変更
			switch(type)
			{
			case eUNIT_TYPE.ATTACKER:
				tDetailAttack.gameObject.SetActive(true);
				tDetailSpt.gameObject.SetActive(false);
				tDetailRange.gameObject.SetActive(false);
				sProperty = "Attack_Frame_"+ strRarity;
				tDetailAttack.GetComponent<MeshRenderer>().material.mainTexture =  s_dicTexFrame[sProperty];
				tf.GetComponent<UISprite>().spriteName = "Frame_light_Attack";
				break;
			case eUNIT_TYPE.RANGE:
				tDetailAttack.gameObject.SetActive(false);
				tDetailSpt.gameObject.SetActive(false);
				tDetailRange.gameObject.SetActive(true);
				sProperty = "Range_Frame_"+ strRarity;
				tDetailRange.GetComponent<MeshRenderer>().material.mainTexture =  s_dicTexFrame[sProperty];
				tf.GetComponent<UISprite>().spriteName = "Frame_light_Range";
				break;
			case eUNIT_TYPE.SUPPORT:
				tDetailAttack.gameObject.SetActive(false);
				tDetailSpt.gameObject.SetActive(true);
				tDetailRange.gameObject.SetActive(false);
				sProperty = "Support_Frame_"+ strRarity;
				tDetailSpt.GetComponent<MeshRenderer>().material.mainTexture =  s_dicTexFrame[sProperty];	
				tf.GetComponent<UISprite>().spriteName = "Frame_light_Support";
				break;
			}
			
			// Copies the illustration's texture and material from the given UITexture onto the
			// detail view.
			Transform texTransform = tDetail.FindChild("IllustTexture");
			texTransform.GetComponent<UITexture>().mainTexture =  uiTex.mainTexture;
			texTransform.GetComponent<UITexture>().material =  uiTex.material;
			
			// The three flash sprites all use the same type-and-rarity name as the frame texture
			// key.
			tf1.GetComponent<UISprite>().spriteName = sProperty;
			tf2.GetComponent<UISprite>().spriteName = sProperty;
			tf3.GetComponent<UISprite>().spriteName = sProperty;
			// Deactivating then activating the flash object makes its components run their disable
			// and enable callbacks again.
			tFlush.gameObject.SetActive(false);
			tFlush.gameObject.SetActive(true);
			return;
		}
	}
}
