/*
 * Lets the player flick the unit-details panel to step to a neighbouring unit on the deck-edit,
 * growth or disassembly screen. OnDrag moves the panel with a single touch, and OnDragEnd calls
 * NextUnit unless the move type is NOMOVE. NextUnit gathers the visible units from the static unit
 * dictionaries and picks the nearest one in the flick direction. It then throws the panel off
 * screen with SpringPosition and hands the chosen unit to CUIUnitDetails. If no unit qualifies,
 * the panel springs back to the origin. Start must run before any drag, because it caches the
 * screen transforms that NextUnit uses to place the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.PlayerData;


namespace Ord.Client.Render.UI.SharePanel
{
	public class CUnitDetailsFlic : MonoBehaviour 
	{
		/// <summary>
		/// Sets how OnDrag may move the panel: along x only, along x and y, or not at all; NOMOVE
		/// also stops OnDragEnd from calling NextUnit.
		/// </summary>
		public enum eMOVETYPE
		{
			LEFTANDRIGHT,
			ALLDIRECTION,
			NOMOVE
		}

		public Transform			m_MyTrans;

		/// <summary>
		/// Stays disabled until NextUnit gives it a target, so the panel only animates after a
		/// flick ends.
		/// </summary>
		private SpringPosition		m_cSpringPosition;
		private eMOVETYPE			m_eMoveType;
		private Transform			m_tScrollView;
		private Transform 			m_tGridRoot;
		private Transform			m_tDeckContainer;
		private Transform			m_tTableRoot;
		
		private Transform			m_tGrowSelectArea;
		private Transform 			m_tGrowDeskView;
		private Transform			m_tGrowTable;
		
		private Transform			m_tDisassemblySelectView;
		private Transform 			m_tDisassemblyDeskView;
		private Transform			m_tDisassemblyTable;
		
		/// <summary>
		/// Half-width of the band, in local units, that a candidate on the table must fall within
		/// (straight sectors) or outside of (diagonal sectors) across the flick axis.
		/// </summary>
		private static int SERACHRANGE = 10;
		
		/// <summary>
		/// Snapshot of one candidate: its name and local position, plus its source object.
		/// troopsData is set on the deck-edit screen and craftdata on the craft screens.
		/// </summary>
		private class CSearch
		{
			public string name;
			public Vector3 pos;
			public CDeckEditDragDropItem troopsData;
			public CCraftUnit craftdata;
		}
		
		void Start()
		{
			//自分のTransform
			m_MyTrans = transform;
			// Throws if the GameObject has no SpringPosition, and each GUI path below must exist,
			// or Start fails partway.
			m_cSpringPosition = gameObject.GetComponent<SpringPosition>();
			m_cSpringPosition.enabled = false;
			
			//Unitを一体ずつ動かした時にUnitDetailsを表示する為の位置情報の取得
			//編成画面のUnitを動かした場合
			Transform cDeckEdit = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit").transform;
			m_tDeckContainer = cDeckEdit.FindChild("DeckArea/Obj_DeckContainer");
			m_tScrollView = m_tDeckContainer.FindChild("Obj_ScrollView");
			m_tGridRoot = m_tScrollView.FindChild("Obj_UnitGrid");
			
			m_tTableRoot = cDeckEdit.FindChild("DeckArea/Obj_TableRoot");
			
			//成長画面のUnitを動かした場合
			cDeckEdit = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitGrowth").transform;
			m_tGrowSelectArea = cDeckEdit.FindChild("SelectArea");
			m_tGrowDeskView = cDeckEdit.FindChild("NoSelectArea/NoSelectScrollView");
			m_tGrowTable = m_tGrowDeskView.FindChild("TableSprite");
			
			//解体画面のUnitを動かした場合
			cDeckEdit = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitDisassembly").transform;
			m_tDisassemblySelectView = cDeckEdit.FindChild("SelectArea/SelectScrollView");
			m_tDisassemblyDeskView = cDeckEdit.FindChild("NoSelectArea/NoSelectScrollView");
			m_tDisassemblyTable = m_tDisassemblyDeskView.FindChild("TableSprite");
		}
		
		/// <summary>
		/// Sets the type of the move.
		/// </summary>
		/// <param name="eType">Movetype</param>
		public void SetMoveType(eMOVETYPE eType)
		{
			m_eMoveType = eType;
		}
		
		/// <summary>
		/// スワイプ中の処理
		/// </summary>
		/// <param name="delta">Delta.</param>
		private void OnDrag(Vector2 delta)
		{
			//2本指以上でのドラッグ時は処理を行わない
			if (UICamera.activeTouches.Count >= 2)
			{
				return;
			}
			
			// Converts the touch to world space and copies only x, or x and y, so z stays
			// unchanged.
			Vector2 vWorldPos = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
			Vector3 pos = m_MyTrans.position;
			
			switch(m_eMoveType)
			{
			case eMOVETYPE.NOMOVE:
			{
				break;
			}
			case eMOVETYPE.LEFTANDRIGHT:
			{
				pos.x = vWorldPos.x;
				m_MyTrans.position = pos;
				break;
			}
			case eMOVETYPE.ALLDIRECTION:
			{
				pos.x = vWorldPos.x;
				pos.y = vWorldPos.y;
				m_MyTrans.position = pos;
				break;
			}
			}
		}
		
		/// <summary>
		/// スワイプ終了時の処理
		/// </summary>
		private void OnDragEnd()
		{
			if (m_eMoveType != eMOVETYPE.NOMOVE)
			{
				NextUnit();
			}
		}
		
		/// <summary>
		/// Uintをスワイプ時の移動処理
		/// </summary>
		public void NextUnit()
		{
			// The two checks that follow give the absolute world offset of the panel from the
			// origin.
			float xPos = m_MyTrans.position.x;
			float yPos = m_MyTrans.position.y;
			//絶対値にする
			if (m_MyTrans.position.x < 0) xPos = -xPos;
			if (m_MyTrans.position.y < 0) yPos = -yPos;
			
			
			//もし0.3以下だったらそのまま0に
			if (xPos <= 0.3f && yPos <= 0.3f)
			{
				m_cSpringPosition.target = Vector3.zero;
				m_cSpringPosition.enabled = true;
				return;
			}
			
			float fLenglth = 9999999.0f;
			float fServitude = 0;
			float fLateral = 0;
			// Becomes true when the shown unit sits on a table, which uses the angular search. It
			// stays false for the deck or selected list, which uses the left/right search on x
			// only.
			bool bHold = false;
			
			CUnitDetailsFlic.CSearch test2 = null;
			List<CUnitDetailsFlic.CSearch> testList = new List<CSearch>();
			//現在表示中のユニットの取得
			switch(CUIUnitDetails.Instance.m_eType)
			{
			case CUIUnitDetails.eDETAILSTYPE.TROOPS:
				// fServitude and fLateral hold the local x and y of the unit now shown, the point
				// all candidate distances are measured from.
				fServitude = CDeckEditDragDropItem.s_dtAll[CUIUnitDetails.Instance.m_sDispCardName].m_MyTrans.localPosition.x;
				fLateral = CDeckEditDragDropItem.s_dtAll[CUIUnitDetails.Instance.m_sDispCardName].m_MyTrans.localPosition.y;
				
				if (CDeckEditDragDropItem.s_dtInDeck.ContainsKey(CUIUnitDetails.Instance.m_sDispCardName))
				{
					//開いているユニットがデッキ内のもの
					bHold = false;
					foreach(CDeckEditDragDropItem work in CDeckEditDragDropItem.s_dtInDeck.Values)
					{
						// Deck candidates must be active and have a world x strictly between -1
						// and 1.
						if (work.m_oUnit.activeInHierarchy &&
						    work.m_MyTrans.position.x < 1 &&
						    work.m_MyTrans.position.x > -1)
						{
							//localPosition
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_MyTrans.localPosition;
							test2.troopsData = work;
							testList.Add(test2);
						}
					}
				}
				else
				{
					//開いているユニットがデッキ外のもの
					bHold = true;
					foreach(CDeckEditDragDropItem work in CDeckEditDragDropItem.s_dtOnTable.Values)
					{
						// Table candidates must be active and have a world y strictly between
						// -0.95 and 0.
						if (work.m_oUnit.activeInHierarchy &&
						    work.m_MyTrans.position.y < 0 &&
						    work.m_MyTrans.position.y > -0.95)
						{
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_MyTrans.localPosition;
							test2.troopsData = work;
							testList.Add(test2);
						}
					}
				}
				break;
				
			case CUIUnitDetails.eDETAILSTYPE.DISASSEMBLY:
				fServitude = CCraftUnit.s_dicAll[CUIUnitDetails.Instance.m_sDispCardName].m_Trans.localPosition.x;
				fLateral = CCraftUnit.s_dicAll[CUIUnitDetails.Instance.m_sDispCardName].m_Trans.localPosition.y;
				
				if (CCraftUnit.s_dicNoSelect.ContainsKey(CUIUnitDetails.Instance.m_sDispCardName))
				{
					//現在表示中のユニットが選択テーブル上のもの
					bHold = true;
					foreach(CCraftUnit work in CCraftUnit.s_dicNoSelect.Values)
					{
						if (work.m_Obj.activeInHierarchy &&
						    work.m_Trans.position.y < 0 &&
						    work.m_Trans.position.y > -0.95f)
						{
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_Trans.localPosition;
							test2.craftdata = work;
							testList.Add(test2);
						}
					}
				}
				else
				{
					//現在表示中のユニットがマテリアルのもの
					bHold = false;
					foreach(CCraftUnit work in CCraftUnit.s_dicSelect.Values)
					{
						if (work.m_Obj.activeInHierarchy &&
						    work.m_Trans.position.x < 1 &&
						    work.m_Trans.position.x > -1)
						{
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_Trans.localPosition;
							test2.craftdata = work;
							testList.Add(test2);
						}
					}
				}
				break;
				
			case CUIUnitDetails.eDETAILSTYPE.GROWTH:
				fServitude = CCraftUnit.s_dicAll[CUIUnitDetails.Instance.m_sDispCardName].m_Trans.localPosition.x;
				fLateral = CCraftUnit.s_dicAll[CUIUnitDetails.Instance.m_sDispCardName].m_Trans.localPosition.y;
				
				if (CCraftUnit.s_dicNoSelect.ContainsKey(CUIUnitDetails.Instance.m_sDispCardName))
				{
					//現在表示中のユニットが選択テーブル上のもの
					bHold = true;
					foreach(CCraftUnit work in CCraftUnit.s_dicNoSelect.Values)
					{
						// The growth table allows world y up to 0.6, where the disassembly table
						// stops at 0.
						if (work.m_Obj.activeInHierarchy &&
						    work.m_Trans.position.y < 0.6f &&
						    work.m_Trans.position.y > -0.95f)
						{
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_Trans.localPosition;
							test2.craftdata = work;
							testList.Add(test2);
						}
					}
				}
				else
				{
					//現在表示中のユニットがマテリアルのもの
					bHold = false;
					foreach(CCraftUnit work in CCraftUnit.s_dicSelect.Values)
					{
						if (work.m_Obj.activeInHierarchy &&
						    work.m_Trans.position.x < 1 &&
						    work.m_Trans.position.x > -1)
						{
							test2 = new CUnitDetailsFlic.CSearch();
							test2.name = work.name;
							test2.pos = work.m_Trans.localPosition;
							test2.craftdata = work;
							testList.Add(test2);
						}
					}
				}
				break;
			}
			
			//比較対象を求める
			test2 = null;
			if (bHold)
			{
				//Unitを移動した情報に合わせた比較対象を求める
				float fArc = Mathf.Atan2(m_MyTrans.position.x, m_MyTrans.position.y) * Mathf.Rad2Deg;
				
				fArc += 22.5f;
				if (fArc < 0) fArc = fArc + 360;
				
				// The cast happens before the division, so this is integer division, giving a
				// sector from 0 to 7.
				int iArcL = (int)fArc / 45;
				
				bool bCross = false;
				bool bFirstCenter = false;
				bool bSecondCenter = false;
				
				float confirm = 9999999.0f;
				
				// Odd sectors are diagonals. bSecondCenter is true for sectors 2–6 and
				// bFirstCenter for sectors 0–4; in the diagonal branch they choose which vertical
				// and horizontal side a candidate must lie on.
				if (iArcL % 2 == 1)
					bCross = true;
				
				if (iArcL >= 2 && iArcL <= 6)
					bSecondCenter = true;
				
				if (iArcL <= 4)
					bFirstCenter = true;
				
				foreach(CUnitDetailsFlic.CSearch work in testList)
				{
					if (!bCross)
					{
						
						// Straight sectors keep candidates strictly on one side of the current
						// unit along one axis and within SERACHRANGE on the other axis. Sector 0
						// keeps lower y, 2 lower x, 4 higher y and 6 higher x.
						switch(iArcL)
						{
						case 0:
							if (fLateral > work.pos.y)
							{
								confirm = fServitude - work.pos.x;
								if (confirm < 0) confirm = -confirm;
								if (confirm >= SERACHRANGE)
								{
									continue;
								}
							}
							else
							{
								continue;
							}
							break;
							
						case 2:
							if (fServitude > work.pos.x)
							{
								confirm = fLateral - work.pos.y;
								if (confirm < 0) confirm = -confirm;
								if (confirm >= SERACHRANGE)
								{
									continue;
								}
							}
							else
							{
								continue;
							}
							break;
							
						case 4:
							if (fLateral < work.pos.y)
							{
								confirm = fServitude - work.pos.x;
								if (confirm < 0) confirm = -confirm;
								if (confirm >= SERACHRANGE)
								{
									continue;
								}
							}
							else
							{
								continue;
							}
							break;
							
						case 6:
							if (fServitude < work.pos.x)
							{
								confirm = fLateral - work.pos.y;
								if (confirm < 0) confirm = -confirm;
								if (confirm >= SERACHRANGE)
								{
									continue;
								}
							}
							else
							{
								continue;
							}
							break;
						}
						
					}
					else
					{
						
						// Diagonal sectors need the candidate to be on the chosen side on both
						// axes, and more than SERACHRANGE away on each. For example, sector 1
						// keeps units with lower y and lower x whose offsets both exceed 10.
						if (bSecondCenter && fLateral < work.pos.y)
						{
							confirm = fServitude - work.pos.x;
							if (confirm < 0) confirm = -confirm;
							if (confirm <= SERACHRANGE)
							{
								continue;
							}
						}
						else if (!bSecondCenter && fLateral > work.pos.y)
						{
							confirm = fServitude - work.pos.x;
							if (confirm < 0) confirm = -confirm;
							if (confirm <= SERACHRANGE)
							{
								continue;
							}
						}
						else
						{
							continue;
						}
						if (bFirstCenter && fServitude > work.pos.x)
						{
							confirm = fLateral - work.pos.y;
							if (confirm < 0) confirm = -confirm;
							if (confirm <= SERACHRANGE)
							{
								continue;
							}
						}
						else if (!bFirstCenter && fServitude < work.pos.x)
						{
							confirm = fLateral - work.pos.y;
							if (confirm < 0) confirm = -confirm;
							if (confirm <= SERACHRANGE)
							{
								continue;
							}
						}
						else
						{
							continue;
						}
					}
					
					// Ranks the surviving candidates by squared distance; the square root is not
					// needed just to compare them. The shown unit is skipped by name, so a flick
					// never reselects it.
					confirm = (fServitude - work.pos.x) * (fServitude - work.pos.x) + 
						(fLateral - work.pos.y) * (fLateral - work.pos.y);
					 
					if (work.name != CUIUnitDetails.Instance.m_sDispCardName && 
					    fLenglth > confirm)
					{
						fLenglth = confirm;
						test2 = work;
					}
				}
			}
			else
			{
				// A flick to the right looks for the nearest unit at or left of the current x;
				// otherwise it looks at or right of it. The distance is the difference in x only.
				if (m_MyTrans.position.x > 0)
				{
					//現在のＰｏｓよりも左側を調べる
					foreach(CUnitDetailsFlic.CSearch work in testList)
					{
						if (work.pos.x > fServitude)continue;
						if (work.name != CUIUnitDetails.Instance.m_sDispCardName && 
						    fLenglth > fServitude - work.pos.x)
						{
							fLenglth = fServitude - work.pos.x;
							test2 = work;
						}
					}
				}
				else
				{
					//現在のＰｏｓよりも右側を調べる
					foreach(CUnitDetailsFlic.CSearch work in testList)
					{
						if (work.pos.x < fServitude)continue;
						if (work.name != CUIUnitDetails.Instance.m_sDispCardName && 
						    fLenglth > work.pos.x - fServitude)
						{
							fLenglth = work.pos.x - fServitude;
							test2 = work;
						}
					}
				}
			}
			
			//表示するユニットがありませんでした
			if (test2 == null)
			{
				// No qualifying unit was found, so the panel returns to the origin and the shown
				// unit stays the same.
				m_cSpringPosition.target = Vector3.zero;
				m_cSpringPosition.enabled = true;
				return;
			}
			
			//移動したUnitを原点に戻していく
			Vector3 conversion = Vector3.Normalize(m_MyTrans.localPosition);
			m_cSpringPosition.target = conversion * (Screen.height + Screen.width);
			m_cSpringPosition.enabled = true;
			
			//矢印の表示
			if (CUIUnitDetails.Instance.m_eType != CUIUnitDetails.eDETAILSTYPE.TROOPS )
			{
				CUIUnitDetails.Instance.ArrowDisp(true,test2.name);
			}
			//UnitDetailsの表示処理
			Vector3 CDcoordinate = Vector3.zero;
			switch (CUIUnitDetails.Instance.m_eType)
			{
			case CUIUnitDetails.eDETAILSTYPE.DISASSEMBLY:
				if (CCraftUnit.s_dicSelect.ContainsKey(test2.name))
				{
					// The selected-list position is offset by the scroll view and its parent to
					// place the details panel beside the unit.
					CDcoordinate = test2.pos + m_tDisassemblySelectView.localPosition + m_tDisassemblySelectView.parent.localPosition;
				}
				else
				{
					if(CCraft.s_bDeskScaleDown)
					{
						// On a scaled-down desk the candidate's local position is halved before
						// the view and table offsets are added. This only changes the local
						// snapshot, not the unit itself.
						test2.pos *= 0.5f;
					}
					CDcoordinate = test2.pos + m_tDisassemblyDeskView.localPosition + m_tDisassemblyTable.localPosition;
				}
				// Hands over the chosen unit and its screen-space anchor; the current move type is
				// passed through so the new panel keeps the same drag behaviour.
				CUIUnitDetails.Instance.SetUnitDetails(test2.craftdata, CDcoordinate, CUIUnitDetails.Instance.m_eType, m_eMoveType);	
				
				CCraftUnit.SetSelectLight(CCraftUnit.s_dicAll[test2.name].m_spSelect);
				break;
				
			case CUIUnitDetails.eDETAILSTYPE.GROWTH:
				if (CCraftUnit.s_dicSelect.ContainsKey(test2.name))
				{
					CDcoordinate = test2.pos + m_tGrowSelectArea.localPosition;
				}
				else
				{
					if(CCraft.s_bDeskScaleDown)
					{
						test2.pos *= 0.5f;
					}
					CDcoordinate = test2.pos + m_tGrowDeskView.localPosition + m_tGrowTable.localPosition;
				}
				CUIUnitDetails.Instance.SetUnitDetails(test2.craftdata, CDcoordinate, CUIUnitDetails.Instance.m_eType, m_eMoveType);	
				
				CCraftUnit.SetSelectLight(CCraftUnit.s_dicAll[test2.name].m_spSelect);
				break;
				
			case CUIUnitDetails.eDETAILSTYPE.TROOPS:
				if (CDeckEditDragDropItem.s_dtInDeck.ContainsKey(test2.name))
				{
					// A deck unit's position is built up through the scroll view, the grid and the
					// deck container to reach the coordinate space of the details panel.
					CDcoordinate.x = test2.pos.x + m_tScrollView.localPosition.x + m_tGridRoot.localPosition.x + m_tDeckContainer.localPosition.x;
					CDcoordinate.y = test2.pos.y + m_tScrollView.localPosition.y + m_tGridRoot.localPosition.y + m_tDeckContainer.localPosition.y;
				}
				else 
				{
					// The table's zoom state picks the scale. Zoomed-in positions are used as-is,
					// and zoomed-out ones are halved, the same way the craft screens handle a
					// scaled-down desk.
					if(CDeckEdit.s_bZoomDesk)
					{
						CDcoordinate.x = m_tTableRoot.localPosition.x + test2.pos.x;
						CDcoordinate.y = m_tTableRoot.localPosition.y + test2.pos.y;
					}
					else
					{
						CDcoordinate.x = m_tTableRoot.localPosition.x + test2.pos.x * 0.5f;
						CDcoordinate.y = m_tTableRoot.localPosition.y + test2.pos.y * 0.5f;
					}
				}
				CUIUnitDetails.Instance.SetUnitDetails(test2.troopsData, CDcoordinate, CUIUnitDetails.Instance.m_eType, m_eMoveType);	
				
				//カード選択中の明るくする
				CDeckEditDragDropItem.s_dtAll[test2.name].m_UnitStatus.SelectShineDisp();
				break;
			}
		}
	}
}
