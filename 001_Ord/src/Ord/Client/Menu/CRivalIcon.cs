/*
 * Drives the hometown rival icon. Clicking its sprite button opens the rival menu. The icon also
 * keeps a follow count that other code sets, adds to and reads. A click records the access time,
 * and Update uses that time and the online state to decide whether the hourly check is skipped.
 * OnHomeTownSect arms a wait that, while offline, clears the checked flag so the check is
 * considered again.
 */
using UnityEngine;
using Ord.Client;
using Ord.Client.Network;
using Ord.Common;
using Ord.Client.Sound;


namespace Ord.Client.Menu
{
	public class CRivalIcon : MonoBehaviour {
		private bool m_bChecked = true;

		private static System.DateTime s_lastAccess;
		private bool s_bAccessed;

		private int nowFollowNum;
		/// <summary>
		/// Returns null when the menu manager or the UI part is missing, so callers must check the
		/// result.
		/// </summary>
		public static CRivalIcon GetInstance()
		{
			if( CMenuMan.Instance == null )
				return null;

			GameObject obj = CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown/UI_RivalIcon" );

			if( obj == null )
				return null;

			return obj.GetComponent<CRivalIcon>();
		}
		
		public void ViewNoticeIcon( bool bView )
		{
			// Shows or hides two badges together: the icon's own notice badge and the one in the
			// rival menu's follower list.
			transform.FindChild( "NoticeIcon" ).gameObject.SetActive( bView );
			CMenuMan.Instance.GetGUIParts( "MenuPanel/Rival/UI_RivalMenu/FollowerList_Sprite/NoticeIcon" ).SetActive( bView );
		}
		
		public void SetFollowerNum( int num )
		{
		}

		public void SetFollowNum( int num )
		{
			nowFollowNum = num;
		}
		public void AddFollowNum( int num )
		{
			nowFollowNum += num;
		}
		public int GetFollowNum( )
		{
			return nowFollowNum;
		}
		bool m_bCheckingFollower = false;
		private void OnFollowerCheckStart()
		{
			m_bCheckingFollower = true;
		}

		public void OnFollowerCheckEnd()
		{
			if( m_bCheckingFollower )
			{
				m_bCheckingFollower = false;
			}
		}

		// Use this for initialization
		void Start() {
			ViewNoticeIcon(false);
			EventDelegate.Set( transform.FindChild( "Sprite" ).GetComponent<UIButton>().onClick,
			                  new EventDelegate.Callback( OpenRivalMenu ) );
		}
		
		// Update is called once per frame
		void Update() {

			if( m_bWaitOnHometownAction )
			{
				if( !CCLConnect.Instance.IsOnline )
				{
					m_bChecked = false;
					m_bWaitOnHometownAction = false;
					return; 
				}
			}
			if( !m_bChecked )
			{
				//１時間に１回アクセスしてチェック
				if( s_bAccessed )
				{
					var dateNow = System.DateTime.Now;
					var TimeSpan = dateNow - s_lastAccess;
					// Compare returns -1 when less than an hour has passed; for example, a click
					// 30 minutes ago marks the check done and returns.
					if( System.TimeSpan.Compare( TimeSpan,  System.TimeSpan.FromHours( 1 ) )==-1 )
					{
						//まだチェックしない
						m_bChecked=true;
						return;
					}
				}
				//オフラインならチェックしない
				if( !CCLConnect.Instance.IsOnline )
				{
					m_bChecked = true;
					return; 
				}
			}
		}
		
		void OpenRivalMenu()
		{
			if( CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown" ).GetComponent<CHomeTown>().CheckClickLimit() )
			{
				return;
			}
			
			//一時的な制限をしているかチェック
			if( ( CCLConnect.Listener.ChallengeInfo.function_disable_status & 131072 ) != 0 )
			{
				return;
			}
			

			s_lastAccess = System.DateTime.Now;
			s_bAccessed = true;

			// ライバルメニュー表示
			CMenuMan.Instance.ChangeSect( "CSect_RivalMenu" );
			CSoundMan.Play( "SE_c_0002" );
		}

		bool m_bWaitOnHometownAction = false;
		public void OnHomeTownSect()
		{
			//チェックだめならもう一度チェックできるようにする
			m_bWaitOnHometownAction = true;
		}
	}
}
