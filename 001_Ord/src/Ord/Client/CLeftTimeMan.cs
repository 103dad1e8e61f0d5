/*
 * Holds a countdown for each time category and ticks each one down a minute at a time. SetLeftTime
 * turns a server end time in ticks into a remaining span, measured against the current time
 * shifted to UTC+9. It also aligns the entry's seconds counter to the span's seconds. Update then
 * subtracts Time.deltaTime from every counter, and whenever one drops below zero it removes a
 * minute from that span and raises UpdateFlag for that frame only. The CLeftTime properties read
 * the span as whole days, hours, minutes or seconds.
 */
namespace Ord.Client
{
	using	UnityEngine;
	using System;
	using System.Collections.Generic;
	public class CLeftTimeMan : MonoBehaviour
	{
		public enum TIME_CATEGORY
		{
			BONUS_TIME,					//ボーナス時間
			BONUS_REWARD,				//ボーナス受け取り時間	
			DAILY,						//デイリー時間
			TANK_NEXT_OPEN,				//戦車の次の倉庫開きまで
			GODRANK_SEASON_END,			//ゴッドシーズンが終わるまでの残り時間
			TYPECHALLENGENEXT_TANK,		//次の車種挑戦可能タンク
			TYPECHALLENGENEXT_ASSIST,	//次の車種挑戦可能アシスト
			TYPECHALLENGENEXT_STRIKE,	//次の車種挑戦可能ストライク
			EVENT_ALLENDTIME,			//イベント全体の終了時間	(これを参照に、イベントの開催状態・途中終了を判断する)
			EVENT_STARTTIME,			//イベント除内の開始時間	(開始前カウントに使用)
			EVENT_ENDTIME,				//イベント開催中の終了までの残り時間	(ステータス備考・ボス侵攻備考・スロットの開催中残り時間に使用)
			EVENT_BOOSTTIME,			//イベントブーストの終了までの残り時間	(トラックブーストの終了残り時間に使用)
			MAX,
		}

		public class CLeftTime
		{
			//終了時間-現在時間で求める文字列に変換
			public TimeSpan m_LeftTimeSpan;
			//更新フラグ
			public bool UpdateFlag = false;
			
			//1分更新用カウントSPAN
			public float m_UpdateMinCount = 60.0f;


			//表示するTimeSpanの値から、適した文字を返す
			public	int	LeftTimeHourUnderMin
			{
				// Returns whole hours when at least one full hour is left, otherwise the minutes
				// component: 2 h 5 min gives 2, and 45 min gives 45.
				get
				{
					//時間単位があればそれを返す
					if((int)this.m_LeftTimeSpan.TotalHours > 0)
					{
						return (int)this.m_LeftTimeSpan.TotalHours;
					}
					//なければ分
					else
					{
						return this.m_LeftTimeSpan.Minutes;
					}
				}
			}

			/// <summary>
			/// Tells callers whether LeftTimeHourUnderMin is in hours or in minutes.
			/// </summary>
			public bool LeftTimeIsHourOver
			{
				get
				{
					//時間単位があればそれを返す
					if((int)this.m_LeftTimeSpan.TotalHours > 0)
					{
						return true;
					}
					//なければ分
					else
					{
						return false;
					}
				}
			}
			
			//TimeSpanの値のそのまま返しでも取得
			public	int	LeftHour
			{
				get
				{
					// Components of a negative span are negative, so they are clamped to zero.
					if(this.m_LeftTimeSpan.Hours <= 0)
					{
						return 0;
					}
					return this.m_LeftTimeSpan.Hours;
				}
			}
			public int	LeftMinute
			{
				get
				{
					if(this.m_LeftTimeSpan.Minutes <= 0)
					{
						return 0;
					}
					return this.m_LeftTimeSpan.Minutes;
				}
			}
			public int LeftDay
			{
				get
				{
					if(this.m_LeftTimeSpan.Days <= 0) return 0;
					return this.m_LeftTimeSpan.Days;
				}
			}

			//TOTALを使えばTimeSpanの結果値ではなく、残り値取得の足して
			public int LeftTotalMinute
			{
				// Rounds up, so 1 min 30 s gives 2; a span at or below zero gives 0.
				get
				{
					if(UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalMinutes) <= 0)
					{
						return 0;
					}

					return UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalMinutes);
				}
			}
			/// <summary>
			/// Rounds up in the same way, so 90.5 seconds gives 91.
			/// </summary>
			public int LeftTotalSecond
			{
				get
				{
					if(UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalSeconds) <= 0)
					{
						return 0;
					}

					return UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalSeconds);
				}
			}
			public int LeftTotalDay
			{
				get
				{
					if(UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalDays) <= 0)
					{
						return 0;
					}
					return UnityEngine.Mathf.CeilToInt((float)this.m_LeftTimeSpan.TotalDays);
				}
			}
			
			/// <summary>
			/// Truncates total minutes, so 59 seconds left already counts as ended.
			/// </summary>
			public	bool isEnded
			{
				get
				{
					//分が0になっているか
					if((int)this.m_LeftTimeSpan.TotalMinutes <= 0)
					{
						return true;
					}

					//続行
					return false;
				}
			}
		}
		//************************
		//以下、シングルトン
		//************************

		static CLeftTimeMan s_instance = null;
		
		/// <summary>
		/// Finds the component on the MenuRenderManager object and calls Awake directly, so the
		/// dictionary exists even if Unity has not yet run Awake.
		/// </summary>
		public static CLeftTimeMan Instance
		{
			get
			{
				if( s_instance == null )
				{
					s_instance = GameObject.Find("MenuRenderManager").GetComponent<CLeftTimeMan>();
					s_instance.Awake();
				}
				return s_instance;
			}
		}
		
		/// <summary>
		/// One entry per category, from BONUS_TIME up to but not including MAX.
		/// </summary>
		public	System.Collections.Generic.Dictionary<TIME_CATEGORY,CLeftTime> m_dicLeftTime;
		public TimeSpan m_OneMinuteTimeSpan = new TimeSpan(0, 1, 0);
		
		public Dictionary<TIME_CATEGORY, CLeftTime> LeftTimes { get { return m_dicLeftTime; } }
		
		private void Awake()
		{
			m_dicLeftTime = new System.Collections.Generic.Dictionary<TIME_CATEGORY, CLeftTime>();
			
			for(int ii = 0; ii < (int)TIME_CATEGORY.MAX ; ii ++)
			{
				m_dicLeftTime.Add((TIME_CATEGORY)ii, new CLeftTime());
			}
		}
		
		//日本標準時換算で取得する必要がある
		public void	SetLeftTime( TIME_CATEGORY cate, long leftTimeTicks )
		{
			//減った秒を表示するように現在秒との残りを渡す
			
			//時刻を日本標準時に変更 国際時刻に9足す
			DateTime clientUtc = DateTime.UtcNow + TimeSpan.FromHours(9);
			// The ticks are read as a JST wall-clock time, which matches the +9 hour shift on the
			// client side.
			DateTime leftTicksDate = new DateTime(leftTimeTicks);
			
			// A past end time gives a negative span, which the properties clamp to zero.
			m_dicLeftTime[cate].m_LeftTimeSpan = leftTicksDate - clientUtc;
			
			// The seconds left over after the whole minutes become the first countdown. With 2 h 5
			// min 30 s left, the first minute is removed after 30 s, then one minute every 60 s.
			m_dicLeftTime[cate].m_UpdateMinCount = m_dicLeftTime[cate].m_LeftTimeSpan.Seconds;
			
			//UpdateFlagは必要
			m_dicLeftTime[cate].UpdateFlag = false;
		}
		
		//更新
		//1分カウントダウン
		private void Update()
		{
			// Each frame clears every UpdateFlag first, so a flag is true only in the frame its
			// minute was removed. The counter resets to exactly 60, dropping any overshoot.
			CountDownMinute();
		}
		
		//時刻を更新していく
		void CountDownMinute()
		{
			//辞書内全て
			foreach(CLeftTime clefttime in this.m_dicLeftTime.Values)
			{
				//フラグフォールス
				clefttime.UpdateFlag = false;
				
				//カウントダウン
				clefttime.m_UpdateMinCount -= Time.deltaTime;
				
				//一定以下になったら値にマイナスを加算
				if(clefttime.m_UpdateMinCount < 0.0f)
				{
					//カウントマイナス分プラス
					clefttime.m_UpdateMinCount = 60.0f;
					
					//時間からマイナス++
					clefttime.m_LeftTimeSpan = clefttime.m_LeftTimeSpan - m_OneMinuteTimeSpan;
					
					//更新フラグトゥルー
					clefttime.UpdateFlag = true;
				}
			}
		}
		
		
	}
}
