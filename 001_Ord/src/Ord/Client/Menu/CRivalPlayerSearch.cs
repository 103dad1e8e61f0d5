/*
 * Lets the player look up a rival by an eight-character ID and open that player's detail page.
 * OnClickSearch validates the input, sends a search request and moves to WAIT_SEARCH; Success or
 * Failed then report the outcome. Success requests details for another player and moves to
 * WAIT_DETAIL. Update then opens the player page once IsOnline2 is false and hides this panel
 * until that page closes. Initialize must run first, because it finds the UI root that every other
 * method uses.
 */
using UnityEngine;
using Ord.Client;
using Ord.Client.Network;
using Ord.Common;
using Ord.Client.PlayerData;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	public class CRivalPlayerSearch : MonoBehaviour {
		public enum eSearchMode
		{
			NO_WAIT,
			WAIT_SEARCH,
			WAIT_DETAIL
		}
		
		/// <summary>
		/// Acts as a busy lock: clicks are ignored while a search or detail request is pending.
		/// </summary>
		eSearchMode m_eMode = eSearchMode.NO_WAIT;
		int m_iUserID = -1;
		Transform m_tUIRoot;
		
		bool m_bDetailView = false;
		
		public bool isDetailView()
		{
			return m_bDetailView;
		}

		// Use this for initialization
		void Start () {
		
		}
		
		public void GetUIParts()
		{
			m_tUIRoot = transform.FindChild( "UI_RivalPlayerSearch" );
		}

		public void Initialize () {

			GetUIParts();
			m_eMode = eSearchMode.NO_WAIT;
			m_tUIRoot.FindChild( "IDInput/Label" ).GetComponent<UILabel>().text = string.Empty;
			m_tUIRoot.FindChild( "IDInput/Label" ).GetComponent<UIInput>().value = string.Empty;
			//自分のUIDを取る為だけにつかう
			CProfileDetail detail = new CProfileDetail();
			detail.SetPacket( CCLConnect.Listener.PlayerData );
			m_iUserID = detail.UserID;

			UILabel myid = m_tUIRoot.FindChild( "MyID/Label" ).GetComponent<UILabel>();
			if( myid != null )
			{
				myid.text = CCLConnect.Instance.LoginPlayerID;
			}
		}
		
		void Update () {
			switch( m_eMode )
			{
			case eSearchMode.NO_WAIT:
				break;
			case eSearchMode.WAIT_SEARCH:
				break;
			case eSearchMode.WAIT_DETAIL:
				//詳細を表示する
				if( !CCLConnect.Instance.IsOnline2 )
				{
					m_eMode = eSearchMode.NO_WAIT;
					m_tUIRoot.gameObject.SetActive( false );
					
					m_tUIRoot.FindChild( "IDInput/Label" ).GetComponent<UILabel>().text = string.Empty;
					m_tUIRoot.FindChild( "IDInput/Label" ).GetComponent<UIInput>().value = string.Empty;
					m_bDetailView = true;
					//詳細からしまったら元に戻れるように
					CHomeTown_PlayerPage.OnCloseFunc =
					new CHomeTown_PlayerPage.Func( delegate
	                              {
										m_tUIRoot.gameObject.SetActive( true );
										m_bDetailView = false;
									} );
					CHomeTown_PlayerPage.SimpleOpenSearch();
				}
				break;
			}


		}
		public void OnClickSearch()
		{
			if( m_eMode == eSearchMode.WAIT_SEARCH )
			{
				return;
			}
			if( m_eMode == eSearchMode.WAIT_DETAIL )
			{
				return;
			}

			string id = m_tUIRoot.FindChild( "IDInput/Label" ).GetComponent<UILabel>().text;
			// Only the length is checked: a seven-character entry such as 1234567 shows message 24
			// and sends nothing.
			if( id.Length != 8 )
			{
				OpenError( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 24 ) );
				return;
			}

			m_eMode = eSearchMode.WAIT_SEARCH;
			CCLConnect.Instance.SearchRequest(id);
		}
		
		private void OpenError( string text )
		{
			m_tUIRoot.FindChild( "Error/message/Label" ).GetComponent<UILabel>().text = text;
			m_tUIRoot.FindChild( "Error" ).gameObject.SetActive( true );
			EventDelegate.Set( m_tUIRoot.FindChild( "Error/Back" ).GetComponent<UIButton>().onClick, new EventDelegate.Callback( CloseError ) );
			
		}
		private void CloseError()
		{
			m_tUIRoot.FindChild( "Error" ).gameObject.SetActive( false );
			CSoundMan.Play( "SE_c_0003" );
		}
		/// <summary>
		/// 入力したIDが正しかった
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void Success(int id)
		{
			//見つかった
			if( id == m_iUserID )
			{
				//自分は見ない
				m_eMode = eSearchMode.NO_WAIT;
				OpenError( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 26 ) );
			}else
			{
				CLogMan.Log( "Success:" + id );
				CCLConnect.Instance.GetDetail( id );
				m_eMode = eSearchMode.WAIT_DETAIL;
			}
		}
		
		public void Failed( eRESULT_RIVAL result )
		{
			//失敗
			string s = string.Empty;
			switch( result )
			{
			case eRESULT_RIVAL.NOT_FOUND: 
				s = TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 24 );	
				break;
			case eRESULT_RIVAL.BLOCK: 
			case eRESULT_RIVAL.BLOCKED: 
				s = TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 25 ); 
				break;
			case eRESULT_RIVAL.LIMIT_FOLLOW:  
			case eRESULT_RIVAL.LIMIT_FOLLOWER:        
			case eRESULT_RIVAL.LIMIT_BLACKLIST:        
				s = TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 27 );  
				break;
			case eRESULT_RIVAL.INVALID_PLAYER_ID:
				s = TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 24 );
				break;
			// Any result not listed shows the enum name as raw text.
			default:
				s = result.ToString();
				break;
			}
			OpenError( s );
			// Resetting to NO_WAIT lets OnClickSearch accept the next search.
			m_eMode = eSearchMode.NO_WAIT;
		}
	}
}
