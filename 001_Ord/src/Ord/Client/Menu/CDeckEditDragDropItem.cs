/*
 * Lets the player move unit cards between a table grid and a deck grid by drag and drop on a
 * deck-editing screen. Static dictionaries keyed by GameObject name record every spawned card, the
 * cards in the deck and the cards on the table, and static fields hold the single card being
 * dragged. A drag runs through OnPress, OnDrag and OnDragDropStart, which takes the card out of
 * its dictionary and enlarges it. OnDragDropRelease then either bounces the card back, snaps it
 * into a table cell through AlignmentDeskUnit, or inserts it into the deck under a per-ID copy
 * limit and a deck size cap. DragEndAfter re-registers the card and resets its depth and grids.
 * Table cell occupancy is cached in s_aryTransDeskUnit, and CoBackSpringPosition drives the
 * spring-back animations.
 */
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Ord.Client.Menu {
	public class CDeckEditDragDropItem : UIDragDropItem {

		/// <summary>
		/// Keyed by the card GameObject's name. OnSpawned adds to it with Dictionary.Add, so a
		/// second card with the same name throws. DespawnAllItem clears it.
		/// </summary>
		public static Dictionary<string, CDeckEditDragDropItem>	s_dtAll			= new Dictionary<string, CDeckEditDragDropItem>();		// 全キャラ情報
		/// <summary>
		/// A dragged card is taken out of this dictionary or s_dtOnTable in OnDragDropStart.
		/// DragEndAfter puts it back into one of them, so during a drag it is in neither.
		/// </summary>
		public static Dictionary<string, CDeckEditDragDropItem>	s_dtInDeck		= new Dictionary<string, CDeckEditDragDropItem>();		// デッキ内のキャラ情報
		public static Dictionary<string, CDeckEditDragDropItem>	s_dtOnTable		= new Dictionary<string, CDeckEditDragDropItem>();		// 机上のキャラ情報

		/// <summary>
		/// Only one card can be held at a time. Most input handlers return at once when this refers
		/// to another card.
		/// </summary>
		public static CDeckEditDragDropItem	s_cGrabbed			= null;									// 現在ドラッグ中のキャラ
		/// <summary>
		/// Local position at press time. On release it is compared with the current position to
		/// tell a tap, which opens the details view, from a drag.
		/// </summary>
		public static Vector3				s_vPressPos			= Vector3.zero;							// どの場所から机へドラッグしているか
		public static CDeckEdit				s_cDeckEdit			= null;									// CDeckEditクラス

		/// <summary>
		/// Set in OnDragStart and cleared on every release in OnPress. It blocks the tap test and
		/// lets OnDragEnd reach the base class.
		/// </summary>
		public static bool					s_bDrag					= false;						// どこかでドラッグ判定があってるか
		/// <summary>
		/// Set at the end of OnDragDropStart and cleared when OnDragDropRelease runs. While it is
		/// set, the next OnPress forces a release with a null surface, which takes the bounce-back
		/// path.
		/// </summary>
		public static bool					s_bCheckReleaseDrag		= false;						// ドラッグキャンセル処理用判定
		/// <summary>
		/// Sum of drag deltas since the last press. OnDrag compares it with DECKREMOVE_VALUE and
		/// DECKSCROLL_VALUE.
		/// </summary>
		public static Vector2				s_vDragMoveValue		= Vector2.zero;					// ドラッグ移動値
		/// <summary>
		/// Becomes true once a deck card's drag passes the removal threshold. OnDragDropStart
		/// refuses deck cards until then.
		/// </summary>
		public static bool					s_bDeckUnitDrag			= false;						// デッキ内ユニット呼び出し判定

		/// <summary>
		/// Set whenever a drop sends the card back instead of placing it. It is read after
		/// AlignmentDeskUnit and in CoCheckOverlap.
		/// </summary>
		private static bool					s_bSpring				= false;						// 固定されたか判定

		private static Transform			s_tDesk					= null;							// 机のトランスフォーム
		private static Transform			s_tDeck					= null;							// デッキのトランスフォーム
		/// <summary>
		/// Looked up once, in DeskUnitReset. Update and CoBackSpringPosition call Reposition on it.
		/// </summary>
		private static CDeckEditGrid		s_cDeckGrid				= null;							// デッキの生成時当たり判定する配置予定Grid
		/// <summary>
		/// Scale of the held card before the 1.3 enlargement. Cards that bounce back or are swapped
		/// in get this scale again.
		/// </summary>
		public static Vector3				s_vGrabbedScale			= Vector3.zero;					// ドラッグ時に大きくするスケール
		public static CDeckEditDragDropItem	s_cBeforeGrabbed		= null;							// ドラッグ前に判定のあったオブジェクト
		private static UIScrollView			s_cScrollViewDeck		= null;							// デッキのスクロールビュー

		/// <summary>
		/// m_iAddDepth at drag start, restored when a drop is cancelled.
		/// </summary>
		public static int					s_iDepth				= 0;							// ドラッグ開始時置いていたDepth
		/// <summary>
		/// DEPTH_INDECK is the depth base for deck cards, and DEPTH_ONTABLE marks and places table
		/// cards far behind them. ONEUNITINDEPTH is the step SetAllDepthOverLap uses to stack one
		/// card above another.
		/// </summary>
		public static int					DEPTH_INDECK			= 100;							// デッキ内の数字増減用定数
		public static int					DEPTH_ONTABLE			= -10000;						// 机上の数字増減用定数
		public static int					ONEUNITINDEPTH			= 5;							// 同じ深度でのDepth増減用定数

		/// <summary>
		/// Set true in DragEndAfter and false on each press. OnDrag ignores movement while it is
		/// true, so a keyboard-ended drag stays ended until the next press.
		/// </summary>
		public static bool					s_bKeyDown				= false;						// キーボードのドラッグ中判定用

		/// <summary>
		/// Table occupancy cache, one slot per cell, indexed by column plus row times the row
		/// width. The row width is TABLELINE_MAX, or TABLELINE_MAX_ENLARGE when
		/// CDeckEdit.s_bZoomDesk is set. Its length is the card count plus
		/// s_iTransDeskUnitComplement.
		/// </summary>
		private static Transform[]			s_aryTransDeskUnit		= null;							// 机上_Trans格納用
		/// <summary>
		/// A deck card leaves the deck only after the accumulated drag reaches this many units
		/// vertically while staying within DECKSCROLL_VALUE horizontally.
		/// </summary>
		private static int					DECKREMOVE_VALUE		= 10;							// デッキからユニットを外す時のマウス移動値
		private static int					DECKSCROLL_VALUE		= 40;							// デッキスクロールビュー時のマウス移動値
		/// <summary>
		/// Spare slots beyond s_dtAll.Count. DeskUnitReset also uses the resulting length to tell
		/// whether a rebuild is needed.
		/// </summary>
		private static int					s_iTransDeskUnitComplement = 50;						// 机のTrans復元時の予備枠

		/// <summary>
		/// Cell emptied by the last AlignmentDeskRemove. DragEndAfter writes a card that springs
		/// back to the table into this cell again.
		/// </summary>
		private static int					s_iRemoveIndex			= 0;							//　机のTrans復元用のIndexを記録

		public	int							m_iNo					= 0;
		/// <summary>
		/// Base added to every widget depth. DEPTH_ONTABLE marks a resting table card, and
		/// DEPTH_ONTABLE - 1 is used while the card is held.
		/// </summary>
		public	int							m_iAddDepth				= 0;							// Depthを加増する値
		/// <summary>
		/// Local position when the drag began, the target of every bounce-back spring.
		/// </summary>
		public	Vector3						m_vDragStartPos			= Vector3.zero;					// ドラッグ開始位置
		public	GameObject					m_oUnit					= null;							// 自身のキャラオブジェクト
		public	bool						m_bIsOverLap			= false;						// 他キャラと当たり判定があるか
		public	CUnitStatusData				m_UnitStatus			= null;							// 暗転や光エフェクトに使用
		public	SpringPosition				m_cSpringPos			= null;							// バネで元の位置に戻すのに使用
		public	bool						m_bView					= false;						// PopUpから見る際に使用
		public	string						m_sViewTarget			= null;							// PopUpのどこから見るか格納
		/// <summary>
		/// True from the start of CoBackSpringPosition until it finishes or the return is
		/// cancelled.
		/// </summary>
		bool						m_bReturnCoroutine		= false;						// 自動戻るコルーチンをおこなっているか
		Coroutine					m_ColSpringPosition		= null;							// ユニットが戻るコルーチン
		/// <summary>
		/// Set in OnDragDropStart from IsInDeckArea. AlignmentDeskUnit uses it to choose between a
		/// deck-to-table swap and a table-to-table swap.
		/// </summary>
		bool						m_bGrabbedDeck			= false;						// どこからドラッグを開始したか
		/// <summary>
		/// Once set, Update waits for this card's spring to stop and then repositions the deck
		/// grid.
		/// </summary>
		public	bool						m_bSelectAreaChange		= false;						// デッキに入った場合の光エフェクト外しタイミング合わせ判定
		/// <summary>
		/// Name of the card treated as the deck's lead. It decides which of two placement sounds
		/// plays and is cleared when that card leaves the deck.
		/// </summary>
		private static string				s_sTopUnit				= string.Empty;					// 先頭キャラ

		/// <summary>
		/// Counter handed out to each card in OnSpawned.
		/// </summary>
		public static int					s_iNo					= 0;

		private static Dictionary<string, int> aas;

		private static Dictionary<string, int> aat;

		// 机上キャラを生成 //
		public static GameObject SpawnOneItem(Vector3 vPos, Transform tParent) {
			GameObject oTarget = CPrefabLoader.Instance.Spawn(
				"UI_DeckEdit_Attack_Unit", vPos, Quaternion.identity, tParent);

			return oTarget;
		}

		/// <summary>
		/// Any eUNIT_TYPE value other than the three listed leaves the prefab name empty, and that
		/// empty name is passed to Spawn as it is.
		/// </summary>
		public static GameObject SpawnOneItem(Vector3 vPos, Transform tParent, eUNIT_TYPE Type) {
			string PrefabName = string.Empty;

			// PrefabのNameを設定
			switch (Type) {
			case eUNIT_TYPE.ATTACKER:		PrefabName = "UI_DeckEdit_Attack_Unit";		break;
			case eUNIT_TYPE.RANGE:		PrefabName = "UI_DeckEdit_Range_Unit";		break;
			case eUNIT_TYPE.SUPPORT:	PrefabName = "UI_DeckEdit_Support_Unit";	break;
			}

			// Prefabを生成 //
			GameObject oTarget = CPrefabLoader.Instance.Spawn(PrefabName, vPos, Quaternion.identity, tParent);

			return oTarget;
		}

		// 全てのキャラを消去 //
		public static void DespawnAllItem() {
			foreach (CDeckEditDragDropItem cUnit in s_dtAll.Values) {
				if (cUnit.m_ColSpringPosition != null) {
					cUnit.m_ColSpringPosition = null;
				}

				if (cUnit.m_cSpringPos != null) {
					Destroy(cUnit.m_cSpringPos);
					cUnit.m_cSpringPos = null;
				}

				CPrefabLoader.Instance.Despawn(cUnit.m_oUnit.transform);
			}
			s_dtAll.Clear();
		}

		// デバッグ情報 //
		public static void Information() {
			CDebugText.AddText(string.Format("ALL     {0}", s_dtAll.Count));		// 全キャラ情報
			CDebugText.AddText(string.Format("INDECK  {0}", s_dtInDeck.Count));		// デッキ内のキャラ情報
			CDebugText.AddText(string.Format("ONTABLE {0}", s_dtOnTable.Count));	// 机上のキャラ情報

			if (s_cGrabbed != null && s_cGrabbed.m_oUnit != null) {
				CDebugText.AddText(string.Format("GRABBED {0}", s_cGrabbed.m_oUnit.name));				// 現在ドラッグ中のキャラ
				CDebugText.AddText(string.Format("PARENT  {0}", s_cGrabbed.mParent.name));				// 現在ドラッグ開始していた親トランスフォーム
			}
		}

		public static void DeskUnitCleanUp() {
			if (s_aryTransDeskUnit != null)
				s_aryTransDeskUnit.Initialize();
		}

		// 机へ戻す際に机にユニットがいない場合に使用 //
		private static void AlignmentDeskRemove(Transform Trans) {
			// 机上Trans格納変数の更新 //
			DeskUnitReset();

			// 机上Trans格納変数に入れる箇所計算 //
			int iX = (int)System.Math.Round(Trans.localPosition.x - CTableMoveLimit.s_LeftUpLPos.x - CDeckEdit.DESKSETBASE_X) / CDeckEdit.SORTINTERVAL_X;
			int iY = (int)System.Math.Round(Trans.localPosition.y, 1) / -(int)CDeckEdit.SORTINTERVAL_Y - 1;

			if (iY <= -1) {
				iY = 0;
			}

			// Unlike DeskUnitReset, the column is not clamped to the row width here.
			int iTransIndex;
			if (CDeckEdit.s_bZoomDesk) {
				iTransIndex = iX + (iY * CDeckEdit.TABLELINE_MAX_ENLARGE);
			}
			else {
				iTransIndex = iX + (iY * CDeckEdit.TABLELINE_MAX);
			}

			// 既に机上Trans格納変数に入っているTransの削除 //
			s_aryTransDeskUnit[iTransIndex] = null;

			// 処理の最適化の為机上Trans格納変数Indexを格納 //
			s_iRemoveIndex = iTransIndex;
		}

		/// <summary>
		/// Exposes the transform cached from the inherited UIDragDropItem.mTrans, which OnSpawned
		/// fills.
		/// </summary>
		public Transform m_MyTrans {
			get { return mTrans; }
		}

		// 処理 //
		public void OnDestroy() {
		}

		public void OnEnable() {
			if (!CMenuMan.BootSection()) {
				return;
			}
		}

		public void OnDisable() {
			if (!CMenuMan.BootSection()) {
				return;
			}
		}

		// Spawnされた時の処理 //
		private void OnSpawned() {

			// 自身の情報を記録 //
			m_iNo						= s_iNo;
			s_iNo++;

			m_oUnit						= this.gameObject;
			// Spawned cards stay hidden. In this class, only CoBackSpringPosition makes them
			// active again.
			m_oUnit.SetActive(false);

			m_iAddDepth					= 0;			// 初期化要素

			mTrans						= transform;

			// 特定要素の取得 //
			m_UnitStatus				= this.GetComponent<CUnitStatusData>();		// 加工用ステータス取得コンポーネント

			// 全てのキャラ情報の数を増やす //
			s_dtAll.Add(m_oUnit.name, this);
		}

		private void OnCollisionEnter(Collision collision) {
		}

		// Spawn解除された時の処理 //
		private void OnDespawned() {
			// Only the object reference is cleared here. The card stays in every dictionary.
			if (m_oUnit) {
				m_oUnit = null;
			}
		}
		
		/// <summary>
		/// デッキ内か
		/// </summary>
		private bool IsInDeckArea() {
			if (mGrid == null) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// キャラクターが戻るアニメーションが終わった後の処理
		/// </summary>
		public void CheckSpringCoroutine() {
			if (m_bReturnCoroutine) {
				m_bReturnCoroutine = false;
				SpringPositionNonActive();
			}
		}

		// 机上Transを管理する変数の更新 //
		public static void DeskUnitReset(bool bForce = false) {
			// Trans管理用配列の最大格納数が現在机上にいるユニットの数以下で無い場合リセットする必要性は無い >
			// 但し特定の状況は除く >
			if (bForce == false) {
				if (s_aryTransDeskUnit != null) {
					if (s_aryTransDeskUnit.Length == (s_dtAll.Count + s_iTransDeskUnitComplement)) {
						// リセットしない //
						return;
					}
				}
			}

			// キャラの戻り処理を強制的に止める //
			foreach (CDeckEditDragDropItem cDDItem in s_dtOnTable.Values) {
				// Stopping every spring first snaps each table card to its target, so the cells
				// below are computed from final resting positions rather than positions
				// mid-animation.
				cDDItem.SpringPositionNonActive();
			}

			// Trans配列を最新の状態に更新 //
			s_aryTransDeskUnit = new Transform[s_dtAll.Count + s_iTransDeskUnitComplement];

			// These lookups happen only on the first rebuild. Later code such as OnDragDropStart's
			// scroll-bar update relies on them already being set.
			if (s_tDeck == null) {
				s_tDeck = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/DeckArea/Obj_DeckContainer/Obj_ScrollView/Obj_UnitGrid").transform;
			}
			
			if (s_cDeckGrid == null) {
				s_cDeckGrid = s_tDeck.GetComponent<CDeckEditGrid>();
			}
			if (s_cScrollViewDeck == null) {
				s_cScrollViewDeck = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/DeckArea/Obj_DeckContainer/Obj_ScrollView").GetComponent<UIScrollView>();
			}

			int iX, iY, iTransIndex;

			// 机上にいる数だけループさせる //
			foreach (CDeckEditDragDropItem cDDItem in s_dtOnTable.Values) {

				// キャラが戻る処理が残っていたら強制的に止める //
				cDDItem.SpringPositionNonActive();

				// 机上Trans格納変数に入れる箇所計算 //
				iX = (int)System.Math.Round(cDDItem.mTrans.localPosition.x - CTableMoveLimit.s_LeftUpLPos.x - CDeckEdit.DESKSETBASE_X) / CDeckEdit.SORTINTERVAL_X;
				iY = (int)System.Math.Round(cDDItem.mTrans.localPosition.y, 1) / -(int)CDeckEdit.SORTINTERVAL_Y - 1;
				if (iY <= -1) {
					iY = 0;
				}

				// 拡張机モードによって可視領域を変える //
				if (CDeckEdit.s_bZoomDesk) {
					if (iX >= CDeckEdit.TABLELINE_MAX_ENLARGE) { iX = CDeckEdit.TABLELINE_MAX_ENLARGE - 1; }
					iTransIndex = iX + iY * CDeckEdit.TABLELINE_MAX_ENLARGE;
				}
				else {
					if (iX >= CDeckEdit.TABLELINE_MAX) { iX = CDeckEdit.TABLELINE_MAX - 1; }
					iTransIndex = iX + iY * CDeckEdit.TABLELINE_MAX;
				}
				
				// 机上Trans格納変数に格納 //
				if (s_aryTransDeskUnit[iTransIndex] == null) {
					s_aryTransDeskUnit[iTransIndex] = cDDItem.mTrans;
				}
			}
		}

		/// <summary>
		/// 机上のいる場合の座席の調整
		/// </summary>
		private void AlignmentDeskUnit() {
			// 机上Trans格納変数の更新 //
			DeskUnitReset(true);

			// 自身を調整後の位置を格納 //
			Vector3 vPos = Vector3.zero;

			// 現在机上Trans格納変数に入れる箇所計算 //
			int iX = (int)System.Math.Round(mTrans.localPosition.x - CTableMoveLimit.s_LeftUpLPos.x - CDeckEdit.DESKSETBASE_X) / CDeckEdit.SORTINTERVAL_X;
			// This gives the cell at or above and to the left of the drop point. The two
			// comparisons below move it right or down when the next cell's reference line is
			// closer.
			int iY = (int)System.Math.Round(mTrans.localPosition.y, 1) / -(int)CDeckEdit.SORTINTERVAL_Y - 1;

			if (iY <= -1) {
				iY = 0;
			}

			int iBaseTransIndex;
			float fX, fY;
			if (CDeckEdit.s_bZoomDesk) {
				iBaseTransIndex = iX + (iY * CDeckEdit.TABLELINE_MAX_ENLARGE);

				// 横座表の設定 //
				if (iX != CDeckEdit.TABLELINE_MAX_ENLARGE - 1) {
					// fX is the distance to this column's line and fY the distance to the next
					// one. For example, a drop 0.7 intervals past column 2 gives fX 0.7 and fY
					// 0.3, so the card moves to column 3. The rightmost column never advances.
					fX = CTableMoveLimit.s_LeftUpLPos.x + (iX * CDeckEdit.SORTINTERVAL_X) + CDeckEdit.DESKSETBASE_X - mTrans.localPosition.x;
					fY = CTableMoveLimit.s_LeftUpLPos.x + ((iX + 1) * CDeckEdit.SORTINTERVAL_X) + CDeckEdit.DESKSETBASE_X - mTrans.localPosition.x;
					if (fX < 0) { fX = -fX; }
					if (fY < 0) { fY = -fY; }

					if (fX > fY) {
						iBaseTransIndex++;
						iX++;
					}
				}

				// 縦座表の設定 //
				fX = CTableMoveLimit.s_LeftUpLPos.y - ((iY + 1) * CDeckEdit.SORTINTERVAL_Y) - mTrans.localPosition.y;
				fY = CTableMoveLimit.s_LeftUpLPos.y - ((iY + 2) * CDeckEdit.SORTINTERVAL_Y) - mTrans.localPosition.y;
				if (fX < 0) { fX = -fX; }
				if (fY < 0) { fY = -fY; }

				if (fX > fY) {
					iBaseTransIndex = iBaseTransIndex + CDeckEdit.TABLELINE_MAX_ENLARGE;
					iY++;
				}
			}
			else {
				iBaseTransIndex = iX + (iY * CDeckEdit.TABLELINE_MAX);

				// 横座表の設定 //
				if (iX != CDeckEdit.TABLELINE_MAX - 1) {
					fX = CTableMoveLimit.s_LeftUpLPos.x + (iX * CDeckEdit.SORTINTERVAL_X) + CDeckEdit.DESKSETBASE_X - mTrans.localPosition.x;
					fY = CTableMoveLimit.s_LeftUpLPos.x + ((iX + 1) * CDeckEdit.SORTINTERVAL_X) + CDeckEdit.DESKSETBASE_X - mTrans.localPosition.x;
					if (fX < 0) { fX = -fX; }
					if (fY < 0) { fY = -fY; }

					if (fX > fY) {
						iBaseTransIndex = iBaseTransIndex + 1;
						iX++;
					}
				}

				// 縦座表の設定 //
				fX = CTableMoveLimit.s_LeftUpLPos.y - ((iY + 1) * CDeckEdit.SORTINTERVAL_Y) - mTrans.localPosition.y;
				fY = CTableMoveLimit.s_LeftUpLPos.y - ((iY + 2) * CDeckEdit.SORTINTERVAL_Y) - mTrans.localPosition.y;
				if (fX < 0) { fX = -fX; }
				if (fY < 0) { fY = -fY; }

				if (fX > fY) {
					iBaseTransIndex = iBaseTransIndex + CDeckEdit.TABLELINE_MAX;
					iY++;
				}
			}
		
			// 机上にいる場合の設定 //
			if (s_aryTransDeskUnit[iBaseTransIndex] == null) {
				//横5縦4の机形状_机上にいる場合の設定
				vPos.z = -20f;
				vPos.x = (CTableMoveLimit.s_LeftUpLPos.x + (iX * CDeckEdit.SORTINTERVAL_X)) + CDeckEdit.DESKSETBASE_X;
				vPos.y = CTableMoveLimit.s_LeftUpLPos.y - ((iY + 1) * CDeckEdit.SORTINTERVAL_Y);

				SpringPositionNonActive();
				m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(vPos));
				s_aryTransDeskUnit[iBaseTransIndex] = mTrans;
			}
			else {
				Transform cTarget = s_aryTransDeskUnit[iBaseTransIndex];
				CDeckEditDragDropItem cDDItem = cTarget.GetComponent<CDeckEditDragDropItem>();

				// デッキからきたキャラ //
				if (m_bGrabbedDeck) {
					// 机上にいたキャラを戻た場所に戻す //
					bool _b3rdUW = false;
					int _iMaxSetNumber = 0;
					bool _bIsSetReturn = false;

					if (cDDItem.m_UnitStatus.m_b3rdPossible) {
						_b3rdUW = true;
						_iMaxSetNumber = 3;
					}
					else {
						_b3rdUW = false;
						_iMaxSetNumber = 2;
					}

					int _count = 0;
					foreach (CDeckEditDragDropItem _cItem in s_dtInDeck.Values) {
						if (_cItem.m_UnitStatus.m_UnitData.masterdata.ID == cDDItem.m_UnitStatus.m_UnitData.masterdata.ID) {
							_count++;

							if(_count >= _iMaxSetNumber) {
								_bIsSetReturn = true;
							}
						}
					}


					// The exchange is refused when the deck already holds the limit of the
					// occupant's ID and the occupant has a different ID from the dragged card. A
					// same-ID exchange leaves the count unchanged, so it is allowed.
					if (_bIsSetReturn == true && (cDDItem.m_UnitStatus.m_UnitData.masterdata.ID != this.m_UnitStatus.m_UnitData.masterdata.ID)) {

						// 引き戻し処理 //
						mTrans.parent = mParent;
						// The dragged card was removed from s_dtInDeck in OnDragDropStart, so this
						// Add re-registers it. DragEndAfter checks ContainsKey and does not add it
						// twice.
						s_dtInDeck.Add(this.name, this);
						NGUITools.MarkParentAsChanged(m_oUnit);

						SpringPositionNonActive();
						// The return spring starts from the occupant's world position, so the card
						// visibly flies back from the cell it was refused.
						m_MyTrans.position = cDDItem.m_MyTrans.position;
						m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(m_vDragStartPos));

						mTrans.localScale = s_vGrabbedScale;

						s_cDeckEdit.NoEntryTroopsWarning(_b3rdUW);
						s_bSpring = true;
					}
					else {
						// 既に存在するキャラを指定した場所に移動させる //
						SpringPositionNonActive();
						// Exchange: the dragged card springs to the occupant's cell. The occupant
						// is reparented into the deck grid with deck depth and the deck scroll
						// view, and it springs to the dragged card's old deck position.
						m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(s_aryTransDeskUnit[iBaseTransIndex].localPosition));

						cDDItem.m_UnitStatus.StatusDisp(true);

						cDDItem.mParent = s_tDeck;
						cDDItem.mTrans.parent = s_tDeck;

						cDDItem.mTrans.localScale = s_vGrabbedScale;

						s_dtOnTable.Remove(cDDItem.name);
						s_dtInDeck.Add(cDDItem.name, cDDItem);
						NGUITools.MarkParentAsChanged(cDDItem.m_oUnit);

						// 最後に机からまでドラッグしていったキャラを机へ移動 //
						Vector3 vCharPos = m_vDragStartPos;
						vCharPos.z = 0;
						vCharPos.x = vCharPos.x - 5f;
						cDDItem.mDragScrollView.scrollView = s_cScrollViewDeck;
						cDDItem.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_INDECK + 100);
						cDDItem.SpringPositionNonActive();
						cDDItem.m_ColSpringPosition = StartCoroutine(cDDItem.CoBackSpringPosition(vCharPos));

						s_aryTransDeskUnit[iBaseTransIndex] = mTrans;

						//セーブボタン
						s_cDeckEdit.SaveButtonActive(true);

						//SEを追加
						if (m_vDragStartPos.x == 0 || s_sTopUnit == this.name) {
							CSoundMan.Play("SE_m_0004");		//優秀
							s_sTopUnit = cDDItem.name;
						}
						else {
							CSoundMan.Play("SE_m_0002");		//良好
						}
						MUnitVoiceMasterData _unitVoice;
						MUnitVoiceMaster.Instance.TryGetMasterData(cDDItem.m_UnitStatus.m_UnitData.skindata.Id_from_unit_status, out _unitVoice);
						CSoundMan.Play(_unitVoice.Cue_id_1);

						// Lets Update reposition the deck grid once the occupant's spring has
						// finished.
						cDDItem.m_bSelectAreaChange = true;
					}

				}
				// 机上からきたキャラ //
				else {
					// 机上の思い通りのキャラ位置が被ったものを生成 //
					SpringPositionNonActive();
					m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(s_aryTransDeskUnit[iBaseTransIndex].localPosition));

					// 机上の従来の場所に戻す処理 //
					cDDItem.SpringPositionNonActive();
					cDDItem.m_ColSpringPosition = StartCoroutine(cDDItem.CoBackSpringPosition(m_vDragStartPos));
					s_aryTransDeskUnit[iBaseTransIndex] = mTrans;
				}
			}
		}

		/// <summary>
		/// キャラクターが戻るアニメーションをやめる処理
		/// </summary>
		public void SpringPositionNonActive() {
			// SpringPosition用InstanceIDが指定されていた場合
			if (m_ColSpringPosition != null) {
				// デッキにあったものか , 机上にあったものかによって場所を変えて調整し元の位置まで戻す
				if (s_dtInDeck.ContainsKey(this.name))
					SetAllDepthInit(DEPTH_INDECK);
				else
					SetAllDepthInit(DEPTH_ONTABLE) ;

				m_ColSpringPosition = null;
			}
									   
			// SpringPosition用プロパティが設定されていなかった場合
			if (m_cSpringPos == null) {
				if (this.GetComponent<SpringPosition>()) {
					m_cSpringPos = GetComponent<SpringPosition>();

					if (m_cSpringPos.enabled) {
						m_cSpringPos.enabled = false;
						transform.localPosition = m_cSpringPos.target;
					}
				}
				return;
			}

			if (m_cSpringPos.enabled) {
				m_cSpringPos.enabled = false;
				transform.localPosition = m_cSpringPos.target;
			}
		}

		// 深度の計算のみ //
		private void SetAllDepthBase(int setDepth) {
			// キャラの深度を調整 //
			UIWidget[] UIWidgets;
			UIWidgets = transform.GetComponentsInChildren<UIWidget>(true);

			// 深度の計算をする為にループ
			if (0 < UIWidgets.Length) {
				// 名前が見えるように表示深度を調整
				for (int i = 0; i < UIWidgets.Length; i++) {
					switch (UIWidgets[i].name) {
					case "Sprite":
						// A resting table card is one that does not overlap, is not in the deck
						// and has m_iAddDepth equal to DEPTH_ONTABLE. For such a card the sprite
						// and illustration are pushed to -15000 minus the texture-based depth,
						// with the sprite one step below the illustration.
						if (m_bIsOverLap || s_dtInDeck.ContainsKey(this.name) || m_iAddDepth != DEPTH_ONTABLE) {
							UIWidgets[i].depth = 0 + setDepth;
						}
						else {
							UIWidgets[i].depth = -15000 - m_UnitStatus.GetTextureNameDepth() - 1;
						}
						break;
					case "Unit_Illust":
						if (m_bIsOverLap || s_dtInDeck.ContainsKey(this.name) || m_iAddDepth != DEPTH_ONTABLE) {
							UIWidgets[i].depth = 1 + setDepth;
						}
						else {
							UIWidgets[i].depth = -15000 - m_UnitStatus.GetTextureNameDepth();
						}
						break;
					case "Frame":
						UIWidgets[i].depth = 2 + setDepth;
						break;
					case "Label":
						UIWidgets[i].depth = 4 + setDepth;
						break;
					default:
						UIWidgets[i].depth = 3 + setDepth;
						break;
					}
				}
			}
		}

		// 深度の初期設定 //
		public void SetAllDepthInit(int setDepth) {
			m_iAddDepth = setDepth;
		
			SetAllDepthBase(m_iAddDepth);
		}

		// 深度のドラッグ中の設定 //
		public void SetAllDepthGrabbed() {
			m_bIsOverLap = false;

			// キャラの深度を調整 //
			UIWidget[] UIWidgets;
			UIWidgets = transform.GetComponentsInChildren<UIWidget>(true);


			// 深度の計算をする為にループ
			if (0 < UIWidgets.Length) {
				// 名前が見えるように表示深度を調整
				for (int i = 0; i < UIWidgets.Length; i++) {
					switch (UIWidgets[i].name) {
					case "Sprite":
						UIWidgets[i].depth = 0;
						break;
					case "Unit_Illust":
						UIWidgets[i].depth = 1;
						break;
					case "Frame":
						UIWidgets[i].depth = 2;
						break;
					case "Label":
						UIWidgets[i].depth = 4;
						break;
					default:
						UIWidgets[i].depth = 3;
						break;
					}
				}
			}
		}

		// 深度の表示設定 //
		public void SetAllDepthDisp() {
			SetAllDepthBase(m_iAddDepth);
		}

		// 深度の加増を独自に設定 //
		public void SetAllDepthOverLap(CDeckEditDragDropItem item) {
			if (m_iAddDepth <= item.m_iAddDepth) {
				m_iAddDepth = item.m_iAddDepth + ONEUNITINDEPTH;
			}

			SetAllDepthBase(m_iAddDepth);
		}

		// デッキから机へ移動する際の引数無し関数の作成 //
		public void SetDeskFromDeck(Vector3 SetPosition, Transform deskRoot) {
			mTrans.parent = deskRoot;
			mParent = mTrans.parent;
			transform.localPosition = SetPosition;
			transform.localScale = Vector3.one;
			m_iAddDepth = DEPTH_ONTABLE;
			SetAllDepthDisp();
			NGUITools.MarkParentAsChanged(this.gameObject);

			if (s_dtOnTable.ContainsKey(this.name) == false) {
				s_dtOnTable.Add(this.name, this);
			}
		}

		// 処理 //
		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
			
			// デッキに入った場合の光エフェクト外しタイミング合わせ用
			if (m_bSelectAreaChange) {
				// The deck grid is repositioned only after the spring is gone or stopped, so the
				// grid does not fight a card that is still moving.
				if (m_cSpringPos == null || m_cSpringPos.enabled == false) {
					if (s_cDeckGrid != null) {
						s_cDeckGrid.Reposition();
					}
					m_bSelectAreaChange = false;
				}
			}
		}

		// タッチすると実行される関数 //
		protected override void OnPress(bool isPressed) {
			if (s_cGrabbed != null && s_cGrabbed != this) {
				return;
			}

			s_bKeyDown = false;
			base.OnPress(isPressed);

			if (s_bCheckReleaseDrag) {
				OnDragDropRelease(null);
			}
						
			// ドラッグ中でなくreleaseしたら実行 //
			if (isPressed == false) {
				// 全ユニット当たり判定を戻す //
				foreach (CDeckEditDragDropItem _cDDItem in s_dtAll.Values) {
					if (_cDDItem.mCollider != null) {
						_cDDItem.mCollider.enabled = true;
					}
				}
				
				// ドラッグ終了しステータスウインドウを出現させる //
				if (s_vPressPos == this.transform.localPosition && s_bDrag == false && CDeckEdit.m_bActionFlg == false
					&& RealTime.time - mDragStartTime <= 0.2f) {
					// ステータス表示 //
					s_cDeckEdit.DetailsDisp(this.name, true);
				}
				s_bDrag = false;
			}
			else {
				// ドラッグ中//
				
				// キャラの位置が被ったときに当たり判定がかぶってしまって反応が悪いのでプレス中は無効にする //
				foreach (CDeckEditDragDropItem _cDDItem in s_dtAll.Values) {
					if (_cDDItem.name != this.name) {
						if (_cDDItem.mCollider != null) {
							_cDDItem.mCollider.enabled = false;
						}
					}
				}


				// ドラッグ開始時の準備をおこない深度変更 //
				m_UnitStatus.SelectShineDisp();
				SetAllDepthDisp();

				// キーボードのドラッグでドラッグ終了をおこなった際の為ドラッグ開始時のMax値の変更(テンキー側での初期化が必須)
				s_bDeckUnitDrag = false;
				s_vDragMoveValue = new Vector2(0, 0);
				// Resets the drag accumulator and stores the press position for the tap test on
				// release.
				s_vPressPos = this.transform.localPosition;
			}
		}

		// ドラッグ開始時に呼ばれる関数 //
		protected override void OnDragStart() {
			// View mode and presses while another card is held never start a drag.
			if (s_cGrabbed != null || m_bView) {
				return;
			}

			base.OnDragStart();
			s_bDrag = true;
		}

		// ドラッグで動いている時に呼ばれる関数 //
		protected override void OnDrag(Vector2 delta) {
			if (s_bKeyDown) {
				return;
			}

			// Deltas are summed from the press. A deck card turns into a table drag once |y|
			// reaches 10 with |x| at most 40. For example, a sum of (5, -12) starts the drag,
			// while (50, -12) does not.
			s_vDragMoveValue += delta;

			// デッキにいるかいないかの判定 //
			if (s_dtInDeck.ContainsKey(this.name) && s_bDeckUnitDrag == false) {
				// デッキ内でマウスムーブが初始値より小さかったら（prebaseは内部で判定しない）

				if (Mathf.Abs(s_vDragMoveValue.y) >= DECKREMOVE_VALUE &&
					Mathf.Abs(s_vDragMoveValue.x) <=DECKSCROLL_VALUE) {
					// デッキ内からテーブル移動に切り換え //
					s_bDeckUnitDrag = true;
					OnDragDropStart();
				}
			}
			else {
				// 机からのドラッグ二回目以降バグ対策 //
				if (s_cGrabbed == null) {
					// A table card starts its drag on the first movement if nothing is held. After
					// that, only the held card follows the pointer.
					OnDragDropStart();
				}

				// 自身がドラッグ中でなかったらリターン //
				if (s_cGrabbed != this) {
					return;
				}

				 //ドラッグ中に移動するように設定 //
				Vector2 vec = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);

				Vector3 vec3;
				vec3.x = vec.x;
				vec3.y = vec.y;
				vec3.z = 0.0f;
				transform.position = vec3;
			}
		}

		// ドラッグ終了時に呼ばれる関数 //
		protected override void OnDragEnd() {
			// 特定の条件下でのドラッグ終了抑制 //
			if (s_cGrabbed != this || m_bView) {
				return;
			}

			if (s_bDrag == false) {
				return;
			}

			base.OnDragEnd();
		}

		// ドラッグ開始時に呼ばれる関数 //
		protected override void OnDragDropStart() {
			// 一人のユニットを複数回ドラッグしていた時処理強制リターン //
			if (s_cGrabbed != null || m_bView) {
				return;
			}

			// ドラッグ中にドラッグ開始判定 > 表示の為DepthやScaleは変更してOK //
			if (CDeckEdit.m_bActionFlg) {
				return;
			}

			if (s_dtInDeck.ContainsKey(this.name)) {
				if (s_bDeckUnitDrag == false) {
					return;
				}
			}
			else {
				// 机と机の間などno_dragの部分でミスが無いか確認必須 //
				SpringPositionNonActive();

				AlignmentDeskRemove(mTrans);
			}

			// 机を動かないように設定 //
			CTableMoveLimit.SetTableAct(false);

			// デッキ表示を拡張_ドロップ判定の改善 //
			CDeckEdit.s_GridCollider.enabled = true;

			m_UnitStatus.StatusDisp(true);

			// Any return still in progress is stopped, so the new drag starts from where the card
			// is now.
			if(m_bReturnCoroutine) {
				//dragを変えた時に強制的に戻る処理を止める
				if (m_cSpringPos != null) {
					m_cSpringPos.enabled = false;
				}

				SpringPositionNonActive();
				m_bReturnCoroutine = false;
			}

			// ユニットのドラッグ中用設定 //
			s_cGrabbed = this;
			// The depth before the drag is kept for cancellation. The held card then uses the
			// plain grabbed layering with m_iAddDepth set to DEPTH_ONTABLE - 1.
			s_iDepth = m_iAddDepth;
			s_bSpring = false;
			SetAllDepthGrabbed();
			m_iAddDepth = DEPTH_ONTABLE - 1;
			s_vGrabbedScale = transform.localScale;
			// The card grows to 1.3 times its size. Table cards are also divided by the table
			// scale, so with scale 1 and s_fTableScale 0.5 the result is 2.6.
			if (s_dtInDeck.ContainsKey(this.name) == false) {
				s_cGrabbed.mTrans.localScale = s_cGrabbed.mTrans.localScale * 1.3f / CTableMoveLimit.s_fTableScale;
			}
			else {
				s_cGrabbed.mTrans.localScale = s_cGrabbed.mTrans.localScale * 1.3f;
			}
			// Taken before the base call, in the original parent's local space. Bounce-backs use
			// this position after reparenting the card to mParent.
			m_vDragStartPos = mTrans.localPosition;

			base.OnDragDropStart();
			
			// デッキ内か判定 //
			if (IsInDeckArea()) {
				m_bGrabbedDeck = true;
				// デッキ内にいたら //
				if (s_dtInDeck.ContainsKey(m_oUnit.name)) {
					//セーブボタン
					s_cDeckEdit.SaveButtonActive(true);
					s_dtInDeck.Remove(m_oUnit.name);

					// まだ船に乗ってなかったら船の有無の確認をする
					s_cDeckEdit.CheckTroopsAreaType();
				}
			}
			else {
				m_bGrabbedDeck = false;
				// 机上にいたら //
				if (s_dtOnTable.ContainsKey(m_oUnit.name)) {
					s_dtOnTable.Remove(m_oUnit.name);
				}
			}

			// デッキのスクロールビューを強制的に調整 //
			s_cScrollViewDeck.UpdateScrollbars();


			// 机上とデッキ内のキャラやに移動時にあまり不安的な成り行きは無いのでドラッグキャンセル用フラグをONに設定し終了 //
			s_bCheckReleaseDrag = true;
		}

		// ドラッグ中に呼ばれる関数 //
		protected override void OnDragDropMove(Vector2 delta) {
			// 一人のユニットを複数回ドラッグしていた時処理強制リターン //
			if (s_cGrabbed != this || m_bView) {
				return;
			}

			base.OnDragDropMove(delta);
		}

		// ドラッグ終了時に呼ばれる関数 //
		protected override void OnDragDropRelease(GameObject surface) {
			// 一人のユニットを複数回ドラッグしていた時処理強制リターン //
			if (s_cGrabbed != this ||
				m_bView) {
				return;
			}

			s_bCheckReleaseDrag = false;

			bool	bUW				= false;
			bool	_b3rd			= false;
			bool	_bIsDeckOver	= false;
			bool	_bAlignMove		= false;
			
			s_cBeforeGrabbed = this;

			// グラブ中の変数を空にする //
			if (s_cGrabbed == this) {
				s_cGrabbed = null;
			}

			// 全ユニット当たり判定を戻す //
			foreach (CDeckEditDragDropItem _cDDItem in s_dtOnTable.Values) {
				if (_cDDItem.mCollider != null) {
					_cDDItem.mCollider.enabled = true;
				}
			}
			if (mCollider != null) {
				mCollider.enabled = true;
			}

			// デッキ続行用コンポーネント //
			CDeckEditDragDropSurface dds = surface ? NGUITools.FindInParents<CDeckEditDragDropSurface>(surface) : null;

			// The table path needs world y at or below 0 and a CDeckEditDragDropSurface among the
			// surface's parents. The card is reparented to that surface before its position is
			// tested.
			if (transform.position.y <= 0 &&
				dds != null) {
				mTrans.parent = dds.transform;
				float _fPos = mTrans.position.x;

				if (_fPos < 0) {
					_fPos = -_fPos;
				}

				// The drop is refused when the card is more than 0.5 world units from x 0, above
				// 0.5 in world y, or within 60 local units of the table's bottom limit.
				if (_fPos > 0.5f || mTrans.position.y > 0.5f ||
					mTrans.localPosition.y - 60 <= CTableMoveLimit.s_RightDownLPos.y) {
					CSoundMan.Play("SE_m_0003");
					s_bSpring = true;
					bUW = true;

					//バネ調整
					if (IsInDeckArea() == false) {
						// 机からデッキ外に出した際。体験版要件 //
						SpringPositionNonActive();
						m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(m_vDragStartPos));
					}
					else {
						mTrans.parent = mParent;
						Vector3 tempSetPos = transform.localPosition;
						tempSetPos.z = 0f;
						m_vDragStartPos.z = 0f;
						if (s_dtInDeck.Count == 0) {
							transform.localPosition = Vector3.zero;
						}
						else {
							transform.localPosition = tempSetPos;
							SpringPositionNonActive();
							m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(m_vDragStartPos));
						}
					}
				}
				else {
					AlignmentDeskUnit();

					// s_bSpring here means AlignmentDeskUnit refused a deck exchange. _bAlignMove
					// then keeps DragEndAfter from repositioning the deck grid.
					if (s_bSpring) {
						_bAlignMove = true;
					}
					
					mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, -20);
					CSoundMan.Play("SE_m_0003");
				}
				mTrans.localScale = Vector3.one;
				// A card that leaves for the table can no longer be the lead card.
				if (s_sTopUnit == this.name) {
					s_sTopUnit = string.Empty;
				}
			}
			// デッキ内部で継続しているとき
			else {
				UIDragDropContainer _uiDragDropContainer = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

				if (_uiDragDropContainer != null) {
					int _count						= 0;

					// デッキ最大数以下 //
					if (s_dtInDeck.Count >= CDeckEdit.TROOPSUNIT_MAX) {
						_bIsDeckOver = true;
					}

					// セット数の設定 //
					int _iMaxSetNumber				= 0;
					if (m_UnitStatus.m_b3rdPossible) {
						_b3rd = true;
						_iMaxSetNumber = 3;
					}
					else {
						_b3rd = false;
						_iMaxSetNumber = 2;
					}

					// セット数の計算 //
					foreach (CDeckEditDragDropItem _cDDItem in s_dtInDeck.Values) {
						if (_cDDItem.m_UnitStatus.m_UnitData.masterdata.ID == m_UnitStatus.m_UnitData.masterdata.ID) {
							_count++;

							if (_count >= _iMaxSetNumber) {
								bUW = true;
							}
						}
					}

					//進行条件
					if (bUW == true && _bIsDeckOver == false) {
						CSoundMan.Play("SE_m_0003");

						// 机からデッキ外に出した際。体験版要件 //
						mTrans.parent = mParent;
						SpringPositionNonActive();
						m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(m_vDragStartPos));
						transform.localScale = s_vGrabbedScale;

						if (s_dtInDeck.Count >= CDeckEdit.TROOPSUNIT_MAX) {
							s_cDeckEdit.TroopsWarningOver();
						}
						else {
							s_cDeckEdit.NoEntryTroopsWarning(_b3rd);
						}
						s_bSpring = true;
						_bAlignMove = true;
					}
					else {
						// Inserts into the container's reparent target, or into the container
						// itself, with y and z at 0 and x no lower than -1. The grid orders the
						// cards afterwards.
						mTrans.parent = _uiDragDropContainer.reparentTarget != null ? _uiDragDropContainer.reparentTarget : _uiDragDropContainer.transform;
						Vector3 pos = mTrans.localPosition;
						if(pos.x <= -1f) {
							pos.x = -1f;
						}
						pos.y = 0;
						pos.z = 0;
						mTrans.localPosition = pos;
						mTrans.localScale = Vector3.one;

						// 指定した場所にユニットが無かったら //
						bool				noPostMove	= true;
						CDeckEditDragDropItem _cDDItem	= null;

						// デッキ最大数を超える //
						if (_bIsDeckOver) {
							// デスクトランス未取得の場合、再取得
							if (s_tDesk == null) {
								s_tDesk = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/DeckArea/Obj_TableRoot").transform;
							}

							// デッキにある最寄りユニットをデスクトップに移動を行う
							// それ以外のユニットデックを移動させない
							float fDiff;
							// Picks the deck card nearest by local x. The large starting value
							// lets the first card always win the first comparison.
							float fMin = 100000000;
							foreach (var _item in s_dtInDeck.Values) {
								fDiff = _item.mTrans.localPosition.x - mTrans.localPosition.x;
								if (fDiff < 0) {
									fDiff = -fDiff;
								}
								if (fMin > fDiff) {
									_cDDItem = _item;
									fMin = fDiff;
								}
							}
							if (_cDDItem != null) {
								// 机への戻す処理 //
								if (bUW &&
									_cDDItem.m_UnitStatus.m_UnitData.masterdata.ID != this.m_UnitStatus.m_UnitData.masterdata.ID) {

									// 机からデッキ外に出した際。体験版要件 //
									CSoundMan.Play("SE_m_0003");

									mTrans.parent = mParent;
									SpringPositionNonActive();
									m_ColSpringPosition = StartCoroutine(CoBackSpringPosition(m_vDragStartPos));
									mTrans.localScale = s_vGrabbedScale;

									s_cDeckEdit.NoEntryTroopsWarning(_b3rd);
									s_bSpring = true;
									_bAlignMove= true;
									noPostMove = false;
								}
								else {
									// Eviction: the nearest card moves to the table root with the
									// pre-drag scale and springs to the dragged card's start
									// position.
									_cDDItem.mParent = s_tDesk;
									_cDDItem.mTrans.parent = s_tDesk;

									_cDDItem.mTrans.localScale = s_vGrabbedScale;

									s_dtInDeck.Remove(_cDDItem.name);
									s_dtOnTable.Add(_cDDItem.name, _cDDItem);
									NGUITools.MarkParentAsChanged(_cDDItem.gameObject);

									_cDDItem.m_ColSpringPosition = StartCoroutine(_cDDItem.CoBackSpringPosition(m_vDragStartPos));

									//セーブボタン
									s_cDeckEdit.SaveButtonActive(true);
								}
							}
						}

						// デッキ最大数を超えていない場合
						if (noPostMove == true) {
							//SE追加
							if ((s_dtInDeck.Count == 0) || (mTrans.localPosition.x <= 0) || (_cDDItem !=null && _cDDItem.name == s_sTopUnit)) {
								s_sTopUnit = this.name;
							
								CSoundMan.Play("SE_m_0004");		//優秀
							}
							else {
								CSoundMan.Play("SE_m_0002");		//良好
							}
							MUnitVoiceMasterData _unitVoice;
							MUnitVoiceMaster.Instance.TryGetMasterData(m_UnitStatus.m_UnitData.skindata.Id_from_unit_status, out _unitVoice);
							CSoundMan.Play(_unitVoice.Cue_id_1);
						}
					}
				}
				// デッキ外の場合 //
				else {
					// No valid target: the card returns to its original parent and scale with its
					// pre-drag depth.
					CSoundMan.Play("SE_m_0003");

					// 机からデッキ外に出した際。体験版要件 //
					mTrans.parent = mParent;
					transform.localScale = s_vGrabbedScale;

					SetAllDepthInit(s_iDepth);
					s_bSpring = true;

					// A table card is given back its starting z and springs to its start position.
					// A deck card is set straight at its start x with y and z at 0, and no spring
					// is used.
					if (IsInDeckArea() == false) {
						Vector3 tempSetPos = mTrans.localPosition;
						tempSetPos.z = m_vDragStartPos.z;
						mTrans.localPosition = tempSetPos;
						SpringPosition.Begin(this.gameObject, m_vDragStartPos, 10f);
					}
					else {
						// デッキ内ではバネは不要
						m_vDragStartPos.z = 0f;
						m_vDragStartPos.y = 0;
						m_MyTrans.localPosition = m_vDragStartPos;
					}
				}
			}

			// bUW tells DragEndAfter whether the card is springing back. _bAlignMove suppresses
			// the deck grid reposition.
			DragEndAfter(bUW, _bAlignMove);
		}

		/// <summary>
		/// Ends a drag from the keyboard the same way as a drop on no target, then always finishes
		/// as a spring-back.
		/// </summary>
		public void KeyDownInDrag() {
			// 机からデッキ外に出した際。体験版要件 //
			CSoundMan.Play("SE_m_0003");

			mTrans.parent = mParent;
			transform.localScale = s_vGrabbedScale;

			SetAllDepthInit(s_iDepth);
			s_bSpring = true;

			if (IsInDeckArea() == false) {
				Vector3 tempSetPos = mTrans.localPosition;
				tempSetPos.z = m_vDragStartPos.z;
				mTrans.localPosition = tempSetPos;
				SpringPosition.Begin(this.gameObject, m_vDragStartPos, 10f);
			}
			else {
				// デッキ内ではバネは不要
				m_vDragStartPos.z = 0f;
				m_vDragStartPos.y = 0;
				m_MyTrans.localPosition = m_vDragStartPos;
			}

			this.DragEndAfter(true);
		}

		/// <summary>
		/// Finishes every drop. It clears the held card and restores colliders. It then takes
		/// mParent, mGrid and mTable from the new parent, registers the card in the deck or table
		/// dictionary, and triggers grid and table repositioning. Finally it fixes depth or returns
		/// the card to its old table cell.
		/// </summary>
		private void DragEndAfter(bool springFlg, bool troopsGridNoReposition = false) {
			s_bKeyDown = true;

			s_cBeforeGrabbed = this;

			if (s_cGrabbed == this) {
				s_cGrabbed = null;
			}

			// 全ユニット当たり判定を戻す //
			foreach (CDeckEditDragDropItem _cDDItem in s_dtOnTable.Values) {
				if (_cDDItem.mCollider != null) {
					_cDDItem.mCollider.enabled = true;
				}
			}
			if (mCollider != null) {
				mCollider.enabled = true;
			}

			// 移動完了後の後処理 //
			mParent = mTrans.parent;
			// mGrid must be refreshed before IsInDeckArea is read just below, since that check
			// only looks at it.
			mGrid	= NGUITools.FindInParents<UIGrid>(mParent);
			mTable	= NGUITools.FindInParents<UITable>(mParent);

			if (IsInDeckArea()) {
				if (s_dtInDeck.ContainsKey(m_oUnit.name) == false) {
					s_dtInDeck.Add(m_oUnit.name, this);
				}
				SetAllDepthInit(DEPTH_INDECK);

				// 要素にデッキが入った場合ボタン切り替え処理
				s_cDeckEdit.CheckTroopsAreaType();
				s_cDeckEdit.SetGraph();

			}
			else {
				if (s_dtOnTable.ContainsKey(m_oUnit.name) == false) {
					s_dtOnTable.Add(m_oUnit.name, this);
				}

				// A table card that was actually placed, not sprung back, has its overlap flag
				// cleared.
				if (springFlg == false) {
					// ドラッグしただけで重なっている判定になってしまう問題の改善 //
					if (s_dtOnTable.ContainsKey(this.name)) {
						m_bIsOverLap = false;
					}
				}
			}

			if (mDragScrollView != null) {
				mDragScrollView.enabled = true;
			}

			NGUITools.MarkParentAsChanged(gameObject);

			if (mTable != null) {
				mTable.repositionNow = true;
			}

			// troopsGridNoReposition keeps the deck grid from re-sorting while a refused card is
			// still springing back into it.
			if (mGrid != null && troopsGridNoReposition == false) {
				mGrid.repositionNow = true;
			}

			// デッキ表示を戻す_ドロップ判定の改善 //切替入口と巻き込まれる所はs_bSpringでOK
			if (CDeckEdit.s_GridCollider.enabled) {
				CDeckEdit.s_GridCollider.enabled = false;
			}

			// 机上にいたら深度を机に合わせる //
			if (s_dtOnTable.ContainsKey(this.name)) {
				// 机上に戻らない場合は深度に積み重ねがないから変更 //
				if (!springFlg) {
					// A placed table card gets plain table depth. A card springing back reclaims
					// the cell emptied when it was picked up.
					SetAllDepthInit(DEPTH_ONTABLE);
				}
				else {
					//Springして戻る時にSet追加
					s_aryTransDeskUnit[s_iRemoveIndex] = mTrans;
				}
			}
		}

		// ドロップが完了した際に戻る処理 //
		public IEnumerator CoBackSpringPosition(Vector3 returnPos) {
			// 船の有無の確認 //
			s_cDeckEdit.CheckTroopsAreaType();

			// 出現の際に表示崩れが発生するのを緩和 //
			m_bReturnCoroutine = true;
			m_bIsOverLap = false;
			m_oUnit.SetActive(true);
			
			// キャラをバネで指定した場所まで「戻す」 //
			SetAllDepthInit(DEPTH_INDECK + 100);
			SpringPosition.Begin(m_oUnit, returnPos, 10);

			// フラグの取得 //
			if (m_cSpringPos == null) {
				// SpringPosition.Begin attaches the component when it is missing, so GetComponent
				// finds it here.
				m_cSpringPos = this.GetComponent<SpringPosition>();
			}

			// バネ処理が終わったら for処理のフラグを立てる //
			while (m_cSpringPos.enabled) {
				yield return 0;
			}
			if (s_dtInDeck.ContainsKey(this.name) == true) {
				SetAllDepthInit(DEPTH_INDECK);

				//整列を行いあまり調整を不要にしておく //
				s_cDeckGrid.Reposition();
			}
			else {
				SetAllDepthInit(DEPTH_ONTABLE);
			}

			// ドラッグ完了解除 //
			m_bReturnCoroutine = false;
			m_ColSpringPosition = null;
		}

		// 処理 //
		IEnumerator CoCheckOverlap() {
			//強制的に呼ばれる
			yield return new WaitForFixedUpdate();
			if (!m_bIsOverLap && !s_bSpring) {
				//机への配置。余計な処理が無い様指示して終了 //
				SetAllDepthInit(DEPTH_ONTABLE);
			}
		}
	}
}
