/*
 * Runs a sample client flow through a listener. On match, it connects to the control center,
 * requests matching, waits for the ready event, disconnects, connects to the game-server address
 * the listener reports, and logs in. It then joins the anteroom, checks the field state, joins the
 * field, sends its party in a loop, submits a result and waits for the result event. Each step is
 * a coroutine chained with yield return StartCoroutine, and CoRequest is the shared pattern of
 * sending a request, polling each fixed update for the response and resetting that response slot.
 * FixedUpdate pumps the listener, Update shows m_sFlowState, and three views found by name switch
 * between start, battle and result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Client.Network;


namespace Ord.Client.Bradelin
{
	public class CNetSampleBradelin01 : MonoBehaviour
	{
		/// <summary>
		/// Passed to the listener's Init in Start.
		/// </summary>
		public bool	IsOnline	= false;

		private ICLListener m_cListener = null;

		public ICLListener Listener	{ get { return m_cListener; } }
		private	string	m_sFlowState = string.Empty;

		/// <summary>
		/// Set by ResultButton, checked on every pass of CoGame's loop, and cleared by Reset.
		/// </summary>
		private bool	m_bEnd	= false;

		// ビュー

		private GameObject m_startView;
		private GameObject m_battleView;
		private GameObject m_resultView;

		//

		private COneNotify m_myParty;

		private void Awake()
		{
			// Created in Awake so it exists before CoJoin writes the party and owner IDs into it.
			m_myParty	= new COneNotify();
		}

		private void Start()
		{
			m_cListener = new CPhotonCL();
			m_cListener.Init( IsOnline );

			// ビュー

			m_startView = GameObject.Find( "StartView" ) as GameObject;
			m_battleView = GameObject.Find( "BattleView" ) as GameObject;
			m_resultView = GameObject.Find( "ResultView" ) as GameObject;

			// Only the start view is visible until the match button is pressed.
			m_startView.SetActive( true );
			m_battleView.SetActive( false );
			m_resultView.SetActive( false );

		}

		private void	Update()
		{
			// ＵＩ更新

			CDebugText.AddText( m_sFlowState );

			// These strings must match the ones CoGame sets, or party info stops being shown.
			if(  m_sFlowState == "Game..." || m_sFlowState == "Wait for game start..." )
			{
				DisplayParties();
			}

		}

		/// <summary>
		/// The coroutines yield WaitForFixedUpdate, which resumes after FixedUpdate, so every poll
		/// sees the listener after an update.
		/// </summary>
		private void FixedUpdate()
		{
			// 通信更新

			Listener.Update();
		}
		
		private void Reset()
		{
			m_bEnd	= false;

			Listener.ResetRecvBuff();

			var dtInit	= new List<COneNotify>();
			// Builds 30 initial entries for party indices 0 to 29, each paired with the ID for -1
			// and zero values, before handing them to SetInitPos.
			for ( int i = 0 ; i < 30 ; i++ )
			{
				COneNotify	notify	= new COneNotify( CDef.PartyID_ItoS( i+0 ), CDef.PartyID_ItoS( -1 ), 0, 0, 0, 0, 0 );
				dtInit.Add( notify );
			}

			m_cListener.SetInitPos( dtInit );
		}

		/// <summary>
		/// 取得情報表示
		/// </summary>
		private void DisplayParties()
		{
			if( Listener != null
				&& Listener.dtFC.Count > 0 )
			{
				// Only the newest entry, the last in dtFC, is shown.
				COneFC oFC = Listener.dtFC[ Listener.dtFC.Count - 1 ];
				CDebugText.AddText( "FC = " + oFC.m_iFieldCount );
				CDebugText.AddText( oFC.ToString() );
			}
		}

		// ビュー操作

		public void MatchingButton()
		{
			// Reset runs before the entry flow so the end flag and receive buffer from an earlier
			// game are cleared.
			Reset();

			m_startView.SetActive( false );

			StartCoroutine( CoEntryProcess() );
		}

		public void ResultButton()
		{
			m_bEnd = true;
		}

		public void LeaveButton()
		{
			StartCoroutine( CoLeave() );

			// The result view is hidden immediately, while leaving and disconnecting continue in
			// CoLeave.
			m_resultView.SetActive( false );
		}

		public void ReGameButton()
		{
			Reset();

			m_resultView.SetActive( false );

			// Goes straight to CoJoin, skipping connect and login, so it relies on the game-server
			// connection from the previous game.
			StartCoroutine( CoJoin() );
		}

		// エラー処理

		void ErrorExit( string errorMessage )
		{
			Debug.LogError( errorMessage );
			// Application.Quit has no effect inside the editor, so there only the error log
			// appears.
			Application.Quit();
		}

		/// <summary>
		/// 参加までの流れ
		/// </summary>
		IEnumerator CoEntryProcess()
		{
			// Passed to CoRequest, which calls it when a request fails.
			Action errorAction = () => { ErrorExit( "CNetSampleBradelin01:CoEntryProcess" ); };

			// ControlCenterに接続

			m_sFlowState = "Connecting to Ord.ControlCenter...";
			yield return StartCoroutine( CoConnect( "127.0.0.1:4530", "Ord.ControlCenter" ) );
			// CoConnect also returns when the listener reports a disconnect, so the flow stops
			// here with the connecting state still shown.
			if ( !Listener.Connected ) yield break;

			// マッチング

			m_sFlowState = "Matching...";
			yield return StartCoroutine( CoRequest( 
				global::Ord.Common.Packet.PacketCode.PC_C2_CL_MATCHING_ENTRY,
				() => { Listener.RequestMatching( 1 ); },
				errorAction ) );

			// After the event arrives, its state is set back to NoInput so a later check does not
			// see the same event again.
			while ( !Listener.IsReceivedEvent( global::Ord.Common.Packet.EventCode.EV_C2_CL_READY_TOENTRY ) )
			{
				Debug.Log( "Wait Matching Completion..." );
				yield return new WaitForFixedUpdate();
			}
			Listener.SetEventState( global::Ord.Common.Packet.EventCode.EV_C2_CL_READY_TOENTRY, EventState.NoInput );

			if ( !Listener.MatchingComplete )
			{
				errorAction();
			}

			// ControlCenter切断
			m_sFlowState = "Disconnecting from Ord.ControlCenter...";
			yield return StartCoroutine( CoDisconnect() );

			// Server接続
			m_sFlowState = "Connecting to Ord.Server...";
			// The game-server address is whatever the listener holds once matching has completed.
			yield return StartCoroutine( CoConnect( Listener.GameServerAddress, "Ord.Server" ) );
			if ( !Listener.Connected ) yield break;

			// ログイン

			m_sFlowState = "Login...";
			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_LOGIN,
				() => { Listener.RequestLogin(); },
				errorAction ) );

			yield return StartCoroutine( CoJoin() );

		}

		/// <summary>
		/// 戦場までの流れ
		/// </summary>
		IEnumerator CoJoin()
		{
			Action errorAction = () => { ErrorExit( "CNetSampleBradelin01:CoJoin" ); };

			// 待合室へ入場
			m_sFlowState = "Join Anteroom...";
			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_ANTEROOM_JOIN,
				() => { Listener.RequestAnteJoin(); },
				errorAction ) );

			// 戦場状態確認（高速消化 or 待機 or 参加）

			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_FIELD_STATE,
				() => { Listener.RequestFieldState(); },
				errorAction ) );

			// WAIT goes straight to joining the field, GAME fast-forwards first, and RESULT
			// re-requests the field state until it leaves RESULT.
			switch ( Listener.FieldState )
			{
				case global::Ord.Common.FieldState.WAIT :
				{
					// 戦場参加
					break;
				}
				case global::Ord.Common.FieldState.GAME :
				{
					// 高速更新（途中で抜けた場合）
						
					m_sFlowState = "Fast-forwarding...";
					yield return StartCoroutine( CoFastGame() );

					break;
				}
				case global::Ord.Common.FieldState.RESULT :
				{
					// ランキング確定待ち

					m_sFlowState = "Wait Result Phase...";
					// Each pass sends a new field-state request and waits only for its response
					// before checking again.
					while ( Listener.FieldState == global::Ord.Common.FieldState.RESULT )
					{
						yield return StartCoroutine( CoRequest(
							global::Ord.Common.Packet.PacketCode.PC_FIELD_STATE,
							() => { Listener.RequestFieldState(); },
							errorAction ) );
					}

					break;
				}
			}


			// 戦場へ参加
			m_sFlowState = "Join Field...";
			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_FIELD_JOIN,
				() => { Listener.RequestFieldJoin(); },
				errorAction ) );

			// These IDs go into the party sent on every pass of CoGame.
			m_myParty.m_sPartyID		=  Listener.JoinPartyID;
			m_myParty.m_sOwnerUserID	=  Listener.LoginUserID;

			// Not yielded, so CoJoin finishes while the game loop keeps running on its own.
			StartCoroutine( CoGame() );

		}

		IEnumerator CoFastGame()
		{
			// 高速更新のみ

			do
			{
				// Runs at least one newest-update request and repeats while HaveFC is below
				// NewestFC. The null error action means failures are only logged.
				yield return StartCoroutine( CoRequest( 
				global::Ord.Common.Packet.PacketCode.PC_NEWEST_UPDATE,
				() => { Listener.RequestNewestUpdate(); },
				null ) );
			} while ( Listener.HaveFC < Listener.NewestFC );

		}

		IEnumerator CoGame()
		{
			// 待機状態確認
			m_sFlowState = "Wait for game start...";
			// Polls the field state once a second while it stays WAIT.
			while ( Listener.FieldState == global::Ord.Common.FieldState.WAIT )
			{
				yield return new WaitForSeconds( 1 );
				yield return StartCoroutine( CoRequest(
					global::Ord.Common.Packet.PacketCode.PC_FIELD_STATE,
					() => { Listener.RequestFieldState(); },
					null ) );
			}

			m_battleView.SetActive( true );

			// ゲーム
			m_sFlowState = "Game...";
			// The loop ends when ResultButton sets m_bEnd, or when HaveFC equals NewestFC and both
			// are 3000; HaveFC 2999 with NewestFC 3000 keeps looping.
			while ( !m_bEnd )
			{
				// 終了条件
				if( Listener.HaveFC == Listener.NewestFC && Listener.NewestFC == 3000 ) break;

				// アップデート要求
				var sendParty	= new List<COneNotify>();
				sendParty.Add( m_myParty );

				// The party is sent on every pass, and with the 0.2-second wait below that comes
				// to about five sends per second.
				Listener.RequestMoveParty( sendParty, null );

				 // 高速アップデート
				if( Listener.IsNoRequestedResponse( global::Ord.Common.Packet.PacketCode.PC_NEWEST_UPDATE ) )
				{
					// Started without yielding, so the loop does not block on it; a new request is
					// issued only while IsNoRequestedResponse reports none outstanding for this
					// code.
					StartCoroutine( CoRequest( 
						global::Ord.Common.Packet.PacketCode.PC_NEWEST_UPDATE,
						() => { Listener.RequestNewestUpdate(); },
						null ) );
				}

				// 送りたいフレームレートにしてください

				yield return new WaitForSeconds( 0.2f );

			}

			m_battleView.SetActive( false );

			StartCoroutine( CoResult() );

		}

		IEnumerator CoResult()
		{
			m_sFlowState = "Result...";

			Action errorAction = () => { ErrorExit( "CNetSampleBradelin01:CoResult" ); };

			// リザルト情報送信

			var result = new GAME_RESULT();
			// The submitted victory team is always EAST_TEAM.
			result.VictoryTeam = eTEAMID.EAST_TEAM;

			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_RESULT_SUBMIT,
				() => { Listener.RequestResultSubmit( result ); },
				errorAction ) );

			// ランキング決定まで待つ

			while ( !Listener.IsReceivedEvent( global::Ord.Common.Packet.EventCode.EV_RESULT ) )
			{
				Debug.Log( "Wait Result..." );
				yield return new WaitForFixedUpdate();
			}
			Listener.SetEventState( global::Ord.Common.Packet.EventCode.EV_RESULT, EventState.NoInput );
			
			// The team shown is the one the listener received with the result event, not the one
			// submitted.
			Debug.Log( "Victory Team - " + Listener.GameResult.VictoryTeam );
			m_sFlowState = "Result... Victory Team - " + Listener.GameResult.VictoryTeam;

			// result表示
			m_resultView.SetActive( true );

		}

		IEnumerator CoLeave()
		{
			// 戦場から抜けて待合室へ戻る
			m_sFlowState = "Leave";

			Action errorAction = () => { ErrorExit( "CNetSampleBradelin01:CoLeave" ); };

			yield return StartCoroutine( CoRequest(
				global::Ord.Common.Packet.PacketCode.PC_FIELD_LEAVE,
				() => { Listener.RequestFieldLeave(); },
				errorAction ) );

			// Server切断
			yield return StartCoroutine( CoDisconnect() );

			// The start view returns only after the field is left and the server is disconnected.
			m_startView.SetActive( true );

			m_sFlowState = string.Empty;

		}
	
		/// <summary>
		/// 接続
		/// </summary>
		IEnumerator CoConnect( string address, string name )
		{
			// Returns without error on a disconnect, so callers must check Listener.Connected
			// afterwards.
			Listener.RequestConnect( address, name );

			Debug.Log( string.Format( "CONNECTING! {0} - {1}", address, name ) );

			while ( !Listener.Connected )
			{
				// 切断された

				if ( Listener.Disconnected )
				{
					Debug.Log( string.Format( "DISCONNECTED! {0} - {1}", address, name ) );
					yield break;
				}

				yield return new WaitForFixedUpdate();
			}

			Debug.Log( string.Format( "CONNECTED! {0} - {1}", address, name ) );
		}

		/// <summary>
		/// 切断
		/// </summary>
		IEnumerator CoDisconnect()
		{
			Debug.Log( "DISCONNECTING!" );

			Listener.RequestDisconnect();
			// Waits until the listener reports Disconnected, one fixed step at a time.
			while ( !Listener.Disconnected )
			{
				yield return new WaitForFixedUpdate();
			}

			Debug.Log( "DISCONNECTED!" );
		}

		/// <summary>
		/// リクエスト処理
		/// </summary>
		IEnumerator CoRequest( global::Ord.Common.Packet.PacketCode code, Action request, Action errorAction )
		{
			// リクエスト実行
			request();

			// レスポンス待ち
			while ( !Listener.IsReceivedRequestResponse( code ) )
			{
				yield return new WaitForFixedUpdate();
			}

			// The state is read before the slot is reset to NoInput, so the next request with the
			// same code waits for a fresh response rather than seeing this one.
			RequestState state = Listener.GetRequestResponse( code );

			Listener.SetRequestResponse( code, RequestState.NoInput );

			// 成功チェック
			if ( state == RequestState.Failed )
			{
				// With a null errorAction, a failure is only logged and the calling flow carries
				// on.
				Debug.LogError( string.Format( "Request Failed! code={0}", code ) );
				if ( errorAction != null )
				{
					errorAction();
				}
			}
		}

	}

}
