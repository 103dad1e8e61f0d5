using UnityEngine;
using Ord.Client.Render;
using Ord.Component;
using Ord.Common.Enum;

namespace Ord.Client.Menu {
	/// <summary>
	/// バトルリザルト
	/// </summary>
	public class CSect_BattleResultBase : CSect_Base {
		/// <summary>
		/// リザルトのスキップ
		/// </summary>
		protected static bool				m_isSkipResult			= false;
		/// <summary>
		/// リザルトのスキップを取得・設定
		/// </summary>
		public static bool isSkipResult { get { return m_isSkipResult; } set { m_isSkipResult = value; } }

		/// <summary>
		/// リザルト開始
		/// </summary>
		protected bool						m_isStart;
		/// <summary>
		/// オートスキップ状態か？
		/// </summary>
		protected bool						m_isAutoSkip;
		/// <summary>
		/// オートスキップまでの時間
		/// </summary>
		protected float						m_NextTime;
		/// <summary>
		/// 連勝のカウント
		/// </summary>
		protected static int				m_WinningStreakCount	= 0;

		/// <summary>
		/// バナージャンプ判定用
		/// </summary>
		protected static bool				m_BattleResultBannerJump;
		/// <summary>
		/// 試合何回目か
		/// </summary>
		protected static int m_NextBattleCount = 1;
		/// <summary>
		/// バトルリザルトのバナー飛び先
		/// </summary>
		protected static int[]				m_BannerJumpProductID;

		/// <summary>
		/// 試合何回目Getter & Setter
		/// </summary>
		public static int NextBattleCount {
			// Starts at 1, goes up on each rematch and returns to 1 on entering the home town.
			get {
				return m_NextBattleCount;
			}
			set {
				m_NextBattleCount = value;
			}
		}

		/// <summary>
		/// リザルトスキップ
		/// </summary>
		public virtual void OnClickSkipButton() {}

		/// <summary>
		/// バナージャンプ状態
		/// </summary>
		public static bool BattleResultBannerJump {
			get { return m_BattleResultBannerJump; }
			set { m_BattleResultBannerJump = value; }
		}

		/// <summary>
		/// バトルリザルトのバナージャンプ先
		/// </summary>
		public static int[] BannerJumpProductID {
			get { return m_BannerJumpProductID; }
			set { m_BannerJumpProductID = value; }
		}
	}
}
