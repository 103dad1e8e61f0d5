/*
 * Shows three daily type challenge missions, each with an objective, a progress bar and a
 * countdown to the next challenge. Instance finds the window under CMenuMan on first use and runs
 * Awake directly; callers then open it with OpenTypeChallenge and fill it with
 * SetTypeChallengeData. Update refreshes the countdowns from CLeftTimeMan each frame and counts
 * down a short delay during which CloseWindow, reached by touching the background, does nothing;
 * once closed, the callback given at open time runs.
 */
using UnityEngine;
using Ord.Client.Menu;
using Ord.Common;
namespace Ord.Client.Render.UI.SharePanel
{
	public class CUITypeAchivementWindow : MonoBehaviour
	{
		//--------------------------------
		// インスタンス得
		private static CUITypeAchivementWindow s_instance = null;
		public static CUITypeAchivementWindow Instance
		{
			get
			{
				if( s_instance == null )
				{
					s_instance = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/TypeAchievementWindow" ).GetComponent<CUITypeAchivementWindow>();
					// Awake is called by hand because Unity runs Awake only once an object is
					// active; it also registers the background listener.
					s_instance.Awake();
				}
				return s_instance;
			}
		}
		// ウインドウ閉じた時のコールバック
		private System.Action		m_CloseCallBack;
		// 閉じる操作を受け付けるまでの残り時間
		private float				m_CloseOkTime;


		//----------------------------
		// Use this for initialization
		private void Awake()
		{
			// Also sets the singleton, so an instance awakened by Unity is the one Instance
			// returns.
			s_instance = this;
			//BGタッチリスナーとして登録させる。
			UIEventTrigger triggerEvent = transform.FindChild("UI_TypeAchievementWindow/BG").GetComponent<UIEventTrigger>();
			EventDelegate.Add( triggerEvent.onClick, new EventDelegate.Callback( OnClickBackBlack ) );

		}
		
		//----------------------------
		// Update is called once per frame
		private void Update()
		{
			UpdateNextChallengeTimeCount();

			// Decrements only while not negative, so it stops just below zero: 0.01 minus a 0.016
			// frame leaves -0.006.
			if( 0 <= m_CloseOkTime )
			{
				m_CloseOkTime -= Time.deltaTime;
			}
		}

		
		//----------------------------
		// ウインドウオープン処理
		public void OpenTypeChallenge( bool isHomeTownOpen = true, System.Action callback = null )
		{
			//　ホームタウン、本店
			transform.FindChild( "UI_TypeAchievementWindow/BG" ).gameObject.SetActive( isHomeTownOpen );
			// A false isHomeTownOpen hides background, base and title and disables the tween; with
			// the background inactive, its touch cannot close the window.
			transform.FindChild( "UI_TypeAchievementWindow/Type/Base" ).gameObject.SetActive( isHomeTownOpen );
			transform.FindChild( "UI_TypeAchievementWindow/Type/Title" ).gameObject.SetActive( isHomeTownOpen );
			//トゥイーンパネルのみ、ボタンとGameObjectの所有者が違うので、ちょっと対処
			transform.FindChild( "UI_TypeAchievementWindow/Type" ).GetComponent<CNGUITweenReplayer>().enabled = isHomeTownOpen;
			transform.FindChild( "UI_TypeAchievementWindow/Type" ).GetComponent<CNGUITweenReplayer>().SetTweenEnable( isHomeTownOpen );

			//開いた直後はしばらく閉じる操作を受け付けない。
			if(isHomeTownOpen)
			{
				// Blocks closing for 1.5 seconds after a home town open; the other mode allows it
				// at once.
				m_CloseOkTime = 1.5f;
			}
			else
			{
				m_CloseOkTime = 0.0f;	//本店で開いたときは、ボタン連打でき無いようになってるので、
			}

			// Activates the inner window, then this object itself.
			transform.FindChild( "UI_TypeAchievementWindow" ).gameObject.SetActive( true );
			//本店で出しているときは、すべて無効になってるはずなので全部アクティブにしてもらう。
			gameObject.SetActive( true );
			
			// Replaces any earlier callback; null means nothing runs on close.
			m_CloseCallBack = callback;
		}
		
		//----------------------------
		// ウインドウ情報セット
		public void SetTypeChallengeData( int[] challengeId, int[] nowValue, bool[] isEnded )
		{
			// Mission i takes the i-th challenge's master row but only its i-th objective and
			// goal, so challengeId may hold at most three entries, and nowValue and isEnded must
			// be at least as long.
			for( int i = 0; i < challengeId.Length; ++i )
			{
				MDailyChallengeMasterData masterdata;
				MDailyChallengeMaster.Instance.TryGetMasterData( challengeId[i], out masterdata );
				// Missing master data stops the loop; missions already set keep their values and
				// later ones stay as they were.
				if( masterdata == null )
				{
					//該当データなしエラー
					return;
				}
				string[] explain = new string[]{
					string.Format( TextManager.Instance.GetText( eTEXT.CHALLENGE_INFO, masterdata.Note_m ), masterdata.Count_number_daily_m ),
					string.Format( TextManager.Instance.GetText( eTEXT.CHALLENGE_INFO, masterdata.Note_s1 ), masterdata.Count_number_daily_s1 ),
					string.Format( TextManager.Instance.GetText( eTEXT.CHALLENGE_INFO, masterdata.Note_s2 ), masterdata.Count_number_daily_s2 )
				};

				int[] goal = new int[]{ masterdata.Count_number_daily_m, 
										masterdata.Count_number_daily_s1, 
										masterdata.Count_number_daily_s2 };

				//　クリア条件値より現在値が大きい場合クリア条件値を現在値へ
				if( goal[i] <= nowValue[i] )
				{
					nowValue[i] = goal[i];
				}

				SetMissionData( i, explain[i], nowValue[i], goal[i], isEnded[i] );
			}
		}
		
		//----------------------------
		// ミッション設定
		private void SetMissionData( int missionNo, string explain, int nowValue, int goalValue, bool endMission )
		{
			// missionNo 0 to 2 maps to children Mission1 to Mission3.
			GameObject obj = transform.FindChild( "UI_TypeAchievementWindow/Type/Mission/Mission" + (missionNo + 1).ToString() ).gameObject;

			// Ended missions show the time to the next challenge as two-digit hours and minutes,
			// e.g. 5 h 7 min gives "05:07"; mission 0 uses the tank timer, 1 assist, 2 strike.
			if( endMission )
			{
				obj.transform.FindChild( "NextChallenge" ).gameObject.SetActive( true );

				string strTime = string.Empty;
				switch( missionNo )
				{
				case 0:
					strTime = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].LeftMinute );
					break;
				case 1:
					strTime = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].LeftMinute );
					break;
				case 2:
					strTime = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].LeftMinute );
					break;
				}
				obj.transform.FindChild( "NextChallenge/NextcountLabel" ).GetComponent<UILabel>().text = strTime;
			}
			else
			{
				obj.transform.FindChild( "NextChallenge" ).gameObject.SetActive( false );
			}
			obj.transform.FindChild( "Objective/Label" ).GetComponent<UILabel>().text = explain;
			obj.transform.FindChild( "ProgressBar" ).GetComponent<CProgressBar>().setData( nowValue, goalValue );
		}
		
		//----------------------------
		// 次挑戦までの残り時間更新
		private void UpdateNextChallengeTimeCount()
		{
			// Refreshes only timers whose UpdateFlag is set and hides the countdown once the timer
			// has ended; "Mission" + 1 concatenates to "Mission1".
			if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].UpdateFlag )
			{
				GameObject obj = transform.FindChild("UI_TypeAchievementWindow/Type/Mission/Mission" + 1 ).gameObject;
				obj.transform.FindChild( "NextChallenge/NextcountLabel" ).GetComponent<UILabel>().text = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].LeftMinute );

				if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].isEnded )
				{
					obj.transform.FindChild( "NextChallenge" ).gameObject.SetActive( false );
				}
			}

			
			if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].UpdateFlag )
			{
				GameObject obj = transform.FindChild("UI_TypeAchievementWindow/Type/Mission/Mission" + 2 ).gameObject;
				obj.transform.FindChild( "NextChallenge/NextcountLabel" ).GetComponent<UILabel>().text = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].LeftMinute );
				
				if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].isEnded )
				{
					obj.transform.FindChild( "NextChallenge" ).gameObject.SetActive( false );
				}
			}

			if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].UpdateFlag )
			{
				GameObject obj = transform.FindChild("UI_TypeAchievementWindow/Type/Mission/Mission" + 3 ).gameObject;
				obj.transform.FindChild( "NextChallenge/NextcountLabel" ).GetComponent<UILabel>().text = string.Format( "{0:D2}:{1:D2}", CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].LeftMinute );
				
				if( CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].isEnded )
				{
					obj.transform.FindChild( "NextChallenge" ).gameObject.SetActive( false );
				}
			}
		}
		
		//----------------------------
		// 背景タッチ
		public void OnClickBackBlack()
		{
			CloseWindow();
		}
		
		//----------------------------
		// ウインドウクローズ
		public void CloseWindow()
		{
			//ウィンドウ出したあと少したたないと、なぜか押せてしまうので少し間隔をあけるようにしました
			if( 0f < m_CloseOkTime )
			{
				// Ignored while the open delay runs; otherwise the whole window is hidden before
				// the callback runs.
				return;
			}

			gameObject.SetActive( false );
			if( m_CloseCallBack != null )
			{
				m_CloseCallBack();
			}
		}
	}
}
