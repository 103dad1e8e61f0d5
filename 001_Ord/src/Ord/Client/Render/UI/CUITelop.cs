/*
 * Drives the in-battle caption overlay: Awake looks up every caption object under fixed child
 * paths, and the public Play and Set methods and setter properties either show an object at once
 * or push an entry onto a queue. Queued award and narration entries are drained by coroutines that
 * show one entry, wait its display time, then take the next; the west and east pop coroutines are
 * started from Update whenever the shared m_isCoroutineStart flag is false, and ResetData and
 * OnEnable clear that flag. Earned battle points are pooled objects that Update releases one at a
 * time at a fixed interval. The flag set through NoRender makes most Play methods return early,
 * and ResetData, run from Start, stops the coroutines, hides the objects, empties every queue and
 * stops the looping effect sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;
using Ord;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Render.Data;
using Ord.Client.Render.Effect;
using Ord.Client.Sound;
using Ord.Client.Common;

namespace Ord.Client.Render.UI
{
	/**
	  * @brief	テロップ全般（撃破数、タワー獲得など）
	  */
	public class CUITelop : MonoBehaviour
	{
		/// <summary>
		/// Minimum gap in seconds between two earned-point animations leaving m_GetBPReadyQueue;
		/// each release in UpdateBattlePointQueue restarts the countdown from this value.
		/// </summary>
		[ SerializeField, Header( "バトルポイント" ) ]
		private float	m_GetBPPopTime = 0.2f;

		/// <summary>
		/// The award icon colors are public inspector values; _PlayBattleAwardTelop takes its label
		/// colors from CRenderParam.Instance instead of these fields.
		/// </summary>
		public Color	m_AwardBattleIconColor = Color.red;
		public Color	m_AwardCaptureIconColor = Color.blue;
		public Color	m_AwardSupportIconColor = Color.magenta;
		public Color	m_AwardEtcIconColor = Color.yellow;

		/// <summary>
		/// Copied into each award entry's Time by PlayBattleAwardTelop; OrderTelopAction waits this
		/// long plus 0.4 seconds, or half of it plus 0.4 seconds when the backlog is long.
		/// </summary>
		public float	m_BattleAwardViewTime = 2.0f;
		/// <summary>
		/// Copied into each narration entry's Time, so both the centre narration and the side pop
		/// wait this long before taking their next entry.
		/// </summary>
		public float	m_NarrationViewTime = 3.0f;

		/// <summary>
		/// Outline colors picked by team in _PlayNarration and SetRespawnTelop; any team other than
		/// west or east falls back to the neutral color.
		/// </summary>
		public Color	m_WestNarrationColor = Color.blue;
		public Color	m_EastNarrationColor = Color.red;
		public Color	m_NeutralNarrationColor = Color.black;

		// 各テロップオブジェクト
		private GameObject m_VictoryObject;
		private GameObject m_DefeatObject;
		private GameObject m_PerfectObject;
		private GameObject	m_goGetTicket;			// チケット GET

		private CUITelopTimeCount	m_UITelopTimeCount;	// 残り時間

		private GameObject m_AttackingTelop;
		
		private bool m_isPlayAttackingTelop;

		private GameObject m_DyingEffect;			// 瀕死演出
		private GameObject m_PinchEffect;			// ピンチ演出
		private GameObject m_AttackEffect;			// 攻撃演出(次行け演出ともいう)

		private GameObject m_goGameStartTelop = null;	// ゲームスタートテロップオブジェクト

		private GameObject m_RespawnTelopObject;
		private GameObject m_goRespawnKillNarration = null;	// 撃滅ギミック時に味方のキルを通達する

		private GameObject m_goMissionOccurrence = null;
		private GameObject m_goMissionSuccess = null;
		private GameObject m_goMissionFailure = null;

		private GameObject	m_goAggregateTelop = null;			// 集計中テロップ
		private GameObject	m_goLast60SecondTelop = null;		// 終了60秒前テロップ

		private UILabel	m_CautionMassage;
		private TweenAlpha	m_twCautionLabelAlpha;
		private TweenAlpha	m_twCautionBgAlpha;

		private CUICrushingTelop	m_cCrushingTelop;			// 撃滅対象撃破テロップ

		private GameObject m_WarningTelop;						// 自陣内での敵戦力接近の警告

		private GameObject	m_goBattleAward;			// バトル褒章演出
		private UILabel		m_AwardPointLabel;			// バトル褒章 ポイント数値
		private UILabel		m_AwardMessageLabel;		// バトル褒章 メッセージ
		private UILabel		m_AwardKillPartyNameLabel;	// バトル褒章 倒したパーティ名
		private UILabel		m_AwardKillPartyKillLabel;	// 撃破！ ラベル(アラビア対応のため)
		private UILabel		m_AwardExplanation;			// バトル褒章 説明分 重なるので邪魔だったら外します。
		private UISprite	m_AwardIconSprite;			// バトル褒章 カテゴリによるアイコン

		private GameObject	m_goNarration;				// ナレーション
		private UILabel		m_NarrationLabel;			// ナレーションメッセージ
		private UITexture	m_NarrationTex;				// ユニットイラスト
		private UILabel		m_NarrationKilledLabel;		// 撃破されたメッセージ
		private UITexture	m_NarrationKilledTex;		// 撃破されたユニットイラスト

		private GameObject m_goNarrationPopWest;		// ナレーションポップ 西軍
		private GameObject m_goNarrationPopEast;		// ナレーションポップ 東軍

		private GameObject m_goUseSkillAction = null;	// スキルを使ったユニットの演出
		private UITexture m_texUseSkillIcon;			// スキルを使ったユニット
		private UILabel m_UseSkillNameLabel;			// 使用したスキルの名称

		private GameObject	m_goGetBPAnim = null;		// バトルポイント獲得アニメーション

		/// <summary>
		/// Pooled point objects that PlayGetBPTelop has built but left inactive;
		/// UpdateBattlePointQueue activates them in FIFO order.
		/// </summary>
		private Queue<GameObject>	m_GetBPReadyQueue;	// 獲得バトルポイント表示待ちキュー
		/// <summary>
		/// Countdown in seconds until the next queued point object may be shown; zero or below
		/// means one may be released now.
		/// </summary>
		private float	m_GetBPPopTimeNow;				// 次の獲得バトルポイント表示までの時間

		/// <summary>
		/// Tween destinations for the flying point object, picked by the local player's team in
		/// PlayGetBPTelop.
		/// </summary>
		[ SerializeField ]
		private Vector3	m_GetBPBluePointTo;				// 獲得バトルポイントの行き先(西軍)
		[ SerializeField ]
		private Vector3	m_GetBPRedPointTo;				// 獲得バトルポイントの行き先(東軍)

		// テロップ演出を管理するキュー
		private class OrderTelopObject
		{
			/// <summary>
			/// One queued caption request; a single class carries the fields of every caption kind,
			/// and each consumer reads only the fields of its own kind.
			/// </summary>
			public CUITelop.eTELOPTYPE	eType;

			// タワー獲得バージョン
			public eBELONGPARTY	eBelong;
			public bool			is90Percent;
			public int			TowerNo;

			// バトル褒章バージョン
			public eBATTLEPOINT_CATEGORY	eAwardIcon;
			public int			AwardPoint;
			public string		Message;
			public string		KillName;
			public string		KillText;
			public string		AwardExplanation;

			// ナレーションバージョン
			public string		NarrationMessage;
			public string		NarrationIcon;
			public string		NarrationKillIcon;
			public string		NarrationKillMessage;
			public eTEAMID		NarrationMessageTeam;

			/// <summary>
			/// Seconds the consuming coroutine waits after showing this entry before it looks at
			/// its queue again.
			/// </summary>
			public float		Time;	// 当テロップの表示時間
		}

		// テロップの種類
		private enum eTELOPTYPE
		{
			TOWERCAPTURE,	// タワー制圧
			LEFTPERCENT,	// 残り何％
			BATTLEAWARD,	// バトル褒章
			NARRATION,		// ナレーション
			NARRATION_POP,	// ナレーションポップ
		}

	#region 独自プロパティ

		// タイプ
		private CUITelop.eTELOPTYPE	m_eOldTelopType;

		// 残り時間
		public int TimeCount
		{
			// Only a setter: the value is handed straight to the countdown sprite component found
			// in Awake.
			set
			{
				m_UITelopTimeCount.ChangeTimeCountSprite( value );
			}
		}

		// キュー
		private Queue<CUITelop.OrderTelopObject>	m_TelopOrderList;
		private Queue<CUITelop.OrderTelopObject>	m_NarrationOrderList;
		private Queue<CUITelop.OrderTelopObject>	m_NarrationPopOrderListWest;
		private Queue<CUITelop.OrderTelopObject>	m_NarrationPopOrderListEast;

		/// <summary>
		/// Shared run flag for the queue coroutines: each loop keeps running only while it is true,
		/// Update starts the pop coroutines when it is false, and ResetData and OnEnable set it
		/// false so they are started again.
		/// </summary>
		private bool	m_isCoroutineStart;

		// カメラ
		private CViewerCameraCore m_MainCamera;

		// フルHDから見た上下左右
		private Transform m_AnchorBottom;
		private Transform m_AnchorCenter;
		private Transform m_AnchorLeft;
		private Transform m_AnchorRight;


		// リザルト非レンダモード
		private bool	m_isNoRender;

		// 非レンダリングモードON/OFF
		public bool NoRender
		{
			set
			{
				// Setting true deactivates the whole overlay and makes the Play methods that check
				// this flag return without queuing or showing anything.
				m_isNoRender = value;
				this.gameObject.SetActive( !m_isNoRender );
			}
		}

		// プールオブジェクト
		private GameObject	m_TelopPool;

		// 現在流れているサウンド
		private CriAtomExPlayback m_BloodEffectSoundPlayback;
		private CriAtomExPlayback m_PinchEffectSoundPlayback;

		// 瀕死エフェクト
		public bool BloodEffect
		{
			set
			{
				// The sound is started and stopped only when the active state really changes, so
				// repeated sets with the same value never start a second playback or stop a sound
				// that is not playing.
				if( m_DyingEffect == null )
				{
					return;
				}
				if( m_DyingEffect.activeInHierarchy != value )
				{
					if( value == true )
					{
						// The playback handle is kept so the matching false set, or ResetData, can
						// stop this sound.
						m_BloodEffectSoundPlayback = CSoundMan.Play( "SE_b_0083" );
					}
					else
					{
						CSoundMan.Stop( m_BloodEffectSoundPlayback );
					}
					m_DyingEffect.SetActive( value );
				}
			}
		}
		// ピンチエフェクト
		public bool PinchEffect
		{
			set
			{
				if( m_PinchEffect == null )
				{
					return;
				}
				// Same change-only pattern as BloodEffect, with its own stored playback handle.
				if( m_PinchEffect.activeInHierarchy != value )
				{
					if( value == true )
					{
						m_PinchEffectSoundPlayback = CSoundMan.Play( "SE_m_0001" );
					}
					else
					{
						CSoundMan.Stop( m_PinchEffectSoundPlayback );
					}
					m_PinchEffect.SetActive( value );
				}
			}
		}

		// 攻撃エフェクト
		public bool AttackEffect
		{
			set
			{
				if( m_AttackEffect == null )
				{
					return;
				}
				// Turning this effect off stops the playback held in m_PinchEffectSoundPlayback,
				// the handle set by PinchEffect.
				if( m_AttackEffect.activeInHierarchy != value )
				{
					if( value == false )
					{
						CSoundMan.Stop( m_PinchEffectSoundPlayback );
					}
					m_AttackEffect.SetActive( value );
				}
			}
		}


		// リスポーンターン設定（フィルムモード設定 on/off）
		public bool RespawnTelop
		{
			set
			{
				// Needs both the menu manager and its view controller; if the controller is null
				// nothing is toggled and only a log line is written.
				if( CMenuMan.Instance != null )
				{
					m_MainCamera = CMenuMan.Instance.ViewController;
					if( m_MainCamera != null )
					{
						// カメラに白黒モードの設定
						m_MainCamera.isGrayScaleMode( value );
						// 画面正面上にメッセージを出す
						m_RespawnTelopObject.SetActive( value );

						if( value )
						{
							// リスポーン音
							CSoundMan.Play( "Voi_BAnnouncer_12" );
						}
					}
					else
					{
						CLogMan.Log( "MainカメラがNull"  , eLOGCOLOR.o );
					}
				}
			}
		}

		// 攻撃テロップ同期
		public bool AttackingTelop
		{
			set
			{
				// Only stores the flag when it differs from the current one.
				if( m_isPlayAttackingTelop != value )
				{
					m_isPlayAttackingTelop = value;
				}
			}
		}

		// 集計中テロップON/OFF
		public bool WaitJudgeTelop
		{
			set
			{
				// No null guard, so this relies on Awake having found the Aggregate child.
				m_goAggregateTelop.SetActive( value );
			}
		}

		// 警告テロップON/OFF
		public bool WarningTelop
		{
			set
			{
				if( m_WarningTelop == null )
				{
					return;
				}
				// Null-guarded and change-only, like the screen effects but without sound.
				if( m_WarningTelop.activeInHierarchy != value )
				{
					m_WarningTelop.SetActive( value );
				}
			}
		}

		// チェイン(何人撃破) レベル
		public eTELOP_CHAINLEVEL ChainLv
		{
			// 使わないので設定しても無駄です
			set
			{
			}
		}

		// チェイン(何人撃破) ON/OFF
		public bool Chain
		{
			// 使わないので設定しても無駄です
			set
			{
			}
		}

	#endregion 独自プロパティ

	#region Unityイベント

		/**
		 * @brief	起動初期化
		 */
		private void Awake()
		{
			// プールテロップ
			m_TelopPool = this.transform.FindChild( "TelopPool" ).gameObject;

			// Anchors are found first because nearly every later lookup is relative to
			// m_AnchorCenter or m_AnchorBottom; a missing child throws here and stops the rest of
			// Awake.
			m_AnchorBottom = this.transform.FindChild( "Bottom" );
			m_AnchorCenter = this.transform.FindChild( "Center" );
			m_AnchorLeft = this.transform.FindChild( "Left" );
			m_AnchorRight = this.transform.FindChild( "Right" );

			// 残り時間
			m_UITelopTimeCount = m_AnchorCenter.FindChild( "TimeSprite" ).GetComponent<CUITelopTimeCount>();

			// 勝利リザルト
			m_VictoryObject = m_AnchorCenter.FindChild( "ResultEffect/Victory" ).gameObject;

			// 敗北リザルト
			m_DefeatObject = m_AnchorCenter.FindChild( "ResultEffect/Defeat" ).gameObject;

			// パーフェクト
			m_PerfectObject = m_AnchorCenter.FindChild( "ResultEffect/Perfect" ).gameObject;

			// チケット獲得
			m_goGetTicket = m_AnchorCenter.FindChild( "ResultEffect/GetTicket" ).gameObject;

			// ゲーム開始テロップ
			m_goGameStartTelop = m_AnchorCenter.FindChild( "GameStart" ).gameObject;

			// 注意警告テロップ
			m_CautionMassage = m_AnchorCenter.FindChild( "CautionMessage/Message" ).gameObject.GetComponent<UILabel>();
			// Label and background each carry a TweenAlpha; PlayCautionMessage restarts both and
			// reads the background factor to decide whether to play a sound.
			m_twCautionLabelAlpha = m_AnchorCenter.FindChild( "CautionMessage/Message" ).gameObject.GetComponent<TweenAlpha>();
			m_twCautionBgAlpha = m_AnchorCenter.FindChild( "CautionMessage/Background" ).gameObject.GetComponent<TweenAlpha>();

			// 反撃
			m_AttackingTelop = m_AnchorBottom.FindChild( "Attacking" ).gameObject;

			// 瀕死時フレンドリーステータスの背景フィルター
			m_DyingEffect = this.transform.FindChild( "ScreenEffect/Dying" ).gameObject;

			// ピンチ時フレンドリーステータスの背景フィルター
			m_PinchEffect = this.transform.FindChild( "ScreenEffect/Pinch" ).gameObject;

			// 攻撃時画面フィルター
			m_AttackEffect = this.transform.FindChild( "ScreenEffect/Attack" ).gameObject;

			// リスポーン中フィルター用テロップオブジェクト取得
			m_RespawnTelopObject = m_AnchorCenter.FindChild( "RespawnYourUnits" ).gameObject;
			// リスポーンテロップ中に撃滅ナレーション用テロップオブジェクト取得
			m_goRespawnKillNarration = m_RespawnTelopObject.transform.FindChild( "Narration" ).gameObject;

			// 任務失敗テロップオブジェクト取得
			m_goMissionFailure = m_AnchorCenter.FindChild( "Mission/MissionFailure" ).gameObject;
			// 任務成功テロップオブジェクト取得
			m_goMissionSuccess = m_AnchorCenter.FindChild( "Mission/MissionSuccess" ).gameObject;
			// 任務発生テロップオブジェクト取得
			m_goMissionOccurrence = m_AnchorCenter.FindChild( "Mission/MissionOccurrence" ).gameObject;

			// キューを初期化
			m_TelopOrderList = new Queue<OrderTelopObject>();
			// The queues must exist before Start calls ResetData, which clears them.
			m_NarrationOrderList = new Queue<OrderTelopObject>();
			m_NarrationPopOrderListWest = new Queue<OrderTelopObject>();
			m_NarrationPopOrderListEast = new Queue<OrderTelopObject>();

			// バトル褒章
			m_goBattleAward = m_AnchorCenter.transform.FindChild( "BattleAward/UI_BattlePointTicker" ).gameObject;
			m_AwardMessageLabel = m_goBattleAward.transform.FindChild( "Dummy/FameLabel" ).GetComponent<UILabel>();
			m_AwardPointLabel = m_goBattleAward.transform.FindChild( "Dummy/PointLabel" ).GetComponent<UILabel>();
			m_AwardIconSprite = m_goBattleAward.transform.FindChild( "Dummy/Emblem" ).GetComponent<UISprite>();
			m_AwardKillPartyNameLabel = m_goBattleAward.transform.FindChild( "Dummy/PlayerKillName" ).GetComponent<UILabel>();
			m_AwardKillPartyKillLabel = m_goBattleAward.transform.FindChild( "Dummy/PlayerKillName/KillLabel" ).GetComponent<UILabel>();
			m_AwardExplanation = m_goBattleAward.transform.FindChild( "Dummy/Explanation" ).GetComponent<UILabel>();

			// ナレーション
			m_goNarration = m_AnchorCenter.transform.FindChild( "Narration" ).gameObject;
			m_NarrationLabel = m_AnchorCenter.transform.FindChild( "Narration/Dummy/NarrationLabel" ).GetComponent<UILabel>();
			m_NarrationTex = m_AnchorCenter.transform.FindChild( "Narration/Dummy/NarrationLabel/UnitIllust" ).GetComponent<UITexture>();
			m_NarrationKilledLabel = m_AnchorCenter.transform.FindChild( "Narration/Dummy/KilledLabel" ).GetComponent<UILabel>();
			m_NarrationKilledTex = m_AnchorCenter.transform.FindChild( "Narration/Dummy/KilledLabel/UnitIllust" ).GetComponent<UITexture>();

			// ナレーションポップ
			m_goNarrationPopWest = this.transform.FindChild( "NarrationPop/Left/West" ).gameObject;
			m_goNarrationPopEast = this.transform.FindChild( "NarrationPop/Right/East" ).gameObject;

			// 警告テロップ
			m_WarningTelop = m_AnchorCenter.FindChild( "Warning" ).gameObject;

			// 集計中テロップ
			m_goAggregateTelop = m_AnchorCenter.FindChild( "Aggregate" ).gameObject;

			// 終了60秒前テロップ
			m_goLast60SecondTelop = m_AnchorCenter.FindChild( "Last60Second" ).gameObject;

			// スキル使用テロップ
			m_goUseSkillAction = m_AnchorCenter.transform.FindChild( "UseSkillAction" ).gameObject;
			m_texUseSkillIcon = m_goUseSkillAction.transform.FindChild( "Dummy/UnitIllust" ).GetComponent<UITexture>();
			m_UseSkillNameLabel = m_goUseSkillAction.transform.FindChild( "Dummy/NameLabel" ).GetComponent<UILabel>();

			// 獲得バトルポイントアニメ
			m_goGetBPAnim = this.transform.FindChild( "PointGetAnim/UI_BattlePoint" ).gameObject;


			// 敵グループ撃破テロップ取得
			m_cCrushingTelop = this.transform.FindChild( "EnemyCrushing" ).GetComponent<CUICrushingTelop>();

			// Created last, after every child lookup; ResetData and UpdateBattlePointQueue both
			// assume it is not null.
			m_GetBPReadyQueue = new Queue<GameObject>();
		}

		/**
		  * @brief	テロップ類リセット
		  */
		public void ResetData()
		{
			// Coroutines were started by name, so they are stopped by the same names; clearing the
			// flag also ends any loop still running and lets Update restart the pop coroutines.
			this.StopCoroutine( "OrderTelopAction" );
			this.StopCoroutine( "NarrationTelopAction" );
			this.StopCoroutine( "NarrationPopTelopWestAction" );
			this.StopCoroutine( "NarrationPopTelopEastAction" );
			m_isCoroutineStart = false;

			// 演出オブジェクトをHide状態にする。
			BloodEffect = false;

			m_VictoryObject.SetActive( false );
			m_DefeatObject.SetActive( false );
			m_PerfectObject.SetActive( false );

			SetLastTowerTelopRender( false );

			m_goBattleAward.SetActive( false );
			m_goNarration.SetActive( false );

			// 集計中テロップ
			WaitJudgeTelop = false;

			// リスポーンテロップ
			RespawnTelop = false;
			// 攻撃テロップ(反撃テロップ)
			AttackingTelop = false;

			// キューを初期化
			m_TelopOrderList.Clear();
			m_NarrationOrderList.Clear();
			m_NarrationPopOrderListWest.Clear();
			m_NarrationPopOrderListEast.Clear();

			// スキル使用
			m_goUseSkillAction.SetActive( false );

			// 終了60秒前テロップ
			m_goLast60SecondTelop.SetActive( false );

			m_UITelopTimeCount.ResetData();

			// A tween factor of 1.0 puts the caution fade at its end, which also means the next
			// PlayCautionMessage passes its 0.95 check and plays its sound.
			m_CautionMassage.text = string.Empty;
			m_twCautionLabelAlpha.tweenFactor = 1.0f;
			m_twCautionBgAlpha.tweenFactor = 1.0f;

			// ナレーションエフェクト用
			this.m_goNarration.transform.Find("Effect/Friendly").gameObject.SetActive( false );
			this.m_goNarration.transform.Find("Effect/Enemy").gameObject.SetActive( false );
			this.m_goNarration.transform.Find("Effect/Other").gameObject.SetActive( false );

			// バトルポイント加算超過通知
			m_AnchorCenter.FindChild( "PointExceed/Blue" ).gameObject.SetActive( false );
			m_AnchorCenter.FindChild( "PointExceed/Red" ).gameObject.SetActive( false );

			// キュー初期化
			m_GetBPReadyQueue.Clear();

			// サウンドストップ
			CSoundMan.Stop( m_BloodEffectSoundPlayback );
			CSoundMan.Stop( m_PinchEffectSoundPlayback );
		}

		// Use this for initialization
		void Start()
		{
			// テロップデータ
			this.ResetData();
		}

		// Update is called once per frame
		void Update()
		{
			// Restarts the west and east pop coroutines on the first frame after ResetData or
			// OnEnable has cleared the flag.
			if( m_isCoroutineStart == false )
			{
				m_isCoroutineStart = true;
				this.StartCoroutine( "NarrationPopTelopWestAction" );
				this.StartCoroutine( "NarrationPopTelopEastAction" );
			}

			// Runs every frame so the earned-point countdown advances with Time.deltaTime.
			this.UpdateBattlePointQueue();
		}

		void OnEnable()
		{
			// Unity stops a behaviour's coroutines when its GameObject is deactivated, so on
			// reactivation the pop coroutines are stopped by name and the flag cleared, letting
			// Update start fresh ones.
			this.StopCoroutine( "NarrationPopTelopWestAction" );
			this.StopCoroutine( "NarrationPopTelopEastAction" );
			m_isCoroutineStart = false;
		}

		// 順次表示処理するコルーティン
		private IEnumerator OrderTelopAction()
		{
			// ここが初期化の鍵
			m_eOldTelopType = CUITelop.eTELOPTYPE.TOWERCAPTURE;

			// One cached end-of-frame wait object is reused for every idle pass of the loop.
			var wait = new WaitForEndOfFrame();
			// At most one entry is taken per pass; after showing it the coroutine sleeps for the
			// entry's time, so entries never overlap on screen.
			while( m_isCoroutineStart )
			{
				// 処理の発生しているキューがあるかどうかのチェック
				if( m_TelopOrderList.Count > 0 )
				{
					// 処理したテロップをキューから取り除く
					var telopObj = m_TelopOrderList.Dequeue();

					// バトル褒章
					this._PlayBattleAwardTelop( telopObj.eAwardIcon, telopObj.AwardPoint, telopObj.Message, telopObj.KillName, telopObj.KillText, telopObj.AwardExplanation);

					// バトル褒章の表示時間
					if( m_TelopOrderList.Count > 5 )
					{
						// With more than five entries still queued after the dequeue, the wait is
						// shortened to catch up: with Time 2.0 it is 2.0 / 2 + 0.4 = 1.4 seconds
						// instead of 2.4.
						yield return new WaitForSeconds( telopObj.Time / 2.0f + 0.4f ); // 終了後のわずかな非表示時間
					}
					else
					{
						yield return new WaitForSeconds( telopObj.Time + 0.4f ); // 終了後のわずかな非表示時間
					}
				}
				yield return wait;
			}
		}

		private IEnumerator NarrationTelopAction()
		{
			var wait = new WaitForEndOfFrame();
			while( m_isCoroutineStart )
			{
				// 処理の発生しているキューがあるかどうかのチェック
				if( m_NarrationOrderList.Count > 0 )
				{
					// 処理したテロップをキューから取り除く
					var telopObj = m_NarrationOrderList.Dequeue();

					// ナレーション
					this._PlayNarration( telopObj.NarrationMessage, telopObj.NarrationMessageTeam, telopObj.NarrationIcon, telopObj.NarrationKillMessage, telopObj.NarrationKillIcon );

					// The next narration is not shown until this entry's full display time has
					// passed.
					yield return new WaitForSeconds( telopObj.Time );
				}
				yield return wait;
			}
		}

		// 西軍ナレーションポップアップ用コルーチン
		private IEnumerator NarrationPopTelopWestAction()
		{
			var wait = new WaitForEndOfFrame();
			while( m_isCoroutineStart )
			{
				// 処理の発生しているキューがあるかどうかのチェック
				if( m_NarrationPopOrderListWest.Count > 0 )
				{
					// 処理したテロップをキューから取り除く
					var telopObj = m_NarrationPopOrderListWest.Dequeue();

					// ナレーション
					this._PlayNarrationPopWest( telopObj.NarrationMessage , telopObj.NarrationIcon );

					// West pops run on their own coroutine and queue, so a west pop never waits
					// behind an east pop.
					yield return new WaitForSeconds( telopObj.Time );
				}
				yield return wait;
			}
		}

		// 東軍ナレーションポップアップ用コルーチン
		private IEnumerator NarrationPopTelopEastAction()
		{
			var wait = new WaitForEndOfFrame();
			while( m_isCoroutineStart )
			{
				// 処理の発生しているキューがあるかどうかのチェック
				if( m_NarrationPopOrderListEast.Count > 0 )
				{
					// 処理したテロップをキューから取り除く
					var telopObj = m_NarrationPopOrderListEast.Dequeue();

					// ナレーション
					this._PlayNarrationPopEast( telopObj.NarrationMessage , telopObj.NarrationIcon );

					// Same timing as the west coroutine, driven by the east queue.
					yield return new WaitForSeconds( telopObj.Time );
				}
				yield return wait;
			}
		}

	#endregion Unityイベント

	#region 独自メソッド

		// バトルポイント更新
		private void UpdateBattlePointQueue()
		{
			// Counts down while positive; only once it reaches zero or below and something is
			// queued is an object released and the countdown rearmed. With 0.2 seconds and three
			// queued objects they appear about 0.2 seconds apart.
			if( m_GetBPPopTimeNow > 0 )
			{
				m_GetBPPopTimeNow -= Time.deltaTime;
			}
			else if( m_GetBPPopTimeNow <= 0 && m_GetBPReadyQueue.Count > 0 )
			{
				m_GetBPPopTimeNow = m_GetBPPopTime;

				// The object was left inactive by PlayGetBPTelop, so activating it here is what
				// starts its tween.
				var dequeObj = m_GetBPReadyQueue.Dequeue();
				dequeObj.SetActive( true );

				CSoundMan.Play( "SE_b_0057" );
			}
		}

		// 撃滅リスポーンテロップ
		public void SetRespawnTelop( bool isRender, string message = "", eTEAMID team = eTEAMID.EAST_TEAM, string icon = "", string killMessage = "", string killedIcon = "", string killEnemyUnitName = "" )
		{
			// フィルム演出＆メッセージONのタイミング情報
			this.RespawnTelop = isRender;

			// The kill narration child follows the respawn message on and off; when turning off,
			// the method returns here and the labels keep their previous contents.
			m_goRespawnKillNarration.SetActive( isRender );

			if( isRender == false )
			{
				// フィルムオフの時は撃滅ナレーションもオフ
				return;
			}
			
			// The respawn narration labels and textures are looked up by path on every call
			// instead of being cached in Awake.
			var telopObj = m_RespawnTelopObject.transform.FindChild( "Narration/Dummy/NarrationLabel" ).GetComponent<UILabel>();
			telopObj.text = message;

			Color color;
			switch( team )
			{
			    case( eTEAMID.WEST_TEAM ):
				    color = m_WestNarrationColor;
				    break;
			    case( eTEAMID.EAST_TEAM ):
				    color = m_EastNarrationColor;
				    break;
			    default:
				    color = m_NeutralNarrationColor;
				    break;
			}
			telopObj.effectColor = color;

			// Effect choice: the player's own team gives Friendly, otherwise NEUTRAL gives Other,
			// and any other team gives Enemy; the check for the player's team comes first.
			if( CRenderData.PlayerScoreData.m_eTeam == team )
			{
				this.m_goRespawnKillNarration.transform.Find("Effect/Friendly").gameObject.SetActive( true );
			}
			else if( team == eTEAMID.NEUTRAL )
			{
				this.m_goRespawnKillNarration.transform.Find("Effect/Other").gameObject.SetActive( true );
			}
			else
			{
				this.m_goRespawnKillNarration.transform.Find("Effect/Enemy").gameObject.SetActive( true );
			}

			// 味方パーティの使用ユニットイラスト表示
			var enemyIconTex = m_RespawnTelopObject.transform.FindChild( "Narration/Dummy/NarrationLabel/UnitIllust" ).GetComponent<UITexture>();
			// An empty or null icon name hides the illustration instead of loading one.
			if( !string.IsNullOrEmpty( icon ) )
			{
				enemyIconTex.gameObject.SetActive( true );
				// The value returned by GetABTexture is assigned at once, and the callback
				// replaces it when it delivers a non-null object; a null result leaves the first
				// assignment in place.
				enemyIconTex.mainTexture = CRenderDef.GetABTexture( icon, ( obj ) =>
				{
					if( obj != null )
					{
						enemyIconTex.mainTexture = obj as Texture2D;
					}
				} );
			}
			else
			{
				enemyIconTex.gameObject.SetActive( false );
			}

			// 撃滅した敵が使用していたユニットイラスト表示
			var killedLabel = m_RespawnTelopObject.transform.FindChild( "Narration/Dummy/KilledLabel" ).GetComponent<UILabel>();
			// The killed-unit block, with its name label and illustration, appears only when a
			// kill message is given; otherwise the whole KilledLabel is hidden.
			if( !string.IsNullOrEmpty( killMessage ) )
			{
				var KillEnemyUnitNameLabel = m_RespawnTelopObject.transform.FindChild( "Narration/Dummy/KilledLabel/NameLabel" ).GetComponent<UILabel>();

				killedLabel.gameObject.SetActive( true );
				killedLabel.text = killMessage;
				killedLabel.effectColor = color;

				KillEnemyUnitNameLabel.text = killEnemyUnitName;
				KillEnemyUnitNameLabel.effectColor = color;

				var killedUnitTex = m_RespawnTelopObject.transform.FindChild( "Narration/Dummy/KilledLabel/UnitIllust" ).GetComponent<UITexture>();
				// The killed-unit illustration follows the same load-or-hide rule as the first
				// icon.
				if( !string.IsNullOrEmpty( killedIcon ) )
				{
					killedUnitTex.gameObject.SetActive( true );
					killedUnitTex.mainTexture = CRenderDef.GetABTexture( killedIcon, ( obj ) =>
					{
						if( obj != null )
						{
							killedUnitTex.mainTexture = obj as Texture2D;
						}
					} );
				}
				else
				{
					killedUnitTex.gameObject.SetActive( false );
				}
			}
			else
			{
				killedLabel.gameObject.SetActive( false );
			}

		}

		// 褒章獲得表示
		public void PlayBattleAwardTelop( eBATTLEPOINT_CATEGORY eIcon, int point, string message, string killParty = "", string killText = "Kill", string explanation = "" )
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true || CRenderSetting.Instance.NoBattleAward )
			{
				return;
			}

			// Builds the entry only; it is shown when OrderTelopAction dequeues it.
			var telopObj = new OrderTelopObject();

			telopObj.eType = eTELOPTYPE.BATTLEAWARD;

			telopObj.eAwardIcon = eIcon;
			telopObj.AwardPoint = point;
			telopObj.Message = message;
			telopObj.KillName = killParty;
			telopObj.KillText = killText;

			// 効果説明文が空の場合は、例文を入れる
			if( string.IsNullOrEmpty( explanation ) )
			{
				// An empty or null explanation is replaced by a fixed sample sentence so the
				// explanation label is never blank.
				telopObj.AwardExplanation = "説明分が入りますよ。これで２０文字です。";
			}
			else
			{
				telopObj.AwardExplanation = explanation;
			}

			// 表示時間
			telopObj.Time = m_BattleAwardViewTime;

			// リストへ追加
			m_TelopOrderList.Enqueue( telopObj );
		}

		// 褒章獲得表示
		private void _PlayBattleAwardTelop( eBATTLEPOINT_CATEGORY eIcon, int point, string message, string killParty, string killText, string explanation )
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true )
			{
				// Checked again at display time because NoRender may have been turned on after the
				// entry was queued.
				return;
			}

			// カテゴリによってアイコンみため変更
			m_goBattleAward.SetActive( true );
			m_AwardMessageLabel.text = message;
			// The point is shown as a signed total, e.g. 150 becomes "+150pt".
			m_AwardPointLabel.text = "+" + point.ToString() + "pt";
			m_AwardExplanation.text = explanation;

			m_AwardMessageLabel.gameObject.SetActive( true );
			// The kill party label is hidden on every call, so KillName and KillText never reach
			// the screen here.
			m_AwardKillPartyNameLabel.gameObject.SetActive( false );

			// スプライト番号
			string spriteNo = string.Empty;

			// Each of the four categories sets a sprite name and both label outline colors; any
			// other value sets the sprite name to string.Empty and leaves the colors as the
			// previous award set them.
			switch( eIcon )
			{
				// バトル
				case( eBATTLEPOINT_CATEGORY.BATTLE_POINT ):
				{
					spriteNo = "BP_Bat";

					m_AwardPointLabel.effectColor = CRenderParam.Instance.BattleColor;
					m_AwardMessageLabel.effectColor = CRenderParam.Instance.BattleColor;
					break;
				}

				// キャプチャ
				case( eBATTLEPOINT_CATEGORY.CAPTURE_POINT ):
				{
					spriteNo = "BP_Cap";

					m_AwardPointLabel.effectColor = CRenderParam.Instance.CaptureColor;
					m_AwardMessageLabel.effectColor = CRenderParam.Instance.CaptureColor;
					break;
				}

				// サポート
				case( eBATTLEPOINT_CATEGORY.SUPPORT_POINT ):
				{
					spriteNo = "BP_Sup";

					m_AwardPointLabel.effectColor = CRenderParam.Instance.SupportColor;
					m_AwardMessageLabel.effectColor = CRenderParam.Instance.SupportColor;
					break;
				}

				// ETC
				case( eBATTLEPOINT_CATEGORY.ETC_POINT ):
				{
					spriteNo = "BP_ETC";

					m_AwardPointLabel.effectColor = CRenderParam.Instance.EtcColor;
					m_AwardMessageLabel.effectColor = CRenderParam.Instance.EtcColor;
					break;
				}
			}

			// スプライト差し替え
			m_AwardIconSprite.spriteName = spriteNo;
		}

		// ナレーション
		public void PlayNarration( string message, string icon = "", string killMessage = "", string killedIcon = "" )
		{
			// Team-less overload: the entry goes only to the centre narration queue, since NEUTRAL
			// matches neither pop queue.
			this.PlayNarration( message, eTEAMID.NEUTRAL, icon, killMessage, killedIcon );
		}

		// ナレーション
		public void PlayNarration( string message, eTEAMID team, string icon = "", string killMessage = "", string killedIcon = "" )
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true || CRenderSetting.Instance.NoBattleNarration )
			{
				return;
			}

			// The same entry object is enqueued in the narration queue and, for west or east, in
			// one pop queue too, so both displays read the same message and icon.
			var telopObj = new OrderTelopObject();

			telopObj.eType = eTELOPTYPE.NARRATION;
			telopObj.NarrationMessage = message;
			telopObj.NarrationIcon = icon;
			telopObj.NarrationKillMessage = killMessage;
			telopObj.NarrationKillIcon = killedIcon;
			telopObj.NarrationMessageTeam = team;

			// 表示時間
			telopObj.Time = m_NarrationViewTime;

			// リストへ追加
			m_NarrationOrderList.Enqueue( telopObj );

			// ポップリストへ追加
			if( team == eTEAMID.WEST_TEAM )
			{
				// Only west and east requests also pop at the side; any other team value is shown
				// only in the centre.
				m_NarrationPopOrderListWest.Enqueue( telopObj );
			}
			else if( team == eTEAMID.EAST_TEAM )
			{
				m_NarrationPopOrderListEast.Enqueue( telopObj );
			}
		}

		/// <summary>
		/// Shows one narration at once; called only from NarrationTelopAction, which spaces calls
		/// by each entry's Time.
		/// </summary>
		private void _PlayNarration( string message, eTEAMID team, string icon, string killMessage, string killedIcon )
		{
			// The panel is activated here but never hidden in this method; ResetData deactivates
			// it.
			m_goNarration.SetActive( true );

			m_NarrationLabel.text = message;


			// カラー設定
			Color color;
			// Same team-to-color mapping as SetRespawnTelop, applied to the main label and later
			// to the killed label.
			switch( team )
			{
			    case( eTEAMID.WEST_TEAM ):
				    color = m_WestNarrationColor;
				    break;
			    case( eTEAMID.EAST_TEAM ):
				    color = m_EastNarrationColor;
				    break;
			    default:
				    color = m_NeutralNarrationColor;
				    break;
			}

			m_NarrationLabel.effectColor = color;

			// エフェクト
			if( CRenderData.PlayerScoreData.m_eTeam == team )
			{
				// Same effect choice as SetRespawnTelop: the player's own team first, then
				// NEUTRAL, then Enemy.
				this.m_goNarration.transform.Find("Effect/Friendly").gameObject.SetActive( true );
			}
			else if( team == eTEAMID.NEUTRAL )
			{
				this.m_goNarration.transform.Find("Effect/Other").gameObject.SetActive( true );
			}
			else
			{
				this.m_goNarration.transform.Find("Effect/Enemy").gameObject.SetActive( true );
			}

			if( !string.IsNullOrEmpty( icon ) )
			{
				// アイコン読み込み
				m_NarrationTex.gameObject.SetActive( true );
				// The named callback overwrites the texture once the load returns a non-null
				// object, as the lambdas do in SetRespawnTelop.
				m_NarrationTex.mainTexture = CRenderDef.GetABTexture( icon, GetABNarrationUnitIllust );
			}
			else
			{
				// アイコン非表示
				m_NarrationTex.gameObject.SetActive( false );
			}

			// 撃破がからむナレーションのみ撃破された側の情報表示
			if( !string.IsNullOrEmpty( killMessage ) )
			{
				// Killed-side details appear only when a kill message is given, taking the same
				// outline color as the main label.
				m_NarrationKilledLabel.gameObject.SetActive( true );
				m_NarrationKilledLabel.text = killMessage;
				m_NarrationKilledLabel.effectColor = color;

				if( !string.IsNullOrEmpty( killedIcon ) )
				{
					// アイコン読み込み
					m_NarrationKilledTex.gameObject.SetActive( true );
					m_NarrationKilledTex.mainTexture = CRenderDef.GetABTexture( killedIcon, GetABNarrationKilledUnitIllust );
				}
				else
				{
					// アイコン非表示
					m_NarrationKilledTex.gameObject.SetActive( false );
				}
			}
			else
			{
				m_NarrationKilledLabel.gameObject.SetActive( false );
			}
		}

		private void _PlayNarrationPopWest( string message, string iconName )
		{
			// The pop uses the entry's icon string as a sprite name on a UISprite, while the
			// centre narration loads the same string as a texture.
			var baseObj = m_goNarrationPopWest.transform.FindChild( "Main/Label" ).GetComponent<UILabel>();
			baseObj.text = message;

			var illustObj = m_goNarrationPopWest.transform.FindChild( "Main/GimmickIcon" ).GetComponent<UISprite>();
			illustObj.spriteName = iconName;

			// Text and sprite are set before activation, so the pop appears with the new content.
			m_goNarrationPopWest.SetActive( true );
		}

		private void _PlayNarrationPopEast( string message, string iconName )
		{
			var baseObj = m_goNarrationPopEast.transform.FindChild( "Main/Label" ).GetComponent<UILabel>();
			baseObj.text = message;

			var illustObj = m_goNarrationPopEast.transform.FindChild( "Main/GimmickIcon" ).GetComponent<UISprite>();
			illustObj.spriteName = iconName;

			m_goNarrationPopEast.SetActive( true );
		}

		/// <summary>
		/// Load callback for the narration illustration; a null object keeps whatever texture was
		/// assigned before.
		/// </summary>
		private void GetABNarrationUnitIllust( Object obj )
		{
			if( obj != null )
			{
				m_NarrationTex.mainTexture = obj as Texture2D;
			}
		}

		/// <summary>
		/// Load callback for the killed-unit illustration, with the same null rule.
		/// </summary>
		private void GetABNarrationKilledUnitIllust( Object obj )
		{
			if( obj != null )
			{
				m_NarrationKilledTex.mainTexture = obj as Texture2D;
			}
		}

		// スキル使用演出
		public void PlaySkillUseAction( string iconName, string skillExplanation )
		{
			// The object is activated first so the tween replayer and the auto-active controller
			// restart on an active object; calling again while it is showing replays it from the
			// start.
			m_goUseSkillAction.SetActive( true );

			m_goUseSkillAction.GetComponent<CNGUITweenReplayerChildrenAll>().Play();
			m_goUseSkillAction.GetComponent<CAutoActiveController>().RePlay();
			
			// スキル使用アイコン読み込み
			m_texUseSkillIcon.mainTexture = CRenderDef.GetABTexture( iconName, GetABUseSkillIconUnitIllust );

			// スキル名称設定
			m_UseSkillNameLabel.text = skillExplanation;
		}

		/// <summary>
		/// Load callback for the skill icon; ignores a null object.
		/// </summary>
		private void GetABUseSkillIconUnitIllust( Object obj )
		{
			if( obj != null )
			{
				m_texUseSkillIcon.mainTexture = obj as Texture2D;
			}
		}

		// ゲーム開始演出
		public void PlayGameStartEffect( bool isStart = true )
		{
			// Shows the start caption and plays two sounds; the isStart argument is not read.
			if( m_isNoRender == true )
			{
				return;
			}
			// The caption is only activated here; hiding it is left to the object itself.
			m_goGameStartTelop.SetActive( true );

			CSoundMan.Play( "SE_b_0059" );	// CombatResult_START
			CSoundMan.Play( "Voi_BAnnouncer_22" );	// 開始音声
		}

		/// <summary>
		/// Empties every caption queue before showing the result, so awards and narrations still
		/// waiting are dropped; the dequeue loops then find nothing to show.
		/// </summary>
		public void PlayResultEffect( bool isVictory, bool isView, bool isPerfect = false )
		{
			if( m_isNoRender == true )
			{
				return;
			}

			// リザルト発生時に、未演出分のテロップは演出しない
			m_TelopOrderList.Clear();
			m_NarrationOrderList.Clear();
			m_NarrationPopOrderListWest.Clear();
			m_NarrationPopOrderListEast.Clear();

			// isView false hides all three result objects and plays no sound.
			if( isView == false )
			{
				m_VictoryObject.SetActive( false );
				m_DefeatObject.SetActive( false );
				m_PerfectObject.SetActive( false );
				return;
			}

			// isPerfect is read only when isVictory is true; a defeat with isPerfect true still
			// shows Defeat.
			if( isVictory )
			{
				if( isPerfect )
				{
					this.PlayVictoryEffect( eTELOP_VICTORYTYPE.PERFECT );
				}
				else
				{
					this.PlayVictoryEffect( eTELOP_VICTORYTYPE.VICTORY );
				}
			}
			else
			{
				this.PlayVictoryEffect( eTELOP_VICTORYTYPE.DEFEAT );
			}
		}

		/// <summary>
		/// Each result plays a shout, an announcer voice and activates one result object; a value
		/// outside the three cases does nothing.
		/// </summary>
		public void PlayVictoryEffect( eTELOP_VICTORYTYPE eVictory )
		{
			if( m_isNoRender == true )
			{
				return;
			}

			switch( eVictory )
			{
				// 勝利
				case( eTELOP_VICTORYTYPE.VICTORY ):
				{
					// シャウト音声
					CSoundMan.Play( "Jin_Victory" );			// 勝利シャウト

					// サウンド変更ボイス
					CSoundMan.Play( "Voi_BAnnouncer_25" );

					// リザルトテロップ演出
					m_VictoryObject.SetActive( true );
					break;
				}

				// 敗北
				case( eTELOP_VICTORYTYPE.DEFEAT ):
				{
					// シャウト音声
					CSoundMan.Play( "Jin_Defeat" );			// 敗北シャウト

					// サウンド変更ボイス
					CSoundMan.Play( "Voi_BAnnouncer_27" );

					// リザルトテロップ演出
					m_DefeatObject.SetActive( true );
					break;
				}

				// パーフェクト勝利
				case( eTELOP_VICTORYTYPE.PERFECT ):
				{
					// シャウト音声
					CSoundMan.Play( "Jin_Perfect" );			// パーフェクト勝利シャウト

					// サウンド変更ボイス
					CSoundMan.Play( "Voi_BAnnouncer_26" );

					// リザルトテロップ演出
					m_PerfectObject.SetActive( true );
					break;
				}
			}
		}

		/// <summary>
		/// レイド用チケットゲット演出
		/// </summary>
		private void CheckTicketGetEffect()
		{
			// リザルトにてチケットゲットテロップ演出
			if( CCLConnect.Listener.GameResult.GetTicket == true )
			{
				// Only activates the ticket caption when the game result reports a ticket; it is
				// never hidden here.
				m_goGetTicket.SetActive( true );
			}
		}

		// 集計中表示ONOFF
		public void SetJudgeWaitingTelop( bool isRender, string text )
		{
			// The label text is written whether the caption is being shown or hidden.
			m_goAggregateTelop.SetActive( isRender );
			m_goAggregateTelop.transform.FindChild("FameLabel").GetComponent<UILabel>().text = text;
		}

		// 警告注意メッセージ
		public void PlayCautionMessage( string str )
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true )
			{
				return;
			}

			// The text is replaced at once even when the fade is restarted mid-way.
			m_CautionMassage.text = str;

			// 短時間の連続出現の場合、音が鳴りまくるので、制限設定する。
			if( m_twCautionBgAlpha.tweenFactor >= 0.95f )
			{
				CSoundMan.Play( "SE_b_0082" );	// CombatResult_ERROR_MESSAGE
			}

			// Both fades are reset and played forward together so label and background stay in
			// step.
			m_twCautionLabelAlpha.ResetToBeginning();
			m_twCautionBgAlpha.ResetToBeginning();

			m_twCautionLabelAlpha.PlayForward();
			m_twCautionBgAlpha.PlayForward();

		}

		// 任務テロップ
		public void PlayMissionTelop( eTELOP_MISSION eMission )
		{
			if( m_isNoRender == true )
			{
				return;
			}

			// Each mission state activates its own object and plays its own sound; other values do
			// nothing.
			switch( eMission )
			{
				// 任務発生
				case( eTELOP_MISSION.OCCURRENCE):
				{
					m_goMissionOccurrence.SetActive( true );
					
					// NGUIテロップに発生表示を追加
					CSoundMan.Play( "SE_b_0085" );		// MissionMessage
					break;
				}
				// 任務成功
				case( eTELOP_MISSION.SUCCESS ):
				{
					m_goMissionSuccess.SetActive( true );

					// NGUIテロップに成功表示を追加
					CSoundMan.Play( "SE_b_0086" );		// MissionSuccess
					break;
				}
				// 任務失敗
				case( eTELOP_MISSION.FAILURE):
				{
					m_goMissionFailure.SetActive( true );

					// NGUIテロップに失敗表示を追加
					CSoundMan.Play( "SE_b_0087" );		// MissionFailure
					break;
				}
			}
		}

		// 終了60秒前テロップ
		public void PlayLast60SecondTelop()
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true )
			{
				return;
			}

			m_goLast60SecondTelop.SetActive( true );
		}

		// 獲得バトルポイントテロップ
		public void PlayGetBPTelop( Vector3 fromPos, eBATTLEPOINT_CATEGORY icon, int num )
		{
			// Objects are prepared here and shown later by UpdateBattlePointQueue, one per
			// m_GetBPPopTime interval.
			if( m_isNoRender == true )
			{
				return;
			}

			// アクティブにして発生！
			var obj = Spawn( m_goGetBPAnim );
			// Registering with the despawner ties the pooled object back to the telop pool; it is
			// then hidden until its turn in the queue.
			DespawnRegistration( obj );
			obj.SetActive( false );

			// 親子設定で自動的に親の深度UI深度を設定する
			CRenderDef.AddChild( m_goGetBPAnim.transform.parent, obj.transform, obj.name );

			var fromWorldPos = CMenuMan.Instance.GameCamera.WorldToScreenPoint( fromPos );
			// Converts the screen point to coordinates centred on the screen: on a 1920x1080
			// screen a point at (1200, 700) becomes (240, 160, 0). Screen.width and Screen.height
			// are ints, so halves of odd sizes are truncated.
			var anchorFromPos = new Vector3( fromWorldPos.x - (Screen.width / 2 ), fromWorldPos.y - (Screen.height / 2 ), 0 );

			// The tween starts where the event happened on screen and ends at the gauge chosen by
			// the player's team.
			obj.GetComponent<TweenPosition>().from = anchorFromPos;

			// 行き先
			if( CRenderData.PlayerScoreData.m_eTeam == eTEAMID.WEST_TEAM )
			{
				obj.GetComponent<TweenPosition>().to = m_GetBPBluePointTo;
			}
			else if( CRenderData.PlayerScoreData.m_eTeam == eTEAMID.EAST_TEAM )
			{
				obj.GetComponent<TweenPosition>().to = m_GetBPRedPointTo;
			}
			else
			{
				// A player on neither west nor east returns here, so the object is never queued.
				return;
			}

			// バトルポイント内容
			var bpObj = obj.GetComponent<CBattlePointObject>();
			// Icon and number are set on the pooled object before it is queued, so they are in
			// place when it appears.
			bpObj.SetPointIcon( icon );
			bpObj.SetBattlePoint( num );

			// ポップキューに追加
			this.m_GetBPReadyQueue.Enqueue( obj );
		}

		// バトルポイント表示加算超過時にテロップ表示
		public void PlayOverPointTelop( eTEAMID team, int point )
		{
			// リザルト画面は演出しない
			if( m_isNoRender == true || CRenderSetting.Instance.NoBPGetAnimation )
			{
				return;
			}

			GameObject obj;
			// West uses the Blue object; every other team value, NEUTRAL included, uses Red.
			if( team == eTEAMID.WEST_TEAM )
			{
				obj = m_AnchorCenter.FindChild( "PointExceed/Blue" ).gameObject;
			}
			else
			{
				obj = m_AnchorCenter.FindChild( "PointExceed/Red" ).gameObject;
			}

			// The label shows the point with a suffix, e.g. 300 becomes "300pt", before the object
			// is activated.
			var label = obj.transform.FindChild( "telop_gauge/BPLabel" ).GetComponent<UILabel>();
			label.text = point.ToString() + "pt";

			obj.SetActive( true );
		}

		// パーティ撃滅通知テロップ
		public void PlayDeathPartyTelop( string partyName, string unitIllust, eUNIT_TYPE eUnitType, eRARITY rarity, eELEMENT deathPatern )
		{
			// The crushing caption is activated before the unit is added, so CUICrushingTelop
			// receives it while active.
			if( m_isNoRender == true )
			{
				return;
			}

			// 撃滅対象タロップ表示
			this.m_cCrushingTelop.gameObject.SetActive( true );
			m_cCrushingTelop.AddCrushingUnitStone( partyName, unitIllust, eUnitType, rarity, deathPatern );
		}

		#region プール

		// 汎用プールから生成する
		public GameObject Spawn( GameObject spawnObj )
		{
			// Every caption spawned here comes from the "TelopPool" pool; pair it with
			// DespawnRegistration so it is returned to the same pool.
			return CPrefabLoader.Instance.Spawn( "TelopPool", spawnObj );
		}

		// 汎用プールに回収するオブジェクトを登録する
		public void DespawnRegistration( GameObject despawnObj )
		{
			// Expects a CAutoPoolDespawner on the object; it is told both the pool object and the
			// pool name used by Spawn.
			var despawner = despawnObj.GetComponent<CAutoPoolDespawner>();
			despawner.m_TargetPoolObject = m_TelopPool;
			despawner.m_PoolName = "TelopPool";
		}

		#endregion プール

		#region 一部未使用なので、中身がなくていいもの

		// チェイン表示
		public void PlayChainTelop( eTELOP_CHAINLEVEL eTelopLevel )
		{
		}


		// 撃破した敵の通知テロップ
		public void PlayKilledEnemyTelop( string enemyName, string iconName )
		{
		}

		// 逆転間近テロップ（X自陣撃破で逆転）
		public void CreateOverGuageTelop( eBELONGPARTY towerGetParty, bool is90Percent )
		{
		}
		private void _CreateOverGuageTelop( eBELONGPARTY towerGetParty, bool is90Percent )
		{
		}

		// パーセントテロップ
		public void CreateOverGuageTelop( eTELOP_LEFTGUAGE leftGuage )
		{
		}

		// TowerX獲得テロップ
		public void CreateTowerGetTelop( eBELONGPARTY towerGetParty, int towerNo )
		{
		}

		private void _CreateTowerGetTelop( eBELONGPARTY towerGetParty, int towerNo )
		{
		}

		private void CreateTowerGetTelop_Friend( string towerAlphabet )
		{
		}

		private void CreateTowerGetTelop_Enemy( string towerAlphabet )
		{
		}

		// 集計中に最終タワーを攻略済みにする場合その色情報を知っておきたい
		public void SetLastTowerTelopColor( eBELONGPARTY team )
		{
		}

		// タワー獲得テロップON/OFF
		public void SetLastTowerTelopRender( bool isRender )
		{
		}
	#endregion 一部未使用なので、中身がなくていいもの

	#endregion 独自メソッド
	}
}
