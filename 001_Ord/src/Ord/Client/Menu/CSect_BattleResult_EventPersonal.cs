/*
 * Shows the result screen for an event personal battle, using the shared "MenuPanel/BattleResult"
 * prefab. Each frame, Update waits for IsReadyUpdate and then, once per bind (guarded by
 * m_isStart), logs the event points and passes the game result from CCLConnect.Listener to
 * CBattleResultManager. A debug timer can then count down and start a rematch on its own. A
 * pending m_isSkipResult request sends Update straight into the rematch. Leaving the section turns
 * the battle scene off, stops the result BGM and clears m_isStart, so the next bind sends the
 * result data again.
 */
namespace Ord.Client.Menu
{
	using HutongGames.PlayMaker;

	using System;
	using System.Collections;

	using UnityEngine;

	using Ord.Client.Battle;
	using Ord.Client.Common;
	using Ord.Client.Render;
	using Ord.Client.Render.Header;
	using Ord.Client.Render.UI.ShareParts;
	using Ord.Client.Sound;
	using Ord.Common;
	using Ord.Common.Enum;

	using HashTable = System.Collections.Hashtable;

	/// <summary>
	/// 個人戦リザルト（イベント用）
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult_EventPersonal" )]
	public class CSect_BattleResult_EventPersonal : CSect_BattleResultBase
	{
		public override String[] MyPrefabName()
		{
			return new String[1] {
				"MenuPanel/BattleResult"
			};
		}

		/// <summary>
		/// バインド時の処理
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();
		}

		public override void OnSeparate()
		{
			CMenuMan.Instance.SetBattleScene( false );
			CBattleResultManager.Instance.StopBGM();
			
			base.OnSeparate();

			// Cleared after the base teardown so the next bind runs the one-time result setup in
			// Update again.
			m_isStart = false;

			CSoundMan.Play( "SE_c_0002" );
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			// Checked before the one-time setup and followed by a return, so a pending skip
			// request starts the rematch without handing any result data to the manager.
			if ( m_isSkipResult ) {
				OnClickRematchButton();
				return;
			}

			if ( !m_isStart && IsReadyUpdate() )
			{
				m_isStart = true;

				// Logs only the first three last-best values, although all five are passed to the
				// manager below.
				ConsoleInput.AddText( "GetEventPt:" + CCLConnect.Listener.GameResult.EventPoint );
				ConsoleInput.AddText( "LastPt1:" + CCLConnect.Listener.GameResult.LastBestPoint1 );
				ConsoleInput.AddText( "LastPt2:" + CCLConnect.Listener.GameResult.LastBestPoint2 );
				ConsoleInput.AddText( "LastPt3:" + CCLConnect.Listener.GameResult.LastBestPoint3 );

				// The player has won when the team they joined equals the winning team. The
				// perfect flag comes from the victory type alone.
				CBattleResultManager.Instance.SetEventPersonalResultData(
					CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam,
					CCLConnect.Listener.GameResult.VictoryType == eVICTORY_TYPE.PERFECT,
					CCLConnect.Listener.GameResult.BattlePoint,
					CCLConnect.Listener.GameResult.EventPoint,
					CCLConnect.Listener.GameResult.LastBestPoint1,
					CCLConnect.Listener.GameResult.LastBestPoint2,
					CCLConnect.Listener.GameResult.LastBestPoint3,
					CCLConnect.Listener.GameResult.LastBestPoint4,
					CCLConnect.Listener.GameResult.LastBestPoint5
				);

				// Auto-skip is armed only for a positive debug time. At 0 or below, the screen
				// waits for the player.
				if ( CDebugParam.Instance.ResultAutoSkipTime > 0.0f ) {
					m_NextTime = CDebugParam.Instance.ResultAutoSkipTime;
					m_isAutoSkip = true;
				}
			}

			if ( m_isAutoSkip )
			{
				// Counts down in seconds of frame time. For example, 3.0 at 60 frames per second
				// reaches zero after about 180 frames.
				m_NextTime -= Time.deltaTime;

				if ( m_NextTime <= 0.0f ) {
					// 自動的に出撃する.
					OnClickRematchButton();
				}
			}
		}

		/// <summary>
		/// ページ最上部の表記.
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( "個人リザルト" );
		}
		
		/// <summary>
		/// スキップボタンを押した時の処理
		/// </summary>
		public override void OnClickSkipButton()
		{
			// The section is left only when PushSkipButton returns true. A false result keeps the
			// result screen open.
			if ( CBattleResultManager.Instance.PushSkipButton() )
			{
				CLobiRecController.Instance.OnBattleEnd();
				CBattleResultManager.Instance.ExitEventPersonalResultSection();
			}
		}

		/// <summary>
		/// 再出撃する
		/// </summary>
		public void OnClickRematchButton()
		{
			// The jump to CSect_BattleWorld happens inside the approval window's callback, not
			// directly here.
			CLobiRecController.Instance.OpenApprovalWindow( () => {
				OnClickJumpSect( "CSect_BattleWorld" );
			});

			// Cleared right away so the skip branch in Update stops calling this method.
			m_isSkipResult = false;
		}

		/// <summary>
		/// ホームタウンに戻る
		/// </summary>
		public void OnClickHomeTown()
		{
			// Leaves the game room before moving to the home town section.
			CCLConnect.Instance.ExitGameRoom();

			OnClickJumpSect( "CSect_HomeTown" );
		}
	}
}
