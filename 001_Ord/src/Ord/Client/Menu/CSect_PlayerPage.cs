/*
 * Shows a rival player's page. A caller stores the rival id and header name in static fields and
 * changes to this section, and OnBind then asks CCLConnect for that rival's data. Update polls
 * CCLConnect's IsOnline2 and IsOnline flags to see when the rival-data, BlackRequest, follow and
 * unfollow requests have finished. Depending on the result it fills the page, leaves the section,
 * or restores the follow display. The CPlayerPage component on the first prefab draws the page,
 * and the OnClick...Button methods raise the matching wait flag when a request is sent.
 */
using UnityEngine;

using Ord.Common;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_PlayerPage")]
	public class CSect_PlayerPage : CSect_Base
	{

		/// <summary>
		/// Each wait flag marks a CCLConnect request whose end Update has not yet seen. OnBind
		/// clears all four so that a re-entered section starts with nothing pending.
		/// </summary>
		private bool	m_bWaitRivalData	= false;
		private bool	m_bWaitBlackButton	= false;
		private bool	m_bWaitFollowButton	= false;
		private bool	m_bWaitUnFollowButton	= false;

		/// <summary>
		/// Found or added on the first prefab in Initialize and null until then, which is why
		/// FinalizePlayerPage checks it.
		/// </summary>
		private CPlayerPage	UIControll;

		#region Static Methods
		/// <summary>
		/// Static so the id outlives the section change: OpenSection sets it before ChangeSect, and
		/// OnBind reads it.
		/// </summary>
		private static int s_iRivalID;

		public static void SetID( int id )
		{
			s_iRivalID = id;
		}

		private static string s_sHeaderName = string.Empty;

		public static void SetHeaderName( string name )
		{
			s_sHeaderName = name;
		}

		public static void OpenSection( int iRivalID, string sHeaderName )
		{
			// Opening is refused while either connection flag is set, and the stored id and header
			// then stay as they were.
			if ( CCLConnect.Instance.IsOnline )	return;
			if ( CCLConnect.Instance.IsOnline2 )	return;
			
			SetID( iRivalID );
			SetHeaderName( sHeaderName );
			
			CMenuMan.Instance.ChangeSect( "CSect_PlayerPage" );
		}
		public static void OpenSection( int iRivalID )
		{
			// Without a name, a fixed default header text is used.
			OpenSection( iRivalID, "ライバルページ仮" );
		}
		#endregion
		
		
		protected override void GUITable()
		{
			// Each entry binds a header button to a method of this class by name. The home entry
			// passes Sect_MainMenu as its argument.
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"),		"BackButton",	"OnClickJumpSectBack",		null ),
				new CUIPartsData( CTrs.T("ホーム"),	"HomeButton",	"OnClickJumpSectBackHome",	Sect_MainMenu ),
			};
		}
		
		public override void  OnBind()
		{
			m_bWaitRivalData	= false;
			m_bWaitBlackButton	= false;
			m_bWaitFollowButton	= false;
			m_bWaitUnFollowButton	= false;
			
			base.OnBind();
			
			CMenuMan.Header.RootObj.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( false );
			CMenuMan.Header.HomeButton.SetActive( true );
			
			// The request is sent first and the flag raised after it. Update treats the data as
			// arrived once IsOnline2 reads false.
			CCLConnect.Instance.RequestRivalData( s_iRivalID );
			m_bWaitRivalData	= true;
		}
		
		public override string[] MyPrefabName()
		{
			return new string[]{
				"MenuPanel/PlayerPage",
			};
		}
		
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			Initialize();
		}
		
		public override void OnSeparate()
		{
			base.OnSeparate();
			FinalizePlayerPage();
		}
		
		public override string Caption()
		{
			// A null header gives an empty caption. Any other value, including the empty default,
			// goes through CTrs.T.
			if ( s_sHeaderName == null )	return string.Empty;
			return CTrs.T(s_sHeaderName);
		}
		
		public override void Update()
		{
			base.Update();

			if ( m_bWaitRivalData )
			{
				 // The flag is cleared as soon as IsOnline2 is false, so the result is handled on
				 // one Update only.
				 if ( !CCLConnect.Instance.IsOnline2 )
				{
					m_bWaitRivalData	= false;
					
					if ( !CCLConnect.Instance.m_bConnectError )
					{
						// A BLACK relation returns to the last section and shows a warning window
						// instead of the page. The return skips the remaining checks for this
						// call.
						if ( CCLConnect.Instance.RivalData.Relation == eRivalStatus.BLACK )
						{

							OnClickJumpSect	( CMenuMan.Instance.LastSect );
							string error = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 25);
							CUIYesNoOkWindow.Instance.OpenOk	( error );

							return;
						}
						
						OnLoadRivalData();
					}
					else
					{
						// On a connection error the section is left without showing any data.
						OnClickJumpSect	( CMenuMan.Instance.LastSect );
					}
				}
			}
			
			if ( m_bWaitBlackButton )
			{
				// Once IsOnline clears, the page is closed and the player sent back to the last
				// section, whatever the request returned.
				if ( !CCLConnect.Instance.IsOnline )
				{
					m_bWaitBlackButton	= false;
					 
					UIControll.Close();
					 
					OnClickJumpSect( CMenuMan.Instance.LastSect );
				}
			}
			
			if ( m_bWaitFollowButton )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					m_bWaitFollowButton	= false;
					
					// On success the follow count on the home-town rival icon rises by one. On
					// error the page is set back to not-following, its icon redrawn and the header
					// shown again.
					if ( !CCLConnect.Instance.m_bConnectError )
					{
						CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(1);
					}
					else
					{
						UIControll.SetFollowState( false );
						UIControll.FollowIconReflesh();
						
						CMenuMan.Header.RootObj.SetActive( true );
					}
				}
			}
			
			if ( m_bWaitUnFollowButton )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					m_bWaitUnFollowButton	= false;
					
					// Mirror of the follow case: success lowers the icon's count by one, and an
					// error restores the following state.
					if ( !CCLConnect.Instance.m_bConnectError )
					{
						CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(-1);
					}
					else
					{
						UIControll.SetFollowState( true );
						UIControll.FollowIconReflesh();
						
						CMenuMan.Header.RootObj.SetActive( true );
					}
				}
			}
		}
		

		private void OnLoadRivalData()
		{
			UIControll.SetRivalData( CCLConnect.Instance.RivalData );
		}
		
		public void OnClickJumpSectBack()
		{
			OnClickJumpSect( CMenuMan.Instance.LastSect );
		}

		public void OnClickJumpSectBackHome(string sectName){
			if ( CCLConnect.Instance.IsOnline )	return;
			OnClickJumpSect("CSect_HomeTown");
		}
		
		private void Initialize()
		{
			// The first prefab is MenuPanel/PlayerPage from MyPrefabName. A CPlayerPage is added
			// when the prefab has none, so the calls below always have a component.
			UIControll = m_oMyPrefabs[ 0 ].GetComponent<CPlayerPage>();
			
			if ( UIControll == null )	UIControll = m_oMyPrefabs[ 0 ].AddComponent<CPlayerPage>();
			
			UIControll.enabled = true;
			
			// GetUIParts runs before Initialize. The section then registers itself and its close
			// callback before the root is shown.
			UIControll.GetUIParts();
			UIControll.Initialize();
			
			//フレンドボタン有効
			UIControll.ViewFollowButton(true);

			//閉じる時の動作を登録する
			UIControll.SetOnCloseFunc( OnClosePlayerPage );
			
			UIControll.SetSection( this );
			
			UIControll.ViewRoot();
		}
		
		private void OnClosePlayerPage()
		{
		}
		
		private void FinalizePlayerPage()
		{
			// Guards against leaving the section before InitStartUpdate has run Initialize.
			if ( UIControll != null )
			{
				UIControll.Close();
				UIControll.enabled = false;
			}
		}
		
		public void OnClickHelp()
		{
		}


		protected override void	CreateUIParts()
		{
			base.CreateUIParts();
		}
		
		
		#region CPlayerPageからの通知
		public void OnClickBlackButton( int id )
		{
			// The flag is raised before the request here but after it for follow and unfollow.
			// Either way, Update reacts only on a later call.
			m_bWaitBlackButton	= true;
			
			CCLConnect.Instance.BlackRequest( id );
		}
		
		public void OnClickFollowButton( int id )
		{
			CCLConnect.Instance.FollowRequest_Simple( id );

			m_bWaitFollowButton	= true;
		}
		
		public void OnClickUnFollowButton( int id )
		{
			CCLConnect.Instance.UnFollowRequest_Simple( id );

			m_bWaitUnFollowButton	= true;
		}
		#endregion
	}
}
