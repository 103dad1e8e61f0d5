/*
 * Runs the craft screen's growth requests, desk zoom and layout, exits with favorite syncing,
 * help, sort mode, unit detail popups, asset loading and a cache of detail texture names.
 * m_bConnect marks a request or performance in progress. The growth and purchase requests set it,
 * and it is cleared on failure or once the performance coroutine calls its end handler.
 * m_eCraftState is the current sub-state, and the desk, sort and growth handlers read and change
 * it. m_eCraftStateBase holds the mode that picks the tree, destruction or growth branch.
 * s_bDeskScaleDown is static and drives both the grid layout and the zoom animation.
 */
namespace Ord.Client.Menu
{
	public partial class CCraft : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Handles the result of the growth change item purchase. On SUCCESS m_bConnect stays true
		/// until OnEndGrowthChangePerformance clears it after the performance. The shortage and
		/// failure cases clear it at once so input is accepted again.
		/// </summary>
		private void CBPurchaseGrowthChangeItem(Ord.Client.Common.CWebAPIAccess.ePURCHASERESULT result)
		{
			switch (result)
			{
			case Ord.Client.Common.CWebAPIAccess.ePURCHASERESULT.SUCCESS:
				this.ConnectGrowthChangeItemSuccess();
				break;
			case Ord.Client.Common.CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
				Ord.Client.Render.UI.ShareParts.CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
				this.m_bConnect = false;
				break;
			default:
				// The OK window is moved to z -600 before it opens. Closing it calls
				// OnClickClosePurchaseResultFailure.
				CUIYesNoOkWindow.Instance.transform.localPosition = new UnityEngine.Vector3(0f, 0f, -600f);
				CUIYesNoOkWindow.Instance.OpenOk(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 599), Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 428), new System.Action<bool>(this.OnClickClosePurchaseResultFailure), string.Empty);
				this.m_bConnect = false;
				break;
			}
		}

		private void ConnectGrowthChangeItemSuccess()
		{
			// While the state is GROWTHPERFORMANCE, ConnectGrowthUnit returns early. The lambda
			// keeps the latest playback handle that the performance reports in
			// m_cPlaybackPerform2.
			this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHPERFORMANCE;
			base.StartCoroutine(this.m_cCraftGrowth.GrowthPerformance(Ord.Client.Menu.CCraftUnit.GetSelectUnitDic(), delegate(CriAtomExPlayback atomPlayback)
			{
				this.m_cPlaybackPerform2 = atomPlayback;
			}, new System.Action(this.OnEndGrowthChangePerformance)));
		}

		private void OnEndGrowthChangePerformance()
		{
			// Local data is refreshed before the state returns to GROWTHSELECT. m_bConnect is
			// cleared last.
			this.m_cCraftGrowth.UpdateLoaclDataAfterChangeItem(this.m_cTroopsData);
			this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHSELECT;
			this.m_bConnect = false;
		}

		public void ConnectGrowthUnit()
		{
			// The sound plays even when the check below returns without sending a request.
			Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
			// Nothing is sent when no unit is left unselected, or while a growth performance is
			// still running.
			if (Ord.Client.Menu.CCraftUnit.GetNoSelectUnitDic().Count == 0 || this.m_eCraftState == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHPERFORMANCE)
			{
				return;
			}
			// Stays true until ConnectGrowthUnitError or OnEndGrowthPerformance clears it.
			this.m_bConnect = true;
			base.StartCoroutine(this.m_cCraftGrowth.coConnectGrowthUnit(new System.Action<bool, Ord.Common.eRESULT_GROW_UNIT>(this.ConnectGrowthUnitError), new System.Action(this.ConnectGrowthUnitSuccess)));
		}

		private void ConnectGrowthUnitError(bool isConnectError, Ord.Common.eRESULT_GROW_UNIT result)
		{
			// The error kind is stored and passed to the growth helper before m_bConnect is
			// released.
			this.m_bConnectError = isConnectError;
			this.m_cCraftGrowth.OnConnectGrowthUnitError(isConnectError, result);
			this.m_bConnect = false;
		}

		private void ConnectGrowthUnitSuccess()
		{
			this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHPERFORMANCE;
			// Adds 1 to a COUNT_ALL_SUM score entry before the performance starts. The error path
			// adds nothing.
			Ord.Client.Menu.CCLConnect.Instance.ScoreData.AddScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 118, 1);
			base.StartCoroutine(this.m_cCraftGrowth.GrowthPerformance(Ord.Client.Menu.CCraftUnit.GetSelectUnitDic(), delegate(CriAtomExPlayback atomPlayback)
			{
				this.m_cPlaybackPerform2 = atomPlayback;
			}, new System.Action(this.OnEndGrowthPerformance)));
		}

		private void OnEndGrowthPerformance()
		{
			// Local troop data is updated from both the selected and unselected dictionaries after
			// the performance ends.
			this.m_cCraftGrowth.UpdateLocalData(this.m_cTroopsData, Ord.Client.Menu.CCraftUnit.GetSelectUnitDic(), Ord.Client.Menu.CCraftUnit.GetNoSelectUnitDic());
			this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHSELECT;
			this.m_bConnect = false;
			// During the growth tutorial, EndGrowthTutorial is called once for each selected unit
			// whose master ID matches IAN_NO or IAN_NO2.
			if (this.m_cCraftGrowth.IsGrowthTutorial)
			{
				foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.GetSelectUnitDic().Values)
				{
					if (cCraftUnit.m_cUnitData.masterdata.ID == Ord.Client.Menu.CCraft.IAN_NO || cCraftUnit.m_cUnitData.masterdata.ID == Ord.Client.Menu.CCraft.IAN_NO2)
					{
						this.m_cCraftGrowth.EndGrowthTutorial(Ord.Client.Menu.CCraftUnit.GetAllUnitDic());
					}
				}
			}
		}

		public int GetItemCount(Ord.Common.Enum.eITEM item_id)
		{
			return this.m_cItemData.GetItemNumber(item_id);
		}

		public void SetItemCount(int id, int cnt)
		{
			this.m_cItemData.SetItemNumber(id, cnt);
		}

		/// <summary>
		/// Restores the full-size desk. s_bDeskScaleDown is cleared before SetDeskAreaSpriteSize
		/// runs, because that method picks its height rules from the flag.
		/// </summary>
		public void InitDesk()
		{
			this.m_bDeskAct = false;
			Ord.Client.Menu.CCraft.s_bDeskScaleDown = false;
			this.m_tDesk.localScale = UnityEngine.Vector3.one;
			this.m_tDesk.localPosition = UnityEngine.Vector3.zero;
			this.SetDeskAreaSpriteSize();
			// SetDeskAreaSpriteSize only ever raises m_spDesk.height. This direct write also lets
			// the height shrink back.
			this.m_spDesk.height = this.m_iDeskHeightSize;
			this.m_buttonZoom.normalSprite = "Icon_ZoomS";
			this.m_barDesk.value = 0f;
		}

		public void SetDeskScroll(bool flg)
		{
			// Desk dragging and the scrollbar's collider are switched together.
			this.m_ViewDesk.enabled = flg;
			this.m_barDesk.GetComponent<UnityEngine.Collider>().enabled = flg;
		}

		/// <summary>
		/// Places the desk units in a grid in list order. Entry num goes to column num % perRow and
		/// row num / perRow. For example, with four per row, num 5 lands at column 1, row 1.
		/// </summary>
		private void SetUnitDeskArea(System.Collections.Generic.List<Ord.Client.Menu.CCraft.cDeskSortData> listdeskUnit)
		{
			if (listdeskUnit == null)
			{
				return;
			}
			// Spring positioning is switched off on every unselected unit before its position is
			// written directly.
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicNoSelect.Values)
			{
				cCraftUnit.SpringPositionNonActive();
			}
			int num = 0;
			UnityEngine.Vector3 localPosition = UnityEngine.Vector3.zero;
			foreach (Ord.Client.Menu.CCraft.cDeskSortData cDeskSortData in listdeskUnit)
			{
				localPosition = cDeskSortData.m_Trans.localPosition;
				// At full size a row holds TABLELINE_MAX_ENLARGE units; when scaled down it holds
				// TABLELINE_MAX. The y base is chosen by m_eCraftState, so any state other than
				// GROWTH, including GROWTHSORT, uses the non-growth base.
				if (!Ord.Client.Menu.CCraft.s_bDeskScaleDown)
				{
					localPosition.x = num % CDeckEdit.TABLELINE_MAX_ENLARGE * CDeckEdit.SORTINTERVAL_X + Ord.Client.Menu.CCraft.NOSELECTAREABASEX;
					if (this.m_eCraftState == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
					{
						// Rows stack downward, so the row index is multiplied by a negative Y
						// interval.
						localPosition.y = num / CDeckEdit.TABLELINE_MAX_ENLARGE * -CDeckEdit.SORTINTERVAL_Y + Ord.Client.Menu.CCraft.NOSELECTAREABASEY_GROWTH;
					}
					else
					{
						localPosition.y = num / CDeckEdit.TABLELINE_MAX_ENLARGE * -CDeckEdit.SORTINTERVAL_Y + Ord.Client.Menu.CCraft.NOSELECTAREABASEY;
					}
				}
				else
				{
					localPosition.x = num % CDeckEdit.TABLELINE_MAX * CDeckEdit.SORTINTERVAL_X + Ord.Client.Menu.CCraft.NOSELECTAREABASEX;
					if (this.m_eCraftState == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
					{
						localPosition.y = num / CDeckEdit.TABLELINE_MAX * -CDeckEdit.SORTINTERVAL_Y + Ord.Client.Menu.CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN;
					}
					else
					{
						localPosition.y = num / CDeckEdit.TABLELINE_MAX * -CDeckEdit.SORTINTERVAL_Y + Ord.Client.Menu.CCraft.NOSELECTAREABASEY_SCALEDOWN;
					}
				}
				cDeskSortData.m_Trans.localPosition = localPosition;
				num++;
			}
		}

		/// <summary>
		/// Ignored while a zoom animation is running (m_bDeskAct) or while CheckGridUnit reports
		/// true. Otherwise it toggles between full size and scaled down.
		/// </summary>
		public void DeskScaleChange()
		{
			if (this.m_bDeskAct || Ord.Client.Menu.CCraftUnit.CheckGridUnit())
			{
				return;
			}
			this.SetDeskScale(!Ord.Client.Menu.CCraft.s_bDeskScaleDown);
		}

		public void SetDeskScale(bool bDown)
		{
			if (bDown)
			{
				Ord.Client.Sound.CSoundMan.Play("SE_c_0006");
				this.m_buttonZoom.normalSprite = "Icon_ZoomB";
			}
			else
			{
				Ord.Client.Sound.CSoundMan.Play("SE_c_0005");
				this.m_buttonZoom.normalSprite = "Icon_ZoomS";
			}
			// m_bDeskAct stays true until coDeskAreaScale finishes. The flag is set before the
			// re-sort and re-layout because SetUnitDeskArea reads s_bDeskScaleDown.
			this.m_bDeskAct = true;
			Ord.Client.Menu.CCraft.s_bDeskScaleDown = bDown;
			System.Collections.Generic.List<Ord.Client.Menu.CCraft.cDeskSortData> deskSortDataList = this.SortDesignation(this.m_eSortType, false);
			this.SetUnitDeskArea(deskSortDataList);
			base.StartCoroutine(this.coDeskAreaScale(bDown));
		}

		/// <summary>
		/// Animates the desk over four frames. Zooming down moves the scale toward 0.5: from 1,
		/// each step removes 0.125, giving 0.875, 0.75, 0.625 and 0.5. Zooming up moves the scale
		/// back to 1 and x back to 0. Each step takes its y from the zoom table, so each table
		/// needs at least four entries.
		/// </summary>
		private System.Collections.IEnumerator coDeskAreaScale(bool bScaleDown)
		{
			UnityEngine.Vector3 scale = this.m_tDesk.localScale;
			UnityEngine.Vector3 deskPos = this.m_tDesk.localPosition;
			// The flag is already updated here, so the height and scroll maximum are computed for
			// the target size.
			this.SetDeskAreaSpriteSize();
			int goalCount = 4;
			int stepCount = 0;
			// Growth markers on the desk units are hidden during the animation. The loop after the
			// animation calls GrowthCheck on the same units.
			if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
			{
				foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicNoSelect.Values)
				{
					cCraftUnit.ChangeActiveGrowthOKObj(false, false);
				}
			}
			float[] zoomValue;
			float addPos;
			float addScale;
			float rowValue;
			if (bScaleDown)
			{
				if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					zoomValue = Ord.Client.Menu.CCraft.ZOOMDOWNDESK_DESTRUCTION;
				}
				else
				{
					zoomValue = Ord.Client.Menu.CCraft.ZOOMDOWNDESK_GROWTH;
				}
				float targetPos = Ord.Client.Menu.CCraft.NOSELECTAREAOFFSET_SCALEDOWN - deskPos.x;
				addPos = targetPos / goalCount;
				addScale = (scale.x - 0.5f) / goalCount;
				// rowValue is the panel clip top measured in steps of two row intervals, floored.
				// Each frame the view is placed at rowValue * SORTINTERVAL_Y * the current scale,
				// so it moves in step with the shrinking desk.
				rowValue = (this.m_fPanelFinalY + this.m_panelDesk.baseClipRegion.y + Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY) / -(CDeckEdit.SORTINTERVAL_Y * 2);
				rowValue = UnityEngine.Mathf.Floor(rowValue);
				UnityEngine.Vector2 viewPos = this.m_tDeskView.localPosition;
				do
				{
					scale.x -= addScale;
					scale.y -= addScale;
					this.m_tDesk.localScale = scale;
					this.m_barDesk.ForceUpdate();
					viewPos.y = rowValue * CDeckEdit.SORTINTERVAL_Y * scale.x + Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY;
					this.m_tDeskView.transform.localPosition = viewPos;
					// clipOffset is kept as the negation of the view position, so the clipped area
					// follows the moved view.
					this.m_panelDesk.clipOffset = -viewPos;
					deskPos.x += addPos;
					deskPos.y = zoomValue[stepCount];
					this.m_tDesk.localPosition = deskPos;
					stepCount++;
					yield return 0;
				}
				while (stepCount != goalCount);
				// The exact final scale and position are written after the loop, so the per-step
				// float additions leave no drift.
				scale.x = 0.5f;
				scale.y = 0.5f;
				this.m_tDesk.localScale = scale;
				deskPos = UnityEngine.Vector3.zero;
				deskPos.x = targetPos;
				this.m_tDesk.localPosition = deskPos;
				this.m_spDesk.height = this.m_iDeskHeightSize;
				// When the scroll range does not exceed the offset, the bar is reset to 0. The
				// else branch then never divides by a zero or negative range.
				if (this.m_fDeskScrollMax <= Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY)
				{
					this.m_barDesk.value = 0f;
				}
				else
				{
					this.m_barDesk.value = rowValue * (CDeckEdit.SORTINTERVAL_Y / 2f / (this.m_fDeskScrollMax - Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY));
				}
			}
			else
			{
				if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					zoomValue = Ord.Client.Menu.CCraft.ZOOMUPDESK_DESTRUCTION;
				}
				else
				{
					zoomValue = Ord.Client.Menu.CCraft.ZOOMUPDESK_GROWTH;
				}
				addPos = -deskPos.x / goalCount;
				addScale = (1f - scale.x) / goalCount;
				rowValue = (this.m_fPanelFinalY + this.m_panelDesk.baseClipRegion.y / 2f + Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY) / -(CDeckEdit.SORTINTERVAL_Y / 2);
				// Turns the half-interval count back into an even full-size row count. For
				// example, 3.4 becomes Floor(2.4) = 2, then 4.
				rowValue = UnityEngine.Mathf.Floor(rowValue - 1f) * 2f;
				UnityEngine.Vector2 viewPos = this.m_tDeskView.localPosition;
				do
				{
					scale.x += addScale;
					scale.y += addScale;
					this.m_tDesk.localScale = scale;
					viewPos.y = rowValue * CDeckEdit.SORTINTERVAL_Y * scale.x + Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY;
					this.m_tDeskView.transform.localPosition = viewPos;
					this.m_panelDesk.clipOffset = -viewPos;
					deskPos.x += addPos;
					deskPos.y = zoomValue[stepCount];
					this.m_tDesk.localPosition = deskPos;
					stepCount++;
					yield return 0;
				}
				while (stepCount != goalCount);
				// The scale snaps to one, and the position is reset only after the height has been
				// restored.
				this.m_tDesk.localScale = UnityEngine.Vector3.one;
				if (this.m_fDeskScrollMax <= Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY)
				{
					this.m_barDesk.value = 0f;
				}
				else
				{
					this.m_barDesk.value = rowValue * (CDeckEdit.SORTINTERVAL_Y / (this.m_fDeskScrollMax - Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY));
				}
				this.m_spDesk.height = this.m_iDeskHeightSize;
				this.m_tDesk.localPosition = UnityEngine.Vector3.zero;
			}
			this.m_ViewDesk.UpdatePosition();
			this.m_ViewDesk.UpdateScrollbars();
			this.m_bDeskAct = false;
			// Each unit object is deactivated and then set back to the activeInHierarchy value
			// read just before. This runs its disable and enable handlers again at the new scale.
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicNoSelect.Values)
			{
				bool activeInHierarchy = cCraftUnit.m_Obj.activeInHierarchy;
				cCraftUnit.m_Obj.SetActive(false);
				cCraftUnit.m_Obj.SetActive(activeInHierarchy);
				if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
				{
					cCraftUnit.GrowthCheck();
				}
			}
			this.m_barDesk.ForceUpdate();
		}

		/// <summary>
		/// Computes the desk height from m_iUnitNum / units per row, using integer division. Small
		/// counts, up to 4 scaled-down rows or 2 full-size rows, get a fixed height with the
		/// scrollbar reset and hidden. Larger counts get rows plus 9 or plus 5 intervals.
		/// </summary>
		private void SetDeskAreaSpriteSize()
		{
			if (Ord.Client.Menu.CCraft.s_bDeskScaleDown)
			{
				if (this.m_iUnitNum / CDeckEdit.TABLELINE_MAX <= 4)
				{
					this.m_iDeskHeightSize = 1600;
					this.m_barDesk.value = 0f;
					this.m_barDesk.ForceUpdate();
					this.m_barDesk.gameObject.SetActive(false);
				}
				else
				{
					this.m_iDeskHeightSize = CDeckEdit.SORTINTERVAL_Y * (this.m_iUnitNum / CDeckEdit.TABLELINE_MAX + 9);
					this.m_barDesk.gameObject.SetActive(true);
				}
				// The scaled-down scroll range uses half the height, to match the desk drawn at
				// 0.5 scale.
				this.m_fDeskScrollMax = (float)this.m_iDeskHeightSize * 0.5f - Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY - 100f;
			}
			else
			{
				if (this.m_iUnitNum / CDeckEdit.TABLELINE_MAX_ENLARGE <= 2)
				{
					this.m_iDeskHeightSize = 800;
					this.m_barDesk.value = 0f;
					this.m_barDesk.ForceUpdate();
					this.m_barDesk.gameObject.SetActive(false);
				}
				else
				{
					this.m_iDeskHeightSize = CDeckEdit.SORTINTERVAL_Y * (this.m_iUnitNum / CDeckEdit.TABLELINE_MAX_ENLARGE + 5);
					this.m_barDesk.gameObject.SetActive(true);
				}
				this.m_fDeskScrollMax = (float)this.m_iDeskHeightSize - Ord.Client.Menu.CCraft.NOSELECTPANELOFFSETY - 100f;
			}
			// Cached here so that coDeskAreaScale can compute rowValue from the current clip
			// region.
			this.m_fPanelFinalY = this.m_panelDesk.finalClipRegion.y;
			// The sprite height is only raised here, never lowered.
			if (this.m_spDesk.height < this.m_iDeskHeightSize)
			{
				this.m_spDesk.height = this.m_iDeskHeightSize;
			}
			this.m_ViewDesk.UpdatePosition();
			this.m_ViewDesk.UpdateScrollbars();
			this.m_barDesk.ForceUpdate();
		}

		public void BackHome()
		{
			base.StartCoroutine(this.coBackHome());
		}

		/// <summary>
		/// Leaves the craft screen for home. Outside the tree mode, every unit whose favorite flag
		/// changed is sent with a status value. If any changed, coConnectFavorite finishes the exit
		/// and the fade branch below is skipped. In tree mode, the line performance coroutines are
		/// stopped instead.
		/// </summary>
		public System.Collections.IEnumerator coBackHome()
		{
			if (this.m_tSelectView != null)
			{
				this.m_tSelectView.gameObject.SetActive(false);
			}
			this.m_cCraftGrowth.OnBackHome();
			if (this.m_eCraftStateBase != Ord.Client.Menu.CCraft.eCRAFTSTATE.TREE)
			{
				System.Collections.Generic.List<int> listNo = new System.Collections.Generic.List<int>();
				System.Collections.Generic.List<byte> listStatus = new System.Collections.Generic.List<byte>();
				foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
				{
					if (cCraftUnit.m_bFavorite != cCraftUnit.m_bFavoriteFirst)
					{
						// XOR 1 flips bit 0 of the stored status. listNo[i] and listStatus[i] are
						// added together, so the two arrays pair up by index.
						byte b = cCraftUnit.m_cUnitData.Status;
						b ^= 1;
						listNo.Add(cCraftUnit.m_UniqueID);
						listStatus.Add(b);
					}
				}
				if (listNo.Count != 0)
				{
					this.m_bConnect = true;
					this.m_bFavoriteConnect = true;
					Ord.Client.Menu.CCLConnect.Instance.ConnectCraftEnd(listNo.ToArray(), listStatus.ToArray());
					base.StartCoroutine(this.coConnectFavorite(true));
				}
				if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
				{
					this.m_cCraftGrowth.ChangeActiveFlashObjects(false);
				}
			}
			else
			{
				for (int i = 0; i < this.m_listCoLinePerformance.Count; i++)
				{
					base.StopCoroutine(this.m_listCoLinePerformance[i]);
				}
				this.m_listCoLinePerformance.Clear();
				this.m_iLinePerformanceNum = 0;
				this.DeleteCraftTreeSelect();
			}
			// Skipped whenever m_bConnect is true, whether it was set just above or by an earlier
			// request. In that case no fade or cleanup runs here.
			if (!this.m_bConnect)
			{
				this.m_bFadeNow = true;
				CFadeManager.FadeOut(0.2f, null, null);
				yield return new UnityEngine.WaitForSeconds(0.2f);
				this.m_bFadeNow = false;
				this.CleanUpCraftTree();
				Ord.Client.Menu.CCraftUnit.Cleanup();
				this.m_bBackHome = true;
			}
			// Runs on both paths, immediately in the connecting case.
			this.StopSound();
			yield break;
		}

		public void BackSelectMode()
		{
			base.StartCoroutine(this.coBackSelectMode());
		}

		/// <summary>
		/// Same flow as coBackHome, but it returns to craft mode selection. Both states are reset
		/// to CRAFTMODE and SetHomeTown(true) is called. The tree branch here does not stop the
		/// line performance coroutines.
		/// </summary>
		public System.Collections.IEnumerator coBackSelectMode()
		{
			if (this.m_tSelectView != null)
			{
				this.m_tSelectView.gameObject.SetActive(false);
			}
			this.m_cCraftGrowth.OnBackSelectMode();
			if (this.m_eCraftStateBase != Ord.Client.Menu.CCraft.eCRAFTSTATE.TREE)
			{
				System.Collections.Generic.List<int> listNo = new System.Collections.Generic.List<int>();
				System.Collections.Generic.List<byte> listStatus = new System.Collections.Generic.List<byte>();
				foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
				{
					if (cCraftUnit.m_bFavorite != cCraftUnit.m_bFavoriteFirst)
					{
						byte b = cCraftUnit.m_cUnitData.Status;
						b ^= 1;
						listNo.Add(cCraftUnit.m_UniqueID);
						listStatus.Add(b);
					}
				}
				if (listNo.Count != 0)
				{
					this.m_bConnect = true;
					this.m_bFavoriteConnect = true;
					Ord.Client.Menu.CCLConnect.Instance.ConnectCraftEnd(listNo.ToArray(), listStatus.ToArray());
					base.StartCoroutine(this.coConnectFavorite(false));
				}
				if (this.m_eCraftStateBase == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
				{
					this.m_cCraftGrowth.ChangeActiveFlashObjects(false);
				}
			}
			else
			{
				this.DeleteCraftTreeSelect();
			}
			if (!this.m_bConnect)
			{
				this.m_bFadeNow = true;
				CFadeManager.FadeOut(0.2f, null, null);
				yield return new UnityEngine.WaitForSeconds(0.2f);
				this.m_bFadeNow = false;
				this.CleanUpCraftTree();
				Ord.Client.Menu.CCraftUnit.Cleanup();
				this.m_bBackSelectMode = true;
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.CRAFTMODE;
				this.m_eCraftStateBase = Ord.Client.Menu.CCraft.eCRAFTSTATE.CRAFTMODE;
				Ord.Client.Menu.CMenuMan.Instance.SetHomeTown(true);
			}
			this.StopSound();
			yield break;
		}

		private System.Collections.IEnumerator coConnectFavorite(bool bBackHomeTown)
		{
			// Polls once per frame until the favorite request is no longer online.
			while (Ord.Client.Menu.CCLConnect.Instance.IsOnline)
			{
				yield return 0;
			}
			// On error, the header is shown again and m_bConnect is released. m_bFavoriteConnect
			// is left true, and no cleanup or navigation happens.
			if (Ord.Client.Menu.CCLConnect.Instance.m_bConnectError)
			{
				this.m_bConnectError = true;
				Ord.Client.Menu.CMenuMan.Header.RootObj.SetActive(true);
				this.m_bConnect = false;
				yield break;
			}
			this.m_bFavoriteConnect = false;
			this.m_bFadeNow = true;
			CFadeManager.FadeOut(0.2f, null, null);
			yield return new UnityEngine.WaitForSeconds(0.2f);
			this.m_bFadeNow = false;
			Ord.Client.Menu.CCraftUnit.Cleanup();
			if (bBackHomeTown)
			{
				this.m_bBackHome = true;
			}
			else
			{
				this.m_bBackSelectMode = true;
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.CRAFTMODE;
				this.m_eCraftStateBase = Ord.Client.Menu.CCraft.eCRAFTSTATE.CRAFTMODE;
				Ord.Client.Menu.CMenuMan.Instance.SetHomeTown(true);
			}
			// The material window closes for either destination.
			Ord.Client.Render.UI.MenuParts.CUICraftMaterial.Instance.Close();
		}

		public void BackSelectTree()
		{
			this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.TREESELECT;
			// Scroll is reset to the top before the tree object is hidden.
			this.m_TreeScrollBar.value = 0f;
			this.m_TreeScrollView.ResetPosition();
			this.m_oTreeObj.SetActive(false);
		}

		public void BackTree()
		{
			// Ignored while the unit stone detail animation is active.
			if (!this.m_cUnitStoneMain.m_bDetailsAct)
			{
				this.m_cUnitStoneMain.UnitStoneScaleDown();
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.TREE;
			}
		}

		public void CraftModeHelp()
		{
			this.StartPlaymakerFSM("TempleHelp2");
		}

		public void CraftTreeChoiceHelp()
		{
			this.StartPlaymakerFSM("TempleHelp3");
		}

		public void CraftTreeHelp()
		{
			this.StartPlaymakerFSM("UnitTreeHelp");
		}

		public void CraftGrowthHelp()
		{
			// Every unit collider is disabled before the help flow starts, so the units do not
			// receive taps during it.
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
			{
				cCraftUnit.m_Collider.enabled = false;
			}
			this.StartPlaymakerFSM("UnitGrowthHelp");
		}

		public void CraftSellHelp()
		{
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
			{
				cCraftUnit.m_Collider.enabled = false;
			}
			this.StartPlaymakerFSM("UnitSellHelp");
		}

		private void StartPlaymakerFSM(string path)
		{
			CTutorial.Instance.StartPlaymakerFSM(path, null, true, true);
			// m_bHelpMode is set after the tutorial FSM has been started.
			this.m_bHelpMode = true;
		}

		/// <summary>
		/// Ignored when CheckGridUnit reports true. GROWTH becomes GROWTHSORT, and any other state
		/// becomes DESTRUCTIONSORT. Unit drag scrolling and desk scrolling are disabled.
		/// </summary>
		public void StandBySortMode()
		{
			if (Ord.Client.Menu.CCraftUnit.CheckGridUnit())
			{
				return;
			}
			Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
			if (this.m_eCraftState == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH)
			{
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHSORT;
			}
			else
			{
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTIONSORT;
			}
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
			{
				cCraftUnit.m_cDragScrollView.enabled = false;
			}
			this.m_ViewDesk.enabled = false;
		}

		public void ReturnFromSort()
		{
			// Reverses StandBySortMode: GROWTHSORT returns to GROWTH, and any other state goes to
			// DESTRUCTION. Scrolling is re-enabled.
			if (this.m_eCraftState == Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTHSORT)
			{
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH;
			}
			else
			{
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION;
			}
			foreach (Ord.Client.Menu.CCraftUnit cCraftUnit in Ord.Client.Menu.CCraftUnit.s_dicAll.Values)
			{
				cCraftUnit.m_cDragScrollView.enabled = true;
			}
			this.m_ViewDesk.enabled = true;
		}

		/// <summary>
		/// Opens a detail popup for the tapped unit based on m_eCraftStateBase; other base states
		/// do nothing. In tree mode the tap is ignored while details are animating or when the ID
		/// is not in the tree. In destruction and growth modes it is ignored when sTapName is not a
		/// key of s_dicAll.
		/// </summary>
		public void DetailDisp(Ord.Common.MUnitListMasterData mUnitDispData, Ord.Common.MUnitMasterData mUnitData, UnityEngine.Vector2 vTap, string sTapName, bool bBaseStatus = true)
		{
			UnityEngine.Vector3 a = UnityEngine.Vector3.zero;
			switch (this.m_eCraftStateBase)
			{
			case Ord.Client.Menu.CCraft.eCRAFTSTATE.TREE:
				if (this.m_cUnitStoneMain.m_bDetailsAct || !this.m_dicTreeUnit.ContainsKey(mUnitDispData.ID))
				{
					return;
				}
				// The craft or dismantle button is enabled only when the tree unit is craftable
				// and m_bCraftOK is true; otherwise it is greyed out and its collider disabled.
				if (this.m_dicTreeUnit[mUnitDispData.ID].m_bCraft && this.m_bCraftOK)
				{
					this.m_lCraftDismantling.color = UnityEngine.Color.white;
					this.m_colCraftDismantling.enabled = true;
				}
				else
				{
					this.m_lCraftDismantling.color = UnityEngine.Color.gray;
					this.m_colCraftDismantling.enabled = false;
				}
				// With bBaseStatus true, the detail info is reset before the new stone display is
				// set up.
				if (bBaseStatus)
				{
					this.m_cUnitStoneMain.DetailInfoReset();
				}
				this.m_cUnitStoneMain.InitStoneDisp(mUnitDispData);
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.TREEDETAIL;
				this.m_MakeUnitNo = mUnitDispData.ID;
				this.m_cUnitStoneMain.UnitStoneScaleUp(vTap, this.m_tTreeParent.localPosition);
				break;
			case Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION:
				if (!Ord.Client.Menu.CCraftUnit.s_dicAll.ContainsKey(sTapName))
				{
					return;
				}
				if (Ord.Client.Menu.CCraftUnit.s_dicSelect.ContainsKey(sTapName))
				{
					// Selected units are offset by the select view and its parent, and their popup
					// flicks left and right only.
					a = (UnityEngine.Vector3)vTap + this.m_tSelectView.localPosition + this.m_tSelectView.parent.localPosition;
					Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails(Ord.Client.Menu.CCraftUnit.s_dicAll[sTapName], a, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.DISASSEMBLY, Ord.Client.Render.UI.SharePanel.CUnitDetailsFlic.eMOVETYPE.LEFTANDRIGHT);
				}
				else
				{
					if (Ord.Client.Menu.CCraft.s_bDeskScaleDown)
					{
						// Desk taps are halved when scaled down to match the 0.5 desk scale. For
						// example, (200,100) becomes (100,50) before the view and desk positions
						// are added.
						vTap *= 0.5f;
					}
					a = (UnityEngine.Vector3)vTap + this.m_tDeskView.localPosition + this.m_tDesk.localPosition;
					Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails(Ord.Client.Menu.CCraftUnit.s_dicAll[sTapName], a, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.DISASSEMBLY, Ord.Client.Render.UI.SharePanel.CUnitDetailsFlic.eMOVETYPE.ALLDIRECTION);
				}
				break;
			case Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH:
				if (!Ord.Client.Menu.CCraftUnit.s_dicAll.ContainsKey(sTapName))
				{
					return;
				}
				if (Ord.Client.Menu.CCraftUnit.s_dicSelect.ContainsKey(sTapName))
				{
					// In growth mode, selected units are offset by the growth select area. Both
					// branches use an all-direction popup.
					a = (UnityEngine.Vector3)vTap + this.m_cCraftGrowth.SelectArea.localPosition;
				}
				else
				{
					if (Ord.Client.Menu.CCraft.s_bDeskScaleDown)
					{
						vTap *= 0.5f;
					}
					a = (UnityEngine.Vector3)vTap + this.m_tDeskView.localPosition + this.m_tDesk.localPosition;
				}
				Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails(Ord.Client.Menu.CCraftUnit.s_dicAll[sTapName], a, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.GROWTH, Ord.Client.Render.UI.SharePanel.CUnitDetailsFlic.eMOVETYPE.ALLDIRECTION);
				break;
			}
		}

		private void GetCardBaseTex(UnityEngine.Object obj)
		{
			// On null, m_bInitFalse is set and logged. The cast and assignment below still run.
			if (obj == null)
			{
				this.m_bInitFalse = true;
				CLogMan.Log("取得失敗");
			}
			Ord.Client.Menu.CCraft.s_texCardBase = (UnityEngine.Texture2D)obj;
		}

		private void GetMaskMaterial(UnityEngine.Object obj)
		{
			if (obj == null)
			{
				this.m_bInitFalse = true;
				CLogMan.Log("取得失敗");
				return;
			}
			// Substrings are checked in the order Attack, Range, Support, and the first match
			// wins. A name containing none of them is ignored.
			if (obj.name.Contains("Attack"))
			{
				Ord.Client.Menu.CCraft.s_matMaskAttack = (UnityEngine.Material)obj;
			}
			else if (obj.name.Contains("Range"))
			{
				Ord.Client.Menu.CCraft.s_matMaskRange = (UnityEngine.Material)obj;
			}
			else if (obj.name.Contains("Support"))
			{
				Ord.Client.Menu.CCraft.s_matMaskSupport = (UnityEngine.Material)obj;
			}
		}

		private void GetFrameTex(UnityEngine.Object obj)
		{
			if (obj == null)
			{
				this.m_bInitFalse = true;
				CLogMan.Log("取得失敗");
				return;
			}
			// Duplicate names are ignored, so the count grows only with distinct frame names.
			if (!Ord.Client.Menu.CCraft.s_dicTexFrame.ContainsKey(obj.name))
			{
				Ord.Client.Menu.CCraft.s_dicTexFrame.Add(obj.name, (UnityEngine.Texture)obj);
			}
		}

		/// <summary>
		/// Waits each frame until the three mask materials and the card base are set and
		/// s_dicTexFrame holds exactly rarities × types entries. For example, 3 × 4 would need 12.
		/// After 10 seconds it sets m_bInitFalse and stops without setting s_bCraftUnit.
		/// </summary>
		public System.Collections.IEnumerator coWaitBaseMatTex()
		{
			float NowTime = UnityEngine.Time.time;
			bool bTexFrameGet = false;
			int FrameMax = Ord.Client.Menu.CCraft.s_FrameRare.Length * Ord.Client.Menu.CCraft.s_FrameType.Length;
			while (Ord.Client.Menu.CCraft.s_matMaskAttack == null || (Ord.Client.Menu.CCraft.s_matMaskRange == null || (Ord.Client.Menu.CCraft.s_matMaskSupport == null || (Ord.Client.Menu.CCraft.s_texCardBase == null || !bTexFrameGet))))
			{
				if (Ord.Client.Menu.CCraft.s_dicTexFrame.Count == FrameMax)
				{
					bTexFrameGet = true;
				}
				if (UnityEngine.Time.time - NowTime >= 10f)
				{
					CLogMan.Log("時間切れ");
					this.m_bInitFalse = true;
					yield break;
				}
				yield return 0;
			}
			Ord.Client.Menu.CCraft.s_bCraftUnit = true;
			// Picks the start flow by exact section name. Destruction and growth fade in, set both
			// states, lay out the owned units and start the BGM. Any other section only fades in.
			if (Ord.Client.Menu.CMenuMan.Instance.NowSect == "CSect_Craft")
			{
				base.StartCoroutine(this.coGetCraftTreeInfo());
			}
			else if (Ord.Client.Menu.CMenuMan.Instance.NowSect == "CSect_CraftDisassembly")
			{
				this.m_ViewDesk.dragEffect = UIScrollView.DragEffect.Momentum;
				CFadeManager.FadeIn(0.2f, null, null);
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION;
				this.m_eCraftStateBase = Ord.Client.Menu.CCraft.eCRAFTSTATE.DESTRUCTION;
				this.SetPossessionUnit();
				this.PlayBGM();
			}
			else if (Ord.Client.Menu.CMenuMan.Instance.NowSect == "CSect_CraftGrowth")
			{
				this.m_ViewDesk.dragEffect = UIScrollView.DragEffect.Momentum;
				CFadeManager.FadeIn(0.2f, null, null);
				this.m_eCraftState = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH;
				this.m_eCraftStateBase = Ord.Client.Menu.CCraft.eCRAFTSTATE.GROWTH;
				this.SetPossessionUnit();
				this.PlayBGM();
				this.m_cCraftGrowth.DoGrowthOperation();
			}
			else
			{
				CFadeManager.FadeIn(0.2f, null, null);
				yield return new UnityEngine.WaitForSeconds(0.2f);
			}
			yield break;
		}

		/// <summary>
		/// Keeps a most-recent-first list of detail texture names. A name already in the list moves
		/// to index 0 and the entries before it shift back one: [A,B,C] with C gives [C,A,B]. A new
		/// name fills the first null slot without moving to the front: [A,B,C] with D gives
		/// [A,B,C,D].
		/// </summary>
		public static void SetDetailTex(string sTexName)
		{
			for (int i = 0; i < Ord.Client.Menu.CCraft.s_arysDetailsTex.Length; i++)
			{
				if (Ord.Client.Menu.CCraft.s_arysDetailsTex[i] == sTexName)
				{
					if (i != 0)
					{
						string text = Ord.Client.Menu.CCraft.s_arysDetailsTex[i];
						for (int j = i; j > 0; j--)
						{
							Ord.Client.Menu.CCraft.s_arysDetailsTex[j] = Ord.Client.Menu.CCraft.s_arysDetailsTex[j - 1];
						}
						Ord.Client.Menu.CCraft.s_arysDetailsTex[0] = text;
					}
					return;
				}
				if (Ord.Client.Menu.CCraft.s_arysDetailsTex[i] == null)
				{
					Ord.Client.Menu.CCraft.s_arysDetailsTex[i] = sTexName;
					return;
				}
			}
			// When no slot matches and none is empty, the bundle named at index 9 is unloaded.
			// Indexes 0 to 8 shift back one, and the new name goes to index 0.
			CAssetBundleManager.Instance.Unload(Ord.Client.Menu.CCraft.s_arysDetailsTex[9], true);
			for (int k = 9; k > 0; k--)
			{
				Ord.Client.Menu.CCraft.s_arysDetailsTex[k] = Ord.Client.Menu.CCraft.s_arysDetailsTex[k - 1];
			}
			Ord.Client.Menu.CCraft.s_arysDetailsTex[0] = sTexName;
		}

		/// <summary>
		/// Only clears the names; no bundle is unloaded here.
		/// </summary>
		public static void CleanUpDetailTex()
		{
			for (int i = 0; i < Ord.Client.Menu.CCraft.s_arysDetailsTex.Length; i++)
			{
				Ord.Client.Menu.CCraft.s_arysDetailsTex[i] = null;
			}
		}
	}
}
