/*
 * Plays the personal result screen for god-rank battles: the win/lose, rank and battle point
 * labels, a digit count-up of the rank points gained, and a gauge that fills across rank
 * boundaries, with a rank-up popup. SetPersonalResultData resets the view, stores the before and
 * after ranks and cumulative point totals, and starts StartAnimation, which runs
 * PlayRankPtAnimation and then ActionExpGuage. After that, ActionResultActivity works as a step
 * chain. Each call either snaps everything to final values or runs the next pending stage: rank-up
 * popup, epic unlock window, type challenge window, then bonus reward count. Each window's close
 * handler calls it again, and once no stage is left it sets m_EndAnimation, after which
 * PushSkipButton returns true. SetBonusRewardData reads m_isWin, so it must be called after
 * SetPersonalResultData.
 */
using UnityEngine;
using System.Collections;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Define;
using Ord.Client;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
public class CBattleResultPersonalGodRank : CBattleResultPersonalBase
{
	#region 変数
	[SerializeField]private UILabel 							m_lWinLose;

	/// <summary>
	/// Set by SetPersonalResultData and read by SetBonusRewardData to choose how far below the new
	/// count the bonus reward display starts.
	/// </summary>
	private bool					m_isWin;
	[SerializeField]private UILabel								m_lPlayerGameRank;	//プレイヤーレベル
	[SerializeField]private UILabel								m_lTotalBattlePt;	//獲得BattlePoint
	[SerializeField]private UISprite							m_spGetExpPtThousand;	//獲得ゴッドランク
	[SerializeField]private UISprite							m_spGetExpPtHundred;
	[SerializeField]private UISprite							m_spGetExpPtTen;
	[SerializeField]private UISprite							m_spGetExpPtOne;
	[SerializeField]private UISprite							m_spGodRankGuage;		//ゴッドランクゲージ
	[SerializeField]private UILabel								m_lNextRankUpPt;		//次のレベルランクまで残りポイント
	[SerializeField]private GameObject							m_goGuagePosParticle;
	[SerializeField]private GameObject							m_goGodRankUpParticle;
	/// <summary>
	/// Rank the gauge shows while ActionExpGuage runs; starts at the before rank and goes up by one
	/// at each boundary crossed.
	/// </summary>
	private int						m_NowGodRank;
	private int						m_BeforeGodRank;		//レベル上昇前
	private int						m_AfterGodRank;			//レベル上昇後 
	/// <summary>
	/// Points gained this battle, the after total minus the before total; can be zero or negative.
	/// </summary>
	private int						m_GetExpPoint;
	/// <summary>
	/// Holds either the full point span of the shown rank (set by SetGodLevelGuage) or the points
	/// still needed to the next rank (set right after it by callers); ActionExpGuage relies on both
	/// meanings at different moments.
	/// </summary>
	private int						m_NextGodRankExpPoint;	//次のランクまで後どれだけ必要か
	private int						m_StartExp;
	/// <summary>
	/// Cumulative point bounds of the shown rank: the previous rank's rank-up total and this
	/// rank's. The starting 1000 is replaced by SetGodLevelGuage before any use.
	/// </summary>
	private int						m_GuageMinValue;
	private int						m_GuageMaxValue = 1000;

	private GameObject				m_goGodRankUpAnim;		//ランクアップアニメ
	[SerializeField]private GameObject							m_goRankUpPopupWindow;		//ランクアップポップアップウインドウ
	[SerializeField]private UILabel								m_BeforeTankLabel;
	[SerializeField]private UITexture							m_BeforeTankTex;
	[SerializeField]private UILabel								m_AfterTankLabel;
	[SerializeField]private UITexture							m_AfterTankTex;
	[SerializeField]private UIButton							m_RankUpPopupCloseButton;

	[SerializeField]private Color 								m_LevelUpPopupDefaultLabelColor;
	[SerializeField]private Color 								m_LevelUpPopupChangedLabelColor;
	/// <summary>
	/// True while the rank-up popup is up; StartAnimation and ActionResultActivity do not move on
	/// until CloseRankUpPopup clears it.
	/// </summary>
	private bool					m_isOpeningRankUpPopWindow = false;
	/// <summary>
	/// Gauge sound handle kept in a field so a skip can stop it mid-fill; an empty playback when no
	/// sound was started.
	/// </summary>
	private CriAtomExPlayback		m_GuageUpDownSound = new CriAtomExPlayback( 0 );

	private CUIGodRankIcon			m_cGuageGodRankIcon;
	private CUIGodRankIcon			m_cBeforeGodRankIcon;
	private CUIGodRankIcon			m_cAfterGodRankIcon;

	[SerializeField]private CUIBonusReward		m_cBonusReward;
	[SerializeField]private GameObject			m_BonusRewardGetAnim;
	[SerializeField]private float				m_BonusGetWaitTime = 0.5f;
	/// <summary>
	/// Set by SetBonusRewardData when a count-up is pending; ActionResultActivity plays it once and
	/// clears it.
	/// </summary>
	private bool		m_isBonusRewardAction = false;
	private int			m_BonusRewardCountNow;
	private int			m_BonusRewardCountMax;
	private int			m_BonusGetNum;
	private int			m_BonusItemNum;
	private int			m_BonusItemMaxNum;

	//エピックセレクトの解除条件
	private bool		m_bEpicReleaseCheck = false;
	private GameObject	m_goEpicReleaseWindow;
	private UILabel		m_EpicReleaseExplainLabel;
	private UILabel		m_EpicTitleLabel;
	private GameObject	m_goEpicIllust;
	private GameObject	m_goTypeChallengeClearWindow;
	private UILabel		m_TypeChallengeCompLabel;
	#endregion
	#region MONO
    /// <summary>
    /// Binds every UI reference by its path under the result root, replacing any serialized values,
    /// so each path must exist in the hierarchy. The close buttons of the three windows are wired
    /// to handlers that advance ActionResultActivity, and the view is reset last because the reset
    /// uses most of these references.
    /// </summary>
    void Awake()
	{
		base.Awake();

		//リザルトUIオブジェクトから、タブの名前を指定してパラメータセット
		GameObject ResultRootObj = CBattleResultManager.Instance.ResultRootObj;

		//勝敗表示
		m_lWinLose				= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/WL/Value" ).GetComponent<UILabel>();
		m_lPlayerGameRank		= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/Buttlerank/Value" ).GetComponent<UILabel>();
		m_lTotalBattlePt		= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/BP/Value" ).GetComponent<UILabel>();
		m_spGetExpPtThousand	= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GetExpPoints/Value/Point_Thousand" ).GetComponent<UISprite>();
		m_spGetExpPtHundred		= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GetExpPoints/Value/Point_Hundred" ).GetComponent<UISprite>();
		m_spGetExpPtTen			= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GetExpPoints/Value/Point_Ten" ).GetComponent<UISprite>();
		m_spGetExpPtOne			= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GetExpPoints/Value/Point_One" ).GetComponent<UISprite>();

		m_spGodRankGuage		= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GodLevelGuage/GuageSprite" ).GetComponent<UISprite>();

		m_lNextRankUpPt			= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GodLevelGuage/NextExpLabel" ).GetComponent<UILabel>();

		m_goGuagePosParticle	= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GodLevelGuage/GuageSprite/PositionParticle" ).gameObject;
		m_goGodRankUpParticle	= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GodLevelGuage/RankUpEffect" ).gameObject;

		m_cGuageGodRankIcon		= ResultRootObj.transform.FindChild( "Personal/GodLevelResult_New/Evaluate base/GodLevelGuage/UI_GodRankIcon" ).GetComponent<CUIGodRankIcon>();


		m_goRankUpPopupWindow			= ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow" ).gameObject;
		m_goGodRankUpAnim				= ResultRootObj.transform.FindChild( "Personal/Rank_Up" ).gameObject;

		m_BeforeTankLabel = ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow/Base/EnergyTank/Before" ).GetComponent<UILabel>();
		m_AfterTankLabel =  ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow/Base/EnergyTank/After" ).GetComponent<UILabel>();

		m_RankUpPopupCloseButton		= ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow/BG" ).GetComponent<UIButton>();
		EventDelegate.Add( m_RankUpPopupCloseButton.onClick, CloseRankUpPopup );

		m_cBeforeGodRankIcon			= ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow/Base/Level/BeforeRankIcon" ).GetComponent<CUIGodRankIcon>();
		m_cAfterGodRankIcon				= ResultRootObj.transform.FindChild( "Personal/RankPopUpWindow/Base/Level/AfterRankIcon" ).GetComponent<CUIGodRankIcon>();

		m_BeforeTankTex	= ResultRootObj.transform.FindChild("Personal/RankPopUpWindow/Base/EnergyTank/BeforeTankIllust").GetComponent<UITexture>();
		m_AfterTankTex	= ResultRootObj.transform.FindChild("Personal/RankPopUpWindow/Base/EnergyTank/AfterTankIllust").GetComponent<UITexture>();

		m_cBonusReward	= ResultRootObj.transform.FindChild("Personal/BonusReward").GetComponent<CUIBonusReward>();
		m_BonusRewardGetAnim = ResultRootObj.transform.FindChild("Personal/ArcBerryGet").gameObject;

		//エピックセレクトの解除状態
		m_goEpicReleaseWindow	=	ResultRootObj.transform.FindChild( "Personal/EpicReleaseWindow" ).gameObject;
		m_EpicReleaseExplainLabel = m_goEpicReleaseWindow.transform.FindChild ("Base/OpenConditionLabel").GetComponent<UILabel>();
		m_EpicTitleLabel = m_goEpicReleaseWindow.transform.FindChild ("Base/Epic/TitleLabel").GetComponent<UILabel>();
		m_goEpicIllust = m_goEpicReleaseWindow.transform.FindChild ("Base/Epic").gameObject;

		UIButton EpicCloseButton = m_goEpicReleaseWindow.transform.FindChild( "Base/CloseButton" ).GetComponent<UIButton>();
		EventDelegate.Add( EpicCloseButton.onClick, OnCloseEpicReleaseWindow );

		//タイプチャレンジクリアウィンドウ
		m_goTypeChallengeClearWindow	= ResultRootObj.transform.FindChild( "Personal/Type_ClearWindow" ).gameObject;
		m_TypeChallengeCompLabel = m_goTypeChallengeClearWindow.transform.FindChild ("Base/TypeClear/Label").GetComponent<UILabel>();

		UIButton TypeChallengeCloseButton = m_goTypeChallengeClearWindow.transform.FindChild( "Base/CloseButton" ).GetComponent<UIButton>();
		EventDelegate.Add( TypeChallengeCloseButton.onClick, OnCloseTypeChallengeClearWindow );

		ResetPersonalResultView();
	}

	/// <summary>
	/// Hides the staged labels and zeroes the digits so StartAnimation can reveal them in order. It
	/// also clears the end flags so the next ActionResultActivity call starts again from its snap
	/// step, and clears m_isWin.
	/// </summary>
	public void ResetPersonalResultView()
	{
		base.ResetPersonalResultView();

		//勝敗情報
		m_lWinLose.gameObject.SetActive( false );

		m_lPlayerGameRank.gameObject.SetActive( false );
		m_lTotalBattlePt.gameObject.SetActive( false );

		SetGetExpSprite( 0 );
		m_goGodRankUpParticle.SetActive( false );

		m_goGuagePosParticle.SetActive(true);
		// Places the gauge marker on the same scale as SetGodGuagePoint: a fill of 0.5 gives a
		// height of 190.
		float pos = m_spGodRankGuage.fillAmount * 380;
		m_goGuagePosParticle.transform.localPosition = new Vector3(0f, pos, 0f);

		m_isWin = false;

		m_goEpicReleaseWindow.SetActive(false);
        
        m_EndAnimation = false;
        m_bEndValueSet = false;
    }

    /// <summary>
    /// Example: totals 800 to 1100 give m_GetExpPoint 300; if the before rank spans 500 to 1000,
    /// the gauge starts at 0.6 fill with 200 shown as left to the next rank.
    /// </summary>
    public void SetPersonalResultData( bool isWin, bool isPerfect, int battlePt, int lastGodLevel, int godLevel,  int totalExpPt, int totalExpPtAfter, int bonusRewardCount = 3 )
	{
		ResetPersonalResultView();
		//勝敗
		m_isWin		= isWin;

		if( isWin )
		{
			m_lWinLose.text = isPerfect ? "Perfect" : "Victory";

			m_bEpicReleaseCheck = true;
		}
		else
		{
			m_lWinLose.text = "Defeat"	;
		}

		m_lPlayerGameRank.text		=	CBattleResultManager.Instance.m_PlayerRank.ToString(); 
		m_lTotalBattlePt.text		=	battlePt.ToString(); 

		//ゲージに必要なデータを計算しておく
		m_BeforeGodRank = lastGodLevel;
		m_NowGodRank = lastGodLevel;

		m_AfterGodRank = godLevel;

		int GainGodExpPoint	=	totalExpPtAfter - totalExpPt;
		m_GetExpPoint = GainGodExpPoint;

		m_StartExp = totalExpPt;
		SetGodLevelGuage(m_NowGodRank);

		// Overwrites the span that SetGodLevelGuage stored with the points still needed from the
		// starting total.
		m_NextGodRankExpPoint = m_GuageMaxValue-m_StartExp;
		m_lNextRankUpPt.text = m_NextGodRankExpPoint.ToString();

		SetGodGuagePoint( m_StartExp );

		// Started by name so ActionResultActivity can stop it with StopCoroutine by the same name.
		StartCoroutine("StartAnimation");
	}
	/// <summary>
	/// While playback is not finished, each press pushes the result one step and returns false: the
	/// first press snaps to final values, later presses close or skip the pending windows. Once
	/// finished, it passes m_NextGodRankExpPoint to the current section before returning true.
	/// </summary>
	public bool PushSkipButton()
	{
		if( m_EndAnimation == false )
		{
			//アニメーション中ならアニメーション終了

			ActionResultActivity();

			return false;

		}
		else
		{
			//アニメーションが終わっているなら、総戦闘時間取得より発生した制限時間延長警告を出すために戻り値を返す

			CMenuMan.Instance.CurrentSect.CallMethod( "SetNextExpRefer", m_NextGodRankExpPoint );

			return true;
		}


	}
	/// <summary>
	/// Advances the result one step. The first call after a reset (m_bEndValueSet false) stops the
	/// coroutines and the gauge sound and sets every label, digit and the gauge to its final value.
	/// Later calls take the first pending stage in fixed order: the rank-up popup, the epic unlock
	/// check, the type challenge window, the bonus reward count, and finally the end flag.
	/// </summary>
	void ActionResultActivity()
	{
		if(m_bEndValueSet==false)
		{
			StopCoroutine("StartAnimation");

			StopCoroutine("PlayRankPtAnimation");

			StopCoroutine("ActionExpGuage");
			CSoundMan.Stop(	m_GuageUpDownSound, false );


			SetMissionData();
			m_lWinLose.gameObject.SetActive(true);
			// Forcing each tween to its end and disabling it leaves the label as if the tween had
			// finished, instead of playing on from mid-way.
			UITweener[] tweenList = m_lWinLose.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tween in tweenList)
			{
				tween.tweenFactor = 1f;
				tween.enabled = false;
			}
			m_lWinLose.alpha=1f;
			m_lWinLose.transform.localScale = Vector3.one;

			m_lPlayerGameRank.gameObject.SetActive(true);
			tweenList = m_lPlayerGameRank.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tween in tweenList)
			{
				tween.tweenFactor = 1f;
				tween.enabled = false;
			}
			m_lPlayerGameRank.alpha=1f;
			m_lPlayerGameRank.transform.localScale = Vector3.one;

			m_lTotalBattlePt.gameObject.SetActive(true);
			tweenList = m_lTotalBattlePt.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tween in tweenList)
			{
				tween.tweenFactor = 1f;
				tween.enabled = false;
			}
			m_lTotalBattlePt.alpha=1f;
			m_lTotalBattlePt.transform.localScale = Vector3.one;


			SetGetExpSprite( m_GetExpPoint );

			//ゲージと表示を更新
			SetGodLevelGuage(  m_AfterGodRank );

			int goalExp = m_StartExp + m_GetExpPoint;
			SetGodGuagePoint(goalExp);

			m_NextGodRankExpPoint = m_GuageMaxValue-goalExp;
			m_lNextRankUpPt.text = m_NextGodRankExpPoint.ToString();

			// The popup opens only when the rank actually rose. It sets
			// m_isOpeningRankUpPopWindow, so the call below is skipped until the popup is closed.
			if(m_BeforeGodRank<m_AfterGodRank)
			{
				OpenRankUpPopup();
			}

			m_bEndValueSet = true;

			if (m_isOpeningRankUpPopWindow == false)
			{
				// Re-enters with m_bEndValueSet now true, so the pending stages run without
				// another press.
				ActionResultActivity();
			}
		}
		else if (m_isOpeningRankUpPopWindow == true)
		{
			//レベルアップポップアップ表示中だったら（回線が重いと発生するらしい）閉じる

			CloseRankUpPopup();
		}
		else if(m_bEpicReleaseCheck==true)
		{
			CheckEpicRelease();
		}
		//ここよりIF文でタイプチャレンジICON獲得表示

		//タイプチャレンジクリア判定はMView側で何回もチェックされないようにちゃんと管理する
		else if(CBattleResultManager.Instance.m_bTankChallengeComp || CBattleResultManager.Instance.m_bAssistChallengeComp || CBattleResultManager.Instance.m_bStrikeChallengeComp)
		{
			OpenTypeChallengeClear();

			CBattleResultManager.Instance.m_bTankChallengeComp = false;
			CBattleResultManager.Instance.m_bAssistChallengeComp = false;
			CBattleResultManager.Instance.m_bStrikeChallengeComp = false;
		}
		//ボーナスリワードアニメーション
		else if( m_isBonusRewardAction )
		{
			m_cBonusReward.SetCountData(m_BonusRewardCountNow, m_BonusRewardCountMax);

			m_cBonusReward.PlayCountUpAnim(m_BonusRewardCountNow);

			//最後のカウントの場合最後のボタンアニメーション
			if(m_BonusRewardCountNow >= m_BonusRewardCountMax)
			{
				// Started from an IEnumerator rather than by name, so the StopCoroutine calls by
				// name above do not stop it.
				StartCoroutine(StartBonusRewardGetAnim());
			}

			m_isBonusRewardAction = false;

			// The count-up plays on its own, so the chain moves on straight away and ends in the
			// final else.
			ActionResultActivity();

		}
		else
		{
			m_EndAnimation = true;
		}
	}

	/// <summary>
	/// Waits m_BonusGetWaitTime after the count-up starts, plays the get animation, then refreshes
	/// the stack count.
	/// </summary>
	IEnumerator StartBonusRewardGetAnim()
	{
		yield return new WaitForSeconds(m_BonusGetWaitTime);

		m_BonusRewardGetAnim.GetComponent<CUIBonusRewardGetAnim>().PlayGetAnim(m_BonusItemNum,m_BonusItemMaxNum,m_BonusGetNum);

		m_cBonusReward.CheckStackCount();
	}

	#endregion
	#region Animation
	/// <summary>
	/// Reveals the three labels one at a time, with a sound each. It then waits for the digit
	/// count-up and the gauge to finish in turn before marking the values final. If a rank-up popup
	/// opened during the gauge step, the chain is left for CloseRankUpPopup to resume.
	/// </summary>
	IEnumerator StartAnimation()
	{
		yield return new WaitForEndOfFrame();

		SetMissionData();

		yield return new WaitForSeconds( 1.0f );

		//勝敗表示
		m_lWinLose.gameObject.SetActive(true);
		CSoundMan.Play("SE_b_0071");
		yield return new WaitForSeconds( 0.5f );

		m_lPlayerGameRank.gameObject.SetActive(true);
		yield return new WaitForSeconds( 0.2f );
		CSoundMan.Play("SE_b_0071");
		yield return new WaitForSeconds( 0.5f );

		m_lTotalBattlePt.gameObject.SetActive(true);
		yield return new WaitForSeconds( 0.2f );
		CSoundMan.Play("SE_b_0071");

		yield return new WaitForSeconds( 1.0f );



		//ゲージの増減
		yield return StartCoroutine("PlayRankPtAnimation",m_GetExpPoint );

		yield return StartCoroutine("ActionExpGuage", m_GetExpPoint );

		m_bEndValueSet = true;

		if (m_isOpeningRankUpPopWindow == false)
		{
			ActionResultActivity();
		}
	}

	//ゴッドランクゲージの増減
	IEnumerator ActionExpGuage(int getExp)
	{
		// Fills in steps of getExp / 30, so about thirty fixed updates. Example: start 800, bounds
		// 500 and 1000, gain 300 gives a step of 10 with 200 left. After 20 steps the count left
		// reaches 0, the rank goes up, the bounds move to the next rank, and the count left
		// restarts at that rank's full span. A gain of zero or less skips the loop.
		int goalExp =m_StartExp + getExp;
		float nowExp = m_StartExp;
		float up1LoopExp = getExp / 30f;

		float nextLevelExpLeft = m_NextGodRankExpPoint;

		CriAtomExPlayback	guageUpDownSound;
		if ( getExp > 0 )
		{
			guageUpDownSound											=	CSoundMan.Play( "SE_b_0074" );
		}
		else
		{
			guageUpDownSound											=	new CriAtomExPlayback( 0 );
		}
		// Stored in the field so a skip can stop the sound during the fill.
		m_GuageUpDownSound = guageUpDownSound;

		Vector3 vecParticlePos = new Vector3(0f,0f,0f);
		bool flgLvUp = false;

		while(nowExp < goalExp)
		{
			yield return new WaitForFixedUpdate();
			nowExp	=	nowExp + up1LoopExp;

			nextLevelExpLeft = nextLevelExpLeft - up1LoopExp;
			if( nextLevelExpLeft <= 0 )
			{
				flgLvUp = true;
				m_spGodRankGuage.fillAmount = 0f;

				StartCoroutine(WaitTime( m_goGodRankUpParticle, 1.0f ));

				m_NowGodRank++;
				SetGodLevelGuage(m_NowGodRank);

				nextLevelExpLeft = m_NextGodRankExpPoint;

				
			}
			
			m_lNextRankUpPt.text =  ((int)nextLevelExpLeft).ToString();
			
			SetGodGuagePoint( nowExp );
		}

		// Snaps to the after rank and the exact goal, whatever rank and float value the loop
		// reached.
		SetGodLevelGuage( m_AfterGodRank);
		SetGodGuagePoint( goalExp );

		m_NextGodRankExpPoint = m_GuageMaxValue-goalExp;
		m_lNextRankUpPt.text = m_NextGodRankExpPoint.ToString();

		CSoundMan.Stop(	guageUpDownSound, false );

		// The popup opens only after the fill ends, and only once however many ranks were gained.
		if(flgLvUp)
		{
			yield return StartCoroutine("ActionRankUpPopup");
		}

	}


	/// <summary>
	/// Plays the rank-up animation for its CAutoActiveController m_FalseTime, then opens the popup.
	/// A skip or CloseRankUpPopup stops it by name.
	/// </summary>
	IEnumerator ActionRankUpPopup()
	{
		//ランクアップアニメ表示
		m_goGodRankUpAnim.SetActive( true );

		yield return new WaitForSeconds(m_goGodRankUpAnim.GetComponent<CAutoActiveController>().m_FalseTime);

		OpenRankUpPopup();

	}

	/// <summary>
	/// Fills the popup with the tank reward and picture for the before and after ranks. Each is
	/// found from the rank's god level master entry, then its Matz_tank_add, then the soul tank top
	/// entry. Textures are requested with callbacks that replace them once loaded. A skip also
	/// calls this directly, so it first hides the rank-up animation and stops that coroutine.
	/// </summary>
	void OpenRankUpPopup()
	{
		m_goGodRankUpAnim.SetActive( false );
		StopCoroutine("ActionRankUpPopup");

		m_isOpeningRankUpPopWindow = true;

		MGodLevelMasterData	CrnGodLevelMasterData;
		MGodLevelMaster.Instance.TryGetMasterData( m_BeforeGodRank, out CrnGodLevelMasterData );
		
		MSoulTankTopMasterData	Bonus;
		MSoulTankTopMaster.Instance.TryGetMasterData( CrnGodLevelMasterData.Matz_tank_add, out Bonus );

		m_BeforeTankLabel.text = Bonus.Reward_tank.ToString();
		m_BeforeTankTex.mainTexture = (Texture)CRenderDef.GetABTexture( Bonus.Tank_top_id + "_ShapeTex",
				                                                      GetBeforeTankTexture);

		MGodLevelMaster.Instance.TryGetMasterData( m_AfterGodRank, out CrnGodLevelMasterData );
		MSoulTankTopMaster.Instance.TryGetMasterData( CrnGodLevelMasterData.Matz_tank_add, out Bonus );
		m_AfterTankLabel.text = Bonus.Reward_tank.ToString();
		m_AfterTankTex.mainTexture = (Texture)CRenderDef.GetABTexture( Bonus.Tank_top_id + "_ShapeTex",
				                                                      GetAfterTankTexture);
		//ランクアイコンをセット
		m_cBeforeGodRankIcon.SetGodRankIcon(m_BeforeGodRank);
		m_cAfterGodRankIcon.SetGodRankIcon(m_AfterGodRank);

		//演出表示
		m_goRankUpPopupWindow.SetActive( true );
	}

	/// <summary>
	/// Wired to the popup background in Awake; clears the open flag, then advances
	/// ActionResultActivity to the next stage.
	/// </summary>
	public void CloseRankUpPopup()
	{
		StopCoroutine("ActionRankUpPopup");
		
		m_goGodRankUpAnim.SetActive( false );
		m_goRankUpPopupWindow.SetActive( false );

		m_isOpeningRankUpPopWindow = false;

		ActionResultActivity();
	}

	//ゴッドランク獲得の数値演出
	IEnumerator PlayRankPtAnimation ( int getPoint )
	{
		// Counts from 0 up to the magnitude of getPoint over about sixty fixed updates, with a
		// tick sound each time the whole part changes. Example: 30 points give steps of 0.5, so a
		// tick every other update. The end value is then set exactly because the float steps can
		// pass it.
		float frameUpPoint = Mathf.Abs(getPoint) / 60.0f; 
		float nowPoint = 0;
		int targetPoint = Mathf.Abs(getPoint);

		if( getPoint != 0 )
		{
			while( nowPoint < targetPoint )
			{
				if( (int)nowPoint != (int)(nowPoint+frameUpPoint) )
				{
					CSoundMan.Play( "SE_b_0073" );
				}
				
				nowPoint += frameUpPoint;
				
				SetGetExpSprite( (int)nowPoint );
				
				yield return new WaitForFixedUpdate();
			}
			SetGetExpSprite( getPoint );
		}
		else
		{
			SetGetExpSprite( 0 );
		}
		
		
		CSoundMan.Play( "SE_b_0072" );
	}


	///////////////////////////////////////////////////////////////////////////////
	//画像の数値を更新(表示用)
	///////////////////////////////////////////////////////////////////////////////
	void SetGetExpSprite ( int exp )
	{
		// A negative value is shown as its magnitude.
		if( Mathf.Abs(exp) < 10 )
		{
			// Single digits use only the ones sprite; the higher sprites are turned off.
			m_spGetExpPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", Mathf.Abs(exp));
			
			m_spGetExpPtTen.enabled = false;
			m_spGetExpPtHundred.enabled = false;
			m_spGetExpPtThousand.enabled = false;
		}
		else
		{
			// Splits the value into four decimal digits, so only the lowest four show: 12345
			// displays as 2345. Higher sprites are turned on from the highest nonzero digit down,
			// so 205 shows the hundred and ten sprites, with the ten showing 0.
			int num1 = Mathf.Abs(exp)%10;
			int num10 = (Mathf.Abs(exp)/10)%10;
			int num100 = (Mathf.Abs(exp)/100)%10;
			int num1000 = (Mathf.Abs(exp)/1000)%10;
			
			m_spGetExpPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", num1);
			m_spGetExpPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", num10);
			m_spGetExpPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", num100);
			m_spGetExpPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", num1000);
			if( num1000 >= 1 )
			{
				m_spGetExpPtTen.enabled = true;
				m_spGetExpPtHundred.enabled = true;
				m_spGetExpPtThousand.enabled = true;
			}
			else if( num100 >= 1 )
			{
				m_spGetExpPtTen.enabled = true;
				m_spGetExpPtHundred.enabled = true;
			}
			else if ( num10 >= 1 )
			{
				m_spGetExpPtTen.enabled = true;
			}
		}
	}

	//ゴッドランクゲージ更新
	void SetGodGuagePoint ( float initValue )
	{
		// Maps a cumulative total onto the shown rank's span. With bounds 500 and 1000, a total of
		// 800 gives fill 0.6 and a marker height of 228. The float parameter keeps the division
		// fractional.
		m_spGodRankGuage.fillAmount = (initValue -m_GuageMinValue) / (m_GuageMaxValue-m_GuageMinValue);

		float pos = m_spGodRankGuage.fillAmount * 380f;
		m_goGuagePosParticle.transform.localPosition = new Vector3(0f, pos, 0f);
	}

	//ゲージの最大値と最小値取得
	void SetGodLevelGuage(int level)
	{
		// Bounds come from the cumulative rank-up totals in the god level master: the lower bound
		// is the previous rank's total, or 0 for rank 1 and below, and the upper bound is this
		// rank's total. m_NextGodRankExpPoint becomes the full span, which callers overwrite when
		// they need the points left.
		MGodLevelMasterData	CrnGodLevelMasterData;
		int beforeLevelPt = 0;

		//1以上ならマスターの一つ前のポイントを計算
		if (level > 1)
		{
			MGodLevelMaster.Instance.TryGetMasterData( level - 1, out CrnGodLevelMasterData );
			beforeLevelPt = CrnGodLevelMasterData.Rankup_level_point;
		}

		//最大値セット
		MGodLevelMaster.Instance.TryGetMasterData( level, out CrnGodLevelMasterData );
		int maxLevelPt = CrnGodLevelMasterData.Rankup_level_point;

		m_GuageMinValue = beforeLevelPt;
		m_GuageMaxValue = maxLevelPt;
		m_NextGodRankExpPoint = m_GuageMaxValue-m_GuageMinValue;

		//プレイヤーアイコンゲージ更新


		m_cGuageGodRankIcon.SetGodRankIcon(level);
	}

	/// <summary>
	/// Shows an object for offTime seconds; the gauge uses it for the rank-up particle at each
	/// boundary.
	/// </summary>
	IEnumerator WaitTime(GameObject offObject, float offTime)
	{
		offObject.SetActive(true);
		yield return new WaitForSeconds(offTime);
		offObject.SetActive(false);
	}

	//ボーナスリワードデータセット
	public void SetBonusRewardData(int nowCount, int maxCount, int bonusNum, bool isPurchase, long endTicks, int itemNum, int itemMaxNum, int stackCount)
	{
		//コウニュウ済みだったセットのみ
		bool isPurchasedReward = m_cBonusReward.SetData(nowCount, maxCount, bonusNum, isPurchase, endTicks, stackCount);


		// Only when SetData returns false is the count-up prepared. The display starts 2 below
		// nowCount after a win and 1 below otherwise, so a win reaching 3 of 3 shows 1 and then
		// counts to 3.
		if(isPurchasedReward == false)
		{
			//カウント前の数を算出してセットして、３回目だったら２回になるように
			int BeforeCount = 1;
			if(m_isWin == true)
			{
				BeforeCount = 2;
			}

			m_cBonusReward.SetCountData(nowCount - BeforeCount, maxCount);

			//リザルトアニメーション中限界値を超えないように調整

			m_BonusRewardCountNow = nowCount;
			// Clamps so the animated count never passes the maximum. Reaching the maximum also
			// adds one to the stack count, and ActionResultActivity will start the get animation.
			if(nowCount > maxCount)
			{
				m_BonusRewardCountNow = maxCount;
			}

			m_BonusRewardCountMax = maxCount;

			if(m_BonusRewardCountNow >= m_BonusRewardCountMax)
			{
				m_cBonusReward.SetStackCount(stackCount + 1);
			}

			m_BonusGetNum = bonusNum;

			m_BonusItemNum = itemNum;
			m_BonusItemMaxNum = itemMaxNum;

			m_isBonusRewardAction = true;
		}
	}

	//購入ボーナスリワード開始処理
	public void PlayPurchaseBonusRewardStart()
	{
		m_cBonusReward.PlayPurchaseModeStart();
	}

	//戦歴上位のエピックセレクトの解除条件を満たしているか調べる
	void	CheckEpicRelease()
	{
		// Walks craft tree master entries from ID 3 upward; the early break relies on their unlock
		// victory counts rising in order. An entry whose count equals the current score is the one
		// just reached. If its unit condition is met, the window opens and the chain waits for
		// OnCloseEpicReleaseWindow. Otherwise, or when an entry needs more than the score, or the
		// entries run out, the check is cleared and the chain moves on.
		MCraftTreeMasterData crnCraftTreeMD;
		MCraftTreeMaster.Instance.TryGetMasterData(3, out crnCraftTreeMD);

		int VictoryCount = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 14 );

		int EpicID = 4;

		while (crnCraftTreeMD != null)
		{
			//今の戦歴数と解除に必要な戦歴数の判定
			if (crnCraftTreeMD.Unlock_victory_count_num == VictoryCount)
			{
				//匠フラグをチェック
				int CraftComp = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 81 );
				
				if (crnCraftTreeMD.Unlock_unit_num < CraftComp)
				{
					//エピックセレクト解除のオープンウィンドウ
					m_goEpicReleaseWindow.SetActive(true);
					m_EpicReleaseExplainLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,484), crnCraftTreeMD.Unlock_victory_count_num);;

					m_EpicTitleLabel.text = TextManager.Instance.GetText(eTEXT.CRAFT_TREE_NAME, crnCraftTreeMD.ID);

					m_goEpicIllust.GetComponent<CCrafttreeSelectObj>().SettingTexture(crnCraftTreeMD.Tree_button_id+"_L", m_goEpicIllust.GetComponent<CCraftTreeSelect>().GetMaterial(crnCraftTreeMD.Mask_button_image));
					return;
				}

				//今の戦歴数が解除条件に一致、も既に解除済みなのでここで処理終了
				break;
			}
			
			//今の戦歴数が解除条件より少ない場合既に条件を満たしているエピックはないので終了
			else if(crnCraftTreeMD.Unlock_victory_count_num > VictoryCount)
			{
				break;
			}
			
			// The first lookup used ID 3, so the walk continues at 4.
			MCraftTreeMaster.Instance.TryGetMasterData(EpicID, out crnCraftTreeMD);
			EpicID++;
		}
		
		m_bEpicReleaseCheck = false;
		ActionResultActivity();
	}
	/// <summary>
	/// Close button handler; clears the check flag so the chain does not run it again.
	/// </summary>
	public void OnCloseEpicReleaseWindow()
	{
		m_goEpicReleaseWindow.SetActive(false);
		m_bEpicReleaseCheck = false;
		ActionResultActivity();
	}

	//タイプチャレンジクリアウィンドウオープン
	void OpenTypeChallengeClear()
	{
		//テキストを格納する文字列に逐一文字列を代入していく
		string typeText = string.Empty;

		// Joins the completed types' texts one per line, in the order tank, assist, strike; the
		// empty check keeps the text from starting with a newline.
		if(CBattleResultManager.Instance.m_bTankChallengeComp == true)
		{
			typeText = typeText +  TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,540);
		}
		if(CBattleResultManager.Instance.m_bAssistChallengeComp == true)
		{
			if(string.IsNullOrEmpty(typeText))
			{
				typeText += TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,541);
			}
			else
			{
				typeText = typeText + "\n" + TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,541);
			}
		}
		if(CBattleResultManager.Instance.m_bStrikeChallengeComp == true)
		{
			if(string.IsNullOrEmpty(typeText))
			{
				typeText += TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,542);
			}
			else
			{
				typeText = typeText + "\n" + TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,542);
			}

		}

		m_TypeChallengeCompLabel.text = typeText;

		m_goTypeChallengeClearWindow.SetActive(true);
	}

	//タイプチャレンジクリアウィンドウ閉じる
	public void OnCloseTypeChallengeClearWindow()
	{
		// The type flags are already cleared, so resuming the chain goes on to the bonus reward
		// stage or the end.
		m_goTypeChallengeClearWindow.SetActive(false);

		ActionResultActivity();
	}
	
	/// <summary>
	/// Texture load callbacks from OpenRankUpPopup; a null result leaves the texture that was set
	/// when the load was requested.
	/// </summary>
	public void GetBeforeTankTexture(object tankTex)
	{
		if(tankTex != null)
		{
			m_BeforeTankTex.mainTexture = (Texture2D)tankTex;
		}
	}
	public void GetAfterTankTexture(object tankTex)
	{
		if(tankTex != null)
		{
			m_AfterTankTex.mainTexture = (Texture2D)tankTex;
		}
	}
	#endregion
}
}
