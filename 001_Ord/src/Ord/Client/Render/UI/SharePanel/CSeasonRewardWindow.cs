/*
 * Shows a season reward popup for a given god rank and schedules a weekly reminder push for it.
 * Open cancels the pending push, shows the rank icon, finds the reward table rows linked to that
 * rank's season reward id, writes three material counts into labels and activates the window.
 * Closing only deactivates the window. The singleton accessor finds the component under a shared
 * menu panel and looks up its child widgets again on every access.
 */
using UnityEngine;
using Ord.Component;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Common;

namespace Ord.Client.Render.UI.SharePanel
{
	public class CSeasonRewardWindow : MonoBehaviour
	{
		#region SEASON_RESET_LABEL
		/// <summary>
		/// Same label is used to schedule the reminder and to cancel it in Open, so opening the
		/// window removes the pending push.
		/// </summary>
		static private string SEASON_RESET_LABEL = "SeasonReset" ;
		#endregion

		#region SINGLETON
		static private CSeasonRewardWindow s_instance ;
		static public CSeasonRewardWindow Instance
		{
			get
			{
				if ( s_instance == null )
				{
					s_instance = Menu.CMenuMan.Instance.GetGUIParts( "SharePartsPanel/SeasonRewardWindow" ).GetComponent<CSeasonRewardWindow>() ;
				}

				if ( s_instance != null )
				{
					// EventDelegate.Set replaces the onClick list instead of appending, so
					// repeated Instance access does not stack close handlers.
					s_instance.GetUIParts() ;
				}

				return s_instance ;
			}
		}
		#endregion

		Transform m_tUIRoot ;

		// 前評価
		CUIGodRankIcon m_cBeforeGodRank ;
		
		// マテリアル数
		UILabel materialNum1 ;
		UILabel materialNum2 ;
		UILabel materialNum3 ;

		// ボタン
		UIButton CloseButton ;

		#region パーツ取得
		void GetUIParts()
		{
			m_tUIRoot = transform.FindChild( "SeasonRankingsWindow" ) ;
			
			m_cBeforeGodRank	= m_tUIRoot.FindChild( "SeasonDetail/UI_GodRankIcon" ).GetComponent<CUIGodRankIcon>() ;
			
			materialNum1 = m_tUIRoot.FindChild( "SeasonDetail/Remuneration/Icon1/Number1" ).GetComponent<UILabel>() ;
			materialNum2 = m_tUIRoot.FindChild( "SeasonDetail/Remuneration/Icon2/Number2" ).GetComponent<UILabel>() ;
			materialNum3 = m_tUIRoot.FindChild( "SeasonDetail/Remuneration/Icon3/Number3" ).GetComponent<UILabel>() ;

			CloseButton = m_tUIRoot.FindChild( "BackBlack" ).GetComponent<UIButton>() ;
			
			EventDelegate.Set( CloseButton.onClick, OnClickCloseButton ) ;
		}
		#endregion

		#region プッシュ通知計算
		public void CalcLocalPush()
		{
			// 月曜日10時にプッシュ通知を飛ばす
			bool isPush = false ;

			// Fixed nine-hour shift from UTC; e.g. Monday 00:30 UTC becomes 09:30 Monday, still
			// before 10, so isPush is true.
			System.DateTime time = System.DateTime.UtcNow + System.TimeSpan.FromHours( 9 ) ;
			
			if ( ( time.DayOfWeek == System.DayOfWeek.Monday ) 
			&& ( time.Hour < 10 ) )
			{
				isPush = true ;
			}

			string dispText = string.Empty ;
			switch ( CLocalSaveData.m_SaveData.Other.UseLanguage )
			{
			case eLANGUAGE.JAPANESE:
				dispText = "シーズン報酬が届いているよ" ;
				break ;
				
			case eLANGUAGE.ENGLISH:
				dispText = "Season reward available!" ;
				break ;
				
			case eLANGUAGE.CHINESE_TRADITIONAL:
				dispText = "已獲得戰鬥季獎勵！" ;
				break ;
				
			// Any language without its own text falls back to the English message.
			default:
				dispText = "Season reward available!" ;
				break ;
			}

			CPushNotify.LocalPushWeekly( dispText, System.DayOfWeek.Monday, 10, 0, SEASON_RESET_LABEL, isPush ) ;
		}
		#endregion

		#region 開始
		public void Open( eGOD_RANK_NAME rank )
		{
			// SEASON_RESET_LABELのプッシュ通知はキャンセルしておく
			CPushNotify.CancelLocalPush( SEASON_RESET_LABEL ) ;
			

			// 状態表示
			m_cBeforeGodRank.SetGodRankIcon( rank ) ;

			// 報酬計算
			MGodLevelMasterData godLevel ;
			// The returned success flag is ignored; the null check below and the lambda's null
			// guard cover a rank missing from the master.
			MGodLevelMaster.Instance.TryGetMasterData( (int)rank, out godLevel ) ;

			if ( godLevel != null )
			{
				CLogMan.Log( godLevel.Season_reward.ToString() ) ;
			}

			int rewardNum1 = 0 ;
			int rewardNum2 = 0 ;
			int rewardNum3 = 0 ;

			// With godLevel null the predicate rejects every row, so all three labels show 0.
			var list = MRewardTableMaster.Instance.FindData( (param) => { return ( godLevel != null && param.Reward_id == godLevel.Season_reward ) ; } ) ;

			foreach ( var data in list )
			{
				CLogMan.Log( "Hit."+data.Reward_id.ToString() ) ;
				// Reward types 2, 3 and 4 fill slots 1 to 3; other types are skipped, and if two
				// rows share a type the later one wins.
				switch( data.Name_reward )
				{
				case 2 :
					rewardNum1 = data.Num_rewards ;
					break;
					
				case 3 :
					rewardNum2 = data.Num_rewards ;
					break;
					
				case 4 :
					rewardNum3 = data.Num_rewards ;
					break;
				default:
					break;
				}
			}

			materialNum1.text = rewardNum1.ToString() ;
			materialNum2.text = rewardNum2.ToString() ;
			materialNum3.text = rewardNum3.ToString() ;
			
			// 開く
			this.gameObject.SetActive( true ) ;
		}
		#endregion
		#region 閉じるボタン
		public void OnClickCloseButton()
		{
			Close() ;
		}
		#endregion

		#region 閉じる
		/// <summary>
		/// Labels keep their values until the next Open overwrites them.
		/// </summary>
		public void Close()
		{
			// 閉じる
			this.gameObject.SetActive( false ) ;
		}
		#endregion

		void Awake()
		{
			// Resolving parts here wires the close button even if Instance is never read.
			GetUIParts() ;
		}
	}
}
