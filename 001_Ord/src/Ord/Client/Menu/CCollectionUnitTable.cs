/*
 * Builds and lays out the unit collection grid inside a scrolling panel. CreateStone_AllNumber or
 * CreateStone_Location picks the list of all unit IDs and the list of obtained IDs, then starts
 * the SetStone coroutine. SetStone sizes the scroll area, turns scrolling on or off, builds one
 * LocationStoneData per ID and spawns a stone for each in five columns. RemoveStone stops that
 * coroutine and removes the spawned stones. SetLocationData must come before CreateStone_Location.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ord.Client.Menu
{
	public class CCollectionUnitTable : MonoBehaviour
	{
		/// <summary>
		/// Columns sit at x = -160, -80, 0, 80 and 160 for five columns spaced 80 apart.
		/// </summary>
		private float					stoneOffsetX = -160;
		private float					stoneDeltaX = 80f;
		/// <summary>
		/// Negative, so each new row is placed 125 units lower. SetStone also uses its magnitude as
		/// the row height for the scroll area.
		/// </summary>
		private float 					StoneDeltaY = -125;
		private float					panelSize;
		private float					scrollSize;
		/// <summary>
		/// Local y of the Stones object in location mode; all-units mode uses 334 instead.
		/// </summary>
		private float					fLocationStonesPos = 174.5f;
		private CCollectionUnitLocation	LocationData;
		private float					stoneOffsetY;
		private UIScrollBar				scroll;

		private Transform				m_tScrollViewControll;
		private Transform				m_tStones;
		/// <summary>
		/// Every unit ID shown, in display order. A stone's object name is its index in this list.
		/// </summary>
		public List< int >				m_AllIDList;
		/// <summary>
		/// IDs the player has obtained; they are drawn lit and are the only ones GetRightID and
		/// GetLeftID step through.
		/// </summary>
		public List< int >				m_GetIDList;
		
		public void SetLocationData( CCollectionUnitLocation location )
		{
			LocationData = location;
		}
		
		
		// Use this for initialization
		void Start ()
		{
			scroll = transform.parent.FindChild( "ScrollBarHeight_Base" ).GetComponent< UIScrollBar >();
			scroll.value = 0f;
		}

		// Update is called once per frame
		void Update ()
		{
		}
		
		// アタッチされてるIDの次のリストに登録されてるIDを返す
		public int GetRightID( int originalID )
		{
			// originalID must be in the list. For the list [3, 7, 9], the right neighbour of 9 is
			// index 2 + 1 = 3, which equals Count and wraps to 0, giving 3.
			int index = m_GetIDList.IndexOf( originalID );
			int rightIndex = index + 1;
			if ( rightIndex == m_GetIDList.Count )
			{
				rightIndex = 0;
			}
			return m_GetIDList[ rightIndex ];
		}
		
		// アタッチされてるIDの前のリストに登録されてるIDを返す
		public int GetLeftID( int originalID )
		{
			int index = m_GetIDList.IndexOf( originalID );
			int leftIndex = index - 1;
			// Stepping left from the first entry wraps to the last. For [3, 7, 9], the left
			// neighbour of 3 is 9.
			if ( leftIndex == -1 )
			{
				leftIndex = m_GetIDList.Count - 1;
			}
			return m_GetIDList[ leftIndex ];
		}
		
		//
		//	////////////////////////////////////////////////////////////////////
		//	ユニット情報から画面に出してるオブジェクトの添字を
		//	取得する
		//	
		//	IN		unitID	: ユニットの識別番号
		//	OUT		int		: 画面に出てるユニットの添字
		//	////////////////////////////////////////////////////////////////////
		//
		private int	GetIndexfromUnitID( int unitID )
		{
			// Returns -1 when the ID is not shown.
			int index = m_AllIDList.IndexOf( unitID );
			return index;
		}

		//
		//	////////////////////////////////////////////////////////////////////
		//	NewIconを消す
		//	
		//	IN		unitID	: ユニットの識別番号
		//	OUT		void	:
		//	////////////////////////////////////////////////////////////////////
		//
		public void	HideNewIcon( int unitID )
		{
			int index = GetIndexfromUnitID( unitID );
			// Stones are named by their index, so this path reaches the badge of that unit's
			// stone. An unknown ID gives "-1", finds nothing, and the call does nothing.
			Transform newIcon = transform.FindChild( "Stones/" + index.ToString() + "/" + "New" );
			if ( newIcon != null )
			{
				newIcon.gameObject.SetActive( false );
			}
		}
		

		IEnumerator SetStone()
		{
			//スクロールビュー範囲制御オブジェクトをデータ数で変更
			m_tScrollViewControll = transform.FindChild( "Stones/ScrollViewControll" );
			m_tStones = transform.FindChild( "Stones" );
			
			//スクロールエリアの高さセット
			m_tScrollViewControll.GetComponent< UISprite >().height = ( m_AllIDList.Count + 4 ) / 5 * ( -( int )StoneDeltaY );
			// Centres the area under a 70-unit top margin. For 375 this is -(375 / 2) + 70 = -187
			// + 70 = -117, using integer division.
			m_tScrollViewControll.localPosition = new Vector3( 0, ( -( ( m_AllIDList.Count + 4 ) / 5 * ( -( int )StoneDeltaY ) / 2 ) + 70 ), 0 );
			m_tScrollViewControll.GetComponent< UISprite >().ResizeCollider();
				m_tStones.gameObject.SetActive( false );
				m_tStones.gameObject.SetActive( true );
			
			// panelSize is the visible height and scrollSize is the content height; their
			// comparison decides whether the grid scrolls.
			panelSize = m_tStones.GetComponent< UIPanel >().height;
			scrollSize = m_tScrollViewControll.GetComponent< UISprite >().height;
			
			scroll = transform.parent.FindChild( "ScrollBarHeight_Base" ).GetComponent< UIScrollBar >();
			
			scroll.value = 0f;
			
			if ( panelSize < scrollSize )
			{
				if ( scrollSize <= 0f )
				{
					scrollSize = panelSize;
					CLogMan.Log< string >( "スクロールサイズがおかしい" );
				}
				
				// The bar shows the visible fraction; for a 500 panel and 750 of content it is
				// 0.667.
				scroll.barSize = panelSize / scrollSize;
				m_tScrollViewControll.GetComponent< UIDragScrollView >().enabled = true;
				scroll.gameObject.SetActive( true );
			}
			else
			{
				// When the content fits, the scroll area is stretched to the panel height, and
				// dragging and the bar are turned off.
				m_tScrollViewControll.GetComponent< UISprite >().height = ( int )transform.FindChild( "Stones" ).GetComponent< UIPanel >().height;
				scroll.barSize = 1f;
				m_tScrollViewControll.GetComponent< UIDragScrollView >().enabled = false;
				scroll.gameObject.SetActive( false );
			}
			
			m_tStones.GetComponent< UIScrollView>().verticalScrollBar = scroll;
			// 上からスクロールするよう変更
			scroll.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			
			
			List< LocationStoneData > Data = new List<LocationStoneData>();
			
			// Set All Stone
			Ord.Common.MUnitListMaster unitListMaster = Ord.Common.MUnitListMaster.Instance;
			Ord.Common.MUnitMaster unitMaster = Ord.Common.MUnitMaster.Instance;
			Dictionary< int, string > isAttackDict = new Dictionary< int, string >();
			foreach( int i in m_AllIDList )
			{
				Ord.Common.MUnitListMasterData unitListData;
				// IDs missing from the unit list master fall through to the fixed placeholder
				// entry below.
				unitListMaster.TryGetMasterData( i, out unitListData );
				if ( unitListData != null )
				{
					Ord.Common.MUnitMasterData unitData;
					// The unit list entry points to the unit master record that holds the type and
					// rarity.
					unitMaster.TryGetMasterData( unitListData.Id_from_unit_status, out unitData );
					
					string spriteName = string.Empty;
					string attribut = string.Empty;
					// Only ATTACKER, RANGE and SUPPORT get an entry in isAttackDict, which later
					// chooses the prefab. Any other type gets the Attack frame and no entry. An ID
					// listed twice in m_AllIDList would make Add throw.
					switch ( ( Ord.Common.Enum.eUNIT_TYPE )unitData.Type )
					{
						case Ord.Common.Enum.eUNIT_TYPE.ATTACKER:
						 	isAttackDict.Add( i, "Attack" );
							spriteName = "Attack_Frame_";
							break;
						case Ord.Common.Enum.eUNIT_TYPE.RANGE:
						  isAttackDict.Add( i, "Range" );
							spriteName = "Range_Frame_";
							break;
						case Ord.Common.Enum.eUNIT_TYPE.SUPPORT:
							isAttackDict.Add( i, "Support" );
							spriteName = "Support_Frame_";
							break;
						default:
							spriteName = "Attack_Frame_";
							break;
					}

					// Any rarity outside the four named ones is shown as SR.
					switch ( ( Ord.Common.Enum.eRARITY )unitData.Rarity )
					{
						case Ord.Common.Enum.eRARITY.COMMON:
							attribut = "C";
							break;
						case Ord.Common.Enum.eRARITY.UNCOMMON:
							attribut = "UC";
							break;
						case Ord.Common.Enum.eRARITY.RARE:
							attribut = "R";
							break;
						case Ord.Common.Enum.eRARITY.SUPER_RARE:
							attribut = "SR";
							break;
						default:
							attribut = "SR";
							break;
					}
					
					// For example, a RANGE unit of RARE rarity gets the frame sprite
					// "Range_Frame_R".
					spriteName = spriteName + attribut;
					
					string illustName;
					illustName = unitListData.Id_card;
					
					//新規かどうか
					bool NewFlag = false;
					// An ID counts as new until it appears in the saved Viewed list.
					if ( CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Contains( i ) )
					{
						NewFlag = false;
					}
					else
					{
						NewFlag = true;
					}
					
					if ( m_GetIDList.Contains( i ) )
					{
						Data.Add( new LocationStoneData( i, illustName, true, NewFlag, spriteName ) );
					}
					else
					{
						Data.Add( new LocationStoneData( i, illustName, false, NewFlag, spriteName ) );
					}
				}
				else
				{
					// Placeholder for an ID without list master data; it is drawn as obtained and
					// new.
					Data.Add( new LocationStoneData( i, "crd1_00003_a", true ,true, "Attack_Frame_R" ) );
				}
			}
			
			int createdStone = 0;
			for ( int i = 0; i < Data.Count; i++ )
			{
				GameObject obj;
				string unitType;
				// IDs with no entry leave unitType null, which falls to the Attack prefab in the
				// default case.
				isAttackDict.TryGetValue( Data[ i ].unitID, out unitType );
				// Spawns through the prefab pool when one exists; otherwise it clones the template
				// child directly. RemoveStone removes them the same way.
				if ( CPrefabLoader.Instance != null )
				{
					switch ( unitType )
					{
						case "Attack":
							obj = CPrefabLoader.Instance.Spawn( transform.Find( "CollectionUnit_Stone_Attack" ).gameObject );
							break;
						case "Range":
							obj = CPrefabLoader.Instance.Spawn( transform.Find( "CollectionUnit_Stone_Range" ).gameObject );
							break;
						case "Support":
							obj = CPrefabLoader.Instance.Spawn( transform.Find( "CollectionUnit_Stone_Support" ).gameObject );
							break;
						default:
							obj = CPrefabLoader.Instance.Spawn( transform.Find( "CollectionUnit_Stone_Attack" ).gameObject );
							break;
					}
				}
				else
				{
					switch ( unitType )
					{
						case "Attack":
							obj = ( GameObject )Instantiate( transform.Find( "CollectionUnit_Stone_Attack" ).gameObject );
							break;
						case "Range":
							obj = ( GameObject )Instantiate( transform.Find( "CollectionUnit_Stone_Range" ).gameObject );
							break;
						case "Support":
							obj = ( GameObject )Instantiate( transform.Find( "CollectionUnit_Stone_Support" ).gameObject );
							break;
						default:
							obj = ( GameObject )Instantiate( transform.Find( "CollectionUnit_Stone_Attack" ).gameObject );
							break;
					}
				}

				obj.transform.parent = transform.FindChild( "Stones" );
				// The name is the index in Data, which follows m_AllIDList order, so HideNewIcon
				// can find the stone by path.
				obj.name = i.ToString();
				obj.transform.localScale = new Vector3( 0.67f, 0.67f, 0.67f );
				// createdStone 7 gives column 7 % 5 = 2, so x = 2 × 80 - 160 = 0, and row 7 / 5 =
				// 1, so y = -125 plus the offset.
				obj.transform.localPosition = new Vector3( createdStone % 5 * stoneDeltaX + stoneOffsetX, ( createdStone / 5 ) * StoneDeltaY + stoneOffsetY, 0 );
				
				CCollectionUnitStone stone = obj.GetComponent< CCollectionUnitStone >();
				// SetData uses the parts cached here, so this call must come first.
				stone.GetUIParts();
				stone.SetData( Data[ i ] );
				
				obj.SetActive( false );
				obj.SetActive( true );
				
				createdStone++;				
				
				if ( panelSize < scrollSize )
				{
					// Dragging the illustration scrolls the panel only when the content is taller
					// than the panel.
					obj.transform.FindChild( "Illust" ).GetComponent< UIDragScrollView >().enabled = true;
				}
				else
				{
					obj.transform.FindChild( "Illust" ).GetComponent< UIDragScrollView >().enabled = false;
				}
			}
			
			// スクロール可能か判定する
			if ( panelSize < scrollSize )
			{
				m_tStones.GetComponent< UIScrollView>().enabled = true;
			}
			else
			{
				m_tStones.GetComponent< UIScrollView>().enabled = false;
			}
			
			ViewNewIcon();
			
			// There is no yield before this, so the whole body runs inside the StartCoroutine
			// call.
			yield break;
		}
		
		public void ViewNewIcon()
		{
			// Only active stones are found by GetComponentsInChildren here.
			CCollectionUnitStone[] stones = transform.FindChild( "Stones" ).GetComponentsInChildren< CCollectionUnitStone >();
			foreach( CCollectionUnitStone stone in stones )
			{
				stone.GetComponent< CCollectionUnitStone >().ViewNewIcon();
			}
		}
		
		//
		//	////////////////////////////////////////////////////////////////////
		//	オブジェクトを作る
		//	全IDのもの
		//	
		//	IN		void	:
		//	OUT		void	:
		//	////////////////////////////////////////////////////////////////////
		//
		public void	CreateStone_AllNumber()
		{
			CreateStone( true );
		}
		
		//
		//	////////////////////////////////////////////////////////////////////
		//	オブジェクトを作る
		//	
		//	IN		void	:
		//	OUT		void	:
		//	////////////////////////////////////////////////////////////////////
		//
		public void	CreateStone_Location()
		{
			CreateStone( false );
		}
		
		private	void	CreateStone( bool bAllNumber )
		{
			scroll = transform.parent.FindChild( "ScrollBarHeight_Base" ).GetComponent< UIScrollBar >();
			
			scroll.value = 0f;
			
			float offset = 334f;
			if ( !bAllNumber )
			{
				offset = fLocationStonesPos;
			}
			
			transform.FindChild( "Stones" ).localPosition = new Vector3( 0, offset, 0 );
			// The clip offset is set to the negated y, so the clipped window stays in place while
			// the content moves.
			transform.FindChild( "Stones" ).GetComponent< UIPanel >().clipOffset = new Vector2( 0, -transform.FindChild( "Stones" ).localPosition.y );
			
			CCollectionUnit unitCollection = CMenuMan.Instance.GetGUIParts( "MenuPanel/UnitCollection" ).GetComponent< CCollectionUnit >();
			
			if ( bAllNumber )
			{
				// This is the collection's own list object, so the Sort below reorders it in place
				// in ascending ID order.
				m_AllIDList = unitCollection.BaseUnitIDList;
				m_AllIDList.Sort(
					( int a, int b ) =>
					{
						return a - b;	
					}
				);
				
				m_GetIDList = unitCollection.BaseUnitIDList_Get;
			}
			else
			{
				// Uses the location set by SetLocationData; a country missing from the dictionary
				// throws.
				m_AllIDList  = unitCollection.BaseUnitListDict[ LocationData.Country ];
				m_GetIDList = LocationData.UnitIDList;
			}
			// Started by name so that RemoveStone can stop it by the same name.
			StartCoroutine( "SetStone" );
		}

		//
		//	////////////////////////////////////////////////////////////////////
		//	ストーンをすべて消す
		//	
		//	IN		void	:
		//	OUT		void	:
		//	////////////////////////////////////////////////////////////////////
		//
		public	void	RemoveStone()
		{
			//選択前の国の分の参照を外す
			transform.FindChild( "Stones/ScrollViewControll" ).GetComponent< UIDragScrollView >().enabled = false;
			
			// Stops a layout still in progress before its stones are removed.
			StopCoroutine ( "SetStone" );
			
			// Children are gathered first so the Stones hierarchy is not changed while it is being
			// enumerated.
			List< GameObject > stones = new List< GameObject >();
			foreach ( Transform child in transform.FindChild( "Stones" ) )
			{
				// The scroll area object is kept and reused by the next SetStone.
				if ( child.name != "ScrollViewControll" )
				{
					stones.Add( child.gameObject );
				}
			}
			
			foreach ( GameObject obj in stones )
			{
				if ( CPrefabLoader.Instance != null )
				{
					CPrefabLoader.Instance.Despawn( obj.gameObject );
				}
				else
				{
					Destroy( obj.gameObject );
				}
			}
		}
	}
}
