/*
 * Each frame, the board copies the 30 entries of CRenderData.PartyStatus into a reused ranking
 * array, gives each a total of battle, capture, skill and other points, and sorts the array in
 * place by that total. While the board is open, the sorted entries are split by team into the West
 * and East arrays in ranking order. Those arrays are pushed into the West_xx and East_xx row
 * components, and rows beyond each team's party maximum from CMapMan are cleared. OpenScoreBoard
 * chooses a background frame sized to the larger team and is blocked while NoScoreBoardOpen is
 * set. Awake has to run first, because it finds every child and fills all arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Menu;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Render.Effect;

namespace Ord.Client.Render.UI
{
	//============================================================
	//! CUIScoreBoard
	//============================================================
	public class CUIScoreBoard : MonoBehaviour
	{
		GameObject	m_BoardMainObject;
		bool		m_isOpenBoard;
		GameObject	m_goWestItemList;
		GameObject	m_goEastItemList;
		GameObject	m_OpenButton;
		GameObject	m_goNowFrame;
		GameObject	m_goFrame10;
		GameObject	m_goFrame20;
		GameObject	m_goFrame30;
		GameObject	m_goAceCrown;

		int			m_WestTopPlayer;
		int			m_EastTopPlayer;
		bool		m_NoOpenScoreBoard = false;
		
		/// <summary>
		/// Row components are keyed by slot index 0..childCount-1 in Awake, so the loops below can
		/// index them directly by rank position.
		/// </summary>
		private SortedDictionary<int, CUIScoreBoardItem> m_dicWestBoardItems = new SortedDictionary<int, CUIScoreBoardItem>();
		private SortedDictionary<int, CUIScoreBoardItem> m_dicEastBoardItems = new SortedDictionary<int, CUIScoreBoardItem>();

		/// <summary>
		/// Each team array has 15 slots, matching both the number of frame sizes and the largest
		/// frame, Frame30, which is chosen for up to 15 parties per team.
		/// </summary>
		CPartyStatusData[]			m_cWestRankingData = new CPartyStatusData[15] ;
		CPartyStatusData[]			m_cEastRankingData = new CPartyStatusData[15] ;
		/// <summary>
		/// Holds all 30 party entries; Update overwrites every field of each slot from PartyStatus
		/// and then reorders the slots by rank.
		/// </summary>
		private CPartyStatusData[]	m_cRankingData = new CPartyStatusData[30] ;
		
		// Use this for initialization
		//----------------------------------------
		void Awake()
		{
			// Main
			m_BoardMainObject = transform.FindChild( "Anchor_Center/BoardMain" ).gameObject;

			// Item List
			m_goWestItemList = transform.FindChild( "Anchor_Center/BoardMain/BoardItemsArea/WestItemList" ).gameObject;
			m_goEastItemList = transform.FindChild( "Anchor_Center/BoardMain/BoardItemsArea/EastItemList" ).gameObject;
			
			// Frame
			m_goFrame10 = transform.FindChild( "Anchor_Center/BoardMain/Frame/Frame10" ).gameObject;
			m_goFrame20 = transform.FindChild( "Anchor_Center/BoardMain/Frame/Frame20" ).gameObject;
			m_goFrame30 = transform.FindChild( "Anchor_Center/BoardMain/Frame/Frame30" ).gameObject;
			
			// Set
			m_goFrame10.SetActive( false );
			m_goFrame20.SetActive( false );
			m_goFrame30.SetActive( false );
			// Frame30 starts as the current frame so that the first OpenScoreBoard has a frame
			// object to deactivate before it picks the right one.
			m_goNowFrame = m_goFrame30;
			
			// Ace Crown
			m_goAceCrown = transform.FindChild( "Anchor_Center/BoardMain/Frame/AceCrown" ).gameObject;
			m_goAceCrown.SetActive( false );
			
			// West
			for ( int i = 0; i < m_goWestItemList.transform.childCount; i++ )
			{
				// The child name is zero-padded to two digits, so index 3 looks up "West_03"; the
				// children must be named in an unbroken sequence from 00.
				CUIScoreBoardItem item = m_goWestItemList.transform.FindChild( string.Format( "West_{0:D2}", i ) ).GetComponent<CUIScoreBoardItem>();
				m_dicWestBoardItems.Add( i, item );
			}
			// East
			for ( int i = 0; i < m_goEastItemList.transform.childCount; i++ )
			{
				CUIScoreBoardItem item = m_goEastItemList.transform.FindChild( string.Format( "East_{0:D2}", i ) ).GetComponent<CUIScoreBoardItem>();
				m_dicEastBoardItems.Add( i, item );
			}
			
			// 初期化
			for( int i = 0; i < m_cRankingData.Length; i++ )
			{
				// The entries are created once here so that Update can overwrite their fields
				// every frame instead of allocating new objects.
				m_cRankingData[i] = new CPartyStatusData();
			}
			for( int i = 0; i < m_cWestRankingData.Length; i++ )
			{
				m_cWestRankingData[i] = new CPartyStatusData();
			}
			for( int i = 0; i < m_cEastRankingData.Length; i++ )
			{
				m_cEastRankingData[i] = new CPartyStatusData();
			}
			
			// The board body starts hidden; only OpenScoreBoard shows it.
			m_BoardMainObject.SetActive( false );
		}
		
		// Use this for initialization
		//----------------------------------------
		void Start()
		{
		}

		//============================================================
		//! プロパティ
		//============================================================
		public CPartyStatusData[] RankingData
		{
			get
			{
				// Returns the internal array itself, in the order left by the most recent sort in
				// Update.
				return m_cRankingData;
			}
		}

		public bool Render
		{
			set
			{
				// Turning off the whole object also stops this component's Update, so the ranking
				// is not refreshed while it is hidden.
				gameObject.SetActive( value );
			}
		}

		public bool CrownRender
		{
			set
			{
				m_goAceCrown.SetActive( value );
			}
		}

		public bool NoScoreBoardOpen
		{
			set
			{
				m_NoOpenScoreBoard = value;
			}
		}
		
		//============================================================
		//! リセット
		//============================================================
		public void ResetData()
		{
			// Closing first hides the body; the row data is then cleared below, so a later open
			// does not briefly show old values.
			CloseScoreBoard();
			
			// Keys were added as 0..Count-1 in Awake, so indexing by i reaches every row.
			for( int i = 0; i < m_dicWestBoardItems.Count; i++ )
			{
				m_dicWestBoardItems[i].ResetData();
			}
			for( int i = 0; i < m_dicEastBoardItems.Count; i++ )
			{
				m_dicEastBoardItems[i].ResetData();
			}
			
			if( m_goAceCrown != null )
			{
				m_goAceCrown.SetActive( false );
			}
			
			// The detail-point panel under the board body is reset together with the rows.
			transform.FindChild( "Anchor_Center/BoardMain/UI_DetailPoint" ).GetComponent<CUIPlayerDetailPoint>().ResetData();
		}
		
		//============================================================
		//! ランキングデータの更新と反映
		//============================================================
		void Update()
		{
			// Every field is rewritten from PartyStatus[i], including m_TotalPoint (for example 10
			// + 20 + 5 + 0 = 35). Slot order left over from the previous sort therefore does not
			// matter, and each frame ranks from scratch.
			for( int i = 0; i < m_cRankingData.Length; i++ )
			{
				CPartyStatusData data = CRenderData.PartyStatus[i];
				// m_PartyId keeps the source index in PartyStatus, so after sorting an entry can
				// still be matched to its party.
				m_cRankingData[i].m_PartyId				= i;
				m_cRankingData[i].m_UserId			= data.m_UserId;
				m_cRankingData[i].m_UserName				= data.m_UserName;
				m_cRankingData[i].m_SecondName				= data.m_SecondName;
				m_cRankingData[i].m_IconName				= data.m_IconName;
				m_cRankingData[i].m_BattlePt			= data.m_BattlePt;
				m_cRankingData[i].m_CapturePt			= data.m_CapturePt;
				m_cRankingData[i].m_SkillPt				= data.m_SkillPt;
				m_cRankingData[i].m_OtherPt				= data.m_OtherPt;
				m_cRankingData[i].m_eTeam				= data.m_eTeam;
				m_cRankingData[i].m_ePartyCategory		= data.m_ePartyCategory;
				m_cRankingData[i].m_GodLevel			= data.m_GodLevel;
				m_cRankingData[i].m_IconAura			= data.m_IconAura;
				// 総合計の算出
				m_cRankingData[i].m_TotalPoint			= m_cRankingData[i].m_BattlePt +
															m_cRankingData[i].m_CapturePt +
															m_cRankingData[i].m_SkillPt +
															m_cRankingData[i].m_OtherPt;
				m_cRankingData[i].m_LastBPGetTime		= data.m_LastBPGetTime;
			}
			
			// The sort runs every frame, even while the board is closed, so RankingData stays
			// current for other readers.
			UpdateAllRankingData();
			
			if( m_isOpenBoard == true )
			{
				// The counters fill the team arrays in sorted order; entries on neither team are
				// skipped.
				int westCount = 0;
				int eastCount = 0;
				for( int i = 0; i < m_cRankingData.Length; i++ )
				{
					if( m_cRankingData[i].m_eTeam == eTEAMID.WEST_TEAM )
					{
						m_cWestRankingData[westCount] =	m_cRankingData[i];
						westCount++;
					}
					else if(m_cRankingData[i].m_eTeam == eTEAMID.EAST_TEAM )
					{
						m_cEastRankingData[eastCount] = m_cRankingData[i];
						eastCount++;
					}
				}
				
				//--------------------------
				// West
				//--------------------------
				for( int i = 0; i < m_cWestRankingData.Length; i++ )
				{
					// Slots at or above the team's party maximum are blanked instead of shown;
					// with a maximum of 5, slots 5 to 14 get SetNoneData.
					if( i < CMapMan.Instance.GetPartyNumMax( eTEAMID.WEST_TEAM ) )
					{
						// The row only adds up the four point values, so their order in this call
						// does not change the total shown.
						m_dicWestBoardItems[i].SetBoardData( m_cWestRankingData[i].m_UserName,
																	m_cWestRankingData[i].m_BattlePt,
																	m_cWestRankingData[i].m_CapturePt,
																	m_cWestRankingData[i].m_SkillPt,
																	m_cWestRankingData[i].m_OtherPt,
																	m_cWestRankingData[i].m_ePartyCategory );
					}
					else
					{
						m_dicWestBoardItems[i].SetNoneData();
					}
				}
				
				//--------------------------
				// East
				//--------------------------
				for( int i = 0; i < m_cEastRankingData.Length; i++ )
				{
					if( i < CMapMan.Instance.GetPartyNumMax( eTEAMID.EAST_TEAM ) )
					{
						m_dicEastBoardItems[i].SetBoardData( m_cEastRankingData[i].m_UserName,
																	m_cEastRankingData[i].m_BattlePt,
																	m_cEastRankingData[i].m_CapturePt,
																	m_cEastRankingData[i].m_SkillPt,
																	m_cEastRankingData[i].m_OtherPt,
																	m_cEastRankingData[i].m_ePartyCategory );
					}
					else
					{
						m_dicEastBoardItems[i].SetNoneData();
					}
				}
			}
		}
		
		public void UpdateAceParty( int westNo, int eastNo, bool westRender, bool eastRender )
		{
		}
		
		//============================================================
		//! BoardType 変更
		//============================================================
		public void SetBoardType( eBATTLEMODE mode )
		{
			// Single mode hides the scoreboard open button and shows the player's own detail
			// points; every other mode does the reverse.
			switch( mode )
			{
			case eBATTLEMODE.SINGLE:
				transform.FindChild( "Anchor_Left/ScoreBoardOpen" ).gameObject.SetActive( false );
				transform.FindChild( "Anchor_Left/MyDetailPoint" ).gameObject.SetActive( true );
				break;
			default:
				transform.FindChild( "Anchor_Left/ScoreBoardOpen" ).gameObject.SetActive( true );
				transform.FindChild( "Anchor_Left/MyDetailPoint" ).gameObject.SetActive( false );
				break;
			}
		}
		
		//============================================================
		//! OnClick
		//============================================================
		public void OpenScoreBoard()
		{
			// Opening is ignored entirely while NoScoreBoardOpen is set; CloseScoreBoard is not
			// affected.
			if( m_NoOpenScoreBoard ) return;
			
			if( m_isOpenBoard == false )
			{
				m_isOpenBoard = true;
				m_BoardMainObject.SetActive( true );
				
				// 使用する背景を変更する
				int maxNum = Mathf.Max(CMapMan.Instance.GetPartyNumMax(eTEAMID.WEST_TEAM), CMapMan.Instance.GetPartyNumMax(eTEAMID.EAST_TEAM));
				
				// The old frame is hidden before the choice. If the larger team has more than 15
				// parties, none of the branches match, so the previous frame stays selected and is
				// shown again.
				m_goNowFrame.gameObject.SetActive( false );
				// The frame follows the larger of the two team maximums; for example West 7 and
				// East 4 give 7, which selects Frame20.
				if( maxNum <= 5 )		m_goNowFrame = m_goFrame10;
				else if( maxNum <= 10 )	m_goNowFrame = m_goFrame20;
				else if( maxNum <= 15 )	m_goNowFrame = m_goFrame30;
				m_goNowFrame.gameObject.SetActive( true );
			}
		}
		
		//============================================================
		//! OnClick
		//============================================================
		public void CloseScoreBoard()
		{
			// Only the body is hidden; the row contents stay until the next update or ResetData.
			if( m_isOpenBoard == true )
			{
				m_isOpenBoard = false;
				m_BoardMainObject.SetActive( false );
			}
		}
		
		//============================================================
		//! 総合点数によるランキングの更新
		//============================================================
		public void UpdateAllRankingData()
		{
			// Sorts the whole 30-entry array in place.
			SortRaningData( m_cRankingData.Length, m_cRankingData );
		}
		
		//============================================================
		//! 総合点数によるソート
		//============================================================
		void SortRaningData( int dataMax, CPartyStatusData[] sortData )
		{
			// For each position i from the end, the inner loop compares i with every earlier slot
			// and swaps whenever i should rank higher, which leaves the lowest-ranked of slots
			// 0..i at i. For totals [5, 9, 7]: i=2 swaps with 0 to give [7, 9, 5], then i=1 swaps
			// to give [9, 7, 5].
			for ( int i = dataMax - 1; i > 0; i-- )
			{
				for ( int j = i - 1; j >= 0; j-- )
				{
					// ポイントが上の人を上へ並べかえ
					if( sortData[i].m_TotalPoint > sortData[j].m_TotalPoint )
					{
						// A higher total at i moves it above j.
						CPartyStatusData temp = sortData[i];
						sortData[i] = sortData[j];
						sortData[j] = temp;
					}
					// ポイントが同じ場合は時間が早く入った方が上へ並べ替えを行う
					else if(sortData[i].m_TotalPoint == sortData[j].m_TotalPoint )
					{
						// BPの獲得時間が早かった人を上へ
						if( sortData[i].m_LastBPGetTime < sortData[j].m_LastBPGetTime )
						{
							// When totals tie, the entry with the smaller m_LastBPGetTime, meaning
							// it got BP earlier, moves up.
							CPartyStatusData temp = sortData[i];
							sortData[i] = sortData[j];
							sortData[j] = temp;
						}
						// 互いのBP獲得時間が同じ場合はジョインオーダーに従い配置する
						else if( sortData[i].m_LastBPGetTime == sortData[j].m_LastBPGetTime )
						{
							// When totals and BP times both tie and both entries are USER or
							// UNKNOWN, their order comes from the join order list.
							if( (sortData[i].m_ePartyCategory == ePARTYCATEGORY.UNKNOWN ) || ( sortData[i].m_ePartyCategory == ePARTYCATEGORY.USER ) )
							{
								if( (sortData[j].m_ePartyCategory == ePARTYCATEGORY.UNKNOWN ) || ( sortData[j].m_ePartyCategory == ePARTYCATEGORY.USER ) )
								{
									// ユーザー情報の場合はジョインオーダーに従い配置(早くいた方が上へ)
									for( int orderNo = 0; orderNo < CCLConnect.Listener.JoinOrder.Count; orderNo++ )
									{
										// iの方が先に入った場合
										if( sortData[i].m_UserId == CCLConnect.Listener.JoinOrder[orderNo] )
										{
											// The user id of i was found first in JoinOrder, so i
											// moves above j. If neither id is in the list, nothing
											// is swapped.
											CPartyStatusData temp = sortData[i];
											sortData[i] = sortData[j];
											sortData[j] = temp;
											break;
										}
										// jの方が先に入った場合
										else if( sortData[j].m_UserId == CCLConnect.Listener.JoinOrder[orderNo] )
										{
											// The user id of j was found first, so the current
											// order is kept.
											break;
										}
									}
									// This continues the inner j loop, so two user entries never
									// reach the category rule below.
									continue;
								}
							}
							
							// キャラがユーザーより上になるようにソート
							if( (sortData[i].m_ePartyCategory == ePARTYCATEGORY.UNKNOWN ) || ( sortData[i].m_ePartyCategory == ePARTYCATEGORY.USER ) )
							{
								// Only one side is USER or UNKNOWN at this point; if it is i, i
								// moves above j. As the code stands, a user entry therefore ends
								// up above an entry of any other category when totals and times
								// tie.
								CPartyStatusData temp = sortData[i];
								sortData[i] = sortData[j];
								sortData[j] = temp;
							}
						}
					}
				}
			}
		}
		
		//============================================================
		//! ボードの表示状態
		//============================================================
		public bool isCheckOpenBoard()
		{
			// Reflects only OpenScoreBoard and CloseScoreBoard calls; Render does not change it.
			return m_isOpenBoard;
		}
		
		//============================================================
		//! Button Render
		//============================================================
		public void PushButtonRender( bool isRender )
		{
		}
	}
}
