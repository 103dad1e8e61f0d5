/*
 * Drives a bonus-reward panel made of a row of count icons, a reward-count label, a lock overlay
 * with a countdown and a frame that changes look in purchase mode. SetData is the entry point: it
 * reads the tutorial state, registers the end time with CLeftTimeMan, decides whether the panel is
 * locked and then calls the Set methods in order. Several of those methods read m_isTutorial and
 * m_isLocking, so they depend on flags that SetData or SetLock set earlier. While the panel is
 * locked and out of the tutorial, Update refreshes the countdown whenever the BONUS_REWARD timer
 * raises its update flag. A click on the frame is handed to the current menu section only in that
 * same locked, non-tutorial state.
 */
#undef DEBUG_CODE_ON
using UnityEngine;
using Ord.Client.Menu;
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Render.UI{
	public class CUIBonusReward : MonoBehaviour {

		/// <summary>
		/// Written only by SetLock. While true, SetCountData lights no icons, Update refreshes the
		/// countdown and OnClickPurchase forwards clicks.
		/// </summary>
		private bool m_isLocking = false;
		/// <summary>
		/// Kept from SetData so that CheckStackCount can reapply the same stock count later.
		/// </summary>
		private int m_StackCount = 0;
		/// <summary>
		/// Starts true, so Update, PlayCountUpAnim and SetLock do nothing until SetData finds a
		/// tutorial state above 45.
		/// </summary>
		private bool m_isTutorial = true;
		private Color m_InActiveColor = new Color(0.4f, 0.4f, 0.4f, 1);

		/// <summary>
		/// Holds both the live countdown text and the fixed tutorial unlock text.
		/// </summary>
		public string LockTime {
			set {
				this.MainTrans.FindChild("Lock/NextLabel").GetComponent<UILabel>().text = value;
			}
		}
		public bool LockGPIcon {
			set {
				this.MainTrans.FindChild("Lock/GPIcon").gameObject.SetActive(value);
			}
		}


		/// <summary>
		/// フレームのスプライト取得
		/// </summary>
		private UISprite FrameSprite {
			get {
				return this.MainTrans.FindChild("Frame").GetComponent<UISprite>();
			}
		}


		/// <summary>
		/// メイントランスゲット
		/// </summary>
		private Transform MainTrans {
			get {
				// Returns null when there is no child named Main. The other members use the result
				// directly, so the panel needs that child.
				if (this.transform.FindChild("Main") == null) {
					return null;
				}
				return this.transform.FindChild("Main").transform;
			}
		}


		/// <summary>
		/// 購入開始トランスゲット
		/// </summary>
		private Transform PurchaseStartTrans {
			get {
				return this.transform.FindChild("PurchaseStart").transform;
			}
		}


		#region Unity標準
		/// <summary>
		/// 起動時
		/// </summary>
		private void Awaek() {

		}

		/// <summary>
		/// 開始時
		/// </summary>
		private void Start() {

			// The click handler is wired only when a Frame child exists under Main.
			if (this.MainTrans.FindChild("Frame") != null) {
				EventDelegate.Add(this.MainTrans.FindChild("Frame").GetComponent<UIEventTrigger>().onClick, OnClickPurchase);
			}
		}

		/// <summary>
		/// 更新時
		/// </summary>
		private void Update() {
			if (m_isTutorial) {
				return;
			}

			if (m_isLocking) {
				if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].UpdateFlag == true) {
					// 残り時間が１分経ったら更新
					UpdateLeftTimeLabel();
				}
			}
		}
		#endregion Unity標準


		#region 更新系処理

		/// <summary>
		/// データセット
		/// </summary>
		/// <param name="nowCount">ボーナスデイリー回数 今</param>
		/// <param name="maxCount">ボーナスデイリー回数 最大</param>
		/// <param name="bonusNum">ボーナスアイテム個数</param>
		/// <param name="isPurchase">購入状態かどうか</param>
		/// <param name="endTicks">ボーナスアイテム購入状態の終了時間</param>
		/// <param name="stackCount">受け取りストック数</param>
		public bool SetData(int nowCount, int maxCount, int bonusNum, bool isPurchase, long endTicks, int stackCount) {

			// Hidden on every SetData, so the purchase-start effect shows only after
			// PlayPurchaseModeStart.
			this.PurchaseStartTrans.gameObject.SetActive(false);

			// オフ
			if (CCLConnect.Instance.m_iTutorialState <= 45) {
				// At tutorial state 45 or below, the overlay shows fixed unlock text without the
				// GP icon, and SetLock later leaves it as it is.
				m_isTutorial = true;
				this.MainTrans.FindChild("Lock").gameObject.SetActive(true);
				this.LockTime = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 336);	// レベルX以上で開放
				this.LockGPIcon = false;	// GP表示オフ
			}
			else {
				m_isTutorial = false;
			}

			// The end time is registered before isEnded is read below, so the lock decision uses
			// the new timer.
			CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD, endTicks);

			// ロック終了状態
			bool isLock = false;

			// 受け取り可能後
			m_StackCount = stackCount;

			// A lock is possible only when nothing is stocked. For example, with stack 0, now 3,
			// max 6 and a timer still running, the panel locks. With now 6 it stays unlocked, and
			// with stack 1 it never locks.
			if (stackCount == 0) {

				// LeftTimeが破棄(終了)されておらず　かつ　最大回数まで来てない場合はロック
				if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].isEnded == false
					&& nowCount < maxCount) {

					isLock = true;

				}

				// 受け取れるものがなくかつ受け取り回数が最大回数に到着している場合はロックしない
				if (nowCount >= maxCount) {
					isLock = false;
				}
			}

			// ゲージを回数分セット
			SetCountData(nowCount, maxCount);

			// もらえる数をセット
			SetRewardGetNum(bonusNum);

			// 購入状態かどうか
			SetPurchaseMode(isPurchase);

			// ロック状態かどうか
			SetLock(isLock);
			
			// 受け取りストック数
			SetStackCount(stackCount);
			
			// In tutorial mode SetLock changes nothing, but the computed lock state is still
			// returned to the caller.
			return isLock;
		}


		/// <summary>
		/// ゲージ情報をセットする
		/// </summary>
		/// <param name="num">現在の数</param>
		/// <param name="numMax">数の最大数</param>
		public void SetCountData(int num, int numMax = 6) {
			// In SetData this runs before SetLock, so it sees the lock flag left by the previous
			// call.
			if (m_isLocking) {
				num = 0;
			}
			if (m_isTutorial) {
				num = 4;
			}

			// アイコン表示更新
			for (int i = 0; i < numMax; i++) {
				// Icons are lit up to num. For example, num 2 with the default max of 6 makes
				// icons 0 and 1 white and icons 2 to 5 black. Every Getlight is hidden.
				if (i+1 <= num) {

					this.MainTrans.FindChild("CountIcon" + i.ToString()).GetComponent<UISprite>().color = Color.white;
				}
				else {
					this.MainTrans.FindChild("CountIcon" + i.ToString()).GetComponent<UISprite>().color = Color.black;
				}
				if (this.MainTrans.FindChild("CountIcon" + i.ToString()).FindChild("Getlight") != null) {

					this.MainTrans.FindChild("CountIcon" + i.ToString()).FindChild("Getlight").gameObject.SetActive(false);
				}
			}
		}


		/// <summary>
		/// ゲージアップアニメーション再生
		/// </summary>
		/// <param name="playNo"></param>
		public void PlayCountUpAnim(int playNo, bool isWin = false) {
			if (m_isTutorial) {
				return;
			}
			// playNo is 1-based. For example, 1 maps to CountIcon0, and any value outside 1 to 6
			// is ignored.
			playNo--;
			if (playNo < 0 || playNo > 5) {
				return;
			}

			this.MainTrans.FindChild("CountIcon" + playNo.ToString()).FindChild("Getlight").gameObject.SetActive(true);

			CSoundMan.Play("SE_b_0049");
		}


		/// <summary>
		/// ロックするかどうか
		/// </summary>
		/// <param name="isLock"></param>
		private void SetLock(bool isLock) {
			if (m_isTutorial) {
				return;
			}
			
			// The flag is stored before the overlay is shown, so Update starts polling the timer
			// from the next frame.
			m_isLocking = isLock;

			if (isLock) {
				this.LockGPIcon = true;	// GP表示
				// The label is filled at once rather than waiting for the timer's next update
				// flag.
				UpdateLeftTimeLabel();
			}

			this.MainTrans.FindChild("Lock").gameObject.SetActive(isLock);
		}


		/// <summary>
		/// スタックカウントを元に受け取り可能かをチェックする
		/// </summary>
		public void CheckStackCount() {
			// The panel locks when the stock is 0 or less and unlocks otherwise; unlike SetData,
			// the timer and counts are not checked.
			SetStackCount(m_StackCount);
			SetLock((m_StackCount <= 0));
		}


		/// <summary>
		/// 受け取り可能個数をセットする
		/// </summary>
		/// <param name="stackCount"></param>
		public void SetStackCount(int stackCount) {
			// The next-reward sprite is bright only from 2 in stock; at 0 or 1 it is drawn in the
			// inactive gray.
			if (stackCount >= 2) {
				this.MainTrans.FindChild("Reward/NextReward").GetComponent<UISprite>().color = Color.white;
			}
			else {
				this.MainTrans.FindChild("Reward/NextReward").GetComponent<UISprite>().color = m_InActiveColor;
			}
		}


		/// <summary>
		/// 残り時間更新
		/// </summary>
		public void UpdateLeftTimeLabel() {
			// Text 318 is formatted with the timer's remaining hours and minutes.
			this.LockTime = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 318), CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].LeftHour, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].LeftMinute);
		}

		/// <summary>
		/// 報酬受け取り数をセットする
		/// </summary>
		/// <param name="num"></param>
		public void SetRewardGetNum(int num) {
			this.MainTrans.FindChild("Reward/NumberLabel").GetComponent<UILabel>().text = "×" + num.ToString();
		}


		/// <summary>
		/// 購入状態なのかどうか
		/// </summary>
		/// <param name="isPurchase"></param>
		public void SetPurchaseMode(bool isPurchase) {
			// Purchase mode uses the Frame33 sprite and a green count; normal mode uses Frame23
			// and white.
			if (isPurchase) {
				FrameSprite.spriteName = "Frame33";
				this.MainTrans.FindChild("Reward/NumberLabel").GetComponent<UILabel>().color = Color.green;
			}
			else {
				FrameSprite.spriteName = "Frame23";
				this.MainTrans.FindChild("Reward/NumberLabel").GetComponent<UILabel>().color = Color.white;
			}
		}


		/// <summary>
		/// 購入状態開始演出
		/// </summary>
		public void PlayPurchaseModeStart() {
			this.PurchaseStartTrans.gameObject.SetActive(true);
			// Flash01 is enabled only when the effect is actually active in the hierarchy, meaning
			// its parents are active too.
			if (this.PurchaseStartTrans.gameObject.activeInHierarchy) {
				if (this.PurchaseStartTrans.FindChild("Flash01") != null) {
					this.PurchaseStartTrans.FindChild("Flash01").gameObject.SetActive(true);
				}
			}
			CSoundMan.Play("SE_m_0017");
		}

		#endregion


		#region イベントコールバック関数

		public void OnClickPurchase() {
			// Clicks are forwarded only while locked and outside the tutorial; otherwise they do
			// nothing.
			if (m_isLocking && m_isTutorial == false) {
				CMenuMan.Instance.CurrentSect.CallMethod("OnClickBonusRewardPurchase");
			}
		}
		#endregion
	}
}
