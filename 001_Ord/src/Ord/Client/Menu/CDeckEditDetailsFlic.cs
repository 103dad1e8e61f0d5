/*
 * Lets the unit details card be dragged and flicked to step to a neighbouring unit. OnDrag moves
 * the card with the pointer. OnDragEnd calls NextUnit, which either springs the card back to the
 * centre or picks a neighbour with NextUnitName and passes it to NextUnitData. On the desk
 * (s_bOnDesk) the neighbour is the nearest table card on the opposite side of the flick; otherwise
 * it is the next deck card by x position. Static fields carry the shown unit's name, the mode
 * flags and the card offset between calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ord.Client.Menu
{
public class CDeckEditDetailsFlic : MonoBehaviour
{
	public static string s_UnitObjName;
	public Transform m_MyTrans;
	
	private string m_strNextUnitObjName;
	private string m_strBeforeUnitObjName;
	
	public static bool s_bStop;
	public static bool s_bOnDesk;
	
	private SpringPosition m_cSpringPosition;
	
	public static CDeckEdit s_cDeckEdit;
	
	public static Vector2 s_vBeforePos;
	public static Vector2 s_vSetPosition;
	public Vector2 m_vDirectionFlic;
	
	
	/// <summary>
	/// Tolerance in local units within which two desk cards count as lined up on one axis.
	/// </summary>
	private static int SERACHRANGE = 20;
	
	public float m_ReturnRange = 100.0f;
	public float m_SearchNoneDetailsRange = 200.0f;
	public float m_SearchNoneUnitRange	= 200.0f;
	
	void Start ()
	{
		m_MyTrans = transform;

		m_cSpringPosition = GetComponent<SpringPosition>();
		m_cSpringPosition.enabled = false;
	}

	void Update ()
	{
	}
	
	void OnPress(bool isPressed) 
	{
	}
	
	void OnDragStart() 
	{
	}

	void OnDrag(Vector2 delta) 
	{
		// Multi-touch drags, and drags while s_bStop is set, leave the card where it is.
		if (UICamera.activeTouches.Count >= 2)
			return;

		if (s_bStop)
			return;
		
		if (s_bOnDesk)
		{
			// On the desk the card follows the pointer on both axes; in the deck view only x
			// changes, so flicks there are horizontal.
			Vector3 vec = (Vector3)UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
			Vector3 localPos = m_MyTrans.position;
			localPos.x = vec.x;
			localPos.y = vec.y;
			m_MyTrans.position = localPos;
		}
		else
		{
			Vector3 vec = (Vector3)UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
			Vector3 localPos = m_MyTrans.position;
			localPos.x = vec.x;
			m_MyTrans.position = localPos;
		}
	}
	
	void OnDragEnd()
	{
		NextUnit();
	}

	public void NextUnit()
	{
		/// 中心からの距離を求める
		float Lenght = Mathf.Sqrt( Mathf.Pow(m_MyTrans.localPosition.x,2) + Mathf.Pow(m_MyTrans.localPosition.y, 2));

		if( Lenght <= m_ReturnRange )
		{
			m_cSpringPosition.target = Vector3.zero;
			m_cSpringPosition.enabled = true;
		}
		else
		{
			m_strBeforeUnitObjName = s_UnitObjName;
			m_strNextUnitObjName = NextUnitName();
			// No neighbour in that direction, so the card springs back to the centre.
			if( m_strNextUnitObjName == null )
			{
				m_cSpringPosition.target = Vector3.zero;
				m_cSpringPosition.enabled = true;
				return;
			}
			
			Vector3 move = Vector3.Normalize(m_MyTrans.localPosition);
			// The target lies Screen.height + Screen.width units out along the drag direction.
			m_cSpringPosition.target = move * (Screen.height + Screen.width);
			m_cSpringPosition.enabled = true;
			
			m_vDirectionFlic.x = m_MyTrans.localPosition.x;
			m_vDirectionFlic.y = m_MyTrans.localPosition.y;
			
			NextUnitData();
		}
	}

	/// <summary>
	/// 次のユニット名取得
	/// </summary>
	/// <returns>The unit name.</returns>
	private string NextUnitName()
	{
		string retName = null;
		
		int myNo = 0;
		int nowCnt = 0;
		if (s_bOnDesk)
		{
			
			/// <summary>
			/// 机上の全てのユニットの中から、指定方向にあるユニットを割り出す
			/// </summary>
			float DistanceX;
			float DistanceY;

			float distance = 100000000;
			string name = string.Empty;
			
			/// 方向ごとのコスト範囲を出す。
			/// 角度が負の場合は＋360を行う。
			float radian = Mathf.Atan2(transform.position.x, transform.position.y) * 180 / Mathf.PI;
			radian += 22.5f;	// 45/2
			if (radian < 0.0f)
				radian += 360f;
			int Dir = (int)radian / 45;
			
			// Position of the unit now shown; s_UnitObjName must be a key of s_dtOnTable.
			DistanceX = CDeckEditDragDropItem.s_dtOnTable[s_UnitObjName].m_MyTrans.localPosition.x;
			DistanceY = CDeckEditDragDropItem.s_dtOnTable[s_UnitObjName].m_MyTrans.localPosition.y;

			bool DistanceOn = false;
			bool DistanceHeight = false;
			bool DistanceWidth = false;

			// In the diagonal flags, DistanceHeight is set for sectors 3 and 5 and DistanceWidth
			// for sectors 1 and 3.
			float distanceOnWork = 9999999;

			/// 斜め方向が含まれていたら
			if (Dir%2 == 1)
				DistanceOn = true;
  			/// 上方向が含まれていたら
			if (Dir >= 2 && Dir <= 6)
				DistanceHeight = true;
			/// 右方向が含まれていたら
			if (Dir <= 4)
				DistanceWidth = true;



			/// 全てのカードを見回る
			foreach( var item in CDeckEditDragDropItem.s_dtOnTable.Values )
			{
				// Only active cards whose world y is below 0 are candidates.
				if( !item.m_oUnit.activeInHierarchy )
					continue;
				
				if (item.m_MyTrans.position.y >= 0.0f)
					continue;

				/// 端っこの場合は解除
				if( !DistanceOn )
				{
					// A straight flick takes cards on the opposite side within SERACHRANGE on the
					// other axis: sector 0 needs a lower card, 2 one further left, 4 a higher one
					// and 6 one further right.
					switch (Dir)
					{
						// Up
						case 0:
							/// 対象のカードより上位置かのチェック
							if( DistanceY > item.m_MyTrans.localPosition.y )
							{
								distanceOnWork = DistanceX - item.m_MyTrans.localPosition.x;
								if( distanceOnWork < 0 )
									distanceOnWork = -distanceOnWork;
								
/*X軸上で同じ値の範囲を検索*/									if( distanceOnWork >= SERACHRANGE )
					
								continue;
							}
							else
								continue;
						
						break;

						// Right
						case 2:
							/// 対象のカードより右の位置かのチェック
							if( DistanceX > item.m_MyTrans.localPosition.x )
							{
								distanceOnWork = DistanceY - item.m_MyTrans.localPosition.y;
								if( distanceOnWork < 0 )
									distanceOnWork = -distanceOnWork;
								
								/*Y軸上で同じ値の範囲を検索*/								if( distanceOnWork >= SERACHRANGE )
								
									continue;
							}
								else
							continue;
						
						break;
						
						// Down
						case 4:
							/// 対象のカードより下位置かのチェック
							if( DistanceY < item.m_MyTrans.localPosition.y )
							{
								distanceOnWork = DistanceX - item.m_MyTrans.localPosition.x;
								if( distanceOnWork < 0 )
									distanceOnWork = -distanceOnWork;
								
								/*X軸上で同じ値の範囲を検索*/									if( distanceOnWork >= SERACHRANGE )
									
									continue;
							}
							else
								continue;
						
						break;
						
						// Left
						case 6:
							/// 対象のカードより左の位置かのチェック
							if( DistanceX < item.m_MyTrans.localPosition.x )
							{
								distanceOnWork = DistanceY - item.m_MyTrans.localPosition.y;
								if( distanceOnWork < 0 )
									distanceOnWork = -distanceOnWork;
								/*Y軸上で同じ値の範囲を検索*/								if( distanceOnWork >= SERACHRANGE )
									
									continue;
							}
							else
								continue;
						break;
					}
				}
				else
				{
					// A diagonal flick needs the card in the opposite quadrant and more than
					// SERACHRANGE off both axes, so sector 1 wants a card lower and further left.
					if( DistanceHeight )
					{
						/// 対象のカードより下位置かのチェック
						if( DistanceY < item.m_MyTrans.localPosition.y )
						{
							distanceOnWork = DistanceX - item.m_MyTrans.localPosition.x;
							if( distanceOnWork < 0 )
								distanceOnWork = -distanceOnWork;
							/*X軸上で同じ値の範囲を検索*/							
							if( distanceOnWork <= SERACHRANGE )
								continue;
						}
						else
							continue;
					}
					else
					{
						/// 対象のカードより上位置かのチェック
						if( DistanceY > item.m_MyTrans.localPosition.y )
						{
							distanceOnWork = DistanceX - item.m_MyTrans.localPosition.x;
							if( distanceOnWork < 0 )
								distanceOnWork = -distanceOnWork;
							/*X軸上で同じ値の範囲を検索*/
							if( distanceOnWork <= SERACHRANGE )
								continue;
						}
						else
							continue;
					}
					
					if( DistanceWidth )
					{
						/// 対象のカードより右の位置かのチェック
						if( DistanceX > item.m_MyTrans.localPosition.x )
						{
							distanceOnWork = DistanceY - item.m_MyTrans.localPosition.y;
							if( distanceOnWork < 0 )
								distanceOnWork = -distanceOnWork;
							/*Y軸上で同じ値の範囲を検索*/
							if( distanceOnWork <= SERACHRANGE )
								continue;
						}
						else
							continue;
					}
					else
					{
						/// 対象のカードより左の位置かのチェック
						if( DistanceX < item.m_MyTrans.localPosition.x )
						{
							distanceOnWork = DistanceY - item.m_MyTrans.localPosition.y;
							if( distanceOnWork < 0 )
								distanceOnWork = -distanceOnWork;
							/*Y軸上で同じ値の範囲を検索*/
							if( distanceOnWork <= SERACHRANGE )
								continue;
						}
						else
							continue;
					}
				}


					// A squared distance is enough to compare candidates: dx 30 and dy 40 give
					// 2500. The nearest card that is not the details object wins.
					distanceOnWork = 
						((DistanceX - item.m_MyTrans.localPosition.x) * (DistanceX - item.m_MyTrans.localPosition.x))
						+ ((DistanceY - item.m_MyTrans.localPosition.y)*(DistanceY - item.m_MyTrans.localPosition.y));


					// 詳細表示用のオブジェクトではない場合
					if( (item.name != CCraftUnit.s_sDetailsName)
					   &&(distance > distanceOnWork))
					{
						distance = distanceOnWork;
						name = item.name;
					}
			}
				
				// When no desk card qualifies, the card springs back here and null is returned,
				// and NextUnit then springs it back as well.
				if (name == string.Empty)
				{
					m_cSpringPosition.target = Vector3.zero;
					m_cSpringPosition.enabled = true;
				}
				else
				{
					retName = name;
				}
		}
		else /// ---------------------------------------------------------
		{
			/// <summary>
			/// デッキ内のみから移動先を探す
			/// </summary>

			/// ソート用のクラス
			List<cDeskSortData> listSortWork = new List<cDeskSortData>();
			cDeskSortData workSort;
			
			/// 作成したソート用クラスをリスト化する
			foreach( var value in CDeckEditDragDropItem.s_dtInDeck.Values )
			{
				workSort = new cDeskSortData();
				workSort.m_Item = value;
				// Deck cards are ranked by their truncated local x, left to right.
				workSort.m_Value = (int)value.transform.localPosition.x;
				listSortWork.Add(workSort);
			}
			
			/// 昇順に並べる
				listSortWork.Sort(SortByValueSmall);
			
			
			
			foreach( var sortItem in listSortWork )
			{
				if( s_UnitObjName == sortItem.m_Item.name )
				{
					// If the shown unit is not in the deck, myNo stays 0.
					myNo = nowCnt;
				}
				
				nowCnt ++;
			}
			
			
			// Dragging right picks the left neighbour and dragging left picks the right one. At
			// index 2 of 5, a right drag gives index 1, and either end returns null.
			if (m_MyTrans.transform.localPosition.x > 0)
			{
				/// 次があるかどうか
				if (myNo != 0)
				{
					retName = listSortWork[myNo-1].m_Item.name;
				}
			}
			else
			{
				if (myNo != CDeckEditDragDropItem.s_dtInDeck.Count-1)
				{
					retName = listSortWork[myNo+1].m_Item.name;
				}
			}
		}

		return retName;
	}

	class cDeskSortData
	{
		public int m_Value;
		public CDeckEditDragDropItem m_Item;
	}
	

	/// <summary>
	/// 小さい値順（昇順)ソート用-カード一覧表示
	/// </summary>
	private static int SortByValueSmall(cDeskSortData a, cDeskSortData b)
	{
		// Sorts ascending by m_Value; List.Sort is not stable, so cards at equal x can come out in
		// either order.
		if (a.m_Value > b.m_Value)
			return +1;
		if (a.m_Value < b.m_Value)
			return -1;
		return 0;
	}



	private void NextUnitData()
	{
		// Stops the fly-off spring before the card is moved and given the next unit's details.
		m_cSpringPosition.enabled = false;
		
		s_cDeckEdit.DetailsDisp(m_strNextUnitObjName, false);
		
		Vector3 localPos;
		if (s_bOnDesk)
		{
			/// カラミ計算処理
			Vector3 work1 = CDeckEditDragDropItem.s_dtAll[m_strBeforeUnitObjName].transform.localPosition;
			// The offset grows by the gap between the old and new unit times the table zoom, so a
			// neighbour 50 to the right with s_fTableScale 2 adds 100 to x. It is added to the
			// stored value, not assigned.
			Vector3 work2 = CDeckEditDragDropItem.s_dtAll[m_strNextUnitObjName].transform.localPosition;
			/// 移動先と現在位置の差とテーブル拡大率をクラム
			Vector3 workPos = (work2 - work1);
			
			// ユニットの机上縮尺率が加算される
			// ビタ着け箇所を調整させるためにカラミが、変動する
			// そのズレ分を足してズレとして算出
			s_vBeforePos.x += workPos.x * CTableMoveLimit.s_fTableScale;
			s_vBeforePos.y += workPos.y * CTableMoveLimit.s_fTableScale;
			
			
			localPos.x = s_vBeforePos.x;
			localPos.y = s_vBeforePos.y;
			localPos.z = -60;
			m_MyTrans.localPosition = localPos;
		}
		else
		{
			// The deck view moves the start point 100 units against the flick, so a card flicked
			// right re-enters from the left.
			if (m_vDirectionFlic.x > 0)
				s_vBeforePos.x -= 100;
			else
				s_vBeforePos.x += 100;

			
			localPos.x = s_vBeforePos.x;
			localPos.y = s_vBeforePos.y;
			localPos.z = -60;
			m_MyTrans.localPosition = localPos;
		}

		// s_vSetPosition keeps the incoming card's start point, and the spring then carries the
		// card to (0, 0, -60).
		s_vSetPosition.x = localPos.x;
		s_vSetPosition.y = localPos.y;


		m_cSpringPosition.target = new Vector3(0,0,-60);
		m_cSpringPosition.enabled = true;
	}



}
}
