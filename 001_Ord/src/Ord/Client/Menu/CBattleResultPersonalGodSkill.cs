/*
 * Runs the god-rank part of the personal battle-result screen: it finds its labels, sprites and
 * effect objects under the result root, fades in the win/lose, player-rank and battle-point labels
 * one after another, counts up the rank-point digits, then moves the rank gauge and total points
 * and steps the rank when the gauge wraps. SetPersonalResultData stores the incoming values, works
 * out the starting gauge and rank, and starts StartAnimation, which runs PlayRankPtAnimation and
 * then ActionGodGuage in order. PushSkipButton stops those coroutines and sets every element to
 * its end state, using the gauge and rank saved at start. m_EndAnimation, declared outside this
 * class, tells whether the sequence has finished.
 */
using UnityEngine;
using System.Collections;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;
using Ord.Common.Enum;
using Ord.Client.Render;

namespace Ord.Client.Menu
{

public class CBattleResultPersonalGodSkill : CBattleResultPersonalBase
{
	//------------------------
	//変数群
	//------------------------
	UILabel m_lWinLose = null;			//Win or Perfect or Lose
	UILabel m_lPlayerRank = null;		//プレイヤーランク
	UILabel m_lTotalBattlePt = null;	//総合戦闘力
	UISprite m_spRankPtMark = null;		//神ランクポイント記号
	UISprite m_spRankPtTen = null;		//神ランクポイント（10の位）
	UISprite m_spRankPtOne = null;		//神ランクポイント（1の位）
	UISprite m_spGodRank = null;		//神ランク画像
	UILabel m_lGodRankLevel = null;		//神ランクレベル
	UISprite m_spGodGuage = null;		//神ランクゲージ
	UILabel m_lTotalGodPt = null;		//総合神ランクポイント
	GameObject m_goRankPtParticle = null;	//神ランクポイント加算エフェクト
	GameObject m_goGuagePosParticle = null;	//ゲージ位置エフェクト
	GameObject m_goGodRankSpriteUpParticle = null;		//神ランク画像UPエフェクト
	GameObject m_goGodRankSpriteDownParticle = null;	//神ランク画像Downエフェクト
	GameObject m_goGodRankUpEffect = null;				//神ランクUPエフェクト
	GameObject m_goGodRankDownEffect = null;			//神ランクDownエフェクト

	/// <summary>
	/// Signed points from this battle; a negative value drives both the minus sign in the digit
	/// sprites and a falling gauge.
	/// </summary>
	int m_GetRankPoint = 0;		//今回取得ランクポイント
	/// <summary>
	/// Total shown in m_lTotalGodPt; it keeps the starting total until ActionGodGuage or
	/// PushSkipButton adds m_GetRankPoint to it.
	/// </summary>
	int m_GodPoint = 0;			//神ポイント
	eGOD_RANK_NAME m_GodRank = 0;	//神ランク
	/// <summary>
	/// Points in one full gauge, so 50 points move fillAmount by 0.25.
	/// </summary>
	int m_GodGuageMaxValue = 200;	//ゲージのMAX値
	/// <summary>
	/// Saved once the gauge is set, so the skip path can work out the end state however far the
	/// coroutines got.
	/// </summary>
	float m_StartGuage = 0f;		//アニメーション開始時のゲージ量
	eGOD_RANK_NAME m_StartGodRank = 0;	//アニメーション開始時の神ランク
	/// <summary>
	/// Kept so PushSkipButton can stop the gauge SE; playback id 0 is used when nothing is playing.
	/// </summary>
	CriAtomExPlayback m_GuageUpDownSound = new CriAtomExPlayback(0);	//ゲージ増減SE

	void Awake()
	{
		base.Awake();

		// Every lookup is relative to the manager's result root, so the manager and its root
		// object must exist before this Awake runs.
		GameObject root = CBattleResultManager.Instance.ResultRootObj;

		m_lWinLose 		= root.transform.FindChild("Personal/GodRankResult/Evaluate base/WL/Value").GetComponent<UILabel>();
		m_lPlayerRank 	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Buttlerank/Value").GetComponent<UILabel>();
		m_lTotalBattlePt= root.transform.FindChild("Personal/GodRankResult/Evaluate base/BP/Value").GetComponent<UILabel>();
		// This sprite shows the sign when the point value has two digits; with one digit the sign
		// moves into the tens sprite.
		m_spRankPtMark 	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godranking/Value/RankPoint_Hundred").GetComponent<UISprite>();
		m_spRankPtTen 	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godranking/Value/RankPoint_Ten").GetComponent<UISprite>();
		m_spRankPtOne 	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godranking/Value/RankPoint_One").GetComponent<UISprite>();
		m_spGodRank 	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/GodRankIcon").GetComponent<UISprite>();
		m_lGodRankLevel	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/GodRankIcon/Label").GetComponent<UILabel>();
		m_spGodGuage	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/Arrow").GetComponent<UISprite>();
		m_lTotalGodPt	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/Label").GetComponent<UILabel>();
		m_goRankPtParticle	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godranking/GetPointsEffect").gameObject;
		m_goGuagePosParticle= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/Arrow/PositionParticle").gameObject;
		m_goGodRankSpriteUpParticle		= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/RankUpEffect").gameObject;
		m_goGodRankSpriteDownParticle	= root.transform.FindChild("Personal/GodRankResult/Evaluate base/Godrankgauge/RankDownEffect").gameObject;
		m_goGodRankUpEffect			= root.transform.FindChild("Personal/GodRankResult/LV_Up").gameObject;
		m_goGodRankDownEffect		= root.transform.FindChild("Personal/GodRankResult/LV_Down").gameObject;

		// Runs only after every lookup, because the reset touches all of these fields.
		this.ResetPersonalResultView();
	}

	//======================================
	// 表示系
	//======================================
	//リザルト表示系をリセット
	public void ResetPersonalResultView()
	{
		base.ResetPersonalResultView();
		m_lWinLose.gameObject.SetActive(false);		//Win or Perfect or Lose
		m_lPlayerRank.gameObject.SetActive(false);	//プレイヤーランク
		m_lTotalBattlePt.gameObject.SetActive(false);	//総合戦闘力
		// The reset display reads as "+0": the mark slot is blank, the tens slot holds the plus
		// sign and the ones slot holds digit 00.
		m_spRankPtMark.enabled = false;			//神ランクポイント記号
		m_spRankPtMark.spriteName = "None";
		m_spRankPtTen.spriteName = string.Format("RANK_POINT_+");		//神ランクポイント（10の位）
		m_spRankPtOne.spriteName = string.Format("RANK_POINT_{0:D2}",0);		//神ランクポイント（1の位）
		m_goRankPtParticle.SetActive(false);	//神ランクポイント加算エフェクト
		m_goGodRankSpriteUpParticle.SetActive(false);	//神ランク画像UPエフェクト
		m_goGodRankSpriteDownParticle.SetActive(false);	//神ランク画像Downエフェクト
		m_goGodRankUpEffect.SetActive(false);			//神ランクUPエフェクト
		m_goGodRankDownEffect.SetActive(false);			//神ランクDownエフェクト
		m_goGuagePosParticle.SetActive(true);	//ゲージ位置エフェクト
		// The particle's y position follows the fill: 400 local units at a full gauge, so a fill
		// of 0.5 puts it at 200.
		float pos = m_spGodGuage.fillAmount * 400f;
		m_goGuagePosParticle.transform.localPosition = new Vector3 (
			0f,
			pos,
			0f
		);

		//終了フラグ設定
		m_EndAnimation = false;
	}

	//リザルトのデータをセット
	public void SetPersonalResultData(bool isWin, bool isPerfect, int totalPt, int rankPt, eGOD_RANK_NAME eGodRank = 0, int totalGodPt = 0, int upValue = 0)
	{
		//勝敗
		if(isWin)	m_lWinLose.text = isPerfect ? "Perfect" : "Victory";
		else		m_lWinLose.text = "Defeat";

		//ランキング
		m_lPlayerRank.text = CBattleResultManager.Instance.m_PlayerRank.ToString();
		m_lTotalBattlePt.text = totalPt.ToString();

		//神ランクポイント
		m_GetRankPoint = rankPt;

		//神ランク、アイコン、神ランクポイント
		SetGodRankIconAndNum(eGodRank);
		// m_GodPoint must be set before SetGodGuagePoint, which reads it to work out the fill.
		m_lTotalGodPt.text = totalGodPt.ToString();
		m_GodPoint = totalGodPt;
		SetGodGuagePoint(upValue);
		// These snapshots come after the gauge and icon are set, so they hold the state before any
		// animation.
		m_StartGuage = m_spGodGuage.fillAmount;
		m_StartGodRank = m_GodRank;

		//コルーチンスタート
		StartCoroutine("StartAnimation");
	}

	//======================================
	// キャンセルボタン
	//======================================
	public bool PushSkipButton()
	{
		// Returns false when the press skipped a running animation, and true when it had already
		// finished.
		if(!m_EndAnimation)
		{
			//コルーチンストップ
			StopCoroutine("StartAnimation");
			StopCoroutine("PlayRankPtAnimation");
			StopCoroutine("ActionGodGuage");
			CSoundMan.Stop(m_GuageUpDownSound, false);

			//表示
			m_lWinLose.gameObject.SetActive(true);		//Win or Perfect or Lose
			// Each tween is forced to its last frame and disabled, so it cannot keep moving the
			// label after the skip.
			UITweener[] component = m_lWinLose.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tw in component)
			{
				tw.tweenFactor = 1f;
				tw.enabled = false;
			}
			m_lWinLose.alpha = 1.0f;
			m_lWinLose.transform.localScale = Vector3.one;

			m_lPlayerRank.gameObject.SetActive(true);	//プレイヤーランク
			component = m_lPlayerRank.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tw in component)
			{
				tw.tweenFactor = 1f;
				tw.enabled = false;
			}
			m_lPlayerRank.alpha = 1.0f;
			m_lPlayerRank.transform.localScale = Vector3.one;

			m_lTotalBattlePt.gameObject.SetActive(true);	//総合戦闘力
			component = m_lTotalBattlePt.transform.GetComponentsInChildren<UITweener>();
			foreach(UITweener tw in component)
			{
				tw.tweenFactor = 1f;
				tw.enabled = false;
			}
			m_lTotalBattlePt.alpha = 1.0f;
			m_lTotalBattlePt.transform.localScale = Vector3.one;

			//神ランク表示
			bool minus = (m_GetRankPoint < 0) ? true : false;	//神ランクポイントがマイナスならtrue
			// For -27: sup is 7 and rup is 2, so the digits read 2 and 7 and the mark shows the
			// minus sign.
			int sup = Mathf.Abs( m_GetRankPoint ) % 10;
			int rup = Mathf.Abs( m_GetRankPoint ) / 10;
			m_spRankPtOne.spriteName = string.Format("RANK_POINT_{0:D2}",sup); 	//神ランクポイント（1の位）
			
			// Below 10 in size there is no tens digit, so the sign goes in the tens slot and the
			// mark is cleared.
			if(m_GetRankPoint >= 10 || m_GetRankPoint <= -10)	//10点以上ならポイントの表示、10未満なら符号のみ表示
			{
				m_spRankPtTen.spriteName = string.Format("RANK_POINT_{0:D2}",rup);			//神ランクポイント（10の位）
				m_spRankPtMark.enabled = true;			//神ランクポイント記号
				if(minus)	m_spRankPtMark.spriteName = "RANK_POINT_-";		//神ランクポイントがマイナスならマイナス画像
				else		m_spRankPtMark.spriteName = "RANK_POINT_+";		//プラスならプラス画像
			}
			else
			{
				m_spRankPtMark.spriteName = "None";		//神ランクポイント記号
				if(minus)	m_spRankPtTen.spriteName = "RANK_POINT_-";		//神ランクポイントがマイナスならマイナス画像
				else		m_spRankPtTen.spriteName = "RANK_POINT_+";		//プラスならプラス画像
			}

			//ゲージ
			float percent = (float)m_GetRankPoint / (float)m_GodGuageMaxValue;
			float finalpercent = m_StartGuage;
			finalpercent += percent;
			// The rank is reset to its start value before stepping, so ranks already changed by
			// ActionGodGuage are not counted twice.
			SetGodRankIconAndNum(m_StartGodRank);
			// Start 0.8 plus 0.3 gives 1.1, which becomes 1.1 + 0.25 - 1 = 0.35 with the rank one
			// higher; start 0.1 minus 0.3 gives -0.2, which becomes 0.55 with the rank one lower.
			if(finalpercent >= 1.0f)
			{
				finalpercent += 0.25f;
				finalpercent -= 1.0f;
				eGOD_RANK_NAME eGodRank = ++m_GodRank;
				SetGodRankIconAndNum(eGodRank);
			}else if(finalpercent <= 0.0f)
			{
				finalpercent -= 0.25f;
				finalpercent += 1.0f;
				eGOD_RANK_NAME eGodRank = --m_GodRank;
				SetGodRankIconAndNum(eGodRank);
			}
			m_spGodGuage.fillAmount = finalpercent;

			//神ランクポイント
			m_GodPoint = m_GetRankPoint + m_GodPoint;
			m_lTotalGodPt.text = m_GodPoint.ToString();

			//ゲージエフェクト位置
			float pos = m_spGodGuage.fillAmount * 400f;
			m_goGuagePosParticle.transform.localPosition = new Vector3 (
				0f,
				pos,
				0f
			);

			//終了フラグ設定
			m_EndAnimation = true;
			return false;
		}

		return true;
	}

	//======================================
	// アニメーション
	//======================================
	IEnumerator StartAnimation()
	{
		//リザルトのリセット
		ResetPersonalResultView();

		//1秒待つ
		yield return new WaitForSeconds(1.0f);

		//ウィンドウ「WIN」画像をON
		m_lWinLose.gameObject.SetActive(true);
		// Before the points count up there are about 3.4 seconds of fixed waits across the three
		// labels.
		CSoundMan.Play("SE_b_0071");
		yield return new WaitForSeconds(0.5f);

		//ウィンドウ「RANK」画像をON
		m_lPlayerRank.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		CSoundMan.Play("SE_b_0071");
		yield return new WaitForSeconds(0.5f);

		//ウィンドウ「BATTLE PT」画像をON
		m_lTotalBattlePt.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		CSoundMan.Play("SE_b_0071");
		yield return new WaitForSeconds(1.0f);

		//神ランクポイント画像を表示
		m_spRankPtMark.enabled = true;			//神ランクポイント記号
		m_spRankPtTen.enabled = true;			//神ランクポイント（10の位）
		m_spRankPtOne.enabled = true;			//神ランクポイント（1の位）

		//神ランクポイント表示
		yield return StartCoroutine("PlayRankPtAnimation", m_GetRankPoint );

		//ゲージアニメーション
		yield return StartCoroutine("ActionGodGuage", m_GetRankPoint );

		//終了
		m_EndAnimation = true;

		yield break;

	}

	//初期値から算出してゲージのセット
	void SetGodGuagePoint(int initValue)
	{
		// The fill is (m_GodPoint - initValue + 200) / 200 with no clamp; for a total of 150 and
		// initValue 300 it gives 50 / 200 = 0.25.
		int initGP = m_GodPoint;
		int addValue = initValue - m_GodGuageMaxValue;
		initGP -= addValue;
		m_spGodGuage.fillAmount = (float)initGP / (float)m_GodGuageMaxValue;

		//ポジションエフェクト
		float pos = m_spGodGuage.fillAmount * 400f;
		m_goGuagePosParticle.transform.localPosition = new Vector3 (
			0f,
			pos,
			0f
		);
	}

	//ゲージ、神ランク、神ランクポイントアクション
	IEnumerator ActionGodGuage( int updownPt )
	{
		// The change is spread over about 30 fixed steps: 60 points give 0.3 of a gauge, 0.01 of
		// fill and 2 points per step.
		float updownGuage = (float)updownPt / (float)m_GodGuageMaxValue;	//上下割合
		float guage = updownGuage / 30f;			//一フレームにアップする割合
		float point = updownPt / 30f;				//一フレームにアップするポイント
		float nowPoint = m_GodPoint;				//神ランクポイント数値
		float nowGuage = Mathf.Abs(updownGuage);	//アニメーションで残りのゲージ量

		//最終神ランクポイント
		int goalGodPoint = m_GodPoint + updownPt;

		//神ランクポイント加算SE
		CriAtomExPlayback guageUpDownSound;
		// A rising or falling change each has its own looping SE; zero plays no sound and stores
		// playback id 0.
		if(updownPt > 0)	guageUpDownSound = CSoundMan.Play("SE_b_0074");
		else if(updownPt < 0)	guageUpDownSound = CSoundMan.Play("SE_b_0075");
		else	guageUpDownSound = new CriAtomExPlayback(0);
		m_GuageUpDownSound = guageUpDownSound;

		// The loop keeps going until the remaining amount drops below zero, so it can run one step
		// more than 30.
		while(nowGuage >= 0f)
		{
			yield return new WaitForFixedUpdate();
			m_spGodGuage.fillAmount += guage;
			nowPoint += point;
			m_lTotalGodPt.text = Mathf.RoundToInt(nowPoint).ToString();

			// When the fill wraps, a rising gauge restarts at 0.25 and a falling one at 0.75, and
			// the rank moves one step each time it wraps.
			if(m_spGodGuage.fillAmount >= 1.0f)
			{
				m_spGodGuage.fillAmount = 0.25f;
				m_goGodRankUpEffect.SetActive(true);
				// The rank-icon particle flashes for one second; the LV_Up or LV_Down object stays
				// active until the next reset.
				StartCoroutine(WaitTime(m_goGodRankSpriteUpParticle, 1.0f));

				//神ランク上げ
				eGOD_RANK_NAME eGodRank = ++m_GodRank;
				SetGodRankIconAndNum( eGodRank );

			}
			else if(m_spGodGuage.fillAmount <= 0.0f)
			{
				m_spGodGuage.fillAmount = 0.75f;
				m_goGodRankDownEffect.SetActive(true);
				StartCoroutine(WaitTime(m_goGodRankSpriteDownParticle, 1.0f));

				//神ランク下げ
				eGOD_RANK_NAME eGodRank = --m_GodRank;
				SetGodRankIconAndNum( eGodRank );
			}

			//ゲージエフェクト位置
			float pos = m_spGodGuage.fillAmount * 400f;
			m_goGuagePosParticle.transform.localPosition = new Vector3 (
				0f,
				pos,
				0f
			);

			nowGuage -= Mathf.Abs(guage);
			// With zero points the step is 0 and nowGuage would never fall, so this break ends the
			// loop after one pass.
			if(guage == 0f) break;
		}

		//最終神ランクの表示と神ランクポイントの反映
		m_GodPoint = goalGodPoint;
		m_lTotalGodPt.text = m_GodPoint.ToString();

		//神ランク加算SE停止
		CSoundMan.Stop(guageUpDownSound, false);

		yield break;
	}

	//オブジェクトを一時的に有効化して指定時間後に再度無効化する
	IEnumerator WaitTime(GameObject offObject, float offTime)
	{
		// Each wrap starts its own WaitTime, so the object can be turned off by an earlier timer
		// while a later flash is still running.
		offObject.SetActive(true);
		yield return new WaitForSeconds(offTime);
		offObject.SetActive(false);
	}

	//神ランクポイント表示
	IEnumerator PlayRankPtAnimation(int getPoint)
	{
		// The count runs from 0 up to the size of getPoint in about 60 fixed steps; 27 points step
		// by 0.45.
		float frameUpPoint = Mathf.Abs(getPoint) / 60f;	//60フレームでループ
		float nowPoint = 0;		//現在の表示する数値
		int targetPoint = Mathf.Abs(getPoint);	//ループ目標値
		bool isMinus = (getPoint < 0) ? true : false;	//マイナスならtrue

		//ゼロ以外ならポイント加算
		if(getPoint != 0)
		{
			while(nowPoint < targetPoint)
			{
				// The SE plays only when the whole-number part is about to change, that is, once
				// for each digit shown.
				if((int)nowPoint != (int)(nowPoint + frameUpPoint))	
				{
					CSoundMan.Play("SE_b_0073");	//神ランクポイント加算SE
				}	//画像が切り替わったタイミングでSE

				nowPoint += frameUpPoint;
				int one = Mathf.Abs((int)nowPoint) % 10;
				int ten = Mathf.Abs((int)nowPoint) / 10;
				m_spRankPtOne.spriteName = string.Format("RANK_POINT_{0:D2}",one);
				// The tens digit and the sign use the same layout rule as PushSkipButton, based on
				// the running count.
				if(nowPoint >= 10)
				{
					m_spRankPtTen.spriteName = string.Format("RANK_POINT_{0:D2}",ten);
					if(isMinus)	m_spRankPtMark.spriteName = "RANK_POINT_-";
					else		m_spRankPtMark.spriteName = "RANK_POINT_+";
				}else
				{
					m_spRankPtMark.spriteName = "None";
					if(isMinus)	m_spRankPtTen.spriteName = "RANK_POINT_-";
					else		m_spRankPtTen.spriteName = "RANK_POINT_+";
				}
				yield return new WaitForFixedUpdate();
			}
		}else	//ゼロならポイントはゼロで表示
		{
			// Zero is shown as "+0", matching the reset layout.
			m_spRankPtOne.spriteName =    "RANK_POINT_00";
			m_spRankPtTen.spriteName =    "RANK_POINT_+";
			m_spRankPtMark.spriteName =    "None";
		}

		// This SE plays in both branches, after the count is done.
		CSoundMan.Play("SE_b_0072");	//神ランクポイント数値のみのSE
		yield break;
	}

	void SetGodRankIconAndNum(eGOD_RANK_NAME godRank)
	{
		string num = string.Empty;
		string icon = "None";

		// The icon starts as "None" and the level as empty; CRenderDef.GetGodRankParam fills both
		// by ref for the given rank.
		CRenderDef.GetGodRankParam(ref icon, ref num, godRank);

		//神ランク表示
		m_spGodRank.spriteName = icon;
		m_lGodRankLevel.text = num;

		//神ランク格納
		m_GodRank = godRank;
	}
}

}
