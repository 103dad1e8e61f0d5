/*
 * Challenge popup, reached as a singleton found among the menu's GUI parts, that hosts a
 * CUIBonusTime and a CUIDailyChallenge on the same object. The open methods show the window, open
 * the bonus-time part and keep a close callback, replacing any earlier one. OpenTimely can also
 * play a completion effect, during which the black backdrop ignores clicks. Closing through the
 * backdrop closes both parts, hides the window, saves the "don't show" toggle to local save data
 * and then runs the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;


namespace Ord.Client.Render.UI.MenuParts{
	/// <summary>
	/// ボーナスタイムチャレンジ画面
	/// </summary>
	public class CUIChallengeWindow : MonoBehaviour {

		// シングルトンであることを表わす変数
		private static CUIChallengeWindow s_instance;
		public static CUIChallengeWindow Instance{
			get{
				if (s_instance == null) {
					s_instance = CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/ChallengeWindow").GetComponent<CUIChallengeWindow>();
					// Awake is called directly so the fields are filled even if the object has
					// never been active.
					s_instance.Awake();
				}
				return s_instance;
			}
		}

		// コンプリート演出
		private GameObject m_CompleteEffect;
		private bool m_isPlayingComplete;		// 演出中
		private System.Action m_CloseCallBack;

		// 表示しないエフェクト
		private bool m_isNoView;

		private CUIBonusTime		m_cBonusTime;			// ボーナスタイム画面
		private CUIDailyChallenge	m_cDailyChallenge;		// デイリーチャレンジ画面

		#region Unity標準

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake() {

			s_instance = this;


			// s_instance was just set to this, so Instance returns this component without another
			// lookup.
			Transform tf = Instance.transform;

			m_cBonusTime		= GetComponent<CUIBonusTime>();
			m_cDailyChallenge	= GetComponent<CUIDailyChallenge>();

			m_CompleteEffect = tf.FindChild("CompleteEffect").gameObject;

		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update() {

		}
		#endregion



		#region 更新系処理
		/// <summary>
		/// タンクタイムチャレンジ起動
		/// </summary>
		/// <param name="tankReward">受け取り数</param>
		/// <param name="currentPoint">現在のポイント</param>
		/// <param name="goalPoint">次のポイント</param>
		/// <param name="callback">閉じる時のコールバック</param>
		/// <param name="isComplete">コンプリートしているかどうか</param>
		public void OpenTimely(int tankReward, int currentPoint, int goalPoint, System.Action callback = null, bool isComplete = false) {
			this.gameObject.SetActive(true);
			m_cBonusTime.Open(tankReward, currentPoint, goalPoint);
			this.CheckComplete(isComplete);
			m_CloseCallBack = callback;
		}


		public void OpenBonusTime(bool isGet, System.Action callback = null) {
			this.gameObject.SetActive(true);
			m_cBonusTime.Open(isGet);
			m_CloseCallBack = callback;
		}


		/// <summary>
		/// デイリーチャレンジ起動
		/// </summary>
		/// <param name="challengeId">チャレンジのID</param>
		/// <param name="nowValue">チャレンジ条件の現在の値</param>
		/// <param name="callback">閉じる時のコールバック</param>
		/// <param name="isComplete">すでに完了してる時は演出が入る</param>
		/// <param name="focusNo">フォーカスされてるチャレンジの番号</param>
		public void OpenDaily(int challengeId, int[] nowValue, System.Action callback = null, bool isComplete = false, int focusNo = 0) {
		}


		/// <summary>
		/// 完了チェック
		/// </summary>
		/// <param name="isComplete"></param>
		private void CheckComplete(bool isComplete) {
			// 完了してたら演出をいれる
			if (isComplete) {
				m_isPlayingComplete = true;
				m_CompleteEffect.SetActive(true);
				// The wait uses the effect's CAutoActiveController.m_FalseTime, so backdrop clicks
				// are blocked for as long as that value says the effect lasts.
				StartCoroutine(this.WaitCompleteEffectEnd(m_CompleteEffect.GetComponent<CAutoActiveController>().m_FalseTime));
			}
			else {
				m_CompleteEffect.SetActive(false);
			}
		}

		/// <summary>
		/// エフェクト再生終了まで待ちぼうけ
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		private System.Collections.IEnumerator WaitCompleteEffectEnd(float time) {
			yield return new WaitForSeconds(time);
			m_isPlayingComplete = false;
		}

		#endregion
		#region イベントコールバック関数

		/// <summary>
		/// 表示しないを選択した時
		/// </summary>
		public void OnClickViewStopCheckBox() {
			// The toggle flips on each click; it starts false and is not loaded from the save data
			// here.
			m_isNoView = !m_isNoView;
		}


		/// <summary>
		/// 背後のブラックボタンを押した時
		/// </summary>
		public void OnClickBackBlack() {
			// Backdrop clicks are ignored until WaitCompleteEffectEnd clears the flag.
			if (m_isPlayingComplete) {
				return;
			}

			m_cBonusTime.Close();
			m_cDailyChallenge.Close();

			this.gameObject.SetActive(false);

			// The toggle is saved before the callback runs, so the callback sees the stored value.
			CLocalSaveData.m_SaveData.Other.NoChallengeWindow = m_isNoView;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);

			if (m_CloseCallBack != null) {
				m_CloseCallBack();
			}
		}
		#endregion
	}

}
