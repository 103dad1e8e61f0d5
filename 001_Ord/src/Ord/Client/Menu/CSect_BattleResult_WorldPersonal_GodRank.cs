/*
 * Shows the result screen for a rank-point world ranking personal battle. Once IsReadyUpdate
 * holds, Update looks up the master row for the player's previous god rank and passes the win,
 * perfect and point data to CBattleResultManager, then arms the debug auto-skip timer. A pending
 * skip request instead starts the rematch at once.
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
	/// 個人戦リザルト（ワールドランキング用）
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult_WorldPersonal_GodRank" )]
	public class CSect_BattleResult_WorldPersonal_GodRank : CSect_BattleResult_PersonalBase
	{
		public override String[] MyPrefabName()
		{
			return new String[1] {
				"MenuPanel/BattleResult"
			};
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			// Runs before the setup and returns, so a skip request never sends rank data.
			if ( m_isSkipResult ) {
				OnClickRematchButton();
				return;
			}

			if ( !m_isStart && IsReadyUpdate() )
			{
				m_isStart = true;

				// Without the rank master no result data is sent and only a log line is written,
				// but the auto-skip below is still armed.
				if( MGodRankMaster.Instance != null )
				{
					MGodRankMasterData mGodData;
					// bGodData records whether a row for the previous rank exists. It decides
					// which threshold is passed below.
					bool bGodData = MGodRankMaster.Instance.TryGetMasterData( CCLConnect.Listener.GameResult.LastGodRank, out mGodData );

					// Point gain is the new rank points minus the previous ones, e.g. 120 - 100
					// gives 20; the rank-up threshold comes from the previous rank's master row
					// (without that row, 0: the panel's default).
					CBattleResultManager.Instance.SetPersonalGodRankResultData(
						CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam,
						CCLConnect.Listener.GameResult.VictoryType == eVICTORY_TYPE.PERFECT,
						CCLConnect.Listener.GameResult.BattlePoint,
						CCLConnect.Listener.GameResult.RankPoint - CCLConnect.Listener.GameResult.LastRankPoint,
						( eGOD_RANK_NAME )CCLConnect.Listener.GameResult.LastGodRank,
						CCLConnect.Listener.GameResult.LastRankPoint,
						bGodData ? mGodData.Rankup_point : 0
					);
				}
				else
				{
					Debug.Log( "MGodRankMaster.InstanceがNull" );
				}

				// As in the other result sections, a positive debug time arms the auto-skip
				// countdown.
				if( CDebugParam.Instance.ResultAutoSkipTime > 0.0f )
				{
					m_NextTime = CDebugParam.Instance.ResultAutoSkipTime;
					m_isAutoSkip = true;
				}
			}
		}
	}
}
