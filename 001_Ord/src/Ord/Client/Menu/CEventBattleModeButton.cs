/*
 * Drives one entry in the event list. SetEventInfo calls Init to cache child widgets and attach
 * click handlers, then fills in the name, artwork, remaining time, rank, score and button states
 * from one event's data. Every click goes to a single CEventBattleMode found by path and held in a
 * static field shared by all buttons. The start click may first show the event's troop and ask for
 * confirmation, and the ranking click is passed on only while CCLConnect is not online.
 */
using UnityEngine;
using System;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	public class CEventBattleModeButton : MonoBehaviour
	{
		// ----------------------------------------- Private変数

		//イベントバトルモード
		private static CEventBattleMode s_cBattleMode = null;

		// イベントのデータ
		private CEventBattleData.cEventData m_cEventData = null;

		private UIButton m_btEvent;

		// グループイベントボタン
		private GameObject m_oGroupButton = null;
		private UIButton m_btGroup;

		//開催時間
		private UILabel m_lTimeLimit = null;

		//ランキング
		private GameObject		m_oRanking	= null;
		private UILabel			m_lRanking	= null;

		//ポイント
		private GameObject		m_oPoint	= null;
		private UILabel			m_lPoint	= null;

		//イベント説明テキスト
		private UILabel			m_lEventName = null;

		//宣伝絵
		private UITexture		m_texEvent	= null;

		// ----------------------------------------- パブリックメソッド

		/// <summary>
		/// データセット
		/// </summary>
		public void Init()
		{
			//ボタンから呼び出す用に変数持っておく
			if(s_cBattleMode == null)
			{
				// Looked up once and then shared by all instances, since the field is static.
				s_cBattleMode = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_EventBattleMode").GetComponent<CEventBattleMode>();
			}

			//いいかんじにトランスフォーム持ってくる
			Transform tData = transform;

			//子供の情報悔いこんでおく
			m_oGroupButton = tData.FindChild( "GroupButton" ).gameObject;
			m_lTimeLimit = tData.FindChild( "TimeLimit/Label" ).GetComponent< UILabel >();
			m_oRanking = tData.FindChild( "Ranking" ).gameObject;
			m_lRanking = tData.FindChild( "Ranking/RankLabel" ).GetComponent< UILabel >();
			m_oPoint = tData.FindChild( "RankingPoint" ).gameObject;
			m_lPoint = tData.FindChild( "RankingPoint/PointLabel" ).GetComponent< UILabel >();
			m_lEventName = tData.FindChild( "EventName" ).GetComponent< UILabel >();
			m_texEvent = tData.FindChild( "Eventillust" ).GetComponent< UITexture >();

			//各種ボタン押したらフラグ立つ用にくっつける
			EventDelegate cDele = new EventDelegate( this, "OnClickEvent" );
			UIButton cBut = transform.FindChild( "SortieButton" ).GetComponent< UIButton >();
			m_btEvent = cBut;
			// Init runs on every SetEventInfo, so each handler is added only when onClick holds no
			// equal delegate, which keeps it from firing twice.
			if( !cBut.onClick.Contains( cDele ) )
			{
				cBut.onClick.Add( cDele );
			}

			cDele = new EventDelegate( this, "OnClickGroup" );
			cBut = m_oGroupButton.GetComponent< UIButton >( );
			m_btGroup = cBut;
			if( !cBut.onClick.Contains( cDele ) )
			{
				cBut.onClick.Add( cDele );
			}

			cDele = new EventDelegate( this, "OnClickHelp" );
			cBut = tData.FindChild( "EventHelp" ).GetComponent< UIButton >();
			if( !cBut.onClick.Contains( cDele ) )
			{
				cBut.onClick.Add( cDele );
			}

			cDele = new EventDelegate( this, "OnClickRanking" );
			cBut = tData.FindChild( "Ranking/BG" ).GetComponent< UIButton >();
			if( !cBut.onClick.Contains( cDele ) )
			{
				cBut.onClick.Add( cDele );
			}

			cDele = new EventDelegate( this, "OnClickScore" );
			cBut = tData.FindChild( "RankingPoint/BG" ).GetComponent< UIButton >();
			if( !cBut.onClick.Contains( cDele ) )
			{
				cBut.onClick.Add( cDele );
			}

			// ボタン名を決定
			Transform tLabel = transform;
			tLabel.FindChild("SortieButton/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 160 );		// バトル開始!
			tLabel.FindChild("GroupButton/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 248 );			// グループ戦開始!
		}

		/// <summary>
		/// ToUnixTime converts to UTC and counts whole seconds since this point, dropping any
		/// fraction: 1970-01-01 00:01:30.9 UTC gives 90.
		/// </summary>
		static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long ToUnixTime(DateTime dateTime)
		{
			dateTime = dateTime.ToUniversalTime();
			return (long)dateTime.Subtract(UnixEpoch).TotalSeconds;
		}

		/// <summary>
		/// セット
		/// </summary>
		public void SetEventInfo( CEventBattleData.cEventData eventData )
		{
			Init();

			//情報
			m_lEventName.text = eventData.sEventName;
			// The return value is used at once, and GetEventTex assigns the texture again when the
			// callback delivers it.
			m_texEvent.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset( eventData.sSpriteID, eventData.sSpriteID, GetEventTex, 100f , true ) as Texture;

			m_cEventData = eventData;
			long nowTime = ToUnixTime(DateTime.UtcNow);
            // EndDate is read as Unix seconds to match nowTime.
            long endTime = (long)m_cEventData.EndDate;
			//残り時間
			long nLeftSec = endTime - nowTime;
			long score = nLeftSec ;
			long m = score / 60L;
			long h = m / 60L;
			long d = h / 24L;

			if (d > 0)
			{
				m_lTimeLimit.text = String.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 141), d.ToString());			// [#DDDD内容]remains
			}
			else if (h > 0)
			{
				m_lTimeLimit.text = String.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 142), h.ToString());			// [#DDDD内容]hours is left!
			}
			else if (m > 0)
			{
				m_lTimeLimit.text = String.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 143), m.ToString());			// [#DDDD内容]minutes is left!
			}
			else
			{
				m_lTimeLimit.text = string.Empty;
			}

			//ランキングは非表示に
			if( m_cEventData.MyRank == -1 || ( (m_cEventData.HideRankingHour != 0) && h <= m_cEventData.HideRankingHour ) )
			{
				m_oRanking.SetActive( false );
			}
			else
			{
				//ランキング毎回設定しておく
				m_oRanking.SetActive( true );
				m_lRanking.text = String.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 231), m_cEventData.MyRank.ToString ());		// ランキング [#1155ff]{0}位[-]を
			}

			//ポイントは非表示
			if( m_cEventData.MyScore == -1 )
			{
				// A MyScore of -1 hides the point block. Otherwise the title is chosen by field
				// mode, and modes not listed keep the current title.
				m_oPoint.SetActive( false );
			}
			else
			{
				m_oPoint.SetActive( true );

				// タイトル決定
				switch( m_cEventData.FieldMode ){
				case FieldMode.RaceSingle:		// 獲得ポイント
					m_oPoint.transform.FindChild( "TitleLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 227 );
					break;
				case FieldMode.RaceGroup:		// ベストポイント
					m_oPoint.transform.FindChild( "TitleLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 228 );
					break;
				case FieldMode.BestPoint3:
				case FieldMode.BestPoint5:		// ポイント
					m_oPoint.transform.FindChild( "TitleLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 229 );
					break;
				}

				m_lPoint.text = m_cEventData.MyScore.ToString ();
			}

			// グループイベントは参加可能なもののみ表示する
			if( eventData.IsGroup ){
				// チュートリアルの場合で、まだプレイ不可の場合
				if( CDebugParam.Instance.Tutorial.TutorialOn )
				{
					// While the tutorial is on, the group button appears only if score counter 110
					// equals 1; outside the tutorial, every group event shows it.
					if( CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 110) == 1 )	// 1:グループチュートリアル済み
					{
						m_oGroupButton.SetActive( true );
					} else
					{
						m_oGroupButton.SetActive( false );
					}
				}else
				{
					m_oGroupButton.SetActive( true );
				}
			}else{
				m_oGroupButton.SetActive( false );
			}

			// イベント開催前の場合
			if( !eventData.IsOpen ){
				// Before the event opens, both start buttons are disabled and the artwork and
				// start button are grayed.
				m_btEvent.enabled			= false;
				m_texEvent.color			= Color.gray;
				m_btEvent.defaultColor		= Color.gray;
				m_btGroup.enabled			= false;
			}

			// The clone was instantiated from an inactive template, so it is switched on here.
			gameObject.SetActive( true );
		}

		/// <summary>
		/// イベントテクスチャの取得コールバック
		/// </summary>
		public void GetEventTex( object obj ){
			m_texEvent.mainTexture = obj as Texture2D;
		}

		// ----------------------------------------- プライベートメソッド

		/// <summary>
		/// イベントボタンが押されたときのコールバック
		/// </summary>
		private void OnClickEvent()
		{
			// When a troop is set, its units are shown with a yes/no window: yes hides the display
			// and starts the battle, no only hides it. Without a troop the battle starts at once.
			if (m_cEventData.Troop != null)
			{
				Render.UI.SharePanel.CTroopsUnitDisp.Instance.SetUnitData(m_cEventData.Troop.Units, false);
				Render.UI.SharePanel.CTroopsUnitDisp.Instance.DisplayWithTitle(
					true, TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 514));
				Render.UI.SharePanel.CTroopsUnitDisp.Instance.BlackPlate = true;
				CUIYesNoOkWindow.Instance.OpenYesNoOnlyButton((isYes) =>
				{
					if (isYes)
					{
						Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, true);
						s_cBattleMode.EventBattle(m_cEventData);
					}
					else
					{
						Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, true);
					}
				},
				TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 160), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29), -300.0f);
			}
			else
			{
				s_cBattleMode.EventBattle(m_cEventData);
			}
		}

		/// <summary>
		/// グループ選択が押されたときのコールバック
		/// </summary>
		private void OnClickGroup()
		{
			s_cBattleMode.Group(m_cEventData);
		}

		/// <summary>
		/// ヘルプボタン
		/// </summary>
		private void OnClickHelp()
		{
			s_cBattleMode.Help( m_cEventData );
		}

		/// <summary>
		/// スコアボタン
		/// </summary>
		private void OnClickScore()
		{
			// フィールドモードごとに呼び出すメソッドを変える
			switch( m_cEventData.FieldMode ){
			// Only BestPoint3 has a score view; other modes do nothing.
			case FieldMode.BestPoint3:
				s_cBattleMode.ScoreBestPoint3( m_cEventData );
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// ランキングボタンコールバック
		/// </summary>
		private void OnClickRanking()
		{
			//チュートリアル的には通らないようにしたい
			if( !CCLConnect.Instance.IsOnline )
			{
				// Passed on only when IsOnline is false, the same state that Update in
				// CEventBattleMode waits for before opening the ranking.
				s_cBattleMode.Ranking( m_cEventData );
			}
		}
	}
}
