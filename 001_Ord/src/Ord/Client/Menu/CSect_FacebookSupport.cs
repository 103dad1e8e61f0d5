/*
 * Shows the Facebook friend support screen, where the player sees their support friends, collects
 * accumulated support points, sends support to a friend, removes a friend or sends an invite. Each
 * server request sets one of three flags, and Update polls that flag every frame until CCLConnect
 * reports it is no longer online. A completed send or delete then starts a fresh member-list
 * request, whose result refills the list and is also stored in local save data. While the help
 * tutorial runs, m_bHelpMode makes every click handler return early; the tutorial's end callback
 * HelpModeEnd clears it.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Facebookフレンドサポート画面.
	/// </summary>
	[OrdMenuResist( "CSect_FacebookSupport" )]
	public class CSect_FacebookSupport : CSect_Base
	{
		/// <summary>
		/// Holds the ID chosen in OnClickDeletePlayerButton until the yes/no answer reaches
		/// OnDeletePlayerSelect, which clears it either way.
		/// </summary>
		string m_strDeleteReadyId;	//削除予定のプレイヤーID

		//サーバ通信状態制御
		bool m_bServerConnectUpdatePlayer;
		/// <summary>
		/// Set while a support-item receive request is pending; Update clears it once the request
		/// ends or the connection drops.
		/// </summary>
		bool m_bServerConnectRecvSupportItem;
		/// <summary>
		/// Shared by both send and delete requests, because both end the same way: with a refresh
		/// of the member list.
		/// </summary>
		bool m_bServerConnectSendorDelete;

//ヘルプモード
		bool m_bHelpMode;

		protected override void GUITable()
		{
			// Back jumps to the main menu section, and Help runs OnHelpButton.
			m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T( "戻る" ), "BackButton", "OnClickJumpSect", Sect_MainMenu ),//戻る
				new CUIPartsData( CTrs.T( "ヘルプ" ), "HelpButton", "OnHelpButton", null ),//ヘルプ
			};
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/FacebookSupport" };
		}


		// 画面名
		public override string Caption()
		{
			string str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 52 ); 
			return str;
		}

		//セクションを開いた所だった		無限ループ気をつけて
		public override void OnBind()
		{
			base.OnBind();

			// Camera movement is locked for this screen and unlocked again in OnSeparate, which
			// also reverses each header change made here.
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( false );
			CMenuMan.Header.RootObj.SetActive( true );
			CMenuMan.Header.HomeButton.SetActive( false );
			CMenuMan.Header.HelpButton.SetActive( true );

			CMenuMan.BackBlack = true;

			// Clears the flags so a request left over from an earlier visit is not polled on this
			// one.
			m_bServerConnectUpdatePlayer = false;
			m_bServerConnectRecvSupportItem = false;
			m_bServerConnectSendorDelete = false;

			m_bHelpMode = false;
		}

		//セクションを閉じた所だった		無限ループ気をつけて
		public override void OnSeparate()
		{
			base.OnSeparate();
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );
			CMenuMan.Header.RootObj.SetActive( false );
			CMenuMan.Header.HomeButton.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( false );

			CMenuMan.BackBlack = false;

			m_bHelpMode = false;
		}

		public override void Update()
		{
			base.Update();

			// Polling pattern shared by all three flags: the flag stays set while IsOnline is
			// true, and the result is handled in the first frame IsOnline reads false.
			if ( m_bServerConnectUpdatePlayer )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					m_bServerConnectUpdatePlayer = false;
					UpdateSupportPlayerData();

					// The collect button is enabled only when the server reports more than zero
					// points. For example, a point value of 0 leaves it disabled.
					m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().SetSupplyGetButtonStatus( CCLConnect.Listener.SupportList.point > 0 );

					//LocalSaveFriendSup
					CLocalSaveData.m_SaveData.FriendSup.point = CCLConnect.Listener.SupportList.point;
					// The friend count stored locally is simply the number of entries in the
					// returned user ID list.
					CLocalSaveData.m_SaveData.FriendSup.friendNum = CCLConnect.Listener.SupportList.list_user_id.Length;
					CLocalSaveData.Save( CLocalSaveData.eDATATYPE.FRIENDSUPPORT );
				}
				else
				{
					// A dropped connection clears the flag and returns at once, so the remaining
					// flag checks are skipped for this frame.
					if ( CCLConnect.Listener.Connected == false && CCLConnect.Listener.Disconnected == true )
					{
						CLogMan.Log( "Connected Error" );
						m_bServerConnectUpdatePlayer = false;
						return;
					}
				}
			}

			if ( m_bServerConnectRecvSupportItem )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					// The flag is cleared first so the result window opens only once.
					m_bServerConnectRecvSupportItem = false;

					//Window表示
					Ord.Client.Render.UI.MenuParts.CUIMaterialGetWindow.Instance.Open(
						CCLConnect.Listener.SupportRecv.cur_material, CCLConnect.Listener.SupportRecv.recv_material,
						false
						);

					// After a successful collect, all points count as received, so the saved point
					// total drops to 0 and the button is disabled.
					CLocalSaveData.m_SaveData.FriendSup.point = 0;
					CLocalSaveData.Save( CLocalSaveData.eDATATYPE.FRIENDSUPPORT );
					m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().SetSupplyGetButtonStatus( false );
				}
				else
				{
					if ( CCLConnect.Listener.Connected == false && CCLConnect.Listener.Disconnected == true )
					{
						CLogMan.Log( "Connected Error" );
						m_bServerConnectRecvSupportItem = false;
						return;
					}
				}
			}

			if ( m_bServerConnectSendorDelete )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					// The refresh request sets m_bServerConnectUpdatePlayer, but that check runs
					// earlier in Update, so the refreshed list is handled from the next frame on.
					m_bServerConnectSendorDelete = false;
					//リストの更新
					m_bServerConnectUpdatePlayer = true;
					CCLConnect.Instance.ConnectSupportMemberGet();
				}
				else
				{
					if ( CCLConnect.Listener.Connected == false && CCLConnect.Listener.Disconnected == true )
					{
						CLogMan.Log( "Connected Error" );
						m_bServerConnectSendorDelete = false;
						return;
					}
				}
			}
		}

		/// <summary>
		/// 初期化処理解放処理が始まった直後。
		/// </summary>
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();

			// The member list is requested only if no request is running; otherwise nothing starts
			// it on this visit.
			if ( !CCLConnect.Instance.IsOnline )
			{
				m_bServerConnectUpdatePlayer = true;
				CCLConnect.Instance.ConnectSupportMemberGet();
			}
			// The list stays hidden until UpdateSupportPlayerData has filled it and shows it
			// again.
			m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().SetItemRender( false );

		//助手ヘルプが終わっていない場合
			if( CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 96 ) == 0 )
			{
				// The score entry read with 96 is used as a one-time marker. While it is 0, the
				// help tutorial starts here, and it is then set to 1, so later visits skip the
				// automatic help.
				CTutorial.Instance.StartPlaymakerFSM( "FacebookSupHelp", HelpModeEnd, true, true );
				m_bHelpMode = true;
				CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 96, 1 );
			}
		}


		/// <summary>
		/// サポートプレイヤーデータの更新命令
		/// </summary>
		public void UpdateSupportPlayerData()
		{
			CLogMan.Log( "サポートプレイヤーのデータ取り込み", eLOGCOLOR.g );

			// Existing rows are cleared before the list is rebuilt, so removed friends do not
			// remain on screen.
			m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().ResetData();
			// The loop count comes from list_user_id, and the other arrays are read with the same
			// index, so each of them must be at least that long.
			for ( int i = 0; i < CCLConnect.Listener.SupportList.list_user_id.Length; i++ )
			{
				m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().SetPlayerData( i,
					CCLConnect.Listener.SupportList.list_user_id[ i ],
					CCLConnect.Listener.SupportList.list_fb_id[ i ],
					Render.CRenderDef.GetCardNo2Name( CCLConnect.Listener.SupportList.list_uid_face[ i ] ),
					CCLConnect.Listener.SupportList.list_name[ i ],
					TextManager.Instance.GetText( eTEXT.PLAYER_NAME_TITLE, CCLConnect.Listener.SupportList.list_mid_nickname[ i ] ),//称号
					CheckSupplyActive( CCLConnect.Listener.SupportList.list_send_wait[ i ] ) );
			}

			m_oMyPrefabs[ 0 ].GetComponent<CUIFacebookSupport>().SetItemRender( true );
		}

		/// <summary>
		/// 受け取りボタンを押した
		/// </summary>
		public void OnClickSupplyGetButton()
		{
			// Every click handler on this screen starts with this guard, so no input is taken
			// while the help tutorial is running.
			if ( m_bHelpMode == true )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			if ( !CCLConnect.Instance.IsOnline )
			{
				CCLConnect.Instance.ConnectSupportRecv();
				m_bServerConnectRecvSupportItem = true;
			}
		}


		/// <summary>
		/// 招待ボタンを押した
		/// </summary>
		public void OnClickInviteButton()
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			CLogMan.Log( "招待おくる", eLOGCOLOR.g );
			CSoundMan.Play( "SE_c_0002" );

			CFacebookAccess.Instance.FBInviteWindow();
		}

		/// <summary>
		/// 送るボタンを押した 引数としてプレイヤー名とそのユーザーIDが送られてくる
		/// </summary>
		public void OnClickSupplySendButton( string[] userData )
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			// userData[0] must parse as an int, or int.Parse throws before the server request is
			// sent. userData[1] is passed to both the Facebook request and the server call.
			CFacebookAccess.Instance.FBRequestSend( userData[ 1 ] );
			CCLConnect.Instance.ConnectSupportSend( int.Parse( userData[ 0 ] ), userData[ 1 ] );
			// Reuses the send-or-delete flag, so a completed send also reloads the member list.
			m_bServerConnectSendorDelete = true;
		}

		/// <summary>
		/// 受け取り済みプレイヤーを押した際の処理
		/// </summary>
		public void OnClickSupplySendError()
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			// Only an OK dialog with warning text 51 is shown, and no server request is made.
			CUIYesNoOkWindow.Instance.OpenOk(
				TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 51 ),
				null,
				string.Empty
				);
		}

		/// <summary>
		/// プレイヤー削除
		/// </summary>
		public void OnClickDeletePlayerButton( string userId )
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			// The ID is kept in a field because the yes/no window calls back later, with only the
			// answer.
			m_strDeleteReadyId = userId;

			CUIYesNoOkWindow.Instance.OpenYesNo(
				TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 52 ),
				this.OnDeletePlayerSelect,
				string.Empty,
				string.Empty
				);
			CSoundMan.Play( "SE_c_0002" );
		}

		public void OnDeletePlayerSelect( bool isYes )
		{
			if ( isYes )
			{
				CLogMan.Log( "プレイヤー削除" + m_strDeleteReadyId, eLOGCOLOR.g );
				// Setting the flag makes Update reload the list after the delete finishes.
				CCLConnect.Instance.ConnectSupportMemberDelete( m_strDeleteReadyId );
				m_bServerConnectSendorDelete = true;

			}
			m_strDeleteReadyId = string.Empty;
		}

		/// <summary>
		/// プレイヤー情報を見に行く
		/// </summary>
		public void OnClickPlayerPage( int userId )
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			CLogMan.Log( "プレイヤーページOpen：" + userId.ToString(), eLOGCOLOR.g );

			// The current caption is passed along with the user ID when opening the player page.
			CPlayerPage.Open( userId, Caption() );
		}

//	ヘルプページ
		public void OnHelpButton()
		{
			if ( m_bHelpMode == true )
			{
				return;
			}

			// Unlike the first-visit path in InitStartUpdate, this does not touch the score
			// marker.
			CTutorial.Instance.StartPlaymakerFSM( "FacebookSupHelp", HelpModeEnd, true, true );
			m_bHelpMode = true;
		}

		/// <summary>
		/// ヘルプ終了時のコールバック
		/// </summary>
		public void HelpModeEnd()
		{
			// Called by the tutorial when it finishes, and it re-enables all click handlers.
			m_bHelpMode = false;
		}

		/// <summary>
		/// 前回の送信から23時間経過していれば送信可能
		/// </summary>
		public bool CheckSupplyActive( long date )
		{
			//UTCに9時間足すと日本時間
			System.DateTime getTime = System.DateTime.UtcNow + System.TimeSpan.FromHours( 9 );
			ConsoleInput.AddText( "NowTime:" + ( ( getTime.Ticks / 10000000 ).ToString() ) );
			ConsoleInput.AddText( "GetTime:" + ( ( date / 10000000 ).ToString() ) );
			ConsoleInput.AddText( "SubTime:" + ( ( ( getTime.Ticks / 10000000 ) - ( date / 10000000 ) ).ToString() ) );

			// Both values are cut down to whole seconds (10,000,000 ticks per second) before
			// subtracting, and sending is allowed only when more than 82,800 seconds (23 hours)
			// have passed. For example, a gap of exactly 82,800 seconds returns false and 82,801
			// returns true. date must be in ticks on the same offset clock for this to hold.
			return ( ( getTime.Ticks / 10000000 ) - ( date / 10000000 ) > 23 * 60 * 60 );
		}

	} //public class CSect_FacebookSupport
} //namespace Ord.Client.Menu
