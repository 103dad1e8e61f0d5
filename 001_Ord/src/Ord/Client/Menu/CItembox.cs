/*
 * Shows the item box as pages of eight rows and claims either one row or every row on the current
 * page. OnEnable copies the lists in CCLConnect.Listener.ItemboxList into m_dicItemData, keyed by
 * list index, creates eight row buttons from a template and draws page one; OnDisable destroys
 * those buttons. SetItemButton fills one page and sets the page label and arrows. Both claim paths
 * run CoItemGetConnect, which sends serials, waits for the reply, removes claimed entries and
 * redraws, keeping m_bItemGetConnect set meanwhile so further claims are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Client.Common;
using Ord.Client.Render.UI;
using Ord.Common;

namespace Ord.Client.Menu
{
	using Enum = Ord.Common.Enum;
	public class CItembox : MonoBehaviour
	{
		// パーツ
		private GameObject		    m_oLeftButton;			//左ボタン
		private GameObject		    m_oRightButton;			//右ボタン
		private UILabel				m_lPage;				//現在ページ数
		/// <summary>
		/// Zero-based; the label shows it plus one. PageMaxUpdate keeps it below m_iPageMax.
		/// </summary>
		private int					m_iPageNow;				//現在ページ
		/// <summary>
		/// At least 1 even when the box is empty, as set by PageMaxUpdate.
		/// </summary>
		private int					m_iPageMax;				//ページ数最大
		
		/// <summary>
		/// Must carry a CItemboxButton component, since SetItemButton calls SetInfo on each copy.
		/// </summary>
		public GameObject			m_oItemButtonTemp;		//ボタン複製用
		private UIGrid				m_gridItemList;			//ボタンリストの子を制御する用
		/// <summary>
		/// Also the parent of the created buttons and the holder of the UIGrid whose cellHeight
		/// spaces them.
		/// </summary>
		private Transform			m_tButtonParent;		//ボタンの親　余分なボタンは非表示にする用
		
		/// <summary>
		/// Rows per page and also the length of m_aryItemButton, so changing it changes both the
		/// page size and the number of buttons created.
		/// </summary>
		private static int			MAXITEMNUM_ONEPAGE = 8;	//1ページに表示するアイテム数
		/// <summary>
		/// Set from the start of a claim until CoItemGetConnect ends; both claim handlers return at
		/// once while it is set.
		/// </summary>
		private bool				m_bItemGetConnect;
		
		//アイテムボックスデータ
		private Dictionary<int, cItemboxData>	m_dicItemData;
		/// <summary>
		/// One entry copied from the listener lists; ItemDataKey equals its key in m_dicItemData,
		/// which is the index it had in those lists.
		/// </summary>
		public class cItemboxData
		{
			public int	ItemDataKey;
			public int	category;
			public int	item;
			public int	subject;
			public int	number;
			public int	serial;
			public int	num_mon;
			public int	num_day;
		}
		
		//アイテムボタン情報
		private cItemButton[]		m_aryItemButton;
		/// <summary>
		/// One of the eight row slots: its instantiated object and the dictionary key it shows, -1
		/// once claimed or destroyed.
		/// </summary>
		private class cItemButton
		{
			public GameObject 	m_Object;
			public int		m_DicItemDataKey;
		}
		
		//アイテム取得通信データ
		private class cItemBoxResult
		{
			/// <summary>
			/// One reply entry copied from CCLConnect.Listener.ItemboxGet; only result is read,
			/// where 1 counts as received and any other value as refused.
			/// </summary>
			public int	id;
			public int	result;
		}

		//----------------------------
		// つめちぇき
		public bool CheckItemBox()
		{
			// False both before Awake has created the dictionary and when it is empty.
			if( m_dicItemData != null &&
			    m_dicItemData.Count != 0 )
			{
				return true;
			}

			return false;
		}

		//----------------------------
		// アイテムの数を確認
		public int GetItemBoxNum()
		{
			// Unlike CheckItemBox, this needs Awake to have created m_dicItemData.
			return m_dicItemData.Count;
		}
		
		//----------------------------
		// 生成時処理
		private void Awake()
		{
			// Parts are found by child path, so the prefab must keep these names; handlers are
			// bound by method name, and the Contains checks keep each from being added twice.
			Transform myTransform = this.transform;
			
			// 子検索
			m_oLeftButton               = myTransform.FindChild("Page/LeftButton").gameObject;
			m_oRightButton              = myTransform.FindChild("Page/RightButton").gameObject;
			m_lPage        				= myTransform.FindChild("Page/PageLabel").GetComponent<UILabel>();
			m_dicItemData				= new Dictionary<int, cItemboxData>();
			m_tButtonParent				= myTransform.FindChild("ItemList");
			m_gridItemList				= m_tButtonParent.GetComponent<UIGrid>();
			
			//全部受け取るボタンを登録する。
			EventDelegate sAllselfDelegate = new EventDelegate( this, "OnClickPageAllGet" );
			UIButton allButton = myTransform.FindChild("PageAllGetButton").GetComponent<UIButton>();
			if( ! allButton.onClick.Contains( sAllselfDelegate ) )
			{
				allButton.onClick.Add( sAllselfDelegate );
			}
			
			EventDelegate selfDelegate = new EventDelegate( this, "OnClickLeft" );
			UIButton leftButton = m_oLeftButton.GetComponent<UIButton>();
			if( ! leftButton.onClick.Contains( selfDelegate ) )
			{
				leftButton.onClick.Add( selfDelegate );
			}

			selfDelegate = new EventDelegate( this, "OnClickRight" );
			UIButton rightButton = m_oRightButton.GetComponent<UIButton>();
			if( ! rightButton.onClick.Contains( selfDelegate ) )
			{
				rightButton.onClick.Add( selfDelegate );
			}
			
			//ボタン生成
			m_aryItemButton = new cItemButton[MAXITEMNUM_ONEPAGE];
			for(int i = 0 ; i < m_aryItemButton.Length ; i++)
			{
				m_aryItemButton[i] = new cItemButton();
			}
			
			myTransform.FindChild("PageAllGetButton/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 249 );	//"一括受取り";
		}

		//----------------------------
		// GameObject有効化時　処理
		private void OnEnable()
		{
			//アイテムボックスデータ更新
			m_dicItemData.Clear ();
			// Walks the lists from the last index down to 0, reading all seven at the same index,
			// so they must be equally long; three entries give keys 2, 1, 0 in that insertion
			// order.
			for( int i = CCLConnect.Listener.ItemboxList.list_mid_category.Length - 1; 0 <= i; --i ) 
			{
				cItemboxData data = new cItemboxData();
				data.category = CCLConnect.Listener.ItemboxList.list_mid_category[i];
				data.item = CCLConnect.Listener.ItemboxList.list_mid_item[i];
				data.subject = CCLConnect.Listener.ItemboxList.list_mid_subject[i];
				data.number = CCLConnect.Listener.ItemboxList.list_number[i];
				data.serial = CCLConnect.Listener.ItemboxList.list_serial[i];
				data.num_mon = CCLConnect.Listener.ItemboxList.list_num_mon[i];
				data.num_day = CCLConnect.Listener.ItemboxList.list_num_day[i];
				data.ItemDataKey = i;
				
				m_dicItemData.Add (i, data);
			}

			//ボタン生成
			Vector3 buttonPos = Vector3.zero;
			
			//ボタンの名前はAから順に付ける。
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
			// Each button is named by decoding this single byte, which starts at 65 and is
			// incremented per button.
			byte[] bytes = new byte[]{65};
			
			for(int i = 0 ; i < MAXITEMNUM_ONEPAGE ; i++)
			{
				m_aryItemButton[i].m_Object = GameObject.Instantiate(m_oItemButtonTemp) as GameObject;
				m_aryItemButton[i].m_Object.transform.parent = m_tButtonParent;
				// Stacks buttons downward one grid cell apart: with cellHeight 100, button 3 sits
				// at local y = -300.
				buttonPos.y = -m_gridItemList.cellHeight * (float)i;
				m_aryItemButton[i].m_Object.transform.position = Vector3.zero;
				m_aryItemButton[i].m_Object.transform.localPosition = buttonPos;
				m_aryItemButton[i].m_Object.transform.localScale = Vector3.one;
				m_aryItemButton[i].m_Object.name = encoding.GetString(bytes);
				bytes[0]++;
				
				// All start hidden; SetItemButton shows only those that receive an entry.
				m_aryItemButton[i].m_Object.SetActive( false );
			}
			
			//初期化
			m_iPageNow = 0;
			
			//ページ数更新
			PageMaxUpdate();
			//アイテムボタン更新
			StartCoroutine( SetItemButton(m_iPageNow) );

			//通信開始可能に。
			m_bItemGetConnect = false;
		}
		
		//----------------------------
		// GameObject更新時　処理
		private void Update()
		{
		}
		
		//----------------------------
		// GameObject無効化時　処理
		private void OnDisable()
		{
			//生成したボタンを消去する
			DeleteItemButtonAll();
		}


		//----------------------------
		// 現在の最大ページ数更新
		private void PageMaxUpdate()
		{
			// Rounds up: 17 entries give 17 / 8 = 2 plus one for the remainder, so 3 pages; 16
			// give 2; 0 give 0, raised to 1 below.
			m_iPageMax = m_dicItemData.Count / MAXITEMNUM_ONEPAGE;
			if(m_dicItemData.Count % MAXITEMNUM_ONEPAGE != 0)
			{
				m_iPageMax++;
			}
			if(m_iPageMax == 0) m_iPageMax = 1;
			
			// After claims shrink the box, moves back to the last page, e.g. page index 2 with
			// only 2 pages left becomes 1.
			if(m_iPageNow >= m_iPageMax)
			{
				m_iPageNow = m_iPageMax -1;
			}
		}

		//----------------------------
		// 生成したボタンをすべて消す。
		private void DeleteItemButtonAll()
		{
			// Destroys each created object and resets its slot key to -1; OnDisable calls it, so
			// buttons last one enable cycle.
			if(m_aryItemButton == null) return;
			for(int i = 0 ; i < m_aryItemButton.Length ; i++)
			{
				if(m_aryItemButton[i].m_Object != null)
				{
					Destroy(m_aryItemButton[i].m_Object);
					m_aryItemButton[i].m_Object = null;
					m_aryItemButton[i].m_DicItemDataKey = -1;
				}
			}
		}

		//----------------------------
		// 生成したボタンをすべて非表示にする。
		private void HideItemButtonAll()
		{
			// Only hides; objects and their keys stay, unlike DeleteItemButtonAll.
			if(m_aryItemButton == null) return;
			for(int i = 0 ; i < m_aryItemButton.Length ; i++)
			{
				if(m_aryItemButton[i].m_Object != null)
				{
					m_aryItemButton[i].m_Object.SetActive( false );
				}
			}
		}

		//----------------------------
		// アイテムボタン、１ページ文更新　コルーチン
		private IEnumerator SetItemButton( int pageNo )
		{
			// Skips pageNo * 8 entries in the dictionary's value order, then fills slots from 0,
			// so shown slots always form a run starting at slot 0. Page 1 of 11 entries skips 8
			// and fills slots 0 to 2.
			int iSkipNum = pageNo * MAXITEMNUM_ONEPAGE;
			int iCnt = 0;
			// The template is active only while the rows are set up and is hidden again before the
			// grid is repositioned.
			m_oItemButtonTemp.SetActive( true );
			foreach( cItemboxData data in m_dicItemData.Values )
			{
				if( 0 < iSkipNum ) 
				{
					--iSkipNum;
					continue;
				}
				
				// ボタン生成
				m_aryItemButton[iCnt].m_Object.GetComponent<CItemboxButton>().SetInfo( this, data, iCnt );
				m_aryItemButton[iCnt].m_DicItemDataKey = data.ItemDataKey;
				m_aryItemButton[iCnt].m_Object.SetActive( true );

				++iCnt;

				if( MAXITEMNUM_ONEPAGE <= iCnt )
				{
					break;
				}
			}
			// Hides the slots a short last page leaves unused, such as 3 to 7 in the example
			// above.
			for( int i = iCnt; i < MAXITEMNUM_ONEPAGE; ++i)
			{
				m_aryItemButton[i].m_Object.SetActive( false );
			}
			m_oItemButtonTemp.SetActive( false );

			m_gridItemList.Reposition();
			// The page label and arrows are set only after the end of this frame.
			yield return new WaitForEndOfFrame();
				
			// ページ数更新
			m_lPage.text = (m_iPageNow + 1).ToString() + " / " + m_iPageMax.ToString();
			
			// 現在値から左右のボタンの制御
			if(m_iPageNow == 0)
			{
				// Hiding the left arrow on page 0 is the only lower bound for OnClickLeft.
				m_oLeftButton.SetActive( false );
			}
			else
			{
				m_oLeftButton.SetActive( true );
			}

			// With one page both arrows are hidden, since index 0 is also the last; on page 2 of 3
			// both show.
			if(m_iPageNow+1 == m_iPageMax)
			{
				m_oRightButton.SetActive( false );
			}
			else
			{
				m_oRightButton.SetActive( true );
			}
		}

		//----------------------------
		// アイテムボタン押下時処理
		public void OnClickItemButton( int dicID, int makeButtonID )
		{
			//押したボタンが想定外の番号か、通信中は受け付けない。
			if( ! m_dicItemData.ContainsKey( dicID ) || 
			    m_bItemGetConnect )
			{
				return;
			}
			// Wraps the single claim in one-element arrays; length 1 selects the single-entry
			// branch of CoItemGetConnect.
			int[] AA_serial = new int[1];
			int[] AA_dicID = new int[1];
			int[] AA_MakeButtonID = new int[1];
			AA_serial[0] = m_dicItemData[dicID].serial;
			AA_dicID[0] = dicID;
			AA_MakeButtonID[0] = makeButtonID;
			StartCoroutine( CoItemGetConnect( AA_serial, AA_dicID, AA_MakeButtonID ) );
		}


		//----------------------------
		// アイテム受取で通信
		private IEnumerator CoItemGetConnect( int[] arySerial, int[] aryDicID, int[] aryMakeButtonID )
		{
			// Set before sending so clicks during the wait are rejected.
			m_bItemGetConnect = true;
			// 送信
			CCLConnect.Instance.ConnecItemboxGet( arySerial );
			
			// 通信待機中
			yield return 0;
			// Yields once after sending, then waits frame by frame while the connection reports it
			// is online.
			while( CCLConnect.Instance.IsOnline )
			{
				yield return 0;
			}

			// 通信エラーが起きたときは、ここで落とす。
			if( CCLConnect.Instance.m_bConnectError )
			{
				// On a connection error shows the header again, clears the flag and ends without
				// touching entries or buttons.
				CMenuMan.Header.RootObj.SetActive( true );
				m_bItemGetConnect = false;
				yield break;
			}

			// 受取結果取得
			cItemBoxResult[] result = new cItemBoxResult[CCLConnect.Listener.ItemboxGet.list_id.Length];
			for(int i = 0 ; i < result.Length; i++)
			{
				result[i] = new cItemBoxResult();
				result[i].id = CCLConnect.Listener.ItemboxGet.list_id[i];
				result[i].result = CCLConnect.Listener.ItemboxGet.list_result[i];
			}

			// だめだったときは、エラーと一ページ文の更新を行って返却する。

			bool bGetGodPower = false;
			// A page claim with only one visible row also takes this branch.
			if( 1 == arySerial.Length )
			{
				// On refusal shows a warning chosen by category and ends without redrawing; the
				// entry stays and the flag is cleared.
				if( 1 != result[0].result )
				{
					//ユニットの場合は専用の警告文を表示。
					if(m_dicItemData[aryDicID[0]].category == (int)Enum.eREWARD_CATEGORY.CARD)
					{
						CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 46 ) );
					}
					else
					{
					CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 45 ) );	//"限界値を突破したので取得できません"
					}

					m_bItemGetConnect = false;
					yield break;
				}
				
				string	itemName = string.Empty;
				// Builds "name × count" for the message; PACK, BOOST_ITEM and unlisted categories
				// leave itemName empty.
				switch((Enum.eREWARD_CATEGORY)m_dicItemData[aryDicID[0]].category)
				{
				case Enum.eREWARD_CATEGORY.CARD:
					itemName = TextManager.Instance.GetText( eTEXT.UNIT_NAME, m_dicItemData[aryDicID[0]].item ) + " × " + m_dicItemData[aryDicID[0]].number;
					break;
				case Enum.eREWARD_CATEGORY.GOD_POWER:
					bGetGodPower = true;
					itemName = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 282 ) + " × " + m_dicItemData[aryDicID[0]].number;
					break;
				case Enum.eREWARD_CATEGORY.SKILL:
					itemName = TextManager.Instance.GetText( eTEXT.SKILL_NAME, m_dicItemData[aryDicID[0]].item ) + " × " + m_dicItemData[aryDicID[0]].number;
					break;
				case Enum.eREWARD_CATEGORY.FRAME:
					itemName = TextManager.Instance.GetText( eTEXT.eFRAME, m_dicItemData[aryDicID[0]].item ) + " × " + m_dicItemData[aryDicID[0]].number;
					break;
				case Enum.eREWARD_CATEGORY.ARC_BELLY:
					itemName = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 325 ) + " × " + m_dicItemData[aryDicID[0]].number;//"CP";
					break;
				case Enum.eREWARD_CATEGORY.USEABLE_ITEM:
					itemName = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 487 ) + " × " + m_dicItemData[aryDicID[0]].number;//"アイテム";
					break;
				case Enum.eREWARD_CATEGORY.SUMMON_STONE:
					itemName = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 539 ) + " × " + m_dicItemData[aryDicID[0]].number;//"アイテムボックス";
					break;
				case Enum.eREWARD_CATEGORY.EX_POINT:
					itemName = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 595 ) + " × " + m_dicItemData[aryDicID[0]].number;	//"アバター";
					break;
				case Enum.eREWARD_CATEGORY.PACK:
					break;
				case Enum.eREWARD_CATEGORY.BOOST_ITEM:
					break;
				}
				CUIYesNoOkWindow.Instance.OpenOk( string.Format( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 42 ) ,itemName) );

				// The claimed entry leaves both its slot and the dictionary; the redraw below
				// refills the page.
				m_aryItemButton[aryMakeButtonID[0]].m_DicItemDataKey = -1;
				m_dicItemData.Remove(aryDicID[0]);
			}
			else
			{
				// Received entries are removed one by one while refused ones stay; a single
				// refusal switches the message from the received count to the limit warning.
				bool bLimitOver = false;
				List<int> listGetMakeNo = new List<int>();
				List<int> listGetDicNo = new List<int>();

				for(int i = 0; i < result.Length; ++i )
				{
					if( 1 != result[i].result )
					{
						bLimitOver = true;
					}
					else
					{
						if(m_dicItemData[aryDicID[i]].category == (int)Enum.eREWARD_CATEGORY.GOD_POWER)
						{
							bGetGodPower = true;
						}
						listGetMakeNo.Add ( aryMakeButtonID[i] );
						listGetDicNo.Add( aryDicID[i] );
						
						m_aryItemButton[aryMakeButtonID[i]].m_DicItemDataKey = -1;
						m_dicItemData.Remove(aryDicID[i]);
					}
				}
				
				if( bLimitOver )
				{
					CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 44 ) );		//"所持限界を超えたので取得できないアイテムが存在します。"
				}
				else
				{
					CUIYesNoOkWindow.Instance.OpenOk( string.Format ( TextManager.Instance.GetText ( eTEXT.WARRING_MESSAGE, 43 ), listGetDicNo.Count) );	//listGetDicNo.Count + "個  の報酬を受け取りました。"
				}
			}
			
			// Recounts pages, which may move the current page back, then redraws it.
			PageMaxUpdate();
			StartCoroutine( SetItemButton( m_iPageNow ) );			
			// After god power was received, waits for the GP data request before clearing the
			// flag, so claims stay blocked meanwhile.
			if(bGetGodPower)
			{
				CWebAPIAccess.Instance.RequestGPData();
				
				while( CWebAPIAccess.Instance.bConnecting )
				{
					yield return null;
				}
			}

			m_bItemGetConnect = false;
			yield break;
		}

		//----------------------------
		// ユニット枠拡張通信
		void OKUnitFrame( bool yes )
		{
			// The yes branch only logs and leaves m_bItemGetConnect as it is; only the no branch
			// clears it.
			if( yes )
			{
				Debug.Log( "ユニット枠拡張通信" );
			}
			else
			{
				Debug.Log( "ユニット拡張枠購入しない。" );
				m_bItemGetConnect = false;
			}
		}

		//----------------------------
		// +++++++++++
		// キー処理
		//
		// 左ボタンプッシュ
		public void OnClickLeft()
		{
			// No bounds check here; SetItemButton hides the left arrow on page 0.
			m_iPageNow--;

			StartCoroutine( SetItemButton( m_iPageNow ) );
		}
		
		//----------------------------
		// 右ボタンプッシュ
		public void OnClickRight()
		{
			// Likewise the right arrow is hidden on the last page.
			m_iPageNow++;

			StartCoroutine( SetItemButton( m_iPageNow ) );
		}

		//-----------------------------
		// 全て受け取るボタン
		public void OnClickPageAllGet()
		{
			//通信中は受け付けない。
			if( m_bItemGetConnect )
			{
				return;
			}
			
			List<int> listSerial = new List<int>();
			List<int> listDicNo = new List<int>();
			List<int> listMakeButtonNo = new List<int>();
			// Visible slots run from 0 without gaps, so cnt equals each visible slot's index in
			// m_aryItemButton.
			int cnt = 0;
			//表示中のボタンをすべて集める
			foreach( cItemButton itembutton in m_aryItemButton )
			{
				//アクティブじゃなかったら見ない
				if( itembutton.m_Object == null ||
				   ! itembutton.m_Object.activeInHierarchy )
				{
					continue;
				}
				listSerial.Add( m_dicItemData[itembutton.m_DicItemDataKey].serial );
				listDicNo.Add( m_dicItemData[itembutton.m_DicItemDataKey].ItemDataKey );
				listMakeButtonNo.Add( cnt );
				++cnt;
			}

			//何もないときはスルー
			if( listSerial.Count == 0 )
			{
				return;
			}
			// 受取
			StartCoroutine( CoItemGetConnect( listSerial.ToArray(), listDicNo.ToArray(), listMakeButtonNo.ToArray() ) );
		}
	}
}
